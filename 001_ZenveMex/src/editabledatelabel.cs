/*
 * Shows a DateTime and steps it one day at a time, with the axis set by Mode. In TopBottom (the
 * default), Up/Down change the day and Left/Right move focus; in LeftRight the roles swap.
 * Keyboard input, remote commands and clicks on the arrow elements all follow the same rules;
 * arrow clicks are translated into remote command codes and passed through OnRCCommand. The remote
 * handler is added on focus and removed on focus loss, and a mouse press focuses the element.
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
	/// Контрол, позволяющий отображать и редактировать значение даты.
	/// </summary>
	public partial class EditableDateLabel : UserControl
	{
		public EditableDateLabel()
		{
			InitializeComponent();
			// Points the style key at this type so a style keyed on EditableDateLabel is looked up
			// for it.
			this.DefaultStyleKey = typeof(EditableDateLabel);
		}

		// Using a DependencyProperty as the backing store for Date.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty DateProperty =
			DependencyProperty.Register("Date",
										typeof(DateTime),
										typeof(EditableDateLabel),
										new UIPropertyMetadata(DateTime.MinValue));

		/// <summary>
		/// In both branches the day-changing keys are handled even when the step is skipped, while
		/// focus-moving keys are handled only when MoveFocus succeeds. For example, in LeftRight
		/// mode Right on 1 March gives 2 March, and Left gives the last day of February.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (this.Mode == ArrowsMode.LeftRight)
			{
				switch (e.Key)
				{
					case Key.Right:
						this.Date = this.Date.AddDays(1);
						e.Handled = true;
						break;
					case Key.Left:
						// The step back is skipped when Date equals DateTime.MinValue, which is
						// also the property's default.
						if (this.Date > DateTime.MinValue)
						{
							this.Date = this.Date.Subtract(TimeSpan.FromDays(1));
						}
						e.Handled = true;
						break;
					case Key.Up:
						e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
						break;
					case Key.Down:
						e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						break;
				}
			}
			else
			{
				switch (e.Key)
				{
					case Key.Up:
						this.Date = this.Date.AddDays(1);
						e.Handled = true;
						break;
					case Key.Down:
						if (this.Date > DateTime.MinValue)
						{
							this.Date = this.Date.Subtract(TimeSpan.FromDays(1));
						}
						e.Handled = true;
						break;
					case Key.Left:
						e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
						break;
					case Key.Right:
						e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						break;
				}
			}

			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Mirrors OnPreviewKeyDown for remote codes and returns whether the command was used. Any
		/// code not listed for the current Mode, such as RC_Select, reaches the final return false.
		/// </summary>
		protected virtual bool OnRCCommand(RCCommands command)
		{
			if (this.Mode == ArrowsMode.LeftRight)
			{
				switch (command)
				{
					case RCCommands.RC_Right:
						this.Date = this.Date.AddDays(1);
						return true;
					case RCCommands.RC_Left:
						if (this.Date > DateTime.MinValue)
						{
							this.Date = this.Date.Subtract(TimeSpan.FromDays(1));
						}
						return true;
					case RCCommands.RC_Up:
						return this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					case RCCommands.RC_Down:
						return this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				}
			}
			else
			{
				switch (command)
				{
					case RCCommands.RC_Up:
						this.Date = this.Date.AddDays(1);
						return true;
					case RCCommands.RC_Down:
						if (this.Date > DateTime.MinValue)
						{
							this.Date = this.Date.Subtract(TimeSpan.FromDays(1));
						}
						return true;
					case RCCommands.RC_Left:
						return this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					case RCCommands.RC_Right:
						return this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				}
			}
			return false;
		}

		private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			e.Handled = OnRCCommand(e.Key);
		}

		private void mainControl_GotFocus(object sender, RoutedEventArgs e)
		{
			RemoteControl.AddRCCommandHandler(this, OnRCCommand);
		}

		private void mainControl_LostFocus(object sender, RoutedEventArgs e)
		{
			RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
		}

		/// <summary>
		/// Focuses the element this handler is attached to, when it is a FrameworkElement.
		/// </summary>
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

		/// <summary>
		/// The right arrow always means the next day: RC_Right in LeftRight mode, RC_Up in
		/// TopBottom. The result is discarded and the mouse event is not marked handled.
		/// </summary>
		private void ArrowRight_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			RCCommands ctrlCode = (this.Mode == ArrowsMode.LeftRight ? RCCommands.RC_Right : RCCommands.RC_Up);
			OnRCCommand(ctrlCode);
		}

		/// <summary>
		/// Left-arrow counterpart: RC_Left or RC_Down, i.e. the previous day.
		/// </summary>
		private void ArrowLeft_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			RCCommands ctrlCode = (this.Mode == ArrowsMode.LeftRight ? RCCommands.RC_Left : RCCommands.RC_Down);
			OnRCCommand(ctrlCode);
		}

		/// <summary>
		/// Способ перемещения контрола по датам стрелками - вверх/вниз (по умолчанию) или влево/вправо
		/// </summary>
		public ArrowsMode Mode
		{
			get
			{
				return (ArrowsMode)GetValue(ModeProperty);
			}
			set
			{
				SetValue(ModeProperty, value);
			}
		}

		// Using a DependencyProperty as the backing store for Mode.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ModeProperty =
			DependencyProperty.Register("Mode",
										typeof(ArrowsMode),
										typeof(EditableDateLabel),
										new UIPropertyMetadata(ArrowsMode.TopBottom));
	}
}
