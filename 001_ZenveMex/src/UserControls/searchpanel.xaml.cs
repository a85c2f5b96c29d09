/*
 * Implements a search panel driven by remote-control keys and the mouse, moving focus between a
 * search text box, a back button and a results list. Each element's RC command handler decides
 * where focus goes next, and with cyclic moving enabled focus wraps from the list's end to the
 * back button and from the back button to the last result. Leaving search mode goes through a
 * static menu owner shared by all instances, so SetInterface must be called before Escape or
 * back-button keys arrive. Mouse clicks select a result and forward an OK key, on a single or a
 * double click depending on an option.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProgDvbNet;
using static ProgDvbNet.COSDManager;
using ZenveMex.ViewModels;
using ZenveMex.Misc;
using System.Threading;

namespace ZenveMex.UserControls
{
	/// <summary>
	/// Logika interakcji dla klasy SearchPanel.xaml
	/// </summary>
	public partial class SearchPanel : UserControl
	{
	  public SearchPanel()
	  {
	    InitializeComponent();
	    textOutOf.Text = " " + Loc.GetWpfString("Channels_Statistic.OutOF") + " ";
	  }

	  /// <summary>
	  /// Static, so one owner serves every SearchPanel; until SetInterface runs it is null and the
	  /// escape paths below would throw.
	  /// </summary>
	  static ILocalMenuViewModelOwner _MenuOwner;

	  public static void SetInterface(ILocalMenuViewModelOwner o)
	  {
	    _MenuOwner = o;
	  }

	  private void KeyVariations_PreviewMouseDown(object sender, MouseButtonEventArgs e)
	  {
	    //Чтобы при загрузке результата запроса список вариаций и не прыгал можно было только обновить выделение
	    e.Handled = true;
	  }

	  private void SearchTextBox_Loaded(object sender, RoutedEventArgs e)
	  {
	    Action a = () =>
	      {
		// The action runs on the UI thread, so this sleep blocks it for the animation's length and
		// focus is only taken once the content change has played out.
		Thread.Sleep((int)AnimatedContentControl.ContentChangeAnimationDuration.TotalMilliseconds);
		SearchTextBox.Focus();
		SearchResults.HideSelection();
	      };

	    Dispatcher.BeginInvoke(a);

	    //если ввод ранее нажатой клавиши будет до этого места произведен, то вторично - не производим
	    if (PopupWindowManager.manager.LastShowGlobalNumberModeKey != EKeys.Key_Invalid)
	    {
	      // A key recorded within the last five seconds is replayed into the text box; one
	      // recorded six seconds ago is dropped.
	      if (DateTime.Now - PopupWindowManager.manager.LastShowGlobalNumberModeKeyTime < TimeSpan.FromSeconds(5.0))
		SearchTextBox.OnRCCommand(PopupWindowManager.manager.LastShowGlobalNumberModeKey);

	      // Cleared in both cases so the same key is not replayed when the panel loads again.
	      PopupWindowManager.manager.LastShowGlobalNumberModeKey = EKeys.Key_Invalid;
	    }
	  }

	  public void IRCTextBoxOwner_Escape()
	  {
	    _MenuOwner.ILocalMenuViewModelOwner_DoSwitchFromSearchMode();
	  }

	  public void IRCTextBoxOwner_Up()
	  {
	    BackButton.Focus();
	  }

	  public void IRCTextBoxOwner_Down()
	  {
	    FocusSelectedItem(false);
	  }

	  private void SearchTextBox_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
	  {
	    switch (e.Key)
	    {
	      case EKeys.Key_OK:
		FocusSelectedItem(false);
		// FocusSelectedItem just set index 0 if any results exist, so OK is forwarded to the first
		// result; with no results the index stays -1 and the key is only swallowed.
		if (SearchResults.SelectedIndex == 0)
		  RemoteControl.TryHandleCommandByElement(EKeys.Key_OK);
		else
		  e.Handled = true;
		break;
	      case EKeys.Key_Down:
		if (SearchResults.Items.Count > 0)
		{
		  // Made focusable before the focus call, which would otherwise have no effect on the
		  // list.
		  SearchResults.Focusable = true;
		  FocusSelectedItem(false);
		  SearchResults.ShowSelection();
		}
		else if (ProgDvbNet.CMyOptions._m.UI.m_bСyclicMoving)
		  BackButton.Focus();
		e.Handled = true;
		break;
	      case EKeys.Key_Up:
		BackButton.Focus();
		e.Handled = true;
		break;
	      case EKeys.Key_Escape:
		_MenuOwner.ILocalMenuViewModelOwner_DoSwitchFromSearchMode();
		e.Handled = true;
		break;
	      case EKeys.Key_Left:
	      case EKeys.Key_Right:
	      default:
		break;
	    }
	  }

	  private void BackButton_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
	  {
	    switch (e.Key)
	    {
	      case EKeys.Key_Left:
	      case EKeys.Key_OK:
	      case EKeys.Key_Right:
	      case EKeys.Key_Escape:
		_MenuOwner.ILocalMenuViewModelOwner_DoSwitchFromSearchMode();
		e.Handled = true;
		break;
	      case EKeys.Key_Up:
		// With cyclic moving, Up from the back button wraps to the last result.
		if (ProgDvbNet.CMyOptions._m.UI.m_bСyclicMoving)
		  this.FocusSelectedItem(true);
		e.Handled = true;
		break;
	      case EKeys.Key_Down:
		SearchTextBox.Focus();
		e.Handled = true;
		break;
	      default:
		break;
	    }
	  }

	  private void SearchResults_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
	  {
	    switch(e.Key)
	    {
	      case EKeys.Key_Down:
		// With 3 results and index 2, 3 < 3 fails, so focus wraps to the back button only when
		// cyclic moving is on; otherwise the selection stays on the last item.
		if (SearchResults.SelectedIndex + 1 < SearchResults.Items.Count)
		  SearchResults.SelectedIndex = SearchResults.SelectedIndex + 1;
		else if (ProgDvbNet.CMyOptions._m.UI.m_bСyclicMoving)
		  BackButton.Focus();
		e.Handled = true;
		break;
	      case EKeys.Key_Up:
		// At the first result, Up returns to the search text box.
		if (SearchResults.SelectedIndex > 0)
		  SearchResults.SelectedIndex = SearchResults.SelectedIndex - 1;
		else
		  SearchTextBox.Focus();
		e.Handled = true;
		break;
	      case EKeys.Key_Left:
	      case EKeys.Key_Escape:
		_MenuOwner.ILocalMenuViewModelOwner_DoSwitchFromSearchMode();
		e.Handled = true;
		break;
	      case EKeys.Key_Right:
	      case EKeys.Key_OK:
	      default:
		break;
	    }
	  }

	  public void FocusSelectedItem(bool down)
	  {
	    SearchResults.Focus();
	    Keyboard.Focus(SearchResults);
	    if (SearchResults.Items.Count == 0)
	      return;

	    // True selects the last result and false the first.
	    SearchResults.SelectedIndex = down ? SearchResults.Items.Count - 1 : 0;
	    // The container can be null when the item has not been generated yet; then only the list
	    // itself keeps focus.
	    DependencyObject d = SearchResults.ItemContainerGenerator.ContainerFromIndex(SearchResults.SelectedIndex);
	    if (d != null && d is ListBoxItem)
	    {
	      FocusManager.SetFocusedElement(SearchResults, d as ListBoxItem);
	      (d as ListBoxItem).Focus();
	      Keyboard.Focus(d as ListBoxItem);
	    }
	  }

	  private void SearchResultsItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	  {
	    // In single-click mode the left-button-up handler already sends OK, so a double click
	    // would send it twice.
	    if (ProgDvbNet.CMyOptions._m.UI.m_bSingleClickChannelSelect)
	      return;

	    ListBoxItem currentItem = sender as ListBoxItem;

	    if (currentItem == null)
	      return;

	    SearchResults.SelectedItem = currentItem.DataContext;

	    RemoteControl.TryHandleCommandByElement(EKeys.Key_OK);
	    e.Handled = true;
	  }

	  private void SearchResultsItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	  {
	    ListBoxItem currentItem = sender as ListBoxItem;

	    if (currentItem == null)
	      return;

	    // Selection follows the click in both modes; only single-click mode also sends OK.
	    SearchResults.SelectedItem = currentItem.DataContext;

	    if (!ProgDvbNet.CMyOptions._m.UI.m_bSingleClickChannelSelect)
	      return;

	    RemoteControl.TryHandleCommandByElement(EKeys.Key_OK);
	    e.Handled = true;
	  }

	  private void UserControl_Unloaded(object sender, RoutedEventArgs e)
	  {
	    // Dropping the DataContext on unload releases the bound view model from this control.
	    this.DataContext = null;
	  }
	}
}
