/*
 * View models for a two-level menu: a main list of MyMenuItem entries, each optionally holding
 * MySubmenuItem entries that fire an EMainMenuActionsID through the ActionFired event.
 * MainMenuViewModel tracks the selected main entry by index and moves it one step at a time
 * without wrapping. Each MyMenuItem tracks its own selected sub-entry, which can wrap around when
 * CMyOptions._m.UI.m_bСyclicMoving is true. Changing either index first clears the IsSelected flag
 * on the old entry and then sets it on the new one, so exactly one entry per level carries the
 * flag. Execute runs a leaf entry's own action or the selected sub-entry's action.
 */
#region Usings

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Animation;
using ProgDvbNet;
using static ProgDvbNet.COSDManager;
using ZenveMex.Common;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace ZenveMex.ViewModels
{
    public class MainMenuViewModel : BaseViewModel
    {
        private object _selectedItem;
        /// <summary>
        /// -1 means nothing is selected, and the navigation checks below treat it as a valid
        /// starting point.
        /// </summary>
        private int _selectedIndex = -1;

        public MainMenuViewModel()
        {
            Items = new ObservableCollection<MyMenuItem>();
        }

        public ObservableCollection<MyMenuItem> Items { get; set; }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            // The value must be -1 or a valid index into Items, because the changed hook indexes
            // Items with it after the field is already stored.
            set { 
                if (_selectedIndex == value) return;
                // The changing hook runs while the field still holds the old index, so it clears
                // the previous entry before the new one is marked.
                OnSelectedIndexChanging(); 
                _selectedIndex = value;
                OnSelectedIndexChanged();
                OnPropertyChanged("SelectedIndex");
            }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value)
                {
                    return;
                }
				_selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        private void OnSelectedIndexChanged()
        {
            // Only entries that have submenu items get their IsSelected flag and sub-index managed
            // here; leaf entries are left as they are.
            if (_selectedIndex == -1) return;
            if (Items[_selectedIndex].SubMenuItems == null || Items[_selectedIndex].SubMenuItems.Count == 0) return;
            Items[_selectedIndex].IsSelected = true;
            // Entering an entry with a submenu always puts its selection on the first sub-entry.
            Items[_selectedIndex].SelectedSubMenuItemIndex = 0;
        }

        private void OnSelectedIndexChanging()
        {
            if (_selectedIndex == -1) return;
            if (Items[_selectedIndex].SubMenuItems == null || Items[_selectedIndex].SubMenuItems.Count == 0) return;
            Items[_selectedIndex].IsSelected = false;
            Items[_selectedIndex].SelectedSubMenuItemIndex = 0;
        }

        /// <summary>
        /// Example: with 3 items, index 2 gives false, while index -1 gives true and the next call
        /// moves to 0.
        /// </summary>
        internal bool CanSelectNextItem()
        {
            return !(Items == null || Items.Count == 0 || SelectedIndex == Items.Count - 1); 
        }

        internal bool CanSelectPrevItem()
        {
            // At 0, or with nothing selected (-1), there is no previous entry to move to.
            return !(Items == null || Items.Count == 0 || SelectedIndex <= 0);
        }

        internal bool SelectNextItem()
        {
            // Top-level movement stops at the ends and, unlike the sub-entry movement, never
            // wraps.
            if (!CanSelectNextItem())
            {
                return false;
            }
            SelectedIndex += 1;
            return true;
        }

        internal bool SelectPrevItem()
        {
            if (!CanSelectPrevItem())
            {
                return false;
            }
            SelectedIndex -= 1;
            return true;
        }
    }
    public class MyMenuItem : BaseFrameworkElementViewModel
    {
        public MyMenuItem()
        {
            SubMenuItems = new List<MySubmenuItem>();
            Action = EMainMenuActionsID.NONE;
        }

        /// <summary>
        /// Runs after the index has been stored, so it marks the newly chosen sub-entry; the index
        /// must be valid in SubMenuItems.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            if (_selectedSubMenuItemIndex > -1)
            {
                SubMenuItems[_selectedSubMenuItemIndex].IsSelected = true;
            }
        }

        /// <summary>
        /// Runs before the index changes, so it clears the flag on the sub-entry being left.
        /// </summary>
        private void OnSelectedItemChanging()
        {
            if (_selectedSubMenuItemIndex > -1)
            {
                SubMenuItems[_selectedSubMenuItemIndex].IsSelected = false;
            }
        }

        internal bool SelectNextSubItem()
        {
            if (SubMenuItems == null || SubMenuItems.Count == 0) return false;
            // Example: with 3 sub-entries at index 2, the selection wraps to 0 only when the
            // cyclic option is true; otherwise it stays put and the call returns false.
            if (SelectedSubMenuItemIndex == SubMenuItems.Count - 1)
            {
                if (CMyOptions._m.UI.m_bСyclicMoving)
                {
                    SelectedSubMenuItemIndex = 0;
                    return true;
                }
                return false;
            }
            SelectedSubMenuItemIndex += 1;
            return true;
        }

        internal bool SelectPrevSubItem()
        {
            if (SubMenuItems == null || SubMenuItems.Count == 0) return false;
            // Example: with 3 sub-entries at index 0, the selection wraps to 2 only when the
            // cyclic option is true.
            if (SelectedSubMenuItemIndex == 0)
            {   
                if ( CMyOptions._m.UI.m_bСyclicMoving)
                {
                    SelectedSubMenuItemIndex = SubMenuItems.Count - 1;
                    return true;
                }
                return false;
            }
            SelectedSubMenuItemIndex -= 1;
            return true;
        }

        /// <summary>
        /// A leaf entry fires its own Action, while an entry with sub-entries fires the selected
        /// sub-entry's Action, so a sub-entry must be selected first.
        /// </summary>
        internal bool Execute()
        {
            if (SubMenuItems == null || SubMenuItems.Count == 0)
            {
                return ExecuteAction();
            }
            else
            {
                return ExecuteSubMenuAction();
            }
        }

        private bool ExecuteAction()
        {
            OnActionFired(Action);
            return true;
        }

        public event Action<EMainMenuActionsID> ActionFired;

        private void OnActionFired(EMainMenuActionsID action)
        {
            // With no subscribers the action is silently dropped, yet callers still get true.
            if (ActionFired != null) ActionFired(action);
        }

        /// <summary>
        /// Caption defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(MyMenuItem),
         new UIPropertyMetadata(String.Empty));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public object Content { get; set; }

        public EMainMenuActionsID Action { get; set; }

        /// <summary>
        /// Stays -1 until a sub-entry is chosen, for example by navigation, a hotkey or the parent
        /// menu entering this entry.
        /// </summary>
        private int _selectedSubMenuItemIndex = -1;

        public int SelectedSubMenuItemIndex
        {
            get { return _selectedSubMenuItemIndex; }
            set
            {
                if (_selectedSubMenuItemIndex == value)
                {
                    return;
                }

                // This uses the same clear-then-store-then-mark order as
                // MainMenuViewModel.SelectedIndex.
                OnSelectedItemChanging();
                _selectedSubMenuItemIndex = value;
                OnSelectedItemChanged();

                OnPropertyChanged("SelectedSubMenuItemIndex");
            }
        }


        public List<MySubmenuItem> SubMenuItems
        {
            get;
            set;
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, "IsSelected");
            }
        }
        public bool ExecuteSubMenuAction(EKeys hotkey)
        {
            if (hotkey == EKeys.NULL)
            {
                // EKeys.NULL is rejected outright rather than treated as no match.
                throw new ArgumentException("hotkey is null or empty", "hotkey");
            }

            if (SubMenuItems == null) return false;
            if (SubMenuItems.Count == 0) return false;

            // The key's integer value is compared with each sub-entry's Hotkey number.
            var vHotkey = (int)hotkey - 0;
            var b =
                Enumerable.Range(0, SubMenuItems.Count)
                    .Where(i => (SubMenuItems[i].Hotkey == vHotkey))
                    .ToArray();

            if ((b.Any()))
            {
                // If several sub-entries share a hotkey, the first one in list order wins.
                int firstIndex = b.First();
                // The match is selected before its action fires, so handlers see the updated
                // selection and IsSelected flags.
                SelectedSubMenuItemIndex = firstIndex;
                var item = SubMenuItems[firstIndex];
                OnActionFired(item.Action);

                return true;
            }

            // With no match, the selection is left unchanged.
            return false;
        }

        /// <summary>
        /// Reached only through Execute, which already rules out an empty or null list, so the
        /// first two checks guard direct misuse.
        /// </summary>
        private bool ExecuteSubMenuAction()
        {
            if (SubMenuItems == null)
            {
                throw new InvalidOperationException("ExecuteSubMenuAction: SubMenuItems == null");
            }

            if (SubMenuItems.Count == 0)
            {
                throw new InvalidOperationException("ExecuteSubMenuAction: SubMenuItems.Count == null");
            }

            if (SelectedSubMenuItemIndex == -1)
            {
                throw new InvalidOperationException("ExecuteSubMenuAction: SelectedSubMenuItemIndex == -1");
            }

            OnActionFired(SubMenuItems[SelectedSubMenuItemIndex].Action);
            return true;
        }
    }

    public class MySubmenuItem : BaseFrameworkElementViewModel
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(MySubmenuItem),
         new UIPropertyMetadata(String.Empty));

        public MySubmenuItem()
        {
            Action = EMainMenuActionsID.NONE;
        }
        /// <summary>
        /// A hotkey matches when this number equals the integer value of the EKeys passed to
        /// ExecuteSubMenuAction.
        /// </summary>
        public int Hotkey { get; set; }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public EMainMenuActionsID Action { get; set; }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
