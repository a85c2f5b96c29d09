using System.Windows.Controls;

namespace ZenveMex.Views
{
    /// <summary>
    /// The Teletext screen, in its plainest form: a screen ScreenFormsManager can show.
    /// </summary>
    public partial class TeletextView : UserControl, IBaseScreenForm
    {
        public TeletextView()
        {
            InitializeComponent();
            Caption.Text = ProgDvbNet.Loc.GetWpfString("MainMenu.Teletext");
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
