/*
 * Event data carrying one video panel control, set once in the constructor.
 */
using System;
namespace ZenveMex
{
    public class VideoPanelEventArgs: EventArgs 
    {
        public VideoPanelEventArgs(UserControls.VideoPanelControl panel)
        {
            Panel = panel;
        }

        public UserControls.VideoPanelControl Panel { get; private set; }
    }
}
