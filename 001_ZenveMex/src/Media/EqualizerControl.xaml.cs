/*
 * Code-behind for a WPF equalizer panel, exposing band gains, preamp, on/off flags, spectrum
 * sizing and command hooks as dependency properties for the XAML and the view model to bind.
 * Resizing the spectrum area recomputes how many lines fit and how wide they are. The presets
 * button gets its context menu positioned and given the Presets view model taken from the
 * DataContext. Keyboard input is forwarded to RemoteControl.RCCommandCallback, and routed
 * remote-control commands arriving at Equalizer_OnRCCommand go through ProcessRcKey. ProcessRcKey
 * turns OK and the arrow keys into focus moves, slider steps and flag changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenveMex.UserControls;
using ZenveMex.Misc;
using ProgDvbNet;

namespace ZenveMex.Media
{
	/// <summary>
	/// Interaction logic for EqualizerControl.xaml
	/// </summary>
	public partial class EqualizerControl : UserControl
	{
		/// <summary>
		/// Upper bound on spectrum lines. When the width would fit this many or more, the size
		/// handler caps the count here and widens each line instead.
		/// </summary>
		private const int MaxSpectrCount = 50;

		/// <summary>
		/// Executed with a null parameter by HideButton_Click, and only when it is set. With no
		/// command bound, the click does nothing.
		/// </summary>
		public static readonly DependencyProperty CloseCommandProperty =
			DependencyProperty.Register("CloseCommand", typeof(ICommand), typeof(EqualizerControl), new UIPropertyMetadata(null));

		public ICommand CloseCommand
		{
			set { this.SetValue(EqualizerControl.CloseCommandProperty, value); }
			get { return (ICommand)this.GetValue(EqualizerControl.CloseCommandProperty); }
		}

		public static readonly DependencyProperty ResetCommandProperty =
			DependencyProperty.Register("ResetCommand", typeof(ICommand), typeof(EqualizerControl), new UIPropertyMetadata(null));

		public ICommand ResetCommand
		{
			set { this.SetValue(EqualizerControl.ResetCommandProperty, value); }
			get { return (ICommand)this.GetValue(EqualizerControl.ResetCommandProperty); }
		}


		/// <summary>
		/// Executed with a null parameter each time EnabledButton raises Checked. Only Checked is
		/// handled, so unchecking does not run it.
		/// </summary>
		public static readonly DependencyProperty UpdateEnabledCommandProperty =
			DependencyProperty.Register("UpdateEnabledCommand", typeof(ICommand), typeof(EqualizerControl), new UIPropertyMetadata(null));

		public ICommand UpdateEnabledCommand
		{
			set { this.SetValue(EqualizerControl.UpdateEnabledCommandProperty, value); }
			get { return (ICommand)this.GetValue(EqualizerControl.UpdateEnabledCommandProperty); }
		}


		/// <summary>
		/// Written only by SpectrumVisualization_SizeChanged, always to a value from 1 to
		/// MaxSpectrCount.
		/// </summary>
		public static readonly DependencyProperty SpectrCountProperty =
			DependencyProperty.Register("SpectrCount", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int SpectrCount
		{
			set { this.SetValue(EqualizerControl.SpectrCountProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.SpectrCountProperty); }
		}


		/// <summary>
		/// Mirrors the spectrum area's ActualHeight on every resize and is pushed on to the graph's
		/// Maximum.
		/// </summary>
		public static readonly DependencyProperty SpectrumMaximumHeightProperty =
			DependencyProperty.Register("SpectrumMaximumHeight", typeof(double), typeof(EqualizerControl), new UIPropertyMetadata());

		public double SpectrumMaximumHeight
		{
			set { this.SetValue(EqualizerControl.SpectrumMaximumHeightProperty, value); }
			get { return (double)this.GetValue(EqualizerControl.SpectrumMaximumHeightProperty); }
		}


		public static readonly DependencyProperty Band60Property =
			DependencyProperty.Register("Band60", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band60
		{
			set { this.SetValue(EqualizerControl.Band60Property, value); }
			get { return (int)this.GetValue(EqualizerControl.Band60Property); }
		}

		public static readonly DependencyProperty Band160Property =
			DependencyProperty.Register("Band160", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band160
		{
			set { this.SetValue(EqualizerControl.Band160Property, value); }
			get { return (int)this.GetValue(EqualizerControl.Band160Property); }
		}

		public static readonly DependencyProperty Band310Property =
			DependencyProperty.Register("Band310", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band310
		{
			set { this.SetValue(EqualizerControl.Band310Property, value); }
			get { return (int)this.GetValue(EqualizerControl.Band310Property); }
		}

		public static readonly DependencyProperty Band600Property =
			DependencyProperty.Register("Band600", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band600
		{
			set { this.SetValue(EqualizerControl.Band600Property, value); }
			get { return (int)this.GetValue(EqualizerControl.Band600Property); }
		}

		public static readonly DependencyProperty Band1KProperty =
			DependencyProperty.Register("Band1K", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata(0));

		public int Band1K
		{
			set { this.SetValue(EqualizerControl.Band1KProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.Band1KProperty); }
		}

		public static readonly DependencyProperty Band3KProperty =
			DependencyProperty.Register("Band3K", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band3K
		{
			set { this.SetValue(EqualizerControl.Band3KProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.Band3KProperty); }
		}

		public static readonly DependencyProperty Band6KProperty =
			DependencyProperty.Register("Band6K", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band6K
		{
			set { this.SetValue(EqualizerControl.Band6KProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.Band6KProperty); }
		}

		public static readonly DependencyProperty Band12KProperty =
			DependencyProperty.Register("Band12K", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band12K
		{
			set { this.SetValue(EqualizerControl.Band12KProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.Band12KProperty); }
		}

		public static readonly DependencyProperty Band14KProperty =
			DependencyProperty.Register("Band14K", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band14K
		{
			set { this.SetValue(EqualizerControl.Band14KProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.Band14KProperty); }
		}

		public static readonly DependencyProperty Band16KProperty =
			DependencyProperty.Register("Band16K", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int Band16K
		{
			set { this.SetValue(EqualizerControl.Band16KProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.Band16KProperty); }
		}

		/// <summary>
		/// Stepped by m_VolumeStep when EqPreAmp has focus and Left or Right is pressed. Nothing
		/// here clamps it to a range.
		/// </summary>
		public static readonly DependencyProperty PreAmpProperty =
			DependencyProperty.Register("PreAmp", typeof(Int32), typeof(EqualizerControl), new UIPropertyMetadata());

		public int PreAmp
		{
			set { this.SetValue(EqualizerControl.PreAmpProperty, value); }
			get { return (int)this.GetValue(EqualizerControl.PreAmpProperty); }
		}

		public static readonly DependencyProperty IsControlsEnabledProperty =
			DependencyProperty.Register("IsControlsEnabled", typeof(bool), typeof(EqualizerControl), new UIPropertyMetadata());

		public bool IsControlsEnabled
		{
			set { this.SetValue(EqualizerControl.IsControlsEnabledProperty, value); }
			get { return (bool)this.GetValue(EqualizerControl.IsControlsEnabledProperty); }
		}

		public static readonly DependencyProperty ActionTextProperty =
			DependencyProperty.Register("ActionText", typeof(string), typeof(EqualizerControl), new UIPropertyMetadata());

		public string ActionText
		{
			set { this.SetValue(EqualizerControl.ActionTextProperty, value); }
			get { return (string)this.GetValue(EqualizerControl.ActionTextProperty); }
		}

		public static readonly DependencyProperty MaximumProperty =
			DependencyProperty.Register("Maximum", typeof(double), typeof(EqualizerControl), new UIPropertyMetadata());

		public double Maximum
		{
			set { this.SetValue(EqualizerControl.MaximumProperty, value); }
			get { return (double)this.GetValue(EqualizerControl.MaximumProperty); }
		}

		/// <summary>
		/// Set to true by the OK key when OnButton is focused. Nothing in this class sets it back
		/// to false; the same holds for IsOff below.
		/// </summary>
		public static readonly DependencyProperty IsOnProperty =
			DependencyProperty.Register("IsOn", typeof(bool), typeof(EqualizerControl), new UIPropertyMetadata(false));

		public bool IsOn
		{
			set { this.SetValue(EqualizerControl.IsOnProperty, value); }
			get { return (bool)this.GetValue(EqualizerControl.IsOnProperty); }
		}

		public static readonly DependencyProperty IsOffProperty =
			DependencyProperty.Register("IsOff", typeof(bool), typeof(EqualizerControl), new UIPropertyMetadata(false));

		public bool IsOff
		{
			set { this.SetValue(EqualizerControl.IsOffProperty, value); }
			get { return (bool)this.GetValue(EqualizerControl.IsOffProperty); }
		}

		public static readonly DependencyProperty IsPresentProperty =
			DependencyProperty.Register("IsPresent", typeof(bool), typeof(EqualizerControl), new UIPropertyMetadata());

		public bool IsPresent
		{
			set { this.SetValue(EqualizerControl.IsPresentProperty, value); }
			get { return (bool)this.GetValue(EqualizerControl.IsPresentProperty); }
		}

		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register("ItemsSource", typeof(GraphCollection), typeof(EqualizerControl), new UIPropertyMetadata());

		public GraphCollection ItemsSource
		{
			set { this.SetValue(EqualizerControl.ItemsSourceProperty, value); }
			get { return (GraphCollection)this.GetValue(EqualizerControl.ItemsSourceProperty); }
		}


		/// <summary>
		/// Hooking ContextMenuOpening means a menu opened by any route, not just
		/// PresetsButton_Click, gets the presets view model as its DataContext.
		/// </summary>
		public EqualizerControl()
		{
			InitializeComponent();
			this.PresetsButton.ContextMenuOpening += PresetsButton_ContextMenuOpening;
		}

		/// <summary>
		/// Positions the presets menu relative to the button, preselects the first preset and
		/// returns the Presets view model. It requires the DataContext to be an EqualizerViewModel.
		/// </summary>
		private EqPresetsContextMenuViewModel InitAndSetVM(bool byRightKey)
		{
			EqPresetsContextMenuViewModel vm = (DataContext as EqualizerViewModel).Presets;

			#region ContextMenu offset
			ContextMenuService.SetPlacementTarget(PresetsButton.ContextMenu, PresetsButton);
			ContextMenuService.SetPlacement(PresetsButton.ContextMenu, System.Windows.Controls.Primitives.PlacementMode.Relative);
			// The menu height is assumed to be 90 per item. With 3 presets the vertical offset is
			// -(22.5 + 6 + 270) = -298.5 and the horizontal offset is -28.5, so the menu opens
			// above and to the left of the button's top-left corner.
			int contextMenuItemHeight = 90;
			int totalContextMenuHeight = contextMenuItemHeight * vm.Items.Count;

			double verticalOffset = 0 - (45 / 2.0 + 6 + (double)totalContextMenuHeight);
			double horisontalOffset = 0 - (45 / 2.0 + 6);

			ContextMenuService.SetVerticalOffset(PresetsButton.ContextMenu, verticalOffset);
			ContextMenuService.SetHorizontalOffset(PresetsButton.ContextMenu, horisontalOffset);
			#endregion

			// Guarding the count leaves an empty preset list without a selection instead of
			// indexing past the end.
			if (vm.Items.Count > 0)
			{
				vm.Items[0].IsSelected = true;
			}
			return vm;
		}

		void PresetsButton_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
		{
			var vm = InitAndSetVM(false);
			PresetsButton.ContextMenu.DataContext = vm;
		}

		/// <summary>
		/// Keeps the spectrum's height scale and line layout in step with the control's current
		/// size.
		/// </summary>
		private void SpectrumVisualization_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			SpectrumMaximumHeight = SpectrumVisualization.ActualHeight;
			SpectrumVisualization.Maximum = SpectrumMaximumHeight;

			//Вертикальное число линий
			int width = (int)((System.Windows.Controls.Grid)SpectrumVisualization.Content).ActualWidth;
			// Each line takes LineWidth plus one pixel of gap. A 300-pixel grid with LineWidth 6
			// gives 300 / 7 = 42 lines. A 700-pixel grid gives 100, which is capped to 50.
			int spectrCount = Math.Min(MaxSpectrCount, width / (SpectrumVisualization.LineWidth+1));

			if (spectrCount < 1)//Сохраняем минимальную ширину линии для динамического изменения количества. Это печальный компромис, но выбор между красивым графиком и статичной штукой
			{
				spectrCount = 1;
			}
			else if (spectrCount == MaxSpectrCount)
			{
				// At the cap the lines grow to fill the width, for example 700 / 50 = 14. Later,
				// narrower sizes divide by this larger width, because nothing here shrinks
				// LineWidth back.
				SpectrumVisualization.LineWidth = (int)SpectrumVisualization.ActualWidth / spectrCount;
			}

			SpectrCount = spectrCount;
		}

		private void EnabledButton_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (UpdateEnabledCommand != null)
			{
				UpdateEnabledCommand.Execute(null);
			}
		}

		private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Routes remote-control commands raised from the list box through the same key handling as
		/// the rest of the panel.
		/// </summary>
		private void LisBox_OnRCCommand(object sender, ZenveMex.Misc.RCCommandRoutedEventArgs e)
		{
			Equalizer_OnRCCommand(sender, e);
		}

		/// <summary>
		/// The bottom row of buttons, where Left and Right move focus rather than change a value.
		/// </summary>
		private bool IsLowPanel(object obj)
		{
			return obj == OnButton || obj == OffButton || obj == ResetButton || obj == PresetsButton;
		}

		private bool IsHighPanel(object obj)
		{
			return obj is System.Windows.Controls.Slider;
		}

		#region Rc Commands
		/// <summary>
		/// The event is marked handled only when ProcessRcKey consumed the key, so unhandled keys
		/// keep routing to parents.
		/// </summary>
		internal void Equalizer_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			e.Handled = ProcessRcKey(e.Key);
		}

		/// <summary>
		/// Returns true for OK, Left, Right, Down and Up whenever something has focus and the
		/// presets menu is closed. Any other key, or no focused element, returns false.
		/// </summary>
		internal bool ProcessRcKey(COSDManager.EKeys key)
		{
			// While the presets menu is open, keys are left unhandled so the menu can process them
			// itself.
			if (PresetsButton.ContextMenu.IsOpen)
			{
				return false;
			}

			var focusedItem = Keyboard.FocusedElement;

			if (focusedItem == null)
			{
				return false;
			}
			
			switch (key)
			{
				// OK leaves a slider by sending focus to HideButton, sets IsOn or IsOff for those
				// two buttons, and flips a focused toggle.
				case COSDManager.EKeys.KEY_OK:
					if (focusedItem is System.Windows.Controls.Slider)
					{
						HideButton.Focus();
					}
					else if (focusedItem == OffButton)
					{
						IsOff = true;
					}
					else if (focusedItem == OnButton)
					{
						IsOn = true;
					}
					else if (focusedItem is System.Windows.Controls.Primitives.ToggleButton)//Чекбокс
					{
						(focusedItem as System.Windows.Controls.Primitives.ToggleButton).IsChecked = !(focusedItem as System.Windows.Controls.Primitives.ToggleButton).IsChecked;
					}
					else if (focusedItem is System.Windows.Controls.RadioButton)
					{
						(focusedItem as System.Windows.Controls.RadioButton).RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, focusedItem));
					}

					// This test is separate from the chain above, so any focused Button also gets
					// a Click raised after whichever branch matched.
					if (focusedItem is System.Windows.Controls.Button)
					{
						(focusedItem as System.Windows.Controls.Button).RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, focusedItem));
					}
					return true;
				// On the button row, Left moves focus upward, and only when m_bСyclicMoving is
				// set. On sliders it lowers the value by m_VolumeStep, which Slider coerces into
				// its own Minimum..Maximum range.
				case COSDManager.EKeys.KEY_LEFT:
					if (IsLowPanel(focusedItem))
					{
						if (CMyOptions._m.UI.m_bСyclicMoving)
						{
							(focusedItem as System.Windows.UIElement).MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Up));
						}
					}
					else if (focusedItem == EqPreAmp)
					{
						// EqPreAmp is checked before the generic Slider case, so its key changes
						// PreAmp instead of the focused slider's Value.
						PreAmp -= CMyOptions._m.UI.m_VolumeStep;
					}
					else if (focusedItem is System.Windows.Controls.Slider)
					{
						(focusedItem as System.Windows.Controls.Slider).Value -= CMyOptions._m.UI.m_VolumeStep;
					}
					return true;
				// On the button row, Right always moves focus right, with no option check.
				// Otherwise it raises the value by one step, mirroring Left.
				case COSDManager.EKeys.KEY_RIGHT:
					if (IsLowPanel(focusedItem))
					{
						(focusedItem as System.Windows.UIElement).MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Right));
					}
					else
						if (focusedItem == EqPreAmp)
						{
							PreAmp += CMyOptions._m.UI.m_VolumeStep;
						}
						else if (focusedItem is System.Windows.Controls.Slider)
						{
							(focusedItem as System.Windows.Controls.Slider).Value += CMyOptions._m.UI.m_VolumeStep;
						}
					return true;

				// Down follows tab order except from the 16K band, which jumps to EqPreAmp instead
				// of the element that follows in tab order.
				case COSDManager.EKeys.KEY_DOWN:
					if (focusedItem is System.Windows.UIElement)
					{
						if (Band16KControl.IsFocused)
						{
							EqPreAmp.Focus();
						}
						else
						{
							(focusedItem as System.Windows.UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						}
					}
					return true;
				// Up follows reverse tab order, except that EqPreAmp jumps to HideButton.
				case COSDManager.EKeys.KEY_UP:
					if (focusedItem is System.Windows.UIElement)
					{
						if (OnButton.IsFocused)
						{
							(focusedItem as UIElement).MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Previous));
						}
						else if (EqPreAmp.IsFocused)
						{
							HideButton.Focus();
						}
						else
						{
							(focusedItem as UIElement).MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Previous));
						}
					}
					return true;
			}

			// Keys outside the five above are reported as not handled.
			return false;
		}

		/// <summary>
		/// Every key goes to the remote-control callback, and the preview event is marked handled
		/// so the controls do not also apply their own default key behaviour.
		/// </summary>
		private void BasePopupWindow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			RemoteControl.RCCommandCallback(e);
			e.Handled = true;
		}
		#endregion

		private void ResetButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (ResetCommand != null)
				ResetCommand.Execute(null);
		}

		/// <summary>
		/// Opens the menu explicitly. Setting SelectedItem after IsOpen makes the first preset the
		/// selected entry when the menu appears.
		/// </summary>
		private void PresetsButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			var vm = InitAndSetVM(false);

			PresetsButton.ContextMenu.DataContext = vm;
			PresetsButton.ContextMenu.IsOpen = true;

			vm.SelectedItem = vm.Items[0];
		}

		private void HideButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (CloseCommand != null)
				CloseCommand.Execute(null);
		}

		/// <summary>
		/// Swallowing the right-button release stops right-click from opening the presets menu, so
		/// it opens only through Click.
		/// </summary>
		private void PresetsButton_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			e.Handled = true;
		}
	}
}
