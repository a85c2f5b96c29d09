using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BaseTypes;
using EPG;
using EPG.Data;
using ZenveMex.Common;

namespace ZenveMex
{
    /// <summary>
    /// What the list, magazine and grid views of the guide share: the channels of the current tree
    /// that have events, search, "now" and the record, reminder and watch commands.
    /// </summary>
    public abstract class EpgDetailsViewModel : BaseViewModel, IEpgDetailsViewModel
    {
        protected readonly EPGViewModel _Epg;
        public readonly IEpgFunctions _EpgFunctions;
        protected List<EpgChannel> _channels = new List<EpgChannel>();
        int _scale = 60;

        protected EpgDetailsViewModel(EPGViewModel epg, IEpgFunctions functions)
        {
            _Epg = epg;
            _EpgFunctions = functions;
            RecordCommand = new DelegateCommand(_Epg.DoRecord);
            SetReminderCommand = new DelegateCommand(_Epg.DoReminder);
            WatchCommand = new DelegateCommand(x => _EpgFunctions.DoWatchCurrentChannel());
        }

        public ICommand RecordCommand { get; private set; }
        public ICommand SetReminderCommand { get; private set; }
        public ICommand WatchCommand { get; private set; }
        public ICommand EditDeleteCommand { get; private set; }

        public abstract EpgTelecastViewModel SelectedTelecast { get; set; }
        public abstract EpgChannel SelectedChannelModel { get; }

        /// <summary>
        /// Minutes per time interval of the grid.
        /// </summary>
        public virtual int Scale
        {
            get { return _scale; }
            set { SetProperty(ref _scale, value, "Scale"); }
        }

        public List<EpgChannel> GetChannelDataList()
        {
            return _channels;
        }

        /// <summary>
        /// Reads the channels of the current tree that have events in the guide store; none while
        /// there is no channel list.
        /// </summary>
        public void RefreshChannelList()
        {
            ChList.ChannelTree tree = _Epg.IMainEpgForm_GetCurrentTree();
            _channels = (tree == null ? Enumerable.Empty<Channel>() : tree.GetChannels())
                .Select(ch => EpgInstance.MainStorage.FindGlobal(ch.m_ID)).Where(ch => ch != null).ToList();
            FillChannels();
        }

        protected abstract void FillChannels();

        /// <summary>
        /// Makes the event of the channel the selected programme.
        /// </summary>
        protected abstract void Select(EpgChannel channel, EpgEvent ev);

        /// <summary>
        /// Selects the programme running now on the selected channel (the first channel if none).
        /// </summary>
        public virtual void DoNow()
        {
            EpgChannel ch = SelectedChannelModel ?? _channels.FirstOrDefault();
            if (ch != null)
                Select(ch, ch.unsafeGetEventByOrder(EEventOrder.Current, DateTime.UtcNow));
        }

        /// <summary>
        /// Finds the next programme whose title holds the text, channel by channel from the
        /// selected one; doContinue starts after the selected programme instead of at it.
        /// </summary>
        public bool Find(string searchText, bool isIgnoreCase, bool doContinue)
        {
            var all = _channels.SelectMany(c => c.Events.Select(e => new KeyValuePair<EpgChannel, EpgEvent>(c, e))).ToList();
            EpgTelecastViewModel sel = SelectedTelecast;
            int cur = sel == null ? -1 : all.FindIndex(p => p.Value == sel.Model);
            int first = cur < 0 ? 0 : (doContinue ? cur + 1 : cur);
            StringComparison cmp = isIgnoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            for (int n = 0; n < all.Count; n++)
            {
                var p = all[(first + n) % all.Count];
                if (p.Value.GetDefaultCaption(EpgInstance.MainStorage.MainBaseDefaultLanguage).IndexOf(searchText, cmp) >= 0)
                {
                    Select(p.Key, p.Value);
                    return true;
                }
            }
            return false;
        }

        public virtual void Loaded()
        {
        }

        public virtual void Unloaded()
        {
        }

        public virtual void AssignEventHandlers()
        {
        }

        public virtual void UnAssignEventHandlers()
        {
        }

        public abstract void RefreshTelecastTexts();

        public virtual void MakeDefaultFocus()
        {
        }

        public virtual void OnSchedulerListChanged(object sender, EventArgs e)
        {
        }
    }
}
