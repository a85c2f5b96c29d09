/*
 * Builds a submenu for switching the EPG view model's current channel list. RefreshItems rebuilds
 * the children from the trees returned by ChannelList._m, skipping any tree with no channel node
 * and checking the tree that is current. Choosing an item sets its tree on the view model and
 * gives the view model focus again.
 */
using ChList;
using ProgDvbNet;
using ZenveMex.ViewModels;

namespace ZenveMex
{
    internal class ChannelListsMenuItemModel : MenuItemModel
    {
        EPGViewModel _epgViewModel;

        public ChannelListsMenuItemModel(EPGViewModel vm)
        {
            this._epgViewModel = vm;
            this.Header = Loc.GetWpfString("EpgLocal.Change channel list");
            this.Hotkey = 3;
        }
        public void RefreshItems()
        {
            this.ChildItems.Clear();
            int hk = 1;
            ChannelTree chsel = _epgViewModel.CurrentChannelList;
            foreach (ChannelTree tree in ChannelList._m.GetTreesList())
            {
                bool has_channels = false;
                foreach (Node node in tree)
                {
                    if (node.Type == Node.EType.Channel)
                    {
                        has_channels = true;
                        break;
                    }
                }
                if (!has_channels)
                    continue;
                MenuItemModel item = new MenuItemModel();
                item.Header = tree.GetTreeCaption();
                item.Tag = tree;
                // Only the first nine listed trees get hotkeys 1 to 9. After the ninth, hk stays
                // at 10, so every later item gets -1.
                item.Hotkey = hk > 9 ? -1 : hk++;
                // The casts to object force a reference comparison, so only the very tree instance
                // held as current is checked.
                item.IsChecked = ((object)tree == (object)chsel);
                item.Action = () =>
                {
                    ChannelTree cht = (ChannelTree)item.Tag;
                    _epgViewModel.CurrentChannelList = cht;
                    _epgViewModel.Focus();
                };
                this.ChildItems.Add(item);
            }
        }
    }
}
