using System.Windows.Controls;
using System.Windows;

namespace ZenveMex
{
    /// <summary>
    /// Represents the ListBox which is an items list in the Epg channels panel.
    /// </summary>
    public class EPGChannelsListBox : ListBox
    {
        /// <summary>
        /// Effect: a container, i.e. ListBox item, for an item of 
        /// a generic type is EPGChannelsListBoxItem.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are EPGChannelsListBoxItem serve as their own container; any
            // other item gets a new one from GetContainerForItemOverride.
            return item is EPGChannelsListBoxItem;
        }

        /// <summary>
        /// Effect: EPGChannelsListBoxItem is a container for an item 
        /// of generic data type visualized by ListBox.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new EPGChannelsListBoxItem();
        }
    }
}
