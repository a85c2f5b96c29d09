/*
 * Ties each popup window type to a helper built on the common PopupWindowHelper base, each helper
 * giving its popup a fixed name through GetName. The channel-caption helper adds two calls:
 * OnChangeChannel shows the caption, and OnAfterRenderInit, once the new channel's video has
 * started, lets an open caption hide and refreshes its content.
 */
#pragma warning disable 1591

namespace ZenveMex
{
  using ZenveMex.Common;

  internal class PopupWindowHelper_RecordIndicatorWindow : PopupWindowHelper<PopupRecordIndicatorWindow>
  {
    public override string GetName()
    {
      return "PopupRecordInd";
    }
  }

  /// <summary>
  /// The channel caption is shown on every channel change; its auto-hide waits until the video of
  /// the new channel has started (OnAfterRenderInit).
  /// </summary>
  internal class PopupWindowHelper_ChannelCaption : PopupWindowHelper<PopupChannelCaptionWindow>
  {
    public override string GetName()
    {
      return "PopupCaption";
    }

    public void OnChangeChannel()
    {
      Show(null);
    }

    public void OnAfterRenderInit()
    {
      // With no caption window held, the call does nothing.
      if (null != window)
      {
        window.PossibleToHide();
        window.UpdateInformation();
      }
    }
  }

  internal class PopupWindowHelper_PopupTimeshiftWindow : PopupWindowHelper<PopupTimeshiftWindow>
  {
    public override string GetName()
    {
      return "PopupTimeshift";
    }
  }

  internal class PopupWindowHelper_PopupVolumeWindow : PopupWindowHelper<PopupVolumeWindow>
  {
    public override string GetName()
    {
      return "PopupVolume";
    }
  }

  internal class PopupWindowHelper_PopupZoomWindow : PopupWindowHelper<PopupZoomWindow>
  {
    public override string GetName()
    {
      return "Zoom";
    }
  }
}

#pragma warning restore 1591
