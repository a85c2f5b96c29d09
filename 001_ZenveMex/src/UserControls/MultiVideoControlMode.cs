namespace ZenveMex.UserControls
{
    /// <summary>
    /// How the multi-video panel lays out the graphs: as icons or as a table.
    /// </summary>
    public enum MultiVideoControlMode
    {
        IconsMode,
        TableMode
    }
}
