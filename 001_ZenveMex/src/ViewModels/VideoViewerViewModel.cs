/*
 * Runs the live-TV screen. It owns the channel list, the channel search panel and the local menu,
 * and it swaps them into one side panel; the m_bRightMenu option decides whether that is the left
 * or the right panel. Setting a panel raises PropertyChanged, and the class's own handler then
 * recomputes visibility, focus and preview content from that. A one-second timer, started and
 * stopped by IsVisibleChanged, drives the popups, signal state, the recording indicator, the sleep
 * timer and screensaver suppression. The class also answers the engine's UI callbacks, chiefly
 * ActionList_SetChannel, which checks a channel, resolves its provider, test-opens it on the
 * engine, selects its tree node and opens it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Forms;
using ProgDvbEngine;
using BaseTypes;
using ChList;
using EPG;
using ProgDvbCommon;
using ProgDvbCommon.MultiChannel;
using ProgDvbNet;
using ProgDvbNet.Actions;
using ZenveMex.Common;
using ZenveMex.Misc;
using RemoteControl = ZenveMex.Misc.RemoteControl;
using ZenveMex.Popup;
using ZenveMex.UserControls;
using ZenveMex.Views.Popups;
using Providers;
using System.ComponentModel;
using CommonWin32;
using Providers.OTTBase;
using Tools;

namespace ZenveMex.ViewModels
{
    /// <summary>
    /// Implements the local-menu owner, UI API and keyboard/mouse preview interfaces, so other
    /// components can call back into the video screen through them.
    /// </summary>
    public class VideoViewerViewModel : BaseViewModel, IChannelsManagement, IUIApi, IKMPreview, ILocalMenuViewModelOwner
    {

        #region Constructors

        /// <summary>
        /// vc is the control hosting the video. Construction order matters: the search panel needs
        /// Channels, and LoadMenu must create the menu item fields before InitLocalMenu refreshes
        /// them.
        /// </summary>
        public VideoViewerViewModel(ContentControl vc)
        {
            // The channel list is given this callback so it can close its own panel through
            // HideChannels.
            Channels = new ChannelsViewModel(() =>
                                             {
                                                 HideChannels();
                                             });
            // Listening here lets ChannelsMode changes swap the side panel between the list and
            // the search panel, and forwards preview changes.
            Channels.PropertyChanged += Channels_PropertyChanged;
            _searchPanel = new SearchChannelsViewModel(Channels, this);
            SearchPanel.SetInterface(this);

            _videoContent = vc;
            // Keeps the popup manager's idea of the video area in step with the host control, so
            // popups can size against it.
            _videoContent.SizeChanged += (s, e) => { PopupWindowManager.manager.VideoSize = e.NewSize; };

            _settings = new MultiVideoStyleSettings(null);
            _mvcViewModel = new MultiVideoControlViewModel(_settings);
            // Registers this screen's multi-video view model on the VideoWindowList singleton, so
            // other code can reach it through the MVC property.
            VideoWindowList.Instance().MVC = _mvcViewModel;

            // Ticks once per second but is only enabled while the screen is visible; see
            // IsVisibleChanged.
            _signalTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1.0) };
            _signalTimer.Tick += SignalTimerTick;

            // Created disabled. When it fires it stops itself and closes all popups through
            // HidePopup(false).
            _hidePopupTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5.0), IsEnabled = false };
            _hidePopupTimer.Tick += HidePopupTimerTick;

            // The two can-execute predicates are opposites, so only one of the two commands is
            // enabled at a time, yet both run the same toggle.
            _showLocalMenuCommand = new DelegateCommand(o => ToggleLocalMenuVisibility(), po => !IsLocalMenuVisible);
            _hideLocalMenuCommand = new DelegateCommand(o => ToggleLocalMenuVisibility(), po => IsLocalMenuVisible);

            // LoadMenu builds the menu item objects that InitLocalMenu then refreshes, so the
            // order of these two calls cannot be swapped.
            LoadMenu();
            InitLocalMenu();

            // The PropertyChanged hook is attached last, so panel and focus bookkeeping only
            // starts once every member it touches exists.
            InitPopupManager();
            PropertyChanged += VideoViewerViewModel_PropertyChanged;

            // The interval is half of the milliseconds component of the animation duration. For
            // example, a 300 ms animation gives a 150 ms delay, after which PanelChangedTimerTick
            // re-raises the panel-related properties once.
            _panelChangedTimer = new DispatcherTimer();
            _panelChangedTimer.Interval =
                TimeSpan.FromMilliseconds(AnimatedContentControl.ContentChangeAnimationDuration.Milliseconds / 2);
            _panelChangedTimer.IsEnabled = false;
            _panelChangedTimer.Tick += PanelChangedTimerTick;
        }

        #endregion

        #region ILocalMenuViewModelOwner Members

        public void ILocalMenuViewModelOwner_HideLocalMenu()
        {
            HideLocalMenu();
        }

        public bool ILocalMenuViewModelOwner_IsSearchVisible()
        {
            return IsSearchVisible;
        }

        /// <summary>
        /// Changing ChannelsMode raises the channel list's ChannelsMode change, and
        /// Channels_PropertyChanged then puts the search panel into the active side panel.
        /// </summary>
        public void ILocalMenuViewModelOwner_DoSwitchToSearchMode()
        {
            Channels.ChannelsMode = ChannelsViewMode.Search;
        }

        /// <summary>
        /// Going back to Browse makes Channels_PropertyChanged put the channel list back in place
        /// of the search panel.
        /// </summary>
        public void ILocalMenuViewModelOwner_DoSwitchFromSearchMode()
        {
            Channels.ChannelsMode = ChannelsViewMode.Browse;
        }

        public List<CGraph> ILocalMenuViewModelOwner_GetRecordings()
        {
            return VideoWindowList.Instance().GetRecordings();
        }

        public void ILocalMenuViewModelOwner_DoSearch(string line, bool bNext)
        {
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// SetTrayIcon reads TrayIconNone as "toggle": it flips between Idle and Rec instead of
        /// storing -1.
        /// </summary>
        private const int TrayIconNone = -1;
        private const int TrayIconIdle = 0;
        private const int TrayIconRec = 1;

        private readonly DispatcherTimer _signalTimer;
        private readonly DispatcherTimer _hidePopupTimer;
        private readonly MultiVideoStyleSettings _settings;
        private readonly MultiVideoControlViewModel _mvcViewModel;
        /// <summary>
        /// Gate for the caption update in OnAfterRenderInit. It is set to true each time the screen
        /// becomes visible.
        /// </summary>
        private bool _afterShown = true;
        /// <summary>
        /// While something records, this alternates between Idle and Rec on each tick, and that
        /// makes the flashing record indicator blink.
        /// </summary>
        private int _trayIconIndex;

        private readonly ContentControl _videoContent;
        private readonly DelegateCommand _showLocalMenuCommand;
        private readonly DelegateCommand _hideLocalMenuCommand;

        private readonly DispatcherTimer _panelChangedTimer;
        private readonly SearchChannelsViewModel _searchPanel;
        private System.Windows.Point _mouseDownPos = new System.Windows.Point(0, 0);

        /// <summary>
        /// The panel content that was replaced by SetPanelContent(..., true). RestorePanelContent
        /// puts it back once and then clears it.
        /// </summary>
        private object _oldLeftPanelContent;
        private object _oldRightPanelContent;
        /// <summary>
        /// While true, VideoWindowList_PropertyChanged ignores changes. IsVisibleChanged sets it
        /// during teardown, and HidePopup sets it from its argument.
        /// </summary>
        private bool _isGoingBack;

        #endregion

        #region IUIApi Members

        public void SetWindowMode(EMainFormMode windowmode)
        {
            WindowModeSwitcher.SwitchTo(windowmode);
        }

        /// <summary>
        /// Channels is assigned in the constructor, so this check only guards against a call made
        /// before that assignment.
        /// </summary>
        public void SelectCurrentChannel()
        {
            if (Channels != null)
            {
                Channels.SelectCurrentChannel();
            }
        }

        #endregion

        #region Properties

        public ChannelsViewModel Channels { get; private set; }

        /// <summary>
        /// The channel list is first shown in Browse mode so SetPanelContent stores the prior
        /// panel, then switched to Search for entering a number. A new entry starts with an empty
        /// text; while the search is shown, the digit is added to its text.
        /// </summary>
        public void ShowGlobalNumberMode(COSDManager.EKeys Key)
        {
            // Going back to Browse first means SetPanelContent stores the channel list, not the
            // search panel, as the content to restore later.
            if (IsSearchVisible)
            {
                Channels.ChannelsMode = ChannelsViewMode.Browse;
            }
            else
            {
                _searchPanel.SearchText = string.Empty;
            }
            // Stores the current side panel and shows the channel list, closing any open popups
            // first.
            SetPanelContent(Channels, true);
            if (IsChannelsVisible)
            {
                IsChannelsFocused = true;
            }
            // The switch to Search runs through Channels_PropertyChanged, which replaces the
            // channel list just shown with the search panel.
            Channels.ChannelsMode = ChannelsViewMode.Search;
        }

        #region Channels

        /// <summary>
        /// Refreshes the channel trees, leaves search mode, shows the list in the side panel and
        /// then moves focus to it. Whatever was shown before is kept, so HideLocalMenu can later
        /// restore it.
        /// </summary>
        public void ShowChannels()
        {
            // Before any channel plays there is no video panel yet.
            if (MainVideoPanel != null)
                MainVideoPanel.LocSizeChange = true;
            // Trees are rebuilt before the panel is shown, so the list reflects current channel
            // data each time it opens.
            Channels.RefreshTrees();
            if (IsSearchVisible)
            {
                // Leaving search mode here makes Channels_PropertyChanged swap the list back in
                // before SetPanelContent saves the old panel.
                Channels.ChannelsMode = ChannelsViewMode.Browse;
            }
            SetPanelContent(Channels, true);
            if (IsChannelsVisible)
            {
                IsChannelsFocused = true;
            }
        }

        private bool _isChannelsFocused;

        /// <summary>
        /// Mutually exclusive with IsLocalMenuFocused: VideoViewerViewModel_PropertyChanged clears
        /// the other flag whenever this one becomes true.
        /// </summary>
        protected bool IsChannelsFocused
        {
            get { return _isChannelsFocused; }
            set { SetProperty(ref _isChannelsFocused, value, "IsChannelsFocused"); }
        }

        /// <summary>
        /// The panel is left in browse mode for its next showing, as after a pick from the search.
        /// </summary>
        public void HideChannels()
        {
            // When the search panel was showing, this first swaps the list back in through
            // Channels_PropertyChanged; the next step then clears the side panel.
            Channels.ChannelsMode = ChannelsViewMode.Browse;
            // Only the active side is cleared and the saved old content is left alone. The null
            // assignment raises the panel change that updates visibility and preview.
            if (CMyOptions._m.UI.m_bRightMenu)
            {
                CurrentRightPanel = null;
            }
            else
            {
                CurrentLeftPanel = null;
            }
        }

        #endregion

        public EMainFormMode WindowMode
        {
            get { return WindowModeSwitcher.WindowMode; }
        }

        #region LocalMenu

        /// <summary>
        /// Items are rebuilt from the current channel each time, so the audio, subtitle, video and
        /// PiP entries match what is playing now.
        /// </summary>
        public void ShowLocalMenu()
        {
            InitLocalMenu();

            LocalMenu.UpdateRecordingItems();
            // The panel shown before the menu is stored, so HideLocalMenu can bring it back.
            SetPanelContent(LocalMenu, true);
            // Setting this true clears IsChannelsFocused through the property-changed handler.
            IsLocalMenuFocused = true;
        }

        private bool _isLocalMenuFocused;

        protected bool IsLocalMenuFocused
        {
            get { return _isLocalMenuFocused; }
            set { SetProperty(ref _isLocalMenuFocused, value, "IsLocalMenuFocused"); }
        }

        /// <summary>
        /// Restores whatever SetPanelContent saved. If nothing was saved, that is null and the side
        /// panel closes. Focus returns to the list only when the restored panel is the channel
        /// list.
        /// </summary>
        private void HideLocalMenu()
        {
            RestorePanelContent();
            if (IsChannelsVisible)
            {
                IsChannelsFocused = true;
            }
        }

        #endregion

        /// <summary>
        /// Cleared on every channel change in Engine_OnAfterChannelChange.
        /// </summary>
        public bool NeedSelectChannel { get; set; }

        private object _currentViewModel;

        /// <summary>
        /// Holds the main video panel after Loaded and after each SelectedVideoPanel change.
        /// </summary>
        public object CurrentViewModel
        {
            get { return _currentViewModel; }
            set { SetProperty(ref _currentViewModel, value, "CurrentViewModel"); }
        }

        /// <summary>
        /// Paired with UnSubscribeFromVideoWindowListEvents; IsVisibleChanged calls the two as the
        /// screen is shown and hidden.
        /// </summary>
        internal void SubscribeToVideoWindowListEvents()
        {
            VideoWindowList.Instance().PropertyChanged += VideoWindowList_PropertyChanged;
        }

        /// <summary>
        /// Decided by the runtime type of the active side panel's content. A panel holds one object
        /// at a time, so at most one of IsChannelsVisible, IsLocalMenuVisible and IsSearchVisible
        /// is true.
        /// </summary>
        public bool IsChannelsVisible
        {
            get
            {
                if (CMyOptions._m.UI.m_bRightMenu)
                {
                    return _currentRightPanel is ChannelsViewModel;
                }
                else
                {
                    return _currentLeftPanel is ChannelsViewModel;
                }
            }
        }

        public bool IsLocalMenuVisible
        {
            get
            {
                if (CMyOptions._m.UI.m_bRightMenu)
                {
                    return _currentRightPanel is LocalMenuViewModel;
                }
                else
                {
                    return _currentLeftPanel is LocalMenuViewModel;
                }
            }
        }

        public bool IsSearchVisible
        {
            get
            {
                if (CMyOptions._m.UI.m_bRightMenu)
                {
                    return _currentRightPanel is SearchChannelsViewModel;
                }
                else
                {
                    return _currentLeftPanel is SearchChannelsViewModel;
                }
            }
        }

        private bool _isCurrentLeftPanelVisible;

        /// <summary>
        /// Only set from this class: true when the left panel holds any content.
        /// </summary>
        public bool IsCurrentLeftPanelVisible
        {
            get { return _isCurrentLeftPanelVisible; }
            private set { SetProperty(ref _isCurrentLeftPanelVisible, value, "IsCurrentLeftPanelVisible"); }
        }

        private bool _isCurrentRightPanelVisible;

        public bool IsCurrentRightPanelVisible
        {
            get { return _isCurrentRightPanelVisible; }
            private set { SetProperty(ref _isCurrentRightPanelVisible, value, "IsCurrentRightPanelVisible"); }
        }

        #region PreviewContent

        private object _currentPreviewContent;

        /// <summary>
        /// Preview shown next to the side panel. It comes from the channel list or from the local
        /// menu, whichever is visible; its change updates IsPreviewContentVisible.
        /// </summary>
        public object CurrentPreviewContent
        {
            get { return _currentPreviewContent; }
            private set { SetProperty(ref _currentPreviewContent, value, "CurrentPreviewContent"); }
        }

        private bool _isPreviewContentVisible;

        public bool IsPreviewContentVisible
        {
            get { return _isPreviewContentVisible; }
            set { SetProperty(ref _isPreviewContentVisible, value, "IsPreviewContentVisible"); }
        }

        #endregion

        #region Content

        private object _currentLeftPanel;

        /// <summary>
        /// Setting this raises CurrentLeftPanel, which VideoViewerViewModel_PropertyChanged turns
        /// into visibility, preview and flag updates.
        /// </summary>
        public object CurrentLeftPanel
        {
            get { return _currentLeftPanel; }
            set { SetProperty(ref _currentLeftPanel, value, "CurrentLeftPanel"); }
        }

        private object _currentRightPanel;

        public object CurrentRightPanel
        {
            get { return _currentRightPanel; }
            set { SetProperty(ref _currentRightPanel, value, "CurrentRightPanel"); }
        }

        #endregion

        /// <summary>
        /// Follows the window list's selected video panel. During teardown (_isGoingBack) every
        /// change is ignored.
        /// </summary>
        void VideoWindowList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_isGoingBack)
            {
                return;
            }

            // Points the popup manager at the newly selected panel and makes that panel the
            // displayed view model.
            if (e.PropertyName == "SelectedVideoPanel")
            {
                SetCurrentVideoControl(MainVideoPanel);
                CurrentViewModel = MainVideoPanel;
                ResizeMainVideoPanel();
                SetCurrentVideoControl(MainVideoPanel);
            }

            // Re-raised under the same name so bindings on this view model hear about
            // picture-in-picture changes.
            if (e.PropertyName == "PipVideoPanel")
            {
                OnPropertyChanged("PipVideoPanel");
            }
        }

        internal void UnSubscribeFromVideoWindowListEvents()
        {
            VideoWindowList.Instance().PropertyChanged -= VideoWindowList_PropertyChanged;
        }

        /// <summary>
        /// Read live from the singleton on each access, not cached.
        /// </summary>
        public VideoPanelControl MainVideoPanel
        {
            get { return VideoWindowList.Instance().SelectedVideoPanel; }
        }

        /// <summary>
        /// Called once the view has loaded. If no channel has been opened yet, the channel list
        /// opens so the user can pick one.
        /// </summary>
        internal void Loaded()
        {
            CurrentViewModel = MainVideoPanel;
            ResizeMainVideoPanel();
            if (!StateManager.bFirstChannelOpened)
            {
                ShowChannels();
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// One-shot: the timer stops itself before raising the events.
        /// </summary>
        void PanelChangedTimerTick(object sender, EventArgs e)
        {
            _panelChangedTimer.Stop();
            _panelChangedTimer.IsEnabled = false;
            RaiseLocalPanelRelatedEvents();
        }

        /// <summary>
        /// Re-raises the three computed visibility properties, updates the visible flag for the
        /// active side and picks the preview source. The channel preview is refreshed before it is
        /// read; with neither the list nor the menu visible, the preview is cleared.
        /// </summary>
        private void RaiseLocalPanelRelatedEvents()
        {
            OnPropertyChanged("IsChannelsVisible");
            OnPropertyChanged("IsLocalMenuVisible");
            OnPropertyChanged("IsSearchVisible");
            if (CMyOptions._m.UI.m_bRightMenu)
            {
                IsCurrentRightPanelVisible = CurrentRightPanel != null;
            }
            else
            {
                IsCurrentLeftPanelVisible = CurrentLeftPanel != null;
            }
            // Checked in this order: the channel list first, then the local menu. Search has no
            // preview of its own, so search mode ends with a null preview.
            if (IsChannelsVisible)
            {
                Channels.UpdatePreviewContent();
                CurrentPreviewContent = Channels.CurrentPreviewContent;
            }
            else if (IsLocalMenuVisible)
            {
                CurrentPreviewContent = LocalMenu.PreviewContent;
            }
            else
            {
                CurrentPreviewContent = null;
            }
        }

        /// <summary>
        /// Reacts to this view model's own property changes and keeps the derived state consistent.
        /// </summary>
        void VideoViewerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentLeftPanel":
                    {
                        RaiseLocalPanelRelatedEvents();
                        // Runs after RaiseLocalPanelRelatedEvents, so the left flag is updated
                        // here even when the right-menu option is on.
                        IsCurrentLeftPanelVisible = CurrentLeftPanel != null;
                        break;
                    }
                case "CurrentRightPanel":
                    {
                        RaiseLocalPanelRelatedEvents();
                        IsCurrentRightPanelVisible = CurrentRightPanel != null;
                        break;
                    }
                case "CurrentPreviewContent":
                    {
                        // Any non-null preview makes the preview area visible; null hides it.
                        IsPreviewContentVisible = CurrentPreviewContent != null;
                        break;
                    }
                // The two focus flags exclude each other. For example, setting IsLocalMenuFocused
                // true sets IsChannelsFocused false; that change re-enters this handler with
                // false, which does nothing, so the loop ends.
                case "IsLocalMenuFocused":
                    {
                        if (IsLocalMenuFocused)
                        {
                            IsChannelsFocused = false;
                        }
                        break;
                    }
                case "IsChannelsFocused":
                    {
                        if (IsChannelsFocused)
                        {
                            IsLocalMenuFocused = false;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Forwards the channel list's preview, unless the local menu owns the preview area.
        /// </summary>
        void Channels_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPreviewContent")
            {
                if (!IsLocalMenuVisible)
                {
                    CurrentPreviewContent = Channels.CurrentPreviewContent;
                }
            }
            else if (e.PropertyName == "ChannelsMode")
            {
                // Replaces the side panel directly, not through SetPanelContent, so popups stay
                // open and the saved old content is left as it is.
                if (Channels.ChannelsMode == ChannelsViewMode.Search)
                {
                    if (CMyOptions._m.UI.m_bRightMenu)
                    {
                        CurrentRightPanel = _searchPanel;
                    }
                    else
                    {
                        CurrentLeftPanel = _searchPanel;
                    }
                }
                else
                {
                    if (CMyOptions._m.UI.m_bRightMenu)
                    {
                        CurrentRightPanel = Channels;
                    }
                    else
                    {
                        CurrentLeftPanel = Channels;
                    }
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Every helper slot is filled before Init(this) runs, so the manager can reach all popups
        /// when it initialises.
        /// </summary>
        private void InitPopupManager()
        {
            PopupWindowManager.manager.popupCaption = new PopupWindowHelper_ChannelCaption();
            PopupWindowManager.manager.popupFilePlaybackInfo = new PopupWindowHelper_FilePlaybackInfo();
            PopupWindowManager.manager.popupRecordInd = new PopupWindowHelper_RecordIndicatorWindow();
            PopupWindowManager.manager.popupFlashRecordInd = new PopupWindowHelper_RecordFlashingIndicatorWindow();
            PopupWindowManager.manager.popupVolume = new PopupWindowHelper_PopupVolumeWindow();
            PopupWindowManager.manager.popupZoom = new PopupWindowHelper_PopupZoomWindow();
            PopupWindowManager.manager.popupTimeshift = new PopupWindowHelper_PopupTimeshiftWindow();
            PopupWindowManager.manager.popupEqualizer = new PopupWindowHelper_PopupEqualizerWindow();
            PopupWindowManager.manager.popupReminder = new PopupWindowHelper_PopupReminderWindow();
            PopupWindowManager.manager.popupExitConfirmation = new PopupWindowHelper_ExitConfirmationWindow();
            PopupWindowManager.manager.Init(this);
        }

        /// <summary>
        /// One-shot: stopped and disabled before the popups close, so it does not fire again until
        /// it is re-enabled.
        /// </summary>
        private void HidePopupTimerTick(object sender, EventArgs e)
        {
            _hidePopupTimer.Stop();
            _hidePopupTimer.IsEnabled = false;

            HidePopup(false);
        }

        /// <summary>
        /// -1 toggles between Idle (0) and Rec (1); any other value is stored as given. Example:
        /// starting at 0, three calls with -1 give 1, 0, 1.
        /// </summary>
        private void SetTrayIcon(int index)
        {
            _trayIconIndex = (index == TrayIconNone ? (_trayIconIndex == TrayIconIdle ? TrayIconRec : TrayIconIdle) : index);
        }

        /// <summary>
        /// Runs once per second while the screen is visible. An exception in any step skips the
        /// rest of that tick, but the timer keeps running.
        /// </summary>
        private void SignalTimerTick(object sender, EventArgs e)
        {
            try
            {
                PopupWindowManager.manager.OnTimer();
                CGraph graphID = VideoWindowList.Instance().GetCurrrentGraphID();

                ProgTvSignalManager._m.UpdateSignalState();

                // Per-graph work, including the record indicator, only happens while a valid
                // current graph exists.
                if (!graphID.IsInvalid())
                {
                    VideoWindowList.Instance().Timer_PerSecond();
                    CGraph theGraph = graphID;

                    // While recording, the index toggles each tick and the indicator shows only
                    // when the index is not Idle. Trace: 0→1 visible, then 1→0 hidden, so it
                    // blinks on alternate seconds.
                    if (theGraph.IsAnyRecordingInGraph() != null)
                    {
                        SetTrayIcon(TrayIconNone);
                        PopupWindowManager.manager.popupFlashRecordInd.SetVisibleWithoutDestroy(_trayIconIndex != TrayIconIdle);
                    }
                    else
                    {
                        PopupWindowManager.manager.popupFlashRecordInd.SetVisibleWithoutDestroy(false);
                    }
                }

                // A limited registration or an inactive activation flag enables the check below.
                // Past the threshold, RegistrationDialog is called on each tick for as long as
                // these conditions hold.
                if (GlobalResources.m_AboutEngine.m_RegistrationState == ProgDvbEngine.ERegistrationState.Limited ||
                    !GlobalResources.m_AboutEngine.m_bProgDVBActived)
                {
                    //show activation form after 4 minutes of working of application
                    if (DateTime.Now-Process.GetCurrentProcess().StartTime > TimeSpan.FromMinutes(4d))
                    {
                        ActivationForm.RegistrationDialog(UIApi._m.ActionList_GetDialogParent(), true);
                    }
                }

                ((HybridTimeShiftCommon)HybridTimeShift._m).Refresh();
                // With hybrid timeshift enabled and a selected channel in the visible list, that
                // channel's preview is refreshed every second.
                if (((HybridTimeShiftCommon)HybridTimeShift._m).Enabled &&
                    (IsChannelsVisible && Channels.SelectedItem != null))
                {
                    Channels.SelectedItem.Preview.Update();
                }
                CActionList._m.m_SleepTimer.OnTimer();

                // The caption popup's timer only runs when no side panel shows the list, the menu
                // or the search.
                if (IsFullScreenMode())
                {
                    PopupWindowManager.manager.popupCaption.OnTimer();
                }
                // Sleep is blocked when the option is Always, or when it is OnTV and TV playback
                // is active. For example, OnTV during file playback leaves sleep allowed.
                SleepControl.bDisabledSleep =
                    CMyOptions._m.m_DisableScreenSaverMode ==
                    CMyOptions.EDisableScreenSaverMode.edisablescrollsavermode_Always ||
                    (StateManager.bTvChannelPlayBackMode &&
                     CMyOptions._m.m_DisableScreenSaverMode ==
                     CMyOptions.EDisableScreenSaverMode.edisablescrollsavermode_OnTV);
            }
            catch (Exception)
            {
            }
        }

        private void ResetCurrentChannel()
        {
            // Sends a channel ID with only m_SID set to zero through the normal
            // ActionList_SetChannel path.
            ChannelID ch = new ChannelID {m_SID = 0};
            ActionList_SetChannel(new UIApi.CSetChannelParams(ch));
        }

        /// <summary>
        /// Engine callback. The caption popup hears about a render init only after the screen is
        /// shown, for the current graph, and in full-screen mode; the error-text check runs every
        /// time.
        /// </summary>
        private void OnAfterRenderInit(CGraph gr)
        {
            if (_afterShown && gr.Equals(VideoWindowList.Instance().GetCurrrentGraphID()) && IsFullScreenMode())
            {
                ((PopupWindowHelper_ChannelCaption)PopupWindowManager.manager.popupCaption).OnAfterRenderInit();
            }

            StateManager.TestErrorMessageText();
        }

        #endregion

        #region View Related Methods

        /// <summary>
        /// Full-screen here means that no side panel shows the channel list, the local menu or the
        /// search panel.
        /// </summary>
        public bool IsFullScreenMode()
        {
            return !IsChannelsVisible && !IsLocalMenuVisible && !IsSearchVisible;
        }
        /// <summary>
        /// Passing true leaves _isGoingBack set, so later selected-panel changes are ignored until
        /// HidePopup(false) is called or the screen is hidden.
        /// </summary>
        public void HidePopup(bool isGoingBack)
        {
            PopupWindowManager.manager.CloseAllWindows(true, null);
            _isGoingBack = isGoingBack;
        }

        private void SelectVideoPanelInMVC(VideoPanelControl videoPanel)
        {
        }

        #region EventHandlers

        private static void SetCurrentVideoControl(object control)
        {
            // The direct cast requires a VideoPanelControl: null passes through, and any other
            // type throws InvalidCastException.
            PopupWindowManager.manager.CurrentVideoControl = (VideoPanelControl)control;
        }

        /// <summary>
        /// Every other popup closes and only the timeshift popup is kept. The sender becomes the
        /// current video control before the popup shows.
        /// </summary>
        public static void VideoViewer_ShowTimeshiftBuffer(Object sender, EventArgs e)
        {
            PopupWindowManager.manager.CloseAllWindows(false, PopupWindowManager.manager.popupTimeshift);
            SetCurrentVideoControl(sender);
            PopupWindowManager.manager.popupTimeshift.Show(null);
        }

        private void ShowTestErrorMessageText()
        {
            StateManager.TestErrorMessageText();
        }

        /// <summary>
        /// Calls made while the window mode is switching are ignored, so a mode change does not
        /// tear down and rebuild the subscriptions.
        /// </summary>
        public void IsVisibleChanged(bool isVisible)
        {
            if (WindowModeSwitcher.IsWindowModeChanging) return;

            if (isVisible)
            {
                // Engine events are hooked only while visible. The graph-change handler comes from
                // ScreenFormsManager._m._videoViewer, and the same reference is removed on hide.
                ProgDvbEngine.Engine.OnAfterRenderInit += OnAfterRenderInit;

                ProgDvbEngine.Engine.OnAfterChannelChange += Engine_OnAfterChannelChange;
                ProgDvbEngine.Engine.OnAfterChangeCurrentGraph += ScreenFormsManager._m._videoViewer.Engine_OnAfterChangeCurrentGraph;
                SetCurrentVideoControl(MainVideoPanel);
                SubscribeToVideoWindowListEvents();
                SignalStatesManager._m.ShowErrorDialog = ShowTestErrorMessageText;
                // Starting the signal timer here ties the once-per-second work to visibility.
                _signalTimer.IsEnabled = true;
                _signalTimer.Start();
                _afterShown = true;
                CActionList._m.Enable();
                OnPropertyChanged("Mode");
            }
            else
            {
                // Set before the teardown, so VideoWindowList changes raised by RefreshItems or by
                // closing popups are ignored. The finally block clears it even if a step throws.
                _isGoingBack = true;

                try
                {
                    _signalTimer.Stop();
                    _signalTimer.IsEnabled = false;

                    _mvcViewModel.RefreshItems();

                    UnSubscribeFromVideoWindowListEvents();

                    ProgDvbEngine.Engine.OnAfterRenderInit -= OnAfterRenderInit;
                    ProgDvbEngine.Engine.OnAfterChannelChange -= Engine_OnAfterChannelChange;
                    ProgDvbEngine.Engine.OnAfterChangeCurrentGraph -= ScreenFormsManager._m._videoViewer.Engine_OnAfterChangeCurrentGraph;

                    PopupWindowManager.manager.CloseAllWindows(true, null);
                }
                finally
                {
                    _isGoingBack = false;
                }
            }
        }

        /// <summary>
        /// Hands the engine's current channel to hybrid timeshift whenever the current graph
        /// changes.
        /// </summary>
        private void Engine_OnAfterChangeCurrentGraph(CGraph currentGr)
        {
            var ch = ProgDvbEngine.Engine.GetCurrentChannel();
            ((HybridTimeShiftCommon)HybridTimeShift._m).OnChannelChange(ch);
        }

        /// <summary>
        /// Engine callback after a channel opens. ch may be null; in that case there is no storage
        /// lookup, no saving of the last channel, no history entry and no channel counter increase.
        /// </summary>
        private void Engine_OnAfterChannelChange(CGraph graph, Channel ch, string fname, bool isFile)
        {
            StateManager.TestErrorMessageText();
            // The channel list closes after each successful switch.
            HideChannels();
            Channel chFinded = null;
            NeedSelectChannel = false;

            if (ch != null)
            {
                 // The stored copy is looked up so that the usage counter below increases on the
                 // list's own entry; the counter is skipped if the channel is not in storage.
                 chFinded = ((ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel(ch.m_ID);
                 ProgDvbNet.MainCDManager._m.SaveLastChannelID(ch);
                 ChannelsHistory._m.OnChannelChange(ch.m_ID, true);
            }
            // The window list is updated before the controls state, so any control refresh sees
            // the new channel.
            VideoWindowList.Instance().OnAfterChangeChannelProc(graph, ch, fname, isFile);
            ActionList_UpdateControlsState();
            if (chFinded != null)
            {
                CActionList._m.IncreaseChannelCounter(chFinded);
            }
        }

        /// <summary>
        /// EPG update handler. The caption is refreshed only with a valid current graph, no
        /// recording in that graph and the caption popup already visible.
        /// </summary>
        public void EpgLineUpdateProc2Next(global::EPG.Data.EpgDataStorage storage, global::EPG.Data.EpgDataChangedEventArgs e)
        {
            CGraph graphID = VideoWindowList.Instance().GetCurrrentGraphID();
            CGraph theGraph = graphID;

            if (!graphID.IsInvalid())
            {
                if (theGraph.IsAnyRecordingInGraph() == null)
                {
                    if (PopupWindowManager.manager.popupCaption.IsVisible())
                    {
                        PopupWindowManager.manager.popupCaption.UpdateInformation();
                    }
                }
            }
        }

        /// <summary>
        /// Same as EpgLineUpdateProc2Next but without the recording check.
        /// </summary>
        public void EpgLineUpdateProc2(global::EPG.Data.EpgDataStorage storage, global::EPG.Data.EpgDataChangedEventArgs e)
        {
            if (VideoWindowList.Instance().GetCurrrentGraphID().IsInvalid())
                return;
            if (PopupWindowManager.manager.popupCaption.IsVisible())
            {
                PopupWindowManager.manager.popupCaption.UpdateInformation();
            }
        }

        /// <summary>
        /// Switches to the TV screen if needed. If the reminder names the channel already playing,
        /// it returns without a popup. An empty channel ID always leads to the reminder popup.
        /// Every path returns true.
        /// </summary>
        public bool ActionList_DoReminder(Win.Scheduler.SReminderParams param)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
            {
                ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.TV);
            }
            Channel ch = ProgDvbEngine.Engine.GetCurrentChannel();
            if (!param.m_ChannelID.IsEmpty())
            {
                if (ch != null && ch.m_ID.CompareIDes(param.m_ChannelID) == 0)
                {
                    return true;
                }
            }
            // The timeshift popup is kept open; all others close before the reminder shows.
            PopupWindowManager.manager.CloseAllWindows(false, PopupWindowManager.manager.popupTimeshift);
            HideChannels();
            ReminderViewModel data = new ReminderViewModel(param);

            PopupWindowManager.manager.popupReminder.Show(null, data);
            return true;
        }

        public CGraph ActionList_GetCurrentGraph()
        {
            return VideoWindowList.Instance().GetCurrrentGraphID();
        }

        /// <summary>
        /// Assumes the current graph's tag is the VideoPanelControl hosting it and returns that
        /// panel's size.
        /// </summary>
        public Size ActionList_GetVideoPanelSize()
        {
            return
                ((VideoPanelControl)(ActionList_GetCurrentGraph().GetTag())).videoPanel.Size;
        }

        public EMainFormMode ActionList_GetMainWindowMode()
        {
            return WindowModeSwitcher.WindowMode;
        }

        #endregion

        #region IKMPreview Members

        /// <summary>
        /// Reports the key as handled, keeping focus where it is, while a WinForms form is open, a
        /// modal remote-control handler is set or a remote-control text box has focus. Otherwise
        /// the key is left unhandled and this window takes focus.
        /// </summary>
        public EKMPreviewResult KMPreview_KeyboardKey(IntPtr wnd, Keys key)
        {
            if (Application.OpenForms.Count > 0)
            {
                return EKMPreviewResult.km_IsProcessedWillNotChangeFocus;
            }
            if (RemoteControl.OnModalRcEvent != null)
            {
                return EKMPreviewResult.km_IsProcessedWillNotChangeFocus;
            }
            if (RemoteControl.GetFocusedElement() is RCTextBox)
            {
                return EKMPreviewResult.km_IsProcessedWillNotChangeFocus;
            }
            return EKMPreviewResult.km_NotProcessed_SetSelfFocus;
        }

        /// <summary>
        /// Same three checks as the keyboard preview; the point, buttons and wheel delta do not
        /// change the result.
        /// </summary>
        public EKMPreviewResult KMPreview_MouseEvent(IntPtr wnd, Point mousePoint, MouseButtons mb, int wheelDelta)
        {

            if (Application.OpenForms.Count > 0)
            {
                return EKMPreviewResult.km_IsProcessedWillNotChangeFocus;
            }
            if (RemoteControl.OnModalRcEvent != null)
            {
                return EKMPreviewResult.km_IsProcessedWillNotChangeFocus;
            }
            if (RemoteControl.GetFocusedElement() is RCTextBox)
            {
                return EKMPreviewResult.km_IsProcessedWillNotChangeFocus;
            }
            return
                EKMPreviewResult.km_NotProcessed_SetSelfFocus;
        }

        #endregion

        #region IUIApi Members

        public bool ActionList_IsPressentGraphForChannel(ChannelID id, bool bSetFocusIfFound)
        {
            return VideoWindowList.Instance().IsPressentGraphForChannel(id, bSetFocusIfFound);
        }

        public void ActionList_OnSubtitleChangeStatus()
        {
        }

        public void ActionList_PipRealization(EPipToggleMode mode)
        {
            VideoWindowList.Instance().ActionPipRealization(mode);
        }

        /// <summary>
        /// Plays the file through hybrid timeshift and then tells the caption popup that the
        /// channel changed.
        /// </summary>
        public void ActionList_PlaybackFileName(string fname)
        {
            ProgDvbNet.HybridTimeShift._m.Play(fname);
            ((PopupWindowHelper_ChannelCaption)PopupWindowManager.manager.popupCaption).OnChangeChannel();
        }

        /// <summary>
        /// A null node is ignored; any other node is selected in the UI channel tree.
        /// </summary>
        public void ActionList_SelectChannelInTree(Node node)
        {
            if (node == null)
            {
                return;
            }

            ChannelList._m.m_UiChannelTree.SelectNode(node);
        }

        public bool ActionList_SetMainWindowMode(EMainFormMode mode)
        {
            return false;
        }

        public void ActionList_UpdateControlsState()
        {
        }

        public void ActionList_ShowGuiChannelList()
        {
        }

        public void ActionList_ShowGuiEpg()
        {
        }

        /// <summary>
        /// Opens a channel. It checks parental control, resolves the channel and its provider,
        /// test-opens it on the engine, selects its tree node, notifies the EPG, updates the
        /// provider's dynamic URL and then opens an unpacked copy. It returns the engine's graph,
        /// or an invalid graph on failure.
        /// </summary>
        public CGraph ActionList_SetChannel(UIApi.CSetChannelParams chParams)
        {
            Channel ch;
            // Without a custom channel, the ID must pass parental control; a refusal returns an
            // invalid graph before anything else changes.
            if (chParams.m_CustomChannel == null)
            {
                if (!ParentControlBC._m.PCCheckChannel(chParams.m_ChannelID, chParams))
                {
                    return CGraph.GetInvalid();
                }

                ch = ((ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel(chParams.m_ChannelID);
                // The customisation hook takes the channel by ref and may replace or null it.
                Customization._m.BeforeSetChannel(ref ch);
            }
            else
            {
                ch = chParams.m_CustomChannel;
                // Writing the custom channel's ID back keeps the later EPG notification consistent
                // with the channel that is opened.
                chParams.m_ChannelID = ch.m_ID;
            }

            // The caption popup is hidden before opening and re-informed by OnChangeChannel at the
            // end.
            PopupWindowManager.manager.popupCaption.Hide();

            ChannelTreeViewModel channelTree = Channels.CurrentTree;
            ChannelTree sourceTree = channelTree == null ? null : channelTree.SourceTree;

            List<CProviderParams> diseqTreeItems = new List<CProviderParams>();
            Provider prov = null;
            // With no channel, the provider stays null and the list of DiSEqC items stays empty.
            if (ch != null)
            {
                prov = TvSourcesManager._m.FlexyFindProviderForChannelID(ch.m_ID, ch.m_TunerType, TvSourceItem.EObjectFindMode.efind_ExactIdAndAnyDiseqExactTuner);
                diseqTreeItems =
                    TvSourcesManager._m.FindSameDiseqTreeItems(prov, ch.m_ID,
                                                               CMyOptions._m.MultiChannel.m_bDualTunerEnabled);
            }

            // Outside child mode, a test-only open runs first. On failure the first channel counts
            // as opened, so Loaded no longer forces the list; the user hears a beep and gets back
            // the current graph.
            if (chParams.m_Mode != ESetChildChannelMode.Child)
            {
                if (ProgDvbEngine.Engine.SetChannel(ch, diseqTreeItems, ESetChildChannelMode.OnlyTestForChild).IsInvalid())
                {
                    StateManager.bFirstChannelOpened = true;
                    GuiSounds.ErrorBeep();
                    var fromGr = ActionList_GetCurrentGraph();
                    if (fromGr != null)
                    {
                        return fromGr;
                    }
                    return CGraph.GetInvalid();
                }
            }

            if (ch != null)
            {
                if (chParams.m_bNeedSelectTreeList)
                {
                    // If the current tree lacks the channel, the list holding the passed node is
                    // loaded by file name and used for the selection instead.
                    if (sourceTree == null || sourceTree.FindChannel(ch) == null)
                    {
                        if (chParams.m_Node != null)
                        {
                            ChannelTree nodeSourceTree = chParams.m_Node.ParentChannelTree;
                            if (!ReferenceEquals(nodeSourceTree, sourceTree) && nodeSourceTree != null)
                            {
                                ChannelList._m.SelectList(nodeSourceTree.m_Parameters.m_FileName, false);
                                sourceTree = nodeSourceTree;
                            }
                        }
                    }
                }

                if (sourceTree != null)
                {
                    Node nodeToSelect = sourceTree.FindChannel(ch);
                    if (nodeToSelect != null)
                    {
                        ActionList_SelectChannelInTree(nodeToSelect);
                    }
                }
            }

            // The EPG is told about the new channel ID and its tuner type, using terrestrial when
            // no provider was found.
            EpgInstance.OnChannelChange(chParams.m_ChannelID, prov == null ? ETunerTypes.ett_Terrestrial : prov.GetTunerType());
            CGraph res2 = CGraph.GetInvalid();
            // The engine opens a copy with the URL unpacked, not ch itself. The provider refreshes
            // that copy's URL for the requested start time first.
            Channel ch2 = Tools.PackedUrlInfo.CopyOfChannelWithUnpackedUrl2(ch, diseqTreeItems);
            if (prov!=null)
            {
                prov.UpdateDynamicUrlBeforeOpenChannel(new GetUrlBaseParams(CGraph.GetCurrentValue(), ch2, ch, chParams.m_UtcStartTime, 0),MainCDManager._m, false);
            }
            if (chParams.m_Mode != ESetChildChannelMode.Child)
            {
                // The real open uses the caller's mode; an invalid result triggers the error-text
                // check.
                res2 = ProgDvbEngine.Engine.SetChannel(ch2, diseqTreeItems, chParams.m_Mode);

                if (res2.IsInvalid())
                {
                    StateManager.TestErrorMessageText();
                }
            }
            else
            {
                // In child mode, exceptions from the engine are swallowed and res2 stays invalid;
                // only a valid result marks the first channel as opened.
                try
                {
                    res2 = ProgDvbEngine.Engine.SetChannel(ch2, diseqTreeItems, ESetChildChannelMode.Child);
                    if (!res2.IsInvalid())
                    {
                        StateManager.bFirstChannelOpened = true;
                    }
                }
                catch (Exception )
                {
                }
            }

            var currentEpgEvent = EpgInstance.MainStorage.CurrentEpgEvent;

            ((PopupWindowHelper_ChannelCaption)(PopupWindowManager.manager.popupCaption)). OnChangeChannel();
            // Invalid when the open failed in either mode.
            return res2;
        }

        public void ActionList_WaitCursorOn(bool searchMode,bool on)
        {
            // Any on value sets the wait cursor for the whole WPF application; false clears the
            // override. searchMode does not affect it.
            System.Windows.Input.Mouse.OverrideCursor = on ? System.Windows.Input.Cursors.Wait : null;
        }

        public bool ActionList_Exit()
        {
            if (System.Windows.Application.Current.MainWindow != null)
            {
                // The closing flag is set before Close, so close handlers can tell this is an
                // application exit. It returns true even when there is no main window.
                StateManager.bClosing = true;
                System.Windows.Application.Current.MainWindow.Close();
            }
            return true;
        }

        public bool ActionList_SetSuspendState(PowerState ps)
        {
            // Neither force nor disableWakeEvent is set, so applications may veto and wake events
            // stay enabled.
            return Application.SetSuspendState(ps, false, false);
        }

        public IWin32Window ActionList_GetDialogParent()
        {
            // The most recently opened WinForms form is preferred. Otherwise it falls back to the
            // WPF main window, which becomes null if that window does not implement IWin32Window.
            if (Application.OpenForms.Count > 0)
            {
                return Application.OpenForms[Application.OpenForms.Count - 1];
            }

            return System.Windows.Application.Current.MainWindow as IWin32Window;
        }

        public BaseTypes.ISyncController ActionList_GetSyncController()
        {
            // Null if the main window does not implement ISyncController.
            return System.Windows.Application.Current.MainWindow as BaseTypes.ISyncController;
        }

        public void ActionList_RestoreFromMinizidIfNeed()
        {
        }

        public void ActionList_ResetFocus(IntPtr wnd, Point screen_point)
        {
        }

        public void ActionList_Scanner(List<Provider> diseqItemsList)
        {
            // A null or empty list is ignored. Otherwise all non-modal forms close before the
            // scanner dialog opens.
            if (diseqItemsList == null || diseqItemsList.Count < 1)
            {
                return;
            }

            NotModalFormManager._m.CloseAllForms();
            ScannerForm.Scan(UIApi._m.ActionList_GetDialogParent(), diseqItemsList, true);
        }

        public void ActionList_UpdateApplicationCaption(Channel ch, string fname)
        {
        }


        /// <summary>
        /// Refuses (returns false) while any recording runs and logs the cancellation; otherwise it
        /// stops the main manager and allows power-off.
        /// </summary>
        public bool ActionList_StopEngineBeforePowerOff()

            {
                if (CRecord.IsAnyRecording())
                {
                    StartupLog.stWriteLine("Cancel closing");
                    return false;
                }

            ProgDvbNet.MainCDManager._m.Stop();

            return true;
        }

        public bool ActionList_ShowStartRecordOSD(bool isSnapShort, Channel channel, string filename)
        {
            // Shows the record or snapshot indicator with the file name as its title; the channel
            // argument is not shown.
            RecordInidicatorViewModel data = new RecordInidicatorViewModel
            {
                ProgrammName = filename,
                IsSnapshot = isSnapShort
            };

            PopupWindowManager.manager.popupRecordInd.Show(null, data);

            return true;
        }

        /// <summary>
        /// Returns true only for a non-default licence type that is activated and not Limited.
        /// Otherwise it asks whether to upgrade, opens the upgrade page on Yes, and returns false
        /// whatever the answer.
        /// </summary>
        public bool ActionList_CheckAndShowLimitMessage()
        {
            if (GlobalResources.m_AboutEngine.m_LicenceType != default(ELicenceType) &&
                GlobalResources.m_AboutEngine.m_bProgTvActived &&
                GlobalResources.m_AboutEngine.m_RegistrationState != ProgDvbEngine.ERegistrationState.Limited)
            {
                return true;
            }
            string s = Loc.GetString("ThisFunctionNotSupportedInThisVersion")+
                 Loc.GetString("DoYouWantInstallProgDVBProfessional");
            // The product name in the composed message is replaced with another before display.
            s = s.Replace("ProgDVB", "ProgTV");
            bool openLink = false;
            // With WinForms forms open, a WinForms message box is parented to the topmost one;
            // otherwise the WPF message box is used.
            if (System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                openLink= System.Windows.Forms.MessageBox.Show(ActionList_GetDialogParent(),
                    s,
                                                Loc.GetString("MessageBoxCaption_Information"),
                                                System.Windows.Forms.MessageBoxButtons.YesNo,
                                                System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;

            }
            else
            {
                openLink = UserControls.MessageBox.Show(s,ProgDvbNet.Loc.GetWpfString("Msg_Confirmation"),
                                                        ProgDvbNet.Loc.GetWpfString("Msg_Yes"),
                                                        ProgDvbNet.Loc.GetWpfString("Msg_No"),
                                                        MessageBoxType.Confirmation) == true;
            }
            if (openLink)
            {
                // Process.Start opens the page in the default handler; any failure to launch is
                // ignored.
                try
                {
                    Process.Start("https://www.tvsoftware.example/upgrade.html");
                }
                catch
                {
                }
            }
            return false;
        }

        public bool ActionList_ShowOptionsDialog(string s)
        {
            MediaCenter.ShowOptionsDialog(s);
            return true;
        }

        public bool ActionList_ClipDownloadDialog()
        {
            DownloadingProgressForm.MyShowDialog(ProgDvbNet.UIApi._m.ActionList_GetDialogParent(), null, true);
            return true;
        }

        #endregion

        #region Commands

        public ICommand ShowLocalMenuCommand
        {
            get { return _showLocalMenuCommand; }
        }

        public ICommand HideLocalMenuCommand
        {
            get { return _hideLocalMenuCommand; }
        }

        private void ResizeMainVideoPanel()
        {
            VideoPanelControl videoPanel = MainVideoPanel;
            if (videoPanel == null)
            {
                return;
            }
            if (videoPanel.Parent == null)
            {
                return;
            }
            var parentControl = videoPanel.Parent as ContentControl;
            if (parentControl == null)
            {
                return;
            }
        }

        /// <summary>
        /// Backs both local-menu commands; their can-execute predicates choose which one is
        /// enabled.
        /// </summary>
        public void ToggleLocalMenuVisibility()
        {
            if (IsLocalMenuVisible)
            {
                HideLocalMenu();
            }
            else
            {
                ShowLocalMenu();
            }
        }

        /// <summary>
        /// Shows content in the active side panel. Non-null content closes all popups first. The
        /// previous content is saved only when storeOldValue is set and something was shown.
        /// Example: with the menu shown, ShowChannels saves the menu and shows the list.
        /// </summary>
        private void SetPanelContent(object content, bool storeOldValue)
        {
            if (content != null)
            {
                PopupWindowManager.manager.CloseAllWindows(false, null);
            }
            if (CMyOptions._m.UI.m_bRightMenu)
            {
                if ((_currentRightPanel != null) && (storeOldValue))
                {
                    _oldRightPanelContent = _currentRightPanel;
                }
                CurrentRightPanel = content;
            }
            else
            {
                if ((_currentLeftPanel != null) && (storeOldValue))
                {
                    _oldLeftPanelContent = _currentLeftPanel;
                }
                CurrentLeftPanel = content;
            }
        }

        /// <summary>
        /// One level of undo only: the saved value is cleared after use, so a second restore sets
        /// the panel to null.
        /// </summary>
        private void RestorePanelContent()
        {
            if (CMyOptions._m.UI.m_bRightMenu)
            {
                CurrentRightPanel = _oldRightPanelContent;
                _oldRightPanelContent = null;
            }
            else
            {
                CurrentLeftPanel = _oldLeftPanelContent;
                _oldLeftPanelContent = null;
            }
        }

        #endregion

        #region Context Menu

        /// <summary>
        /// Builds the local menu tree. Hotkeys number the entries within each level, and the
        /// prebuilt dynamic items from LoadMenu are inserted by reference, so they must exist
        /// before this runs.
        /// </summary>
        private MenuItemModel CreateMenu()
        {
            var Menu = new MenuItemModel()
            {
                ChildItems = new ObservableCollection<MenuItemModel>
                        {
                            new MenuItemModel
                                {
                                    Header = Loc.GetWpfString("TvLocal.View"),
                                    Hotkey = 1,
                                    ChildItems = new ObservableCollection<MenuItemModel>
                                        {
                                            new MenuItemModel
                                                {
                                                    Header = Loc.GetWpfString("TvLocal.View.Channel List"),
                                                    Hotkey = 1,
                                                    Action = () => { ToggleChannelsVisibility(IsChannelsVisible); }
                                                },
                                            new MenuItemModel
                                                {
                                                    Header = Loc.GetWpfString("TvLocal.View.Info"),
                                                    Hotkey = 2,
                                                    CloseMenu = true,
                                                    Action = () =>
                                                    {
                                                        // The info command runs with ShowAfterSizeChanged
                                                        // off, while the timeshift entry turns it on before
                                                        // showing.
                                                        PopupWindowManager.manager.ShowAfterSizeChanged = false;
                                                        CActionList._m.ExecCmdLine("ChannelInfo");
                                                    }
                                                },
                                            new MenuItemModel
                                                {
                                                    Header = Loc.GetWpfString("TvLocal.View.Equalizer"),
                                                    Hotkey = 3,
                                                    CloseMenu = true,
                                                    Action = () =>
                                                    {
                                                        // Acts as a toggle: a visible equalizer hides;
                                                        // otherwise every other popup closes and the
                                                        // equalizer opens.
                                                        if (PopupWindowManager.manager.popupEqualizer.IsVisible())
                                                        {
                                                            PopupWindowManager.manager.popupEqualizer.Hide();
                                                        }
                                                        else
                                                        {
                                                            PopupWindowManager.manager.CloseAllWindows(false,PopupWindowManager.manager.popupEqualizer);
                                                            PopupWindowManager.manager.popupEqualizer.Show(null);
                                                        }
                                                    }
                                                },
                                            new MenuItemModel
                                                {
                                                    Header = Loc.GetWpfString("TvLocal.View.Timeshift"),
                                                    Hotkey = 4,
                                                    CloseMenu = true,
                                                    Action = () =>
                                                    {
                                                        PopupWindowManager.manager.ShowAfterSizeChanged = true;
                                                        PopupWindowManager.
                                                                manager.
                                                                Actions_ShowTimeShift(null);
                                                    }
                                                }
                                        }
                                },
                            new MenuItemModel
                                {
                                    Header = Loc.GetWpfString("TvLocal.Service"),
                                    Hotkey = 2,
                                    ChildItems = new ObservableCollection<MenuItemModel>
                                        {
                                            new MenuItemModel
                                                {
                                                    Header = Loc.GetWpfString("TvLocal.Service.Record"),
                                                    Hotkey = 1,
                                                    Action = () => CActionList._m.ExecCmdLine("Record")
                                                },
                                            new MenuItemModel
                                                {
                                                    Header = Loc.GetWpfString("TvLocal.Service.Take snapshot"),
                                                    Hotkey = 2,
                                                    Action = () => CActionList._m.ExecCmdLine("ScreenShot")
                                                },
                                            _SyncRecordMenuItemModel,
                                        }
                                },
                            new MenuItemModel
                                {
                                    Header = Loc.GetWpfString("TvLocal.Guide"),
                                    Hotkey = 3,
                                    Action = () =>
                                                       {
                                                    ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.EPG);
                                                       }
                                },
                            new MenuItemModel
                                {
                                    Header = Loc.GetWpfString("TvLocal.Teletext"),
                                    Hotkey = 5,
                                    Action = () =>
                                               {
                                                    ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.Teletext);
                                               }
                                },
                            new MenuItemModel
                                {
                                    Header = Loc.GetWpfString("TvLocal.Parameters"),
                                    Hotkey = 6,
                                    ChildItems = new ObservableCollection<MenuItemModel>
                                        {
                                            new MenuItemModel
                                                {
                                                    Header = Loc.GetWpfString("TvLocal.Video"),
                                                    Hotkey = 1,
                                                    ChildItems = new ObservableCollection<MenuItemModel>
                                                                     {
                                                                         _videoRatioMenuItemModel,
                                                                         _videoLetterBoxMenuItemModel,
                                                                         new MenuItemModel
                                                                             {
                                                                                 Header = Loc.GetWpfString("TvLocal.Video.Zoom"),
                                                                                 Hotkey = 3,
                                                                                 Action = () => PopupWindowManager.manager.popupZoom.Show(null)
                                                                             },
                                                                         _ch3DMenuItemModel
                                                                     }
                                                },
                                            _audioMenuItemModel,
                                            _subtitlesMenuItemModel,
                                            _SleepTimerMenuItemModel
                                        }
                                },
                            _PipMenuItemModel,
                            new MenuItemModel
                                {
                                    Header = Loc.GetWpfString("CommonLocal.MainMenu"),
                                    Hotkey = 9,
                                    Action = ()=> ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.MainMenu)
                                },
                            new MenuItemModel
                                {
                                    Header = Loc.GetWpfString("CommonLocal.Quit"),
                                    Hotkey = 0,
                                    Action = () => CActionList._m.ExecCmdLine("Exit")
                                }
                        }
            };
            return Menu;
        }

        #endregion

        #region Local Menu

        public LocalMenuViewModel LocalMenu
        {
            get { return _localMenuViewModel; }
        }

        #region Local Menu Items

        private SyncRecordMenuItemModel _SyncRecordMenuItemModel;
        private LocalMenuViewModel _localMenuViewModel;
        private AudioMenuItemModel _audioMenuItemModel;
        private SubtitlesMenuItemModel _subtitlesMenuItemModel;
        private Ch3DMenuItemModel _ch3DMenuItemModel;
        private VideoRatioMenuItemModel _videoRatioMenuItemModel;
        private VideoLetterBoxMenuItemModel _videoLetterBoxMenuItemModel;
        private PipMenuItemModel _PipMenuItemModel;
        private SleepTimerMenuItemModel _SleepTimerMenuItemModel;

        #endregion

        /// <summary>
        /// Refreshes the dynamic items from the current channel and then re-initialises the local
        /// menu view model.
        /// </summary>
        internal void InitLocalMenu()
        {
            RefreshMenuItems();
            _localMenuViewModel.Init();
            LocalMenu.Init();
        }

        private void RefreshMenuItems()
        {
            // Null when nothing plays; it is passed to each item's refresh as is.
            Channel ch = ProgDvbEngine.Engine.GetCurrentChannel();
            _SyncRecordMenuItemModel.RefreshItems();
            _audioMenuItemModel.RefreshItems(ch);
            _subtitlesMenuItemModel.RefreshItems(ch);
            _ch3DMenuItemModel.RefreshItems(ch);
            _videoRatioMenuItemModel.RefreshItems(ch);
            _videoLetterBoxMenuItemModel.RefreshItems(ch);
            _PipMenuItemModel.RefreshItems(ch);
            _SleepTimerMenuItemModel.RefreshItems(ch);
        }

        private void ToggleChannelsVisibility(bool isVisibleNow)
        {
            if (isVisibleNow)
            {
                HideChannels();
            }
            else
            {
                ShowChannels();
            }
        }

        /// <summary>
        /// The menu's preview is only forwarded while the menu is visible; Channels_PropertyChanged
        /// does the matching check for the channel list.
        /// </summary>
        private void LocalMenuViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PreviewContent")
            {
                if (IsLocalMenuVisible)
                {
                    CurrentPreviewContent = LocalMenu.PreviewContent;
                }
            }
        }

        /// <summary>
        /// Creates every dynamic menu item before CreateMenu inserts them, then wraps the menu tree
        /// in the local menu view model and listens for its preview changes.
        /// </summary>
        private void LoadMenu()
        {
            _SyncRecordMenuItemModel = new SyncRecordMenuItemModel();
            _ch3DMenuItemModel = new Ch3DMenuItemModel();
            _audioMenuItemModel = new AudioMenuItemModel();
            _subtitlesMenuItemModel = new SubtitlesMenuItemModel();
            _videoRatioMenuItemModel = new VideoRatioMenuItemModel();
            _videoLetterBoxMenuItemModel = new VideoLetterBoxMenuItemModel();
            _PipMenuItemModel = new PipMenuItemModel();
            _SleepTimerMenuItemModel = new SleepTimerMenuItemModel();

            MenuItemModel contextMenu = CreateMenu();
            _localMenuViewModel = new LocalMenuViewModel(contextMenu, Loc.GetWpfString("TvLocal.Live TV"),this);
            _localMenuViewModel.PropertyChanged += LocalMenuViewModel_PropertyChanged;
        }

        #endregion
        #endregion
    }
}
