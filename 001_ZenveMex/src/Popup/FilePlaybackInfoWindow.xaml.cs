/*
 * Shows details of the file being played back: its name, channel type, subtitle and 3D icons,
 * current video and audio format and, while hybrid time shift is enabled, the recorded duration.
 * UpdateInformation reads the file's channel once when the control loads. UpdateData runs at load
 * and then every second from a DispatcherTimer until unload, refreshing media properties and the
 * duration. The IsTv flag links the two: UpdateInformation sets it from the file's channel type,
 * and UpdateData raises it to TV once video is seen. The helper class supplies the popup name for
 * this window type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ProgDvbEngine;
using ProgDvbCommon;
using ProgDvbNet;
using static ProgDvbNet.COSDManager;
using ZenveMex.ViewModels;

namespace ZenveMex.Popup
{
    public partial class FilePlaybackInfoWindow : BasePopupWindow
    {
        #region Constructors

        public FilePlaybackInfoWindow()
        {
            InitializeComponent();

            // The one-second tick drives UpdateData while the control is loaded.
            // UserControl_Loaded starts the timer and UserControl_Unloaded stops it.
            timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += timer_Tick;
        }

        #endregion // Constructors

        #region Overriden methods

        protected override void OnScaleChanged()
        {
            LayoutRoot.LayoutTransform = new ScaleTransform(Scale, Scale);
        }


        /// <summary>
        /// Auto-hide applies only when m_FromAction, held by the base popup, is null.
        /// </summary>
        public override bool IsAutoHideMode()
        {
            return (m_FromAction == null);
        }
        #endregion // Overriden methods

        private readonly DispatcherTimer timer;

        /// <summary>
        /// Starts true and is set from the file's channel in UpdateInformation. The first time
        /// video is present, UpdateData sets it back to true and switches the type icon to TV;
        /// UpdateData never sets it to false.
        /// </summary>
        private bool IsTv = true;

        #region Events

        private void UserControl_DataContextChanged(
            object sender,
            DependencyPropertyChangedEventArgs e
            )
        {
        }

        private void UserControl_Loaded(
            object sender,
            RoutedEventArgs e
            )
        {
            // File details are filled first and the first data refresh follows, so every field has
            // content before the first tick one second later.
            UpdateInformation();
            UpdateData();
            timer.Start();
        }

        private void UserControl_Unloaded(
            object sender,
            RoutedEventArgs e
            )
        {
            timer.Stop();
        }

        private void timer_Tick(
            object sender,
            EventArgs e
            )
        {
            UpdateData();
        }

        #endregion

        #region Methodes


        public override void UpdateInformation()
        {
            txtFileName.Text = HybridTimeShift._m.GetPlaybackFileName();


            BaseTypes.Channel ch = HybridTimeShift._m.GetTsFileChannel();

            // Cleared here and written only by UpdateData while hybrid time shift is enabled, so
            // it stays empty otherwise.
            txtFileSize.Text = "";

            // With no channel for the file, the type icon shows Invalid and the 3D icon is hidden,
            // while subtitle icon visibility is left as it was.
            if (ch == null)
            {
                ctrlChannelType.ChannelType = BaseTypes.EChannelType.Invalid;
                TV3DIcon.Visibility = Visibility.Collapsed;
            }
            else
            {
                ctrlChannelType.ChannelType = ch.GetChannelType();

                IsTv = ch.GetChannelType() == BaseTypes.EChannelType.Tv;

                ctrlChannelType.ChannelType = ch.GetChannelType();

                if (ch.m_LngStreams != null)
                {
                    int subtitles = 0;
                    bool teletexts = false;

                    foreach (var v in ch.m_LngStreams)
                    {
                        if (v.m_StreamType == BaseTypes.EStreamTypes.Subtitles) subtitles++;
                        teletexts |= v.m_StreamType == BaseTypes.EStreamTypes.Teletext;
                    }
                    SubtitlesIcon.Visibility = subtitles > 1 ? Visibility.Visible : Visibility.Collapsed;
                    // A teletext stream also shows the icon, whatever the subtitle check gave.
                    if (teletexts) SubtitlesIcon.Visibility = Visibility.Visible;
                }

                TV3DIcon.Visibility = ch.m_3DFormat != BaseTypes.E3DFormat.None ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public void UpdateData()
        {
            var cmd = ProgDvbNet.UIApi._m.ActionList_GetCurrentGraph();
            cmd.GetChannelStatus();

            CMediaProperties mp = AV.GetMediaProperties(true);

            if (mp != null)
            {
                string sVideoInfo = string.Empty;

                if (mp.m_bVideoPresent)
                {

                    sVideoInfo = ChannelInfoViewModel.MakeVideoFormatString(mp);
                    VideoInfoLabel.Visibility = Visibility.Visible;
                    if (!IsTv)
                    {
                        IsTv = true;
                        ctrlChannelType.ChannelType = BaseTypes.EChannelType.Tv;
                    }
                }
                else
                    VideoInfoLabel.Visibility = Visibility.Collapsed;

                VideoInformationLabel.Text = sVideoInfo;
                AudioInformationLabel.Text = Loc.LocalizationOfAudioInformation(mp.m_AudioFormat);
            }

            if (ProgDvbNet.HybridTimeShift._m.Enabled)
            {
                // The duration is end minus begin UTC time, with the localized label placed first
                // by argument {3}. For example, 1 h 5 min 9 s gives the label followed by 1:05:09.
                var sp = ProgDvbNet.HybridTimeShift._m.UtcEndTime - ProgDvbNet.HybridTimeShift._m.UtcBeginTime;
                txtFileSize.Text = string.Format("{3} {0}:{1:00}:{2:00}", sp.Hours, sp.Minutes, sp.Seconds,
                    Loc.GetWpfString("FilePlayback.Duration"));
            }
        }

        #endregion
    }

    internal class PopupWindowHelper_FilePlaybackInfo : PopupWindowHelper<FilePlaybackInfoWindow>
    {
        public override string GetName()
        {
            return "PopupFilePlaybackInfo";
        }
    }
}
