using System.Collections.Generic;
using ProgDvbEngine;
using ProgDvbNet;
using ZenveMex.Common;
using ZenveMex.UserControls;
using ZenveMex.ViewModels;

namespace ZenveMex
{
    /// <summary>
    /// The EPG screen's side of its view models: the guide (EpgViewModel), its local menu and
    /// search panel, and watching the selected channel.
    /// </summary>
    public class EpgFormViewModel : BaseViewModel, IEpgFunctions, ILocalMenuViewModelOwner
    {
        readonly EpgLocalMenu _localMenu;
        object _localMenuPanel;

        public EpgFormViewModel()
        {
            _localMenu = new EpgLocalMenu(this);
            EPGSearchPanel.SetInterface(this);
            EpgViewModel = new EPGViewModel(this);
        }

        public EPGViewModel EpgViewModel { get; private set; }

        /// <summary>
        /// The local menu while it is shown, else null.
        /// </summary>
        public object LocalMenuPanel
        {
            get { return _localMenuPanel; }
            set { SetProperty(ref _localMenuPanel, value, "LocalMenuPanel"); }
        }

        /// <summary>
        /// The guide asks for the menu while it is still being built; the menu needs the guide,
        /// so it is shown from the guide's Loaded on.
        /// </summary>
        public void ShowLocalMenu()
        {
            if (EpgViewModel == null)
                return;
            if (!_localMenu.IsInited())
                _localMenu.CreateEpgMenu(this);
            LocalMenuPanel = _localMenu.GetForShowLocalMenu();
        }

        public void HideLocalMenu()
        {
            LocalMenuPanel = null;
            if (EpgViewModel != null)
                EpgViewModel.Focus();
        }

        public void DoWatchCurrentChannel()
        {
            EPG.Data.EpgChannel ch = EpgViewModel.SelectedChannel;
            if (ch == null)
                return;
            UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(ch.OrigenalChannel.m_ID));
            ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.TV);
        }

        public void ILocalMenuViewModelOwner_HideLocalMenu()
        {
            HideLocalMenu();
        }

        public bool ILocalMenuViewModelOwner_IsSearchVisible()
        {
            return true;
        }

        public void ILocalMenuViewModelOwner_DoSwitchToSearchMode()
        {
            LocalMenuPanel = null;
            EpgViewModel.IsSearchMode = true;
        }

        public void ILocalMenuViewModelOwner_DoSwitchFromSearchMode()
        {
            EpgViewModel.IsSearchMode = false;
            EpgViewModel.Focus();
        }

        public void ILocalMenuViewModelOwner_DoSearch(string line, bool bNext)
        {
            EpgViewModel.Search(line, bNext);
        }

        public List<CGraph> ILocalMenuViewModelOwner_GetRecordings()
        {
            return VideoWindowList.Instance().GetRecordings();
        }
    }
}
