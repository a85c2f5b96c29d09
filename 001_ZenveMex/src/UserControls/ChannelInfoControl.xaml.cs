using System.Windows;
using System.Windows.Controls;
using ProgDvbNet;

namespace ZenveMex.UserControls
{
  /// <summary>
  /// Interaction logic for ChannelInfoControl.xaml
  /// </summary>
  public partial class ChannelInfoControl
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelInfoControl"/> class.
    /// </summary>
    public ChannelInfoControl()
    {
      InitializeComponent();
      Localize();
    }
    #endregion // Constructor

    #region Localization helpers
    /// <summary>
    /// Localizes this instance of <see cref="ChannelInfoControl"/>
    /// </summary>
    private void Localize()
    {
      // Localized once at construction; the text is not refreshed afterwards.
      textNext.Text = Loc.GetWpfString("ProgrammInfo.Next");
    }
    #endregion // Localization helpers

    #region Event Handlers
    /// <summary>
    /// Handles the TextBlock size changed.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
    private void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // SizeChanged serves as the signal that the time text changed. Empty text hides the progress
      // bar and its divider.
      var mode = txtCurrentEpgEventTime.Text != "" ? Visibility.Visible : Visibility.Collapsed;
      progressbarCurrentEpg.Visibility = mode;
      txtCurrentEpgEventLeftTimeDiv.Visibility = mode;
    }

    /// <summary>
    /// Handles the next TextBlock size changed.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
    private void TextBlock_NextSizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Either the next or the after-next time is enough to show both dividers and the "Next"
      // header. All three are hidden together only when both are empty.
      var mode = txtNextAfterNextTime.Text != "" || txtNextTime.Text != "" ? Visibility.Visible : Visibility.Collapsed;

      txtNextAfterNextTimeDiv.Visibility = mode;
      txtNextTimeDiv.Visibility = mode;
      textNext.Visibility = mode;
    }
    #endregion // Event Handlers
  }
}
