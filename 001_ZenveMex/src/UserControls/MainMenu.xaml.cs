/*
 * Builds the main menu as a view model of four top-level groups, each holding numbered sub-items,
 * and drives it from remote-control keys. The constructor fills the view model from a resource
 * dictionary and makes it the DataContext. Each group's ActionFired is wired to OnActionFired,
 * which re-raises it as this control's ActionFired, so outside listeners see one event whichever
 * group fired. Left and right move between groups, up and down between sub-items, and ENTER or a
 * digit runs the selection.
 */
using System;
using System.Windows.Controls;
using ZenveMex.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using ProgDvbNet;
using static ProgDvbNet.COSDManager;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
	/// <summary>
	/// Interaction logic for MainMenu.xaml
	/// </summary>
	public partial class MainMenu : UserControl, IBaseScreenForm
	{
		/// <summary>
		/// Main menu view model
		/// </summary>
		MainMenuViewModel _vm;

		/// <summary>
		/// The dictionary supplies the icon paths that CreateMainMenu looks up by key.
		/// </summary>
		public MainMenu(ResourceDictionary d)
        {
			InitializeComponent();

			_vm = CreateMainMenu(d);
			DataContext = _vm;
		}

		public void ToggleLocalMenu()
		{
		}

		public bool ToggleChannelList()
		{
			return false;
		}

		public event Action<EMainMenuActionsID> ActionFired;

		/// <summary>
		/// Raises ActionFired only when something is subscribed; with no handlers the action is
		/// dropped.
		/// </summary>
		void OnActionFired(EMainMenuActionsID action)
		{
			if (ActionFired != null)
				ActionFired(action);
		}

		void PMCMainMenu_ActionFired(EMainMenuActionsID action)
		{
			OnActionFired(action);
		}

		private void PMCMainMenu_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			// Makes sure a group is selected before any key is handled by picking the first one;
			// with an empty list SelectedIndex stays -1.
			if (PMCMainMenu.MainMenuListBox.SelectedIndex == -1 && PMCMainMenu.MainMenuListBox.Items.Count > 0)
				PMCMainMenu.MainMenuListBox.SelectedIndex = 0;

			MyMenuItem selmmi = PMCMainMenu.MainMenuListBox.SelectedItem as MyMenuItem;

			switch (e.Key)
			{
				case EKeys.LEFT:
				case EKeys.RIGHT:
					// i is -1 only when nothing is selected, which after the step above means the
					// list is empty; the key is then left unhandled.
					int i = PMCMainMenu.MainMenuListBox.Items.IndexOf(PMCMainMenu.MainMenuListBox.SelectedItem);
					if (i >= 0)
					{
						int n = e.Key == EKeys.LEFT ? -1 : 1;
						int len = PMCMainMenu.MainMenuListBox.Items.Count;
						// Adding len keeps the sum non-negative before the modulo, so the
						// selection wraps: with four groups, LEFT from index 0 gives (0 - 1 + 4) %
						// 4 = 3, and RIGHT from 3 gives (3 + 1 + 4) % 4 = 0.
						i = (i + n + len) % len;
						var mmi = PMCMainMenu.MainMenuListBox.Items[i] as MyMenuItem;
						PMCMainMenu.MainMenuListBox.SelectedItem = mmi;
						// Moving to another group restarts its sub-selection at the first entry,
						// if it has one.
						if (mmi.SubMenuItems.Count > 0)
							mmi.SelectedSubMenuItemIndex = 0;
						e.Handled = true;
					}
					break;

				case EKeys.DOWN:
					selmmi.SelectNextSubItem();
					e.Handled = true;
					break;

				case EKeys.UP:
					selmmi.SelectPrevSubItem();
					e.Handled = true;
					break;

				case EKeys.ENTER:
					// ENTER is marked handled even when there is no selected group to execute.
					if (selmmi != null)
						selmmi.Execute();
					e.Handled = true;
					break;

				case EKeys.KEY_0:
				case EKeys.KEY_1:
				case EKeys.KEY_2:
				case EKeys.KEY_3:
				case EKeys.KEY_4:
				case EKeys.KEY_5:
				case EKeys.KEY_6:
				case EKeys.KEY_7:
				case EKeys.KEY_8:
				case EKeys.KEY_9:
					// The key itself is passed on; each group's sub-items carry hotkeys numbered
					// from 1, as set in CreateMainMenu.
					selmmi.ExecuteSubMenuAction(e.Key);
					e.Handled = true;
					break;
			}
		}

		private void PMCMainMenu_Loaded(object sender, RoutedEventArgs e)
		{
			// Gives the menu list box focus when the inner menu loads, skipping the call if it
			// already has focus.
			if (!PMCMainMenu.MainMenuListBox.IsFocused)
				PMCMainMenu.MainMenuListBox.Focus();
		}

		public void AppExit()
		{
			//release resources, if any
			foreach (MyMenuItem mmi in (DataContext as MainMenuViewModel).Items)
			{
				// Clearing Content drops each group's reference to the icon Path taken from the
				// resource dictionary.
				mmi.Content = null;
			}
		}

		/// <summary>
		/// Each Path is fetched with as, so an entry of another type yields a null icon. Hotkeys
		/// restart at 1 within every group and follow the order in which the sub-items are listed.
		/// </summary>
		MainMenuViewModel CreateMainMenu(ResourceDictionary d)
		{
			//copy the images from the dictionary
			var tv = d["TelevisionImage"] as Path;
			var settings = d["SettingsImage"] as Path;
			var exit = d["ExitImage"] as Path;

			#region Create the submenu
			// SelectedIndex = 0 makes the TV group current when the menu opens; the fourth group,
			// captioned "?", reuses the ExitImage entry as its icon.
			var vm = new MainMenuViewModel
			{
				Items = new ObservableCollection<MyMenuItem>
				{
					new MyMenuItem {Caption = Loc.GetWpfString("MainMenu.TV"), Content = tv, SubMenuItems = new List<MySubmenuItem>
                    {
						new MySubmenuItem 
						{ 
							Hotkey = 1,
							Caption = Loc.GetWpfString("MainMenu.TV"),
							Action = EMainMenuActionsID.TV
						},
						new MySubmenuItem 
						{ 
							Hotkey = 2,
							Caption = Loc.GetWpfString("MainMenu.EPG"),
							Action = EMainMenuActionsID.EPG
						},
						new MySubmenuItem 
						{ 
							Hotkey = 3,
							Caption = Loc.GetWpfString("MainMenu.Scheduler"),
							Action = EMainMenuActionsID.Scheduler
						},
						new MySubmenuItem 
						{ 
							Hotkey = 4,
							Caption = Loc.GetWpfString("MainMenu.Teletext"),
							Action = EMainMenuActionsID.Teletext
						},
                    }},
					new MyMenuItem {Caption = Loc.GetWpfString("MainMenu.Settings"), Content = settings, SubMenuItems = new List<MySubmenuItem>
                    {
						new MySubmenuItem 
						{ 
							Hotkey = 1,
							Caption = Loc.GetWpfString("MainMenu.Channels"),
							Action = EMainMenuActionsID.Channels
						},
						new MySubmenuItem 
						{ 
							Hotkey = 2,
							Caption = Loc.GetWpfString("MainMenu.TVSources"),
							Action = EMainMenuActionsID.TVSources
						},
						new MySubmenuItem 
						{ 
							Hotkey = 3,
							Caption = Loc.GetWpfString("MainMenu.Modules"),
							Action = EMainMenuActionsID.Modules
						},
						new MySubmenuItem 
						{ 
							Hotkey = 4,
							Caption = Loc.GetWpfString("MainMenu.DeviceOptions"),
							Action = EMainMenuActionsID.DeviceOptions
						},
						new MySubmenuItem 
						{ 
							Hotkey = 5,
							Caption = Loc.GetString("MF_MM_Settings_Export_Import"),
							Action = EMainMenuActionsID.ImportExport
						},
						new MySubmenuItem 
						{ 
							Hotkey = 6,
							Caption = Loc.GetWpfString("MainMenu.Options"),
							Action = EMainMenuActionsID.Options
						},
                    }},
					new MyMenuItem {Caption = Loc.GetWpfString("MainMenu.Exit"), Content = exit, SubMenuItems = new List<MySubmenuItem>
                    {
						new MySubmenuItem 
						{ 
							Hotkey = 1,
							Caption = Loc.GetWpfString("MainMenu.Exit"),
							Action = EMainMenuActionsID.Exit
						},
						new MySubmenuItem 
						{ 
							Hotkey = 2,
							Caption = Loc.GetWpfString("MainMenu.ToProgDVB"),
							Action = EMainMenuActionsID.ToProgDVB
						},
						new MySubmenuItem 
						{ 
							Hotkey = 3,
							Caption = Loc.GetWpfString("MainMenu.Sleep"),
							Action = EMainMenuActionsID.Sleep
						},
						new MySubmenuItem 
						{ 
							Hotkey = 4,
							Caption = Loc.GetWpfString("MainMenu.PowerOff"),
							Action = EMainMenuActionsID.PowerOff
						},
                    }},
					new MyMenuItem {Caption = "?", Content = d["ExitImage"] as Path, SubMenuItems = new List<MySubmenuItem>
                    {
						new MySubmenuItem 
						{
							Hotkey = 1,
							Caption = Loc.GetWpfString("MainMenu.Registration"),
							Action = EMainMenuActionsID.Registration
						},
						new MySubmenuItem 
						{
							Hotkey = 2,
							Caption = Loc.GetWpfString("MainMenu.HomePage"),
							Action = EMainMenuActionsID.HomePage
						},
						new MySubmenuItem 
						{
							Hotkey = 3,
							Caption = Loc.GetWpfString("MainMenu.About"),
							Action = EMainMenuActionsID.About
						},
                    }}	
				},
				SelectedIndex = 0
			};

			#endregion

			// Subscribing once all items exist routes each group's ActionFired through
			// OnActionFired to this control's ActionFired.
			foreach (var mi in vm.Items)
            {
				mi.ActionFired += OnActionFired;
            }

			return vm;
		}
	}
}
