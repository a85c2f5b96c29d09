namespace ZenveMex
{
    /// <summary>
    /// A screen that ScreenFormsManager shows in the main window.
    /// </summary>
    public interface IBaseScreenForm
    {
        void ToggleLocalMenu();

        /// <summary>
        /// Returns false when the screen has no channel list to show.
        /// </summary>
        bool ToggleChannelList();
    }
}
