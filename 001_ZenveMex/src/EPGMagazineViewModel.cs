namespace ZenveMex
{
    /// <summary>
    /// The magazine view of the guide: the same channels and programmes as the list view, shown
    /// side by side, one column per channel.
    /// </summary>
    public class EPGMagazineViewModel : EPGListViewModel
    {
        public EPGMagazineViewModel(EPGViewModel epg, IEpgFunctions functions)
            : base(epg, functions)
        {
        }
    }
}
