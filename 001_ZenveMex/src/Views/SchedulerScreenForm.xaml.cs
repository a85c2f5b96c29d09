using System.Windows.Controls;

namespace ZenveMex.Views
{
    /// <summary>
    /// The Scheduler screen, in its plainest form: a screen ScreenFormsManager can show.
    /// </summary>
    public partial class SchedulerScreenForm : UserControl, IBaseScreenForm
    {
        public SchedulerScreenForm()
        {
            InitializeComponent();
            Caption.Text = ProgDvbNet.Loc.GetWpfString("MainMenu.Scheduler");
        }

        public void ToggleLocalMenu()
        {
        }

        public bool ToggleChannelList()
        {
            return false;
        }
    }
}
