namespace ZenveMex.UserControls
{
    /// <summary>
    /// The kind of message a MessageBox shows.
    /// </summary>
    public enum MessageBoxType
    {
        None,
        Information,
        Warning,
        Error,
        Confirmation
    }
}
