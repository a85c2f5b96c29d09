/*
 * Shows the current time in the short time format and refreshes it once a minute from a
 * DispatcherTimer that runs only while the control is loaded. On load it also fills TextStyle,
 * when nothing has set it, from a style found in the nested merged resource dictionaries.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZenveMex.UserControls
{
	/// <summary>
	/// Interaction logic for TimeControl.xaml
	/// </summary>
	public partial class TimeControl : UserControl
	{
		#region Constructor
		public TimeControl()
		{
			InitializeComponent();
			CurrentTime.Text = DateTime.Now.ToString("t");
			// This constructor overload starts the timer immediately, so it is disabled on the
			// next line and left for Loaded to start.
			_curTimeTimer = new DispatcherTimer(TimeSpan.FromMinutes(1), DispatcherPriority.Normal, CurTimeTimer_OnTick, System.Windows.Application.Current.Dispatcher);
			_curTimeTimer.IsEnabled = false;
		}
		#endregion

		#region OnTick

		private void CurTimeTimer_OnTick(object sender, EventArgs e)
		{
			CurrentTime.Text = DateTime.Now.ToString("t");
		}
		#endregion

		#region Loaded/Unloaded
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			_curTimeTimer.IsEnabled = true;
			_curTimeTimer.Start();
			// Only dictionaries merged two levels down are searched. break ends only the inner
			// loop, so a match in a later outer dictionary replaces an earlier one.
			if (TextStyle == null)
				foreach (ResourceDictionary resDict in Resources.MergedDictionaries)
					foreach (ResourceDictionary resDict1 in resDict.MergedDictionaries)
					{
						var style = resDict1["TextStyle30DS8"];
						if (style != null)
						{
							TextStyle = style as Style;
							break;
						}
					}
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			_curTimeTimer.Stop();
			_curTimeTimer.IsEnabled = false;
		}

		#endregion

		#region Properties
		public Style TextStyle
		{
			get { return (Style)GetValue(TextStyleProperty); }
			set { SetValue(TextStyleProperty, value); }
		}

		// Using a DependencyProperty as the backing store for TextStyle.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty TextStyleProperty =
			DependencyProperty.Register("TextStyle", typeof(Style), typeof(TimeControl), new UIPropertyMetadata(null));
		#endregion

		private DispatcherTimer _curTimeTimer;
	}
}
