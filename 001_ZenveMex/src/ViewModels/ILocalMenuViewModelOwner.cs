using System.Collections.Generic;
using ProgDvbEngine;

namespace ZenveMex.ViewModels
{
    /// <summary>
    /// The screen that owns a local menu and its search panel.
    /// </summary>
    public interface ILocalMenuViewModelOwner
    {
        void ILocalMenuViewModelOwner_HideLocalMenu();
        bool ILocalMenuViewModelOwner_IsSearchVisible();
        void ILocalMenuViewModelOwner_DoSwitchToSearchMode();
        void ILocalMenuViewModelOwner_DoSwitchFromSearchMode();
        void ILocalMenuViewModelOwner_DoSearch(string line, bool bNext);
        List<CGraph> ILocalMenuViewModelOwner_GetRecordings();
    }

    /// <summary>
    /// The local menu's view, as its view model moves the focus in it.
    /// </summary>
    public interface IMyLocalMenu
    {
        void IMyLocalMenu_AfterStopRecord(CGraph gr);
        bool IMyLocalMenu_ForcusToSearch();
        bool IMyLocalMenu_ForcusToRecordingsList(bool fromDown);
        void IMyLocalMenu_ForcusToMenu(bool fromDown);
    }
}
