using System.Windows.Controls;
using EKeys = ProgDvbNet.COSDManager.EKeys;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// A text box fed from the remote control: a digit key types its digit.
    /// </summary>
    public class RCTextBox : TextBox
    {
        public void OnRCCommand(EKeys key)
        {
            int digit = key - EKeys.Digit0;
            if (digit < 0 || digit > 9)
                return;
            Text += digit.ToString();
            CaretIndex = Text.Length;
        }
    }
}
