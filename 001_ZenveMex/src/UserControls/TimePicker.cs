/*
 * Turns a read-only text box into an hours:minutes editor driven by remote-control keys. The EPG
 * key toggles IsEditMode, and entering edit mode selects the hours characters. While editing, left
 * and right move the selection between hours and minutes, up and down step the selected number,
 * and digit keys type into it, each by rewriting SelectedText. Leaving edit mode parses Text back
 * into SelectedTime, whose change handler reformats Text. Outside edit mode the arrow keys move
 * keyboard focus instead.
 */
using System;
using System.Windows;
using System.Windows.Input;
using static ProgDvbNet.COSDManager;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
	internal class TimePicker : System.Windows.Controls.TextBox
	{
		#region Constructor
		public TimePicker()
		{
			IsReadOnly = true;
			MaxLength = 10;
			RemoteControl.AddRCCommandHandler(this, new RoutedRCCommandEventHandler(OnRCCommand));
			// The change callback does not run for the default value, so the text is set here; a
			// zero SelectedTime shows as 00:00.
			Text = Format(SelectedTime);
		}
		#endregion

		#region properties and dependency properties

		public bool IsEditMode
		{
			get { return (bool)GetValue(IsEditModeProperty); }
			set { SetValue(IsEditModeProperty, value); }
		}

		// Using a DependencyProperty as the backing store for IsEditMode.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsEditModeProperty =
			DependencyProperty.Register("IsEditMode", typeof(bool), typeof(TimePicker), new UIPropertyMetadata(false, IsEditModeChanged));

		public TimeSpan SelectedTime
		{
			get { return (TimeSpan)GetValue(SelectedTimeProperty); }
			set { SetValue(SelectedTimeProperty, value); }
		}

		// Using a DependencyProperty as the backing store for SelectedTime.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SelectedTimeProperty =
			DependencyProperty.Register("SelectedTime", typeof(TimeSpan), typeof(TimePicker), new UIPropertyMetadata(TimeSpan.Zero, SelectedTimeChanged));
		#endregion

		#region TimePart and support
		enum TimePart
		{
			Hours,
			Mininutes,
			None,
		}

		/// <summary>
		/// Every assignment reselects the matching characters and resets digit entry, even when the
		/// part is unchanged.
		/// </summary>
		private TimePart CurrentTimePart
		{
			set
			{
				_currentTimePart = value;
				CurrentTimePartChanged();
			}
		}
		
		/// <summary>
		/// Moving left stops at Hours instead of wrapping.
		/// </summary>
		private static TimePart GetPrevTimePart(TimePart currentTimePart)
		{
			switch (currentTimePart)
			{
				case TimePart.Hours:
					return TimePart.Hours;
				case TimePart.Mininutes:
					return (TimePart.Hours);
				default:
					return TimePart.None;
			}
		}

		/// <summary>
		/// Moving right wraps from Minutes back to Hours. None stays None in both directions, so
		/// once edit mode starts at Hours the part is only ever Hours or Minutes.
		/// </summary>
		private static TimePart GetNextTimePart(TimePart currentTimePart)
		{
			switch (currentTimePart)
			{
				case TimePart.Hours:
					return TimePart.Mininutes;
				case TimePart.Mininutes:
					return (TimePart.Hours);
				default:
					return TimePart.None;
			}
		}
		#endregion

		#region Edit support

		/// <summary>
		/// The ranges match Format's fixed layout: characters 0 and 1 hold the hours, and
		/// characters 3 and 4 hold the minutes.
		/// </summary>
		private void SelectCurrentPart()
		{
			switch (_currentTimePart)
			{
				case TimePart.Hours:
					SelectionStart = 0;
					SelectionLength = 2;
					break;
				case TimePart.Mininutes:
					SelectionStart = 3;
					SelectionLength = 2;
					break;
				default:
					SelectionStart = 0;
					SelectionLength = 0;
					break;
			}
		}

		private void CurrentTimePartChanged()
		{
			SelectCurrentPart();
			_firstTime = true;
		}

		private void DecreaseCurrentTimePart()
		{
			string valueStr = GetCurrentPartValue();
			// With nothing selected, as when the part is None, nothing changes. Stepping stops at
			// 0 here and at the part's maximum when increasing, with no wrapping.
			if (string.IsNullOrEmpty(valueStr))
				return;
			int value = int.Parse(valueStr);
			if (value > 0)
			{
				--value;
				SetCurrentPartValue(value);
			}
		}

		private void SetCurrentPartValue(int value)
		{
			if (_currentTimePart == TimePart.None)
				return;
			SelectedText = value.ToString("D2");
		}

		private string GetCurrentPartValue()
		{
			return (SelectedText);
		}

		private void IncreaseCurrentTimePart()
		{
			string valueStr = GetCurrentPartValue();
			if (string.IsNullOrEmpty(valueStr))
				return;
			int value = int.Parse(valueStr);

			int maxVal = GetMaxValueForCurrentTimePart();
			if (value < maxVal)
			{
				++value;
				SetCurrentPartValue(value);
			}
		}

		private int GetMaxValueForCurrentTimePart()
		{
			return (GetMaxValueForTimePart(_currentTimePart));
		}

		private static int GetMaxValueForTimePart(TimePart timePart)
		{
			switch (timePart)
			{
				case TimePart.Hours:
					return (23);
				case TimePart.Mininutes:
					return (59);
				default:
					// Callers reach this only in edit mode, where the part is Hours or Minutes.
					throw new ArgumentException("TimePart should be != TimePart.None");
			}
		}
		#endregion

		#region Handlers

		private static void IsEditModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TimePicker tp = (TimePicker)d;
			tp.CurrentTimePart = (((bool)e.NewValue) ? TimePart.Hours : TimePart.None);
			// Entering edit mode only selects the hours. Leaving it parses Text, whose HH:mm form
			// reads as hours and minutes, into SelectedTime.
			if ((bool)e.NewValue == true)
				return;
			tp.SelectedTime = TimeSpan.Parse(tp.Text);
		}

		protected static string Format(TimeSpan value)
		{
			// Only the Hours and Minutes components are shown, so days and seconds drop out; 1 day
			// 2:05:30 shows as 02:05.
			return value.Hours.ToString("D2") + ":" + value.Minutes.ToString("D2");
		}

		private static void SelectedTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TimePicker tp = (TimePicker)d;
			tp.Text = Format(tp.SelectedTime);
		}

		#endregion

		#region Keys handling

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			e.Handled = RemoteControl.RCCommandCallback(e);
			base.OnPreviewKeyDown(e);
		}

		private void HandleDigitKey(EKeys key)
		{
			// Maps the key to its digit by its offset from eKBD_KEY_0, which relies on the ten
			// digit keys being consecutive.
			char digChar = (char)('0' + (key - EKeys.eKBD_KEY_0));
			// The first digit after a part change replaces the value, and later digits are
			// appended to the selected text. A result above the maximum restarts from the new
			// digit alone. Example in hours with 02 selected: pressing 5 gives 025, which is 25
			// and above 23, so 05 is written; pressing 3 instead gives 23.
			int val = int.Parse(_firstTime ? digChar.ToString() : (SelectedText + digChar));
			int maxVal = GetMaxValueForCurrentTimePart();
			SetCurrentPartValue((val > maxVal) ? int.Parse(digChar.ToString()) : val);
			_firstTime = false;
		}

		private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			e.Handled = OnRCCommand(e.Key);
		}

		private bool OnRCCommand(EKeys cmd)
		{
			if (cmd == EKeys.eKBD_KEY_EPG)
			{
				IsEditMode = !IsEditMode;
				return true;
			}
			// In edit mode every command counts as handled, even ones with no case here.
			if (IsEditMode)
			{
				switch (cmd)
				{
					case EKeys.eKBD_KEY_LEFT:
						CurrentTimePart = GetPrevTimePart(_currentTimePart);
						break;
					case EKeys.eKBD_KEY_RIGHT:
						CurrentTimePart = GetNextTimePart(_currentTimePart);
						break;
					case EKeys.eKBD_KEY_UP:
						IncreaseCurrentTimePart();
						break;
					case EKeys.eKBD_KEY_DN:
						DecreaseCurrentTimePart();
						break;
					case EKeys.eKBD_KEY_0:
					case EKeys.eKBD_KEY_1:
					case EKeys.eKBD_KEY_2:
					case EKeys.eKBD_KEY_3:
					case EKeys.eKBD_KEY_4:
					case EKeys.eKBD_KEY_5:
					case EKeys.eKBD_KEY_6:
					case EKeys.eKBD_KEY_7:
					case EKeys.eKBD_KEY_8:
					case EKeys.eKBD_KEY_9:
						HandleDigitKey(cmd);
						break;

				}
				return true;
			}

			FocusNavigationDirection nextFocusCommand;

			switch (cmd)
			{
				case EKeys.eKBD_KEY_LEFT:
					nextFocusCommand = FocusNavigationDirection.Left;
					break;
				case EKeys.eKBD_KEY_RIGHT:
					nextFocusCommand = FocusNavigationDirection.Right;
					break;
				case EKeys.eKBD_KEY_DN:
					nextFocusCommand = FocusNavigationDirection.Down;
					break;
				case EKeys.eKBD_KEY_UP:
					nextFocusCommand = FocusNavigationDirection.Up;
					break;
				default:
					return (false);
			}
			// The key counts as handled only when focus actually moved; any other key returns
			// false.
			return (MoveFocus(new TraversalRequest(nextFocusCommand)));
		}
		#endregion

		private TimePart _currentTimePart;
		/// <summary>
		/// True right after the part selection changes, so the next digit starts a fresh value.
		/// </summary>
		private bool _firstTime;
	}
}
