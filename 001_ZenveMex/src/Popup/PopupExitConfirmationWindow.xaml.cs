/*
 * Counts down before the sleep timer's action, showing the seconds left in the message. The count
 * is recomputed each second from the recorded start time and the sleep timer's delay. Loading the
 * window records the start, creates a one-second DispatcherTimer and fills the message at once.
 * When the count reaches zero, the popup hides itself and asks the sleep timer to carry out its
 * event. The window never auto-hides, and the helper class supplies its popup name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ProgDvbNet;
using ProgDvbNet.Actions;
using static ProgDvbNet.COSDManager;
using ZenveMex.Misc;

namespace ZenveMex.Popup
{
    /// <summary>
    /// Interaction logic for PopupExitConfirmationWindow.xaml
    /// </summary>
    public partial class PopupExitConfirmationWindow : BasePopupWindow
    {
        #region Constructors

        public PopupExitConfirmationWindow()
        {
            InitializeComponent();
        }

        #endregion // Constructors


        private DispatcherTimer _Timer;
        private DateTime m_StartTime;

        protected override void OnScaleChanged()
        {
            LayoutRoot.LayoutTransform = new ScaleTransform(Scale, Scale);
        }


        #region Overriden methods
        public override bool IsAutoHideMode()
        {
            return false;
        }

        #endregion // Overriden methods

        /// <summary>
        /// Returns true for every remote-control key without acting on it.
        /// </summary>
        public override bool SendRcKey(EKeys key)
        {
            return true;

        }

        private void TimerTick(object sender, EventArgs e)
        {
            var elapsed = DateTime.Now - m_StartTime;
            // The remaining seconds are recomputed from wall-clock time rather than decremented,
            // so late ticks do not add drift. For example, a 30 s delay with 12.4 s elapsed gives
            // (int)17.6 = 17.
            var rem = (int)(CActionList._m.m_SleepTimer.GetDelayBeforeDoOperationInSeconds() - elapsed.TotalSeconds);
            if (rem > 0)
                txtMessage.Text = string.Format(Loc.GetWpfString("Msg_ExitConfirmation"), rem);
            else
            {
                txtMessage.Text = string.Format(Loc.GetWpfString("Msg_ExitConfirmation"), 0);
                // Hide runs before DoSleepEventAfterMsg, so the popup is already hidden when the
                // sleep action starts.
                PopupWindowManager.manager.popupExitConfirmation.Hide();
                CActionList._m.m_SleepTimer.DoSleepEventAfterMsg();
            }
        }

        private void Popup_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this setup run once per window instance, so only one timer is
            // created.
            Loaded -= Popup_Loaded;

            m_StartTime = DateTime.Now;

            _Timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _Timer.Tick += TimerTick;
            _Timer.Start();

            // The direct call shows the first count immediately instead of after one second.
            TimerTick(null, null);

        }

        private void ExitConfirmationWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            RemoteControl.RCCommandCallback(e);
        }

        private void ExitConfirmationWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // _Timer is still null if Loaded never ran.
            if (_Timer != null)
                _Timer.Stop();
        }
    }

    internal class PopupWindowHelper_ExitConfirmationWindow : PopupWindowHelper<PopupExitConfirmationWindow>
    {
        public override string GetName()
        {
            return "PopupExitConfirmation";
        }
    }
}
