namespace ZenveMex
{
    /// <summary>
    /// Which arrow keys change the value of an editable label; the other pair moves the focus.
    /// </summary>
    public enum ArrowsMode
    {
        TopBottom,
        LeftRight
    }
}
