#pragma warning disable 1591

namespace ZenveMex
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Media;
  using ZenveMex.Common;

  /// <summary>
  /// Interaktionslogik für PopupZoomWindow.xaml
  /// </summary>
  public partial class PopupZoomWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PopupZoomWindow" /> class.
    /// </summary>
    public PopupZoomWindow()
    {
      this.InitializeComponent();

      // Setup waits for Loaded, when the window's content exists.
      this.Loaded += this.OnLoaded;
    }

    /// <summary>
    /// Gets or sets the items.
    /// </summary>
    /// <value>
    /// The items.
    /// </value>
    internal IEnumerable<VolumeItem> Items { get; set; }

    /// <summary>
    /// Handles the Loaded event of the PopupZoomWindow control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Removing the handler ensures UpdateInformation runs only on the first load.
      this.Loaded -= this.OnLoaded;
      this.UpdateInformation();
    }

    /// <summary>
    /// Applies the current scale to the layout.
    /// </summary>
    protected override void OnScaleChanged()
    {
      // LayoutTransform makes the window re-measure at the new scale instead of only drawing
      // larger.
      this.LayoutRoot.LayoutTransform = new ScaleTransform(this.Scale, this.Scale);
    }
  }
}

#pragma warning restore 1591
