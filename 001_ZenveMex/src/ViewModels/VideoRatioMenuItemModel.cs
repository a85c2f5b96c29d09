/*
 * Aspect ratio submenu with four fixed radio entries: auto, 4:3, 16:9 and free. Each entry sets
 * the current graph's video window ratio through the action list and then calls
 * RefreshItems(null). RefreshItems reads the ratio back and marks the entry whose Ratio.Value
 * equals it. Because the comparison uses Value, any two Ratio instances with the same Value count
 * as the same choice.
 */
using System.Collections.ObjectModel;
using ProgDvbNet;
using ProgDvbNet.Actions;

namespace ZenveMex.ViewModels
{
    class VideoRatioMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// Kept as fields so RefreshItems can update their radio marks after construction.
        /// </summary>
        private MenuItemModel _rAutoItem;
        private MenuItemModel _r43Item;
        private MenuItemModel _r169Item;
        private MenuItemModel _rFreeItem;

        public VideoRatioMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.Video.Ratio");
            Hotkey = 1;

            _rAutoItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.Ratio.Auto"),
                Hotkey = 1,
                Action = () =>
                {
                    SetRatio(BaseTypes.Ratio.Unknow());
                    // Passing null is fine here because RefreshItems does not use its argument.
                    RefreshItems(null);
                }
            };
            _r43Item = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.Ratio.4:3"),
                Hotkey = 2,
                Action = () =>
                {
                    SetRatio(new BaseTypes.Ratio(4, 3));
                    RefreshItems(null);
                }
            };
            _r169Item = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.Ratio.16:9"),
                Hotkey = 3,
                Action = () =>
                {
                    SetRatio(new BaseTypes.Ratio(16, 9));
                    RefreshItems(null);
                }
            };
            _rFreeItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.Ratio.Free"),
                Hotkey = 4,
                Action = () =>
                {
                    SetRatio(BaseTypes.Ratio.FreeRatio());
                    RefreshItems(null);
                }
            };

            // Replaces the base class's empty collection; the order sets the display order and
            // matches hotkeys 1 to 4.
            ChildItems = new ObservableCollection<MenuItemModel>
            {
                _rAutoItem,
                _r43Item,
                _r169Item,
                _rFreeItem
            };
        }

        private static void SetRatio(BaseTypes.Ratio ratio)
        {
            // Only ratio.Value is passed on; the graph is looked up at click time.
            CActionList._m.SetVideoWindowRatio(UIApi._m.ActionList_GetCurrentGraph(), ratio.Value);
        }

        private static BaseTypes.Ratio GetRatio()
        {
            // With no UIApi instance the auto ratio is reported, so the Auto entry gets the mark.
            return UIApi._m == null
                ? BaseTypes.Ratio.Unknow()
                : UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetRatio();
        }

        public void RefreshItems(BaseTypes.Channel channel)
        {
            var ratio = GetRatio();
            // Each candidate is built anew for the comparison. For example, reading back a 16:9
            // ratio marks only the 16:9 entry, and a value that matches none leaves every entry
            // unmarked.
            _rAutoItem.IsRadio = ratio.Value == BaseTypes.Ratio.Unknow().Value;
            _r43Item.IsRadio = ratio.Value == new BaseTypes.Ratio(4, 3).Value;
            _r169Item.IsRadio = ratio.Value == new BaseTypes.Ratio(16, 9).Value;
            _rFreeItem.IsRadio = ratio.Value == BaseTypes.Ratio.FreeRatio().Value;
        }
    }
}
