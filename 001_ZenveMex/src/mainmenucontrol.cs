using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProgDvbNet;
using ZenveMex.Misc;
using ZenveMex.ViewModels;
using EKeys = ProgDvbNet.COSDManager.EKeys;

namespace ZenveMex
{
	/// <summary>
	/// Interaction logic for MainMenuControl.xaml
	/// </summary>
	public partial class MainMenuControl : UserControl
	{
		public MainMenuControl()
		{
			InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			//устанавливаем фокус на выбранный элемент основного меню
			FocusSelecteditem();

			//выравниваем подменю по основному меню
			MoveSubMenu();
		}

		private void MainMenuControl_LostFocus(object sender, RoutedEventArgs e)
		{
			//нужно для того, чтобы при навигации курсором не терялся
			//последний подсвеченный значок - начинает мигать
			((ListBoxItem)sender).LostFocus -= MainMenuControl_LostFocus;
		}

		protected bool OnRCCommand(EKeys command)
		{
			switch (command)
			{
				default:
					return false;
			}
		}

		private void MainMenuItemPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Keys on a main menu item are routed as remote-control commands; the event is marked
			// handled only when a command handler accepted it.
			e.Handled = RemoteControl.RCCommandCallback(e);
		}

		/// <summary>
		/// Вызов события ActionFired
		/// </summary>
		/// <param name="action">Тип действия</param>
		private void OnActionFired(EMainMenuActionsID action)
		{
			if (this.ActionFired != null)
			{
				this.ActionFired(action);
			}
		}

		public event Action<EMainMenuActionsID> ActionFired;

		/// <summary>
		/// Переводит фокус на выбранный в основном меню элемент
		/// </summary>
		private void FocusSelecteditem()
		{
			this.MainMenuListBox.FocusSelectedItem();
		}

		/// <summary>
		/// Выравнивает подменю по основному меню (по координатам выбранного элемента основного меню)
		/// </summary>
		private void MoveSubMenu()
		{
			MyMenuItem myItem = this.MainMenuListBox.SelectedItem as MyMenuItem;

			// The container is null while the list has not generated it yet (or nothing is
			// selected), so positioning is skipped until a later selection change.
			ListBoxItem el = this.MainMenuListBox.ItemContainerGenerator.ContainerFromItem(myItem) as ListBoxItem;
			if (null == el)
				return;

			// Anchors at the bottom-left corner of the selected item's container, in screen
			// coordinates, so it can be converted into canvas space below.
			Point p = el.PointToScreen(new Point(0, el.ActualHeight));
			// Leaves a fixed gap of 100 device-independent units between the main item and the
			// submenu.
			p.Y += 100;

			Point rel = canvas.PointFromScreen(p);
			subMenu.SetValue(Canvas.LeftProperty, rel.X);
			subMenu.SetValue(Canvas.TopProperty, rel.Y);

			// A main item with no submenu selection gets its first submenu entry selected, but
			// only when it has entries; an empty submenu keeps -1.
			if (myItem.SelectedSubMenuItemIndex == -1 && myItem.SubMenuItems.Count > 0)
			{
				myItem.SelectedSubMenuItemIndex = 0;
			}
		}

		private void MainMenuListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			MoveSubMenu();
		}

		private void UserControl_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		private void SubMenuItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// A mouse click on a submenu item is treated like the remote's Select button.
			RemoteControl.TryHandleCommandByElement(EKeys.RC_Select);
		}

		private void MainMenuListBox_Loaded(object sender, RoutedEventArgs e)
		{
			this.MainMenuListBox.ShowSelection();
		}
	}
}
