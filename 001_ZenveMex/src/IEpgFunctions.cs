namespace ZenveMex
{
    /// <summary>
    /// What the EPG screen does for its view models: its local menu and watching a channel.
    /// </summary>
    public interface IEpgFunctions
    {
        void ShowLocalMenu();
        void HideLocalMenu();
        void DoWatchCurrentChannel();
    }
}
