/*
 * Builds and refreshes the local menu of the EPG screen. CreateEpgMenu must run first: it creates
 * the view, language, channel-list and zoom submenus over the form's EPGViewModel and places them
 * in a root list with "go to now", scheduler and main-menu entries. It then wraps that list in a
 * LocalMenuViewModel for the owner. GetForShowLocalMenu refreshes each submenu and re-initialises
 * that same menu before it is shown again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ProgDvbNet;
using ZenveMex.Common;
using ZenveMex.ViewModels;
using ZenveMex.UserControls;
using System.Windows.Threading;

namespace ZenveMex
{
  class EpgLocalMenu
  {
    #region Private members

    private SwitchModeMenuItemModel _switchModeMenuItemModel;
    private LanguageMenuItemModel _languageMenuItemModel;
    private ChannelListsMenuItemModel _channelListsMenuItemModel;
    private ZoomMenuItemModel _zoomMenuItemModel;
    public DispatcherTimer PanelChangedTimer;
    private LocalMenuViewModel _Menu;
    readonly ILocalMenuViewModelOwner _Owner;
    #endregion

    #region Public interface

    public EpgLocalMenu(ILocalMenuViewModelOwner owner)
    {
      _Owner = owner;
      PanelChangedTimer = new DispatcherTimer();
      // Half of the millisecond component of the content-change animation duration: 400 ms gives
      // 200 ms, and integer division turns 401 into 200.
      PanelChangedTimer.Interval = TimeSpan.FromMilliseconds(AnimatedContentControl.ContentChangeAnimationDuration.Milliseconds / 2);
      PanelChangedTimer.IsEnabled = true;
    }

    /// <summary>
    /// True once CreateEpgMenu has run, since the zoom submenu is the last submenu it creates;
    /// GetForShowLocalMenu needs this to be true.
    /// </summary>
    public bool IsInited()
    {
      return _zoomMenuItemModel != null;
    }
    /// <summary>
    /// Reuses the menu built by CreateEpgMenu rather than building a new one; refreshing first
    /// keeps radio marks and enabled states in step with the view model.
    /// </summary>
    public LocalMenuViewModel GetForShowLocalMenu()
    {
      _switchModeMenuItemModel.RefreshItems();
      _languageMenuItemModel.RefreshItems();
      _channelListsMenuItemModel.RefreshItems();
      _zoomMenuItemModel.RefreshItems();
      _Menu.Init();
      return _Menu;
    }
    /// <summary>
    /// Создать меню EPG
    /// </summary>
    public LocalMenuViewModel CreateEpgMenu(EpgFormViewModel form)
    {
      EPGViewModel vm = form.EpgViewModel;

      _switchModeMenuItemModel = new SwitchModeMenuItemModel(vm);
      _languageMenuItemModel = new LanguageMenuItemModel(vm);
      _channelListsMenuItemModel = new ChannelListsMenuItemModel(vm);
      _zoomMenuItemModel = new ZoomMenuItemModel(vm);

      // Root hotkeys: 1 jumps to now, 9 opens the scheduler and 0 opens the main menu; the
      // submenus set their own, such as 8 for the view switcher.
      MenuItemModel model = new MenuItemModel
      {
        ChildItems = new ObservableCollection<MenuItemModel>()
        { 
          new MenuItemModel(){ Header = Loc.GetWpfString("EpgLocal.Go To Now"), Hotkey = 1, Action = () => vm.DoNow(null)},
          _zoomMenuItemModel,
          _channelListsMenuItemModel,
          _languageMenuItemModel,
          _switchModeMenuItemModel,
          new MenuItemModel(){ Header = Loc.GetWpfString("EpgLocal.View scheduler"), Hotkey = 9, Action = () => ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.Scheduler)},
          new MenuItemModel(){ Header = Loc.GetWpfString("CommonLocal.MainMenu"), Hotkey = 0, Action = () => ScreenFormsManager._m.SwitchToScreenForm(EMainMenuActionsID.MainMenu) }
        }
      };
      _Menu = new LocalMenuViewModel(model, Loc.GetWpfString("EpgLocal.Local menu for EPG"), _Owner);
      return _Menu;
    }
    #endregion
  }

  /// <summary>
  /// View-mode submenu: one radio item per EPG view mode, each setting EpgViewMode when chosen.
  /// </summary>
  class SwitchModeMenuItemModel : MenuItemModel
  {
    private readonly EPGViewModel _epgViewModel;
    public SwitchModeMenuItemModel(EPGViewModel vm)
    {
      _epgViewModel = vm;
      Hotkey = 8;
      Header = Loc.GetWpfString("EpgLocal.View");

      ChildItems = new ObservableCollection<MenuItemModel>()
      {
        new MenuItemModel(){ Header = Loc.GetWpfString("EpgLocal.Switch To List View"), Hotkey = 1, IsRadio = _epgViewModel.EpgViewMode == EPGViewMode.ListViewMode, Action = () => _epgViewModel.EpgViewMode = EPGViewMode.ListViewMode},
        new MenuItemModel(){ Header = Loc.GetWpfString("EpgLocal.Switch To Magazine View"), Hotkey = 2, IsRadio = _epgViewModel.EpgViewMode == EPGViewMode.MagazineViewMode, Action = () => _epgViewModel.EpgViewMode = EPGViewMode.MagazineViewMode},
        new MenuItemModel(){ Header = Loc.GetWpfString("EpgLocal.Switch To Grid View"), Hotkey = 3, IsRadio = _epgViewModel.EpgViewMode == EPGViewMode.GridViewMode, Action = () => _epgViewModel.EpgViewMode = EPGViewMode.GridViewMode}

      };
    }
    /// <summary>
    /// Indexes 0 to 2 must stay in the list, magazine, grid order set in the constructor; the whole
    /// submenu is disabled while the view model's bNoRecordsViewMode is set.
    /// </summary>
    public void RefreshItems()
    {
      ChildItems[0].IsRadio = _epgViewModel.EpgViewMode == EPGViewMode.ListViewMode;
      ChildItems[1].IsRadio = _epgViewModel.EpgViewMode == EPGViewMode.MagazineViewMode;
      ChildItems[2].IsRadio = _epgViewModel.EpgViewMode == EPGViewMode.GridViewMode;
      IsEnabled = !_epgViewModel.bNoRecordsViewMode;
    }

  }
}
