/*
 * Registers the equalizer window as a popup whose name is "Equalizer".
 */
using ZenveMex.Views;
using System.Windows;

namespace ZenveMex.Views.Popups
{
    class PopupWindowHelper_PopupEqualizerWindow : PopupWindowHelper<EqualizerWindow>
    {
        public override string GetName()
        {
            return "Equalizer";
        }
    }
}
