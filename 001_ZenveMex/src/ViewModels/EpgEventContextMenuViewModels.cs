using System.Windows.Input;
using ProgDvbNet;

namespace ZenveMex.ViewModels
{
    public class EpgEventContextMenuItemViewModel : ContextMenuItemViewModel
    {
        public EpgEventContextMenuItemViewModel(string header, COSDManager.EKeys hotKey, bool enabled, ICommand command)
            : base(header, hotKey, enabled, command)
        {
        }
    }

    /// <summary>
    /// The menu of a programme in the guide grid: record, remind, watch, cancel.
    /// </summary>
    public class EpgEventContextMenuViewModel : ContextMenuViewModel<EpgEventContextMenuItemViewModel>
    {
    }
}
