using System.Collections.ObjectModel;

namespace ZenveMex.Models
{
    /// <summary>
    /// What the About window shows.
    /// </summary>
    public class AboutMeModel
    {
        public string Title { get; set; }
        public string Caption { get; set; }
        public string Edition { get; set; }
        public string VersionState { get; set; }
        public string Author { get; set; }
        public string EMail { get; set; }
        public string Site { get; set; }
        public ObservableCollection<EngineComponentItem> Items { get; } = new ObservableCollection<EngineComponentItem>();
    }

    /// <summary>
    /// One engine component and its version.
    /// </summary>
    public class EngineComponentItem
    {
        public string Name { get; set; }
        public string Version { get; set; }
    }
}
