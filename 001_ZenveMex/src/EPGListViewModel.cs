/*
 * Shows the guide channels as EpgChannelViewModel entries, each holding its own selected
 * programme. The view model's selection is therefore the selected channel plus that channel's
 * programme. FillChannels rebuilds the entries on every channel refresh, and SetView supplies the
 * view that is used only to place the default focus.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BaseTypes;
using EPG.Data;
using ZenveMex.ViewModels.EPG;
using ZenveMex.Views.EPG;

namespace ZenveMex
{
    /// <summary>
    /// The list view of the guide: the channels, and the programmes of the selected channel.
    /// </summary>
    public class EPGListViewModel : EpgDetailsViewModel
    {
        EPGList _view;
        EpgChannelViewModel _selectedChannel;

        public EPGListViewModel(EPGViewModel epg, IEpgFunctions functions)
            : base(epg, functions)
        {
            Channels = new ObservableCollection<EpgChannelViewModel>();
            RefreshChannelList();
        }

        public ObservableCollection<EpgChannelViewModel> Channels { get; private set; }

        public EpgChannelViewModel SelectedChannel
        {
            get { return _selectedChannel; }
            set { SetProperty(ref _selectedChannel, value, "SelectedChannel"); }
        }

        public override EpgChannel SelectedChannelModel
        {
            get { return _selectedChannel == null ? null : _selectedChannel.Model; }
        }

        public override EpgTelecastViewModel SelectedTelecast
        {
            get { return _selectedChannel == null ? null : _selectedChannel.SelectedTelecast; }
            set
            {
                // Setting a programme while no channel is selected is ignored.
                if (_selectedChannel != null)
                    _selectedChannel.SelectedTelecast = value;
            }
        }

        public void SetView(EPGList view)
        {
            _view = view;
        }

        /// <summary>
        /// Keeps the selected channel when it is still in the list.
        /// </summary>
        protected override void FillChannels()
        {
            EpgChannel sel = SelectedChannelModel;
            // New entries are made on each refresh, so the programmes picked in the old ones are
            // not kept.
            Channels.Clear();
            foreach (EpgChannel ch in _channels)
                Channels.Add(new EpgChannelViewModel(ch));
            SelectedChannel = Channels.FirstOrDefault(c => c.Model == sel) ?? Channels.FirstOrDefault();
        }

        protected override void Select(EpgChannel channel, EpgEvent ev)
        {
            // A channel not in the list leaves nothing selected, and the programme then becomes
            // null too.
            SelectedChannel = Channels.FirstOrDefault(c => c.Model == channel);
            SelectedTelecast = SelectedChannel == null ? null : SelectedChannel.Telecasts.FirstOrDefault(t => t.Model == ev);
        }

        public override void RefreshTelecastTexts()
        {
            foreach (EpgChannelViewModel ch in Channels)
                foreach (EpgTelecastViewModel t in ch.Telecasts)
                    t.Refresh();
        }

        public override void MakeDefaultFocus()
        {
            // Does nothing until SetView has been called.
            if (_view != null)
                _view.ChannelsListView.Focus();
        }
    }
}
