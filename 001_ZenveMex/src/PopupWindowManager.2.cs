/*
 * Coordinates the OSD popup windows behind IOSDManager, mostly through the static singleton
 * `manager`. Init copies the ten popup helper fields into `windows` once and reads the OSD enable
 * flag and display interval from the ini file. The size setters push new video and application
 * window sizes to every helper, and a video size change can also run one deferred show action.
 * Most action handlers require the TV screen, hide the other popups through CloseAllWindows and
 * then show or toggle one popup. Remote-control keys, timer ticks and dialog checks walk `windows`
 * in Init order, so that order decides which popup is asked first.
 */
using CommonWin32.ProgDvbExtAPI;
using ProgDvbNet;
using ProgDvbNet.Actions;
using ZenveMex.Common;
using System;
using ProgDvbEngine;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using ZenveMex.ViewModels;
using ZenveMex.Misc;
using RemoteControl = ZenveMex.Misc.RemoteControl;
using ZenveMex.Views.Popups;
using ZenveMex.Popup;

namespace ZenveMex
{
    public class PopupWindowManager : IOSDManager
    {
        /// <summary>
        /// Set by Init. MenuOrChannels dereferences it, so the show actions need Init to have run.
        /// </summary>
        private VideoViewerViewModel _videoViewerViewModel;

        public PopupWindowHelper<PopupChannelCaptionWindow> popupCaption;
        public PopupWindowHelper<FilePlaybackInfoWindow> popupFilePlaybackInfo;

        public PopupWindowHelper<PopupRecordIndicatorWindow> popupRecordInd;
        public PopupWindowHelper<PopupFlashingRecordIndicatorWindow> popupFlashRecordInd;
        public PopupWindowHelper<PopupVolumeWindow> popupVolume;
        public PopupWindowHelper<EqualizerWindow> popupEqualizer;
        public PopupWindowHelper<PopupZoomWindow> popupZoom;
        public PopupWindowHelper<PopupTimeshiftWindow> popupTimeshift;
        public PopupWindowHelper<PopupReminderWindow> popupReminder;
        public PopupWindowHelper<PopupExitConfirmationWindow> popupExitConfirmation;

        /// <summary>
        /// Works with ShowAfterSizeChanged as a one-shot deferral. While the flag is set,
        /// Actions_Info stores a show action here, and the next actual VideoSize change clears the
        /// flag and runs the action.
        /// </summary>
        public Action ShowAfterSizeChangedAction;

        public bool ShowAfterSizeChanged { get; set; }

        /// <summary>
        /// Filled by Init in a fixed order: caption, file info, record indicator, flashing
        /// indicator, volume, zoom, timeshift, equalizer, reminder, exit confirmation. That order
        /// is the priority used by SendRcKey, GetDialogForm and IsNeedThisKeyHelper.
        /// </summary>
        public List<PopupWindowHelperBase> windows = new List<PopupWindowHelperBase>();
        public static PopupWindowManager manager = new PopupWindowManager();
        private bool m_bEnabled = false;
        private TimeSpan m_VisibleInterval;
        private UserControls.VideoPanelControl _CurrentVideoControl;
        /// <summary>
        /// The -1 cast marks that no global-number key has been recorded yet.
        /// </summary>
        public COSDManager.EKeys LastShowGlobalNumberModeKey = (COSDManager.EKeys)(-1);
        public DateTime LastShowGlobalNumberModeKeyTime = DateTime.MinValue;

        private Size _videoSize;
        private Size _applicationWindowSize;

        /// <summary>
        /// Equal values return early, so helpers are updated and the deferred action runs only on a
        /// real change.
        /// </summary>
        public Size VideoSize
        {
            get { return _videoSize; }
            set
            {
                if (_videoSize == value)
                    return;
                _videoSize = value;
                VideoSizeChanged();
            }
        }

        public bool IsPipMode { get; set; }

        public UserControls.VideoPanelControl CurrentVideoControl
        {
            get { return _CurrentVideoControl; }
            set { _CurrentVideoControl = value; }
        }

        public Size ApplicationWindowSize
        {
            get { return _applicationWindowSize; }
            set
            {
                if (_applicationWindowSize == value)
                    return;
                _applicationWindowSize = value;
                ApplicationWindowSizeChanged();
            }
        }

        /// <summary>
        /// Before Init fills `windows`, the list is empty and nothing is forwarded.
        /// </summary>
        private void ApplicationWindowSizeChanged()
        {
            windows.ForEach(w => w.ApplicationWindowSize = _applicationWindowSize);
        }

        private void VideoSizeChanged()
        {
            windows.ForEach(w => w.VideoSize = _videoSize);
            // Helpers get the new size before the deferred action runs, so the popup it shows
            // already uses that size. The flag is cleared before the call, so the action runs once
            // per arming.
            if (ShowAfterSizeChanged && ShowAfterSizeChangedAction != null)
            {
                ShowAfterSizeChanged = false;
                ShowAfterSizeChangedAction();
            }
        }

        /// <summary>
        /// The helper fields must be assigned before the first call, because their current values
        /// are copied into `windows` only while it is empty. Later calls keep the list and only
        /// reload the options.
        /// </summary>
        public void Init(VideoViewerViewModel vvvm)
        {
            _videoViewerViewModel = vvvm;
            if (windows.Count == 0)
            {
                windows.Add(popupCaption);
                windows.Add(popupFilePlaybackInfo);
                windows.Add(popupRecordInd);
                windows.Add(popupFlashRecordInd);
                windows.Add(popupVolume);
                windows.Add(popupZoom);
                windows.Add(popupTimeshift);
                windows.Add(popupEqualizer);
                windows.Add(popupReminder);
                windows.Add(popupExitConfirmation);
            }
            m_bEnabled = CMyOptions.ProgDVB_Ini.ReadBool("OSD", "Enabled", true);
            m_VisibleInterval = TimeSpan.FromSeconds(CMyOptions.ProgDVB_Ini.ReadInt("OSD", "VisibleInterval", 5));
            // Stored values outside 0 to 100 seconds, such as 250 or -3, fall back to 5 seconds.
            // Both 0 and 100 are kept.
            if (m_VisibleInterval.TotalSeconds < 0 || m_VisibleInterval.TotalSeconds > 100)
                m_VisibleInterval = TimeSpan.FromSeconds(5);
        }

        /// <summary>
        /// Reads the current OSD settings, changes only the subtitle flag and applies them through
        /// SetOptions, which also writes the enable flag and interval to the ini. If Get returns
        /// null, nothing changes.
        /// </summary>
        public void SetSubtitle(bool v)
        {
            OSDSettings a = OSDSettings.Get();
            if (a != null)
            {
                a.m_bSubtitleEnabled = v;
                manager.SetOptions(a);
            }
        }
        /// <summary>
        /// Unlike Init, no range check is applied here. The interval is written as whole seconds,
        /// truncated, so 7.9 seconds is stored as 7.
        /// </summary>
        public void SetOptions(OSDSettings s)
        {
            m_bEnabled = s.m_bEnabled;
            m_VisibleInterval = s.m_ShowTime;

            OSDSettings.SetSettings(s);

            CMyOptions.ProgDVB_Ini.WriteBool("OSD", "Enabled", m_bEnabled);
            CMyOptions.ProgDVB_Ini.WriteInt("OSD", "VisibleInterval", (int)m_VisibleInterval.TotalSeconds);
        }

        public bool IsEnabled()
        {
            return m_bEnabled;
        }
        /// <summary>
        /// Returns the UI auto-hide panel time, not m_VisibleInterval. OnTimer passes this value to
        /// every helper.
        /// </summary>
        public TimeSpan GetVisibleInterval()
        {
            return CMyOptions._m.UI.m_AutoHidePanelsTime;
        }

        /// <summary>
        /// Hides every visible popup except `exclude`. The flashing record indicator is hidden only
        /// when closeRecordIndication is true, and every call in this file passes false.
        /// </summary>
        public void CloseAllWindows(bool closeRecordIndication, PopupWindowHelperBase exclude)
        {
            foreach (var w in windows
                .Where(w => w.IsVisible() &&
                          w != exclude &&
                         (w != popupFlashRecordInd || closeRecordIndication)))
                w.Hide();
        }

        /// <summary>
        /// Hides each visible popup whose ID equals `id`, including more than one if IDs repeat.
        /// </summary>
        public void OnHideWindowProc(long id)
        {
            foreach (PopupWindowHelperBase w in windows)
            {
                if (w.IsVisible() && (w.GetPopupWindowID() == id))
                    w.Hide();
            }
        }

        private enum EPopupOpenedWindows { None, TimeShift, Equalizer }
        private EPopupOpenedWindows _savePopupWindow = EPopupOpenedWindows.None;
        /// <summary>
        /// Equalizer is checked last, so when both popups are visible, Equalizer is the one saved.
        /// </summary>
        public void SavePopupWindow()
        {
            _savePopupWindow = EPopupOpenedWindows.None;
            if (popupTimeshift.IsVisible())
                _savePopupWindow = EPopupOpenedWindows.TimeShift;
            if (popupEqualizer.IsVisible())
                _savePopupWindow = EPopupOpenedWindows.Equalizer;
        }
        /// <summary>
        /// Shows the saved popup with a null action, and does nothing for None. The saved value is
        /// not reset, so calling again shows the same popup again.
        /// </summary>
        public void RestorePopupWindow()
        {
            switch (_savePopupWindow)
            {
                case EPopupOpenedWindows.TimeShift:
                    popupTimeshift.Show(null);
                    break;
                case EPopupOpenedWindows.Equalizer:
                    popupEqualizer.Show(null);
                    break;
            }
        }

        /// <summary>
        /// A modal handler that accepts the key ends handling first. Otherwise visible popups are
        /// tried in `windows` order. CANCEL hides the first visible popup other than the flashing
        /// record indicator without offering it the key, and any other key goes to each popup's
        /// SendRcKey until one accepts it. Unhandled keys fall through to RemoteControl.
        /// </summary>
        public bool SendRcKey(COSDManager.EKeys key)
        {
            if (RemoteControl.OnModalRcEvent != null && RemoteControl.OnModalRcEvent(key))
                return true;

            foreach (var w in windows)
            {
                if (w.IsVisible())
                {
                    if (key == COSDManager.EKeys.CANCEL && w != popupFlashRecordInd)
                    {
                        w.Hide();
                        return true;
                    }
                    if (w.SendRcKey(key))
                        return true;
                }
            }

            return RemoteControl.TryHandleCommandByElement(key);
        }

        /// <summary>
        /// Subtitles are allowed only when no dialog popup is reported and the caption, timeshift
        /// and file playback info popups are all hidden.
        /// </summary>
        public bool IsPossibleForSubtitles()
        {
            if (manager.GetDialogForm() != null)
                return false;

            if (manager.popupCaption.IsVisible())
                return false;

            if (manager.popupTimeshift.IsVisible())
                return false;
            if (manager.popupFilePlaybackInfo.IsVisible()) // for file playback
                return false;

            return true;
        }

        /// <summary>
        /// With OSD disabled, no dialog is reported even if one is visible. Otherwise it returns
        /// the first visible popup that calls itself a dialog, in `windows` order.
        /// </summary>
        public PopupWindowHelperBase GetDialogForm()
        {
            if (!m_bEnabled)
                return null;

            return (from w in windows where w.IsVisible() select w).
                FirstOrDefault(t => t.IsDialogWnd());
        }

        /// <summary>
        /// Hides the other visible radio-mode popups and leaves the popup with this `id` open.
        /// </summary>
        public void HideAllRadioWindowsExcludeThis(int id)
        {
            foreach (PopupWindowHelperBase w in windows)
            {
                if (w.IsVisible() && w.GetPopupWindowID() != id && w.IsRadioMode())
                    w.Hide();
            }
        }

        public void OnDragWindow()
        {
            foreach (var w in windows)
                w.DragWindow();
        }

        public void OnTimer()
        {
            // One timestamp per tick, so every helper compares against the same moment.
            DateTime now = DateTime.Now;
            foreach (PopupWindowHelperBase w in windows)
                w.OnTimer(now, GetVisibleInterval());
        }

        private void MenuOrChannels()
        {
            _videoViewerViewModel.HideChannels();
        }

        /// <summary>
        /// The -1 key and the None type are placeholders for the half of the query that does not
        /// apply.
        /// </summary>
        public bool Actions_IsDialogPressent(COSDManager.EDialogType type)
        {
            return IsNeedThisKeyHelper(type, (COSDManager.EKeys)(-1));
        }
        public bool Actions_IsNeedThisKey(COSDManager.EKeys key)
        {
            return IsNeedThisKeyHelper(COSDManager.EDialogType.None, key);
        }
        /// <summary>
        /// Returns true whenever a modal handler is registered, any WinForms form is open, or the
        /// TV screen is not free of menus. Otherwise the first visible popup other than the
        /// caption, file info and record indicators decides. For the Volume or Zoom type, the
        /// answer is true unless that popup is the volume or zoom one. For example, only the volume
        /// popup visible with type Volume gives false. Any other type gives true.
        /// </summary>
        private bool IsNeedThisKeyHelper(COSDManager.EDialogType type, COSDManager.EKeys key)
        {
            if (RemoteControl.OnModalRcEvent != null)
                return true;

            if (System.Windows.Forms.Application.OpenForms.Count > 0)
                return true;

            if (!ScreenFormsManager._m.IsTvAndNotMenu())
                return true;

            foreach (var w in windows)
            {
                if (
                    w != popupRecordInd &&
                    w != popupFlashRecordInd &&
                    w != popupCaption &&
                    w != popupFilePlaybackInfo &&
                    w.IsVisible()
                    )
                {
                    switch (type)
                    {
                        case COSDManager.EDialogType.Volume:
                            return (w != popupVolume);
                        case COSDManager.EDialogType.Zoom:
                            return (w != popupZoom);
                        default:
                            return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Unlike the timeshift and zoom actions, this one does not call MenuOrChannels, so the
        /// channel list stays as it is.
        /// </summary>
        public bool Actions_ShowVolume(CAction act)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
                return false;

            manager.CloseAllWindows(false, popupVolume);
            return popupVolume.Show(act);
        }
        public bool Actions_ShowTimeShift(CAction act)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
                return false;

            MenuOrChannels();
            manager.CloseAllWindows(false, popupTimeshift);
            return popupTimeshift.Show(act);
        }
        public bool Actions_ShowChanneList(CAction act)
        {
            ScreenFormsManager._m.ToggleChannelList();
            return true;
        }
        public bool Actions_ShowMainDialog(CAction act)
        {
            ScreenFormsManager._m.ToggleLocalMenu();
            return true;
        }
        public bool Actions_ShowZoom(CAction act)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
                return false;

            MenuOrChannels();
            manager.CloseAllWindows(false, popupZoom);
            return popupZoom.Show(act);
        }
        /// <summary>
        /// Toggles the zoom popup, closing the others and the channel list only when showing it.
        /// </summary>
        public void Actions_Zoom(CAction act)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
                return;

            if (popupZoom.IsVisible())
            {
                popupZoom.Hide();
            }
            else
            {
                MenuOrChannels();
                manager.CloseAllWindows(false, popupZoom);
                popupZoom.Show(act);
            }
        }
        public bool Actions_Teletext(CAction act)
        {
            // Toggles between teletext and TV: pressed on Teletext it returns to TV, pressed
            // elsewhere it opens Teletext.
            var screenID = StateManager.LastScreen == EMainMenuActionsID.Teletext ? EMainMenuActionsID.TV : EMainMenuActionsID.Teletext;
            ScreenFormsManager._m.SwitchToScreenForm(screenID);
            return true;
        }
        public void Actions_RefreshSmallMenuIfOpened(CAction act)
        {
        }
        public void Actions_EnableSubtitles(bool en)
        {
            SetSubtitle(en);
        }
        public bool Actions_SendRcKey(COSDManager.EKeys key)
        {
            return SendRcKey(key);
        }
        public void Actions_Cancel()
        {
            PopupWindowHelperBase d = GetDialogForm();
            if (d != null)
                d.Hide();
            else
                ScreenFormsManager._m.BackToPreviuos();
        }

        /// <summary>
        /// File playback shows the file info popup, otherwise the channel caption. If the popup is
        /// visible, it is hidden and true is returned.
        /// </summary>
        public bool Actions_Info(CAction act, bool isRecordMode)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
                return false;

            PopupWindowHelperBase popup = HybridTimeShift._m.IsFile2 ? (PopupWindowHelperBase)popupFilePlaybackInfo : popupCaption;

            if (!popup.IsVisible())
            {
                // усе закротим
                manager.CloseAllWindows(false, popup);
                // покажем Инфо
                if (ShowAfterSizeChanged)
                {
                    // While a size change is pending, the show call with the captured `act` is
                    // deferred to VideoSizeChanged and false is returned for now.
                    ShowAfterSizeChangedAction = () => popup.Show(act);
                    return false;
                }
                else
                {
                    MenuOrChannels();
                    return popup.Show(act);
                }
            }
            else
            {
                popup.Hide();
                return true;
            }
        }
        public void Actions_Epg(CAction act, bool osd)
        {
            // Toggles between EPG and TV in the same way as teletext.
            var screenID = StateManager.LastScreen == EMainMenuActionsID.EPG ? EMainMenuActionsID.TV : EMainMenuActionsID.EPG;
            ScreenFormsManager._m.SwitchToScreenForm(screenID);
        }
        public void Actions_ShowGlobalNumberMode(COSDManager.EKeys Key)
        {
            // The key and its time are recorded before the number mode is opened.
            LastShowGlobalNumberModeKey = Key;
            LastShowGlobalNumberModeKeyTime = DateTime.Now;
            ScreenFormsManager._m.ShowGlobalNumberMode(Key);
        }

        /// <summary>
        /// Switches to TV first if needed, then toggles the equalizer. Always returns true.
        /// </summary>
        public bool Actions_ShowEqualizerPanel(CAction act)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
            {
                ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.TV);
            }
            if (popupEqualizer.IsVisible())
            {
                popupEqualizer.Hide();
            }
            else
            {
                MenuOrChannels();
                this.CloseAllWindows(false, popupEqualizer);
                popupEqualizer.Show(null);
            }
            return true;
        }
        public void Actions_Scheduler(CAction act)
        {
            var screenID = StateManager.LastScreen == EMainMenuActionsID.Scheduler ? EMainMenuActionsID.TV : EMainMenuActionsID.Scheduler;
            ScreenFormsManager._m.SwitchToScreenForm(screenID);
        }
        /// <summary>
        /// With `b` true, the confirmation is shown only on the TV screen with no WinForms form
        /// open, and skipEvent stays false. With `b` false, a visible confirmation is hidden and
        /// skipEvent is set so the caller drops the event.
        /// </summary>
        public void Actions_ExitConfirmation(bool b, CAction act, out bool skipEvent)
        {
            skipEvent = false;
            if (b)
            {
                if (StateManager.LastScreen != EMainMenuActionsID.TV)
                    return;
                if (System.Windows.Forms.Application.OpenForms.Count>0)
                    return;
                MenuOrChannels();
                this.CloseAllWindows(false, manager.popupExitConfirmation);
                manager.popupExitConfirmation.Show(null, null);
            }
            else
            {
                if (manager.popupExitConfirmation.IsVisible())
                {
                    manager.popupExitConfirmation.Hide();
                    skipEvent = true;
                }
            }
        }
    }

    /// <summary>
    /// Delegates to CGraph's own Equals and GetHashCode, so a null `x` or `obj` throws.
    /// </summary>
    class GraphEqualityComparer : IEqualityComparer<CGraph>
    {
        public bool Equals(CGraph x, CGraph y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(CGraph obj)
        {
            return obj.GetHashCode();
        }
    }
}
