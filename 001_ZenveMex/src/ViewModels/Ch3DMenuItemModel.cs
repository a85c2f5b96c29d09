using ProgDvbNet;
using ProgDvbNet.Actions;

namespace ZenveMex.ViewModels
{
    internal class Ch3DMenuItemModel : MenuItemModel
    {
        public Ch3DMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.Video.3D");
            Hint = Loc.GetWpfString("TvLocal.Video.3D.Hint");
            IsCheckable = true;
            Hotkey = 4;
            Action = () => Do();
        }

        public void RefreshItems(BaseTypes.Channel channel)
        {
            // Enabled only when the renderer reports every bit of MPCap_EVR_CP; one missing bit
            // leaves the item disabled.
            IsEnabled = (EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(null)
                & CommonWin32.ProgDvbExtAPI.EVideoRenderedCaps.MPCap_EVR_CP) == CommonWin32.ProgDvbExtAPI.EVideoRenderedCaps.MPCap_EVR_CP;
            SetChecked();
        }

        void SetChecked()
        {
            // Reset first so an invalid current graph shows unchecked rather than a stale state.
            IsChecked = false;
            BaseEngine.GraphID gid = VideoWindowList.Instance().GetCurrrentGraphID();
            if (gid.IsGood)
            {
                IsChecked = (EngineWrapper.ProgEngineWrapper.Owner.FindGraphByID(gid).VideoWindow_Get3DFormat() == BaseTypes.E3DFormat.SBS_HalfWidth);
            }
        }

        private void Do()
        {
            CActionList._m.ExecCmdLine("3D");
            // Re-read after the command so the check mark follows the graph's actual 3D format.
            SetChecked();
        }
    }
}
