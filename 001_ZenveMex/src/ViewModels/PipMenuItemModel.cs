/*
 * Picture-in-picture submenu with fixed entries: add, switch, close, close all and mosaic. Add,
 * switch and mosaic first run the limit check, which may show a message, and do nothing when it
 * fails. RefreshItems enables close and close all according to the video window list. It also
 * hands that list the switch entry's children and enables switch according to the returned result.
 */
using ProgDvbEngine;
using System;
using System.Collections.ObjectModel;
using ProgDvbNet;
using ProgDvbNet.Actions;

namespace ZenveMex.ViewModels
{
    class PipMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// Kept in fields so RefreshItems and DoSwitch can reach these entries after construction.
        /// </summary>
        private MenuItemModel _SwitchMenuItem;
        private MenuItemModel _CloseMenuItem;
        private MenuItemModel _CloseAllMenuItem;

        public PipMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.PIP");
            Hotkey = 8;

            _SwitchMenuItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.PIP.Switch"),
                Hotkey = 2
            };
            _SwitchMenuItem.Action = () => DoSwitch();

            _CloseMenuItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.PIP.Close"),
                Hotkey = 3,
                Hint = Loc.GetWpfString("TvLocal.PIP.Close.Hint"),
                Action = () => (CGraph.GetCurrentValue()).Close()
            };

            _CloseAllMenuItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.PIP.Close all pictures"),
                Hotkey = 4,
                Hint = Loc.GetWpfString("TvLocal.PIP.Close all pictures.Hint"),
                Action = () => UIApi._m.ActionList_PipRealization(ProgDvbCommon.MultiChannel.EPipToggleMode.CloseAll)
            };

            // Replaces the base class's empty collection; this order sets the display order and
            // matches hotkeys 1 to 5.
            ChildItems = new ObservableCollection<MenuItemModel>
            {
                new MenuItemModel
                {
                    Header = Loc.GetWpfString("TvLocal.PIP.Add a picture"),
                    Hotkey = 1,
                    Action = () =>
                    {
                        if (!UIApi._m.ActionList_CheckAndShowLimitMessage())
                            return;
                        UIApi._m.ActionList_PipRealization(ProgDvbCommon.MultiChannel.EPipToggleMode.Toogle);
                    }
                },
                _SwitchMenuItem,
                _CloseMenuItem,
                _CloseAllMenuItem,
                new MenuItemModel
                {
                    Header = Loc.GetWpfString("TvLocal.PIP.Mosaic"),
                    Hotkey = 5,
                    Action = () => DoMosaic()
                }
            };
        }

        private void DoMosaic()
        {
            if (UIApi._m.ActionList_CheckAndShowLimitMessage())
                ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.Mosaic);
        }

        private void DoSwitch()
        {
            // Swaps only when the switch entry has at most two children, as filled in by the last
            // RefreshItems.
            if (UIApi._m.ActionList_CheckAndShowLimitMessage() && _SwitchMenuItem.ChildItems.Count <= 2)
            {
                UIApi._m.ActionList_PipRealization(ProgDvbCommon.MultiChannel.EPipToggleMode.Swap);
            }
        }

        public void RefreshItems(BaseTypes.Channel channel)
        {
            var possibleToCloseMenu = VideoWindowList.Instance().IsPossibleToCloseMenu();
            _CloseMenuItem.IsEnabled = possibleToCloseMenu;
            _CloseAllMenuItem.IsEnabled = possibleToCloseMenu;

            // CollectMenuItems receives the switch entry's ChildItems, and its boolean result
            // decides whether switch is enabled.
            _SwitchMenuItem.IsEnabled = VideoWindowList.Instance().CollectMenuItems(_SwitchMenuItem.ChildItems);
        }
    }
}
