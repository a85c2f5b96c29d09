/*
 * Code-behind for a spectrum graph control, exposing its data source, line width and height scale
 * as dependency properties for the XAML to render.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZenveMex.Media
{
	/// <summary>
	/// Interaction logic for GraphControl.xaml
	/// </summary>
	public partial class GraphControl : UserControl
	{
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(GraphControl), new UIPropertyMetadata());

		public System.Collections.IEnumerable ItemsSource
		{
			// Assigning null through this setter clears the local value, so the property falls
			// back to its default. Bindings write through SetValue and bypass this setter.
			set
			{
				if (value != null)
				{
					this.SetValue(GraphControl.ItemsSourceProperty, value);
				}
				else
				{
					this.ClearValue(GraphControl.ItemsSourceProperty);
				}
			}
			get { return (System.Collections.IEnumerable)this.GetValue(GraphControl.ItemsSourceProperty); }
		}


		public static readonly DependencyProperty LineWidthProperty =
			DependencyProperty.Register("LineWidth", typeof(Int32), typeof(GraphControl), new UIPropertyMetadata());

		public int LineWidth
		{
			set { this.SetValue(GraphControl.LineWidthProperty, value); }
			get { return (int)this.GetValue(GraphControl.LineWidthProperty); }
		}


		public static readonly DependencyProperty MaximumProperty =
			DependencyProperty.Register("Maximum", typeof(double), typeof(GraphControl), new UIPropertyMetadata());

		public double Maximum
		{
			set { this.SetValue(GraphControl.MaximumProperty, value); }
			get { return (double)this.GetValue(GraphControl.MaximumProperty); }
		}
		


		public GraphControl()
		{
			InitializeComponent();
			LineWidth = 6;
		}
	}
}
