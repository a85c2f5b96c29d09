using System.Windows.Controls;

namespace ZenveMex.Views
{
    /// <summary>
    /// The editor of a reminder: title, channel, start, duration; OK, Cancel and Delete.
    /// </summary>
    public partial class SchedulerReminderControl : UserControl
    {
        public SchedulerReminderControl()
        {
            InitializeComponent();
        }

        public BaseSchedulerViewModel ViewModel
        {
            get { return DataContext as BaseSchedulerViewModel; }
        }
    }
}
