/*
 * Keeps one EPG detail view model at a time (a grid, list or magazine view, or a placeholder used
 * when no channel of the current channel tree is present) and routes selection, search, scale,
 * focus, refresh and scheduler actions to it. The three mode flags, EpgViewMode and the no-records
 * flag all lead into UpdateViewMode. UpdateViewMode stores the mode in StateManager and builds a
 * fresh detail view model each time it runs. Handlers on PropertyChanging and PropertyChanged
 * detach and attach that view model's event handlers around each swap. Loaded adds a storage
 * data-changed subscription and Unloaded removes it, so the two must be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ProgDvbNet;
using BaseTypes;
using ChList;
using Win.Scheduler;
using EPG;
using EPG.Data;
using EPG.UI;
using MessageBox = ZenveMex.UserControls.MessageBox;
using ZenveMex.Common;
using System.Collections.ObjectModel;
using CrossPlatformCpp;

namespace ZenveMex
{
    /// <summary>
    /// Also passes itself as the string channel creator to EpgChannelListHelper in
    /// SetNotRecordsModeIfNeed, and as the IMainEpgForm given to each grid, list and magazine view
    /// model it builds.
    /// </summary>
    public class EPGViewModel : BaseViewModel, EPG.UI.ICreateEPGDispChannelBase<string>, IMainEpgForm
    {
        /// <summary>
        /// Order matters here. The channel tree is read before SetNotRecordsModeIfNeed uses it.
        /// Setting EpgViewMode while CurrentViewModel is still null always runs UpdateViewMode, so
        /// a detail view model exists before the no-records check may replace it.
        /// </summary>
        public EPGViewModel(IEpgFunctions own)
        {
            _Owner = own;
            _CurrentChannelTree = ChannelList._m.GetCurrentTree();
            PropertyChanged += EPGViewModel_PropertyChanged;
            PropertyChanging += new System.ComponentModel.PropertyChangedEventHandler(EPGViewModel_PropertyChanging); 
            EpgViewMode = StateManager.EPGViewMode;
            _isListViewMode = EpgViewMode == EPGViewMode.ListViewMode;
            _isGridViewMode = EpgViewMode == EPGViewMode.GridViewMode;
            _isMagazineViewMode = EpgViewMode == EPGViewMode.MagazineViewMode;
            SetNotRecordsModeIfNeed();
        }

        /// <summary>
        /// Reacts only to the "CurrentViewModel" name and detaches the view model still held in
        /// _currentViewModel when the event fires. This way the outgoing view model stops handling
        /// events and is unloaded. Null is skipped because no view model exists before the first
        /// swap.
        /// </summary>
        void EPGViewModel_PropertyChanging(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentViewModel":
                    if(null != _currentViewModel)
                    {
                        _currentViewModel.UnAssignEventHandlers();
                        _currentViewModel.Unloaded();
                    }
                    break; 
            }
        }

        /// <summary>
        /// Counterpart of the changing handler: attaches handlers to the newly stored detail view
        /// model and calls its Loaded. A null view model, as set by the default branch of
        /// UpdateViewMode, is left alone.
        /// </summary>
        void EPGViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentViewModel":
                    if (null != _currentViewModel)
                    {
                        _currentViewModel.AssignEventHandlers();
                        _currentViewModel.Loaded();
                    }
                    break; 
            }
        }

        /// <summary>
        /// Each call creates a new grid instance. Only the grid is subscribed here, so only its
        /// SelectedTelecast changes are raised again as this class's own SelectedTelecast
        /// notification.
        /// </summary>
        private EPGGridViewModel GetEpgGridViewModel()
        {
            var retVal = new EPGGridViewModel(this, _Owner);
            retVal.PropertyChanged += EpgGridViewModel_OnPropertyChanged;
            return retVal; 
        }

        private EPGListViewModel GetEpgListViewModel()
        {
            var retVal = new EPGListViewModel(this, _Owner);
            return retVal;
        }

        private EPGMagazineViewModel GetEpgMagazineViewModel()
        {
            var retVal = new EPGMagazineViewModel(this, _Owner);
            return retVal;
        }

        private EPGNoRecordsViewModel GetEpgNoRecordsViewModel()
        {
            var retVal = new EPGNoRecordsViewModel();
            return retVal;
        }

        /// <summary>
        /// Returns the stored tree, which stays as it is until the constructor, Loaded or the
        /// CurrentChannelList setter assigns a new one.
        /// </summary>
        public ChannelTree IMainEpgForm_GetCurrentTree()
        {
            return _CurrentChannelTree;
        }

        /// <summary>
        /// Gives the outcome of the last Find run by DoFind or DoFindNext. It stays false until a
        /// search has found something.
        /// </summary>
        private bool CanExcuteFindNext(object obj)
        {
            return _canExecuteFindNext;
        }

        private void EpgGridViewModel_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ("SelectedTelecast" == e.PropertyName)
            {
                OnPropertyChanged("SelectedTelecast");
            }
        }
        /// <summary>
        /// Returns null, not an empty list, when no detail view model exists.
        /// </summary>
        public List<EpgChannel> GetChannelsOrNull()
        {
            if (CurrentViewModel != null)
            {
                return CurrentViewModel.GetChannelDataList();
            }
            return null;
        }

        public string ICreateEPGDispChannelBase_Create(EpgChannel chData, string header, object param)
        {
            return "";
        }

        /// <summary>
        /// Builds a channel-list helper with this object as its creator and takes the parameters
        /// from the current channel tree. It enters no-records mode when no channel of that tree is
        /// present. Through the bNoRecordsViewMode setter, a changed result rebuilds the detail
        /// view model; an unchanged one does nothing once a view model exists.
        /// </summary>
        public void SetNotRecordsModeIfNeed()
        {
            EpgChannelListHelper<string, ObservableCollection<string>> epgchannelList =
                new EpgChannelListHelper<string, ObservableCollection<string>>(this, false);
            EPGChannelListHelperParams prms = EpgHelper.MakeEPGChannelListHelperParams(_CurrentChannelTree);
            bool isPresent = epgchannelList.IsChannelPresent(prms);
            bNoRecordsViewMode = !isPresent;
        }
        #region Public properties
        public ChannelTree CurrentChannelList
        {
            get { return _CurrentChannelTree; }
            set
            {
                // The tree is stored first so the no-records check sees it. The view model
                // refreshed afterwards may already be a new one built by that check.
                _CurrentChannelTree = value;
                SetNotRecordsModeIfNeed();
                if (CurrentViewModel != null)
                {
                    CurrentViewModel.RefreshChannelList();
                    CurrentViewModel.DoNow();
                }
            }
        }
        /// <summary>
        /// Forwards only to the view model current now; view models created later get their
        /// handlers from the PropertyChanged handler instead.
        /// </summary>
        public void AssignEventHandlers()
        {
            if (CurrentViewModel != null)
            {
                CurrentViewModel.AssignEventHandlers();
            }
        }
        public void UnAssignEventHandlers()
        {
            if (CurrentViewModel != null)
            {
                CurrentViewModel.UnAssignEventHandlers();
            }
        }
        public void RefreshStatusInfo()
        {
            // Joins the localized EPG_Total text, a colon and a space, and the storage's total
            // event count.
            StatusInfo =
                (ProgDvbNet.Loc.GetString("EPG_Total")) + ": " + EPG.EpgInstance.MainStorage.GetTotalEventsCount();
        }
        public void Loaded()
        {
            // The status is refreshed here only when the storage holds no events.
            if (EpgInstance.MainStorage.GetTotalEventsCount() == 0)
            {
                RefreshStatusInfo();
            }
            // Each call adds one more subscription, so every Loaded needs a matching Unloaded.
            EpgInstance.MainStorage.DataChangedEvent += OnUpdateEpgEvent;

            // Restores the saved scale; the CurrentScale setter does nothing while no detail view
            // model exists.
            CurrentScale = StateManager.EpgScale;
            // Menu visibility follows the no-records flag from the last check. The reassignment
            // below re-runs that check, and UpdateViewMode shows the menu if it switches into
            // no-records mode.
            if (_bNoRecordsViewMode)
            {
                _Owner.ShowLocalMenu();
            }
            else
            {
                _Owner.HideLocalMenu();
            }

            // Re-reads the current tree. This re-runs the no-records check, refreshes the channel
            // list and jumps to the current time.
            CurrentChannelList = ChannelList._m.GetCurrentTree();

             Focus();

        }

        public void Unloaded()
        {
            EpgInstance.MainStorage.DataChangedEvent -= OnUpdateEpgEvent;
        }

        /// <summary>
        /// Returns false without scheduling when no telecast, channel or event is selected;
        /// otherwise returns what List.Add returns.
        /// </summary>
        private bool OnMarkForScheduler(bool record)
        {
            if (SelectedTelecast == null)
            {
                return false;
            }
            EpgChannel ch = SelectedChannel; 
            BaseTypes.EpgEvent selectedEvent = SelectedTelecast.Model;
            if ((null == ch) | (null == selectedEvent))
            {
                return false;
            }

            if (!record)
            {
                // A reminder covers exactly the event's start and duration. Its name is the
                // caption, a space and the description, in the storage's default language.
                var item = new Item(EType.Reminder, selectedEvent.UtcTime);
                item.m_Duration = selectedEvent.Duration;
                item.m_ChannelID = ch.OrigenalChannel.m_ID;
                EpgEventText desc = selectedEvent.GetDefaultEpgText(EpgInstance.MainStorage.MainBaseDefaultLanguage);
                item.m_Name = desc.Caption + " " + desc.Description;
                return List.Add(System.Windows.Application.Current.MainWindow as System.Windows.Forms.IWin32Window, item);
            }
            else
            {
                // The record path needs the channel from storage for its ID and for the file name;
                // an ID that is not found returns false.
                Channel BaseCh = ((ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel(ch.OrigenalChannel.m_ID);
                if (null == BaseCh)
                {
                    return false;
                }
                // EPG data is queried two seconds after the event's start, which is a moment
                // inside the selected event.
                Tools.RecordFileNameGenerator.EpgParams epgItem = EpgInstance.GetEpgItemForRecord(BaseCh.m_ID
                    , selectedEvent.UtcTime + TimeSpan.FromSeconds(2));
                // The file name uses the configured record format and the event's start converted
                // to local time.
                string fileName = Tools.RecordFileNameGenerator._m.Make(
                        CMyOptions._m.m_RecordFormat, BaseCh, epgItem, selectedEvent.UtcTime.ToLocalTime());
                // The record is padded by the scheduler addition time on both sides. For example,
                // an event at 20:00 UTC lasting 60 minutes with a 5-minute addition starts at
                // 19:55 and lasts 70 minutes, ending at 21:05.
                var item = new Item(selectedEvent.UtcTime - CMyOptions._m.m_SchedulerAdditionTime, selectedEvent.Duration 
                    + CMyOptions._m.m_SchedulerAdditionTime + CMyOptions._m.m_SchedulerAdditionTime, 
                     BaseCh.m_ID, selectedEvent.GetDefaultCaption(EpgInstance.MainStorage.MainBaseDefaultLanguage), fileName);
                return List.Add(System.Windows.Application.Current.MainWindow as System.Windows.Forms.IWin32Window, item);
            }
        }

        #endregion

        #region Local methods
        internal void DoRecord(object obj)
        {
            OnMarkForScheduler(true);
        }

        internal void DoReminder(object obj)
        {
            OnMarkForScheduler(false);
        }

        /// <summary>
        /// Searches from the current position in the direction given by bNext and stores whether a
        /// match was found, which CanExcuteFindNext reports. Nothing happens without a detail view
        /// model.
        /// </summary>
        private void DoFindNext(bool isNext, bool bNext)
        {
            if (CurrentViewModel != null)
            {
                bool retVal = CurrentViewModel.Find(_searchText, _isIgnoreCase, bNext);
                _canExecuteFindNext = retVal; 
            }
        }

        /// <summary>
        /// The first call only switches on search mode; later calls search forward when the text is
        /// not empty.
        /// </summary>
        private void DoFind(object obj)
        {
            if (!_isSearchMode)
            {
                IsSearchMode = true;
                return;
            }
            if(string.IsNullOrEmpty(_searchText))
            {
                return; 
            }
            bool res = false;
            if (CurrentViewModel != null)
            {
                res = CurrentViewModel.Find(_searchText, _isIgnoreCase, true);
                _canExecuteFindNext = res; 
            }
            // Without a detail view model res stays false, which turns find-next off.
            _canExecuteFindNext = res; 
        }

        /// <summary>
        /// Switches on search mode and stores the new text before searching, so the search always
        /// uses the text passed in.
        /// </summary>
        public void Search(string text, bool bNext)
        {
            IsSearchMode = true;
            bool bIsTheSameText = SearchText == text;
            SearchText = text;
            DoFindNext(bIsTheSameText, bNext);
        }

        /// <summary>
        /// Shows the channel relations form modally and disposes it when the dialog closes.
        /// </summary>
        private void DoTimeOffset(object obj)
        {
            using (System.Windows.Forms.Form form = new ProgDvbNet.XmlTvChannelsRelationsForm(null, BaseTypes.DeviceID.Empty()))
            {
                form.ShowDialog();
            }
        }
        #endregion

        public void DoNow(object obj)
        {
            IEpgDetailsViewModel vm = CurrentViewModel; 
            if(vm != null)
            {
                vm.DoNow();
            }
        }

        private void DoSwitchToScheduler(object obj)
        {
            STimeInterval ti = new STimeInterval();
            EpgTelecastViewModel tvm = SelectedTelecast;
            EpgChannel channel = SelectedChannel; 
            if (null != tvm && null != channel)
            {
                ti.m_ChannelID = channel.OrigenalChannel.m_ID;
                ti.m_UtcStart = tvm.StartTime;
                ti.m_UtcEnd = tvm.StartTime + tvm.Duration;
            }
            // ToScheduler takes the current FromScheduler value through SetProperty.
            ToScheduler = FromScheduler;
        }

        private void OnUpdateEpgEvent(EpgDataStorage storage, EpgDataChangedEventArgs e)
        {

        }

        #region Public Properties

        /// <summary>
        /// Passes through to the current detail view model: reads return null and writes are
        /// dropped when there is none.
        /// </summary>
        public EpgTelecastViewModel SelectedTelecast
        {
            get
            {
                if (CurrentViewModel != null)
                {
                    return CurrentViewModel.SelectedTelecast;
                }
                return null; 
            }
            set
            {
                if (CurrentViewModel != null)
                {
                    CurrentViewModel.SelectedTelecast = value;
                }
            }
        }

        public EpgChannel SelectedChannel
        {
            get
            {
                if (CurrentViewModel != null)
                {
                    return CurrentViewModel.SelectedChannelModel;
                }
                return null;
            }
        }


        public string StatusInfo
        {
            get { return _statusInfo; }
            set
            {
                SetProperty(ref _statusInfo, value, "StatusInfo");
            }
        }

        public bool FromScheduler
        {
            get { return _fromScheduler; }
            set
            {
                SetProperty(ref _fromScheduler, value, "FromScheduler"); 
            }
        }

        public bool ToScheduler
        {
            get { return _toScheduler; }
            set
            {
                SetProperty(ref _toScheduler, value, "ToScheduler"); 
            }
        }

        public Item EvScheduler
        {
            get { return _evScheduler; }
            set
            {
                SetProperty(ref _evScheduler, value, "EvScheduler"); 
            }
        }

        public bool IsGridViewMode
        {
            get { return _isGridViewMode; }
            set
            {
                // The equality check ends re-entry. Switching from list to grid sets this flag and
                // EpgViewMode, and UpdateViewMode then sets IsListViewMode to false.
                // UpdateViewMode finds IsGridViewMode already true and returns early, then sets
                // IsMagazineViewMode to false. Setting false alone changes no mode.
                if (_isGridViewMode == value)
                {
                    return; 
                }
                _isGridViewMode = value;
                if (_isGridViewMode)
                {
                    EpgViewMode = EPGViewMode.GridViewMode;
                }
                OnPropertyChanged("IsGridViewMode"); 
            }
        }

        /// <summary>
        /// Follows the same pattern as IsGridViewMode: only setting true switches the mode.
        /// </summary>
        public bool IsListViewMode
        {
            get { return _isListViewMode; }
            set
            {
                if (_isListViewMode == value)
                {
                    return;
                }
                _isListViewMode = value;
                if (_isListViewMode)
                {
                    EpgViewMode = EPGViewMode.ListViewMode;
                }
                OnPropertyChanged("IsListViewMode");
            }
        }

        /// <summary>
        /// Follows the same pattern as IsGridViewMode: only setting true switches the mode.
        /// </summary>
        public bool IsMagazineViewMode
        {
            get { return _isMagazineViewMode; }
            set
            {
                if (_isMagazineViewMode == value)
                {
                    return;
                }
                _isMagazineViewMode = value;
                if (_isMagazineViewMode)
                {
                    EpgViewMode = EPGViewMode.MagazineViewMode;
                }
                OnPropertyChanged("IsMagazineViewMode");
            }
        }

        

        public bool bNoRecordsViewMode
        {
            get { return _bNoRecordsViewMode; }
            set
            {
                // While no detail view model exists this check never returns, so even an unchanged
                // value builds one. Afterwards only a real change rebuilds it.
                if ((null != CurrentViewModel) && (_bNoRecordsViewMode == value))
                {
                    return;
                }
                _bNoRecordsViewMode = value;
                UpdateViewMode(); 
            }
        }
        public EPGViewMode EpgViewMode
        {
            get { return _epgViewMode; }
            set
            {
                // Same check as bNoRecordsViewMode, so the first assignment in the constructor
                // always runs UpdateViewMode.
                if((null != CurrentViewModel) &&(_epgViewMode == value))
                {
                    return; 
                }
                _epgViewMode = value;
                UpdateViewMode(); 
            }
        }
        /// <summary>
        /// Updateс intetrnal state again 
        /// </summary>
        private void UpdateViewMode()
        {
            // Stores the mode in StateManager, then brings the three flags into line with it.
            StateManager.EPGViewMode = _epgViewMode;
            IsListViewMode = _epgViewMode == EPGViewMode.ListViewMode;
            IsGridViewMode = _epgViewMode == EPGViewMode.GridViewMode;
            IsMagazineViewMode = _epgViewMode == EPGViewMode.MagazineViewMode;
            OnPropertyChanged("EPGViewMode");
            // No-records mode overrides the chosen view mode. Each assignment to CurrentViewModel
            // is a new instance, which fires the detach and attach handlers.
            if (bNoRecordsViewMode)
            {
                CurrentViewModel = GetEpgNoRecordsViewModel();
                _Owner.ShowLocalMenu();
            }
            else
            {
                switch (_epgViewMode)
                {
                    case EPGViewMode.GridViewMode:
                        CurrentViewModel = GetEpgGridViewModel();
                        break;
                    case EPGViewMode.ListViewMode:
                        CurrentViewModel = GetEpgListViewModel();
                        break;
                    case EPGViewMode.MagazineViewMode:
                        CurrentViewModel = GetEpgMagazineViewModel();
                        break;
                    default:
                        // An unknown mode leaves no detail view model, and the members that
                        // forward to it then use their null fallbacks.
                        CurrentViewModel = null;
                        break;
                }
            }
            if (null != CurrentViewModel)
            {
                CurrentViewModel.MakeDefaultFocus();
            }
        }

        public bool IsCurrentViewModelFocused
        {
            get { return _isCurrentViewModelFocused; }
            set
            {
                SetProperty(ref _isCurrentViewModelFocused, value, "IsCurrentViewModelFocused"); 
            }
        }
        /// <summary>
        /// Assigned only inside UpdateViewMode; the change events it raises drive the detach and
        /// attach handlers.
        /// </summary>
        public IEpgDetailsViewModel CurrentViewModel
        {
            get { return _currentViewModel; }
            private set
            {
                SetProperty(ref _currentViewModel, value, "CurrentViewModel");
            }
        }

        public void RefreshItemsAfterLanguageChange()
        {
            if (null != CurrentViewModel)
            {
                CurrentViewModel.RefreshTelecastTexts(); 
            }
        }


        /// <summary>
        /// Reads 60 when there is no detail view model, and writes are then ignored and not saved.
        /// Otherwise StateManager gets the value read back from the view model after the write, so
        /// it stores whatever the view model kept.
        /// </summary>
        public int CurrentScale
        {
            get
            {
                if (null != CurrentViewModel)
                {
                    return CurrentViewModel.Scale; 
                }
                return 60; 
            }
            set
            {
                if (null != CurrentViewModel)
                {
                    CurrentViewModel.Scale = value;
                    StateManager.EpgScale = CurrentViewModel.Scale;
                    OnPropertyChanged("CurrentScale"); 
                }
            }
        }
        public bool IsSearchMode
        {
            get { return _isSearchMode; }
            set
            {
                SetProperty(ref _isSearchMode, value, "IsSearchMode");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                SetProperty(ref _searchText, value, "SearchText");
            }
        }
        public bool IsIgnoreCase
        {
            get { return _isIgnoreCase; }
            set
            {
                SetProperty(ref _isIgnoreCase, value, "IsIgnoreCase");
            }
        }

        #endregion

        #region Interface implementations

        /// <summary>
        /// Raises the focused flag and asks the detail view model for its default focus; it returns
        /// true in every case.
        /// </summary>
        internal bool Focus()
        {
            IsCurrentViewModelFocused = true;
            if(CurrentViewModel != null)
            {
                CurrentViewModel.MakeDefaultFocus();
            }
            return true; 
        }

        /// <summary>
        /// Passes null for both the sender and the arguments to the detail view model's handler.
        /// </summary>
        public void OnSchedulerListChanged()
        {
            if (null != CurrentViewModel)
            {
                CurrentViewModel.OnSchedulerListChanged(null, null); 
            }
        }

        #endregion

        /// <summary>
        /// Starting mode, replaced in the constructor by the mode stored in StateManager.
        /// </summary>
        private EPGViewMode _epgViewMode = EPGViewMode.MagazineViewMode;
        private readonly System.Windows.Forms.IWin32Window _owner = (System.Windows.Forms.IWin32Window)Application.Current.MainWindow;
        private bool _bNoRecordsViewMode;
        private bool _fromScheduler;
        private bool _toScheduler;
        private Item _evScheduler;
        private string _statusInfo;
        /// <summary>
        /// Outcome of the last Find call, read by CanExcuteFindNext.
        /// </summary>
        private bool _canExecuteFindNext; 
        private bool _isGridViewMode;
        private bool _isListViewMode;
        private bool _isMagazineViewMode;
        private bool _isSearchMode;
        private string _searchText;
        private bool _isIgnoreCase;
        /// <summary>
        /// Tree used by the no-records check and returned by IMainEpgForm_GetCurrentTree.
        /// </summary>
        private ChannelTree _CurrentChannelTree;
        /// <summary>
        /// Provides the local-menu show and hide calls and is passed to each grid, list and
        /// magazine view model.
        /// </summary>
        private IEpgFunctions _Owner;
        private bool _isCurrentViewModelFocused;
        private IEpgDetailsViewModel _currentViewModel; 
    }
}
