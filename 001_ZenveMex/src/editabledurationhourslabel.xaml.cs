using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenveMex.Misc;
using static ProgDvbNet.COSDManager;

namespace ZenveMex
{
	/// <summary>
	/// Interaction logic for EditableDurationHoursLabel.xaml
	/// </summary>
	public partial class EditableDurationHoursLabel : System.Windows.Controls.UserControl
	{
		#region Constructor
		public EditableDurationHoursLabel()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Up adds one hour with no upper cap; Down stops below one hour in total. Left is
		/// swallowed rather than moving focus, so this field acts as the first in its row.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			TimeSpan duration = Duration;
			switch (e.Key)
			{
				case Key.Up:
					// TimeSpan.Hours is at most 23, so this test is always true; at 23 hours the
					// step carries into Days and Hours shows 0 again.
					if (duration.Hours < int.MaxValue)
					{
						duration = duration.Add(TimeSpan.FromHours(1));
						Duration = duration;
					}
					e.Handled = true;
					break;
				case Key.Down:
					// The total is checked, so a span of 1 day 0 hours steps down to 23 hours.
					if (duration.TotalHours >= 1)
					{
						duration = duration.Subtract(TimeSpan.FromHours(1));
						Duration = duration;
					}
					e.Handled = true;
					break;
				case Key.Left:
					e.Handled = true;
					break;
				case Key.Right:
					// Handled only when focus actually moved, so an unhandled Right can still
					// reach outer handlers.
					e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					break;
			}
			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Remote-control counterpart of the arrow keys; returns true for the four direction
		/// commands so the routed event stops, and false for any other command.
		/// </summary>
		protected virtual bool OnRCCommand(EKeys command)
		{
			TimeSpan duration = Duration;
			switch (command)
			{
				case EKeys.cUp:
					if (duration.Hours < int.MaxValue)
					{
						duration = duration.Add(TimeSpan.FromHours(1));
						Duration = duration;
					}
					return true;
				case EKeys.cDown:
					if (duration.TotalHours >= 1)
					{
						duration = duration.Subtract(TimeSpan.FromHours(1));
						Duration = duration;
					}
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
			// The remote handler is attached only while focused, so one remote press changes only
			// the focused field.
			RemoteControl.AddRCCommandHandler(this, OnRCCommand);
		}

		private void mainControl_LostFocus(object sender, RoutedEventArgs e)
		{
			ArrowUp.Visibility = System.Windows.Visibility.Hidden;
			ArrowDown.Visibility = System.Windows.Visibility.Hidden;
			RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
		}

		private void mainControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			(sender as FrameworkElement).Focus();
		}

		#region Properties
		#region Duration
		/// <summary>
		/// The default of TimeSpan.MinValue is negative, so less than one hour is left and Down does
		/// nothing until a real duration is bound.
		/// </summary>
		public static readonly DependencyProperty DurationProperty =
			DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(EditableDurationHoursLabel), new UIPropertyMetadata(TimeSpan.MinValue));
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
