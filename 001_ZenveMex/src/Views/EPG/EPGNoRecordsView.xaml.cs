using System.Windows;
using System.Windows.Controls;

namespace ZenveMex.Views.EPG
{
  /// <summary>
  /// Interaction logic for EpgNoRecordsView.xaml
  /// </summary>
  public partial class EPGNoRecordsView : UserControl
  {
    /// <summary>
    /// Shown in place of the guide list when there are no programme records.
    /// </summary>
    public EPGNoRecordsView()
    {
      InitializeComponent();
    }
  }
}
