namespace ZenveMex.Views
{
    /// <summary>
    /// A screen that can go back to the one before it.
    /// </summary>
    public interface INavigatable
    {
    }
}
