namespace ZenveMex.ViewModels
{
    /// <summary>
    /// The image viewer's layout; each value is the number of images on one page.
    /// </summary>
    public enum ImageViewerMode
    {
        Single = 1,
        Two = 2,
        Four = 4,
        Six = 6,
        Nine = 9
    }
}
