/*
 * A focusable check label: Return or the remote's RC_Select flips IsChecked, while Up/Down in
 * either input move focus to the previous or next element. Keyboard input goes through
 * OnPreviewKeyDown and remote commands through the handler that mainControl_GotFocus adds and
 * mainControl_LostFocus removes, so remote input is tied to the focused period. A left click
 * focuses the control, which in turn attaches that handler.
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
	/// Interaction logic for CheckableLabel.xaml
	/// </summary>
	public partial class CheckableLabel : UserControl
	{
		public CheckableLabel()
		{
			InitializeComponent();
		}

		// Using a DependencyProperty as the backing store for Caption.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty CaptionProperty =
			DependencyProperty.Register("Caption",
										typeof(string),
										typeof(CheckableLabel),
										new UIPropertyMetadata(string.Empty));

		// Using a DependencyProperty as the backing store for IsChecked.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsCheckedProperty =
			DependencyProperty.Register("IsChecked",
										typeof(bool),
										typeof(CheckableLabel),
										new UIPropertyMetadata(false));

		/// <summary>
		/// Taking focus on click makes the control active for keys and remote commands; marking the
		/// press handled stops it from bubbling to parent elements.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			this.Focus();
			e.Handled = true;
		}

		/// <summary>
		/// Return toggles IsChecked and Up/Down move focus, and each of these keys is marked
		/// handled even when MoveFocus finds no target, so none of them reaches parents; base is
		/// still called afterwards.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Return:
					this.IsChecked = !this.IsChecked;
					e.Handled = true;
					break;
				case Key.Up:
					this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					e.Handled = true;
					break;
				case Key.Down:
					this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					e.Handled = true;
					break;
			};

			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Remote counterpart of OnPreviewKeyDown: RC_Select toggles and RC_Up/RC_Down move focus,
		/// each returning true to claim the command; any other code returns false and stays
		/// unhandled.
		/// </summary>
		protected virtual bool OnRCCommand(RCCommands command)
		{
			switch (command)
			{
				case RCCommands.RC_Select:
					this.IsChecked = !this.IsChecked;
					return true;
				case RCCommands.RC_Up:
					this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					return true;
				case RCCommands.RC_Down:
					this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Adapts the routed remote event to the virtual overload and copies its verdict into
		/// Handled.
		/// </summary>
		private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			e.Handled = OnRCCommand(e.Key);
		}

		public string Caption
		{
			get
			{
				return (String)GetValue(CaptionProperty);
			}
			set
			{
				SetValue(CaptionProperty, value);
			}
		}

		public bool IsChecked
		{
			get
			{
				return (bool)GetValue(IsCheckedProperty);
			}
			set
			{
				SetValue(IsCheckedProperty, value);
			}
		}

		private void mainControl_GotFocus(object sender, RoutedEventArgs e)
		{
			RemoteControl.AddRCCommandHandler(this, OnRCCommand);
		}

		private void mainControl_LostFocus(object sender, RoutedEventArgs e)
		{
			RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
		}
	}
}
