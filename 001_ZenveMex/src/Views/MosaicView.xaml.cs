using System.Windows.Controls;

namespace ZenveMex.Views
{
    /// <summary>
    /// The Mosaic screen, in its plainest form: a screen ScreenFormsManager can show.
    /// </summary>
    public partial class MosaicView : UserControl, IBaseScreenForm
    {
        public MosaicView()
        {
            InitializeComponent();
            Caption.Text = ProgDvbNet.Loc.GetWpfString("MainMenu.Mosaic");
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
