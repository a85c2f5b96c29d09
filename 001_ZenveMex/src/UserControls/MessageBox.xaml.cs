/*
 * Shows a modal dialog with a caption, a message and one or two buttons, answering through
 * ShowDialog: true for the first button, false for the second or for CANCEL. While loaded, the
 * window installs its own handler as the modal remote-control callback and removes it on closing,
 * so remote keys move focus between the buttons and press them.
 */
using System.Windows;
using System.Windows.Input;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
	/// <summary>
	/// Interaction logic for MessageBox.xaml
	/// </summary>
	public partial class MessageBox : Window
	{
		public MessageBox()
        {
			InitializeComponent();
			// An owned window stays above the application's main window and is minimized with it.
			Owner = Application.Current.MainWindow;
		}

		public static bool? Show(string messageBoxText, MessageBoxType messageType = MessageBoxType.None)
		{
			MessageBox mb = new MessageBox { DialogType = messageType };
			mb.MessageBoxText.Text = messageBoxText;
			return mb.ShowDialog();
		}

		public static bool? Show(string messageBoxText, string caption, MessageBoxType messageType = MessageBoxType.None)
		{
			// Gives a one-button dialog labelled OK.
			return Show(messageBoxText, caption, "OK", messageType);
		}

		public static bool? Show(string messageBoxText, string caption, string button1Text, MessageBoxType messageType = MessageBoxType.None)
		{
			MessageBox mb = new MessageBox { DialogType = messageType };
			mb.MessageBoxText.Text = messageBoxText;
			mb.Caption.Text = caption;
			mb.Button1.Content = button1Text;
			// With Button2 collapsed, only true can come back from a button; CANCEL still gives
			// false.
			mb.Button2.Visibility = Visibility.Collapsed;
			return mb.ShowDialog();
		}

		public static bool? Show(string messageBoxText, string caption, string button1Text, string button2Text, MessageBoxType messageType = MessageBoxType.None)
		{
			MessageBox mb = new MessageBox { DialogType = messageType };
			mb.MessageBoxText.Text = messageBoxText;
			mb.Caption.Text = caption;
			mb.Button1.Content = button1Text;
			mb.Button2.Content = button2Text;
			return mb.ShowDialog();
		}

		private void Button1_Click(object sender, RoutedEventArgs e)
        {
			// e is null when OnRemoteControlKey calls this directly. Setting DialogResult closes a
			// window opened with ShowDialog and becomes its return value.
			if (e != null)
				e.Handled = true;
			DialogResult = true;
		}

		private void Button2_Click(object sender, RoutedEventArgs e)
        {
			if (e != null)
				e.Handled = true;
			DialogResult = false;
		}

		/// <summary>
		/// Handles a remote control key while the dialog is shown
		/// </summary>
		public bool OnRemoteControlKey(ProgDvbNet.COSDManager.EKeys key)
		{
			// The window is activated first so the IsFocused checks below work when the key comes
			// from the remote hook and not from the keyboard; the focused button keeps its focus.
			this.Activate();
			switch (key)
			{
				case ProgDvbNet.COSDManager.EKeys.CANCEL:
					DialogResult = false;
					Close();
					break;
				case ProgDvbNet.COSDManager.EKeys.ENTER:
					// Button2 is pressed whenever Button1 lacks focus, so ENTER with neither
					// button focused answers false.
					if (Button1.IsFocused)
						Button1_Click(null, null);
					else
						Button2_Click(null, null);
					break;

				case ProgDvbNet.COSDManager.EKeys.UP:
				case ProgDvbNet.COSDManager.EKeys.DOWN:
				case ProgDvbNet.COSDManager.EKeys.LEFT:
				case ProgDvbNet.COSDManager.EKeys.RIGHT:
					// Arrow keys swap focus between the two buttons; with Button2 hidden, focus
					// stays on Button1.
					if (Button1.IsFocused)

					{
						if (Button2.Visibility == Visibility.Visible)
							Button2.Focus();
					}
					else
						Button1.Focus();
					break;
			}
			// Every key is reported as consumed while the dialog is up.
			return true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
			RemoteControl.OnModalRcEvent = OnRemoteControlKey;
			// Focus starts on Button1, so a bare ENTER answers true.
			Button1.Focus();
		}

        private void WindowRoot_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			RemoteControl.OnModalRcEvent = null;
		}

		public static readonly DependencyProperty DialogTypeProperty = DependencyProperty.Register("DialogType", typeof(MessageBoxType), typeof(MessageBox), new UIPropertyMetadata(MessageBoxType.None));
		public MessageBoxType DialogType
		{
			get
			{
				return (MessageBoxType)GetValue(DialogTypeProperty);
			}
			set
			{
				SetValue(DialogTypeProperty, value);
			}
		}

		private void WindowRoot_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Alt+F4 arrives as Key.System with SystemKey F4 and closes the window here; other
			// keys go to the shared remote-control callback, whose result decides whether the key
			// counts as handled.
			if (e.Key == Key.System && e.SystemKey == Key.F4)
			{
				//from https://stackoverflow.com/questions/12969063/system-key-f4-alt-f4-wont-close-popup
				e.Handled = true;
				this.Close();
			}

			else
				e.Handled = RemoteControl.RCCommandCallback((KeyEventArgs)e);
        }
    }
}
