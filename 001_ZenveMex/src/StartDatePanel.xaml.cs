/*
 * A focusable panel showing a captioned start date that switches between viewing and editing
 * through Return, mouse clicks and remote-control commands. The edit state is a dependency
 * property flipped by ToggleEditMode. Remote commands come through a handler registered with
 * RemoteControl on Loaded and removed on Unloaded, and the date editor takes focus as soon as it
 * loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenveMex.Misc;
using static ProgDvbNet.COSDManager;
using ProgDvbNet;

namespace ZenveMex
{
  /// <summary>
  /// Interaction logic for StartDatePanel.xaml
  /// </summary>
  public partial class StartDatePanel : UserControl
  {
    /// <summary>
    /// Defaults to DateTime.MinValue. The change callback is registered but its body is empty, so
    /// changes trigger no extra work.
    /// </summary>
    public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register(
      "StartDate", typeof(DateTime), typeof(StartDatePanel), new UIPropertyMetadata(DateTime.MinValue, StartDatePropertyChangedCallback));

    public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
      "IsInEditMode", typeof(bool), typeof(StartDatePanel), new PropertyMetadata(false));

    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
      "Caption", typeof(string), typeof(StartDatePanel), new UIPropertyMetadata(string.Empty));

    public DateTime StartDate { get { return (DateTime)GetValue(StartDateProperty); } set { SetValue(StartDateProperty, value); } }

    private static void StartDatePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public bool IsInEditMode { get { return (bool)GetValue(IsInEditModeProperty); } set { SetValue(IsInEditModeProperty, value); } }
    public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }

    public StartDatePanel()
    {
      InitializeComponent();
      // Setting Focusable to true lets the click handler's Focus() and keyboard MoveFocus land on
      // the panel itself.
      this.Focusable = true;
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      Focus();
      e.Handled = true;
    }

    protected override void OnLostFocus(RoutedEventArgs e)
    {
    }

    protected virtual void ToggleEditMode()
    {
      IsInEditMode = !IsInEditMode;
    }

    /// <summary>
    /// Preview phase so Return reaches the panel before a focused child editor does. Return toggles
    /// in both directions and is always consumed, but unlike ShowTitlePanel it does not refocus the
    /// panel. Down moves to the next element only outside edit mode.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        ToggleEditMode();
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
    /// BLUE always toggles and counts as consumed; LEFT/RIGHT move focus only outside edit mode and
    /// return MoveFocus's result; any other command returns false so it stays unhandled.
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
    /// Focuses the date label right away on load, with no dispatcher deferral; a sender of any
    /// other type is ignored.
    /// </summary>
    private void editDate_Loaded(object sender, RoutedEventArgs e)
    {
      var edit = (sender as EditableDateLabel);
      if (edit == null)
        return;

      edit.Focus();
    }
  }
}
