/*
 * Shows a time's minute as a value the user steps up or down with keyboard arrows or
 * remote-control keys, wrapping within the same hour, while left and right move focus to
 * neighbouring controls. The keyboard and remote paths use the same wrapping logic. On focus, the
 * up/down arrow indicators appear and the remote-control handler is attached; both are undone when
 * focus leaves, and a mouse click gives the control focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static ProgDvbNet.COSDManager;
using ProgDvbNet;
using ZenveMex.Misc;

namespace ZenveMex
{
    public partial class EditableMinutesLabel : UserControl
    {
        /// <summary>
        /// Defaults to DateTime.MinValue. Stepping from that value stays in range because at minute
        /// 0 the Down case adds 59 minutes rather than subtracting.
        /// </summary>
        public static readonly DependencyProperty DateProperty =
            DependencyProperty.Register("Date", typeof(DateTime), typeof(EditableMinutesLabel), new UIPropertyMetadata(DateTime.MinValue));

        public EditableMinutesLabel()
        {
            InitializeComponent();            
        }

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }
        
        /// <summary>
        /// Runs in the preview (tunnelling) phase, so the arrow keys are consumed before child
        /// elements receive them.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handle text editing by keys
            switch (e.Key)
            {
                case Key.Up:
                    DateTime time = this.Date;
                    // Wraps within the hour: 10:59 becomes 10:00 rather than 11:00, so the hour
                    // and date never change and the seconds are kept.
                    if (time.Minute == 59)
                        time = time.Subtract(TimeSpan.FromMinutes(59));
                    else
                        time = time.AddMinutes(1);
                    Date = time;
                    e.Handled = true;
                    break;
                case Key.Down:
                    time = this.Date;
                    // At minute 0 it steps back to 59 of the same hour, e.g. 10:00 becomes 10:59.
                    if (time.Minute == 0)
                        time = time.AddMinutes(59);
                    else
                        time = time.Subtract(TimeSpan.FromMinutes(1));
                    Date = time;
                    e.Handled = true;
                    break;
                case Key.Left:
                    // The key is marked handled only if focus actually moved, so at the end of the
                    // focus order it keeps routing.
                    e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    break;
                case Key.Right:
                    e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    break;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Returns true for the four direction commands and false for any other, so commands it
        /// does not match stay unhandled.
        /// </summary>
        protected virtual bool OnRCCommand(EKeys command)
        {
            switch (command)
            {
                // Move minute up
                case EKeys.RCUp: 
                    DateTime time = this.Date;
                    if (time.Minute == 59)
                        time = time.Subtract(TimeSpan.FromMinutes(59));
                    else
                        time = time.AddMinutes(1);
                    Date = time;
                    return true;
                // Move minute down
                case EKeys.RCDown: 
                    time = this.Date;
                    if (time.Minute == 0)
                        time = time.AddMinutes(59);
                    else
                        time = time.Subtract(TimeSpan.FromMinutes(1));
                    Date = time;
                    return true;
                // Move focus left
                case EKeys.RCLeft:
                    // Unlike the keyboard path, this reports the command as handled even if focus
                    // could not move.
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    return true;
                // Move focus right
                case EKeys.RCRight:
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    return true;

                default:
                    return false;
            }
        }

        private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            e.Handled = this.OnRCCommand(e.Key);
        }        
        
        private void mainControl_GotFocus(object sender, RoutedEventArgs e)
        {
            ArrowUp.Visibility = Visibility.Visible;
            ArrowDown.Visibility = Visibility.Visible;
            // The handler is attached only while the control has focus, so remote commands reach
            // just the focused label; the LostFocus handler detaches it.
            RemoteControl.AddRCCommandHandler(this, new RoutedRCCommandEventHandler(this.OnRCCommand));
        }

        private void mainControl_LostFocus(object sender, RoutedEventArgs e)
        {
            ArrowUp.Visibility = Visibility.Hidden;
            ArrowDown.Visibility = Visibility.Hidden;
            RemoteControl.RemoveRCCommandHandler(this, new RoutedRCCommandEventHandler(this.OnRCCommand));
        }

        /// <summary>
        /// Focusing on click triggers the GotFocus handler, which shows the arrows and subscribes
        /// to remote commands.
        /// </summary>
        private void mainControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            (sender as FrameworkElement).Focus();
        }


    }
}
