/*
 * Shows channel caption information whose view model is handed this window. The inherited Scale is
 * applied to the layout root, and the popup becomes eligible for auto-hide only once
 * PossibleToHide is first called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenveMex;
using ZenveMex.ViewModels;

namespace ZenveMex
{
    public partial class PopupChannelCaptionWindow : BasePopupWindow
    {
        bool m_bReadyToAutoHide;

        public PopupChannelCaptionWindow()
        {
            InitializeComponent();

            var viewModel = new ChannelInfoViewModel();
            viewModel.Init(this);
            this.DataContext = viewModel;
        }

        public override void UpdateInformation()
        {
            channelsInfoControl.UpdateInformation();
            base.UpdateInformation();
        }

        protected override void OnScaleChanged()
        {
            // A layout transform scales the content before layout, so the window's measured size
            // follows Scale.
            LayoutRoot.LayoutTransform = new System.Windows.Media.ScaleTransform(Scale, Scale);
        }

        internal void PossibleToHide()
        {
            // Only the first call marks readiness and restarts the shown-time clock; repeat calls
            // leave m_ShowedTime unchanged.
            if (m_bReadyToAutoHide)
            {
                return;
            }
            m_bReadyToAutoHide = true;
            m_ShowedTime = DateTime.Now;
        }

        public override bool IsAutoHideMode()
        {
            // A popup opened from an action is never auto-hidden, even when ready.
            if (m_FromAction != null)
            {
                return false;
            }
            return m_bReadyToAutoHide;
        }

        private void ChannelInfoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateInformation();
        }
    }
}
