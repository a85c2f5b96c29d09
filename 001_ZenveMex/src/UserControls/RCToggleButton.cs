/*
 * A ToggleButton that answers remote-control commands with the toggle-button OK handling first and
 * arrow navigation second. Unlike RCButton, it registers its handler once in the constructor, and
 * no code here removes it.
 */
using System.Windows.Controls.Primitives;
using ProgDvbNet;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
    public class RCToggleButton:ToggleButton
    {
        public RCToggleButton()
        {
            RemoteControl.AddRCCommandHandler(this, OnRCCommand);
        }
        void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            e.Handled = OnRCCommand(e.Key);
        }
        bool OnRCCommand(COSDManager.EKeys key)
        {
            bool handled = StdRcCommandHandlers.ToggleButtonHandleOkRCCommand(this, key);
            if (!handled)
            {
                handled = StdRcCommandHandlers.HandleArrows(this, key);
            }
            return handled;
        }
    }
}
