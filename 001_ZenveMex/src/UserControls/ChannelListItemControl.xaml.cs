using System.Windows.Controls;

namespace ZenveMex.UserControls
{
  /// <summary>
  /// Interaction logic for ChannelListItemControl.xaml
  /// </summary>
  public partial class ChannelListItemControl
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelListItemControl"/> class.
    /// </summary>
    public ChannelListItemControl()
    {
      // All layout lives in XAML; no behaviour is added here.
      InitializeComponent();
    }
    #endregion // Constructor
  }
}
