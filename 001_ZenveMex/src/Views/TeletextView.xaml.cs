using System.Windows;
using System.Windows.Controls;
using ZenveMex.Misc;
using ZenveMex.ViewModels;

namespace ZenveMex.Views
{
    /// <summary>
    /// The Teletext screen: the page drawn full size, the page list or the local menu at the side.
    /// </summary>
    public partial class TeletextView : UserControl, IBaseScreenForm
    {
        private TeletextViewModel _viewModel;

        public TeletextView()
        {
            InitializeComponent();
            _viewModel = new TeletextViewModel();
            DataContext = _viewModel;
        }

        public void ToggleLocalMenu()
        {
            if (_viewModel.CurrentLeftPanel == _viewModel.LocalMenu || _viewModel.CurrentRightPanel == _viewModel.LocalMenu)
                _viewModel.ShowManager();
            else
                _viewModel.ShowLocalMenu();
        }

        // No channel list here: the caller goes to the TV screen for it.
        public bool ToggleChannelList()
        {
            return false;
        }

        // The parser runs and the pages are polled only while the screen is shown.
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                _viewModel.AssignEventHandlers();
            else
                _viewModel.UnAssignEventHandlers();
        }

        private void TeletextView_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            _viewModel.OnRCCommand(e);
        }
    }
}
