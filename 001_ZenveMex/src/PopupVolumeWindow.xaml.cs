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
  /// Interaktionslogik für PopupVolumeWindow.xaml
  /// </summary>
  public partial class PopupVolumeWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PopupVolumeWindow" /> class.
    /// </summary>
    public PopupVolumeWindow()
    {
      this.InitializeComponent();

      // Work needing the loaded visual tree is deferred to the Loaded event.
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
    /// Handles the Loaded event of the PopupVolumeWindow control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Detaching first keeps UpdateInformation to a single call per window instance.
      this.Loaded -= this.OnLoaded;
      this.UpdateInformation();
    }

    /// <summary>
    /// The engine's volume runs from 0 to MaxVolume; one bar stands for one volume step.
    /// </summary>
    private const int MaxVolume = 100;

    /// <summary>
    /// Shows the engine's volume as bars; muted, no bar is lit.
    /// </summary>
    public override void UpdateInformation()
    {
      int volume;
      bool mute;
      AV.GetVolume(out volume, out mute);
      int step = Math.Max(1, CMyOptions._m.UI.m_VolumeStep);
      this.Items = Enumerable.Range(0, MaxVolume / step).Select(i => new VolumeItem { IsActive = !mute && i < volume / step }).ToList();
      this.Bars.ItemsSource = this.Items;
    }

    /// <summary>
    /// Left and right change the engine's volume by one step; other keys go the common way.
    /// </summary>
    public override bool SendRcKey(COSDManager.EKeys key)
    {
      if (key != COSDManager.EKeys.Left && key != COSDManager.EKeys.Right)
        return base.SendRcKey(key);
      int volume;
      bool mute;
      AV.GetVolume(out volume, out mute);
      int step = key == COSDManager.EKeys.Right ? CMyOptions._m.UI.m_VolumeStep : -CMyOptions._m.UI.m_VolumeStep;
      AV.SetVolume2(Math.Max(0, Math.Min(MaxVolume, volume + step)), mute);
      this.UpdateInformation();
      return true;
    }

    /// <summary>
    /// Applies the current scale to the layout.
    /// </summary>
    protected override void OnScaleChanged()
    {
      // Scale is applied to LayoutRoot so the whole layout, including its size, grows and shrinks
      // with the window.
      this.LayoutRoot.LayoutTransform = new ScaleTransform(this.Scale, this.Scale);
    }
  }

  /// <summary>
  /// Klasse für die Darstellung der Balkenanzeige
  /// </summary>
  internal class VolumeItem : ZenveMex.Common.BaseViewModel
  {
    /// <summary>
    /// Merker IsActive
    /// </summary>
    private bool _isActive;
    /// <summary>
    /// Gets or sets a value indicating whether this instance is active.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is active; otherwise, <c>false</c>.
    /// </value>
    public bool IsActive
    {
      get
      {
        return _isActive;
      }

      set
      {
        // Assigning the same value raises no PropertyChanged, so bound bars are not refreshed
        // needlessly.
        if (_isActive == value)
        {
          return;
        }

        this._isActive = value;
        // The name must match the property exactly, or bindings to IsActive will not update.
        this.OnPropertyChanged("IsActive");
      }
    }
  }
}

#pragma warning restore 1591
