/*
 * Builds one tile per channel of the current channel tree when the screen is created. On Loaded it
 * asks the engine for those channels' pictures, and while loaded it records each answer on every
 * tile whose channel matches. Result raises change notifications, so each tile redraws as its
 * answer arrives.
 */
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BaseTypes;
using ProgDvbEngine;
using ZenveMex.Common;

namespace ZenveMex.Views
{
    /// <summary>
    /// The Mosaic screen: a tile per channel of the current list, each showing the engine's answer
    /// to the request for the channel's picture.
    /// </summary>
    public partial class MosaicView : UserControl, IBaseScreenForm
    {
        public class Tile : BaseViewModel
        {
            /// <summary>
            /// Null until the engine has answered for this tile's channel.
            /// </summary>
            private Mosaic.EResult? _result;

            public ChannelID ID { get; set; }
            public string Caption { get; set; }
            public Mosaic.EResult? Result { get { return _result; } set { SetProperty(ref _result, value); } }
        }

        private readonly Tile[] _tiles;

        public MosaicView()
        {
            InitializeComponent();
            Caption.Text = ProgDvbNet.Loc.GetWpfString("MainMenu.Mosaic");
            var tree = ChList.ChannelList._m.GetCurrentTree();
            // With no current tree the array is empty, so Loaded asks for an empty list.
            _tiles = tree == null ? new Tile[0] : tree.GetChannels().Select(ch => new Tile { ID = ch.m_ID, Caption = ch.m_Caption }).ToArray();
            Tiles.ItemsSource = _tiles;
        }

        private void MosaicView_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed before the request, so an answer sent at once still finds the handler.
            Engine.OnMosaicImageReceive += OnMosaicImageReceive;
            Engine.RequestMosaicImages(_tiles.Select(t => t.ID).ToList());
        }

        private void MosaicView_Unloaded(object sender, RoutedEventArgs e)
        {
            Engine.OnMosaicImageReceive -= OnMosaicImageReceive;
        }

        private void OnMosaicImageReceive(Mosaic.EResult result, ChannelID ch, Bitmap image)
        {
            foreach (var tile in _tiles.Where(t => t.ID.CompareIDes(ch) == 0))
                tile.Result = result;
        }

        public void ToggleLocalMenu()
        {
        }

        public bool ToggleChannelList()
        {
            return false;
        }
    }
}
