/*
 * Plain data holder for one menu entry: label, hint, hotkey, action, check and radio state,
 * enabled state and child entries. When IsEnabledFunc or IsCheckedFunc is set, it overrides the
 * matching stored flag in MenuItemViewModel. A Hotkey of -1 means none.
 */
using System;
using System.Collections.ObjectModel;

namespace ZenveMex.ViewModels
{
    public class MenuItemModel
    {
        public string Header;
        public Action Action;
        public Func<bool> IsEnabledFunc;
        public Func<bool> IsCheckedFunc;
        public bool IsChecked;
        public bool IsCheckable;
        public bool IsRadio;
        public object Tag;
        public string Hint;
        public int Hotkey = -1;
        public ObservableCollection<MenuItemModel> ChildItems = new ObservableCollection<MenuItemModel>();
        public bool IsEnabled = true;
        public bool CloseMenu = true;
    }
}
