/*
 * A small popup for a flashing record indicator, together with a helper class that supplies its
 * name. It reports neither auto-hide nor radio mode. When Scale changes it scales its layout root,
 * and it passes every key press to the remote-control handler.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ProgDvbNet;
using ZenveMex.Misc;
using ZenveMex.UserControls;
using ZenveMex.Views.Popups;
using ListBox = System.Windows.Controls.ListBox;
using Point=System.Windows.Point;

namespace ZenveMex.Views.Popups
{
    /// <summary>
    /// Interaction logic for PopupFlashingRecordIndicator.xaml
    /// </summary>
    public partial class PopupFlashingRecordIndicatorWindow : BasePopupWindow
    {
        #region Constructor
        public PopupFlashingRecordIndicatorWindow()
        {
            InitializeComponent();
            // Default size in device-independent units, before any scaling.
            DefaultHeight = 24;
            DefaultWidth = 55;
        }
        #endregion

        #region Public functions
        override public bool IsAutoHideMode()
        {
            return false;
        }
        override public bool IsRadioMode()
        {
            return false;
        }

        protected override void OnScaleChanged()
        {
            // A uniform LayoutTransform scales layout as well as rendering; for example, a Scale
            // of 1.5 makes the root one and a half times as large on both axes.
            LayoutRoot.LayoutTransform = new ScaleTransform(Scale, Scale);
        }
        #endregion
        private void BasePopupWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            RemoteControl.RCCommandCallback(e);
            // The key is marked handled, so WPF does not route it on once the remote-control
            // handler has run.
            e.Handled = true;
        }
    }

    internal class PopupWindowHelper_RecordFlashingIndicatorWindow : PopupWindowHelper<PopupFlashingRecordIndicatorWindow>
    {
        #region Public functions
        /// <summary>
        /// Return name of popup wondow
        /// </summary>
        public override string GetName()
        {
            // Fixed name that this helper reports for the popup.
            return "PopupFlashRecordInd";
        }
        #endregion
    }
}
