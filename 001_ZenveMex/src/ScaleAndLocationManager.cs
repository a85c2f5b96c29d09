/*
 * Gives the current video panel's corners and size in pixels, fetching the panel anew through
 * PopupWindowManager on each call so the results follow it.
 */
using System.Windows;

namespace ZenveMex
{
    /// <summary>
    /// Where the current video panel lies on the screen, in pixels, for placing the popups.
    /// </summary>
    class ScaleAndLocationManager
    {
        public static readonly ScaleAndLocationManager Instance = new ScaleAndLocationManager();

        private System.Windows.Forms.Panel Panel
        {
            get { return PopupWindowManager.manager.CurrentVideoControl.videoPanel; }
        }

        public Point GetAbsoluteBottomLeft()
        {
            // The client point (0, Height) is the bottom-left corner; for example, a panel 400
            // high whose origin is at screen (100, 50) gives (100, 450).
            System.Drawing.Point p = Panel.PointToScreen(new System.Drawing.Point(0, Panel.Height));
            return new Point(p.X, p.Y);
        }

        public Point GetAbsoluteTopRight()
        {
            System.Drawing.Point p = Panel.PointToScreen(new System.Drawing.Point(Panel.Width, 0));
            return new Point(p.X, p.Y);
        }

        public Size GetVideoWindowSize()
        {
            return new Size(Panel.Width, Panel.Height);
        }
    }
}
