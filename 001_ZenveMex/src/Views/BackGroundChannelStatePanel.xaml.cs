/*
 * Shows the state of one background graph as a panel. The constructor initializes a
 * StatusBarManager for the graph and makes it the DataContext. It also sets the caption and shows
 * the media-server button only when one is configured. The owner pushes channel changes, status
 * refreshes and recording state through the public methods. Focus is stored only in BorderBrush,
 * and clicks select this panel's graph.
 */
using System;
using System.Linq;
using ProgDvbEngine;
using ProgDvbNet;
using System.Windows.Controls;
using System.Windows.Media;
using BaseTypes;
using System.Windows;

namespace ZenveMex.Views
{
    /// <summary>
    /// Interaction logic for BackGroundChannelStatePanel.xaml
    /// </summary>
    public partial class BackGroundChannelStatePanel : UserControl
    {
        BackgroundPanelsManager manager;
        string defaultCaption = "";
        public CGraph graph = CGraph.GetInvalid();
        StatusBarManager statusBar = new StatusBarManager();

        public BackGroundChannelStatePanel(CGraph gr, string caption, object manag)
        {
            InitializeComponent();

            // The cast throws if manag is some other type. A null value passes through unchanged.
            manager = (BackgroundPanelsManager)manag;
            graph = gr;
            statusBar.Init(gr);
            DataContext = statusBar;
            // A "Virtual device" caption becomes empty, so such panels show only the channel name.
            defaultCaption = caption == "Virtual device" ? "" : caption;

            mainCaption.Content = defaultCaption;

            ShowPmsButtonIfNeed();
        }

        void ShowPmsButtonIfNeed()
        {
            // This check runs again on construction, on load and on each channel change, so the
            // button follows the current m_MediaServer option.
            bool hasPms = CMyOptions._m.m_MediaServer != null;
            pmsButton.Visibility = hasPms ? Visibility.Visible : Visibility.Hidden;
        }

        public void SetFocus(bool in_foucs)
        {
            // Focus lives only in the border: Black means focused and null means not.
            // IsPanelFocused reads it back, so setting BorderBrush anywhere else changes its
            // answer.
            BorderBrush = in_foucs ? Brushes.Black : null;
        }

        public bool IsPanelFocused()
        {
            return BorderBrush != null ? true : false;
        }

        public void AfterChannelChange(Channel ch)
        {
            // For example, caption "Tuner 1" and channel "News" give: Tuner 1  "News" (two spaces
            // and a trailing space).
            if (ch != null)
                mainCaption.Content = defaultCaption + "  \"" + ch.m_Caption + "\" ";
            else
                mainCaption.Content = defaultCaption;
            statusBar.SetTvChannel(ch);
            ShowPmsButtonIfNeed();
        }

        private void pmsButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects this panel's graph, then opens the module dialog with no owner window
            // (IntPtr.Zero).
            graph.Select();
            if (CMyOptions._m.m_MediaServer != null)
                Engine.ShowModuleDialog(IntPtr.Zero, CMyOptions._m.m_MediaServer.ID);
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
        }



        public void UpdatePanelStatus()
        {
            // The panel has no timer of its own, so it refreshes only when the owner calls this.
            statusBar.UpdateStatusBarPerSecond();
        }

        public void UpdateRecordStatus(bool is_recording)
        {
            statusBar.SetRecordState(is_recording);
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ShowPmsButtonIfNeed();
        }

        private void BackGroundChannelStatePanel_Click(object sender, RoutedEventArgs e)
        {
            graph.Select();
        }
    }
}
