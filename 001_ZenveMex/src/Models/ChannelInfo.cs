namespace ZenveMex.Models
{
    /// <summary>
    /// What the channel list shows of one entry.
    /// </summary>
    public class ChannelInfo
    {
        public string Caption { get; set; }
        public int Number { get; set; }
        public BaseTypes.EChannelType ChannelType { get; set; }
        public int EpgState { get; set; }
    }

    /// <summary>
    /// The kind of a channel list node.
    /// </summary>
    public enum ChannelNodeType
    {
        Unknow,
        Root,
        Folder,
        Channel,
        Url
    }
}
