using System.Windows.Controls;

namespace ZenveMex.Views
{
    /// <summary>
    /// The EPG screen, in its plainest form: a screen ScreenFormsManager can show.
    /// </summary>
    public partial class EpgScreenForm : UserControl, IBaseScreenForm
    {
        public EpgScreenForm()
        {
            InitializeComponent();
            Caption.Text = ProgDvbNet.Loc.GetWpfString("MainMenu.EPG");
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
