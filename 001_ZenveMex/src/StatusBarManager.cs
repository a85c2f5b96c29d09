/*
 * Drives the status bar view model. Switching to a channel, a file or recording sets an EState. A
 * once-a-second poll then reads signal info from a graph and updates level, quality, network
 * traffic, encryption state and recording figures, each pushed to bindings through
 * OnPropertyChanged. m_State decides what SetEpgText and SetNetworkStateText may write to the EPG
 * line. The poll and OnUpdateTunerState share _NetworkState, and the poll keeps the last traffic
 * counter so that counter deltas become a rate. When Init gets no graph, every lookup follows the
 * graph of the current video window.
 */
using System;
using ProgDvbEngine;
using BaseTypes;
using ZenveMex.Common;
using ZenveMex.ViewModels;
using System.Windows;

namespace ZenveMex
{
    public static class VisibilityHelper
    {
        /// <summary>
        /// False maps to Collapsed, not Hidden, so the element gives up its layout space; callers
        /// that need Hidden assign it directly.
        /// </summary>
        public static Visibility FromBool(bool value)
        {
            return value ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Класс для обновления полей на строке состояния
    /// </summary>
    public class StatusBarManager : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Current mode of the bar. SetTvChannel chooses TV or Network, and only TV, or Network
        /// while playing or offline, lets SetEpgText write the EPG line.
        /// </summary>
        public enum EState
        {
            Unknow, TV, File, Recording, Network, EngineLostConnect
        }

        readonly NetworkTrafficStatisticViewModel _NetworkTrafficStatistic = new NetworkTrafficStatisticViewModel();

        #region Status Bar String

        private String _ToolTip;

        #endregion

        #region Level and Quality

        double _Level, _Quality;

        /// <summary>
        /// Traffic counter from the previous poll. The value -1, set by SetTvChannel, means there
        /// is no baseline yet, so the first poll after a channel change plots no point.
        /// </summary>
        long _OldValueForNetworkState;

        /// <summary>
        /// Last network status stored by the poll or by OnUpdateTunerState;
        /// ShowNetworkTrafficIfNeed and SetEpgText read it.
        /// </summary>
        private CSignalInfo.ENetworkConnectionStatus _NetworkState;

        #endregion

        #region Epg Info

        private String _EpgLine;

        #endregion

        #region Record info

        private string _RecordSize;
        private string _RecordFree;

        /// <summary>
        /// Static, so the latest recording figures are shared by all instances and can be read
        /// without one.
        /// </summary>
        public static string m_RecFileName = "";
        public static string m_RecSize = "";
        public static string m_RecTime = "";
        public static string m_RecSpace = "";

        #endregion

        #region ChannelCaption

        string _ChannelCaption;

        #endregion
        /// <summary>
        /// Last encryption state pushed to bindings; the poll compares against it to skip
        /// notifications when nothing changed.
        /// </summary>
        ChannelEncryptionStatus _channelEncryptionStatus;
        #endregion

        #region Public

        /// <summary>
        /// Hidden keeps the layout space of the record fields while they are blank. A null graph
        /// makes later lookups use the current video window's graph.
        /// </summary>
        public void Init(CGraph graph)
        {
            RecordSizeVisibility = Visibility.Hidden;
            RecordFreeVisibility = Visibility.Hidden;

            m_Graph = graph;
        }

        public void SetTvChannel(Channel ch)
        {
            // Resets the baseline so a traffic delta is never taken across two channels.
            _OldValueForNetworkState = -1;

            ChannelCaption = (ch == null) ? "" : ch.m_Caption;
            // A null channel, or a device without the IsNetwork attribute, gives TV.
            m_State = (ch != null && CDeviceInfo.StaticCheckAttributes(ch.m_ID.m_DevID, CDeviceInfo.EAttributes.IsNetwork)) ? EState.Network : EState.TV;

            SetEpgText("");

            NetworkTrafficStatistic.ClearPoints();
            LevelVisibility = VisibilityHelper.FromBool(m_State != EState.Network);
            NetworkTrafficStatistic.Visibility = VisibilityHelper.FromBool(m_State == EState.Network);
            // Whatever the assignment above did, this call ends with the traffic graph collapsed
            // and the level bar shown; the poll shows the graph later through
            // ShowNetworkTrafficIfNeed.
            ShowNetworkTraffic(false);
        }

        public void SetPlaybackFile(String fname)
        {
            // A null name gives an empty caption, and only the file-name part of the path is
            // shown. SetEpgText ignores the File state, so EPG text stops updating.
            ChannelCaption = System.IO.Path.GetFileName(fname ?? "");
            m_State = EState.File;
        }

        public void SetRecordState(Boolean isRecording)
        {
            RecordFree = "";
            RecordSize = "";

            // Parsed as (m_State == Recording) != isRecording, so the branch runs only when the
            // flag disagrees with the state, for example state TV with isRecording true.
            if (m_State == EState.Recording != isRecording)
            {
                // stop recording
                if (!isRecording)
                {
                    // Stopping rebuilds the TV or Network state, caption and visibilities from the
                    // engine's current channel.
                    Channel ch = ProgDvbEngine.Engine.GetCurrentChannel();
                    SetTvChannel(ch);
                }
                else
                {
                    m_State = EState.Recording;
                }
            }

            RecordSizeVisibility = VisibilityHelper.FromBool(isRecording);
            RecordFreeVisibility = VisibilityHelper.FromBool(isRecording);
            QualityVisibility = VisibilityHelper.FromBool(!isRecording);
            LevelVisibility = VisibilityHelper.FromBool(!isRecording);

            if (isRecording)
            {
                // Hidden rather than Collapsed; when recording stops, ShowNetworkTrafficIfNeed
                // sets it again from the network state.
                NetworkTrafficStatistic.Visibility = Visibility.Hidden;
            }
            else
            {
                ShowNetworkTrafficIfNeed();
            }

            // Written through SetEpgItemText, so the current event shows even in the Recording
            // state, where SetEpgText would drop it.
            SetEpgItemText(ProgDvbNet.EpgHelper.MainStorage.CurrentEpgEvent.TimeAndLongString);
        }

        // используется для споных ТВ каналов. вызохаться должен только раз
        public void RefreshEpgLines(ChannelID chId)
        {
            // For SPTV channels an empty current event gets its static string from the online
            // channel description, or an empty string if no channel is found, and the EPG line is
            // not rewritten here. Other tuner types copy the current event text through
            // SetEpgText.
            if (chId.m_DevID.m_Type == ETunerTypes.SPTV)
            {
                if (ProgDvbNet.EpgHelper.MainStorage.CurrentEpgEvent.IsEmpty)
                {
                    ProgDvbNet.bc.OnlineTV.COnlineTvChannel c = ProgDvbNet.bc.OnlineTV._m.GetOnlineChannel(chId, null);
                    ProgDvbNet.EpgHelper.MainStorage.CurrentEpgEvent.SetStaticString(c == null ? "" : c.m_Description);
                }
            }
            else
            {
                SetEpgText(ProgDvbNet.EpgHelper.MainStorage.CurrentEpgEvent.TimeAndLongString);
            }
        }

        public void SetEpgText(String s)
        {
            // Text is dropped in the File, Recording and EngineLostConnect states and while a
            // Network channel connects or buffers, so messages from SetNetworkStateText or
            // UpdateRecordStatus are not overwritten.
            if (m_State == EState.Network && (_NetworkState == CSignalInfo.ENetworkConnectionStatus.Playing || _NetworkState == CSignalInfo.ENetworkConnectionStatus.Offline) ||
                m_State == EState.TV)
            {
                SetEpgItemText(s);
            }
        }

        public void SetEngineLostConnectionState()
        {
            m_State = EState.EngineLostConnect;
            SetEpgItemText("Engine error. Restarting...");
        }

        void SetEpgItemText(String s)
        {
            // EpgLine and ToolTip always carry the same text.
            EpgLine = s;
            ToolTip = s;
        }

        void ShowNetworkTraffic(Boolean show)
        {
            var visibility = VisibilityHelper.FromBool( show );

            // Acts only on a change, so the per-second call raises no repeated notifications; the
            // level bar always takes the opposite visibility.
            if (NetworkTrafficStatistic.Visibility != visibility)
            {
                LevelVisibility = VisibilityHelper.FromBool( !show );
                NetworkTrafficStatistic.Visibility = visibility;
            }
        }

        public Boolean ShowNetworkTrafficIfNeed()
        {
            // Reads _NetworkState before the poll stores the new status, so a status change shows
            // up one poll later unless OnUpdateTunerState stored it first.
            Boolean show = m_State == EState.Network && _NetworkState != CSignalInfo.ENetworkConnectionStatus.Buffering;
            ShowNetworkTraffic(show);
            return show;
        }

        public void UpdateStatusBarPerSecond()
        {
            // With a fixed graph the signal comes from that graph; otherwise it comes from the
            // current device. A null result falls back to an empty CSignalInfo.
            CDeviceInfo dev = (m_Graph == null) ? ProgDvbEngine.CDeviceInfo.GetCurrentDevice2() : null;

            CGraph graph = m_Graph ?? VideoWindowList.Instance().GetCurrrentGraphID();
            CSignalInfo info = (dev == null ? CDeviceInfo.GetSignalState(m_Graph) : CDeviceInfo.GetSignalState(dev.m_ID)) ?? new CSignalInfo();

            Quality = info.m_Quality;
            Level = info.m_LevelPercent;

            if (m_State == EState.Network)
            {
                SetNetworkStateText(info.m_NetworkStatus);
                if (ShowNetworkTrafficIfNeed())
                {
                    if (_OldValueForNetworkState >= 0)
                    {
                        // The counter delta is shifted right by 7, that is, divided by 128: a rise
                        // from 100000 to 112800 gives 100. A counter that went backwards gives a
                        // negative value, which is clamped to 0 below.
                        Int32 kbytesPerSecond = (Int32)(((info.m_TrafficCounter - _OldValueForNetworkState) >> 7));

                        if (kbytesPerSecond < 0)
                            kbytesPerSecond = 0;

                        NetworkTrafficStatistic.AddPoint(kbytesPerSecond);
                        // Points below two thirds of the running average count as bad: an average
                        // of 90 gives 60.
                        NetworkTrafficStatistic.BadPointValue = NetworkTrafficStatistic.GetAveragePoint() / 1.5;
                        NetworkTrafficStatistic.Text = kbytesPerSecond + " kB/s";

                        // Level becomes this sample as a percentage of the largest plotted point:
                        // 100 against a maximum of 400 gives 25.
                        Level = kbytesPerSecond * 100 / NetworkTrafficStatistic.GetMaxPoint();
                    }
                }
                else
                {
                    // While buffering, the graph is off and the level comes from the signal info.
                    Level = info.m_LevelPercent;
                }

                // Stored after use, so the next poll's delta and visibility check see this poll's
                // values.
                _NetworkState = info.m_NetworkStatus;
                _OldValueForNetworkState = info.m_TrafficCounter;
            }
            else
            {
                Level = info.m_LevelPercent;
            }

            // Publishes this poll's signal info through a global for other readers.
            ProgDvbNet.GlobalResources.m_SignalInfo = info;

            // Channel status and recording figures are read only from a valid graph.
            if (!graph.IsInvalid())
            {
                // устанавливаем ChannelInfo
                ZenveMex.ViewModels.ChannelInfoViewModel.MediaChannelStatus = graph.GetChannelStatus();
                if (ZenveMex.ViewModels.ChannelInfoViewModel.MediaChannelStatus != null)
                {
                    var nextStatus = _channelEncryptionStatus;
                    // Traffic present gives None. Otherwise an unencrypted channel gives Free,
                    // encrypted without a key gives Crypted, and encrypted with a key gives
                    // KeyPresent.
                    if (ZenveMex.ViewModels.ChannelInfoViewModel.MediaChannelStatus.m_bTrafficPressent)
                    {
                        nextStatus = ChannelEncryptionStatus.None;
                    }
                    else
                    {
                        if (!ZenveMex.ViewModels.ChannelInfoViewModel.MediaChannelStatus.m_bCrypted)
                            nextStatus = ChannelEncryptionStatus.Free;
                        else
                            nextStatus = (ZenveMex.ViewModels.ChannelInfoViewModel.MediaChannelStatus.m_bNoKey) ? ChannelEncryptionStatus.Crypted : ChannelEncryptionStatus.KeyPresent;
                    }
                    if (_channelEncryptionStatus != nextStatus)
                        this.ChannelEncryptionStatus = nextStatus;
                }

                // when recording status
                if (graph.Record.IsRecording())
                {
                    // Runs on every poll while the graph records, so elapsed time and sizes
                    // refresh once a second.
                    UpdateRecordStatus();
                }
            }
        }

        void SetNetworkStateText(CSignalInfo.ENetworkConnectionStatus state)
        {
            if (m_State == EState.Network)
            {
                string s = string.Empty;

                // Offline and any status not listed leave s empty, so the EPG line keeps its text;
                // Playing puts the current EPG event back.
                switch (state)
                {
                    case CSignalInfo.ENetworkConnectionStatus.Error: s = "Error"; break;
                    case CSignalInfo.ENetworkConnectionStatus.Offline: break;
                    case CSignalInfo.ENetworkConnectionStatus.Locating2: s = "Locating"; break;
                    case CSignalInfo.ENetworkConnectionStatus.Connecting: s = "Connecting"; break;
                    case CSignalInfo.ENetworkConnectionStatus.Buffering: s = "Buffering"; break;
                    case CSignalInfo.ENetworkConnectionStatus.Playing: s = ProgDvbNet.EpgHelper.MainStorage.CurrentEpgEvent.TimeAndLongString; break;
                }

                // Writing only on a change avoids a property notification on every poll while the
                // text stays the same.
                if (s != string.Empty)
                {
                    // common Network string
                    if (s != _EpgLine)
                        SetEpgItemText(s);
                }
            }
        }

        public void OnUpdateTunerState(CGraph graph, CSignalInfo state)
        {
            CGraph cgraph = m_Graph ?? VideoWindowList.Instance().GetCurrrentGraphID();

            // Notifications for any graph other than the one this bar follows are ignored.
            if (!cgraph.IsSame(graph))
                return;

            SetNetworkStateText(state.m_NetworkStatus);
            _NetworkState = state.m_NetworkStatus;

            // update level
            if (_NetworkState == CSignalInfo.ENetworkConnectionStatus.Buffering && m_State == EState.Network)
            {
                // The notification sets the level only while a Network channel buffers; otherwise
                // the poll owns it.
                Level = state.m_LevelPercent;
            }
        }

        void UpdateRecordStatus()
        {
            CRecord.CRecordStatus status = (m_Graph ?? VideoWindowList.Instance().GetCurrrentGraphID()).IsAnyRecordingInGraph().GetStatus();
            // Time since the UTC start, formatted as hh:mm:ss with whole days in front: 1 day, 2
            // h, 3 min and 4 s gives "1 02:03:04".
            TimeSpan elapsed = DateTime.UtcNow - status.m_UtcStartTime;

            m_RecTime = String.Format("{0:00}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds);

            if (elapsed.Days > 0)
            {
                m_RecTime = elapsed.Days + " " + m_RecTime;
            }

            // While recording, the caption shows elapsed time instead of the channel name.
            ChannelCaption = m_RecTime;

            // A file under the application data path is shown with that prefix replaced by "...\".
            if (status.m_FileName.Length > ProgDvbNet.CMyOptions.GetApplicationDataPath().Length &&
                status.m_FileName.Substring(0, ProgDvbNet.CMyOptions.GetApplicationDataPath().Length) == ProgDvbNet.CMyOptions.GetApplicationDataPath())
                status.m_FileName = ("...\\") + status.m_FileName.Substring(ProgDvbNet.CMyOptions.GetApplicationDataPath().Length);

            m_RecFileName = status.m_FileName;
            m_RecSize = ProgDvbNet.GlobalResources.Int64SizeToMBytesString(status.m_FileSize);
            // Free space is shifted right by 20, that is, divided by 1,048,576, before formatting.
            m_RecSpace = ProgDvbNet.GlobalResources.MyInt64SizeToString(status.m_FreeOnDisk >> 20);

            SetEpgItemText("Recording " + status.m_FileName);

            RecordSize = "Size: " + m_RecSize;
            RecordFree = "Free: " + m_RecSpace;
        }

        #endregion

        #region Properties

        public double Level
        {
            get
            {
                // A NaN level reads as 0 for bindings.
                return double.IsNaN(_Level) ? 0 : _Level;
            }
            set
            {
                _Level = value;
                OnPropertyChanged("Level");
            }
        }

        public double Quality
        {
            get
            {
                return _Quality;
            }
            set
            {
                _Quality = value;
                OnPropertyChanged("Quality");
            }
        }

        private Visibility _LevelVisibility;

        public Visibility LevelVisibility
        {
            get { return _LevelVisibility; }
            set { _LevelVisibility = value; OnPropertyChanged("LevelVisibility"); }
        }

        private Visibility _QualityVisibility;

        public Visibility QualityVisibility
        {
            get { return _QualityVisibility; }
            set { _QualityVisibility = value; OnPropertyChanged("QualityVisibility"); }
        }

        private Visibility _RecordSizeVisibility;

        public Visibility RecordSizeVisibility
        {
            get { return _RecordSizeVisibility; }
            set { _RecordSizeVisibility = value; OnPropertyChanged("RecordSizeVisibility"); }
        }

        private Visibility _RecordFreeVisibility;

        public Visibility RecordFreeVisibility
        {
            get { return _RecordFreeVisibility; }
            set { _RecordFreeVisibility = value; OnPropertyChanged("RecordFreeVisibility"); }
        }

        public NetworkTrafficStatisticViewModel NetworkTrafficStatistic
        {
            get { return _NetworkTrafficStatistic; }
        }

        public String EpgLine
        {
            get
            {
                return _EpgLine;
            }
            set
            {
                _EpgLine = value;
                OnPropertyChanged("EpgLine");
            }
        }

        public String RecordSize
        {
            get
            {
                return _RecordSize;
            }
            set
            {
                _RecordSize = value;
                OnPropertyChanged("RecordSize");
            }
        }

        public String RecordFree
        {
            get
            {
                return _RecordFree;
            }
            set
            {
                _RecordFree = value;
                OnPropertyChanged("RecordFree");
            }
        }

        public String ChannelCaption
        {
            get
            {
                return _ChannelCaption;
            }
            set
            {
                _ChannelCaption = value;
                OnPropertyChanged("ChannelCaption");
            }
        }

        public ChannelEncryptionStatus ChannelEncryptionStatus
        {
            get
            {
                return _channelEncryptionStatus;
            }
            set
            {
                _channelEncryptionStatus = value;
                OnPropertyChanged("ChannelEncryptionStatus");
            }
        }

        public String ToolTip
        {
            get
            {
                return _ToolTip;
            }
            set
            {
                _ToolTip = value;
                OnPropertyChanged("ToolTip");
            }
        }

        #endregion

        #region Field members

        /// <summary>
        /// Null means the bar looks up the current video window's graph on each call.
        /// </summary>
        CGraph m_Graph;
        /// <summary>
        /// Public and assigned directly by the state methods; no property change is raised when it
        /// changes.
        /// </summary>
        public EState m_State;

        #endregion

    }
}
