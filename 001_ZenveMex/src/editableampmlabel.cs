/*
 * Shows and edits the AM/PM half of a DateTime by shifting it twelve hours. Up/Down keys and the
 * remote's RC_Up/RC_Down change Date, and Left/Right move focus. Every Date change runs
 * DatePropertyChanged, which refreshes PATH_TextAMPM with the "tt" designator. While focused, the
 * control shows its ArrowUp/ArrowDown indicators and registers its remote handler. Losing focus
 * hides them and removes the handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenveMex.Misc;
using RCCommands = ProgDvbNet.COSDManager.EKeys;

namespace ZenveMex
{
	/// <summary>
	/// Interaction logic for EditableAMPMLabel.xaml
	/// </summary>
	public partial class EditableAMPMLabel : UserControl
	{
		public EditableAMPMLabel()
		{
			InitializeComponent();
		}

		// Using a DependencyProperty as the backing store for Date.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty DateProperty =
			DependencyProperty.Register("Date",
										typeof(DateTime),
										typeof(EditableAMPMLabel),
										new UIPropertyMetadata(DateTime.MinValue, DatePropertyChanged));

		/// <summary>
		/// Up and Down are always handled. Left and Right are handled only if MoveFocus found a
		/// target; otherwise they continue to base and parents.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Up:
					Increase();
					e.Handled = true;
					break;
				case Key.Down:
					Decrease();
					e.Handled = true;
					break;
				case Key.Left:
					e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					break;
				case Key.Right:
					e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					break;
			}
			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Toggles the half of the day without changing the date. For example, 14:30 has Hour 14,
		/// so 12 hours are subtracted to give 02:30 on the same day, and 02:30 goes the other way
		/// to 14:30. Because the hour stays within 0-23 either way, the day never changes.
		/// </summary>
		private void Increase()
		{
			DateTime newValue = this.Date;
			if (newValue.Hour >= 12)
			{
				newValue = newValue.Subtract(TimeSpan.FromHours(12));
			}
			else
			{
				newValue = newValue.AddHours(12);
			}
			this.Date = newValue;
		}

		/// <summary>
		/// Same toggle with the test reversed; with only two states, Decrease gives the same result
		/// as Increase.
		/// </summary>
		private void Decrease()
		{
			DateTime newValue = this.Date;
			if (newValue.Hour < 12)
			{
				newValue = newValue.AddHours(12);
			}
			else
			{
				newValue = newValue.Subtract(TimeSpan.FromHours(12));
			}
			this.Date = newValue;
		}

		/// <summary>
		/// Every listed command returns true, including the focus moves, whether or not MoveFocus
		/// succeeded; other commands return false.
		/// </summary>
		protected virtual bool OnRCCommand(RCCommands command)
		{
			switch (command)
			{
				case RCCommands.RC_Up:
					Increase();
					break;
				case RCCommands.RC_Down:
					Decrease();
					break;
				case RCCommands.RC_Left:
					this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					break;
				case RCCommands.RC_Right:
					this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					break;
				default:
					return false;
			}

			return true;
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

		private void mainControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			FrameworkElement element = sender as FrameworkElement;
			if (element != null)
			{
				element.Focus();
			}
		}

		/// <summary>
		/// Дата и время, которые отображаются для редактирования
		/// </summary>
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
			EditableAMPMLabel ctrl = d as EditableAMPMLabel;
			ctrl.OnDateChanged();
		}

		/// <summary>
		/// The "tt" format uses the current culture's AM/PM designators, so the shown text depends
		/// on the culture and can be empty where the culture defines none.
		/// </summary>
		private void OnDateChanged()
		{
			this.PATH_TextAMPM.Text = this.Date.ToString("tt");
		}
	}
}
