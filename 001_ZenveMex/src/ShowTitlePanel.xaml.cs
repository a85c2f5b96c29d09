/*
 * Shows a show title and switches between viewing and editing it in response to Return, mouse
 * clicks and remote-control commands. A dependency property holds the edit state and
 * ToggleEditMode flips it. The remote-control handler is registered with RemoteControl while the
 * panel is loaded, and the title TextBox is given focus through the dispatcher once it loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZenveMex.Misc;
using static ProgDvbNet.COSDManager;

namespace ZenveMex
{
  /// <summary>
  /// Interaction logic for ShowTitlePanel.xaml
  /// </summary>
  public partial class ShowTitlePanel : UserControl
  {
    public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
      "IsInEditMode", typeof(bool), typeof(ShowTitlePanel), new PropertyMetadata(false));

    /// <summary>
    /// Defaults to an empty string rather than null.
    /// </summary>
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
      "Title", typeof(string), typeof(ShowTitlePanel), new UIPropertyMetadata(string.Empty));

    public bool IsInEditMode { get { return (bool)GetValue(IsInEditModeProperty); } set { SetValue(IsInEditModeProperty, value); } }
    public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

    public ShowTitlePanel()
    {
      InitializeComponent();
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      Focus();
      e.Handled = true;
    }

    /// <summary>
    /// Empty override that does not call the base, so no base lost-focus handling runs here.
    /// </summary>
    protected override void OnLostFocus(RoutedEventArgs e)
    {
    }

    protected void ToggleEditMode()
    {
      IsInEditMode = !IsInEditMode;
    }

    /// <summary>
    /// Handled in the preview phase so Return is seen before a focused child such as the title
    /// TextBox gets it. Return always toggles and is consumed, and on leaving edit mode focus
    /// returns to the panel itself. Down moves to the next element only outside edit mode and
    /// counts as handled only if the move succeeded.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        ToggleEditMode();
        if (!IsInEditMode)
          this.Focus();
        e.Handled = true;
      }
      else
      if (e.Key == Key.Down)
      {
        if (!IsInEditMode)
          e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }
      base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// BLUE always toggles and returns true; LEFT/RIGHT move focus only outside edit mode and
    /// return MoveFocus's result; everything else returns false, which the wrapper stores in
    /// e.Handled.
    /// </summary>
    protected virtual bool OnRCCommand(EKeys command)
    {
      if (command == EKeys.BLUE)
      {
        ToggleEditMode();
        return true;
      }
      else
        if (command == EKeys.LEFT)
        {
          if (!IsInEditMode)
          {
            return MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
          }
        }
        else
          if (command == EKeys.RIGHT)
          {
            if (!IsInEditMode)
            {
              return MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
          }

      return false;
    }
    

    private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      e.Handled = OnRCCommand(e.Key);
    }

    private void mainControl_Loaded(object sender, RoutedEventArgs e)
    {
      RemoteControl.AddRCCommandHandler(this, OnRCCommand);
    }

    private void mainControl_Unloaded(object sender, RoutedEventArgs e)
    {
      RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
    }

    /// <summary>
    /// The focus call is queued with BeginInvoke so it runs after the current Loaded processing
    /// finishes rather than inside it.
    /// </summary>
    private void editTitle_Loaded(object sender, RoutedEventArgs e)
    {
      var edit = (sender as TextBox);
      if (edit == null)
        return;
      Action action = () =>
        {
          edit.Focus();
        };

      this.Dispatcher.BeginInvoke(action);
    }
  }
}
