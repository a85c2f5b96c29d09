/*
 * A search panel with a text box and a back button, driven by remote-control commands. Actions go
 * to a menu owner set through the static SetInterface. That owner is shared by all instances and
 * must be set before any OK, CHANNELS or DOWN command arrives. From the text box, OK and DOWN
 * start a search with its text, UP jumps to the back button, and CHANNELS leaves search mode. From
 * the back button, OK or CHANNELS leave search mode and DOWN returns to the text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProgDvbNet;
using ZenveMex.Misc;
using EKeys = ProgDvbNet.COSDManager.EKeys;

namespace ZenveMex.UserControls
{
	/// <summary>
	/// Interaction logic for EPGSearchPanel.xaml
	/// </summary>
	public partial class EPGSearchPanel : UserControl
	{
        /// <summary>
        /// Static, so the last owner set applies to every panel.
        /// </summary>
        static ViewModels.ILocalMenuViewModelOwner _MenuOwner;
		public EPGSearchPanel()
        {
			InitializeComponent();
		}

        public static void SetInterface(ViewModels.ILocalMenuViewModelOwner o)
        {
            _MenuOwner = o;
        }

		private void KeyVariations_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			//we disable any action to selection change from the user.
			e.Handled = true;
		}

		private void SearchTextBox_Loaded(object sender, RoutedEventArgs e)
		{
            // Waits for the content-change animation before focusing. The sleep runs off the
            // dispatcher thread, so the UI and the animation go on meanwhile.
            Action finishAnimation = new Action(() =>
            {
                // The delay equals the content-change animation's duration.
                System.Threading.Thread.Sleep(
                    (int)AnimatedContentControl.ContentChangeAnimationDuration.TotalMilliseconds);
                this.Dispatcher.BeginInvoke(new Action(() => SearchTextBox.Focus()));
            });
            System.Threading.Tasks.Task.Run(finishAnimation);
		}

		private void BackButton_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			switch (e.Key)
			{
				case EKeys.UP:
					{
						// UP reaches the text box only when cyclic moving is enabled. It is
						// consumed either way, so focus never moves above the button.
						if (CMyOptions._m.UI.m_bСyclicMoving)
						{
							SearchTextBox.Focus();
						}
						e.Handled = true;
					} break;
				case EKeys.DOWN:
					SearchTextBox.Focus();
					e.Handled = true;
					break;
				case EKeys.OK:
				case EKeys.CHANNELS:
                    _MenuOwner.ILocalMenuViewModelOwner_DoSwitchFromSearchMode();
					e.Handled = true;
					break;
			}
		}

		private void SearchTextBox_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
		{
			// 1000 means no search. OK sets 0 and DOWN sets 1, and order > 0 is passed as
			// DoSearch's flag, so the two keys run the same search and differ only in that flag.
			int order = 1000;
			switch (e.Key)
			{
				case EKeys.OK:
					order = 0;
					goto default;
				case EKeys.DOWN:
					order = 1;
					goto default;
				// UP falls into default with order still 1000, so it only moves focus.
				case EKeys.UP:
					BackButton.Focus();
					e.Handled = true;
					goto default;
				case EKeys.CHANNELS:
					_MenuOwner.ILocalMenuViewModelOwner_DoSwitchFromSearchMode();
					e.Handled = true;
					break;
				default:
					if (order < 1000)
					{
						_MenuOwner.ILocalMenuViewModelOwner_DoSearch(SearchTextBox.Text, order > 0);
						e.Handled = true;
					}
					break;
			}
		}
	}
}
