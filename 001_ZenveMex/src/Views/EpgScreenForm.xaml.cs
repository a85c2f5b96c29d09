using System.Windows;
using System.Windows.Controls;

namespace ZenveMex.Views
{
    /// <summary>
    /// The EPG screen: the guide (EPGViewModel, its DataContext) in the view mode chosen, its
    /// search panel and its local menu.
    /// </summary>
    public partial class EpgScreenForm : UserControl, IBaseScreenForm
    {
        readonly EpgFormViewModel _form = new EpgFormViewModel();

        public EpgScreenForm()
        {
            InitializeComponent();
            Caption.Text = ProgDvbNet.Loc.GetWpfString("MainMenu.EPG");
            DataContext = _form.EpgViewModel;
            LocalMenuPanel.DataContext = _form;
        }

        void EpgScreenForm_Loaded(object sender, RoutedEventArgs e)
        {
            _form.EpgViewModel.Loaded();
        }

        void EpgScreenForm_Unloaded(object sender, RoutedEventArgs e)
        {
            _form.EpgViewModel.Unloaded();
        }

        /// <summary>
        /// The magazine's columns take the focus when shown and whenever the guide asks for it.
        /// </summary>
        void Magazine_Loaded(object sender, RoutedEventArgs e)
        {
            var columns = (ListBox)sender;
            var vm = columns.DataContext as EPGMagazineViewModel;
            if (vm == null)
                return;
            vm.OnFocus = columns.Focus;
            vm.MakeDefaultFocus();
        }

        public void ToggleLocalMenu()
        {
            if (_form.LocalMenuPanel == null)
                _form.ShowLocalMenu();
            else
                _form.HideLocalMenu();
        }

        public bool ToggleChannelList()
        {
            return false;
        }
    }
}
