using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BaseTypes;
using ChList;
using ProgDvbEngine;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    /// <summary>
    /// Browse or search the channel lists.
    /// </summary>
    public enum ChannelsViewMode
    {
        Browse,
        Search
    }

    /// <summary>
    /// One channel list at the top level of the channel panel; its hotkey opens it.
    /// </summary>
    public class ChannelTreeViewModel : BaseFolderNodeViewModel
    {
        public ChannelTreeViewModel(ChannelTree tree, int hotkey)
            : base(tree.Root)
        {
            SourceTree = tree;
            Hotkey = hotkey;
            Caption = tree.GetTreeCaption();
        }

        public ChannelTree SourceTree { get; private set; }

        public int Hotkey { get; private set; }
    }

    /// <summary>
    /// The channel panel: the channel lists, then the folders and channels of the one opened.
    /// Opening a channel sets it on the engine; each level opened is kept in CurrentPath so
    /// MoveBack returns to it.
    /// </summary>
    public class ChannelsViewModel : BaseViewModel
    {
        private readonly Action _hide;
        private int _selectedIndex = -1;
        private ChannelsViewMode _channelsMode;
        private ChannelTreeViewModel _currentTree;
        private object _currentPreviewContent;
        private System.Collections.Generic.List<ChannelTree> _shownTrees;

        public ChannelsViewModel(Action hide)
        {
            _hide = hide;
            CurrentList = new ObservableCollection<BaseNodeViewModel>();
            CurrentPath = new ObservableCollection<PathItem>();
            OpenChannelCommand = new DelegateCommand(o => OpenSelected());
            OpenChannelInNewWindowCommand = new DelegateCommand(o => OpenSelectedChannel(ESetChildChannelMode.AddBlankGraph));
            DoRecordChannelInBackgroundCommand = new DelegateCommand(o => OpenSelectedChannel(ESetChildChannelMode.BackgroundRecord));
            DoToggleFavoriteAttrCommand = new DelegateCommand(o => ToggleFavorite());
            ShowTrees();
        }

        public ObservableCollection<BaseNodeViewModel> CurrentList { get; private set; }

        public ObservableCollection<PathItem> CurrentPath { get; private set; }

        public ICommand OpenChannelCommand { get; private set; }
        public ICommand OpenChannelInNewWindowCommand { get; private set; }
        public ICommand DoRecordChannelInBackgroundCommand { get; private set; }
        public ICommand DoToggleFavoriteAttrCommand { get; private set; }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (SetProperty(ref _selectedIndex, value, "SelectedIndex"))
                {
                    OnPropertyChanged("SelectedItem");
                    UpdatePreviewContent();
                }
            }
        }

        /// <summary>
        /// The search result chosen; while searching it is the selected item.
        /// </summary>
        internal BaseNodeViewModel SearchSelection;

        public BaseNodeViewModel SelectedItem
        {
            get
            {
                if (_channelsMode == ChannelsViewMode.Search)
                    return SearchSelection;
                return _selectedIndex >= 0 && _selectedIndex < CurrentList.Count ? CurrentList[_selectedIndex] : null;
            }
            set { SelectedIndex = CurrentList.IndexOf(value); }
        }

        public ChannelsViewMode ChannelsMode
        {
            get { return _channelsMode; }
            set { SetProperty(ref _channelsMode, value, "ChannelsMode"); }
        }

        /// <summary>
        /// The channel list opened, or null at the top level.
        /// </summary>
        public ChannelTreeViewModel CurrentTree
        {
            get { return _currentTree; }
            private set { SetProperty(ref _currentTree, value, "CurrentTree"); }
        }

        public object CurrentPreviewContent
        {
            get { return _currentPreviewContent; }
            private set { SetProperty(ref _currentPreviewContent, value, "CurrentPreviewContent"); }
        }

        public void UpdatePreviewContent()
        {
            var item = SelectedItem;
            CurrentPreviewContent = item == null ? null : item.Preview;
        }

        public BaseNodeViewModel GetCurrentGuiNode()
        {
            return SelectedItem;
        }

        /// <summary>
        /// Opens the selected list or folder, or sets the selected channel and hides the panel.
        /// </summary>
        public void OpenSelected()
        {
            var item = SelectedItem;
            if (item == null)
                return;
            if (item is BaseFolderNodeViewModel)
            {
                CurrentPath.Add(new PathItem { Path = item.Caption, Index = _selectedIndex, PrevList = new ObservableCollection<BaseNodeViewModel>(CurrentList) });
                if (item is ChannelTreeViewModel)
                    CurrentTree = (ChannelTreeViewModel)item;
                ShowList(item.Nodes, 0);
                return;
            }
            OpenSelectedChannel(ESetChildChannelMode.Normal);
        }

        /// <summary>
        /// Goes up one level, or to the top with toRoot. Returns false at the top level.
        /// </summary>
        public bool MoveBack(bool toRoot)
        {
            if (CurrentPath.Count == 0)
                return false;
            PathItem back = toRoot ? CurrentPath[0] : CurrentPath[CurrentPath.Count - 1];
            while (CurrentPath.Count > 0 && CurrentPath[CurrentPath.Count - 1] != back)
                CurrentPath.RemoveAt(CurrentPath.Count - 1);
            CurrentPath.Remove(back);
            if (CurrentPath.Count == 0)
                CurrentTree = null;
            ShowList(back.PrevList, back.Index);
            return true;
        }

        /// <summary>
        /// Selects the engine's current channel in the list shown, when it is there.
        /// </summary>
        public void SelectCurrentChannel()
        {
            Channel ch = ProgDvbEngine.Engine.GetCurrentChannel();
            if (ch == null)
                return;
            for (int i = 0; i < CurrentList.Count; i++)
            {
                var node = CurrentList[i].Model;
                if (node != null && node.Channel != null && node.Channel.m_ID.CompareIDes(ch.m_ID) == 0)
                {
                    SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// When the channel lists were read again since they were shown (at start, or after a scan),
        /// shows them anew from the top level.
        /// </summary>
        public void RefreshTrees()
        {
            if (!_shownTrees.SequenceEqual(ChannelList._m.GetTreesList()))
                ShowTrees();
        }

        private void ShowTrees()
        {
            _shownTrees = ChannelList._m.GetTreesList();
            CurrentPath.Clear();
            CurrentTree = null;
            CurrentList.Clear();
            int hotkey = 1;
            foreach (ChannelTree tree in ChannelList._m.GetTreesList())
                CurrentList.Add(new ChannelTreeViewModel(tree, hotkey <= 9 ? hotkey++ : -1));
            SelectedIndex = CurrentList.Count > 0 ? 0 : -1;
        }

        private void ShowList(System.Collections.Generic.IEnumerable<BaseNodeViewModel> items, int index)
        {
            var list = items.ToList();
            CurrentList.Clear();
            foreach (var item in list)
                CurrentList.Add(item);
            _selectedIndex = -1;
            SelectedIndex = list.Count > 0 ? Math.Min(index, list.Count - 1) : -1;
        }

        private void OpenSelectedChannel(ESetChildChannelMode mode)
        {
            var item = SelectedItem as ChannelNodeViewModel;
            if (item == null)
                return;
            // A second picture (a new window, a background record) is behind the licence check, as
            // the PiP menu's add is.
            if (mode != ESetChildChannelMode.Normal && !ProgDvbNet.UIApi._m.ActionList_CheckAndShowLimitMessage())
                return;
            // Hiding the panel (HideChannels) leaves it in browse mode for its next showing.
            if (item.Do(mode) && mode == ESetChildChannelMode.Normal)
                _hide();
        }

        private void ToggleFavorite()
        {
            var item = SelectedItem as ChannelNodeViewModel;
            if (item == null || item.Model == null || item.Model.Channel == null)
                return;
            item.Model.Channel.QuickIsFavorites = !item.Model.Channel.QuickIsFavorites;
            item.IsFavoriteChaned();
        }
    }

    /// <summary>
    /// The search panel: channels of the open list, or of all lists, whose number is the text typed
    /// when it is all digits, else whose caption holds it.
    /// </summary>
    public class SearchChannelsViewModel : BaseViewModel
    {
        private readonly ChannelsViewModel _channels;
        private readonly VideoViewerViewModel _owner;
        private string _searchText = string.Empty;

        public SearchChannelsViewModel(ChannelsViewModel channels, VideoViewerViewModel owner)
        {
            _channels = channels;
            _owner = owner;
            Results = new ObservableCollection<BaseNodeViewModel>();
        }

        public ObservableCollection<BaseNodeViewModel> Results { get; private set; }

        /// <summary>
        /// The result chosen in the list; OK opens it through the channel list.
        /// </summary>
        public BaseNodeViewModel SelectedResult
        {
            get { return _channels.SearchSelection; }
            set { _channels.SearchSelection = value; }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (SetProperty(ref _searchText, value ?? string.Empty, "SearchText"))
                    Search();
            }
        }

        private void Search()
        {
            Results.Clear();
            if (_searchText.Length == 0)
                return;
            var trees = _channels.CurrentTree != null
                ? new[] { _channels.CurrentTree.SourceTree }
                : ChannelList._m.GetTreesList().ToArray();
            foreach (ChannelTree tree in trees)
                foreach (Channel ch in tree.GetChannels())
                    if (_searchText.All(char.IsDigit) ? ch.m_ChannelNumber.ToString() == _searchText
                        : ch.m_Caption.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        Results.Add(new ChannelNodeViewModel(tree.FindChannel(ch)));
        }
    }
}
