/*
 * Keeps the thumbnail items of a multi-view screen in step with the playback graphs, and tracks a
 * selected item and a current item. RefreshItems first rebuilds the panel list from
 * VideoWindowList's playback graphs, then adds one MultiVideoItemControl for each panel that has
 * no item yet. Items are dropped only when the panel list is empty or RemovePanel is called.
 * Setting SelectedItem flips the items' IsSelected flags and then moves CurrentItem to the same
 * item, while the Navigate methods move only CurrentItem. In IconsMode the selected item is left
 * out of Items, and navigation walks the other items in list order.
 */
using ProgDvbEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveMex.Common;
using System.Windows;

namespace ZenveMex.UserControls
{
    public class MultiVideoControlViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Base thumbnail size of 100 by 75 plus the style's extra space, worked out once in the
        /// constructor, so later style changes do not alter it. With the default style and a font
        /// size of 8 it is 119 by 112.
        /// </summary>
        private Size smallItemSize;
        private int columns;
        private int rows;
        /// <summary>
        /// Panels of the valid playback graphs. Each ReinitializePanels call replaces it with a new
        /// list, which is left empty when fewer than two panels were found.
        /// </summary>
        private List<VideoPanelControl> _videopanels;
        private readonly List<MultiVideoItemControl> _items;
        private MultiVideoItemControl _selectedItem;
        private MultiVideoItemControl _currentItem;
        /// <summary>
        /// Item that was current when NavigateToLeftItem moved current to the selected item;
        /// NavigateToRightItem returns to it if it is still listed.
        /// </summary>
        private MultiVideoItemControl _lastCurrentItem;
        private MultiVideoControlMode _mode;
        private readonly MultiVideoStyleSettings _style;

        #endregion
        #region Constructor
        public MultiVideoControlViewModel(MultiVideoStyleSettings settings)
        {
            _videopanels = new List<VideoPanelControl>();
            _items = new List<MultiVideoItemControl>();
            _style = settings;
            smallItemSize = new Size(100 + _style.PanelAddX, 75 + _style.PanelAddY);
        }
        #endregion
        #region Static Helpers
        /// <summary>
        /// Splits the area into cols by rows equal cells and fits the largest box of ratio r inside
        /// one cell after taking off ax and ay. Example: 800 by 600 in 2 by 2 gives 400 by 300
        /// cells, and with ax 4, ay 20 and r 0.75 the result is about 373.3 by 280.
        /// </summary>
        private static Size GetItemSizeForTable(Size size, int cols, int rows,
                                                double ax, double ay, double r)
        {
            return MultiVideoItemControl.CalculatePanelSize(size.Width / cols, size.Height / rows, ax, ay, r);
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// The sender must be a MultiVideoItemControl; clicking selects it, and selecting also
        /// makes it current.
        /// </summary>
        void ctrl_click(object sender, RoutedEventArgs e)
        {
            SelectedItem = (MultiVideoItemControl)sender;
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// The order matters: items are matched against the panel list that ReinitializePanels has
        /// just rebuilt.
        /// </summary>
        public void RefreshItems()
        {
            ReinitializePanels();
            ReinitializeItems();
        }
        public void RemovePanel(VideoPanelControl panel)
        {
            // Only the first item bound to the panel is removed, and Items listeners are notified
            // only when such an item is found.
            MultiVideoItemControl control = _items.Where((item) => item.Panel == panel).FirstOrDefault();
            if (control != null)
            {
                _items.Remove(control);
                // Clearing the selection also sets CurrentItem to null through the SelectedItem
                // setter. The next check therefore matters only when the removed item was current
                // but not selected, and in that case current moves back to the selected item.
                if (control == _selectedItem)
                    SelectedItem = null;
                if (control == _currentItem)
                    CurrentItem = _selectedItem;
                OnPropertyChanged("Items");
            }
        }
        #endregion
        #region Private Methods

        private void ReinitializeItems()
        {
            // With no panels, each item's DataContext is cleared before the list is emptied, which
            // unbinds the item from its panel.
            if (_videopanels.Count == 0)
            {
                _items.ForEach(t => t.DataContext = null);
                _items.Clear();
            }
            else
            {
                // Only panels without an item get one, so repeated refreshes do not duplicate
                // items, and items whose panels are no longer listed are kept.
                foreach (VideoPanelControl panel in _videopanels.Where(vp => GetControl(vp) == null))
                {
                    var ctrl = new MultiVideoItemControl(this, panel);
                    _items.Add(ctrl);
                    CGraph gid = panel.GetGraphID();
                    // A new item whose graph is good and current becomes the selected one, and if
                    // several qualify the last one added wins. The item's IsSelected setter calls
                    // Select only on a graph that is not current, so no Select call happens here.
                    if (gid.IsGood() && gid.IsCurrent())
                    {
                        SelectedItem = ctrl;
                    }
                }
            }
            OnPropertyChanged("Items");
        }
        /// <summary>
        /// Linear search that returns null when no item wraps the panel.
        /// </summary>
        private MultiVideoItemControl GetControl(VideoPanelControl panel)
        {
            return _items.Where((control) => control.Panel == panel).FirstOrDefault();
        }
        private void ReinitializePanels()
        {
            var Panels = new List<VideoPanelControl>();

            foreach (CGraph gid in VideoWindowList.Instance().PlaybackGraphs)
            {
                // Each graph's tag is cast to VideoPanelControl, so a non-null tag of any other
                // type throws; graphs without a tag are skipped.
                object tag = gid.GetTag();
                if (tag != null)
                {
                    var panel = (VideoPanelControl)tag;
                    if (!panel.GetGraphID().IsInvalid())
                    {
                        Panels.Add(panel);
                    }
                }
            }

            _videopanels = Panels;

            // A single found panel is treated like none, so ReinitializeItems will then empty the
            // item list.
            if (_videopanels.Count <= 1)
            {
                _videopanels.Clear();
            }
        }
        #endregion

        #region Properties
        public MultiVideoStyleSettings Style
        {
            get { return _style; }
        }
        public int Rows
        {
            get { return rows; }
            set
            {
                // Zero is raised to 1. Negative values are stored as given, and the change event
                // fires even when the value is unchanged.
                if (value == 0)
                {
                    value = 1;
                }

                rows = value;
                OnPropertyChanged("Rows");
            }
        }
        public int Columns
        {
            get { return columns; }
            set
            {
                // Unlike Rows, no lower bound is applied, and the event fires only on a real
                // change.
                if (columns != value)
                {
                    columns = value;
                    OnPropertyChanged("Columns");
                }
            }
        }
        public bool IsTableMode
        {
            get { return _mode == MultiVideoControlMode.TableMode; }
            set { }
        }
        public bool IsIconsMode
        {
            get { return _mode == MultiVideoControlMode.IconsMode; }
            set { }
        }
        public void UpdateItemsSize()
        {
        }
        public MultiVideoControlMode Mode
        {
            get { return _mode; }
            set
            {
                // Items is raised too, because the mode decides whether the selected item is part
                // of it.
                if (_mode != value)
                {
                    _mode = value;
                    OnPropertyChanged("Mode");
                    OnPropertyChanged("Items");
                }
            }
        }

        public IEnumerable<MultiVideoItemControl> Items
        {
            get
            {
                // Both branches return a lazy query over _items, so the result reflects the list
                // and the selection at the time it is enumerated. Example: items A, B and C with B
                // selected give A and C in IconsMode, and A, B and C otherwise.
                if (_mode == MultiVideoControlMode.IconsMode)
                    return _items.Where((item) => item != _selectedItem);
                else
                    return _items.Select((item) => item);
            }
        } 
        public MultiVideoItemControl SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value != _selectedItem)
                {
                    // The old item is cleared before the new one is flagged, so this setter leaves
                    // only one item with IsSelected. Setting the flag to true may make that item's
                    // graph current.
                    if (_selectedItem != null)
                        _selectedItem.IsSelected = false;
                    _selectedItem = value;
                    if (_selectedItem != null)
                        _selectedItem.IsSelected = true;
                    // Items changes as well, since in IconsMode the selected item is excluded from
                    // it.
                    OnPropertyChanged("Items");
                    OnPropertyChanged("SelectedItem");
                    // Если выделенный элемент поменялся, то сделать 
                    // выделенный элемент и текущим элементом
                    CurrentItem = _selectedItem;
                }
            }
        }
        public MultiVideoItemControl CurrentItem
        {
            get { return _currentItem; }
            set
            {
                if (value != _currentItem)
                {
                    // Same hand-over as in SelectedItem: only the new item keeps IsCurrent.
                    if (_currentItem != null)
                        _currentItem.IsCurrent = false;
                    _currentItem = value;
                    if (_currentItem != null)
                        _currentItem.IsCurrent = true;
                    OnPropertyChanged("CurrentItem");
                }
            }
        }

        public VideoPanelControl CurrentPanel 
        {
            get
            {
                return CurrentItem != null ? CurrentItem.Panel : null;
            }
            set
            {
                // A panel that has no item clears CurrentItem instead of leaving it unchanged.
                CurrentItem = value != null ? GetControl(value) : null;
            }
        }

        public VideoPanelControl SelectedPanel
        {
            get
            {
                return SelectedItem != null ? SelectedItem.Panel : null;
            }
            set
            {
                // As with CurrentPanel, an unknown panel clears the selection, and through the
                // selection it also clears CurrentItem.
                SelectedItem = value != null ? GetControl(value) : null;
            }
        }

        public Size SmallItemSize
        {
            get { return smallItemSize; }
        }
        #endregion
        #region Navigation within IconsMode

        /// <summary>
        /// Moves current to the next item after it that is not the selected one. It returns false
        /// when current is the selected item, is not in the list, or has no such item after it.
        /// Example: with items A, B and C, B selected and A current, current moves to C.
        /// </summary>
        internal bool NavigateToNextItem()
        {
            if (CurrentItem != SelectedItem)
            {
                var index = _items.IndexOf(CurrentItem);
                if (index == -1)
                    return false;
                for (++index; index < _items.Count; ++index)
                {
                    if (_items[index] != SelectedItem)
                    {
                        CurrentItem = _items[index];
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Mirror of NavigateToNextItem that works only in IconsMode. With items A, B and C, B
        /// selected and C current, it moves current to A.
        /// </summary>
        internal bool NavigateToPrevItem()
        {
            if (Mode == MultiVideoControlMode.IconsMode)
            {
                if (CurrentItem == SelectedItem)
                    return false;
                var index = _items.IndexOf(CurrentItem);
                if (index == -1)
                    return false;
                for (index--; index >= 0; index--)
                {
                    if (_items[index] != SelectedItem)
                    {
                        CurrentItem = _items[index];
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Moves current from the selected item into the icon strip. It prefers the item remembered
        /// by NavigateToLeftItem, otherwise takes the first of Items, and returns false when Items
        /// is empty.
        /// </summary>
        internal bool NavigateToRightItem()
        {
            if (Mode == MultiVideoControlMode.IconsMode)
            {
		        // Перейти на последний просмотренный элемент
                // A remembered item that was removed or is now the selected one is skipped.
                var item = Items.Contains(_lastCurrentItem) ? _lastCurrentItem : Items.FirstOrDefault();
                if (item == null)
                    return false;
                CurrentItem = item;
                return true;
            }
            return false;
        }

        internal bool NavigateToLeftItem()
        {
            // Stores the item being left so that NavigateToRightItem can return to it.
            if (Mode == MultiVideoControlMode.IconsMode && CurrentItem != SelectedItem)
            {
                _lastCurrentItem = CurrentItem;
                CurrentItem = SelectedItem;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true even when CurrentItem is null and nothing changes.
        /// </summary>
        internal bool SelectCurrentItem()
        {
            if (CurrentItem != null )
                SelectedItem = CurrentItem;
            return true;
        }

        /// <summary>
        /// Counts every item, including the selected one that Items hides in IconsMode.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                return _items.Count;
            }
        }
        #endregion
    }
}
