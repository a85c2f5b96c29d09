/*
 * Turns the guide's channels into grid rows, one EpgRowViewModel per channel, and keeps a single
 * selected row and programme in step with them. Selection flows both ways: setting
 * SelectedTelecast finds its row and scrolls StartViewDate to it, and a row that picks a programme
 * on its own reports back through Row_PropertyChanged. FillChannels rebuilds the rows on each
 * channel refresh and then overlays the scheduler's recordings and reminders.
 * OnSchedulerListChanged redoes that overlay whenever the scheduler list changes while handlers
 * are assigned. HandleRcComand maps remote keys onto these same selection paths.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BaseTypes;
using EPG.Data;
using ProgDvbNet;
using Win.Scheduler;

namespace ZenveMex
{
    /// <summary>
    /// The grid view of the guide: one row per channel over a time window that starts at
    /// StartViewDate (UTC) and is as long as the rows are wide at the current Scale.
    /// </summary>
    public class EPGGridViewModel : EpgDetailsViewModel
    {
        DateTime _startViewDate;
        EpgRowViewModel _selectedRow;

        /// <summary>
        /// Set by the grid control while it is loaded: moves the focus to its rows.
        /// </summary>
        public Func<bool> OnFocus;

        public EPGGridViewModel(EPGViewModel epg, IEpgFunctions functions)
            : base(epg, functions)
        {
            Items = new ObservableCollection<EpgRowViewModel>();
            // Rounds the current UTC time down to the hour, so 14:37 gives 14:00 and the window
            // starts on a whole hour.
            _startViewDate = DateTime.UtcNow.Date.AddHours(DateTime.UtcNow.Hour);
            RefreshChannelList();
        }

        public ObservableCollection<EpgRowViewModel> Items { get; private set; }

        public DateTime StartViewDate
        {
            get { return _startViewDate; }
            set { SetProperty(ref _startViewDate, value, "StartViewDate"); }
        }

        public EpgRowViewModel SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // Only one row is marked selected: the old one is cleared before the new one is
                // marked.
                if (_selectedRow != null && _selectedRow != value)
                    _selectedRow.IsSelected = false;
                if (SetProperty(ref _selectedRow, value, "SelectedRow") && value != null)
                    value.IsSelected = true;
                // Raised even when the row did not change, since the selected programme is read
                // from the row.
                OnPropertyChanged("SelectedTelecast");
            }
        }

        public override EpgChannel SelectedChannelModel
        {
            get { return _selectedRow == null ? null : _selectedRow.Model; }
        }

        public override EpgTelecastViewModel SelectedTelecast
        {
            get { return _selectedRow == null ? null : _selectedRow.SelectedTelecastItem; }
            set
            {
                // Null keeps the current row so that its programme is cleared; a programme found
                // in no row changes nothing.
                EpgRowViewModel row = value == null ? _selectedRow : Items.FirstOrDefault(r => r.TelecastList.Contains(value));
                if (row == null)
                    return;
                SelectedRow = row;
                // A programme outside the visible part moves the window so that it starts at that
                // programme.
                if (value != null && !row.VisibleTelecastList.Contains(value))
                    StartViewDate = value.StartTime;
                row.SelectedTelecastItem = value;
            }
        }

        public override int Scale
        {
            get { return base.Scale; }
            set
            {
                base.Scale = value;
                // Each row recomputes what it shows for the new width.
                foreach (EpgRowViewModel row in Items)
                    row.Refresh();
            }
        }

        protected override void FillChannels()
        {
            EpgChannel sel = SelectedChannelModel;
            SelectedRow = null;
            // Handlers come off the old rows before they are dropped, so those rows can no longer
            // change the selection.
            foreach (EpgRowViewModel row in Items)
                row.PropertyChanged -= Row_PropertyChanged;
            Items.Clear();
            foreach (EpgChannel ch in _channels)
            {
                var row = new EpgRowViewModel(ch, null, this);
                row.PropertyChanged += Row_PropertyChanged;
                Items.Add(row);
            }
            // Keeps the channel selected before the rebuild, else takes the first row; the result
            // is null when there are no channels.
            SelectedRow = Items.FirstOrDefault(r => r.Model == sel) ?? Items.FirstOrDefault();
            // The new rows start with no record marks, so they are filled here.
            OnSchedulerListChanged(null, null);
        }

        /// <summary>
        /// A programme picked in a row makes that row the selected one.
        /// </summary>
        void Row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var row = (EpgRowViewModel)sender;
            // A row that clears its programme does not take the selection, but a change on the
            // selected row is still passed on below.
            if (e.PropertyName == "SelectedTelecastItem" && row.SelectedTelecastItem != null)
                SelectedRow = row;
            if (e.PropertyName == "SelectedTelecastItem" && row == _selectedRow)
                OnPropertyChanged("SelectedTelecast");
        }

        protected override void Select(EpgChannel channel, EpgEvent ev)
        {
            EpgRowViewModel row = Items.FirstOrDefault(r => r.Model == channel);
            if (row == null)
                return;
            SelectedRow = row;
            // An event not found gives null, which keeps the row and clears its programme.
            SelectedTelecast = row.TelecastList.FirstOrDefault(t => t.Model == ev);
        }

        public override void DoNow()
        {
            // The window goes back to the current hour before the base class selects the programme
            // running now.
            StartViewDate = DateTime.UtcNow.Date.AddHours(DateTime.UtcNow.Hour);
            base.DoNow();
        }

        public override void RefreshTelecastTexts()
        {
            foreach (EpgRowViewModel row in Items)
                for (int n = 0; n < row.TelecastList.Count; n++)
                    row.RefreshTelecast(n);
        }

        public override void MakeDefaultFocus()
        {
            if (OnFocus != null)
                OnFocus();
        }

        public override void AssignEventHandlers()
        {
            // Removing first keeps a single subscription when this is called more than once.
            List.OnUpdateSchedulerList -= OnSchedulerListChanged;
            List.OnUpdateSchedulerList += OnSchedulerListChanged;
        }

        public override void UnAssignEventHandlers()
        {
            List.OnUpdateSchedulerList -= OnSchedulerListChanged;
        }

        /// <summary>
        /// Marks the recordings and reminders of the scheduler in the rows of their channels.
        /// </summary>
        public override void OnSchedulerListChanged(object sender, EventArgs e)
        {
            var items = List.GetList();
            foreach (EpgRowViewModel row in Items)
            {
                // Each row's marks are rebuilt from scratch, matched to the row by CompareIDes
                // returning 0 against its channel ID.
                row.RecordList.Clear();
                foreach (Item it in items.Where(i => i.m_ChannelID.CompareIDes(row.Model.OrigenalChannel.m_ID) == 0))
                    row.RecordList.Add(new EpgRecordViewModel { ItemID = it.m_ID, RecordStartTime = it.m_UtcStartTime.ToUniversalTime(), RecordDuration = it.m_Duration, RecordType = it.m_Type });
            }
        }

        /// <summary>
        /// Remote keys of the grid: up and down move between the channels (page keys by ten), left
        /// and right between the programmes of the channel, the window following the selection.
        /// </summary>
        public bool HandleRcComand(COSDManager.EKeys key)
        {
            // Up and Down step one row, the page keys ten, and any other key gives 0.
            int rowStep = key == COSDManager.EKeys.Up ? -1 : key == COSDManager.EKeys.Down ? 1
                : key == COSDManager.EKeys.PageUp ? -10 : key == COSDManager.EKeys.PageDown ? 10 : 0;
            EpgTelecastViewModel sel = SelectedTelecast;
            if (rowStep != 0 && Items.Count > 0)
            {
                // Clamped to the row range: with 25 rows, PageDown from row 20 gives 24. With no
                // row selected IndexOf gives -1, so Down lands on row 0.
                int index = Math.Max(0, Math.Min(Items.Count - 1, Items.IndexOf(_selectedRow) + rowStep));
                DateTime at = sel != null ? sel.StartTime : StartViewDate;
                EpgRowViewModel row = Items[index];
                SelectedRow = row;
                // Keeps the place in time: takes the last programme starting at or before the old
                // one's start (or the window start), else the row's first.
                row.SelectedTelecastItem = row.TelecastList.LastOrDefault(t => t.StartTime <= at) ?? row.TelecastList.FirstOrDefault();
                return true;
            }
            if ((key == COSDManager.EKeys.Left || key == COSDManager.EKeys.Right) && _selectedRow != null)
            {
                var list = _selectedRow.TelecastList;
                // With nothing selected the first visible programme is chosen; otherwise the
                // neighbour to the left or right.
                int index = sel == null ? list.IndexOf(_selectedRow.VisibleTelecastList.FirstOrDefault())
                    : list.IndexOf(sel) + (key == COSDManager.EKeys.Left ? -1 : 1);
                // Past either end nothing changes, yet the key still counts as handled.
                if (index >= 0 && index < list.Count)
                    SelectedTelecast = list[index];
                return true;
            }
            // Other keys are left to the caller.
            return false;
        }
    }
}
