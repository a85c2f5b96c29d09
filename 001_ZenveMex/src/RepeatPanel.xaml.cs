/*
 * Lets the user edit which weekdays a repeat applies to, plus an until date, by mouse, keyboard or
 * remote-control commands. A dependency property switches the panel in and out of edit mode.
 * Entering edit mode with Return copies the seven day flags into private fields, and Cancel (click
 * or BLUE on the Cancel button) copies them back. OK simply leaves edit mode. Remote commands
 * reach the panel through a handler registered with RemoteControl on Loaded and removed on
 * Unloaded, and the OK, Cancel and until-date controls have their own handlers that make arrow
 * navigation wrap within their StackPanel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZenveMex.Misc;

using ProgDvbNet;
using static ProgDvbNet.COSDManager;

namespace ZenveMex
{
  /// <summary>
  /// A panel that allows editing a repeat definition in DR's reservations list
  /// </summary>
  public partial class RepeatPanel : UserControl
  {
    /// <summary>
    /// Defaults to false. Return, BLUE, OK and Cancel flip it, and while it is true the panel stops
    /// using the arrow keys to move focus, leaving them to the child controls.
    /// </summary>
    public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
      "IsInEditMode", typeof(bool), typeof(RepeatPanel), new PropertyMetadata(false));

    /// <summary>
    /// The seven day flags all default to false; they are the values saved by StoreValues and put
    /// back by RestoreValues.
    /// </summary>
    public static readonly DependencyProperty OnSundaysProperty = DependencyProperty.Register("OnSundays",
    typeof(bool), typeof(RepeatPanel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty OnMondaysProperty = DependencyProperty.Register("OnMondays",
      typeof(bool), typeof(RepeatPanel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty OnTuesdaysProperty = DependencyProperty.Register("OnTuesdays",
      typeof(bool), typeof(RepeatPanel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty OnWednesdaysProperty = DependencyProperty.Register("OnWednesdays",
      typeof(bool), typeof(RepeatPanel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty OnThursdaysProperty = DependencyProperty.Register("OnThursdays",
      typeof(bool), typeof(RepeatPanel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty OnFridaysProperty = DependencyProperty.Register("OnFridays",
      typeof(bool), typeof(RepeatPanel), new UIPropertyMetadata(false));

    public static readonly DependencyProperty OnSaturdaysProperty = DependencyProperty.Register("OnSaturdays",
      typeof(bool), typeof(RepeatPanel), new UIPropertyMetadata(false));

    /// <summary>
    /// Defaults to DateTime.MinValue and is not among the values copied by StoreValues or
    /// RestoreValues.
    /// </summary>
    public static readonly DependencyProperty UntilDateProperty = DependencyProperty.Register("UntilDate",
      typeof(DateTime), typeof(RepeatPanel), new UIPropertyMetadata(DateTime.MinValue));

    public bool IsInEditMode { get { return (bool)GetValue(IsInEditModeProperty); } set { SetValue(IsInEditModeProperty, value); } }

    public bool OnSundays { get { return (bool)GetValue(OnSundaysProperty); } set { SetValue(OnSundaysProperty, value); } }
    public bool OnMondays { get { return (bool)GetValue(OnMondaysProperty); } set { SetValue(OnMondaysProperty, value); } }
    public bool OnTuesdays { get { return (bool)GetValue(OnTuesdaysProperty); } set { SetValue(OnTuesdaysProperty, value); } }
    public bool OnWednesdays { get { return (bool)GetValue(OnWednesdaysProperty); } set { SetValue(OnWednesdaysProperty, value); } }
    public bool OnThursdays { get { return (bool)GetValue(OnThursdaysProperty); } set { SetValue(OnThursdaysProperty, value); } }
    public bool OnFridays { get { return (bool)GetValue(OnFridaysProperty); } set { SetValue(OnFridaysProperty, value); } }
    public bool OnSaturdays { get { return (bool)GetValue(OnSaturdaysProperty); } set { SetValue(OnSaturdaysProperty, value); } }

    public DateTime UntilDate { get { return (DateTime)GetValue(UntilDateProperty); } set { SetValue(UntilDateProperty, value); } }

    public RepeatPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Empty override that does not call the base, so no base lost-focus handling runs for this
    /// panel.
    /// </summary>
    protected override void OnLostFocus(RoutedEventArgs e)
    {
    }

    protected virtual void ToggleEditMode()
    {
      IsInEditMode = !IsInEditMode;
    }

    /// <summary>
    /// Takes keyboard focus on click and marks the event handled so the click does not bubble on to
    /// containing elements.
    /// </summary>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      Focus();
      e.Handled = true;
    }
    /// <summary>
    /// Return is acted on only outside edit mode, and Up/Down move focus to the previous/next
    /// element only outside edit mode. In edit mode these keys stay unhandled here so child editors
    /// get them, and the base handler runs in every case.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        if (!IsInEditMode)
        {
          ToggleEditMode();
          // The check follows the toggle, so the day flags are saved only when this Return
          // actually entered edit mode.
          if (IsInEditMode)
            StoreValues();
          e.Handled = true;
        }
      }
      else
      if (e.Key == Key.Up)
      {
        if (!IsInEditMode)
        {
          this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
          e.Handled = true;
        }
      }
      else
      if (e.Key == Key.Down)
      {
        if (!IsInEditMode)
        {
          this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
          e.Handled = true;
        }
      }
      base.OnKeyDown(e);
    }

    /// <summary>
    /// Returns whether the command was consumed, and the private wrapper stores that in e.Handled.
    /// BLUE always toggles and counts as consumed; LEFT/RIGHT count only outside edit mode and only
    /// if MoveFocus succeeds; any other command returns false.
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

    //when a key command is received while focus is on both OK and cancel buttons
    private void btnOK_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      // BLUE on OK leaves edit mode and keeps the day flags as they are now.
      if (e.Key == EKeys.BLUE)
      {
        this.ToggleEditMode();
        e.Handled = true;
        return;
      }
      else
      if (e.Key == EKeys.LEFT)
      {
        // The sender must be a Button placed directly in a StackPanel. LEFT wraps focus to that
        // panel's last child: with children [OK, Cancel], LEFT on OK lands on Cancel.
        var panel = ((sender as Button).Parent as StackPanel);
        panel.Children[panel.Children.Count - 1].Focus();
        e.Handled = true;
        return;
      }

      // Any other key goes to the shared arrow handling, which consumes only LEFT/RIGHT focus
      // moves that succeed.
      e.Handled = OKCancel_HandleArrows(sender, e.Key);
    }

    /// <summary>
    /// Moves focus from the sender: LEFT goes to the previous element, RIGHT to the next. It
    /// returns MoveFocus's result, or false for any other command so that command stays unhandled.
    /// </summary>
    private bool OKCancel_HandleArrows(object sender, EKeys command)
    {
      FrameworkElement fe = (sender as FrameworkElement);

      if (command == EKeys.LEFT)
        return fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
      else
      if (command == EKeys.RIGHT)
        return fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

      return false;
    }

    private void btnCancel_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      // BLUE on Cancel first copies the saved day flags back, then leaves edit mode.
      if (e.Key == EKeys.BLUE)
      {
        RestoreValues();
        this.ToggleEditMode();
        e.Handled = true;
        return;
      }

      e.Handled = OKCancel_HandleArrows(sender, e.Key);
    }

    /// <summary>
    /// Adapts the routed remote-control event to the virtual bool overload so subclasses can
    /// override the command handling.
    /// </summary>
    private void OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      e.Handled = OnRCCommand(e.Key);
    }

    private void mainControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Paired with the removal in mainControl_Unloaded, so the handler is attached only between
      // Loaded and Unloaded.
      RemoteControl.AddRCCommandHandler(this, OnRCCommand);
    }

    private void mainControl_Unloaded(object sender, RoutedEventArgs e)
    {
      RemoteControl.RemoveRCCommandHandler(this, OnRCCommand);
    }

    /// <summary>
    /// Mouse OK: leaves edit mode without restoring anything.
    /// </summary>
    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      this.ToggleEditMode();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      this.RestoreValues();
      this.ToggleEditMode();
    }

    /// <summary>
    /// Copies the seven saved fields back into the day dependency properties; UntilDate is left as
    /// it is.
    /// </summary>
    private void RestoreValues()
    {
      OnMondays = _OnMondays;
      OnSaturdays = _OnSaturdays;
      OnSundays = _OnSundays;
      OnThursdays = _OnThursdays;
      OnFridays = _OnFridays;
      OnWednesdays = _OnWednesdays;
      OnTuesdays = _OnTuesdays;
    }

    private void StoreValues()
    {
      _OnMondays = OnMondays;
      _OnSaturdays = OnSaturdays;
      _OnSundays = OnSundays;
      _OnThursdays = OnThursdays;
      _OnFridays = OnFridays;
      _OnWednesdays = OnWednesdays;
      _OnTuesdays = OnTuesdays;
    }

    /// <summary>
    /// Saved day flags: StoreValues writes them and RestoreValues reads them. Each stays false
    /// until StoreValues first runs.
    /// </summary>
    private bool _OnMondays;
    private bool _OnSaturdays;
    private bool _OnSundays;
    private bool _OnThursdays;
    private bool _OnFridays;
    private bool _OnWednesdays;
    private bool _OnTuesdays;

    /// <summary>
    /// Gives the Sunday check label keyboard focus once it loads; a sender that is not a
    /// CheckableLabel is ignored.
    /// </summary>
    private void everySunday_Loaded(object sender, RoutedEventArgs e)
    {
      var lbl = sender as CheckableLabel;
      if (lbl == null)
        return;

      lbl.Focus();
    }

    private void UntilDate_OnRcCommand(object sender, RCCommandRoutedEventArgs e)
    {
      // The sender must be a UserControl placed directly in a StackPanel. RIGHT wraps focus to
      // that panel's first child, and other keys stay unhandled.
      if (e.Key == EKeys.RIGHT)
      {
        var panel = (sender as UserControl).Parent as StackPanel;
        panel.Children[0].Focus();
        e.Handled = true;
      }
    }
  }
}
