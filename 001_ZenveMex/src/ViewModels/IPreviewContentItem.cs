namespace ZenveMex.ViewModels
{
    /// <summary>
    /// A focused item that shows extra content beside the local menu.
    /// </summary>
    public interface IPreviewContentItem
    {
        object PreviewContent { get; }
    }
}
