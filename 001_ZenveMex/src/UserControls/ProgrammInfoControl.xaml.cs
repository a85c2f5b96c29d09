/*
 * Builds the control from its markup and then, once at construction, sets the textNext label to
 * the localised "ProgrammInfo.Next" string.
 */
using ZenveMex.Misc;
using System.Windows.Automation;
using ProgDvbNet;
using System.Windows.Controls;

namespace ZenveMex.UserControls
{
    public partial class ProgrammInfoControl : UserControl
    {
        public ProgrammInfoControl()
        {
            InitializeComponent();
            Localize();
        }

        private void Localize()
        {
            textNext.Text = Loc.GetWpfString("ProgrammInfo.Next");
        }
    }
}
