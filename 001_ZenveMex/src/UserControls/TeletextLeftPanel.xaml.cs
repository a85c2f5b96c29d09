/*
 * Sets the panel's localized header and current-page labels at construction and gives keyboard
 * focus to the Pages element when the control's Loaded handler runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Interaction logic for TeletextLeftPanel.xaml
    /// </summary>
    public partial class TeletextLeftPanel
    {
        public TeletextLeftPanel()
        {
            InitializeComponent();

            TeletextHeaderText.Text = ProgDvbNet.Loc.GetWpfString("Teletext.Teletext for") + " ";
            CurrentPageText.Text = ProgDvbNet.Loc.GetWpfString("Teletext.Current page");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Pages.Focus();
        }
    }
}
