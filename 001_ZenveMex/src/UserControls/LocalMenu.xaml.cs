/*
 * Runs the code-behind of a local menu that holds a menu list, a recordings list, a search button
 * and a current-path display. It forwards remote-control keys to the LocalMenuViewModel in
 * DataContext. It implements IMyLocalMenu so the view model can move focus and fix the selection
 * after a recording stops. It plays a forward or back storyboard when the current path changes.
 * Loaded registers the control with the view model, subscribes to the path and saves the focused
 * element; Unloaded undoes the subscription and restores focus. Mouse clicks become a Select
 * command, on a single or a double click depending on an option.
 */
using System;
using ProgDvbEngine;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using ProgDvbNet;
using ZenveMex.Misc;
using RemoteControl = ZenveMex.Misc.RemoteControl;
using ZenveMex.ViewModels;

namespace ZenveMex.UserControls
{
	using COSDManager = ProgDvbNet.COSDManager;

	public partial class LocalMenu : UserControl, IMyLocalMenu
	{
		Storyboard localMenuLevelChangedSB;
		Storyboard localMenuLevelChangedSBBack;
		INotifyCollectionChanged currentPath;
		Storyboard animation;

		public LocalMenu()
		{
			InitializeComponent();

			textCurrentlyRecording.Text = Loc.GetWpfString("TvLocal.CurrentlyRecording");
		}

		#region IMyLocalMenu Members
		/// <summary>
		/// Finds the stopped recording's row by GraphID and, if the selection is at or after it,
		/// moves the selection up one. With rows 0 to 3, stopping row 1 while row 2 is selected
		/// selects row 1; a selection on row 0 stays there.
		/// </summary>
		public void IMyLocalMenu_AfterStopRecord(CGraph gr)
		{
			int n = -1;
			for (int i = 0; i < RecordItemsListBox.Items.Count; i++)
			{
				if (((RecordingItemViewModel)RecordItemsListBox.Items[i]).GraphID.Equals(gr))
				{
					n = i;
					break;
				}
			}
			if (n < 0) return;
			if (RecordItemsListBox.SelectedIndex >= n && RecordItemsListBox.SelectedIndex > 0)
				RecordItemsListBox.SelectedIndex--;
		}
		public bool IMyLocalMenu_ForcusToSearch()
		{
			if (SearchButton.IsVisible)
				SearchButton.Focus();

			// Returns whether the button was visible, which tells the caller whether focus could
			// move there.
			return SearchButton.IsVisible;
		}
		public bool IMyLocalMenu_ForcusToRecordingsList(bool fromDown)
		{
			if (RecordItemsListBox.Items.Count == 0)
				return false;
			RecordItemsListBox.Focus();
			// Entering from below selects the last row; otherwise the first row is selected.
			RecordItemsListBox.SelectedIndex = fromDown ? RecordItemsListBox.Items.Count - 1 : 0;
			return true;
		}
		public void IMyLocalMenu_ForcusToMenu(bool fromDown)
		{
			MenuItemsListBox.Focus();
			MenuItemsListBox.SelectedIndex = fromDown ? MenuItemsListBox.Items.Count - 1 : 0;
		}
		#endregion

		private void currentPath_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!CMyOptions._m.UI.m_bAnimation)
				return;

			// An Add to the path plays the forward storyboard; any other change, such as a
			// removal, plays the back one.
			animation = e.Action == NotifyCollectionChangedAction.Add ? localMenuLevelChangedSB : localMenuLevelChangedSBBack;

			// Loaded fetches the storyboards only when animations are enabled, so both are null if
			// the option was off at that point.
			if (animation == null)
				return;

			// The handler is added for each run and removed on completion, so repeated path
			// changes do not stack handlers.
			animation.Completed += Animation_Completed;
			animation.Begin();
		}

		private void Animation_Completed(object sender, EventArgs e)
		{
			// Removes the handler from both storyboards because it does not track which one ran;
			// removing a handler that is not attached has no effect.
			localMenuLevelChangedSB.Completed -= Animation_Completed;
			localMenuLevelChangedSBBack.Completed -= Animation_Completed;
		}

		private void SearchButton_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			// Select switches to search mode directly; any other key goes to the view model, which
			// decides whether the key is handled.
			if (e.Key == COSDManager.EKeys.Select)
			{
				((LocalMenuViewModel)this.DataContext).Owner.ILocalMenuViewModelOwner_DoSwitchToSearchMode();
				e.Handled = true;
				return;
			}
			var vm = (LocalMenuViewModel)this.DataContext;
			e.Handled = vm.ProcessRCCommand(e.Key);
		}

		private void SearchButton_Click(object sender, RoutedEventArgs e)
		{
			((LocalMenuViewModel) this.DataContext).Owner.ILocalMenuViewModelOwner_DoSwitchToSearchMode();
			e.Handled = true;
		}

		/// <summary>
		/// Treats releasing the left mouse button as a click.
		/// </summary>
		private void SearchButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			SearchButton_Click(sender, e);
		}

		void ListBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
		}
		void FocusSelectedItem()
		{
			MenuItemsListBox.FocusSelectedItem();
		}
		private void LocalMenu_Loaded(object sender, RoutedEventArgs e)
		{
			(this.currentPathControl.DataContext as LocalMenuViewModel).SetLocalMenuInterface(this);
			if (CMyOptions._m.UI.m_bAnimation)
			{
				localMenuLevelChangedSB = this.Resources["localMenuLevelChangedSB"] as Storyboard;
				localMenuLevelChangedSBBack = this.Resources["localMenuLevelChangedSBBack"] as Storyboard;
			}
			// Stored in a field so Unloaded unsubscribes from the same collection that was
			// subscribed here.
			currentPath = (this.currentPathControl.DataContext as LocalMenuViewModel).CurrentPath;
			if (currentPath != null)
			{
				((INotifyCollectionChanged)currentPath).CollectionChanged += currentPath_CollectionChanged;
			}
			// Saves the focused element before focus moves into the menu; Unloaded restores it.
			RemoteControl.SaveFocusedElement();
			// Clears the recordings selection and selects the first menu item, so the menu opens
			// on its first entry.
			RecordItemsListBox.SelectedIndex = -1;
			RecordItemsListBox.SelectedItem = null;
			MenuItemsListBox.Focus();
			MenuItemsListBox.SelectedIndex = 0;
			FocusSelectedItem();
			MenuItemsListBox.ShowSelection();
		}
		private void LocalMenu_Unloaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribes whatever the animation option, as Loaded subscribes whatever it.
			if (currentPath != null)
			{
				((INotifyCollectionChanged)currentPath).CollectionChanged -= currentPath_CollectionChanged;
			}
			RemoteControl.RestoreFocusedElement();
		}

		private void LocalMenu_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			var vm = (LocalMenuViewModel)this.DataContext;
			e.Handled = vm.ProcessRCCommand(e.Key);
		}

		private void MenuItemsListBox_Loaded(object sender, RoutedEventArgs e)
		{
			MenuItemsListBox.Focus();
		}

		private void MenuItemsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Serves both lists; -1 means nothing is selected, so nothing is scrolled into view.
			if (sender == RecordItemsListBox)
			{
				if (RecordItemsListBox.SelectedIndex != -1)
				{
					RecordItemsListBox.ShowSelection();
				}
			}
			else if (sender == MenuItemsListBox)
			{
				if (MenuItemsListBox.SelectedIndex != -1)
				{
					MenuItemsListBox.ShowSelection();
				}
			}
		}

		private void UserControl_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		private void UserControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		private void UserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// A double click acts only when single-click selection is off, and MouseLeftButtonUp
			// acts only when it is on, so one click never selects twice.
			if (e.ChangedButton != MouseButton.Left) return;
			if (CMyOptions._m.UI.m_bSingleClickChannelSelect) return;
			if (!(sender is SmoothSelectionMovementListBox)) return;
			e.Handled = MouseClickHelper(sender);
		}

		private void UserControl_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left) return;
			if (!CMyOptions._m.UI.m_bSingleClickChannelSelect) return;
			e.Handled = MouseClickHelper(sender);
		}
		
		/// <summary>
		/// Sets the view-model mode to the list that was clicked, focuses that list and sends
		/// Select through RemoteControl, so a click takes the same path as the remote's Select.
		/// Returns false for any other sender.
		/// </summary>
		private bool MouseClickHelper(object sender)
		{
			if (!(sender is SmoothSelectionMovementListBox)) return false;

			LocalMenuViewModel vm = (LocalMenuViewModel)this.DataContext;
			if (sender == RecordItemsListBox)
			{
				vm.CurrentMode = LocalMenuMode.Recording;
				RecordItemsListBox.Focus();
				RemoteControl.TryHandleCommandByElement(COSDManager.EKeys.Select);
				return true;
			}
			if (sender == MenuItemsListBox)
			{
				vm.CurrentMode = LocalMenuMode.Menu;
				MenuItemsListBox.Focus();
				RemoteControl.TryHandleCommandByElement(COSDManager.EKeys.Select);
				return true;
            }
			return false;
		}

		private void TextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Marks every mouse button as handled, but only the left button navigates back.
			e.Handled = true;
			if (e.ChangedButton == MouseButton.Left)
			{
				((LocalMenuViewModel)this.DataContext).Back(false);
			}
		}
	}
}
