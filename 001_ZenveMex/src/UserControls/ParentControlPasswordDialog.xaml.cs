/*
 * Modal dialog that collects a parent-control password from digit keys and checks it with the
 * channel list's parent-control settings. While it is shown it installs itself as the modal
 * remote-control handler, and keyboard presses are sent on to the remote-control layer, so both
 * kinds of input reach OnRemoteControlKey. Digits are kept in a private string and shown as stars.
 * AskPassword shows the dialog and, on success, runs the callback and then a channel switch taken
 * from the tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProgDvbCommon;
using ProgDvbCommon.MultiChannel;
using ProgDvbNet;
using ZenveMex.Misc;
using BaseTypes;
using EKeys = ProgDvbNet.COSDManager.EKeys;

namespace ZenveMex.UserControls
{
  public partial class ParentControlPasswordDialog
  {
    private string _Password = "";

    public ParentControlPasswordDialog()
    {
      InitializeComponent();

      Button1.Content = Loc.GetWpfString("Common.OK");
      Button2.Content = Loc.GetWpfString("Common.Cancel");

      Caption.Text = Loc.GetWpfString("ParentControlMessage");

      // With the main window as owner, the modal dialog stays above it.
      Owner = Application.Current.MainWindow;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Set on load and cleared in Closing; while it is set, remote keys go to this dialog.
      RemoteControl.OnModalRcEvent = OnRemoteControlKey;

      PasswordBoxText.Focus();
    }

    private void WindowRoot_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      RemoteControl.OnModalRcEvent = null;
    }

    private string Password
    {
      get
      {
        return _Password;
      }
      set
      {
        _Password = value;
        string stars = "*****************************************************************************";
        // One star is shown per entered digit, capped at the length of the star string.
        int starsCount = Math.Min(stars.Length, _Password.Length);
        PasswordBoxText.Text = stars.Substring(0, starsCount);
      }
    }

    public bool OnRemoteControlKey(EKeys key)
    {
      Focus();

      switch (key)
      {
        case EKeys.Key_0:
        case EKeys.Key_1:
        case EKeys.Key_2:
        case EKeys.Key_3:
        case EKeys.Key_4:
        case EKeys.Key_5:
        case EKeys.Key_6:
        case EKeys.Key_7:
        case EKeys.Key_8:
        case EKeys.Key_9:
          // Relies on Key_0 to Key_9 being consecutive values: Key_3 is three past Key_0, so '0' +
          // 3 gives '3'.
          Password += ((char)("0123456789"[0] + ((int)key - (int)EKeys.Key_0))).ToString();
          break;
        case EKeys.Key_ESC:
          DialogResult = false;
          Close();
          break;

        case EKeys.Key_VK_SELECT:
          // Select confirms while the text box or OK has focus, and cancels otherwise.
          if (Button1.IsFocused || PasswordBoxText.IsFocused)
          {
            Button1_Click(null, null);
          }
          else
          {
            Button2_Click(null, null);
          }
          break;

        case EKeys.Key_VK_LEFT:
          // In the text box, Left deletes the last digit; on an empty password it does nothing.
          if (PasswordBoxText.IsFocused)
          {
            int pwLength = Password.Length;
            if (pwLength > 0)
            {
              Password = Password.Substring(0, pwLength - 1);
            }
          }
          else
          {
            LeftRightHelper();
          }

          break;
        case EKeys.Key_VK_RIGHT:
          LeftRightHelper();
          break;
        case EKeys.Key_VK_UP:
          if (!PasswordBoxText.IsFocused)
          {
            PasswordBoxText.Focus();
          }
          break;
        case EKeys.Key_VK_DOWN:
          if (PasswordBoxText.IsFocused)
          {
            Button1.Focus();
          }
          break;
        case EKeys.Key_BLUE:
          break;
        case EKeys.Key_GREEN:
          break;
        case EKeys.Key_RED:
          break;
        case EKeys.Key_YELLOW:
          break;
        default:
          break;
      }

      return true;
    }

    private void LeftRightHelper()
    {
      if (Button1.IsFocused)
      {
        Button2.Focus();
      }
      else if (Button2.IsFocused)
      {
        Button1.Focus();
      }
    }

    private void Button1_Click(object sender, RoutedEventArgs e)
    {
      if (e != null) e.Handled = true;
      // Setting DialogResult on a dialog opened with ShowDialog closes it; the result is what
      // SetPassword returns for the entered digits. Remote handling calls this with null
      // arguments, which is why the event argument is checked for null above.
      DialogResult = ChList.ChListOptions.g_ParentControl.SetPassword(Password);
    }

    private void Button2_Click(object sender, RoutedEventArgs e)
    {
      if (e != null) e.Handled = true;
      DialogResult = false;
    }

    private void WindowRoot_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // cancel - special handling
      if
        (
          e.Key == Key.System && e.SystemKey == Key.F4
        )
      {
        // Alt+F4 arrives as Key.System with SystemKey F4; it closes the dialog directly instead of
        // going through the remote-control path.
        e.Handled = true;
        Close();

        return;
      }

      if (e.Key == Key.Back)
      {
        // Backspace is re-sent as a Left key press so it is handled like Left.
        RemoteControl.RCCommandCallback(
          new KeyEventArgs(e.KeyboardDevice,
            e.InputSource,
            e.Timestamp,
            Key.Left));
      }
      else
      {
        RemoteControl.RCCommandCallback(e);
      }
      
      e.Handled = true;
    }

    public static void AskPassword(ChannelID channelID, object tag, ParentControlBC.AfterShowAskPasswordDialog proc)
    {
      var dlg = new ParentControlPasswordDialog();
      // Cancel, Escape and a wrong password all give a result other than true and show the same
      // error message; the callback and the channel switch are then skipped.
      if (dlg.ShowDialog() != true)
      {
        MessageBox.Show(Loc.GetString("PasswordNotCorrect"), Loc.GetString("MessageBoxCaption_Error"), MessageBoxType.Error);
        return;
      }

      if(proc != null) 
        proc();

      if(tag != null) 
      {
        // The tag must be a CSetChannelParams; it is applied after the callback.
        UIApi._m.ActionList_SetChannel((UIApi.CSetChannelParams) tag);
      }
    }
  }
}
