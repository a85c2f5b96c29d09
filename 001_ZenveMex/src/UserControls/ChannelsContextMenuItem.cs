/*
 * Menu item container that scales itself by the UI scale option and carries a selection flag and a
 * remote-control hot key as bindable properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ProgDvbNet;

namespace ZenveMex.UserControls
{
  public class ChannelsContextMenuItem : MenuItem
  {
    public ChannelsContextMenuItem()
    {
      // m_Scale is a percentage: 125 gives a factor of 1.25 on both axes.
      var scale = CMyOptions._m.UI.m_Scale / 100.0;
      LayoutTransform = new ScaleTransform(scale,scale);
    }

    /// <summary>
    /// Shares Selector's IsSelected property and binds two-way by default, so a binding to a view
    /// model's flag carries changes in both directions.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
      Selector.IsSelectedProperty.AddOwner(typeof(ChannelsContextMenuItem),
      new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public bool IsSelected
    {
      get { return (bool)GetValue(IsSelectedProperty); }
      set { SetValue(IsSelectedProperty, value); }
    }

    /// <summary>
    /// Defaults to notdefine, which matches none of the digit keys the menu looks for.
    /// </summary>
    public static readonly DependencyProperty HotKeyProperty =
      DependencyProperty.Register("HotKey", typeof(COSDManager.EKeys), typeof(ChannelsContextMenuItem), new UIPropertyMetadata(COSDManager.EKeys.notdefine));
    public COSDManager.EKeys HotKey
    {
      get { return (COSDManager.EKeys)GetValue(HotKeyProperty); }
      set { SetValue(HotKeyProperty, value); }
    }
  }

  public class EpgEventContextMenuItem : ChannelsContextMenuItem
  {
    public EpgEventContextMenuItem()
    {
    }
  }
}
