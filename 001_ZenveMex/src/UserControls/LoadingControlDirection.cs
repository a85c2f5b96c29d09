namespace ZenveMex.UserControls
{
    /// <summary>
    /// The side of a LoadingControl chart where new points come in.
    /// </summary>
    public enum LoadingControlDirection
    {
        LeftToRight,
        RightToLeft
    }
}
