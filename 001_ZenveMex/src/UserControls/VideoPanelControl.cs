using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using ProgDvbEngine;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Hosts one graph's video: a WinForms panel in a WindowsFormsHost, in which the engine's
    /// video window is created once the panel has a handle, and which it follows when the panel
    /// is resized.
    /// </summary>
    public class VideoPanelControl : UserControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(VideoPanelControl), new UIPropertyMetadata(string.Empty));

        private readonly WindowsFormsHost _host;
        private CVideoWindow _videoWindow;
        private bool _locSizeChange;

        public readonly System.Windows.Forms.Panel videoPanel;

        public VideoPanelControl(CGraphDescription description)
        {
            GraphID = description.m_ID;
            Caption = description.m_Caption;

            videoPanel = new System.Windows.Forms.Panel { BackColor = System.Drawing.Color.Black };
            videoPanel.HandleCreated += VideoPanel_HandleCreated;
            videoPanel.Resize += VideoPanel_Resize;

            _host = new WindowsFormsHost { Child = videoPanel };
            Content = _host;
        }

        public CGraph GraphID { get; private set; }

        public CGraph GetGraphID()
        {
            return GraphID;
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public bool IsVideoPanelVisible
        {
            get { return _host.Visibility == Visibility.Visible; }
            set { _host.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// True while a side panel moves in or out; the video window is moved to the panel again
        /// when it is cleared.
        /// </summary>
        public bool LocSizeChange
        {
            get { return _locSizeChange; }
            set
            {
                _locSizeChange = value;
                if (!value)
                    MoveVideoWindow();
            }
        }

        public void DestroyVideoWindow()
        {
            if (_videoWindow != null)
            {
                _videoWindow.Destroy();
                _videoWindow = null;
            }
            _host.Dispose();
        }

        private void VideoPanel_HandleCreated(object sender, EventArgs e)
        {
            if (_videoWindow == null)
                _videoWindow = CVideoWindow.Create(GraphID, videoPanel.Handle, videoPanel.ClientRectangle, this);
        }

        private void VideoPanel_Resize(object sender, EventArgs e)
        {
            if (!_locSizeChange)
                MoveVideoWindow();
        }

        private void MoveVideoWindow()
        {
            if (_videoWindow == null)
                return;
            System.Drawing.Rectangle r = videoPanel.ClientRectangle;
            _videoWindow.Move(r.Left, r.Top, r.Width, r.Height);
        }
    }
}
