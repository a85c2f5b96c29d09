/*
 * Holds the editable fields shared by the recording and reminder dialogs and fills them from a
 * scheduler item. The constructor wires OK and Cancel and then calls ModelChanged. ModelChanged
 * picks the channel and, for an existing item, copies its start into local time, splits its
 * duration into days and a time of day, and checks the repeat days. Derived editors read the
 * fields back, using GetPeriodMode to turn the checked days into a repetition. DoOk only raises
 * ButtonPressed, and Cancel sets DialogResult to false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using BaseTypes;
using ChList;
using Win.Scheduler;
using ZenveMex.Common;

namespace ZenveMex
{
    /// <summary>
    /// What the recording and reminder editors share: the item edited (null for a new one), its
    /// channel, start, duration and repetition. StartDate holds the local start date and time.
    /// </summary>
    public class BaseSchedulerViewModel : BaseViewModel
    {
        protected class Day
        {
            public bool IsChecked;
        }

        /// <summary>
        /// The repeat days, Sunday first (the DayOfWeek numbers).
        /// </summary>
        protected readonly Day[] _Days = Enumerable.Range(0, 7).Select(n => new Day()).ToArray();
        protected Item _model;
        /// <summary>
        /// The channel the dialog opened with, kept beside ChannelName, which has its own setter.
        /// </summary>
        protected ChannelID m_iniChannelData;
        protected string m_iniChannelName = "";
        string _channelName = "";
        DateTime _startDate = DateTime.Now;
        TimeSpan _durationTime;
        int _durationDays;
        DateTime _periodicityEndTime = DateTime.Now;
        bool _isPeriodicityEndTime;
        bool? _dialogResult;

        public Action ButtonPressed;

        public BaseSchedulerViewModel(Item model)
        {
            _model = model;
            OkCommand = new DelegateCommand(DoOk);
            CancelCommand = new DelegateCommand(x => DialogResult = false);
            // Runs after the commands exist, so an overriding ModelChanged in a derived editor
            // runs before that editor's own constructor body.
            ModelChanged();
        }

        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public Item Model
        {
            get { return _model; }
        }

        public string ChannelName
        {
            get { return _channelName; }
            set { SetProperty(ref _channelName, value, "ChannelName"); }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value, "StartDate"); }
        }

        /// <summary>
        /// The time of day of StartDate.
        /// </summary>
        public TimeSpan StartTime
        {
            get { return _startDate.TimeOfDay; }
            // Keeps the date and replaces the time of day: a start at 20:00 set to 21:30 stays on
            // the same day at 21:30, and going through StartDate raises its change.
            set { StartDate = _startDate.Date + value; }
        }

        public TimeSpan DurationTime
        {
            get { return _durationTime; }
            set { SetProperty(ref _durationTime, value, "DurationTime"); }
        }

        public int DurationDays
        {
            get { return _durationDays; }
            set { SetProperty(ref _durationDays, value, "DurationDays"); }
        }

        public DateTime PeriodicityEndTime
        {
            get { return _periodicityEndTime; }
            set { SetProperty(ref _periodicityEndTime, value, "PeriodicityEndTime"); }
        }

        public bool IsPeriodicityEndTime
        {
            get { return _isPeriodicityEndTime; }
            set { SetProperty(ref _isPeriodicityEndTime, value, "IsPeriodicityEndTime"); }
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, "DialogResult"); }
        }

        public bool Is24HoursMode
        {
            // The "t" specifier is the AM/PM designator, so a pattern such as "h:mm tt" gives
            // false and "HH:mm" gives true.
            get { return !CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t"); }
        }

        protected int GetIndexOfDayOfWeek(DayOfWeek day)
        {
            return (int)day;
        }

        /// <summary>
        /// Once with no repeat day, every day with all seven, else every week.
        /// </summary>
        protected EPeriod GetPeriodMode()
        {
            int days = _Days.Count(d => d.IsChecked);
            // Three checked days, for example, give EveryWeek.
            return days == 0 ? EPeriod.Once : days == 7 ? EPeriod.EveryDay : EPeriod.EveryWeek;
        }

        protected virtual void DoOk(object obj)
        {
            if (ButtonPressed != null)
                ButtonPressed();
        }

        /// <summary>
        /// Shows the item; a new one gets the channel playing now.
        /// </summary>
        protected virtual void ModelChanged()
        {
            Channel ch = _model == null ? ProgDvbEngine.Engine.GetCurrentChannel() : ChannelList._m.FindChannel(_model.m_ChannelID);
            // For a new item with no current channel, the previous ID is kept.
            m_iniChannelData = _model == null ? (ch == null ? m_iniChannelData : ch.m_ID) : _model.m_ChannelID;
            m_iniChannelName = ch == null ? "" : ch.m_Caption;
            ChannelName = m_iniChannelName;
            if (_model == null)
                return;
            StartDate = _model.m_UtcStartTime.ToLocalTime();
            DurationDays = _model.m_Duration.Days;
            // The remainder after whole days: a duration of 1 day 2:30 gives DurationDays 1 and
            // DurationTime 2:30.
            DurationTime = _model.m_Duration - TimeSpan.FromDays(_model.m_Duration.Days);
            // A null day list counts as no repeat days; each value is cast to DayOfWeek, so 0
            // checks Sunday.
            foreach (int day in _model.m_PeriodDays ?? new int[0])
                _Days[GetIndexOfDayOfWeek((DayOfWeek)day)].IsChecked = true;
            // DateTime.MinValue marks an item without an end of repetition, and then the end shown
            // starts at the start date.
            IsPeriodicityEndTime = _model.m_UtcEndPeriodDateTime != DateTime.MinValue;
            PeriodicityEndTime = IsPeriodicityEndTime ? _model.m_UtcEndPeriodDateTime.ToLocalTime() : StartDate;
        }
    }
}
