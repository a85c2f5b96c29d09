/*
 * Reminder popup that hands content refresh and remote keys to its embedded reminderControl, and a
 * helper class that names it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ProgDvbNet;
using static ProgDvbNet.COSDManager;
using ZenveMex.Misc;

namespace ZenveMex.Views.Popups
{
  internal class PopupWindowHelper_PopupReminderWindow : PopupWindowHelper<PopupReminderWindow>
  {
    public override string GetName()
    {
      return "PopupReminder";
    }
  }

  public partial class PopupReminderWindow : BasePopupWindow
  {
    public PopupReminderWindow()
    {
      InitializeComponent();
    }

    public override void UpdateInformation()
    {
      reminderControl.UpdateInformation();
      // The embedded control is refreshed before the base window update runs.
      base.UpdateInformation();
    }

    public override bool SendRcKey(EKeys key)
    {
      // The return value reports whether the reminder control consumed the key.
      return reminderControl.SendRcKey(key);
    }

    protected override void OnScaleChanged()
    {
      LayoutRoot.LayoutTransform = new ScaleTransform(Scale, Scale);
    }

    private void ReminderWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // Refreshing on load makes the first display show current reminder data.
      UpdateInformation();
    }
    
    private void BasePopupWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      RemoteControl.RCCommandCallback(e);
      e.Handled = true;
    }
  }
}
