namespace ZenveMex.Views
{
    /// <summary>
    /// Why a scheduler editor is opened: a new item, one made from a guide event, or an edit.
    /// </summary>
    public enum ENewItemCase
    {
        TotalNew,
        FromEpg,
        Edit
    }
}
