/*
 * Hosts a SchedulerScreenFormModel as its DataContext and hands the local menu toggle to it. The
 * model's handlers are attached only between Loaded and Unloaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenveMex.Views
{
    /// <summary>
    /// The scheduler screen: its list of recordings and reminders and its local menu.
    /// </summary>
    public partial class SchedulerScreenForm : UserControl, IBaseScreenForm
    {
        readonly SchedulerScreenFormModel _model = new SchedulerScreenFormModel();

        public SchedulerScreenForm()
        {
            InitializeComponent();
            Caption.Text = ProgDvbNet.Loc.GetWpfString("MainMenu.Scheduler");
            DataContext = _model;
        }

        void SchedulerScreenForm_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers are attached before Focus. Each Unloaded detaches what Loaded attached, so
            // a reload attaches them afresh.
            _model.AssignEventHandlers();
            _model.Focus();
        }

        void SchedulerScreenForm_Unloaded(object sender, RoutedEventArgs e)
        {
            _model.UnAssignEventHandlers();
        }

        public void ToggleLocalMenu()
        {
            _model.ToggleLocalMenuVisibility();
        }

        public bool ToggleChannelList()
        {
            return false;
        }
    }
}
