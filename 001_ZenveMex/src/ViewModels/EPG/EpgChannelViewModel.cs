/*
 * Wraps one EpgChannel and builds a telecast view model for each of its events once, in the
 * constructor, so Telecasts does not follow later changes to the model's events.
 */
using System.Collections.ObjectModel;
using EPG.Data;
using ZenveMex.Common;

namespace ZenveMex.ViewModels.EPG
{
    /// <summary>
    /// One channel of the list and magazine views, with its programmes.
    /// </summary>
    public class EpgChannelViewModel : BaseViewModel
    {
        EpgTelecastViewModel _selectedTelecast;

        public EpgChannelViewModel(EpgChannel model)
        {
            Model = model;
            Telecasts = new ObservableCollection<EpgTelecastViewModel>();
            foreach (var ev in model.Events)
                Telecasts.Add(new EpgTelecastViewModel(ev));
        }

        public EpgChannel Model { get; private set; }
        public ObservableCollection<EpgTelecastViewModel> Telecasts { get; private set; }
        public bool ShowHeader { get { return false; } }
        /// <summary>
        /// Name and Number read the model's channel on each get and raise no change notice of their
        /// own.
        /// </summary>
        public string Name { get { return Model.OrigenalChannel.m_Caption; } }
        public int Number { get { return Model.OrigenalChannel.m_ChannelNumber; } }

        public EpgTelecastViewModel SelectedTelecast
        {
            get { return _selectedTelecast; }
            // The value is not checked against Telecasts, so any telecast, or null, may be set.
            set { SetProperty(ref _selectedTelecast, value, "SelectedTelecast"); }
        }
    }
}
