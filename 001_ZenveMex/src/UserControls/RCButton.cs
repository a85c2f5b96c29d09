/*
 * A Button that reacts to remote-control commands only while it is loaded: Loaded adds the command
 * handler and Unloaded removes it. Each command goes first to the shared OK handling, and only if
 * that declines it does it go to arrow navigation.
 */
using System.Windows;
using ProgDvbNet;
using ZenveMex.Misc;
using System.Windows.Controls;

namespace ZenveMex.UserControls
{
    public class RCButton : Button
    {
        public RCButton()
        {
            this.Loaded += new RoutedEventHandler(RCButton_Loaded);
            this.Unloaded += new RoutedEventHandler(RCButton_Unloaded);
        }

        void RCButton_Unloaded(object sender, RoutedEventArgs e)
        {
            RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
        }

        void RCButton_Loaded(object sender, RoutedEventArgs e)
        {
            RemoteControl.AddRCCommandHandler(this, OnRCCommand);
        }

        void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // The event is marked handled only when one of the two handlers took the key, so other
            // keys keep routing onward.
            e.Handled = OnRCCommand(e.Key);
        }

        bool OnRCCommand(COSDManager.EKeys cmd)
        {
            bool handled = StdRcCommandHandlers.ButtonHandleOkRCCommand(this, cmd);
            if (!handled)
            {
                handled = StdRcCommandHandlers.HandleArrows(this, cmd);
            }
            return handled;
        }
    }
}
