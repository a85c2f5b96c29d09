/*
 * Shows a duration's minutes and lets arrow keys or remote-control commands step them by one,
 * wrapping within the hour so the hours part is never changed by this control. Up and Down rewrite
 * the Duration dependency property, while Left and Right hand focus to the neighbouring field.
 * Remote commands reach the control only while it has focus, because the handler is attached on
 * GotFocus and detached again on LostFocus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenveMex.Misc;
using static ProgDvbNet.COSDManager;

namespace ZenveMex
{
	/// <summary>
	/// Interaction logic for EditableDurationMinutesLabel.xaml
	/// </summary>
	public partial class EditableDurationMinutesLabel : System.Windows.Controls.UserControl
	{
		#region Constructor
		public EditableDurationMinutesLabel()
		{
			InitializeComponent();
		}
		#endregion

		protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			TimeSpan duration = Duration;
			switch (e.Key)
			{
				case Key.Up:
					// At :59, Up goes back 59 minutes instead of carrying into the hour, so 1h59m
					// becomes 1h00m.
					if (duration.Minutes == 59)
					{
						duration = duration.Subtract(TimeSpan.FromMinutes(59));
					}
					else
					{
						duration = duration.Add(TimeSpan.FromMinutes(1));
					}
					Duration = duration;
					e.Handled = true;
					break;
				case Key.Down:
					// This mirrors the Up wrap: 2h00m becomes 2h59m rather than borrowing an hour,
					// and from the default of zero Down gives 59 minutes.
					if (duration.Minutes == 0)
					{
						duration = duration.Add(TimeSpan.FromMinutes(59));
					}
					else
					{
						duration = duration.Subtract(TimeSpan.FromMinutes(1));
					}
					Duration = duration;
					e.Handled = true;
					break;
				case Key.Left:
					// Handled is true only when MoveFocus found a target, so at the end of the row
					// the key is left unhandled.
					e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					break;
				case Key.Right:
					e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					break;
			}
			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Repeats the keyboard steps for remote commands. The four arrows report handled even when
		/// MoveFocus finds no target, and any other command returns false so it is left for other
		/// handlers.
		/// </summary>
		protected virtual bool OnRCCommand(EKeys command)
		{
			TimeSpan duration = Duration;
			switch (command)
			{
				case EKeys.cUp:
					if (duration.Minutes == 59)
					{
						duration = duration.Subtract(TimeSpan.FromMinutes(59));
					}
					else
					{
						duration = duration.Add(TimeSpan.FromMinutes(1));
					}
					Duration = duration;
					return true;
				case EKeys.cDown:
					if (duration.Minutes == 0)
					{
						duration = duration.Add(TimeSpan.FromMinutes(59));
					}
					else
					{
						duration = duration.Subtract(TimeSpan.FromMinutes(1));
					}
					Duration = duration;
					return true;
				case EKeys.cLeft:
					MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					return true;
				case EKeys.cRight:
					MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					return true;
			}
			return false;
		}

		private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			e.Handled = OnRCCommand(e.Key);
		}

        private void mainControl_GotFocus(object sender, RoutedEventArgs e)
        {
			ArrowUp.Visibility = System.Windows.Visibility.Visible;
			ArrowDown.Visibility = System.Windows.Visibility.Visible;
			// This must stay paired with the removal in LostFocus, or the control would keep
			// reacting to remote commands after losing focus.
			RemoteControl.AddRCCommandHandler(this, OnRCCommand);
		}

		private void mainControl_LostFocus(object sender, RoutedEventArgs e)
		{
			ArrowUp.Visibility = System.Windows.Visibility.Hidden;
			ArrowDown.Visibility = System.Windows.Visibility.Hidden;
			RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
		}

		/// <summary>
		/// Clicking focuses the control, which runs GotFocus and so shows the arrows and hooks
		/// remote commands.
		/// </summary>
		private void mainControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			(sender as FrameworkElement).Focus();
		}

		#region Properties
		#region Duration
		public static readonly DependencyProperty DurationProperty =
			DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(EditableDurationMinutesLabel), new UIPropertyMetadata(TimeSpan.Zero));
		public TimeSpan Duration
		{
			get
			{
				return (TimeSpan)GetValue(DurationProperty);
			}
			set
			{
				SetValue(DurationProperty, value);
			}
		}
		#endregion
		#endregion
	}
}
