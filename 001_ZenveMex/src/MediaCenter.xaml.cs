/*
 * Starts and hosts the main WPF window of the TV application. The window places itself on the
 * display chosen by MultiDisplay and applies a skin before its XAML loads. When loaded, it builds
 * the main menu and screen manager, then uses a one-shot 100 ms timer to wire engine events to the
 * video viewer, check activation and start the engine manager. It also acts as the UI-thread
 * dispatcher for engine callbacks, the WinForms owner for legacy dialogs and the startup progress
 * callback. A hook on its Win32 message loop swallows screen-saver commands, relays WM_USER to the
 * engine and runs command lines sent through WM_SETTEXT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

using ZenveMex.Common;
using ZenveMex.Misc;
using ZenveMex.UserControls;

using System.Runtime.InteropServices;
using ZenveMex.ViewModels;
using ProgDvbNet.Actions;
using ProgDvbNet;
using ProgDvbCommon.MultiChannel;
using ZenveMex.Properties;
using ZenveMex.ModalDialogs;
using ZenveMex.Views;
using MessageBox = ZenveMex.UserControls.MessageBox;

namespace ZenveMex
{
    /// <summary>
    /// Interaction logic for MediaCenter.xaml
    /// </summary>
    public partial class MediaCenter : Window, BaseTypes.ISyncController, System.Windows.Forms.IWin32Window, EPG.Data.EpgDataStorage.ITimeshiftEpgApi, ProgDvbNet.MainCDManager.IStartupProgress
    {
        #region private fields

        /// <summary>
        /// Win32 message IDs checked in WndProc; WM_SETTEXT is treated as a command only when its
        /// text begins with COMMANDLINE_MARKER.
        /// </summary>
        private const int WM_SETTEXT = 0x000C;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_USER = 0x0400;
        /// <summary>
        /// System command codes compared against the masked wParam of WM_SYSCOMMAND so that screen
        /// saver start and monitor power-off can be swallowed.
        /// </summary>
        private const uint SC_SCREENSAVE = 0xF140;
        private const uint SC_MONITORPOWER = 0xF170;
        /// <summary>
        /// Prefix that marks WM_SETTEXT text as a command line; only text longer than the prefix
        /// qualifies, and everything after the prefix is executed.
        /// </summary>
        private const string COMMANDLINE_MARKER = "*cMd*";

        /// <summary>
        /// Timer created in Loaded that delays engine start by 100 ms; InitTimer_Tick stops it,
        /// detaches its handler and sets it to null so it fires once.
        /// </summary>
        private DispatcherTimer _initTimer;
        /// <summary>
        /// Menu control built in Loaded from the first merged application resource dictionary; its
        /// ActionFired event is routed to mainMenu_ActionFired.
        /// </summary>
        private UserControls.MainMenu _mainMenu;

        #endregion

        #region constructor

        /// <summary>
        /// Sets the application name and version info, moves the window one pixel inside the
        /// display rectangle, and applies the skin. All of this happens before InitializeComponent,
        /// so skin resources are in place when the XAML loads. Engine work waits for Loaded and the
        /// init timer.
        /// </summary>
        public MediaCenter()
        {
            Tools.StartupLog.stWriteLine("MainForm");
            ProgDvbNet.Customization._m.ApplicationName = "ProgTV";
            ProgDvbCommon.AppVersion.Init(System.Reflection.Assembly.GetExecutingAssembly());
            System.Drawing.Rectangle pos = ProgDvbNet.bc.MultiDisplay.GetCheckedProgTvDisplay();
            this.Left = pos.Left + 1;
            this.Top = pos.Top + 1;

            Tools.StartupLog.stWriteLine("MainForm.ApplySkin " + ProgDvbNet.bc.Options.AppBasic.ThemeFileName);
            ApplySkin();

            Tools.StartupLog.stWriteLine("MainForm.InitializeComponent");
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MediaCenter_Loaded);
            // The handler is static and changes Application.Current.MainWindow rather than reading
            // this instance.
            WindowModeSwitcher.WindowModeChanged += new EventHandler(WindowModeSwitcher_WindowModeChanged);
        }

        /// <summary>
        /// Chooses the skin from the theme option. An empty name loads Resources/BaseSkin.xaml by
        /// relative URI; any other name goes to App.ApplySkin. Nothing is applied when the current
        /// application is not an App, and any exception is only logged, so startup goes on.
        /// </summary>
        private static void ApplySkin()
        {
            try
            {
                App app = System.Windows.Application.Current as App;
                if (app != null)
                {
                    string skinName = ProgDvbNet.bc.Options.AppBasic.ThemeFileName;
                    if (string.IsNullOrEmpty(skinName))
                    {
                        Uri uri = new Uri("Resources/BaseSkin.xaml", UriKind.Relative);
                        app.ApplySkin(uri);
                    }
                    else
                    {
                        app.ApplySkin(skinName);
                    }
                }
            }
            catch (Exception ex)
            {
                ProgDvbCommon.UILog.Log("ApplySkin Failed:" + ex.Message);
            }
        }

        #endregion

        #region ISyncController interface implementation
        /// <summary>
        /// Lets non-UI code queue a delegate on this window's dispatcher and return at once;
        /// exceptions raised while queueing are swallowed.
        /// </summary>
        public void SyncController_BeginInvoke(Delegate method, object[] args)
        {
            try
            {
                Dispatcher.BeginInvoke(method, args);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Blocks the caller until the delegate has run on the UI thread; exceptions from
        /// Dispatcher.Invoke, including ones the delegate throws, are swallowed.
        /// </summary>
        public void SyncController_Invoke(Delegate method, object[] args)
        {
            try
            {
                Dispatcher.Invoke(method, args);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as SyncController_Invoke but returns the delegate's result, or null when the call
        /// throws.
        /// </summary>
        public object SyncController_Invoke2(Delegate method, object[] args)
        {
            try
            {
                return Dispatcher.Invoke(method, args);
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region EpgDataStorage.ITimeshiftEpgApi implementation
        public void ITimeshiftEpgApi_Clear()
        {
        }

        public void ITimeshiftEpgApi_AddItem(DateTime time, string caption, string text)
        {
        }
        #endregion

        #region MainCDManager.IStartupProgress implementation
        public void IStartupProgress_AfterStep()
        {
        }

        /// <summary>
        /// With a provider, shows that provider's dialog owned by this window; on acceptance it
        /// saves the source tree and opens the download progress dialog with an empty task list.
        /// Without one, it returns early unless options access is allowed, then shows the device
        /// list dialog with the start-error flag and refreshes channel lists on success.
        /// </summary>
        public void IStartupProgress_RequestTvSourcesSetup(Providers.Provider prov, bool is_start_errror)
        {
            if (prov != null)
            {
                ProgDvbNet.DialogResultActionWithResult Result = new ProgDvbNet.DialogResultActionWithResult();
                prov.ShowDialog(new ProgDvbNet.PEWrapper.DialogOwner(this), Result);

                if (Result.Result)
                {
                    Providers.TvSourcesManager._m.SaveTree(null, null);
                    List<ExchangeHub.Task> tasksToDownload = new List<ExchangeHub.Task>();
                    ProgDvbNet.DownloadingProgressForm.MyShowDialog(this, tasksToDownload, true);
                }
            }
            else
            {
                if (!ProgDvbNet.Customization._m.IsAccessToOptions())
                    return;

                if (ProgDvbNet.SimpleDeviceListForm.ShowDiseqDialog(this, is_start_errror))
                {
                    Providers.TvSourcesManager._m.SaveTree(null, null);
                    ChList.ChannelList._m.RefreshChannelLists(null);
                }
            }
        }

        /// <summary>
        /// The out flag becomes true only when the engine reports non-empty error text, which is
        /// then shown in a WinForms error box owned by this window.
        /// </summary>
        public void IStartupProgress_FirstAfterEngineStart(out bool is_start_errror)
        {
            is_start_errror = false;
            string msg = ProgDvbNet.EngineErrorReportDialog.GetErrorMessageText(this);
            if (!string.IsNullOrEmpty(msg))
            {
                is_start_errror = true;
                System.Windows.Forms.MessageBox.Show(this, msg, ProgDvbNet.Loc.GetString("MessageBoxCaption_Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Registers WndProc on this window's HwndSource; it is called from SourceInitialized, when
        /// the window handle first exists.
        /// </summary>
        private void AttachWndProc()
        {
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(handle);
            source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND)
            {
                // Masking with 0xFFF0 clears the low four bits of wParam, so 0xF172 becomes 0xF170
                // and still matches SC_MONITORPOWER.
                uint nSCParam = (uint)wParam & 0xFFF0;
                if ((nSCParam == SC_MONITORPOWER) || (nSCParam == SC_SCREENSAVE))
                {
                    // Suppression applies when the option is "always", or when it is
                    // "when_TvChannelPlayBackMode" and a TV channel is playing; handled plus a
                    // zero result stops default processing.
                    if ((ProgDvbNet.CMyOptions._m.m_DisableScreenSaverMode == CMyOptions.EDisableScreenSaverMode.always) ||
                        ((StateManager.bTvChannelPlayBackMode) && (ProgDvbNet.CMyOptions._m.m_DisableScreenSaverMode == CMyOptions.EDisableScreenSaverMode.when_TvChannelPlayBackMode)))
                    {
                        handled = true;
                        return IntPtr.Zero;
                    }
                }
            }

            // Every WM_USER message goes to the engine, and the engine's return value becomes the
            // message result.
            if (msg == WM_USER)
            {
                handled = true;
                return ProgDvbEngine.Engine.SendWmUser(wParam, lParam);
            }


            // Text that starts with the marker is run as a command and marked handled, so the
            // window title is not changed; "*cMd*X" runs "X". Shorter text or text without the
            // marker falls through to normal handling.
            if (msg == WM_SETTEXT)
            {
                string appParams = Marshal.PtrToStringUni(lParam);
                if ((appParams != null) && (appParams.Length > COMMANDLINE_MARKER.Length))
                {
                    if (appParams.Substring(0, COMMANDLINE_MARKER.Length) == COMMANDLINE_MARKER)
                    {
                        ProgDvbNet.Actions.CActionList._m.ExecuteCommandLine(appParams.Substring(COMMANDLINE_MARKER.Length), true);
                        handled = true;
                        // A result of 1 tells the sender the command was accepted.
                        return new IntPtr(1);
                    }
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Runs on the first timer tick, after Loaded has initialised ScreenFormsManager; every
        /// engine handler wired here belongs to its _videoViewer. It parses the command line, then
        /// loads and applies options, and only then connects the UI API and engine events.
        /// </summary>
        private void InitEngine()
        {
            ProgDvbNet.MainCDManager._m.DoCommandLint();

            ProgDvbNet.CMyOptions._m.Load();
            ProgDvbNet.CMyOptions._m.Applay();

            // The video viewer's view model becomes the global UI API; ShowOptionsDialog and
            // ShowImportExportDialog take their dialog parent from it.
            ProgDvbNet.UIApi._m = ScreenFormsManager._m._videoViewer.ViewModel;
            ProgDvbNet.UIApi.m_pOsdManager = PopupWindowManager.manager;

            ProgDvbEngine.Engine.SetActionListInfo(ProgDvbNet.Actions.CActionList._m);
            ProgDvbEngine.Engine.OnFilePlaybackFinish += ScreenFormsManager._m._videoViewer.Engine_OnPlaybackClipFinish;

            ProgDvbEngine.Engine.OnRecordStatusUpdate += ScreenFormsManager._m._videoViewer.Engine_OnUpdateRecordControlsStateProc;

            CPC.CpcEnginesOptions.AudioLevelChanged += ScreenFormsManager._m._videoViewer.Engine_OnUpdateMuteAndVolume;

            ProgDvbEngine.Engine.OnAfterChangeCurrentGraph += ScreenFormsManager._m._videoViewer.Engine_OnAfterChangeCurrentGraph;
            ProgDvbEngine.Engine.OnChannelChange += ScreenFormsManager._m._videoViewer.NoChildChangeChannelByID;

            ProgDvbEngine.Engine.OnUpdateTunerState += ProgTvSignalManager._m.OnNetworkStatusChanged;

            // Parental control gets the main EPG storage and a password prompt callback.
            ParentControlBC._m.Init(EPG.EpgInstance.MainStorage, ParentControlPasswordDialog.AskPassword);

            // Customization receives AskCustomPassword as its password prompt along with the
            // options ini.
            ProgDvbNet.Customization._m.Init(AskCustomPassword, ProgDvbNet.CMyOptions.ProgDVB_Ini);

            EPG.EpgInstance.MainStorage.ActiveTelecastChanged += ScreenFormsManager._m._videoViewer.EpgLineUpdateProc2;
        }

        /// <summary>
        /// Shows an edit dialog owned by this window with the given caption and initial value, and
        /// returns the dialog's result.
        /// </summary>
        internal string AskCustomPassword(string caption, string psw)
        {
            return ProgDvbNet.EditStringForm.AskCustomPassword(this, caption, psw);
        }

        /// <summary>
        /// Screen items switch the visible screen. Settings items open modal WinForms dialogs owned
        /// by this window, mostly guarded by CheckNoRecordForOptions and options access. Power
        /// items ask for confirmation, then run a named action through the action list.
        /// </summary>
        private void mainMenu_ActionFired(EMainMenuActionsID action)
        {
            switch (action)
            {
                case EMainMenuActionsID.TV:
                case EMainMenuActionsID.EPG:
                case EMainMenuActionsID.Scheduler:
                case EMainMenuActionsID.Teletext:
                    ScreenFormsManager._m.SwitchToScreenForm(action);
                    break;
                case EMainMenuActionsID.Channels:
                    // The channel editor needs only the no-recording check, not options access.
                    if (CheckNoRecordForOptions())
                    {
                        using (System.Windows.Forms.Form chEditor = new ProgDvbNet.ChannelListsEditorForm(true))
                        {
                            chEditor.ShowDialog(this);
                            bool bMain3ListsChanged = (chEditor as ProgDvbNet.ChannelListsEditorForm).m_bChanged;
                        }
                    }
                    break;
                case EMainMenuActionsID.TVSources:
                    if ((CheckNoRecordForOptions())  && (ProgDvbNet.Customization._m.IsAccessToOptions()))
                    {
                        if (ProgDvbNet.SimpleDeviceListForm.ShowDiseqDialog(this, false))
                        {
                            Providers.TvSourcesManager._m.SaveTree(null, null);
                            ChList.ChannelList._m.RefreshChannelLists(null);
                        }
                    }
                    break;
                case EMainMenuActionsID.Modules:
                    using (System.Windows.Forms.Form dialog = new ProgDvbNet.ModulesAndPluginsForm())
                    {
                        dialog.ShowDialog(this);
                    }
                    break;
                case EMainMenuActionsID.DeviceOptions:
                    if ((CheckNoRecordForOptions()) && (ProgDvbNet.Customization._m.IsAccessToOptions()))
                    {
                        // The comparer is built before the provider dialog opens, and its Check
                        // runs only after the edited tree has been saved.
                        ProgDvbCommon.DiseqTreeComparer DiseqTree = new ProgDvbCommon.DiseqTreeComparer();
                        BaseTypes.DeviceID DevID = ChList.InfoFunctions.GetCurrentDeviceOrDeviceFromCurrentList(ProgDvbEngine.Engine.GetCurrentChannel());
                        Providers.Provider SuspectProvider = Providers.ProvidersManager._m.FindProviderForDeviceID(DevID);
                        // When no provider matches the current device, this item does nothing.
                        if (SuspectProvider != null)
                        {
                            ProgDvbNet.DialogResultActionWithResult Result = new ProgDvbNet.DialogResultActionWithResult();
                            SuspectProvider.ShowDialog(new ProgDvbNet.PEWrapper.DialogOwner(this), Result);
                            if (Result.Result)
                            {
                                Providers.TvSourcesManager._m.SaveTree(null, null);
                                DiseqTree.Check(new ProgDvbNet.TvSources.NetDiseqTreeComparerDialogs(this), null);
                            }
                        }
                    }
                    break;
                case EMainMenuActionsID.ImportExport:
                    if (ProgDvbNet.Customization._m.IsAccessToOptions())
                    {
                        MediaCenter.ShowImportExportDialog();
                    }
                    break;
                case EMainMenuActionsID.Options:
                    if (ProgDvbNet.Customization._m.IsAccessToOptions())
                    {
                        MediaCenter.ShowOptionsDialog("");
                    }
                    break;
                case EMainMenuActionsID.Exit:
                    ProgDvbNet.Actions.CActionList._m.ExecCmdLine("Exit");
                    break;
                case EMainMenuActionsID.ToProgDVB:
                    // Sets another executable as the switch target, then leaves through the same
                    // "Exit" action as the Exit item.
                    ProgDvbNet.bc.MyCrashManager.SwitchApplicationTo("ProgDVBNet.exe");
                    ProgDvbNet.Actions.CActionList._m.ExecCmdLine("Exit");
                    break;
                case EMainMenuActionsID.Sleep:
                    // Only an explicit true proceeds; false or null from the confirmation box does
                    // nothing.
                    bool? OpenOperaDVB = MessageBox.Show(ProgDvbNet.Loc.GetWpfString("Msg_Are you sure want to sleep"), ProgDvbNet.Loc.GetWpfString("Msg_Confirmation"), ProgDvbNet.Loc.GetWpfString("Msg_Yes"), ProgDvbNet.Loc.GetWpfString("Msg_No"), MessageBoxType.Confirmation);
                    if (OpenOperaDVB == true)
                    {
                        ProgDvbNet.Actions.CActionList._m.ExecCmdLine("StandBy");
                    }
                    break;
                case EMainMenuActionsID.PowerOff:
                    OpenOperaDVB = MessageBox.Show(ProgDvbNet.Loc.GetWpfString("Msg_Are you sure want to power off"), ProgDvbNet.Loc.GetWpfString("Msg_Confirmation"), ProgDvbNet.Loc.GetWpfString("Msg_Yes"), ProgDvbNet.Loc.GetWpfString("Msg_No"), MessageBoxType.Confirmation);
                    if (OpenOperaDVB == true)
                    {
                        ProgDvbNet.Actions.CActionList._m.ExecCmdLine("PowerOff");
                    }
                    break;
                case EMainMenuActionsID.HomePage:
                    System.Diagnostics.Process.Start("https://www.mediaapp.example");
                    break;
                case EMainMenuActionsID.Registration:
                    // If the activation form accepts a key, the main window closes.
                    using (System.Windows.Forms.Form Forma = new ProgDvbNet.ActivationForm(true))
                    {
                        Forma.ShowDialog(this);
                        if ((Forma as ProgDvbNet.ActivationForm).m_IsKeyAcepted)
                        {
                            this.Close();
                        }
                    }
                    break;
                case EMainMenuActionsID.About:
                    // The about window is a WPF dialog owned by this window.
                    AboutMeForm aboutMeForm = new AboutMeForm();
                    aboutMeForm.Owner = this;
                    aboutMeForm.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Static so other code can open it; nothing opens while a recording runs. FormClosed
        /// refreshes the recorded-items tree whatever the result, and a restart request from the
        /// form triggers a normal restart after it closes.
        /// </summary>
        internal static void ShowOptionsDialog(string startPage)
        {
            if (CheckNoRecordForOptions())
            {
                using (System.Windows.Forms.Form AVSettingsFrm = new ProgDvbNet.AudioVideoSettingsForm(true, startPage))
                {
                    AVSettingsFrm.FormClosed += AplayAudioVideoSettings;
                    AVSettingsFrm.ShowDialog(ProgDvbNet.UIApi._m.ActionList_GetDialogParent());
                    if ((AVSettingsFrm as ProgDvbNet.AudioVideoSettingsForm).m_bRestartRequest)
                    {
                        ProgDvbNet.bc.MyCrashManager._m.CallNormalRestart();
                    }
                }
            }
        }

        /// <summary>
        /// A DialogResult.Abort result triggers a normal restart; every other result returns
        /// without action.
        /// </summary>
        internal static void ShowImportExportDialog()
        {
            if (CheckNoRecordForOptions())
            {
                using (System.Windows.Forms.Form Forma = new ProgDvbNet.CD.ImportExportAllDataForm())
                {
                    if (Forma.ShowDialog(ProgDvbNet.UIApi._m.ActionList_GetDialogParent()) == System.Windows.Forms.DialogResult.Abort)
                    {
                        ProgDvbNet.bc.MyCrashManager._m.CallNormalRestart();
                    }
                }
            }
        }

        /// <summary>
        /// While any recording runs, shows an information box and returns false, and callers skip
        /// their dialog.
        /// </summary>
        private static bool CheckNoRecordForOptions()
        {
            if (ProgDvbEngine.CRecord.IsAnyRecording())
            {
                MessageBox.Show(ProgDvbNet.Loc.GetWpfString("Msg_Impossible any changing in recording time"), ProgDvbNet.Loc.GetWpfString("Msg_Information"), MessageBoxType.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes the recorded-items tree state and creates or refreshes the list when needed.
        /// </summary>
        private static void AplayAudioVideoSettings(Object sender, EventArgs e)
        {
            ChList.RecordedTreeView.RefreshRecordListState();
            ChList.RecordedTreeView.CreatelistOrRefreshIfNeed();
        }

        /// <summary>
        /// Image order sets the indices used by channel trees: 0 is the folder, 1 and 2 are tv
        /// green and red, 3 and 4 radio, 5 and 6 data, all at 16x16.
        /// </summary>
        private void InitChannelTypesImages()
        {
            ProgDvbNet.GlobalResources.m_ChannelTreeImageList = new System.Windows.Forms.ImageList();
            ProgDvbNet.GlobalResources.m_ChannelTreeImageList.ImageSize = new System.Drawing.Size(16, 16);
            ProgDvbNet.GlobalResources.m_ChannelTreeImageList.Images.AddRange(new System.Drawing.Image[] {
                ZenveMex.Properties.Resources.folder, 
                ZenveMex.Properties.Resources.tv_green, 
                ZenveMex.Properties.Resources.tv_red, 
                ZenveMex.Properties.Resources.radio_green, 
                ZenveMex.Properties.Resources.radio_red, 
                ZenveMex.Properties.Resources.data_green, 
                ZenveMex.Properties.Resources.data_red
                });
        }
        #endregion

        #region private event handlers

        /// <summary>
        /// Maximizes the window, builds the main menu and initialises ScreenFormsManager with
        /// WindowContent. This DispatcherTimer constructor starts the timer at once, so engine
        /// start runs on a tick after Loaded returns.
        /// </summary>
        private void MediaCenter_Loaded(object sender, RoutedEventArgs e)
        {
            Tools.StartupLog.stWriteLine("MainForm.Loaded");
            WindowState = System.Windows.WindowState.Maximized;

            _mainMenu = new UserControls.MainMenu((Application.Current.Resources.MergedDictionaries[0]));
            _mainMenu.ActionFired += mainMenu_ActionFired;

            Tools.StartupLog.stWriteLine("MainForm.ScreenFormsManager Init");
            ScreenFormsManager._m.Init(WindowContent, _mainMenu);
            _initTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(100d), DispatcherPriority.Normal, InitTimer_Tick, this.Dispatcher);
        }

        /// <summary>
        /// Stops and detaches the timer first so the tick cannot run twice.
        /// </summary>
        private void InitTimer_Tick(object sender, EventArgs e)
        {
            Tools.StartupLog.stWriteLine("MainForm.InitTimer_Tick");
            _initTimer.Stop();
            _initTimer.Tick -= InitTimer_Tick;
            _initTimer = null;

            InitEngine();
            // The scale option is a percentage; 125 gives 1.25, applied to both axes of
            // LayoutRoot.
            double scale = ProgDvbNet.CMyOptions._m.UI.m_Scale / 100.0;
            this.LayoutRoot.LayoutTransform = new ScaleTransform(scale, scale);

            Tools.StartupLog.stWriteLine("MainForm.MediaCenterLoaded");
            MediaCenterLoaded();

            Tools.StartupLog.stWriteLine("MainForm.InitActions");
            ProgDvbNet.MainCDManager._m.InitActions();

            // Opens the TV screen if a first channel was opened during start, and the main menu
            // otherwise.
            if (ZenveMex.Common.StateManager.bFirstChannelOpened)
            {
                Tools.StartupLog.stWriteLine("MainForm.to TV");
                ScreenFormsManager._m.SwitchToScreenForm(ZenveMex.ViewModels.EMainMenuActionsID.TV);
            }
            else
            {
                Tools.StartupLog.stWriteLine("MainForm.to MainMenu");
                ScreenFormsManager._m.SwitchToScreenForm(ZenveMex.ViewModels.EMainMenuActionsID.MainMenu);
            }
            // At most one first-start prompt appears; the new-interface question takes precedence
            // over the controls hint dialog.
            if (ZenveMex.Common.StateManager.bFirstStartOfProgTV2)
            {
                bool? OpenProgWeb = MessageBox.Show("ProgTV 2 is available on the website. This is a new generation of UI based on Android/iOS experience. The license from ProgTV Pro and ProgTV+ProgDVB valid for the new app. I very much advise to try the new interface and use it. E-mail me if you have any problems with ProgTV 2.\nDo you want to try a new interface?", ProgDvbNet.Loc.GetWpfString("Msg_Information"), ProgDvbNet.Loc.GetWpfString("Msg_Yes"), ProgDvbNet.Loc.GetWpfString("Msg_No"), MessageBoxType.Information);
                if (OpenProgWeb == true)
                {
                    System.Diagnostics.Process.Start("https://www.mediaapp.example/index/app/app-win");
                }
            }
            else if (StateManager.bFirstStartOfProgTV)
            {
                ControlsHintDialog.ShowControlsHintDialog();
            }
        }

        /// <summary>
        /// If the key is invalid or activation is missing, it first tries an automatic key update,
        /// then the activation form; accepting a key there closes the window and skips engine
        /// start. Otherwise it starts the engine manager with this window as parent, progress
        /// callback and timeshift EPG API.
        /// </summary>
        private void MediaCenterLoaded()
        {
            // Popups size against the window's current size; Window_SizeChanged keeps this up to
            // date afterwards.
            PopupWindowManager.manager.ApplicationWindowSize = new System.Windows.Size(this.ActualWidth, this.ActualHeight);

            if ((ProgDvbNet.GlobalResources.m_AboutEngine.m_RegistrationState == ProgDvbEngine.ERegistrationState.InvalidKey)
                || (!ProgDvbNet.GlobalResources.m_AboutEngine.m_bProgTvActived))
            {
                if (!ProgDvbNet.CD.Registration.UIOnlineActivation.TryAutoupdateKey(this))
                {
                    using (System.Windows.Forms.Form Forma = new ProgDvbNet.ActivationForm(true))
                    {
                        Forma.ShowDialog(ProgDvbNet.UIApi._m.ActionList_GetDialogParent());
                        if ((Forma as ProgDvbNet.ActivationForm).m_IsKeyAcepted)
                        {
                            this.Close();
                            return;
                        }
                    }
                }
            }

            ProgDvbEngine.Engine.Finalization();

            InitChannelTypesImages();

            // Each asynchronous channel import refreshes the channel lists.
            ChList.ChannelList._m.OnAsyncImportChannel += new ChList.ChannelList.AsyncImportChannelHandler(ChList.ChannelList._m.RefreshChannelLists);

            var param = new ProgDvbNet.MainCDManager.StartParams();
            param.ChannelList = ChList.ChannelList._m;
            param.Parent = this;
            param.Progress = this;
            param.pTimeshiftEpgApi = this;
            param.bNeedOSD = false;
            param.LastVersionOnSiteCfgPrefix1 = "ProgTV1";
            param.HistoryUrl = "http://update.mediaapp.example/history.txt";

            Tools.StartupLog.stWriteLine("MainForm.MainCDManager Init");
            if (!ProgDvbNet.MainCDManager._m.Start(param))
            {
                string msgText = ProgDvbEngine.Engine.GetLastErrorText();
                // A null error text shows nothing, leaving the window open without an engine.
                if (msgText != null)
                {
                    ZenveMex.UserControls.MessageBox.Show(msgText, ProgDvbNet.Loc.GetString("MessageBoxCaption_Error"), MessageBoxType.Error);
                }
            }
            else
            {
                Tools.StartupLog.stWriteLine("MainForm.Refresh channel list");
                ChList.ChannelList._m.RefreshChannelLists(null);
                EPG.EpgInstance.MainStorage.NextAfterNextEpgEvent = new EPG.Data.UICurrentEventEx();
            }

            // После всякого рода загрузок и т.п.
            this.Focus();
        }

        /// <summary>
        /// Lets popups follow the window when it moves.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            PopupWindowManager.manager.OnDragWindow();
        }

        /// <summary>
        /// Every key goes to the remote control callback first; a true result marks it handled and
        /// stops normal routing.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = ZenveMex.Misc.RemoteControl.RCCommandCallback(e);
        }

        /// <summary>
        /// Windowed mode restores the normal state with a single border. Fullscreen removes the
        /// window style before maximizing, then repositions the popup caption.
        /// </summary>
        private static void WindowModeSwitcher_WindowModeChanged(object sender, EventArgs e)
        {
            switch (WindowModeSwitcher.WindowMode)
            {
                case ProgDvbNet.EMainFormMode.WindowedMode:
                    System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
                    System.Windows.Application.Current.MainWindow.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
                    break;
                case ProgDvbNet.EMainFormMode.FullscreenMode:
                    System.Windows.Application.Current.MainWindow.WindowStyle = System.Windows.WindowStyle.None;
                    System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
                    PopupWindowManager.manager.popupCaption.DragWindow();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The RETURN remote key goes back to the previous screen and is marked handled.
        /// </summary>
        private void MediaControl_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            if (e.Key == ProgDvbNet.COSDManager.EKeys.RETURN)
            {
                ScreenFormsManager._m.BackToPreviuos();
                e.Handled = true;
            }
        }

        #endregion

        #region IWin32Window implementation
        /// <summary>
        /// Gives WinForms dialogs an owner handle; a new helper is made on each read, and the value
        /// is IntPtr.Zero until the window source exists.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return new System.Windows.Interop.WindowInteropHelper(this).Handle;
            }
        }
 
        #endregion

        #region Window event handlers

        /// <summary>
        /// During a recording, only an explicit "No" cancels closing; "Yes" or a dismissed box
        /// continues. State is saved on every close that is not cancelled.
        /// </summary>
        private void AspectWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ProgDvbEngine.CRecord.IsAnyRecording())
            {
                bool? ExitAndCancelRecordingRunningRecords = MessageBox.Show(ProgDvbNet.Loc.GetWpfString("Msg_One or more recordings"), ProgDvbNet.Loc.GetWpfString("Msg_Confirmation"), ProgDvbNet.Loc.GetWpfString("Msg_Yes"), ProgDvbNet.Loc.GetWpfString("Msg_No"), MessageBoxType.Confirmation);
                if (ExitAndCancelRecordingRunningRecords == false)
                {
                    e.Cancel = true;
                    return;
                }
            }
            ZenveMex.Common.StateManager.SaveState();
        }

        /// <summary>
        /// Keeps the popup manager's window size in step with the window.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            PopupWindowManager.manager.ApplicationWindowSize = e.NewSize;
        }

        /// <summary>
        /// The window handle first exists here, so the message hook is attached now.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            AttachWndProc();
        }
        #endregion
    }
}

namespace ZenveMex
{
    public static class Extensions
    {
        /// <summary>
        /// Returns the drive's total size in bytes, or -1 when reading it raises an IOException
        /// such as a drive that is not ready; other exceptions propagate.
        /// </summary>
        public static long GetSize(this System.IO.DriveInfo info)
        {
            try
            {
                return info.TotalSize;
            }
            catch (System.IO.IOException)
            {
                return -1;
            }
        }
    }
}
