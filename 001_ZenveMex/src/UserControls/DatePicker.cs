/*
 * A read-only text box that shows a date as dd.MM.yyyy and lets remote-control commands edit it
 * one field at a time. OK toggles IsEditMode. Entering edit mode selects the day field, and
 * leaving it parses the text back into SelectedDate. Setting SelectedDate rewrites the text. In
 * edit mode LEFT and RIGHT move the selection between fixed character ranges for day, month and
 * year, UP and DOWN step the selected value within its range, and digit keys type into it. Outside
 * edit mode the arrow keys move keyboard focus. Every edit replaces SelectedText, so all field
 * logic depends on the text keeping its fixed ten-character layout.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using ProgDvbNet;
using ZenveMex.Misc;
using EKeys = ProgDvbNet.COSDManager.EKeys;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Edits work by replacing the current selection, so _currentDatePart and the text selection
    /// must stay in step.
    /// </summary>
    class DatePicker : System.Windows.Controls.TextBox
    {
        #region enums
        /// <summary>
        /// Each value names one field of dd.MM.yyyy. None means no field is selected, as outside
        /// edit mode.
        /// </summary>
        enum DatePart
        {
            Day = 0,
            Month = 1,
            Year = 2,
            None = 3,
        }

        #endregion

        #region DependencyProperties

        /// <summary>
        /// False by default. Turning it on selects the day field, and turning it off commits the
        /// text to SelectedDate.
        /// </summary>
        public static readonly DependencyProperty IsEditModeProperty =
          DependencyProperty.Register("IsEditMode", typeof(bool), typeof(DatePicker),
            new UIPropertyMetadata(false, IsEditModeChanged));

        public bool IsEditMode
        {
            get { return (bool)GetValue(IsEditModeProperty); }
            set { SetValue(IsEditModeProperty, value); }
        }

		/// <summary>
		/// Defaults to DateTime.MinValue, which the constructor shows as 01.01.0001.
		/// </summary>
		public static readonly DependencyProperty SelectedDateProperty =
		  DependencyProperty.Register("SelectedDate", typeof(DateTime), typeof(DatePicker),
			new UIPropertyMetadata(DateTime.MinValue, SelectedDateChanged));

		public DateTime SelectedDate
		{
			get { return (DateTime)GetValue(SelectedDateProperty); }
			set { SetValue(SelectedDateProperty, value); }
		}


		DatePart _currentDatePart = DatePart.None;
        /// <summary>
        /// Write-only. Setting it also reselects the field's characters and sets _firstTime.
        /// </summary>
        DatePart CurrentDatePart
        {
            set
            {
                _currentDatePart = value;
                CurrentDatePartChanged();
            }
        }

        /// <summary>
        /// True just after a field is selected, so the next digit starts a new value instead of
        /// appending to the old one.
        /// </summary>
        bool _firstTime = false;

        #endregion

        /// <summary>
        /// At the ends the field stays put: Day maps to Day here and Year to Year in
        /// GetNextDatePart. LEFT and RIGHT therefore stop at the edges instead of wrapping, and
        /// None stays None.
        /// </summary>
        static DatePart GetPrevDatePart(DatePart currentDatePart)
        {
            switch (currentDatePart)
            {
                case DatePart.Day:
                    return DatePart.Day;
                case DatePart.Month:
                    return DatePart.Day;
                case DatePart.Year:
                    return DatePart.Month;
                
            }
            return DatePart.None;
        }

        /// <summary>
        /// gets date part to the right
        /// </summary>
        static DatePart GetNextDatePart(DatePart currentDatePart)
        {
            switch (currentDatePart)
            {
                case DatePart.Day:
                    return DatePart.Month;
                case DatePart.Month:
                    return DatePart.Year;
                case DatePart.Year:
                    return DatePart.Year;
            }
            return DatePart.None;
        }

        /// <summary>
        /// Maps each field to its fixed range in dd.MM.yyyy: day is characters 0–1, month 3–4 and
        /// year 6–9. None clears the selection.
        /// </summary>
        void SelectCurrentPart()
        {
            switch (_currentDatePart)
            {
                case DatePart.Day:
                    SelectionStart = 0;
                    SelectionLength = 2;
                    break;
                case DatePart.Month:
                    SelectionStart = 3;
                    SelectionLength = 2;
                    break;
                case DatePart.Year:
                    SelectionStart = 6;
                    SelectionLength = 4;
                    break;
                default:
                    SelectionStart = 0;
                    SelectionLength = 0;
                    break;
            }
        }

        void CurrentDatePartChanged()
        {
            SelectCurrentPart();
            _firstTime = true;
        }

        /// <summary>
        /// Reads a field from the text by position, whatever is selected. int.Parse throws if those
        /// characters are not digits.
        /// </summary>
        int GetDatePartValue(DatePart datePart)
        {
            switch (datePart)
            {
                case DatePart.Day:
                    return int.Parse(Text.Substring(0, 2));
                case DatePart.Month:
                    return int.Parse(Text.Substring(3, 2));
                case DatePart.Year:
                    return int.Parse(Text.Substring(6, 4));
            }
            throw new ArgumentException("datePart should be != DatePart.None");
        }

        /// <summary>
        /// Acts on whichever field is selected. At the maximum nothing changes and there is no
        /// wrap: month 12 stays 12, and day 31 stays 31 in a 31-day month.
        /// </summary>
        void IncreaseCurrentDatepart()
        {
            string currentPartValue = GetCurrentPartValue();
            if (string.IsNullOrEmpty(currentPartValue))
                return;

            int intCurrentPartValue = int.Parse(currentPartValue);
            int maxValueForCurrentDatePart = GetMaxValueForCurrentDatePart();
            if (intCurrentPartValue < maxValueForCurrentDatePart)
            {
                intCurrentPartValue++;
                SetCurrentPartValue(intCurrentPartValue);
            }
        }
        
        void DecreaseCurrentDatepart()
        {
            string currentPartValue = GetCurrentPartValue();
            if (string.IsNullOrEmpty(currentPartValue))
                return;

            int intCurrentPartValue = int.Parse(currentPartValue);
            // Values stop at 1, so day 01, month 01 and year 0001 stay as they are.
            if (intCurrentPartValue > 1)
            {
                intCurrentPartValue--;
                SetCurrentPartValue(intCurrentPartValue);
            }
        }

        /// <summary>
        /// checks the End Of Month
        /// </summary>
        void CheckDays()
        {
            int day = GetDatePartValue(DatePart.Day);
            int month = GetDatePartValue(DatePart.Month);
            int year = GetDatePartValue(DatePart.Year);
            // Clamps the day to the month's length after the month or year changes. For example,
            // 31.01.2023 with the month raised to 02 becomes 28.02.2023. Rebuilding Text drops the
            // selection, so SelectCurrentPart restores it.
            int maxDayValue = DateTime.DaysInMonth(year, month);
            if (day > maxDayValue)
            {
                day = maxDayValue;
                Text = new DateTime(year, month, day).ToString("dd.MM.yyyy");
                SelectCurrentPart();
            }
        }

        void SetCurrentPartValue(int value)
        {
            if (_currentDatePart == DatePart.None)
                return;
            
            // Zero-padding makes the replacement as wide as the selection, so later fields stay at
            // their fixed positions. For example, 7 becomes 07 for day or month and 0007 for year.
            string sText = value.ToString(_currentDatePart == DatePart.Year ? "D4" : "D2");
            
            SelectedText = sText;
            // Day edits need no clamp, because the day's limit already comes from DaysInMonth.
            if (_currentDatePart != DatePart.Day)
                CheckDays();
        }

        string GetCurrentPartValue()
        {
            return SelectedText;
        }
        
        int GetMaxValueForCurrentDatePart()
        {
            return GetMaxValueForDatePart(_currentDatePart);
        }
        
		/// <summary>
		/// The day's limit depends on the current month and year in the text, for example 29 for
		/// month 02 of 2024.
		/// </summary>
		int GetMaxValueForDatePart(DatePart datePart)
        {
            switch (datePart)
            {
                case DatePart.Day:
                    {
                        int year = GetDatePartValue(DatePart.Year);
                        int month = GetDatePartValue(DatePart.Month);
                        return DateTime.DaysInMonth(year, month);
                    }
                case DatePart.Month:
                    return 12;
                case DatePart.Year:
                    return 9999;
            }
            return 0;
        }

        static void IsEditModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DatePicker datePicker = (DatePicker)d;
            // Entering edit mode selects the day field. Leaving it sets None and then parses the
            // text with the invariant culture into SelectedDate.
            datePicker.CurrentDatePart = (bool) e.NewValue ? DatePart.Day : DatePart.None;
            if ((bool) e.NewValue) return;
            datePicker.SelectedDate = DateTime.ParseExact(datePicker.Text, "dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

		static void SelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
			DatePicker datePicker = (DatePicker)d;
			datePicker.Text = datePicker.SelectedDate.ToString("dd.MM.yyyy");
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Each key press is first offered to RemoteControl.RCCommandCallback, and its result
            // marks the event handled before the base text box sees it.
            e.Handled = RemoteControl.RCCommandCallback(e);
            base.OnPreviewKeyDown(e);
        }
        
        void HandleDigitKey(EKeys key)
        {
            char digit = '0';

            switch (key)
            {
                case EKeys.ZERO:
                case EKeys.ONE:
                case EKeys.TWO:
                case EKeys.THREE:
                case EKeys.FOUR:
                case EKeys.FIVE:
                case EKeys.SIX:
                case EKeys.SEVEN:
                case EKeys.EIGHT:
                case EKeys.NINE:
                    // Gets the digit from the key's offset to ZERO, which requires ZERO through
                    // NINE to be consecutive enum values.
                    digit += (char)((int)key - (int)EKeys.ZERO);
                    break;
            }

            // Just after a field is selected, a nonzero digit starts a new value while 0 is
            // appended to the old one. Later digits always append. For example, with day 05
            // selected, pressing 2 gives 02, and pressing 5 next gives "025", which is 25.
            string sCurrentPartValue = _firstTime ? (digit == '0' ? SelectedText + digit : digit.ToString()) : SelectedText + digit;
            int newValue = int.Parse(sCurrentPartValue);
            int maxValueForCurrentDatePart = GetMaxValueForCurrentDatePart();
            // If the typed value exceeds the limit, the digit alone becomes the value, or the old
            // value is kept when the digit is 0. For example, with day 25 selected, pressing 7
            // gives 257, which is over 31, so the day becomes 07.
            SetCurrentPartValue(newValue > maxValueForCurrentDatePart ? (digit == '0' ? int.Parse(SelectedText) : int.Parse(digit.ToString())) : newValue);
            _firstTime = false;
        }
		
		void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			e.Handled = OnRCCommand(e.Key);
		}

		/// <summary>
		/// Returns whether the command was used. In edit mode every command is consumed, even one
		/// not listed, so focus cannot leave until OK is pressed again.
		/// </summary>
		bool OnRCCommand(EKeys cmd)
		{
			if (cmd == EKeys.OK)
			{
				IsEditMode = !IsEditMode;
				return true;
			}

			if (IsEditMode)
			{
				switch (cmd)
				{
					case EKeys.LEFT:
						CurrentDatePart = GetPrevDatePart(_currentDatePart);
						break;
					case EKeys.RIGHT:
						CurrentDatePart = GetNextDatePart(_currentDatePart);
						break;
					case EKeys.UP:
						IncreaseCurrentDatepart();
						break;
					case EKeys.DOWN:
						DecreaseCurrentDatepart();
						break;
					case EKeys.ZERO:
					case EKeys.ONE:
					case EKeys.TWO:
					case EKeys.THREE:
					case EKeys.FOUR:
					case EKeys.FIVE:
					case EKeys.SIX:
					case EKeys.SEVEN:
					case EKeys.EIGHT:
					case EKeys.NINE:
						HandleDigitKey(cmd);
						break;
				}
				return true;
			}

			// Outside edit mode only arrow keys are handled, by moving focus. MoveFocus's result
			// says whether the key was consumed.
			FocusNavigationDirection direction;
			switch (cmd)
			{
				case EKeys.LEFT: direction = FocusNavigationDirection.Left; break;
				case EKeys.RIGHT: direction = FocusNavigationDirection.Right; break;
				case EKeys.DOWN: direction = FocusNavigationDirection.Down; break;
				case EKeys.UP: direction = FocusNavigationDirection.Up; break;
				default: return false;
			}
			return MoveFocus(new TraversalRequest(direction));
		}

        public DatePicker()
            : base()
        {
            // Read-only blocks direct typing, so every edit comes through the remote-control
            // command path.
            IsReadOnly = true;
            MaxLength = 10;

			// The change callback does not run for the default value, so the initial text is set
			// here.
			Text = SelectedDate.ToString("dd.MM.yyyy");

			RemoteControl.AddRCCommandHandler(this, OnRCCommand);
        }
    }
}
