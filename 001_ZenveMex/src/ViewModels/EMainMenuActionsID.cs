namespace ZenveMex.ViewModels
{
    /// <summary>
    /// What a main-menu entry does: a screen to switch to or a job to run.
    /// </summary>
    public enum EMainMenuActionsID
    {
        NONE,
        MainMenu,
        TV,
        EPG,
        Scheduler,
        Teletext,
        Mosaic,
        Channels,
        TVSources,
        Modules,
        DeviceOptions,
        Options,
        ImportExport,
        Sleep,
        PowerOff,
        Exit,
        ToProgDVB,
        HomePage,
        Registration,
        About
    }
}
