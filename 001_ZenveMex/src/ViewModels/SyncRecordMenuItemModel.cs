/*
 * Checkable entry whose mark, after each RefreshItems, shows that synchronous recording is off
 * (IsSyncRecording inverted). Its action passes the current IsChecked value to SetSyncRecordMode
 * and does not refresh the mark itself.
 */
using ProgDvbNet;

namespace ZenveMex.ViewModels
{
    class SyncRecordMenuItemModel : MenuItemModel
    {
        public SyncRecordMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.Service.Async. record");
            Hotkey = 9;
            Hint = Loc.GetWpfString("TvLocal.Service.Async. record.Hint");
            IsCheckable = true;
            CloseMenu = true;
            Action = () => Do();
        }

        void SetChecked()
        {
            IsChecked = !ProgDvbEngine.AV.IsSyncRecording();
        }

        public void RefreshItems()
        {
            SetChecked();
        }

        void Do()
        {
            ProgDvbEngine.AV.SetSyncRecordMode(IsChecked);
        }
    }
}
