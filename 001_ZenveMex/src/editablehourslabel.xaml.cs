/*
 * Shows and edits the hour of a DateTime with arrow keys or remote-control commands, cycling
 * within the current half of the day so AM stays AM, PM stays PM, and the calendar date is never
 * changed. Each Up or Down step sets the Date dependency property, and its change callback
 * rewrites the displayed text in 24-hour or 12-hour form. The remote handler is attached on
 * GotFocus and detached on LostFocus, so commands arrive only while the control is focused.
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
	/// Interaction logic for EditableHoursLabel.xaml
	/// </summary>
	public partial class EditableHoursLabel : System.Windows.Controls.UserControl
	{
		#region Constructor
		public EditableHoursLabel()
		{
			InitializeComponent();
		}
		#endregion

		#region Member functions
		protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Up:
					DateTime date = Date;
					// Hours 0–10 and 12–22 step forward by one, while 11 and 23 wrap back 11
					// hours, so 11:00 becomes 00:00 and 23:00 becomes 12:00.
					if (date.Hour < 11 || (date.Hour >= 12 && date.Hour < 23))
					{
						date = date.AddHours(1);
					}
					else
					{
						date = date.Subtract(TimeSpan.FromHours(11));
					}
					Date = date;
					e.Handled = true;
					break;
				case Key.Down:
					date = Date;
					// This is the inverse wrap: 00:00 becomes 11:00 and 12:00 becomes 23:00. From
					// the default DateTime.MinValue it adds hours rather than subtracting, so it
					// cannot go below the minimum.
					if (date.Hour == 0 || date.Hour == 12)
					{
						date = date.AddHours(11);
					}
					else
					{
						date = date.Subtract(TimeSpan.FromHours(1));
					}
					Date = date;
					e.Handled = true;
					break;
				case Key.Left:
					// Handled is true only when focus actually moved to a neighbour.
					e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					break;
				case Key.Right:
					e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					break;
			}
			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Duplicates the keyboard steps for remote commands. The arrows always report handled, and
		/// anything else returns false.
		/// </summary>
		protected virtual bool OnRCCommand(EKeys command)
		{
			DateTime date;
			switch (command)
			{
				case EKeys.cUp:
					date = Date;
					if (date.Hour < 11 || (date.Hour >= 12 && date.Hour < 23))
					{
						date = date.AddHours(1);
					}
					else
					{
						date = date.Subtract(TimeSpan.FromHours(11));
					}
					Date = date;
					return true;
				case EKeys.cDown:
					date = Date;
					if (date.Hour == 0 || date.Hour == 12)
					{
						date = date.AddHours(11);
					}
					else
					{
						date = date.Subtract(TimeSpan.FromHours(1));
					}
					Date = date;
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
			RemoteControl.AddRCCommandHandler(this, OnRCCommand);
		}

		private void mainControl_LostFocus(object sender, RoutedEventArgs e)
		{
			ArrowUp.Visibility = System.Windows.Visibility.Hidden;
			ArrowDown.Visibility = System.Windows.Visibility.Hidden;
			RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
		}

		/// <summary>
		/// Clicking focuses the control, which triggers GotFocus to show the arrows and register
		/// for remote commands.
		/// </summary>
		private void mainControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			(sender as FrameworkElement).Focus();
		}
		#endregion

		#region Properties
		#region Date
		/// <summary>
		/// Every change to Date, including each arrow step, refreshes the text through
		/// DatePropertyChanged.
		/// </summary>
		public static readonly DependencyProperty DateProperty =
			DependencyProperty.Register("Date", typeof(DateTime), typeof(EditableHoursLabel), new UIPropertyMetadata(DateTime.MinValue, DatePropertyChanged));
		public DateTime Date
		{
			get
			{
				return (DateTime)GetValue(DateProperty);
			}
			set
			{
				SetValue(DateProperty, value);
			}
		}

		private static void DatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as EditableHoursLabel).OnDateChanged();
		}

		/// <summary>
		/// The text is set only from the two change callbacks. In 12-hour mode the format "h " is
		/// used because a lone "h" would be read as a standard format string and throw; the
		/// trailing space is then trimmed. So 15:00 shows "3", while 24-hour mode shows "15", and
		/// 07:00 shows "07".
		/// </summary>
		private void OnDateChanged()
		{
			PATH_TextHours.Text = Is24HoursMode ? Date.ToString("HH") : Date.ToString("h ").TrimEnd(' ');
		}
		#endregion

		#region Is24HoursMode
		/// <summary>
		/// Switching modes redraws the same Date through OnDateChanged.
		/// </summary>
		public static readonly DependencyProperty Is24HoursModeProperty =
			DependencyProperty.Register("Is24HoursMode", typeof(bool), typeof(EditableHoursLabel), new UIPropertyMetadata(true, Is24HoursModePropertyChanged));
		public bool Is24HoursMode
		{
			get
			{
				return (bool)GetValue(Is24HoursModeProperty);
			}
			set
			{
				SetValue(Is24HoursModeProperty, value);
			}
		}

		private static void Is24HoursModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as EditableHoursLabel).OnDateChanged();
		}
		#endregion

		#endregion
	}
}
