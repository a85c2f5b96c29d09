/*
 * Menu item type adding nothing to ChannelsContextMenuItem's scaling, selection and hot key.
 */
namespace ZenveMex.UserControls
{
  public class EqPresetsContextMenuItem : ChannelsContextMenuItem
  {
    public EqPresetsContextMenuItem()
    {
    }
  }
}
