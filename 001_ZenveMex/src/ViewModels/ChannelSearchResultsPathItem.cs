/*
 * Holds one immutable path segment: its name and whether another segment follows it.
 */
namespace ZenveMex.ViewModels
{
    public class ChannelSearchResultsPathItem
    {
        public ChannelSearchResultsPathItem(string name, bool hasNext)
        {
            this.HasNext = hasNext;
            this.Name = name;
        }

        public string Name { get; private set; }
        public bool HasNext { get; private set;}
    }
}
