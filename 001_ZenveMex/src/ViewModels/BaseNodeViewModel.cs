/*
 * Wraps a channel-list node as a bindable tree node. Every constructor funnels into Init, which
 * stores the model and text and then calls ModelChanged to rebuild ChannelInfo and the child
 * collection. Children are made by CreateChannelNodeViewModel: folder and root nodes become a
 * FolderNodeViewModel and every other type a ChannelNodeViewModel. PopulateNodes either mirrors
 * one level of the hierarchy or, with flatFolders, recursively lifts every leaf out of nested
 * folders into one list. Caption comes from Info when channel info exists and from the stored text
 * otherwise. ChannelNodeViewModelCollection holds the children and can search the whole subtree
 * for a model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChList;
using System.Windows.Media.Imaging;
using ProgDvbNet;
using ZenveMex.Models;
using ZenveMex.Common;
using BaseTypes;
using ProgDvbCommon;
using ZenveMex.Misc;
using System.Collections.ObjectModel;
using System.Windows;
using ZenveMex;

namespace ZenveMex.ViewModels
{
    /// <summary>
    /// This is root class for all channels nodes.
    /// </summary>
    public abstract class BaseNodeViewModel : BaseViewModel
    {

        private bool _isSelected;
        private string _text;
        private BaseChannelListPreviewViewModel _preview;
        private bool _isFocused;
        private bool _isFavorite;
        /// <summary>
        /// Nodes start enabled; the other flags start false.
        /// </summary>
        private bool _isEnabled = true;


        /// <summary>
        /// Default ctor.
        /// </summary>
        protected BaseNodeViewModel(): this((ChList.Node)null, (string)null) { }

        /// <summary>
        /// Constructor with additional node.
        /// </summary>
        /// <param name="node"></param>
        protected BaseNodeViewModel(ChList.Node node): this(node, node == null ? null : node.Text) { }

        /// <summary>
        /// Constructor with caption.
        /// </summary>
        /// <param name="text"></param>
        protected BaseNodeViewModel(string text) : this((ChList.Node)null, text) { }

        /// <summary>
        /// Every public constructor chains here, and Init runs with flatFolders false, so children
        /// keep their hierarchy unless Init is called again with true.
        /// </summary>
        private BaseNodeViewModel(ChList.Node node, string text) { Init(node, text); }

        #region Internal Methods

        /// <summary>
        /// Returns null for a null node, a folder, or any unlisted type (root included). A URL gets
        /// its text as caption, number 0, URL type and EpgState -1. A channel copies its caption
        /// and type from its Channel.
        /// </summary>
        internal static ChannelInfo CreateChannelInfo(ChList.Node node)
        {
            if (node == null)
                return null;

            switch (node.Type)
            {
                case ChList.Node.EType.Folder:
                    return null;
                case ChList.Node.EType.Url:
                    return new ChannelInfo
                    {
                        Caption = node.Text,
                        Number = 0,
                        ChannelType = BaseTypes.EChannelType.URL,
                        EpgState = -1
                    };
                case ChList.Node.EType.Channel:
                    ChannelInfo info = new ChannelInfo();
                    BaseTypes.Channel modelChannel = node.Channel;
                    info.Caption = modelChannel.m_Caption;
                    // The number is shown only when the owning tree's numbering mode is
                    // ChannelNumbers; for example, channel number 12 under any other mode gives
                    // Number 0.
                    info.Number = node.ParentChannelTree.m_Parameters.m_ChannelNumberMode == ChannelsTreeFormat.EChannelNumberMode.ChannelNumbers ? modelChannel.m_ChannelNumber : 0;
                    info.ChannelType = node.Channel.GetChannelType();
                    return info;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Any node that is not a folder or root, URL nodes included, becomes a
        /// ChannelNodeViewModel. This reads node.Type, so node must not be null.
        /// </summary>
        internal BaseNodeViewModel CreateChannelNodeViewModel(ChList.Node node)
        {
            if (node.Type != ChList.Node.EType.Folder && node.Type != ChList.Node.EType.Root)
                return new ChannelNodeViewModel(node);
            else // folder or root
                return new FolderNodeViewModel(node);
        }

        /// <summary>
        /// The existing collection is cleared rather than replaced, so after the first call,
        /// bindings to Nodes keep the same instance.
        /// </summary>
        internal void ModelChanged(bool flatFolders)
        {
            Info = CreateChannelInfo(Model); // update channel info.

            // allocate node view models for leaf nodes
            if (Nodes == null)
                Nodes = new ChannelNodeViewModelCollection(this);
            else
                Nodes.Clear();

            // Only root and folder models have children; for a channel, a URL or a null model,
            // Nodes stays empty.
            if (Model != null && (Model.Type == ChList.Node.EType.Root || Model.Type == ChList.Node.EType.Folder))
            {
                // get all nested nodes with folders
                this.PopulateNodes(Nodes, Model.Nodes, flatFolders);
            }
        }

        /// <summary>
        /// True only for a channel node whose Channel reports QuickIsFavorites; every other case
        /// resets the flag to false.
        /// </summary>
        internal void IsFavoriteChaned()
        {
            IsFavorite = Model != null && Model.Type == ChList.Node.EType.Channel && Model.Channel.QuickIsFavorites;
        }

        /// <summary>
        /// Appends to flatNodes without clearing it first.
        /// </summary>
        internal void PopulateNodes(ChannelNodeViewModelCollection flatNodes, ChList.NodesCollection nodes, bool flatFolders)
        {
            // In flat mode, folders and roots add no entry of their own and only leaves are added.
            // For example, folder A holding channels 1 and 2, next to channel 3, yields 1, 2, 3.
            if (flatFolders)
            {
                foreach (ChList.Node item in nodes)
                {
                    if (item.Type == ChList.Node.EType.Root || item.Type == ChList.Node.EType.Folder)
                    {
                        // find nested with flat folder
                        this.PopulateNodes(flatNodes, item.Nodes, flatFolders);
                        continue;
                    }

                    flatNodes.Add(CreateChannelNodeViewModel(item)); // add channel.
                }

                return;
            }

            // create with hierarchy
            var items = from node in nodes
                        select CreateChannelNodeViewModel(node);

            flatNodes.AddRange(items);
        }

        // update model, text and query all channels when changed.
        internal void Init(ChList.Node node, string text, bool flatFolders = false)
        {
            // Model must be set before ModelChanged, which reads it. _text is written to the field
            // directly, so no Caption change is raised here.
            Model = node;
            _text = text;
            FlatFolders = flatFolders;

            ModelChanged(flatFolders);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A channel is tuned by its ID with the given mode, and the result comes from IsGood. A
        /// URL starts playback of Model.Url and reports true. Folders, roots and other types return
        /// false. Model must not be null.
        /// </summary>
        public bool Do(ProgDvbEngine.ESetChildChannelMode mode)
        {
            switch (Model.Type)
            {
                case ChList.Node.EType.Channel:
                    return ProgDvbNet.UIApi._m.ActionList_SetChannel(new ProgDvbNet.UIApi.CSetChannelParams(Model.Channel.m_ID, mode)).IsGood();
                case ChList.Node.EType.Url:
                    ProgDvbNet.UIApi._m.ActionList_PlaybackFileName(Model.Url);
                    return true;

            }

            return false;
        }

        #endregion 

        #region Public Properties

        public ChList.Node Model { get; private set; }

        public bool IsSelected { get { return _isSelected; } set { SetProperty(ref _isSelected, value); } }

        public bool IsFavorite { get { return _isFavorite; } private set { SetProperty(ref _isFavorite, value); } }

        public bool IsEnabled { get { return _isEnabled; } set { SetProperty(ref _isEnabled, value); } }

        public bool IsFocused { get { return _isFocused; } set { SetProperty(ref _isFocused, value); } }

        public ChannelInfo Info { get; private set; }

        #endregion

        #region Public virtual Properties

        /// <summary>
        /// Falls back to Unknow for unlisted types; throws if Model is null.
        /// </summary>
        public virtual ChannelNodeType NodeType
        {
            get
            {
                switch (Model.Type)
                {
                    case ChList.Node.EType.Channel:
                        return ChannelNodeType.Channel;
                    case ChList.Node.EType.Folder:
                        return ChannelNodeType.Folder;
                    case ChList.Node.EType.Root:
                        return ChannelNodeType.Root;
                    case ChList.Node.EType.Url:
                        return ChannelNodeType.Url;
                    default:
                        return ChannelNodeType.Unknow;
                }
            }
        }

        /// <summary>
        /// Reads and writes go to Info.Caption when channel info exists and to the stored text
        /// otherwise. The notification is raised on every set, even when the value is unchanged.
        /// </summary>
        public virtual string Caption { get { return Info == null ? this._text : Info.Caption; } set { if (Info != null) Info.Caption = value; else this._text = value; OnPropertyChanged("Caption"); } }

        /// <summary>
        /// Logs each access and returns a new empty image every time.
        /// </summary>
        public BitmapImage NodeTypeImage { get { UILog.Log("call NodeTypeImage"); return new BitmapImage(); } }

        /// <summary>
        /// Needs Info, so for folders and roots, where Info is null, both getter and setter throw.
        /// Setting the current value raises no notification.
        /// </summary>
        public int EpgState
        {
            get { return Info.EpgState; }
            set
            {
                if (Info.EpgState == value)
                    return;
                Info.EpgState = value;
                OnPropertyChanged("EpgState");
            }
        }

        #endregion

        #region Public Properties (childs nodes)

        /// <summary>
        /// Created on the first ModelChanged and reused after that.
        /// </summary>
        public ChannelNodeViewModelCollection Nodes { get; private set; }

        protected bool FlatFolders { get; private set; }

        #endregion

        #region Preview

        public BaseChannelListPreviewViewModel Preview { get { return _preview; } protected set { SetProperty(ref _preview, value); } }

        #endregion 
    }

    /// <summary>
    /// AddRange adds items one at a time, so each one raises its own collection change
    /// notification.
    /// </summary>
    public class ChannelNodeViewModelCollection : ObservableCollection<BaseNodeViewModel>
    {
        BaseNodeViewModel _owner;

        public ChannelNodeViewModelCollection(BaseNodeViewModel owner)
        {
            this._owner = owner;
        }

        public void AddRange(IEnumerable<BaseNodeViewModel> items)
        {
            foreach (BaseNodeViewModel item in items)
                Add(item);
        }

        /// <summary>
        /// Find child node view model by its model. Search deep as tree.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public BaseNodeViewModel FindByModel(ChList.Node model)
        {
            // Depth-first: a folder or root is compared first, then its children are searched
            // before the next sibling. Other nodes are only compared with ==. Returns null when
            // nothing matches.
            foreach (BaseNodeViewModel item in this)
            {
                switch (item.NodeType)
                {
                    case ChannelNodeType.Folder:
                    case ChannelNodeType.Root:

                        if (item.Model == model)
                            return item;

                        // search deeper in root|folder child nodes
                        BaseNodeViewModel child = item.Nodes.FindByModel(model);
                        if (child != null)
                            return child;

                        break;

                    default:
                        if (item.Model == model)
                            return item;
                        break;
                }
            }

            return null;
        }

        private BaseNodeViewModel Owner { get { return this._owner; } }
    }
}
