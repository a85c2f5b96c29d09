using System.Drawing;

namespace ZenveMex.Properties
{
    /// <summary>
    /// The channel tree's type images: a folder, then green and red TV, radio and data images,
    /// blank 16x16 placeholders.
    /// </summary>
    internal static class Resources
    {
        internal static Image folder { get { return Blank(); } }
        internal static Image tv_green { get { return Blank(); } }
        internal static Image tv_red { get { return Blank(); } }
        internal static Image radio_green { get { return Blank(); } }
        internal static Image radio_red { get { return Blank(); } }
        internal static Image data_green { get { return Blank(); } }
        internal static Image data_red { get { return Blank(); } }

        private static Image Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
