using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ZenveMex.ViewModels;

namespace ZenveMex
{
    /// <summary>
    /// The time-shift buffer popup: begin, view, end and record times and the buffer in use, as
    /// TimeShiftBufferStatusViewModel gives them, refreshed every second while shown.
    /// </summary>
    public partial class PopupTimeshiftWindow : BasePopupWindow
    {
        private readonly TimeShiftBufferStatusViewModel _viewModel = new TimeShiftBufferStatusViewModel();
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public PopupTimeshiftWindow()
        {
            InitializeComponent();
            DataContext = _viewModel;
            _timer.Tick += (s, e) => UpdateInformation();
        }

        public override void UpdateInformation()
        {
            _viewModel.UpdateStatus();
            base.UpdateInformation();
        }

        protected override void OnScaleChanged()
        {
            LayoutRoot.LayoutTransform = new ScaleTransform(Scale, Scale);
        }

        private void TimeshiftWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.ShownUpdate();
            _timer.Start();
        }

        private void TimeshiftWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
        }
    }
}
