/*
 * Holds one observable FocusedItem, which LocalMenuViewModel watches to update its PreviewContent.
 */
namespace ZenveMex.ViewModels
{
    using ZenveMex.Common;

    public class LocalMenuFocusManager : BaseViewModel
    {
        private object _focusedItem;

        public object FocusedItem { get { return _focusedItem; } set { SetProperty(ref _focusedItem, value); } }
    }
}
