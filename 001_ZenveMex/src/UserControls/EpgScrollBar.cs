/*
 * A scroll bar that maps a date range onto its numeric range, so its position can be read or set
 * as a DateTime. Maximum is the MinDate–MaxDate span converted through ScaleManager at the current
 * Scale, and it is recomputed whenever any of those three changes. Value and DateTimeValue mirror
 * each other. Moving the thumb sets DateTimeValue to MinDate plus the converted offset, and
 * setting DateTimeValue converts back into Value. The _inDateTimeValueChanged flag keeps the pair
 * from updating each other in a loop.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using ZenveMex.Common;

namespace ZenveMex.UserControls
{
	internal class EpgScrollBar : ScrollBar
	{
		#region DependencyProperties

		/// <summary>
		/// Each callback ignores senders that are not an EpgScrollBar and passes the old and new
		/// values to a virtual handler.
		/// </summary>
		public static readonly DependencyProperty MinDateProperty =
		  DependencyProperty.Register("MinDate", typeof(DateTime), typeof(EpgScrollBar),
			new UIPropertyMetadata((o, e) =>
			{
				EpgScrollBar epgScrollBar = o as EpgScrollBar;
				if (epgScrollBar == null) return;
				epgScrollBar.OnMinDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
			}));

		public static readonly DependencyProperty MaxDateProperty =
		  DependencyProperty.Register("MaxDate", typeof(DateTime), typeof(EpgScrollBar),
		  new UIPropertyMetadata((o, e) =>
		  {
			  EpgScrollBar epgScrollBar = o as EpgScrollBar;
			  if (epgScrollBar == null) return;
			  epgScrollBar.OnMaxDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
		  }));

		/// <summary>
		/// Defaults to 5. It is passed to ScaleManager with every conversion between dates and
		/// scroll units.
		/// </summary>
		public static readonly DependencyProperty ScaleProperty =
		  DependencyProperty.Register("Scale", typeof(int), typeof(EpgScrollBar),
			new UIPropertyMetadata(5, (o, e) =>
			{
				EpgScrollBar epgScrollBar = o as EpgScrollBar;
				if (epgScrollBar == null) return;
				epgScrollBar.OnScaleChanged((int)e.OldValue, (int)e.NewValue);
			}));

		public static readonly DependencyProperty DateTimeValueProperty =
		  DependencyProperty.Register("DateTimeValue", typeof(DateTime), typeof(EpgScrollBar),
			new UIPropertyMetadata((o, e) =>
			{
				EpgScrollBar epgScrollBar = o as EpgScrollBar;
				if (epgScrollBar == null) return;
				epgScrollBar.OnDateTimeValueChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
			}));

		#endregion

		/// <summary>
		/// True while OnDateTimeValueChanged writes Value, so OnValueChanged does not write
		/// DateTimeValue back.
		/// </summary>
		bool _inDateTimeValueChanged = false;

		public DateTime MinDate
		{
			get { return (DateTime)GetValue(MinDateProperty); }
			set { SetValue(MinDateProperty, value); }
		}


		protected override void OnValueChanged(double oldValue, double newValue)
		{
			base.OnValueChanged(oldValue, newValue);
			// Skipped when the change came from OnDateTimeValueChanged, because DateTimeValue
			// already holds the new date.
			if (_inDateTimeValueChanged) return;
			TimeSpan d = ScaleManager.DXToTimeSpan(newValue, Scale);
			DateTimeValue = MinDate.Add(d);
		}


		protected virtual void OnDateTimeValueChanged(DateTime oldValue, DateTime newValue)
		{
			if (_inDateTimeValueChanged) return;
			// Reset in finally, so an exception during the conversion cannot leave Value and
			// DateTimeValue unlinked.
			_inDateTimeValueChanged = true;
			try
			{
				TimeSpan tsNewValue = newValue.Subtract(MinDate);
				Value = ScaleManager.TimeSpanToDX(tsNewValue, Scale);
			}
			finally
			{
				_inDateTimeValueChanged = false;
			}
		}

		protected virtual void OnMinDateChanged(DateTime oldValue, DateTime newValue)
		{
			CalculateMaximum();
		}

		protected virtual void OnMaxDateChanged(DateTime oldValue, DateTime newValue)
		{
			CalculateMaximum();
		}

		protected void CalculateMaximum()
		{
			TimeSpan ts = MaxDate.Subtract(MinDate);
			Maximum = ScaleManager.TimeSpanToDX(ts, Scale);
		}

		protected virtual void OnScaleChanged(int oldValue, int newValue)
		{
			// Maximum is recomputed first, so the scaled Value is not coerced down to the old
			// maximum.
			CalculateMaximum();
			// Keeps the thumb at the same date by multiplying Value by new over old. For example,
			// going from 5 to 10 turns Value 300 into 600. Setting Value then updates
			// DateTimeValue through OnValueChanged.
			double r = (double)newValue / oldValue;
			Value = Value * r;
		}

		public DateTime MaxDate
		{
			get { return (DateTime)GetValue(MaxDateProperty); }
			set { SetValue(MaxDateProperty, value); }
		}

		public int Scale
		{
			get { return (int)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}


		public DateTime DateTimeValue
		{
			get { return (DateTime)GetValue(DateTimeValueProperty); }
			set { SetValue(DateTimeValueProperty, value); }
		}

	}

}
