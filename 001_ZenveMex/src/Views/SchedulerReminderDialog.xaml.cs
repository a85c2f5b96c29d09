/*
 * Runs a modal reminder dialog whose hosted control's view model decides when it closes. On load,
 * the dialog copies the view model's DialogResult into its own on every property change, and it
 * unsubscribes while closing. Delete is offered only when editing.
 */
using System.Windows;

namespace ZenveMex.Views
{
  public partial class SchedulerReminderDialog : Window
  {
    private BaseSchedulerViewModel _vm;
    /// <summary>
    /// Set only by Delete, which also returns true, so callers need this flag to tell a delete from
    /// an OK.
    /// </summary>
    public bool bDeleted = false;
    public SchedulerReminderDialog(ENewItemCase c)
    {
      InitializeComponent();

      this.Owner = Application.Current.MainWindow;
      if (c == ENewItemCase.FromEpg)
        ctrl.btnOK.Focus();
      if (c != ENewItemCase.Edit)
        ctrl.btnDelete.Visibility = Visibility.Collapsed;
      else
       ctrl.btnDelete.Click += btnDelete_Click;
    }

    private void btnDelete_Click(object sender, RoutedEventArgs e)
    {
      bDeleted = true;
      this.DialogResult = true;
    }

    void wnd_Loaded(object sender, RoutedEventArgs e)
    {
      _vm = ctrl.ViewModel;
      _vm.PropertyChanged += VmOnPropertyChanged;
    }

    private void VmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
    {
      // This fires on any property change, not only DialogResult.
      this.DialogResult = _vm.DialogResult;
    }

    private void wnd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Unsubscribing stops the view model from keeping this closed window alive.
      _vm.PropertyChanged -= VmOnPropertyChanged;
    }
  }
}
