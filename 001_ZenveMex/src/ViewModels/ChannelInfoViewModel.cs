/*
 * Reads the engine's current channel and the AV media properties into bindable caption, number,
 * video and audio text. UpdateInformation and UpdateData are separate refreshes: the first fills
 * the caption and number, and the second fills the media text. Each of them blanks its fields when
 * the engine returns null, so the bound view never keeps the text of an earlier channel.
 */
using ProgDvbEngine;
using ProgDvbNet;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    /// <summary>
    /// The current channel and its media for the channel caption.
    /// </summary>
    public class ChannelInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// The last channel status read for the status bar.
        /// </summary>
        public static CGraph.CMediaChannelStatus MediaChannelStatus;

        private BasePopupWindow _owner;
        private string _caption;
        private int _number;
        private string _videoInformation;
        private string _audioInformation;

        public string Caption { get { return _caption; } private set { SetProperty(ref _caption, value); } }
        public int Number { get { return _number; } private set { SetProperty(ref _number, value); } }
        public string VideoInformation { get { return _videoInformation; } private set { SetProperty(ref _videoInformation, value); } }
        public string AudioInformation { get { return _audioInformation; } private set { SetProperty(ref _audioInformation, value); } }

        public void Init(BasePopupWindow owner)
        {
            _owner = owner;
        }

        public void Done()
        {
            _owner = null;
        }

        public void UpdateInformation()
        {
            BaseTypes.Channel ch = Engine.GetCurrentChannel();
            Caption = ch == null ? string.Empty : ch.m_Caption;
            Number = ch == null ? 0 : ch.m_ChannelNumber;
        }

        public void UpdateData()
        {
            CMediaProperties mp = AV.GetMediaProperties(true);
            // The video text is left empty both when there are no properties and when no video is
            // present, while the audio text needs only the properties.
            VideoInformation = mp == null || !mp.m_bVideoPresent ? string.Empty : MakeVideoFormatString(mp);
            AudioInformation = mp == null ? string.Empty : Loc.LocalizationOfAudioInformation(mp.m_AudioFormat);
        }

        public static string MakeVideoFormatString(CMediaProperties mp)
        {
            // For example, format H264, 720 by 576, rate 25 and ratio 16:9 give "H264 720x576 25
            // 16:9"; Trim removes spaces only at the ends.
            return string.Format("{0} {1}x{2} {3} {4}", mp.m_VideoFormat, mp.m_Width, mp.m_Height, mp.m_FrameRate, mp.m_Ratio).Trim();
        }
    }
}
