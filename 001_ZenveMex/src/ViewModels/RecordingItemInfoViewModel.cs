/*
 * Bindable pair of number and description text for a recording item; its auto-properties raise no
 * notifications.
 */
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    public class RecordingItemInfoViewModel : BaseViewModel
    {
        public string Number { get; set; }
        public string Description { get; set; }
    }
}
