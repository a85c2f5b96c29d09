/*
 * Lists the scheduler items of its SchedulerViewModel DataContext and tells the view model when
 * the list is loaded and unloaded. A double click or the remote's OK key sends an edit of the
 * selected item to the screen's form.
 */
using System.Windows;
using System.Windows.Controls;
using ProgDvbNet;
using ZenveMex.Misc;

namespace ZenveMex
{
    /// <summary>
    /// The list of recordings and reminders of the scheduler screen; OK or a double click edits
    /// the selected one.
    /// </summary>
    public partial class SchedulerView : UserControl
    {
        /// <summary>
        /// Static: every SchedulerView uses the last form given to SetForm, which must run before
        /// the first double click or OK.
        /// </summary>
        static SchedulerScreenFormModel _form;

        public SchedulerView()
        {
            InitializeComponent();
        }

        public static void SetForm(SchedulerScreenFormModel form)
        {
            _form = form;
        }

        void SchedulerView_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SchedulerViewModel;
            if (vm != null)
                vm.WindowLoaded();
            ItemsListBox.Focus();
        }

        void SchedulerView_Unloaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SchedulerViewModel;
            if (vm != null)
                vm.WindowUnloaded();
        }

        void ItemsListBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _form.DoEdit(null);
        }

        void ItemsListBox_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            if (e.Key == COSDManager.EKeys.OK)
            {
                _form.DoEdit(null);
                // Marking the key handled stops the OK from being routed further, so it triggers
                // only this edit.
                e.Handled = true;
            }
        }
    }
}
