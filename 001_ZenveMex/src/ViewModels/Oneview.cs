/*
 * A vertical list of named entries, each holding a horizontal list of items with small and large
 * icon URIs. VerticalItem tracks one selected child by index and keeps the children's IsSelected
 * flags in step, so at most one child is flagged at a time.
 */
using System;
using System.Collections.Generic;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    class VerticalItem : BaseViewModel
    {

        public string Name { get; set; }

        public IList<HorizontalItem> SubItems
        {
            get { return items; }
            set { items = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool isSelected;
        private IList<HorizontalItem> items;
        private int selectedIndex = -1;

        /// <summary>
        /// Returns null while nothing is selected. Setting an item that is not in SubItems is
        /// ignored, because IndexOf returns -1.
        /// </summary>
        public HorizontalItem SelectedItem
        {
            get
            {
                if (selectedIndex > -1)
                {
                    return items[selectedIndex];
                }

                return null;
            }
            set
            {
                int index = items.IndexOf(value);
                if (index > -1)
                {
                    SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Neither this property nor SelectedItem raises PropertyChanged; only the children's
        /// IsSelected flags notify.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // Out-of-range values, -1 and the current value are ignored silently, so once a
                // child is selected the selection cannot be cleared. SubItems must be set before
                // this is used, and selectedIndex is not reset when SubItems is replaced.
                if (value < SubItems.Count && value > -1 && value != selectedIndex)
                {
                    if (selectedIndex > -1)
                    {
                        SubItems[selectedIndex].IsSelected = false;
                    }
                    selectedIndex = value;
                    SubItems[selectedIndex].IsSelected = true;
                }
            }
        }
    }
    class HorizontalItem : BaseViewModel
    {
        public string Name { get; set; }

        public Uri SmallIcon { get; set; }

        public Uri LargeIcon { get; set; }

        /// <summary>
        /// Raises PropertyChanged only on an actual change.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool isSelected;
    
    }
}
