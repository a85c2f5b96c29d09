namespace ZenveMex.ViewModels
{
    /// <summary>
    /// The part of the local menu that has the focus.
    /// </summary>
    public enum LocalMenuMode
    {
        Menu,
        Recording,
        Search
    }
}
