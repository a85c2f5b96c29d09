/*
 * Holds channel name, programme name and snapshot flag for a recording indicator; setting them
 * raises no notifications.
 */
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    class RecordInidicatorViewModel : BaseViewModel
    {
        public string ChannelName { get; set; }
        public string ProgrammName { get; set; }
        public bool IsSnapshot { get; set; }
    }
}
