namespace ZenveMex.ViewModels
{
    /// <summary>
    /// Which screen fills the main window; kept between starts by StateManager.
    /// </summary>
    public enum DynamicContentMode
    {
        None,
        Menu,
        Epg,
        Scheduler,
        Teletext,
        Mosaic
    }
}
