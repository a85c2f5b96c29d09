/*
 * Shows a TimeSpan in Duration and flips the IsInEditMode flag on Return or the remote's
 * RC_Select. Outside edit mode, Down and the remote's Up/Down move focus to neighbouring elements.
 * While editing, those keys are left unhandled for the inner editors. The remote handler is
 * attached on Loaded and removed on Unloaded rather than on focus changes. editHours_Loaded puts
 * focus into the hours editor as soon as it appears.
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
	/// Interaction logic for DurationPanel.xaml
	/// </summary>
	public partial class DurationPanel : UserControl
	{
		public DurationPanel()
		{
			InitializeComponent();
			// UserControl is not focusable by default, so this is set for the Focus call in
			// OnMouseLeftButtonDown to succeed.
			this.Focusable = true;
		}

		// Using a DependencyProperty as the backing store for Duration.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty DurationProperty =
			DependencyProperty.Register("Duration",
										typeof(TimeSpan),
										typeof(DurationPanel),
										new UIPropertyMetadata(new TimeSpan(0)));

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			this.Focus();
			e.Handled = true;
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
		}

		protected void ToggleEditMode()
		{
			this.IsInEditMode = !this.IsInEditMode;
		}

		/// <summary>
		/// Return always toggles edit mode and is handled. Down is handled only outside edit mode
		/// and only if MoveFocus found a target; in edit mode it falls through to base and the
		/// child editors. Up is not intercepted here at all.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Return:
					ToggleEditMode();
					e.Handled = true;
					break;
				case Key.Down:
					if (!this.IsInEditMode)
					{
						e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
					break;
			};
			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// In edit mode RC_Up and RC_Down break out of the switch to the final return false,
		/// leaving them for the child editors. Outside edit mode the MoveFocus result is returned,
		/// so a move with no target also counts as unhandled.
		/// </summary>
		protected virtual bool OnRCCommand(RCCommands command)
		{
			switch (command)
			{
				case RCCommands.RC_Select:
					ToggleEditMode();
					return true;
				case RCCommands.RC_Up:
					if (!this.IsInEditMode)
					{
						return this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
					}
					break;
				case RCCommands.RC_Down:
					if (!this.IsInEditMode)
					{
						return this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
					break;
				default:
					return false;
			}
			return false;
		}

		private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			e.Handled = OnRCCommand(e.Key);
		}

		private void mainControl_Loaded(object sender, RoutedEventArgs e)
		{
			RemoteControl.AddRCCommandHandler(this, OnRCCommand);
		}

		private void mainControl_Unloaded(object sender, RoutedEventArgs e)
		{
			RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
		}

		/// <summary>
		/// Acts only when the sender is an EditableDurationHoursLabel; any other sender is ignored.
		/// </summary>
		private void editHours_Loaded(object sender, RoutedEventArgs e)
		{
			EditableDurationHoursLabel label = sender as EditableDurationHoursLabel;
			if (label == null)
				return;
			//устанавливаем фокус на редактируемое поле
			label.Focus();
		}

		/// <summary>
		/// Значение, отображаемое элементом управления
		/// </summary>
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
		/// <summary>
		/// Флаг, находится ли контрол в режиме редактирования
		/// </summary>
		public bool IsInEditMode
		{
			get
			{
				return (bool)GetValue(IsInEditModeProperty);
			}
			set
			{
				SetValue(IsInEditModeProperty, value);
			}
		}

		/// <summary>
		/// Флаг, находится ли контрол в режиме редактирования
		/// </summary>
		public static readonly DependencyProperty IsInEditModeProperty =
			DependencyProperty.Register("IsInEditMode",
										typeof(bool),
										typeof(DurationPanel),
										new PropertyMetadata(false));
	}
}
