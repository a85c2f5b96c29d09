/*
 * Node view models for the channel list: folder nodes get a FolderPreviewViewModel and report the
 * Folder node type, and channel nodes get a ChannelPreviewViewModel.
 */
using ProgDvbNet;
using ZenveMex.Common;
using ZenveMex.Misc;
using ZenveMex.Models;

namespace ZenveMex.ViewModels
{
    public abstract class BaseFolderNodeViewModel : BaseNodeViewModel
    {
        protected BaseFolderNodeViewModel(ChList.Node node)
            : base(node)
        {
            Preview = new FolderPreviewViewModel(this);
        }

        public override ChannelNodeType NodeType
        {
            get
            {
                return ChannelNodeType.Folder;
            }
        }
    }

    public class FolderNodeViewModel : BaseFolderNodeViewModel
    {
        public FolderNodeViewModel(ChList.Node node)
            : base(node)
        {

        }

    }

    public class ChannelNodeViewModel : BaseNodeViewModel
    {
        public ChannelNodeViewModel(ChList.Node node)
            : base(node)
        {
            Preview = new ChannelPreviewViewModel(this);
            // Only this node-based constructor runs IsFavoriteChaned; the text-only constructor
            // below skips it.
            IsFavoriteChaned();
        }

        public ChannelNodeViewModel(string text)
            : base(text)
        {
            Preview = new ChannelPreviewViewModel(this);
        }
    }
}
