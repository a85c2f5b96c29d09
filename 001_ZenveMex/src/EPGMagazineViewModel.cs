using System;
using System.ComponentModel;
using ZenveMex.ViewModels.EPG;

namespace ZenveMex
{
    /// <summary>
    /// The magazine view of the guide: the same channels and programmes as the list view, shown
    /// side by side, one column per channel.
    /// </summary>
    public class EPGMagazineViewModel : EPGListViewModel
    {
        /// <summary>
        /// Set by the magazine view while it is loaded: moves the focus to its columns.
        /// </summary>
        public Func<bool> OnFocus;

        public EPGMagazineViewModel(EPGViewModel epg, IEpgFunctions functions)
            : base(epg, functions)
        {
            // The column left lets go of its programme, so only the selected column shows one.
            PropertyChanging += (s, e) =>
            {
                if (e.PropertyName == "SelectedChannel" && SelectedChannel != null)
                    SelectedChannel.SelectedTelecast = null;
            };
        }

        protected override void FillChannels()
        {
            base.FillChannels();
            foreach (EpgChannelViewModel column in Channels)
                column.PropertyChanged += Column_PropertyChanged;
        }

        /// <summary>
        /// A programme picked in a column makes that column the selected channel.
        /// </summary>
        void Column_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var column = (EpgChannelViewModel)sender;
            if (e.PropertyName == "SelectedTelecast" && column.SelectedTelecast != null)
                SelectedChannel = column;
        }

        public override void MakeDefaultFocus()
        {
            if (OnFocus != null)
                OnFocus();
        }
    }
}
