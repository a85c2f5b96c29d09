/*
 * A WPF user control used as a full-screen loading view: once its loading text element loads, it
 * fills in the application name, version, edition and registration status. The screen-form members
 * it must provide do nothing here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ProgDvbCommon;
using ProgDvbNet;

namespace ZenveMex
{
    /// <summary>
    /// Interaction logic for FullScreenLoadingForm.xaml
    /// </summary>
    public partial class FullScreenLoadingForm : UserControl, IBaseScreenForm
    {
        public FullScreenLoadingForm()
        {
            InitializeComponent();
        }

        private void LoadingText_Loaded(object sender, RoutedEventArgs e)
        {
            AppNameText.Text = Customization._m.ApplicationName;
            AppVersionText.Text = AppVersion.Get();
            AppEditionText.Text = ProgDvbNet.GlobalResources.m_AboutEngine.m_ExtName;
            if (!ProgDvbNet.GlobalResources.m_AboutEngine.m_bRelease)
            {
                // The separator is added only when an edition name already exists, so "X" becomes
                // "X. TEST" and an empty edition becomes just "TEST".
                if (AppEditionText.Text.Length > 0) AppEditionText.Text += ". ";
                AppEditionText.Text += "TEST";
            }

            RegistrationState.Text = GlobalResources.GetRegistrationStatus(true );
        }

        public void ToggleLocalMenu()
        {}

        public bool ToggleChannelList()
        {
            return false;
        }
    }
}
