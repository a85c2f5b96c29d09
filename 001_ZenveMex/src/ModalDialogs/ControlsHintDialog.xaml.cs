/*
 * Opens a modal window over the main window showing the localized controls hint;
 * ShowControlsHintDialog blocks until a key press or a left-button release closes it.
 */
using System.Windows;
using System.Windows.Input;

namespace ZenveMex.ModalDialogs
{
    /// <summary>
    /// Shows which keys control the program; any key or click closes it.
    /// </summary>
    public partial class ControlsHintDialog : Window
    {
        public ControlsHintDialog()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            HintText.Text = ProgDvbNet.Loc.GetWpfString("ControlsHint.Text");
        }

        public static void ShowControlsHintDialog()
        {
            new ControlsHintDialog().ShowDialog();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marked handled so the key does nothing but close the window.
            e.Handled = true;
            Close();
        }

        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
