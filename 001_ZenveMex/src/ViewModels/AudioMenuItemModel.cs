/*
 * Builds the Audio submenu. Each refresh clears the children, adds one radio entry per audio
 * stream of the given channel, and then appends a single automatic gain control (AGC) toggle that
 * is kept across refreshes. Picking a stream entry switches to that stream and rebuilds the list
 * for the same channel, so the radio and check marks follow the new selection. The AGC entry is
 * created once in the constructor. At the end of every refresh its enabled and checked state are
 * recomputed from whether an audio processor is present and from the stored option.
 */
using ProgDvbEngine;
using ProgDvbNet;
using ProgDvbNet.bc;
using Tools;

namespace ZenveMex.ViewModels
{
    class AudioMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// Created once and added again after each Clear in RefreshItems, so it always ends up as
        /// the last child.
        /// </summary>
        private readonly MenuItemModel _agcMenuItem;

        public AudioMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.Audio");
            Hotkey = 2;

            _agcMenuItem = new MenuItemModel
            {
                Header = Loc.GetWpfString("TvLocal.Audio.Automatic Gain Control"),
                Hint = Loc.GetWpfString("TvLocal.Audio.Automatic Gain Control.Hint"),
                Hotkey = 0,
                Action = () =>
                {
                    // Flips the shown mark first and then stores it, so the saved option and the
                    // menu mark agree after each click.
                    _agcMenuItem.IsChecked = !_agcMenuItem.IsChecked;
                    CMyOptions._m.m_APSettings.bAgcEnabled = _agcMenuItem.IsChecked;
                }
            };
        }

        public void RefreshItems(BaseTypes.Channel channel)
        {
            // This removes the stream entries and the AGC entry alike; both are added again below.
            ChildItems.Clear();

            if (channel != null && channel.m_LngStreams != null)
            {
                int nCurrentIndex;
                var subChannelUrlCollection = SubChannelsManager.GetSubChannelUrlCollecttion(channel, CGraph.GetCurrentValue());
                // nCurrentIndex receives the position of the current stream within streams; it
                // decides which entry gets the radio mark.
                var streams = ProgDvbCommon.AudioTypes.GetAllAudioStreamsOfChannel(channel, subChannelUrlCollection, out nCurrentIndex, false, false);

                for (var i = 0; i < streams.Count; i++)
                {
                    // The first nine streams get hotkeys 1 to 9; the tenth stream (i = 9) gets -1,
                    // which means no hotkey.
                    var mi = new MenuItemModel
                    {
                        Header = streams[i].Text,
                        Hotkey = i + 1 <= 9 ? i + 1 : -1,
                        Tag = streams[i],
                        IsRadio = i == nCurrentIndex,
                        IsCheckable = false
                    };
                    ChildItems.Insert(i, mi);
                    // Assigned after construction so the lambda can capture mi and read its Tag.
                    // It rebuilds the menu for the captured channel.
                    mi.Action = () =>
                    {
                        ActionFunctions.SetCurrentStream(((ProgDvbNet.StreamItem)mi.Tag));
                        RefreshItems(channel);
                    };
                }
                // Asks for the audio processor now, as the AGC entry's flag is recomputed only
                // below.
                IsEnabled = streams.Count != 0 || ProgDvbEngine.AV.IsAudioProcessorPressent();
            }
            else
                IsEnabled = ProgDvbEngine.AV.IsAudioProcessorPressent();

            if (channel != null)
            {
                var index = channel.slowGetAudioIndex();
                // A negative audio index gives pid -1, so no stream entry is checked below.
                var audioPid = index < 0 ? -1 : channel.m_LngStreams[index].m_Pid;

                foreach (var item in ChildItems)
                {
                    // Entries without a stream in Tag are skipped.
                    if (item.Tag != null)
                    {
                        var s = (ProgDvbNet.StreamItem)item.Tag;

                        // The check mark comes from the channel's current audio pid, while IsRadio
                        // above comes from nCurrentIndex; the two are set from different sources.
                        item.IsChecked = s.LngStream.m_Pid == audioPid;
                    }
                }
            }

            ChildItems.Add(_agcMenuItem);
            _agcMenuItem.IsEnabled = ProgDvbEngine.AV.IsAudioProcessorPressent();
            // Shown as checked only while the audio processor is present, even if the stored
            // option is on.
            _agcMenuItem.IsChecked = CMyOptions._m.m_APSettings.bAgcEnabled && _agcMenuItem.IsEnabled;
            _agcMenuItem.IsCheckable = true;
        }
    }
}
