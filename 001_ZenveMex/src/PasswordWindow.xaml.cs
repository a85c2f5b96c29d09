using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProgDvbEngine;
using ProgDvbNet;
using ProgDvbNet.Actions;
using ZenveMex.Misc;
using ZenveMex.UserControls;
using MyOptions = ProgDvbNet.CMyOptions;

namespace ZenveMex
{
    /// <summary>
    /// Interaction logic for PasswordWindow.xaml
    /// </summary>
    public partial class PasswordWindow : BasePopupWindow
    {
        /// <summary>
        /// One-second timer that starts after a wrong password. While it runs the password box
        /// stays disabled, and its tick hides the popup.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer;
        /// <summary>
        /// Holds the channel and mode that are used when the window hides. Only the helper
        /// constructor assigns it, so after the parameterless constructor it stays null.
        /// </summary>
        private readonly PopupWindowHelper_PopupPasswordWindow _helper;

        public PasswordWindow()
        {
            InitializeComponent();
            Init();
        }


        public PasswordWindow(PopupWindowHelper_PopupPasswordWindow helper)
        {
            // Rejects a null helper before InitializeComponent runs, so this constructor never
            // builds a window without channel parameters.
            if (helper == null)
                throw new ArgumentNullException("helper");
            _helper = helper;
            InitializeComponent();
            Init();
        }


        protected override void OnScaleChanged()
        {
            // Scales the whole layout root by the base Scale value, equally on both axes, each
            // time the scale changes.
            LayoutRoot.LayoutTransform = new System.Windows.Media.ScaleTransform(Scale, Scale);
        }

        private void Init()
        {
            // The timer is created disabled, so it does not tick until a failed password check
            // turns it on.
            _timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(1), IsEnabled = false };
            _timer.Tick += new EventHandler(timer1_OnTick);
            // XAML bindings resolve against the window itself.
            this.DataContext = this;
        }


        public override bool IsDialogWnd()
        {
            return true;
        }

        protected void PasswordWindow_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // All remote input is ignored while the box is disabled, which means during the
            // lockout after a wrong password.
            if (!passwordBox.IsEnabled)
                return;
            switch (e.Key)
            {
                case ProgDvbNet.COSDManager.EKeys._0:
                case ProgDvbNet.COSDManager.EKeys._1:
                case ProgDvbNet.COSDManager.EKeys._2:
                case ProgDvbNet.COSDManager.EKeys._3:
                case ProgDvbNet.COSDManager.EKeys._4:
                case ProgDvbNet.COSDManager.EKeys._5:
                case ProgDvbNet.COSDManager.EKeys._6:
                case ProgDvbNet.COSDManager.EKeys._7:
                case ProgDvbNet.COSDManager.EKeys._8:
                case ProgDvbNet.COSDManager.EKeys._9:
                    // String concatenation appends the key's underlying enum integer as text, so
                    // the character entered depends on how EKeys numbers _0 to _9.
                    passwordBox.Password += (int)e.Key;
                    e.Handled = true;
                    break;
                case ProgDvbNet.COSDManager.EKeys.Back:
                    // Backspace drops the last character. The length check keeps Substring from
                    // getting a negative length when the box is empty.
                    if (passwordBox.Password.Length > 0)
                        passwordBox.Password = passwordBox.Password.Substring(0, passwordBox.Password.Length - 1);
                    e.Handled = true;
                    break;
                case ProgDvbNet.COSDManager.EKeys.Ok:
                case ProgDvbNet.COSDManager.EKeys.Menu:
                    // An accepted password marks the command handled. A rejected one shows the
                    // message, disables input and starts the timer that later hides the popup.
                    // That path leaves e.Handled unset.
                    if (ChList.ChListOptions.g_ParentControl.SetPassword(passwordBox.Password) == true)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        label2.Text = "Password not correct";
                        passwordBox.IsEnabled = false;
                        _timer.IsEnabled = true;
                        _timer.Start();
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the same key handling as the routed handler, but reports through the return value.
        /// It returns true only when Ok or Menu submits an accepted password. It returns false for
        /// digits, backspace, rejections, other keys and input during the lockout.
        /// </summary>
        public override bool SendRcKey(ProgDvbNet.COSDManager.EKeys key)
        {
            if (!passwordBox.IsEnabled)
                return false;
            switch (key)
            {
                case ProgDvbNet.COSDManager.EKeys._0:
                case ProgDvbNet.COSDManager.EKeys._1:
                case ProgDvbNet.COSDManager.EKeys._2:
                case ProgDvbNet.COSDManager.EKeys._3:
                case ProgDvbNet.COSDManager.EKeys._4:
                case ProgDvbNet.COSDManager.EKeys._5:
                case ProgDvbNet.COSDManager.EKeys._6:
                case ProgDvbNet.COSDManager.EKeys._7:
                case ProgDvbNet.COSDManager.EKeys._8:
                case ProgDvbNet.COSDManager.EKeys._9:
                    passwordBox.Password += (int)key;
                    break;
                case ProgDvbNet.COSDManager.EKeys.Back:
                    if (passwordBox.Password.Length > 0)
                        passwordBox.Password = passwordBox.Password.Substring(0, passwordBox.Password.Length - 1);
                    break;
                case ProgDvbNet.COSDManager.EKeys.Ok:
                case ProgDvbNet.COSDManager.EKeys.Menu:
                    if (ChList.ChListOptions.g_ParentControl.SetPassword(passwordBox.Password) == true)
                    {
                        return true;
                    }
                    else
                    {
                        label2.Text = "Password not correct";
                        passwordBox.IsEnabled = false;
                        _timer.IsEnabled = true;
                        _timer.Start();
                        return false;
                    }
            }
            return false;
        }

        void timer1_OnTick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire only once per failure. The popup is hidden only
            // if input is still disabled, and hiding leads to the hide branch of
            // UserControl_IsVisibleChanged.
            _timer.Stop();
            _timer.IsEnabled = false;

            // hide popup window
            if (!passwordBox.IsEnabled)
            {
                _helper.Hide();
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Window was shown
                m_bShowedOK = true;
            }
            else
            {
                // Window was hidden
                if ((!passwordBox.IsEnabled) || (ChList.ChListOptions.g_ParentControl.SetPassword(passwordBox.Password) != true))
                {
                    // cancel or not correct password
                    if (ChannelsHistory._m.IsPossibleBack())
                    {
                        ChannelsHistory._m.Back(1);
                    }
                    else
                    {
                        BaseTypes.ChannelID sNewLogChannel = new BaseTypes.ChannelID();
                        CActionList._m.m_pInterfaceApi.ActionList_SetChannel(new UIApi.CSetChannelParams(sNewLogChannel) { m_Mode = _helper.NewChannelMode });
                    }
                }
                else
                {
                    // Parent control is valid, set the requested channel
                    CActionList._m.m_pInterfaceApi.ActionList_SetChannel(new UIApi.CSetChannelParams(_helper.NewChannel) { m_Mode = _helper.NewChannelMode });
                }
            }
        }

        void BasePopupWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard keys go through the remote control translator, and its result decides
            // whether WPF stops routing the key further.
            e.Handled = Misc.RemoteControl.RCCommandCallback(e);
        }

        private void passwordBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        // Update time after window is loaded and this show date changed time (it could be awfull if user leaves app for a long time)
        private void PasswordWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateStartedTime();
        }

        public override void DragWindow(double scale)
        {
            Point point;
            // In Module mode the window is centred on screen over the current video control, using
            // its scaled size. For example, a control 800 wide at screen x 100, with Scale 1.5 and
            // MaxWidth 400, gives Left = 100 + (800 - 600) / 2 = 200.
            if (Misc.WindowModeSwitcher.WindowMode == EMainFormMode.Module)
            {
                VideoPanelControl ctrl = PopupWindowManager.manager.CurrentVideoControl;
                // Without a current video control the window keeps its position.
                if (ctrl == null)
                    return;
                point = ctrl.PointToScreen(new Point(0, 0));
                Left = point.X + (ctrl.ActualWidth - Scale * MaxWidth) / 2;
                Top = point.Y + (ctrl.ActualHeight - Scale * MaxHeight) / 2;
            }
            else
            {
                // Outside Module mode the window is centred from the origin, using the main
                // window's size and the unscaled MaxWidth and MaxHeight.
                point = new Point(0, 0);
                Left = point.X + (Application.Current.MainWindow.ActualWidth - MaxWidth) / 2;
                Top = point.Y + (Application.Current.MainWindow.ActualHeight - MaxHeight) / 2;
            }
        }


    }

    // Structure with parameters for Password dialog window
    public class PopupWindowHelper_PopupPasswordWindow : PopupWindowHelper<PasswordWindow>
    {
        /// <summary>
        /// Channel set on hide when the password is accepted.
        /// </summary>
        public BaseTypes.ChannelID NewChannel;
        /// <summary>
        /// Mode passed with every channel switch made on hide, including the fallback to a default
        /// ChannelID.
        /// </summary>
        public ESetChildChannelMode NewChannelMode;

        override public string GetName()
        {
            // Fixed name that identifies this popup type.
            return "PopupPassword";
        }



    }
}
