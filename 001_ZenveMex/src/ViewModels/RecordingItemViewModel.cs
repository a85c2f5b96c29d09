/*
 * Presents one recording graph as a focusable list item. It copies the channel's caption, type and
 * number at construction and keeps a RecordStatusViewModel as preview content. A one-second
 * dispatcher timer refreshes that status only while the item is focused or selected, and the same
 * condition makes the item the focus manager's focused item. Action asks for confirmation and then
 * stops the graph's recording.
 */
using System;
using ProgDvbEngine;
using System.ComponentModel;
using System.Windows.Threading;
using BaseTypes;
using ProgDvbNet;
using ZenveMex.Common;
using ZenveMex.UserControls;

namespace ZenveMex.ViewModels
{
    public class RecordingItemViewModel : BaseViewModel, IPreviewContentItem
    {
        private CGraph _graph;
        private EChannelType _channelType;
        private string _caption;
        private int _channelNumber;
        private RecordStatusViewModel _recordStatus;
        private bool _isEnabled = true;
        private bool _isFocused;
        private LocalMenuFocusManager _focusManager;
        private DispatcherTimer _refreshTimer;
        private bool _isSelected;
        private LocalMenuViewModel _owner;

        /// <summary>
        /// Builds an item with no graph: the channel fields keep their defaults, and the status
        /// view model has no graph to query.
        /// </summary>
        public RecordingItemViewModel(LocalMenuViewModel owner, LocalMenuFocusManager focusManager)
        {
            _owner = owner;
            _focusManager = focusManager;
            _recordStatus = new RecordStatusViewModel();
            // A DispatcherTimer raises Tick on the dispatcher thread, so UpdateStatus changes
            // bound properties on the UI thread.
            _refreshTimer = new DispatcherTimer();
            _refreshTimer.Interval = TimeSpan.FromSeconds(1);
            _refreshTimer.Tick += RefreshTimer_Tick;
            // Subscribes to its own notifications, so focus or selection changes start and stop
            // the timer.
            PropertyChanged += RecordingItemViewModel_PropertyChanged;
            _isFocused = false;

            Info = new RecordingItemInfoViewModel();
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        private void RecordingItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsFocused" ||
                e.PropertyName == "IsSelected")
            {
                if (_refreshTimer != null)
                {
                    // Either flag keeps the timer running; it stops only when both are false.
                    if (IsFocused || IsSelected)
                    {
                        _focusManager.FocusedItem = this;
                        _refreshTimer.Start();
                    }
                    else
                    {
                        _refreshTimer.Stop();
                    }
                }
            }
        }

        public RecordingItemViewModel(LocalMenuViewModel owner, CGraph graphID, LocalMenuFocusManager focusManager)
        {
            _owner = owner;
            _graph = graphID;
            _focusManager = focusManager;
            var graph = graphID;
            _recordStatus = new RecordStatusViewModel(_graph);
            // Caption, type and number are copied once; a later channel change in the graph does
            // not update them.
            _channelType = graph.GetCurrentChannel().GetChannelType();
            _caption = graph.GetCurrentChannel().m_Caption;
            _channelNumber = graph.GetCurrentChannel().m_ChannelNumber;
            _refreshTimer = new DispatcherTimer();
            _refreshTimer.Interval = TimeSpan.FromSeconds(1);
            _refreshTimer.Tick += RefreshTimer_Tick;
            _isFocused = false;
            PropertyChanged += RecordingItemViewModel_PropertyChanged;

            Info = new RecordingItemInfoViewModel();
        }

        public void UpdateStatus()
        {
            RecordStatus.UpdateStatus();
        }

        #region Actions

        internal void Action()
        {
            // Nothing happens for an invalid graph. Otherwise only a running recording can be
            // stopped, and only after the user confirms.
            if (_graph.IsInvalid())
                return;

            var recordProcessID = _graph.IsAnyRecordingInGraph();
            if (recordProcessID != null)
            {
                if (MessageBox.Show(Loc.GetWpfString("Msg_Are you sure want to stop recording"),
                                    Loc.GetWpfString("Msg_Confirmation"),
                                    Loc.GetWpfString("Msg_Yes"),
                                    Loc.GetWpfString("Msg_No"),
                                    MessageBoxType.Confirmation) == true)
                {
                    // Reached only when the dialog returns true, that is, when the user answers
                    // yes.
                    recordProcessID.Stop();
                }
            }
        }
        #endregion


        public CGraph GraphID { get { return _graph; } }

        public string Caption { get { return _caption; } }

        public EChannelType ChannelType { get { return _channelType; } }

        public int Number { get { return _channelNumber; } }

        /// <summary>
        /// Always empty; Info carries a separate Description.
        /// </summary>
        public string Description { get { return string.Empty; } }

        public RecordStatusViewModel RecordStatus
        {
            get { return _recordStatus; }
            private set
            {
                SetProperty(ref _recordStatus, value, "RecordStatus");
            }
        }

        public bool IsFocused
        {
            get { return _isFocused; }
            set
            {
                if (value)
                {
                    // Gaining focus switches the owner to Recording mode before IsFocused is
                    // raised; losing focus leaves the mode unchanged.
                    _owner.CurrentMode = LocalMenuMode.Recording;
                }
                SetProperty(ref _isFocused, value, "IsFocused");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                SetProperty(ref _isEnabled, value, "IsEnabled");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, "IsSelected");
            }
        }

        /// <summary>
        /// The preview pane binds to the status text object.
        /// </summary>
        public object PreviewContent { get { return RecordStatus; } }

        public RecordingItemInfoViewModel Info { get; private set; }
    }
}
