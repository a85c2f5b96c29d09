/*
 * Supplies a loading indicator that shows a row of points. Layout sizes, direction, the point
 * collection and a caption are dependency properties for the XAML to bind to. The good-point and
 * bad-point colours are plain brush fields with defaults rather than dependency properties, so
 * changing them raises no property-change notification and bindings do not see the change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ProgDvbNet;

namespace ZenveMex.UserControls
{
	public partial class LoadingControl : UserControl
	{
		/// <summary>
		/// Defaults: points are 3 wide and 1 apart; BadPointValue defaults to 1.0.
		/// </summary>
		public static readonly DependencyProperty PointWidthProperty = DependencyProperty.Register("PointWidth", typeof(int), typeof(LoadingControl), new UIPropertyMetadata(3));
		public static readonly DependencyProperty BetweenPointsWidthProperty = DependencyProperty.Register("BetweenPointsWidth", typeof(int), typeof(LoadingControl), new UIPropertyMetadata(1));
		public static readonly DependencyProperty BadPointValueProperty = DependencyProperty.Register("BadPointValue", typeof(double), typeof(LoadingControl), new UIPropertyMetadata(1.0));
		public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(LoadingControlDirection), typeof(LoadingControl), new UIPropertyMetadata());
		/// <summary>
		/// No default collection is given in metadata, because a metadata default would be a single
		/// instance shared by every control; the constructor assigns each control its own.
		/// </summary>
		public static readonly DependencyProperty PointsProperty = DependencyProperty.Register("Points", typeof(System.Collections.Generic.IEnumerable<Object>), typeof(LoadingControl), new UIPropertyMetadata());
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(LoadingControl), new UIPropertyMetadata());

		Brush _goodPointBorderColor = new SolidColorBrush(Color.FromRgb(34, 136, 34));
		Brush _goodPointColor = new SolidColorBrush(Color.FromRgb(0, 187, 0));
		Brush _badPointBorderColor = new SolidColorBrush(Color.FromRgb(170, 68, 68));
		Brush _badPointColor = Brushes.Red;

		public LoadingControl()
		{
			InitializeComponent();
			// An ObservableCollection notifies bound item controls when points are added or
			// removed, so the row updates without reassigning Points.
			Points = new ObservableCollection<Object>();
		}

		[Description("Gets or sets the border color of good point.")]
		public Brush GoodPointBorderColor
		{
			get
			{
				return _goodPointBorderColor;
			}
			set
			{
				// Compares references only. A different brush with the same colour still replaces
				// the field, and no change is announced in either case.
				if (!ReferenceEquals(_goodPointBorderColor, value))
				{
					_goodPointBorderColor = value;
				}
			}
		}
		[Description("Gets or sets the color of good point.")]
		public Brush GoodPointColor
		{
			get
			{
				return _goodPointColor;
			}
			set
			{
				if (!ReferenceEquals(_goodPointColor, value))
				{
					_goodPointColor = value;
				}
			}
		}
		[Description("Gets or sets the border color of bad point.")]
		public Brush BadPointBorderColor
		{
			get
			{
				return _badPointBorderColor;
			}
			set
			{
				if (!ReferenceEquals(_badPointBorderColor, value))
				{
					_badPointBorderColor = value;
				}
			}
		}
		[Description("Gets or sets the color of bad point.")]
		public Brush BadPointColor
		{
			get
			{
				return _badPointColor;
			}
			set
			{
				if (!ReferenceEquals(_badPointColor, value))
				{
					_badPointColor = value;
				}
			}
		}
		public int PointWidth
		{
			get
			{
				return (int) GetValue(PointWidthProperty);
			}
			set
			{
				SetValue(PointWidthProperty, value);
			}
		}
		public int BetweenPointsWidth
		{
			get
			{
				return (int) GetValue(BetweenPointsWidthProperty);
			}
			set
			{
				SetValue(BetweenPointsWidthProperty, value);
			}
		}
		public double BadPointValue
		{
			get
			{
				return (double) GetValue(BadPointValueProperty);
			}
			set
			{
				SetValue(BadPointValueProperty, value);
			}
		}
		public LoadingControlDirection Direction
		{
			get
			{
				return (LoadingControlDirection) GetValue(DirectionProperty);
			}
			set
			{
				if (value != Direction)
				{
					// Each change of Direction toggles FlowDirection, whatever the new value is.
					// FlowDirection therefore tracks Direction only as long as every change goes
					// through this setter.
					FlowDirection = FlowDirection == FlowDirection.LeftToRight ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
					SetValue(DirectionProperty, value);
				}
			}
		}
		public System.Collections.Generic.IEnumerable<Object> Points
		{
			get
			{
				return (System.Collections.Generic.IEnumerable<Object>) GetValue(PointsProperty);
			}
			set
			{
				SetValue(PointsProperty, value);
			}
		}
		public String Text
		{
			get
			{
				return (string) GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}
	}
}
