using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZenveMex.ViewModels;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
  /// <summary>
  /// Interaction logic for ChannelCaptionControl.xaml
  /// </summary>
  public partial class ChannelCaptionControl
  {
    #region Fields

    /// <summary>
    /// Taken from DataContext; null when DataContext is not a ChannelInfoViewModel.
    /// </summary>
    private ChannelInfoViewModel _viewModel;

    /// <summary>
    /// Update interval
    /// </summary>
    private readonly DispatcherTimer timer;

    #endregion // Fields
    
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelCaptionControl"/> class.
    /// </summary>
    public ChannelCaptionControl()
    {
      InitializeComponent();
      // Ticks once per second while loaded; each tick refreshes only the changing data, not the
      // full information.
      timer = new DispatcherTimer();
      timer.Interval = TimeSpan.FromSeconds(1);
      timer.Tick += timer_Tick;
    }
    #endregion // Constructor

    #region UserControl handlers
    /// <summary>
    /// Handles the Loaded event of the UserControl control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Information and data are filled at once, so nothing waits for the first tick.
      UpdateInformation();
      UpdateData();
      timer.Start();
    }

    /// <summary>
    /// Handles the Unloaded event of the UserControl control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      // The timer stops before Done, so no tick reaches the view model after it is finished.
      timer.Stop();
      if (_viewModel != null)
        _viewModel.Done();
    }
    #endregion // UserControl handlers

    #region timer handlers
    /// <summary>
    /// Handles the Tick event of the timer control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void timer_Tick(object sender, EventArgs e)
    {
      UpdateData();
    }
    #endregion // timer handlers

    #region Public Methods
    /// <summary>
    /// Updates the channel information.
    /// </summary>
    public void UpdateInformation()
    {
      if(_viewModel != null)
      _viewModel.UpdateInformation();
    }
    #endregion // Public Methods

    #region Private Methods
    /// <summary>
    /// Updates the data.
    /// </summary>
    private void UpdateData()
    {
      if (_viewModel != null)
        _viewModel.UpdateData();
    }

    /// <summary>
    /// Handles the DataContextChanged event of the UserControl control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue == null)
      {
        _viewModel = null;
        return;
      }
      // Any other DataContext type yields null, and Init is skipped.
      _viewModel = e.NewValue as ChannelInfoViewModel;
      if (_viewModel != null)
        _viewModel.Init(null);
    }
    #endregion // Private Methods
  }
}
