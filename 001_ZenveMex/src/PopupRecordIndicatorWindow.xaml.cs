#pragma warning disable 1591

namespace ZenveMex
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Media;
  using ZenveMex.Common;
  using ZenveMex.ViewModels;

  /// <summary>
  /// Anzeigefenster für das Popup-Fenster
  /// </summary>
  public partial class PopupRecordIndicatorWindow : BasePopupWindow
  {
    /// <summary>
    /// The <see cref="ProgrammName" />.
    /// </summary>
    public static readonly DependencyProperty ProgrammNameProperty =
      DependencyProperty.Register("ProgrammName", typeof(string), typeof(PopupRecordIndicatorWindow), new UIPropertyMetadata(string.Empty));

    /// <summary>
    /// The <see cref="IsSnapshot" />.
    /// </summary>
    public static readonly DependencyProperty IsSnapshotProperty =
      DependencyProperty.Register("IsSnapshot", typeof (bool), typeof(PopupRecordIndicatorWindow), new UIPropertyMetadata(false, IsSnapshtChanged));

    /// <summary>
    /// Initializes a new instance of the <see cref="PopupRecordIndicatorWindow" /> class.
    /// </summary>
    public PopupRecordIndicatorWindow()
    {
      // InitializeComponent must run before the bindings so that RecordCirle exists when a bound
      // IsSnapshot value fires the change callback.
      this.InitializeComponent();
      // Both bindings use a relative path, so they resolve against whatever DataContext the window
      // inherits or is given; until then they keep the defaults, an empty name and false.
      this.SetBinding(ProgrammNameProperty, new Binding("ProgrammName") { Mode = BindingMode.OneWay });
      this.SetBinding(IsSnapshotProperty, new Binding("IsSnapshot") { Mode = BindingMode.OneWay });
      this.Loaded += this.PopupRecordIndicatorWindow_Loaded;
      // Owning the popup by the main window keeps it above that window.
      this.Owner = Application.Current.MainWindow;
    }

    /// <summary>
    /// Gets or sets the name of the progamm.
    /// </summary>
    /// <value>
    /// The name of the progamm.
    /// </value>
    public string ProgrammName
    {
      get { return (string)this.GetValue(ProgrammNameProperty); }
      set { this.SetValue(ProgrammNameProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is snapshot.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is snapshot; otherwise, <c>false</c>.
    /// </value>
    public bool IsSnapshot
    {
      get { return (bool)this.GetValue(IsSnapshotProperty); }
      set { this.SetValue(IsSnapshotProperty, value); }
    }

    /// <summary>
    /// Handles the Loaded event of the PopupRecordIndicatorWindow control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
    private void PopupRecordIndicatorWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribing makes the setup run only on the first Loaded, even if the window is loaded
      // again.
      this.Loaded -= this.PopupRecordIndicatorWindow_Loaded;

      // The cast requires the DataContext to be a RecordInidicatorViewModel; any other type throws
      // here, and a null DataContext throws on the next line.
      var viewModel = (RecordInidicatorViewModel)this.DataContext;
      // The dot is set from the view model directly as well, so it is right on first show even if
      // the bound value never changed from its default and the callback never ran.
      Visibility v = viewModel.IsSnapshot ? Visibility.Collapsed : Visibility.Visible;
      this.RecordCirle.Visibility = v;

      this.UpdateInformation();
    }

    /// <summary>
    /// Applies the current scale to the layout.
    /// </summary>
    protected override void OnScaleChanged()
    {
      // Scaling via LayoutTransform rather than RenderTransform makes the popup re-measure, so its
      // size follows the scale.
      this.LayoutRoot.LayoutTransform = new ScaleTransform(this.Scale, this.Scale);
    }

    /// <summary>
    /// Determines whether the popup is shown in radio mode.
    /// </summary>
    /// <returns>Always <c>false</c>.</returns>
    public override bool IsRadioMode()
    {
      return false;
    }

    #region IsSnapshotProperty

    /// <summary>
    /// Ises the snapsht changed.
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
    private static void IsSnapshtChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Only this window type registers the property, so d is always a PopupRecordIndicatorWindow.
      var wnd = (PopupRecordIndicatorWindow)d;
      // A snapshot hides the red dot; a recording shows it.
      if ((bool)e.NewValue)
      {
        wnd.RecordCirle.Visibility = Visibility.Collapsed;
      }
      else
      {
        wnd.RecordCirle.Visibility = Visibility.Visible;
      }
    }

    #endregion
  }
}

#pragma warning restore 1591
