using System.Windows;

namespace ZenveMex.Views
{
    /// <summary>
    /// The editor of a recording, shown as a dialog; it closes with the view model's DialogResult.
    /// Delete is offered only when an item is edited.
    /// </summary>
    public partial class SchedulerRecordingDialog : Window
    {
        private BaseSchedulerViewModel _vm;
        public bool bDeleted = false;

        public SchedulerRecordingDialog(ENewItemCase c)
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;
            if (c == ENewItemCase.FromEpg)
                btnOK.Focus();
            if (c != ENewItemCase.Edit)
                btnDelete.Visibility = Visibility.Collapsed;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            bDeleted = true;
            this.DialogResult = true;
        }

        void wnd_Loaded(object sender, RoutedEventArgs e)
        {
            _vm = (BaseSchedulerViewModel)DataContext;
            _vm.PropertyChanged += VmOnPropertyChanged;
        }

        private void VmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.DialogResult = _vm.DialogResult;
        }

        private void wnd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _vm.PropertyChanged -= VmOnPropertyChanged;
        }
    }
}
