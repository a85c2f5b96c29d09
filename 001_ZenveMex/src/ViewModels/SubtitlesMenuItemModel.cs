/*
 * Subtitles submenu. Each refresh lists, as radio entries, the streams that
 * GetAllAudioStreamsOfChannel returns when its fourth argument is true (the audio menu passes
 * false), and then appends an enable toggle that is kept across refreshes. The toggle runs the
 * "SubtitleOnOff" command, and its check mark is read from the OSD settings at the start of each
 * refresh. Picking a stream switches to it and rebuilds the list for the same channel.
 */
using ProgDvbEngine;
using ProgDvbNet;
using ProgDvbNet.bc;
using Tools;

namespace ZenveMex.ViewModels
{
    class SubtitlesMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// Created once and added again after each Clear, so it always ends up as the last child.
        /// </summary>
        private MenuItemModel _EnableMenuItem;

        public SubtitlesMenuItemModel()
        {
            Header = Loc.GetWpfString("TvLocal.Subtitles");
            Hotkey = 3;

            _EnableMenuItem = new MenuItemModel
             {
                 Header = Loc.GetWpfString("TvLocal.Subtitles.Enabled"),
                 Hotkey = 0
             };
            _EnableMenuItem.CloseMenu = true;
            _EnableMenuItem.IsCheckable = true;
            _EnableMenuItem.Action = () => DoToggleSubtitles();
        }

        private void DoToggleSubtitles()
        {
            ProgDvbNet.Actions.CActionList._m.ExecCmdLine("SubtitleOnOff");
        }

        private void RefreshEnabledState()
        {
            _EnableMenuItem.IsChecked = CommonWin32.ProgDvbExtAPI.OSDSettings.IsSubtitleEnabled(true);
        }

        public void RefreshItems(BaseTypes.Channel channel)
        {
            ChildItems.Clear();
            // Refreshed even when there is no channel, so the toggle's mark stays current.
            RefreshEnabledState();

            if (channel != null && channel.m_LngStreams != null)
            {
                int nCurrentIndex;
                var subChannelUrlCollection = SubChannelsManager.GetSubChannelUrlCollecttion(channel, CGraph.GetCurrentValue());
                var streams = ProgDvbCommon.AudioTypes.GetAllAudioStreamsOfChannel(channel, subChannelUrlCollection, out nCurrentIndex, true, false);

                for (int i = 0; i < streams.Count; i++)
                {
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
                    mi.Action = () =>
                    {
                        ActionFunctions.SetCurrentStream(((ProgDvbNet.StreamItem)mi.Tag));
                        RefreshItems(channel);
                    };
                }
                // The submenu's enabled state depends only on the stream count; the toggle entry
                // is appended in every case.
                IsEnabled = streams.Count != 0;
            }
            else
                IsEnabled = false;
            ChildItems.Add(_EnableMenuItem);

        }
    }
}
