/*
 * Builds the scheduler screen's local menu once in CreateEpgMenu and keeps the edit, delete and
 * clear items so GetForShowLocalMenu can enable them from the form's state before each showing.
 * The item actions call back into the stored SchedulerScreenFormModel or switch screens through
 * ScreenFormsManager. As the menu's owner it hides the menu through the form, reports no search
 * panel and gives the recordings of VideoWindowList.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ProgDvbEngine;
using ProgDvbNet;
using ZenveMex.ViewModels;

namespace ZenveMex
{
    /// <summary>
    /// The local menu of the scheduler screen: add a recording or a reminder, edit, delete or
    /// clear the items, and go to the EPG or the main menu. It is its own menu owner, as the
    /// scheduler has no search.
    /// </summary>
    class SchedulerLocalMenu : ILocalMenuViewModelOwner
    {
        SchedulerScreenFormModel _form;
        LocalMenuViewModel _Menu;
        MenuItemModel _edit, _delete, _clear;

        public LocalMenuViewModel CreateEpgMenu(SchedulerScreenFormModel form)
        {
            _form = form;
            _edit = new MenuItemModel() { Header = Loc.GetWpfString("SchedulerLocal.Edit"), Hotkey = 3, Action = () => _form.DoEdit(null) };
            _delete = new MenuItemModel() { Header = Loc.GetWpfString("SchedulerLocal.Delete"), Hotkey = 4, Action = () => _form.DoDelete(null) };
            _clear = new MenuItemModel() { Header = Loc.GetWpfString("SchedulerLocal.Clear"), Hotkey = 5, Action = () => _form.DoClear() };
            // The hotkeys are 1 to 5 for the form's actions, then 9 for the EPG and 0 for the main
            // menu.
            MenuItemModel model = new MenuItemModel
            {
                ChildItems = new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel() { Header = Loc.GetWpfString("SchedulerLocal.Add recording"), Hotkey = 1, Action = () => _form.DoAddRecording(null) },
                    new MenuItemModel() { Header = Loc.GetWpfString("SchedulerLocal.Add reminder"), Hotkey = 2, Action = () => _form.DoAddReminder(null) },
                    _edit,
                    _delete,
                    _clear,
                    new MenuItemModel() { Header = Loc.GetWpfString("SchedulerLocal.View EPG"), Hotkey = 9, Action = () => ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.EPG) },
                    new MenuItemModel() { Header = Loc.GetWpfString("CommonLocal.MainMenu"), Hotkey = 0, Action = () => ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.MainMenu) }
                }
            };
            // Passing this as the owner routes the menu's hide, search and recordings calls back
            // to the methods below.
            _Menu = new LocalMenuViewModel(model, Loc.GetWpfString("SchedulerLocal.Local menu for scheduler"), this);
            return _Menu;
        }

        /// <summary>
        /// Edit and delete need a selected item, clear any item.
        /// </summary>
        public LocalMenuViewModel GetForShowLocalMenu()
        {
            // This must follow CreateEpgMenu, which sets _form, _edit, _delete, _clear and _Menu;
            // before that call they are null.
            _edit.IsEnabled = _delete.IsEnabled = _form.IsCurrentItemSelected();
            _clear.IsEnabled = _form.IsItemsPressent();
            // Init runs on every showing, after the enabled flags have been set.
            _Menu.Init();
            return _Menu;
        }

        public void ILocalMenuViewModelOwner_HideLocalMenu()
        {
            _form.HideLocalMenu();
        }

        public bool ILocalMenuViewModelOwner_IsSearchVisible()
        {
            // There is no search panel, so the three search methods below do nothing.
            return false;
        }

        public void ILocalMenuViewModelOwner_DoSwitchToSearchMode()
        {
        }

        public void ILocalMenuViewModelOwner_DoSwitchFromSearchMode()
        {
        }

        public void ILocalMenuViewModelOwner_DoSearch(string line, bool bNext)
        {
        }

        public List<CGraph> ILocalMenuViewModelOwner_GetRecordings()
        {
            return VideoWindowList.Instance().GetRecordings();
        }
    }
}
