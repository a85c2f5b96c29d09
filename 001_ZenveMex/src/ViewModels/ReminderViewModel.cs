/*
 * Presents one reminder, taken from SReminderParams, together with channel and programme guide
 * details for display. The constructor fixes the reminder's time and text. Init loads the logo and
 * type of a given channel, UpdateInformation reads the caption and number of the engine's current
 * channel, and UpdateData copies the current, next and after-next events from
 * EpgInstance.MainStorage. Each call overwrites the bound properties, which notify views through
 * SetProperty or OnPropertyChanged.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using CommonWin32;
using ZenveMex.Common;
using ZenveMex.Misc;
using EPG;
using Win.Scheduler;

namespace ZenveMex.ViewModels
{
    class ReminderViewModel : BaseViewModel
    {
        private double _currentEpgEventProgress;
        private string _currentEpgEventTime;
        private string _nextEpgEvent1Time;
        private string _nextEpgEvent1Name;
        private string _currentEpgEventName;
        private string _epgLineNext;
        private BaseTypes.EChannelType _channelType;
        private string _channelCaption;
        private string _channelNumber;
        private System.Windows.Media.Imaging.BitmapImage _channelLogo;
        public static double TsBufferLevel = default(double);
        private string _currentEpgEventDescription = default(string);
        private string _currentEpgEventDuration = default(string);
        private string _currentEpgEventLeftTime = default(string);
        private string _nextEpgEvent2Time = default(string);
        private string _nextEpgEvent2Name = default(string);

        /// <summary>
        /// Keeps the full reminder parameters; Time and ReminderEventName are set from it only in
        /// the constructor.
        /// </summary>
        internal SReminderParams _Item;

        public ReminderViewModel(SReminderParams item)
        {
            Time = item.m_UtcStartTime;
            ReminderEventName = item.m_Text;
            _Item = item;
        }

        public DateTime Time
        {
            get;
            private set;
        }

        public string ReminderEventName
        {
            get;
            private set;
        }


        public string CurrentEpgEventDescription
        {
            get { return _currentEpgEventDescription; }
            private set { SetProperty(ref _currentEpgEventDescription, value, "CurrentEpgEventDescription"); }
        }

        public string CurrentEpgEventDuration
        {
            get { return _currentEpgEventDuration; }
            private set { SetProperty(ref _currentEpgEventDuration, value, "CurrentEpgEventDuration"); }
        }

        public string CurrentEpgEventLeftTime
        {
            get { return _currentEpgEventLeftTime; }
            private set { SetProperty(ref _currentEpgEventLeftTime, value, "CurrentEpgEventLeftTime"); }
        }

        public string NextEpgEvent2Time
        {
            get { return _nextEpgEvent2Time; }
            private set { SetProperty(ref _nextEpgEvent2Time, value, "NextEpgEvent2Time"); }
        }

        public string NextEpgEvent2Name
        {
            get { return _nextEpgEvent2Name; }
            private set { SetProperty(ref _nextEpgEvent2Name, value, "NextEpgEvent2Name"); }
        }


        public string CurrentEpgEventTime
        {
            get { return _currentEpgEventTime; }
            private set { SetProperty(ref _currentEpgEventTime, value, "CurrentEpgEventTime"); }
        }

        public double CurrentEpgEventProgress
        {
            get { return _currentEpgEventProgress; }
            set { SetProperty(ref _currentEpgEventProgress, value, "CurrentEpgEventProgress"); }
        }

        public string NextEpgEvent1Time
        {
            get { return _nextEpgEvent1Time; }
            set { SetProperty(ref _nextEpgEvent1Time, value, "NextEpgEvent1Time"); }
        }

        public string NextEpgEvent1Name
        {
            get { return _nextEpgEvent1Name; }
            set { SetProperty(ref _nextEpgEvent1Name, value, "NextEpgEvent1Name"); }
        }

        public string EPGLineNext
        {
            get { return _epgLineNext; }
            set { SetProperty(ref _epgLineNext, value, "EPGLineNext"); }
        }

        public string CurrentEpgEventName
        {
            get { return _currentEpgEventName; }
            set { SetProperty(ref _currentEpgEventName, value, "CurrentEpgEventName"); }
        }

        public BaseTypes.EChannelType ChannelType
        {
            get { return _channelType; }
            set { SetProperty(ref _channelType, value, "ChannelType"); }
        }

        public string ChannelCaption
        {
            get { return _channelCaption; }
            set { SetProperty(ref _channelCaption, value, "ChannelCaption"); }
        }

        public string ChannelNumber
        {
            get { return _channelNumber; }
            set { SetProperty(ref _channelNumber, value, "ChannelNumber"); }
        }

        public System.Windows.Media.Imaging.BitmapImage ChannelLogo
        {
            get { return _channelLogo; }
            // Raises ChannelLogo on every set, even when the same image is assigned again.
            set
            {
                _channelLogo = value;
                OnPropertyChanged("ChannelLogo");
            }
        }

        /// <summary>
        /// A null channel gives no logo and the digital channel type.
        /// </summary>
        public void Init(BaseTypes.Channel channel)
        {
            ChannelLogo = channel == null
                              ? null
                              : ChLogosBase._m.GetLogoEx(channel);

            ChannelType = channel == null
                              ? BaseTypes.EChannelType.ctDigital
                              : channel.GetChannelType();
        }

        public void UpdateInformation()
        {
            BaseTypes.Channel channel = ProgDvbEngine.Engine.GetCurrentChannel();
            ChannelCaption = channel == null ? "no channel" : channel.m_Caption;
            // Non-positive numbers show no number at all: 0 or -1 give empty text, while 7 gives
            // 7.
            ChannelNumber = (channel == null || channel.m_ChannelNumber <= 0)
                                ? ""
                                : channel.m_ChannelNumber.ToString();
        }

        public void UpdateData()
        {
            CurrentEpgEventName = EpgInstance.MainStorage.CurrentEpgEvent.Caption;
            CurrentEpgEventDescription = EpgInstance.MainStorage.CurrentEpgEvent.Descripion;
            CurrentEpgEventTime = EpgInstance.MainStorage.CurrentEpgEvent.TimeString;
            // A negative percent sets both times to 00:00. At exactly 0 the duration is set, but
            // the time left keeps the value from the previous call. Above 0 both are set.
            long dur_percent = EpgInstance.MainStorage.CurrentEpgEvent.GetDurationPercent();

            if (dur_percent >= 0)
            {
                CurrentEpgEventDuration = MyStringConverts.GetShortTimeString(EpgInstance.MainStorage.CurrentEpgEvent.GetDuration());

                if (dur_percent > 0)
                    CurrentEpgEventLeftTime = MyStringConverts.GetShortTimeString(EpgInstance.MainStorage.CurrentEpgEvent.GetDurationLeft());

            }
            else
            {
                CurrentEpgEventDuration = "00:00";
                CurrentEpgEventLeftTime = "00:00";
            }

            // The raw percent, including negative values, goes to the progress value.
            CurrentEpgEventProgress = dur_percent;

            NextEpgEvent1Name = EpgInstance.MainStorage.NextEpgEvent.Caption;
            NextEpgEvent1Time = EpgInstance.MainStorage.NextEpgEvent.TimeString;

            NextEpgEvent2Name = EpgInstance.MainStorage.NextAfterNextEpgEvent.Caption;
            NextEpgEvent2Time = EpgInstance.MainStorage.NextAfterNextEpgEvent.TimeString;
        }

    }
}
