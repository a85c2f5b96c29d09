/*
 * Variant of the remote-driven channel menu whose items are wrapped in EpgEventContextMenuItem
 * containers; navigation and key handling are inherited unchanged.
 */
using System.Windows;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
  public class EpgEventContextMenu : ChannelsContextMenu
  {
    //
    // Methods
    //
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is EpgEventContextMenuItem;
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      return new EpgEventContextMenuItem();
    }
  }
}
