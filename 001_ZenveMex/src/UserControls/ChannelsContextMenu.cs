/*
 * Context menu driven by remote-control keys: while open it registers a remote-command handler,
 * sends every keyboard press to the remote-control layer, and moves through, selects and runs its
 * items itself. Its items are view models whose IsSelected, IsEnabled, Command and HotKey it reads
 * and sets, each shown in a generated ChannelsContextMenuItem. Up and Down skip disabled entries
 * and may wrap at the ends, depending on the cyclic-moving option.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProgDvbNet;
using ZenveMex.Misc;
using ZenveMex.ViewModels;

namespace ZenveMex.UserControls
{
  public class ChannelsContextMenu : ContextMenu
  {
    #region Methods
    /// <summary>
    /// An item that is already a ChannelsContextMenuItem is shown as it is; any other item gets a
    /// new container from GetContainerForItemOverride.
    /// </summary>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is ChannelsContextMenuItem;
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      return new ChannelsContextMenuItem();
    }
    #endregion

    #region delgation to code behind
    protected override void OnOpened(RoutedEventArgs e)
    {
      base.OnOpened(e);

      // The handler is registered only while the menu is open; OnClosed removes it, so a closed
      // menu no longer takes remote commands.
      RemoteControl.AddRCCommandHandler(this, OnRCCommand);
    }

    protected override void OnClosed(RoutedEventArgs e)
    {
      RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
     
      base.OnClosed(e);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      RemoteControl.RCCommandCallback(e);
      // Marking every key handled keeps the ContextMenu's built-in keyboard navigation from acting
      // alongside the remote-control path.
      e.Handled = true;
    }

    private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      OnRcCommand(e.Key);
      e.Handled = true;
    }

    public void OnRcCommand(COSDManager.EKeys cmd)
    {
      if (cmd == COSDManager.EKeys.Key_VK_LEFT || cmd == COSDManager.EKeys.Key_ESC)
      {
        IsOpen = false;
        return;
      }

      // Moves past disabled items. At an end, it wraps only when cyclic moving is on; otherwise
      // CurrentItem becomes null and the loop stops. It also stops after one step per item, so a
      // wrapping round with every item disabled ends.
      if (cmd == COSDManager.EKeys.Key_VK_DOWN || cmd == COSDManager.EKeys.Key_VK_UP)
      {
        object previousItem = Items.CurrentItem;
        int steps = 0;
        do
        {
          bool moved = cmd == COSDManager.EKeys.Key_VK_UP ? Items.MoveCurrentToPrevious() : Items.MoveCurrentToNext();
          if (!moved && CMyOptions._m.UI.m_bСyclicMoving)
          {
            if (cmd == COSDManager.EKeys.Key_VK_UP)
              Items.MoveCurrentToLast();
            else
              Items.MoveCurrentToFirst();
          }
        } while (Items.CurrentItem != null && !(Items.CurrentItem as ContextMenuItemViewModel).IsEnabled && ++steps < Items.Count);

        // Example: items A (enabled), B (disabled) and C (enabled), current A, key Down: the loop
        // passes B and stops on C, so A is unselected and C selected. If the run ended on null or
        // on a disabled item, the old current item is restored and the selection stays as it was.
        if (Items.CurrentItem != null && (Items.CurrentItem as ContextMenuItemViewModel).IsEnabled)
        {
          if (previousItem != null)
            (previousItem as ContextMenuItemViewModel).IsSelected = false;
          (Items.CurrentItem as ContextMenuItemViewModel).IsSelected = true;
        }
        else
        {
          Items.MoveCurrentTo(previousItem);
        }
        return;
      }

      if (cmd == COSDManager.EKeys.Key_VK_SELECT)
      {
        // The menu closes after Select even when there is no current item or the item has no
        // command.
        var currentItem = Items.CurrentItem as ContextMenuItemViewModel;
        if (currentItem != null && currentItem.Command != null)
          currentItem.Command.Execute(null);
        IsOpen = false;
        return;
      }

      switch (cmd)
      {
        case COSDManager.EKeys.Key_0:
        case COSDManager.EKeys.Key_1:
        case COSDManager.EKeys.Key_2:
        case COSDManager.EKeys.Key_3:
        case COSDManager.EKeys.Key_4:
        case COSDManager.EKeys.Key_5:
        case COSDManager.EKeys.Key_6:
        case COSDManager.EKeys.Key_7:
        case COSDManager.EKeys.Key_8:
        case COSDManager.EKeys.Key_9:
          // The first enabled item in list order whose HotKey matches the digit runs its command;
          // if none matches, the menu stays open.
          foreach (ContextMenuItemViewModel menuItem in Items)
          {
            if (menuItem.HotKey == cmd && menuItem.IsEnabled)
            {
              menuItem.Command.Execute(null);
              IsOpen = false;
              return;
            }
          }
          break;
      }
    }
    #endregion
  }
}
