#pragma warning disable 1591

namespace ZenveMex
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Media;
  using ZenveMex.Common;
  using ProgDvbEngine;
  using ProgDvbNet;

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
    /// The zoom of the current video window runs from 0 to MaxZoom; one bar stands for one step.
    /// </summary>
    private const int MaxZoom = 100;

    private static CVideoWindow GetVideoWindow()
    {
      CGraph graph = UIApi._m.ActionList_GetCurrentGraph();
      return graph == null ? null : graph.GetVideoWindow();
    }

    /// <summary>
    /// Shows the zoom of the current video window as bars.
    /// </summary>
    public override void UpdateInformation()
    {
      CVideoWindow w = GetVideoWindow();
      int zoom = w == null ? 0 : w.GetZoom();
      int step = Math.Max(1, CMyOptions._m.UI.m_VolumeStep);
      this.Items = Enumerable.Range(0, MaxZoom / step).Select(i => new VolumeItem { IsActive = i < zoom / step }).ToList();
      this.Bars.ItemsSource = this.Items;
    }

    /// <summary>
    /// Left and right change the zoom of the current video window by one step; other keys go the
    /// common way.
    /// </summary>
    public override bool SendRcKey(COSDManager.EKeys key)
    {
      CVideoWindow w = GetVideoWindow();
      if (w == null || (key != COSDManager.EKeys.Left && key != COSDManager.EKeys.Right))
        return base.SendRcKey(key);
      int step = key == COSDManager.EKeys.Right ? CMyOptions._m.UI.m_VolumeStep : -CMyOptions._m.UI.m_VolumeStep;
      w.SetZoom2(Math.Max(0, Math.Min(MaxZoom, w.GetZoom() + step)));
      this.UpdateInformation();
      return true;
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
