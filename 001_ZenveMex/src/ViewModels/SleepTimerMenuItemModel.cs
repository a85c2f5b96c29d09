/*
 * Checkable sleep timer entry. Its action toggles the timer's Active flag relative to the shown
 * check mark. RefreshItems copies the timer state and builds a hint from the timer's command
 * caption and minimum delay in whole minutes, so check mark and hint keep their initial values
 * until the second refresh.
 */
using ProgDvbNet;
using ProgDvbNet.Actions;

namespace ZenveMex.ViewModels
{
    class SleepTimerMenuItemModel : MenuItemModel
    {
        bool bIsFirstRefresh = true;

        public SleepTimerMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.Parameters.Sleep timer");
            IsCheckable = true;
            Hotkey = 4;
            Action = () => Do();
        }

        public void RefreshItems(BaseTypes.Channel channel)
        {
            if (bIsFirstRefresh)
            {
                bIsFirstRefresh = false;                    //Не обновляем в первый раз (при запуске программы), чтобы не стал проигрываться звуковой сигнал
            }
            else
            {
                IsChecked = CActionList._m.m_SleepTimer.Active;
                // The cast truncates the delay; for example, 90.5 minutes shows as 90.
                Hint = string.Format(Loc.GetWpfString("TvLocal.Parameters.Sleep timer.Hint"),
            CActionList._m.m_SleepTimer.CommandCaption, (int)CActionList._m.m_SleepTimer.m_MinDelay.TotalMinutes);
            }
        }

        void Do()
        {
            CActionList._m.m_SleepTimer.Active = !IsChecked;
        }
    }
}
