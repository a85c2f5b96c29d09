using System.Windows.Controls;
using ProgDvbNet;
using ZenveMex.ViewModels;

namespace ZenveMex.Views.Popups
{
    /// <summary>
    /// The reminder popup's content: the reminder (time, text) and the channel and EPG lines of
    /// its ReminderViewModel, the DataContext PopupWindowHelper.Show gives the window.
    /// </summary>
    public partial class ReminderControl : UserControl
    {
        public ReminderControl()
        {
            InitializeComponent();
        }

        public void UpdateInformation()
        {
            var vm = DataContext as ReminderViewModel;
            if (vm == null)
                return;
            vm.UpdateInformation();
            vm.UpdateData();
        }

        /// <summary>
        /// OK switches to the reminder's channel and closes the reminder; other keys are not taken.
        /// </summary>
        public bool SendRcKey(COSDManager.EKeys key)
        {
            var vm = DataContext as ReminderViewModel;
            if (vm == null || key != COSDManager.EKeys.OK)
                return false;
            PopupWindowManager.manager.popupReminder.Hide();
            UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(vm._Item.m_ChannelID));
            return true;
        }
    }
}
