using System.Windows;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Represents a control that displays a list of items with checkbox.
    /// </summary>
    public class CheckListBox : RCListBox
    {
        /// <summary>
        /// Determines if the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>
        /// True if the item is (or is eligible to be) its own container; otherwise, false.
        /// </returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items already of type CheckListBoxItem are used as they are; any other item gets
            // wrapped in a new container.
            return (item is CheckListBoxItem);
        }

        /// <summary>
        /// Overrides the ListBox's default GetContainerForItemOverride method.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every generated container is a CheckListBoxItem, so each plain data item shows up
            // with a checkbox.
            return new CheckListBoxItem();
        }
    }
}
