/*
 * Connects an EPG view made of a channel list and a telecast list to remote-control navigation and
 * to an EPGListViewModel taken from the DataContext. Every remote key in either list goes first to
 * EpgCommonFunctions.DoUpDownMove. Keys it leaves unhandled move focus between the two lists or,
 * on the channel list, Select starts watching the current channel. The view model is bound when
 * the control loads and released when it unloads.
 */
using System.Windows;
using System.Windows.Controls;
using ProgDvbNet;
using static ProgDvbNet.COSDManager;
using ZenveMex.Misc;
using ZenveMex.ViewModels.EPG;

namespace ZenveMex.Views.EPG
{
  public partial class EPGList : UserControl
  {
    public EPGList()
    {
      InitializeComponent();
      textOutOf.Text = " " + Loc.GetWpfString("Channels_Statistic.OutOF") + " ";
      textChannels.Text = " " + Loc.GetWpfString("Channels_Statistic.Channels");
    }

    /// <summary>
    /// Set in the Loaded handler and reset to null in Unloaded; it stays null when the DataContext
    /// is not an EPGListViewModel.
    /// </summary>
    EPGListViewModel _vm;

    private void ChannelsListView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
    }

    private void EpgList_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {

    }

    /// <summary>
    /// True only when the item at the index is an EpgChannelViewModel with ShowHeader set; any
    /// other item type gives false, and the index must be within Items.
    /// </summary>
    private static bool IsHeaderItem(ListBox lv, int current)
    {
      return lv.Items[current] is EpgChannelViewModel && ((EpgChannelViewModel)lv.Items[current]).ShowHeader;
    }


    private void TelecastList_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      ListBox lb = (ListBox)sender;
      e.Handled = EpgCommonFunctions.DoUpDownMove(lb, e.Key);
      if (e.Handled)
        return;

      // Left always returns to the channel list; Right does so only when cyclic moving is on,
      // wrapping past the last column.
      if (e.Key == EKeys.Left ||
          (e.Key == EKeys.Right && CMyOptions._m.UI.m_bСyclicMoving))
      {
        e.Handled = ChannelsListView.Focus();

        // ContainerFromIndex gives null for an item whose container has not been generated, so lbi
        // can be null even with a selection.
        ListBoxItem lbi = ChannelsListView.SelectedIndex != -1
                            ? ChannelsListView.ItemContainerGenerator.ContainerFromIndex(ChannelsListView.SelectedIndex) as
                              ListBoxItem
                            : null;
        // With no selection or a disabled selected channel, the first enabled channel becomes
        // selected; for example, if item 0 is disabled and item 1 is enabled, SelectedIndex
        // becomes 1. If none qualifies, the selection is unchanged.
        if (ChannelsListView.SelectedIndex == -1 || (lbi != null && !lbi.IsEnabled))
        {
          // A channel whose container is not realized is skipped.
          for (int item = 0; item < ChannelsListView.Items.Count; item++)
          {
            lbi = (ListBoxItem)ChannelsListView.ItemContainerGenerator.ContainerFromIndex(item);

            if (lbi != null && lbi.IsEnabled)
            {
              ChannelsListView.SelectedIndex = item;
              break;
            }
          }
        }
      }
    }

    private void ChannelList_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      ListBox lb = (ListBox)sender;

      e.Handled = EpgCommonFunctions.DoUpDownMove(lb, e.Key);
      if (e.Handled)
        return;

      switch (e.Key)
      {
        case EKeys.Select:
          e.Handled = true;
          _vm._EpgFunctions.DoWatchCurrentChannel();
          break;

        case EKeys.Left:
          if (CMyOptions._m.UI.m_bСyclicMoving)
          {
            e.Handled = TelecastListView.Focus();
            // The first telecast is selected when nothing is, so focus lands on an item; an empty
            // list stays unselected.
            if (TelecastListView.SelectedIndex == -1 && TelecastListView.Items.Count > 0)
              this.TelecastListView.SelectedIndex = 0;
          }

          break;

        // Right always moves to the telecast list, while Left does so only in cyclic mode.
        case EKeys.Right:

          e.Handled = TelecastListView.Focus();
          if (TelecastListView.SelectedIndex == -1 && TelecastListView.Items.Count > 0)
            this.TelecastListView.SelectedIndex = 0;
          break;
      }
    }

    private void TelecastListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }

    private void StackPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
    }



    #region ViewModel

    private void EpgListRoot_Loaded(object sender, RoutedEventArgs e)
    {
      _vm = DataContext as EPGListViewModel;
      if (_vm != null)
      {
        // The view is given to the view model before its handlers are attached and before it is
        // told it loaded, and default focus is set last.
        _vm.SetView(this);
        _vm.AssignEventHandlers();
        _vm.Loaded();

        _vm.MakeDefaultFocus(); 
      }
    }

    private void EpgListRoot_Unloaded(object sender, RoutedEventArgs e)
    {
      // The null check and reset make a repeated Unloaded a no-op until the next Loaded binds the
      // view model again.
      if (_vm != null)
      {
        _vm.UnAssignEventHandlers();
        _vm.Unloaded();
        _vm = null;
      }
    }
    #endregion ViewModel

  }
}
