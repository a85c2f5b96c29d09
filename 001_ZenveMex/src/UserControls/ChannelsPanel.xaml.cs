/*
 * Provides a channel list panel that is driven by remote-control keys and by the mouse. Focus
 * moves between the back button, the search button and the Channels list, and the BackButtonClick
 * and SearchButtonClick routed events bubble up to the host. If the animation option is on at
 * load, the panel subscribes to the view model's CurrentPath and plays a forward or backward
 * storyboard as that collection changes; unloading removes the subscription. InitAndSetVM builds
 * the per-item context menu: it fills a menu view model, enables entries from a test channel
 * switch, and computes an outline and offsets. The offsets flip the menu up when it would overrun
 * the window bottom, and mirror it when the right-menu option is set.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZenveMex.ViewModels;
using ZenveMex.Misc;
using RemoteControl = ZenveMex.Misc.RemoteControl;
using ProgDvbNet;
using ProgDvbEngine;
using BaseTypes;
using Providers;
using System.Windows.Media.Animation;


namespace ZenveMex.UserControls
	{
	/// <summary>
	/// Items that are already EqPresetsContextMenuItem serve as their own containers. Any other
	/// item is wrapped in a new EqPresetsContextMenuItem, so every container in this menu has that
	/// type.
	/// </summary>
	public class EqPresetsContextMenu : ChannelsContextMenu
		{
		public EqPresetsContextMenu()
			: base()
			{
			}

		protected override bool IsItemItsOwnContainerOverride(object item)
			{
			return item is EqPresetsContextMenuItem;
			}

		protected override DependencyObject GetContainerForItemOverride()
			{
			return new EqPresetsContextMenuItem();
			}
		}


	///<summary>
	///ChannelsPanel.xaml 的交互逻辑
	///</summary>
	public partial class ChannelsPanel : UserControl
		{
		public event RoutedEventHandler BackButtonClick
			{
			add { AddHandler(BackButtonClickEvent, value); }
			remove { RemoveHandler(BackButtonClickEvent, value); }
			}

		/// <summary>
		/// Bubble routing lets the event raised by BackButton_Click travel from the panel to any
		/// ancestor that subscribes through the BackButtonClick accessor.
		/// </summary>
		public static readonly RoutedEvent BackButtonClickEvent =
					EventManager.RegisterRoutedEvent("BackButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ChannelsPanel));

		public event RoutedEventHandler SearchButtonClick
			{
			add { AddHandler(SearchButtonClickEvent, value); }
			remove { RemoveHandler(SearchButtonClickEvent, value); }
			}

		public static readonly RoutedEvent SearchButtonClickEvent =
					EventManager.RegisterRoutedEvent("SearchButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ChannelsPanel));

		/// <summary>
		/// Both storyboards are fetched from the control's resources only in UserControl_Loaded,
		/// and only while the animation option is on; otherwise they stay null.
		/// </summary>
		Storyboard channelListLevelChangedSB;
		Storyboard channelListLevelChangedSBBack;
		/// <summary>
		/// Kept so that the Unloaded handler can remove the subscription made on load.
		/// </summary>
		INotifyCollectionChanged currentPath;
		Storyboard animation;

		public ChannelsPanel()
			{
			InitializeComponent();
			textOutOf.Text = " " + Loc.GetWpfString( "Channels_Statistic.OutOF" ) + " ";
			}

		private void currentPath_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
			// The storyboards are only played when the animation option is on, the option they
			// are fetched under.
			if (!CMyOptions._m.UI.m_bAnimation)
				return;

			// An Add plays the forward storyboard; every other action, such as Remove, Replace,
			// Move or Reset, plays the back storyboard.
			animation =
				e.Action == NotifyCollectionChangedAction.Add
					? channelListLevelChangedSB
					: channelListLevelChangedSBBack;

			if (animation == null)
				return;

			// Completed is subscribed again every time the animation starts and removed from both
			// storyboards in Animation_Completed.
			animation.Completed += new EventHandler(Animation_Completed);
			animation.Begin();
			}

		private void Animation_Completed(object sender, EventArgs e)
			{
			// Removes the handler from both storyboards, as the field may have been switched to the
			// other one in the meantime.
			channelListLevelChangedSB.Completed -= new EventHandler(Animation_Completed);
			channelListLevelChangedSBBack.Completed -= new EventHandler(Animation_Completed);
			}

		private void BackButton_Click(object sender, RoutedEventArgs e)
			{
			RaiseEvent(new RoutedEventArgs(BackButtonClickEvent));
			}

		private void SearchButton_Click(object sender, RoutedEventArgs e)
			{
			RaiseEvent(new RoutedEventArgs(SearchButtonClickEvent));
			}

		/// <summary>
		/// Centre acts as a click, Right moves to the search button, and Down or row-down enters
		/// the channel list. Any other key is left unhandled so it keeps routing.
		/// </summary>
		private void BackButton_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
			{
			if (e.Key == COSDManager.EKeys.BUTTON_CENTER)
				{
				BackButton_Click(null, null);
				e.Handled = true;
				return;
				}

			if (e.Key == COSDManager.EKeys.BUTTON_RIGHT)
				{
				SearchButton.Focus();
				e.Handled = true;
				return;
				}

			if (e.Key == COSDManager.EKeys.BUTTON_DOWN
				|| e.Key == COSDManager.EKeys.BUTTON_ROW_DOWN)
				{
				Channels.Focus();
				e.Handled = true;
				return;
				}
			}

		/// <summary>
		/// Centre clicks and Left returns to the back button. Down enters the list and selects the
		/// first entry when the list is non-empty. Up enters the list at its last entry only when
		/// cyclic moving is on; for example, with 5 entries SelectedIndex becomes 4. With cyclic
		/// moving off, Up stays unhandled.
		/// </summary>
		private void SearchButton_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
			{
			if (e.Key == COSDManager.EKeys.BUTTON_CENTER)
				{
				SearchButton_Click(null, null);
				e.Handled = true;
				return;
				}

			if (e.Key == COSDManager.EKeys.BUTTON_LEFT)
				{
				BackButton.Focus();
				e.Handled = true;
				return;
				}

			if (e.Key == COSDManager.EKeys.BUTTON_DOWN
				|| e.Key == COSDManager.EKeys.BUTTON_ROW_DOWN)
				{
				Channels.Focus();
				e.Handled = true;

				var vm = DataContext as ChannelsViewModel;
				if (vm != null)
					if (vm.CurrentList.Count > 0)
						{
						Channels.SelectedIndex = 0;
						return;
						}
				}
			else
			if (e.Key == COSDManager.EKeys.BUTTON_UP
				|| e.Key == COSDManager.EKeys.BUTTON_ROW_UP)
				{
				if (CMyOptions._m.UI.m_bСyclicMoving)
					{
					var vm = DataContext as ChannelsViewModel;
					if (vm != null)
						if (vm.CurrentList.Count > 0)
							Channels.SelectedIndex = vm.CurrentList.Count - 1;
					Channels.Focus();
					e.Handled = true;
					}
				}
			}

		/// <summary>
		/// This opens the menu from code for the remote control. The selection highlight is hidden
		/// while the menu is up, and ContextMenu_Closed restores it and unsubscribes itself, so
		/// repeated opens do not stack handlers.
		/// </summary>
		public void ShowChannelMenu()
			{
			Channels.HideSelection();
			// InitAndSetVM returns null when there is no view model or no item container; then no
			// menu opens and the selection highlight is shown again.
			ChannelsContextMenuViewModel crmvm = InitAndSetVM(true);
			if (crmvm == null)
				{
				Channels.ShowSelection();
				return;
				}
			Channels.ContextMenu.IsOpen = true;
			// InitAndSetVM always adds four entries, so index 0 exists whenever crmvm is non-null.
			crmvm.Items[0].IsSelected = true;
			Channels.ContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
			}

		void ContextMenu_Closed(object sender, RoutedEventArgs e)
			{
			Channels.ContextMenu.Closed -= new RoutedEventHandler(ContextMenu_Closed);
			Channels.ShowSelection();
			}

		/// <summary>
		/// Up on the first row leaves the list for the search button. Down on the last row goes
		/// there only when cyclic moving is on. Together with SearchButton_OnRCCommand this forms a
		/// loop: last row, search button, then Up back to the last row.
		/// </summary>
		private void Channels_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
			{
			if (Channels.SelectedIndex == 0)
				if (e.Key == COSDManager.EKeys.BUTTON_UP
					|| e.Key == COSDManager.EKeys.BUTTON_ROW_UP)
					{
					SearchButton.Focus();
					e.Handled = true;
					return;
					}

			var vm = DataContext as ChannelsViewModel;
			if( vm != null )
				if( Channels.SelectedIndex == vm.CurrentList.Count - 1 )
					if (e.Key == COSDManager.EKeys.BUTTON_DOWN
						|| e.Key == COSDManager.EKeys.BUTTON_ROW_DOWN)
						{
						if ( CMyOptions._m.UI.m_bСyclicMoving)
							{
							SearchButton.Focus();
							e.Handled = true;
							}
						}
			}


		/// <summary>
		/// Устанавливает фокус на текущий выбранный элемент
		/// </summary>
		public void FocusSelectedItem()
			{
			Channels.FocusSelectedItem();
			}


		/// <summary>
		/// The animation option is read once, here. If it is off, no storyboards are fetched and no
		/// subscription is made, and Channels still receives focus.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
			{
			if (CMyOptions._m.UI.m_bAnimation)
				{
				channelListLevelChangedSB = this.Resources["channelListLevelChangedSB"] as Storyboard;
				channelListLevelChangedSBBack = this.Resources["channelListLevelChangedSBBack"] as Storyboard;
				currentPath = ( this.currentPathControl.DataContext as ChannelsViewModel ).CurrentPath;
				if( currentPath != null )
					currentPath.CollectionChanged += new NotifyCollectionChangedEventHandler( currentPath_CollectionChanged );
				}

			Channels.Focus();
			}

		/// <summary>
		/// Unsubscribes whatever the animation option is now, so a change of the option while the
		/// panel is shown does not leave the handler attached.
		/// </summary>
		private void channelsPanel_Unloaded( object sender, RoutedEventArgs e )
			{
			if( currentPath != null )
				currentPath.CollectionChanged -= new NotifyCollectionChangedEventHandler( currentPath_CollectionChanged );
			}

		private void Channels_SelectionChanged(object sender, SelectionChangedEventArgs e)
			{ }

		/// <summary>
		/// Focus goes to the selected item's container, and the highlight is shown even if a menu
		/// hid it earlier.
		/// </summary>
		private void Channels_Loaded(object sender, RoutedEventArgs e)
			{
			FocusSelectedItem();
			Channels.ShowSelection();
			}

		/// <summary>
		/// Returns null, leaving the menu untouched, when there is no ChannelsViewModel or when the
		/// selected item has no generated ListBoxItem, for example when nothing is selected.
		/// </summary>
		private ChannelsContextMenuViewModel InitAndSetVM(bool byRightKey)
			{
			var cvm = DataContext as ChannelsViewModel;
			if (cvm == null)
				return null;

			object obj = Channels.SelectedItem;

			var listBoxItem = Channels.ItemContainerGenerator.ContainerFromItem(obj) as ListBoxItem;
			if (listBoxItem == null)
				return null;

			// The item's top-left corner in screen coordinates; it is used below to decide whether
			// the menu would overrun the bottom of the layout root.
			Point listBoxItemAbsoluteLocation = listBoxItem.PointToScreen(new Point(0, 0));

			ContextMenuService.SetPlacementTarget(Channels.ContextMenu, listBoxItem);
            ContextMenuService.SetPlacement(Channels.ContextMenu, System.Windows.Controls.Primitives.PlacementMode.Relative);

			ChannelsContextMenuViewModel crmvm = new ChannelsContextMenuViewModel();
			// "Switch to channel" is always enabled. The new-window and background-record entries
			// depend on open, which comes from a trial SetChannel in OnlyTestForChild mode over
			// the channel's provider tree. The favourite toggle is enabled only when the current
			// node is a channel; other node types leave both flags false.
			bool open = false;
			bool add2Fav = false;
			var cn = cvm.GetCurrentGuiNode();
			if (cn != null)
				{
				var n = cn.Model;
				if( n != null )
					if (n.Type == ChList.Node.EType.CHANNEL)
						{
						add2Fav = true;
						var ch = n.Channel;
						var provider = TvSourcesManager._m.FlexyFindProviderForChannelID(
							  ch.m_ID
							, ch.m_TunerType
							, TvSourceItem.EObjectFindMode.ANY_SOURCE_IS_SUITABLE
							);
						var childProviders = TvSourcesManager._m.FindSameDiseqTreeItems(
							  provider
							, ch.m_ID
							, CMyOptions._m.MultiChannel.m_bDualTunerEnabled
							);

						open = ProgDvbEngine.Engine.SetChannel(ch, childProviders, ESetChildChannelMode.OnlyTestForChild).IsGood();
						}
				}
			crmvm.Items.Add(new ChannelsContextMenuItemViewModel(
				  Loc.GetWpfString( "ChannelContext.Switch to channel" )
				, COSDManager.EKeys.BUTTON_NUMERIC_1
				, true
				, cvm.OpenChannelCommand) { IsSelected = true });
			crmvm.Items.Add(new ChannelsContextMenuItemViewModel(
				  Loc.GetWpfString( "ChannelContext.Open channel in new window" )
				, COSDManager.EKeys.BUTTON_NUMERIC_2
				, open
				, cvm.OpenChannelInNewWindowCommand));
			crmvm.Items.Add(new ChannelsContextMenuItemViewModel(
				  Loc.GetWpfString( "ChannelContext.Backgound record" )
				, COSDManager.EKeys.BUTTON_NUMERIC_3
				, open
				, cvm.DoRecordChannelInBackgroundCommand));

			crmvm.Items.Add(new ChannelsContextMenuItemViewModel(
				  Loc.GetWpfString("ChannelContext.Toggle favorite attr")
				, COSDManager.EKeys.BUTTON_NUMERIC_0
				, add2Fav
				, cvm.DoToggleFavoriteAttrCommand));

			// m_Scale is a percentage. At 150, m is 1.5, giving an outline 1344 wide, 4 × 90 × 1.5
			// = 540 tall, and an item column 570 wide. The corner radius stays 10, unscaled.
			var m = CMyOptions._m.UI.m_Scale / 100D;
			crmvm.PathData = Geometry.Parse( MakePath(
				  (int)(896 * m)
				, (int)(crmvm.Items.Count * 90 * m)
				, 10
				, (int)(380 * m)
				, (int)( listBoxItem.ActualHeight * m )
				, m ) );

			MediaCenter theMediaCenter = (MediaCenter)App.Current.MainWindow;
			Grid layoutRoot = theMediaCenter.LayoutRoot;
			Point layoutRootAbsoluteLocation = App.Current.MainWindow.PointToScreen(new Point( 0, layoutRoot.ActualHeight));
			double baseY = layoutRootAbsoluteLocation.Y;
			// The menu is flipped when its scaled height, measured down from the item's top, would
			// pass the bottom of the layout root on screen. For example, with the item at Y 900, m
			// 1 and four entries, 900 + 360 = 1260 exceeds a base of 1080, so the menu flips.
			bool adjustMenuPosition = listBoxItemAbsoluteLocation.Y + crmvm.Items.Count * 90 * m > baseY;
			bool right = CMyOptions._m.UI.m_bRightMenu;
			crmvm.ScaleY = adjustMenuPosition ? -1 : 1;
			crmvm.ScaleX = right ? -1 : 1;

			// When the menu is flipped, it is raised by its unscaled height minus the item's
			// height so that it grows upward. For example, 4 × 90 − 60 = 300 gives a vertical
			// offset of −328.5.
			var diffHeitht = adjustMenuPosition ? 90 * crmvm.Items.Count - listBoxItem.ActualHeight : 0;
			double verticalOffset = -28.5 - diffHeitht;
			double horizontalOffset = -28.5;
			ContextMenuService.SetVerticalOffset( Channels.ContextMenu, verticalOffset );
			ContextMenuService.SetHorizontalOffset( Channels.ContextMenu, horizontalOffset );

			// Assigned last so that the menu binds to the fully built model.
			Channels.ContextMenu.DataContext = crmvm;
			crmvm.Items[0].IsSelected = true;

			return crmvm;
			}

		/// <summary>
		/// Builds path markup for a rounded outline resolutionX wide and resolutionY tall. Left of
		/// itemWidth, the outline reaches only down to itemHeight; the trace runs along the top,
		/// down the right side, back along the bottom to itemWidth, up to itemHeight, then left to
		/// x 0 and up. With cornRad 10 and resolutionX 896, it starts "M 10,0 L 886,0 A
		/// 10,10,90,0,1,896,10". The arc rotation field gets 90 × applicationScale, or itemHeight
		/// in the last arc; this has no effect on circular arcs with equal radii.
		/// </summary>
		private string MakePath(int resolutionX, int resolutionY, int cornRad, int itemWidth, int itemHeight
			, double applicationScale)
			{
			var m = 90 * applicationScale;
			return $"M {cornRad},0" +
				$" L {resolutionX - cornRad},0" +
				$" A {cornRad},{cornRad},{m},0,1,{resolutionX},{cornRad}" +
				$" L {resolutionX},{resolutionY - cornRad}" +
				$" A {cornRad},{cornRad},{m},0,1,{resolutionX - cornRad},{resolutionY}" +
				$" L {itemWidth + cornRad},{resolutionY}" +
				$" A {cornRad},{cornRad},{m},0,1,{itemWidth},{resolutionY - cornRad}" +
				$" L {itemWidth},{itemHeight}" +
				$" L {cornRad},{itemHeight}" +
				$" A {cornRad},{cornRad},{m},0,1,0,{itemHeight - cornRad}" +
				$" L 0, {cornRad}" +
				$" A { cornRad},{cornRad},{itemHeight},0,1,{cornRad},0" +
				$" Z";
			}

		/// <summary>
		/// The framework opens the menu on this path, so no IsOpen or Closed subscription is
		/// needed; Channels_ContextMenuClosing restores the highlight.
		/// </summary>
		private void Channels_ContextMenuOpening(object sender, ContextMenuEventArgs e)
			{
			Channels.HideSelection();
			InitAndSetVM(false);
			}

		private void Channels_ContextMenuClosing(object sender, ContextMenuEventArgs e)
			{
			Channels.ShowSelection();
			}

		/// <summary>
		/// Raises SearchButtonClick directly when the left button is released over the search
		/// button.
		/// </summary>
		private void SearchButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
			{
			SearchButton_Click(null, null);
			}

		// Вход/выход канала из группы по дабл-клику мыши
		private void ChannelItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
			{
			if (e.ChangedButton != MouseButton.Left)
				return;
			if (CMyOptions._m.UI.m_bSingleClickChannelSelect)
				return;

			ListBoxItem item = sender as ListBoxItem;
			if (item == null)
				return;

			this.Channels.SelectedItem = item.DataContext;

			RemoteControl.TryHandleCommandByElement(COSDManager.EKeys.BUTTON_CENTER);
			e.Handled = true;
			}

		// Вход/выход канала из группы под левым кликом мыши одним нажатием
		void ChannelItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
			{
			if (e.ChangedButton != MouseButton.Left)
				return;

			ListBoxItem item = sender as ListBoxItem;
			if (item == null)
				return;

			this.Channels.SelectedItem = item.DataContext;

			if (!CMyOptions._m.UI.m_bSingleClickChannelSelect)
				return;

			RemoteControl.TryHandleCommandByElement(COSDManager.EKeys.BUTTON_CENTER);
			e.Handled = true;
			}


		#region Отменяет контекстное меню по RMB, т.к. обрабатывается через RMB Up

		/// <summary>
		/// Handling the release in the preview (tunnelling) phase means the list and its items
		/// never see the right-button up.
		/// </summary>
		private void Channels_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
			{
			e.Handled = true;
			}

		#endregion
		}
	}
