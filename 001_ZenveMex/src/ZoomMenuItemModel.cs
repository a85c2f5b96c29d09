/*
 * Builds a zoom submenu with one radio item for each value in ScaleManager.Scales and keeps the
 * radio mark on the view model's current scale. The constructor creates all the items once.
 * RefreshItems only enables the menu in grid view mode and, when enabled, moves the radio mark to
 * the item whose scale matches.
 */
using System;
using ProgDvbNet;
using ZenveMex.Common;
using ZenveMex.ViewModels;

namespace ZenveMex
{
    internal class ZoomMenuItemModel : MenuItemModel
    {
        EPGViewModel _epgViewModel;

        public ZoomMenuItemModel(EPGViewModel vm)
        {
            this._epgViewModel = vm;
            this.Header = Loc.GetWpfString("EpgLocal.Zoom");
            this.Hotkey = 2;
            int currentScale = _epgViewModel.CurrentScale;
            for (int i = 0; i < ScaleManager.Scales.Length; i++)
            {
                int scale = ScaleManager.Scales[i];
                MenuItemModel item = new MenuItemModel();
                // Values under 60 are labelled as minutes; larger ones are divided by 60 with
                // integer division and labelled as hours, so 90 shows as 1 hour.
                string header = (scale < 60) ? scale.ToString() + " " + Loc.GetWpfString("EpgLocal.Zoom.Min") :
                    (scale / 60).ToString() + " " + Loc.GetWpfString("EpgLocal.Zoom.H");
                item.Header = header;
                item.Tag = scale;
                // Unlike the other submenus, the hotkey is i + 1 with no cap at nine, so a tenth
                // scale would get 10.
                item.Hotkey = i + 1;
                item.IsRadio = scale == currentScale;
                item.Action = () =>
                {
                    EpgTelecastViewModel selectedItem = _epgViewModel.SelectedTelecast;
                    _epgViewModel.CurrentScale = (int)item.Tag;
                    _epgViewModel.SelectedTelecast = selectedItem;   //Do not move current EPG when changing scale
                };
                this.ChildItems.Add(item);
            }
        }

        public void RefreshItems()
        {
            // Outside grid view the radio marks are left unchanged; they are only updated while
            // the menu is enabled.
            IsEnabled = _epgViewModel.IsGridViewMode;
            if (IsEnabled)
            {
                int scale = _epgViewModel.CurrentScale;
                foreach (MenuItemModel item in this.ChildItems)
                {
                    int s = (int)item.Tag;
                    item.IsRadio = s == scale;
                }
            }
        }
    }
}
