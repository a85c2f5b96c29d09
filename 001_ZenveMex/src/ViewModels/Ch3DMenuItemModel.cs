/*
 * Checkable 3D menu entry. Choosing it runs the "3D" command line and then re-reads the current
 * video window's 3D format. It shows as checked only when that format is side-by-side half width.
 */
using ProgDvbEngine;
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
            // Enabled only when the renderer reports the super zoom capability.
            IsEnabled = (ProgDvbEngine.AV.GetRenderSupportedCaps(ProgDvbEngine.AV.ERenderType.VRT_Current)
                & ProgDvbEngine.AV.EVideoRenderCaps.VRC_SupperZoom) == ProgDvbEngine.AV.EVideoRenderCaps.VRC_SupperZoom;
            SetChecked();
        }

        void SetChecked()
        {
            // Starts unchecked, so an invalid graph leaves no mark.
            IsChecked = false;
            CGraph gid = VideoWindowList.Instance().GetCurrrentGraphID();
            if (gid.IsGood())
            {
                IsChecked = (gid.VideoWindow_Get3DFormat() == BaseTypes.E3DFormat.SBS_HalfWidth);
            }
        }

        private void Do()
        {
            CActionList._m.ExecCmdLine("3D");
            SetChecked();
        }
    }
}
