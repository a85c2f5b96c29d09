/*
 * Letter box submenu with five fixed radio entries: none, 4:3, 16:9, 16:10 and super zoom. Each
 * entry applies its mode to the current graph through the action list and then calls
 * RefreshItems(null). RefreshItems re-reads the mode from the graph and marks the matching entry,
 * so the mark follows what the graph reports rather than what was requested. RefreshItems does not
 * read its channel argument, which is why the actions can pass null. Without a current graph,
 * setting does nothing and reading returns None, so the None entry is marked.
 */
using System.Collections.ObjectModel;
using ProgDvbNet;
using ProgDvbNet.Actions;

namespace ZenveMex.ViewModels
{
    class VideoLetterBoxMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// Kept as fields so RefreshItems can update their radio marks and the super zoom enabled
        /// state.
        /// </summary>
        private MenuItemModel _lbNoneItem;
        private MenuItemModel _lb43Item;
        private MenuItemModel _lb169Item;
        private MenuItemModel _lb1610Item;
        private MenuItemModel _lbSupperZoomItem;

        public VideoLetterBoxMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.Video.LetterBox");
            Hotkey = 2;

            _lbNoneItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.LetterBox.None"),
                Hotkey = 1,
                Action = () =>
                {
                    SetLetterBox(BaseTypes.ELetterBox.None);
                    // Passing null is fine here because RefreshItems does not use its argument.
                    RefreshItems(null);
                }
            };
            _lb43Item = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.LetterBox.4:3"),
                Hotkey = 2,
                Action = () =>
                {
                    SetLetterBox(BaseTypes.ELetterBox.r_4x3);
                    RefreshItems(null);
                }
            };
            _lb169Item = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.LetterBox.16:9"),
                Hotkey = 3,
                Action = () =>
                {
                    SetLetterBox(BaseTypes.ELetterBox.r_16x9);
                    RefreshItems(null);
                }
            };
            _lb1610Item = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.LetterBox.16:10"),
                Hotkey = 4,
                Action = () =>
                {
                    SetLetterBox(BaseTypes.ELetterBox.r_16x10);
                    RefreshItems(null);
                }
            };
            _lbSupperZoomItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Video.LetterBox.SuperZoom"),
                Hotkey = 0,
                Hint = Loc.GetWpfString("TvLocal.Video.LetterBox.SuperZoom.Hint"),
                Action = () =>
                {
                    SetLetterBox(BaseTypes.ELetterBox.SuperZoom);
                    RefreshItems(null);
                }
            };

            // Replaces the base class's empty collection; the order sets the display order, and
            // hotkeys 1 to 4 follow it.
            ChildItems = new ObservableCollection<MenuItemModel>
            {
                _lbNoneItem,
                _lb43Item,
                _lb169Item,
                _lb1610Item,
                _lbSupperZoomItem
            };
        }

        private static void SetLetterBox(BaseTypes.ELetterBox lb)
        {
            var graph = UIApi._m.ActionList_GetCurrentGraph();
            // With no current graph the request is ignored.
            if (graph == null)
                return;
            CActionList._m.SetLetterBox(graph, lb);
        }

        private static BaseTypes.ELetterBox GetLetterBox()
        {
            // A missing UIApi instance reports None instead of being dereferenced.
            if (UIApi._m == null)
                return BaseTypes.ELetterBox.None;
            var graph = UIApi._m.ActionList_GetCurrentGraph();
            return graph == null
                ? BaseTypes.ELetterBox.None
                : graph.VideoWindow_GetLetterBox();
        }

        public void RefreshItems(BaseTypes.Channel channel)
        {
            // Super zoom needs the renderer's super zoom capability; the radio mark is still updated
            // when it is disabled.
            _lbSupperZoomItem.IsEnabled = (ProgDvbEngine.AV.
                GetRenderSupportedCaps(ProgDvbEngine.AV.ERenderType.VRT_Current) & ProgDvbEngine.AV.EVideoRenderCaps.VRC_SupperZoom) == ProgDvbEngine.AV.EVideoRenderCaps.VRC_SupperZoom;
            // If the graph reports a mode other than these five, no entry is marked.
            var lb = GetLetterBox();
            _lbNoneItem.IsRadio = lb == BaseTypes.ELetterBox.None;
            _lb43Item.IsRadio = lb == BaseTypes.ELetterBox.r_4x3;
            _lb169Item.IsRadio = lb == BaseTypes.ELetterBox.r_16x9;
            _lb1610Item.IsRadio = lb == BaseTypes.ELetterBox.r_16x10;
            
            _lbSupperZoomItem.IsRadio = lb == BaseTypes.ELetterBox.SuperZoom;
        }
    }
}
