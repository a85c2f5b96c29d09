using System.Windows;
using System.Windows.Media;
using ZenveMex.Common;
using ZenveMex.UserControls;

namespace ZenveMex.Views.Popups
{
    /// <summary>
    /// The equalizer popup: EqualizerControl over an EqualizerViewModel. While shown, the view
    /// model keeps the engine's spectrum on and reads it; closing turns the spectrum off.
    /// </summary>
    public partial class EqualizerWindow : BasePopupWindow
    {
        private readonly EqualizerViewModel _viewModel;

        public EqualizerWindow()
        {
            InitializeComponent();
            _viewModel = new EqualizerViewModel(EqControl);
            EqControl.DataContext = _viewModel;
            EqControl.CloseCommand = new DelegateCommand(o => PopupWindowManager.manager.popupEqualizer.Hide());
        }

        /// <summary>
        /// Stays until it is closed (Hide button, CANCEL or the equalizer action again).
        /// </summary>
        public override bool IsAutoHideMode()
        {
            return false;
        }

        public override void UpdateInformation()
        {
            _viewModel.UpdateInformation();
            base.UpdateInformation();
        }

        protected override void OnScaleChanged()
        {
            LayoutRoot.LayoutTransform = new ScaleTransform(Scale, Scale);
        }

        private void EqualizerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.Loaded();
            EqControl.EqPreAmp.Focus();
        }

        private void EqualizerWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _viewModel.Closing();
        }
    }
}
