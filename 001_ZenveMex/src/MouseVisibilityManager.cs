using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenveMex
{
    /// <summary>
    /// Hides the mouse pointer over the main window after it has not moved for a few seconds,
    /// and shows it again when it moves.
    /// </summary>
    class MouseVisibilityManager
    {
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        public MouseVisibilityManager()
        {
            _timer.Tick += (s, e) =>
            {
                _timer.Stop();
                Application.Current.MainWindow.Cursor = Cursors.None;
            };
            Application.Current.MainWindow.MouseMove += (s, e) =>
            {
                Application.Current.MainWindow.Cursor = null;
                _timer.Stop();
                _timer.Start();
            };
            _timer.Start();
        }
    }
}
