/*
 * Keeps one shared manager that decides which full-screen form fills the main window's content
 * control, and tracks the form that receives menu and channel-list toggles. Init must run first:
 * it shows the splash form and creates the video viewer that the TV-related calls use.
 * SwitchToScreenForm is the one path for changing forms. It records each target in a history list
 * that BackToPreviuos walks back through, and it updates the shared screen and content-mode state.
 * When more than one playback graph is open, the switch is postponed until a close request has
 * been queued on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveMex.UserControls;
using ZenveMex.Views;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using ZenveMex.ViewModels;
using ProgDvbNet;
using ProgDvbEngine;
using ZenveMex.Common;

namespace ZenveMex
{
    /// <summary>
    /// Все формы и экранные меню в зоне видимости
    /// </summary>
    class ScreenFormsManager
    {
        /// <summary>
        /// Single shared instance; the deferred switch in SwitchToScreenForm goes back through it.
        /// </summary>
        public static ScreenFormsManager _m = new ScreenFormsManager();

        public VideoViewer _videoViewer;
        public TeletextView _Teletext;
        public SchedulerScreenForm _Scheduler;
        public EpgScreenForm _Epg;
        public MainMenu _MainMenu;

        public DynamicContentMode DynamicContentMode
        {
            get { return StateManager.DynamicContentMode; }
        }


        MosaicView _MosaicView;

        FullScreenLoadingForm _splash;

        MouseVisibilityManager _MouseVisibilityManager;
        /// <summary>
        /// The form that ToggleLocalMenu and ToggleChannelList forward to; it is null until Init
        /// runs.
        /// </summary>
        IBaseScreenForm _CurrentForm;



        ContentControl _mainWindow;
        /// <summary>
        /// Set to the requested action at the end of every switch that is not deferred, including
        /// actions that have no matching case.
        /// </summary>
        public EMainMenuActionsID m_ComplitedMode =
            EMainMenuActionsID.NONE;

        public void Init(ContentControl c, MainMenu m)
        {
            _mainWindow = c;
            _MainMenu = m;
            _splash = new FullScreenLoadingForm();
            
            _videoViewer = new VideoViewer();
            _CurrentForm = _splash;
            _mainWindow.Content = _splash;

            _MouseVisibilityManager = new MouseVisibilityManager();
        }

        /// <summary>
        /// Every completed switch appends its action here, so the last entry is the form being
        /// shown.
        /// </summary>
        private List<EMainMenuActionsID> _History = new List<EMainMenuActionsID>();

        /// <summary>
        /// With fewer than two entries there is nothing to go back to, so the main menu is shown.
        /// Example: [Main, TV, EPG] drops EPG, switches to TV (which appends TV again), then drops
        /// that extra TV, leaving [Main, TV].
        /// </summary>
        public void BackToPreviuos()
        {
            if (_History.Count < 2)
            {
                this.SwitchToScreenForm(EMainMenuActionsID.MainMenu);
                return;
            }

            // Remove current
            _History.RemoveAt(_History.Count - 1);

            SwitchToScreenForm(_History[_History.Count - 1]);

            // Remove (current) - we want to switch to
            _History.RemoveAt(_History.Count - 1);
        }
        /// <summary>
        /// When several graphs play, the CloseCurrent PiP request is queued first and the switch is
        /// queued again behind it, so the form changes only after that request has run; nothing
        /// else in this call runs in that case.
        /// </summary>
        public void SwitchToScreenForm(EMainMenuActionsID action)
        {
            if (VideoWindowList.Instance().PlaybackGraphs.Count > 1)
            {
                Action a0 = () =>
                    {
                        // First close all playback after what switch
                        ProgDvbNet.UIApi._m.ActionList_PipRealization(ProgDvbCommon.MultiChannel.EPipToggleMode.CloseCurrent);

                        Action a1 = () =>
                        {
                            _m.SwitchToScreenForm(action);
                        };
                        Application.Current.Dispatcher.BeginInvoke(a1);
                    };

                Application.Current.Dispatcher.BeginInvoke(a0);

                return;
            }

            // History, LastScreen and the completed mode are updated even for actions the switch
            // below does not handle, and those actions leave the content unchanged.
            ZenveMex.Common.StateManager.LastScreen = action;
            _History.Add(action);
            ProgDvbCommon.UILog.Log("ToScreenForm:" + action.ToString());
            switch (action)
            {
                case EMainMenuActionsID.MainMenu:
                    _mainWindow.Content = _MainMenu;
                    _CurrentForm = _MainMenu;
                    StateManager.DynamicContentMode = DynamicContentMode.Menu;
                    break;

                case EMainMenuActionsID.TV:
                    _mainWindow.Content = _videoViewer;
                    _CurrentForm = _videoViewer;
                    StateManager.DynamicContentMode = DynamicContentMode.None;

                    
                    break;
                // The Scheduler, Teletext and EPG forms are built on first use and reused
                // afterwards, so they keep their state between visits.
                case EMainMenuActionsID.Scheduler:
                    if (_Scheduler == null)
                    {
                        _Scheduler = new SchedulerScreenForm();
                    }
                    _mainWindow.Content = _Scheduler;
                    _CurrentForm = _Scheduler;
                    StateManager.DynamicContentMode = DynamicContentMode.Scheduler;
                    break;
                case EMainMenuActionsID.Teletext:
                    if (_Teletext == null)
                    {
                        _Teletext = new TeletextView();
                    }
                    _mainWindow.Content = _Teletext;
                    _CurrentForm = _Teletext;
                    StateManager.DynamicContentMode = DynamicContentMode.Teletext;
                    break;
                case EMainMenuActionsID.EPG:
                    if (_Epg == null)
                    {
                        _Epg = new EpgScreenForm();
                    }
                    _mainWindow.Content = _Epg;
                    _CurrentForm = _Epg;
                    StateManager.DynamicContentMode = DynamicContentMode.Epg;
                    break;
                // The mosaic is rebuilt on every switch, so no earlier mosaic instance is reused.
                case EMainMenuActionsID.Mosaic:
                    _MosaicView = new MosaicView();
                    _mainWindow.Content = _MosaicView;
                    _CurrentForm = _MosaicView;
                    StateManager.DynamicContentMode = DynamicContentMode.Mosaic;
                    break;
                default:
                    break;
            }
            m_ComplitedMode = action;
        }

        /// <summary>
        /// Relies on Init having created _videoViewer.
        /// </summary>
        public bool IsTvAndNotMenu()
        {
            return StateManager.LastScreen == EMainMenuActionsID.TV && !_videoViewer.IsAnyMenuVisible();
        }

        private void CloseOtherForms(IBaseScreenForm n)
        {
        }

        public void ShowGlobalNumberMode(ProgDvbNet.COSDManager.EKeys Key)
        {
            // If the switch is postponed because several graphs play, the number entry still goes
            // to the video viewer right away.
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
            {
                this.SwitchToScreenForm(EMainMenuActionsID.TV);
            }
            _videoViewer.ShowGlobalNumberMode(Key);
        }

        public void ToggleLocalMenu()
        {
            if (_CurrentForm != null)
            {
                _CurrentForm.ToggleLocalMenu();
            }
        }

        public void ToggleChannelList()
        {
            // When the current form does not handle the channel list (it returns false), TV is
            // shown and the viewer's list is toggled instead; a null current form does nothing.
            if (_CurrentForm != null && !_CurrentForm.ToggleChannelList())
            {
                SwitchToScreenForm(EMainMenuActionsID.TV);
                _videoViewer.ToggleChannelList();
            }
        }


    }
}
