/*
 * Turns keyboard and remote-control input into application commands and focus moves.
 * RCCommandCallback is the entry for each WPF key event: it handles Alt+F4 itself, lets RCTextBox
 * keep ordinary typing, converts the WPF key plus the held modifiers into a WinForms Keys value
 * and passes it to CActionList._m.SendKey. TryHandleCommandByElement gives an EKeys command first
 * to the modal hook OnModalRcEvent, then raises the bubbling RCCommand event on the focused
 * element. WindowModeSwitcher keeps the window mode and announces changes, and
 * StdRcCommandHandlers holds reusable Enter and arrow handlers for controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static ProgDvbNet.COSDManager;
using ProgDvbNet.Actions;
using WForms = System.Windows.Forms;
using ProgDvbNet;
using ZenveMex.UserControls;
using ZenveMex.ModalDialogs;

namespace ZenveMex.Misc
{
    /// <summary>
    /// RC Command event handler
    /// </summary>
    public delegate void RoutedRCCommandEventHandler(object sender, RCCommandRoutedEventArgs e);

    /// <summary>
    /// RC Command event argument
    /// </summary>
    public class RCCommandRoutedEventArgs : RoutedEventArgs
    {
        /// <summary> Constructor </summary>
        public RCCommandRoutedEventArgs(RoutedEvent routedevent, EKeys k)
            : base(routedevent)
        {
            // The command is fixed at construction; the private setter keeps handlers from
            // changing it while the event bubbles.
            Key = k;
        }

        /// <summary>
        /// The remote-control command this event carries, as the EKeys value given to
        /// TryHandleCommandByElement.
        /// </summary>
        public EKeys Key { get; private set; }
    }


    public class RemoteControl : DependencyObject
    {
        /// <summary>
        /// Bubble routing means the event raised on the focused element travels up through its
        /// ancestors. Any of them can handle it by setting Handled, which TryHandleCommandByElement
        /// then reports as its result.
        /// </summary>
        public static readonly RoutedEvent RCCommandEvent = EventManager.RegisterRoutedEvent(
                    "RCCommand", RoutingStrategy.Bubble, typeof(RoutedRCCommandEventHandler), typeof(RemoteControl));

        /// <summary> bubble event when <see cref="RoutedRCCommandEventHandler"/></summary>
        public static void AddRCCommandHandler(DependencyObject dependencyObject, RoutedRCCommandEventHandler handler)
        {
            // Objects that are not UIElements cannot hold routed handlers, so they are ignored
            // without an error.
            UIElement uie = dependencyObject as UIElement;
            if (uie == null) return;
            uie.AddHandler(RCCommandEvent, handler);
        }
        /// <summary> Stop bubble event when <see cref="RoutedRCCommandEventHandler"/></summary>
        public static void RemoveRCCommandHandler(DependencyObject dependencyObject, RoutedRCCommandEventHandler handler)
        {
            // As in AddRCCommandHandler, a non-UIElement is ignored.
            UIElement uie = dependencyObject as UIElement;
            if (uie == null) return;
            uie.RemoveHandler(RCCommandEvent, handler);
        }
  
  
        /// <summary>
        /// One shared slot, written by SaveFocusedElement and cleared by RestoreFocusedElement. A
        /// second save before a restore overwrites the first saved element.
        /// </summary>
        private static IInputElement _oldFocusedElement = null;



        public static bool TryHandleCommandByElement(EKeys cmd)
        {
            // Offers one command to the modal hook first and then to the focused element's
            // RCCommand handlers. Returns true when either one handled it.
            ProgDvbCommon.UILog.Log("TryHandleCommandByElement: " + cmd.ToString());

            // While a modal hook is set, it sees each command first. A true result stops the
            // command there, so focused elements never receive it; a false result lets it fall
            // through to normal routing.
            if (OnModalRcEvent != null)
            {
                if (OnModalRcEvent(cmd))
                    return true;
            }

            // Get the object that has the keyboard focus 
            IInputElement ie = GetFocusedElement();
            // With neither keyboard focus nor a main-window logical focus, there is nowhere to
            // raise the event, so the command counts as unhandled.
            if (ie == null)
            {
                ProgDvbCommon.UILog.Log("NO FOCUSED ELEMENT!");
                return false;
            }
            ProgDvbCommon.UILog.Log("Focused Element before hanldle command " + ie);

            RCCommandRoutedEventArgs args = new RCCommandRoutedEventArgs(RCCommandEvent, cmd);

            // Raising on the focused element lets the bubble route reach every ancestor that
            // registered through AddRCCommandHandler.
            ie.RaiseEvent(args);

            if (Application.Current == null || Application.Current.MainWindow == null)
                return args.Handled;

            // GetFocusedElement again because now the application may have updated focus in case of mouse events
            ie = GetFocusedElement();
            return args.Handled;
        }

        /// <summary>
        /// A single delegate slot: assigning it replaces any earlier hook, and null turns modal
        /// handling off. While it is set, RCCommandCallback also skips the F1 hints dialog.
        /// </summary>
        public static Func<EKeys, bool> OnModalRcEvent = null;

        /// <summary>
        /// Maps WPF Key values to WinForms Keys. It stays empty until the first ConvertKeysToWF
        /// call fills it through InitKeyTable.
        /// </summary>
        static Dictionary<Key, WForms.Keys> g_KeysTable
 = new Dictionary<Key, WForms.Keys>();

        /// <summary>
        /// Called only when the table is empty. Dictionary.Add throws on a duplicate key, so a
        /// second call on a filled table would fail.
        /// </summary>
        static void InitKeyTable()
        {
            g_KeysTable.Add(Key.Cancel, WForms.Keys.Cancel);

            g_KeysTable.Add(Key.Back, WForms.Keys.Back);
            g_KeysTable.Add(Key.Tab, WForms.Keys.Tab);

            g_KeysTable.Add(Key.LineFeed, WForms.Keys.LineFeed);

            g_KeysTable.Add(Key.Clear, WForms.Keys.Clear);
            g_KeysTable.Add(Key.Return, WForms.Keys.Return);


            g_KeysTable.Add(Key.Pause, WForms.Keys.Pause);
            g_KeysTable.Add(Key.Capital, WForms.Keys.Capital);
            g_KeysTable.Add(Key.KanaMode, WForms.Keys.KanaMode);
            g_KeysTable.Add(Key.JunjaMode, WForms.Keys.JunjaMode);
            g_KeysTable.Add(Key.FinalMode, WForms.Keys.FinalMode);
            g_KeysTable.Add(Key.HanjaMode, WForms.Keys.HanjaMode);

            g_KeysTable.Add(Key.Escape, WForms.Keys.Escape);

            g_KeysTable.Add(Key.Space, WForms.Keys.Space);
            g_KeysTable.Add(Key.Prior, WForms.Keys.Prior);
            g_KeysTable.Add(Key.Next, WForms.Keys.Next);
            g_KeysTable.Add(Key.End, WForms.Keys.End);
            g_KeysTable.Add(Key.Home, WForms.Keys.Home);
            g_KeysTable.Add(Key.Left, WForms.Keys.Left);
            g_KeysTable.Add(Key.Up, WForms.Keys.Up);
            g_KeysTable.Add(Key.Right, WForms.Keys.Right);
            g_KeysTable.Add(Key.Down, WForms.Keys.Down);
            g_KeysTable.Add(Key.Select, WForms.Keys.Select);
            g_KeysTable.Add(Key.Print, WForms.Keys.Print);
            g_KeysTable.Add(Key.Execute, WForms.Keys.Execute);
            g_KeysTable.Add(Key.Snapshot, WForms.Keys.Snapshot);
            g_KeysTable.Add(Key.Insert, WForms.Keys.Insert);
            g_KeysTable.Add(Key.Delete, WForms.Keys.Delete);
            g_KeysTable.Add(Key.Help, WForms.Keys.Help);

            g_KeysTable.Add(Key.D0, WForms.Keys.D0);
            g_KeysTable.Add(Key.D1, WForms.Keys.D1);
            g_KeysTable.Add(Key.D2, WForms.Keys.D2);
            g_KeysTable.Add(Key.D3, WForms.Keys.D3);
            g_KeysTable.Add(Key.D4, WForms.Keys.D4);
            g_KeysTable.Add(Key.D5, WForms.Keys.D5);
            g_KeysTable.Add(Key.D6, WForms.Keys.D6);
            g_KeysTable.Add(Key.D7, WForms.Keys.D7);
            g_KeysTable.Add(Key.D8, WForms.Keys.D8);
            g_KeysTable.Add(Key.D9, WForms.Keys.D9);

            g_KeysTable.Add(Key.A, WForms.Keys.A);
            g_KeysTable.Add(Key.B, WForms.Keys.B);
            g_KeysTable.Add(Key.C, WForms.Keys.C);
            g_KeysTable.Add(Key.D, WForms.Keys.D);
            g_KeysTable.Add(Key.E, WForms.Keys.E);
            g_KeysTable.Add(Key.F, WForms.Keys.F);
            g_KeysTable.Add(Key.G, WForms.Keys.G);
            g_KeysTable.Add(Key.H, WForms.Keys.H);
            g_KeysTable.Add(Key.I, WForms.Keys.I);
            g_KeysTable.Add(Key.J, WForms.Keys.J);
            g_KeysTable.Add(Key.K, WForms.Keys.K);
            g_KeysTable.Add(Key.L, WForms.Keys.L);
            g_KeysTable.Add(Key.M, WForms.Keys.M);
            g_KeysTable.Add(Key.N, WForms.Keys.N);
            g_KeysTable.Add(Key.O, WForms.Keys.O);
            g_KeysTable.Add(Key.P, WForms.Keys.P);
            g_KeysTable.Add(Key.Q, WForms.Keys.Q);
            g_KeysTable.Add(Key.R, WForms.Keys.R);
            g_KeysTable.Add(Key.S, WForms.Keys.S);
            g_KeysTable.Add(Key.T, WForms.Keys.T);
            g_KeysTable.Add(Key.U, WForms.Keys.U);
            g_KeysTable.Add(Key.V, WForms.Keys.V);
            g_KeysTable.Add(Key.W, WForms.Keys.W);
            g_KeysTable.Add(Key.X, WForms.Keys.X);
            g_KeysTable.Add(Key.Y, WForms.Keys.Y);
            g_KeysTable.Add(Key.Z, WForms.Keys.Z);

            g_KeysTable.Add(Key.LWin, WForms.Keys.LWin);
            g_KeysTable.Add(Key.RWin, WForms.Keys.RWin);
            g_KeysTable.Add(Key.Apps, WForms.Keys.Apps);

            g_KeysTable.Add(Key.Sleep, WForms.Keys.Sleep);

            g_KeysTable.Add(Key.NumPad0, WForms.Keys.NumPad0);
            g_KeysTable.Add(Key.NumPad1, WForms.Keys.NumPad1);
            g_KeysTable.Add(Key.NumPad2, WForms.Keys.NumPad2);
            g_KeysTable.Add(Key.NumPad3, WForms.Keys.NumPad3);
            g_KeysTable.Add(Key.NumPad4, WForms.Keys.NumPad4);
            g_KeysTable.Add(Key.NumPad5, WForms.Keys.NumPad5);
            g_KeysTable.Add(Key.NumPad6, WForms.Keys.NumPad6);
            g_KeysTable.Add(Key.NumPad7, WForms.Keys.NumPad7);
            g_KeysTable.Add(Key.NumPad8, WForms.Keys.NumPad8);
            g_KeysTable.Add(Key.NumPad9, WForms.Keys.NumPad9);
            g_KeysTable.Add(Key.Multiply, WForms.Keys.Multiply);
            g_KeysTable.Add(Key.Add, WForms.Keys.Add);
            g_KeysTable.Add(Key.Separator, WForms.Keys.Separator);
            g_KeysTable.Add(Key.Subtract, WForms.Keys.Subtract);
            g_KeysTable.Add(Key.Decimal, WForms.Keys.Decimal);
            g_KeysTable.Add(Key.Divide, WForms.Keys.Divide);

            g_KeysTable.Add(Key.F1, WForms.Keys.F1);
            g_KeysTable.Add(Key.F2, WForms.Keys.F2);
            g_KeysTable.Add(Key.F3, WForms.Keys.F3);
            g_KeysTable.Add(Key.F4, WForms.Keys.F4);
            g_KeysTable.Add(Key.F5, WForms.Keys.F5);
            g_KeysTable.Add(Key.F6, WForms.Keys.F6);
            g_KeysTable.Add(Key.F7, WForms.Keys.F7);
            g_KeysTable.Add(Key.F8, WForms.Keys.F8);
            g_KeysTable.Add(Key.F9, WForms.Keys.F9);
            g_KeysTable.Add(Key.F10, WForms.Keys.F10);
            g_KeysTable.Add(Key.F11, WForms.Keys.F11);
            g_KeysTable.Add(Key.F12, WForms.Keys.F12);
            g_KeysTable.Add(Key.F13, WForms.Keys.F13);
            g_KeysTable.Add(Key.F14, WForms.Keys.F14);
            g_KeysTable.Add(Key.F15, WForms.Keys.F15);
            g_KeysTable.Add(Key.F16, WForms.Keys.F16);
            g_KeysTable.Add(Key.F17, WForms.Keys.F17);
            g_KeysTable.Add(Key.F18, WForms.Keys.F18);
            g_KeysTable.Add(Key.F19, WForms.Keys.F19);
            g_KeysTable.Add(Key.F20, WForms.Keys.F20);
            g_KeysTable.Add(Key.F21, WForms.Keys.F21);
            g_KeysTable.Add(Key.F22, WForms.Keys.F22);
            g_KeysTable.Add(Key.F23, WForms.Keys.F23);
            g_KeysTable.Add(Key.F24, WForms.Keys.F24);

            g_KeysTable.Add(Key.NumLock, WForms.Keys.NumLock);
            g_KeysTable.Add(Key.Scroll, WForms.Keys.Scroll);

            g_KeysTable.Add(Key.BrowserBack, WForms.Keys.BrowserBack);
            g_KeysTable.Add(Key.BrowserForward, WForms.Keys.BrowserForward);
            g_KeysTable.Add(Key.BrowserRefresh, WForms.Keys.BrowserRefresh);
            g_KeysTable.Add(Key.BrowserStop, WForms.Keys.BrowserStop);
            g_KeysTable.Add(Key.BrowserSearch, WForms.Keys.BrowserSearch);
            g_KeysTable.Add(Key.BrowserFavorites, WForms.Keys.BrowserFavorites);
            g_KeysTable.Add(Key.BrowserHome, WForms.Keys.BrowserHome);
            g_KeysTable.Add(Key.VolumeMute, WForms.Keys.VolumeMute);
            g_KeysTable.Add(Key.VolumeDown, WForms.Keys.VolumeDown);
            g_KeysTable.Add(Key.VolumeUp, WForms.Keys.VolumeUp);
            g_KeysTable.Add(Key.MediaNextTrack, WForms.Keys.MediaNextTrack);
            g_KeysTable.Add(Key.MediaPreviousTrack, WForms.Keys.MediaPreviousTrack);
            g_KeysTable.Add(Key.MediaStop, WForms.Keys.MediaStop);
            g_KeysTable.Add(Key.MediaPlayPause, WForms.Keys.MediaPlayPause);
            g_KeysTable.Add(Key.LaunchMail, WForms.Keys.LaunchMail);
            g_KeysTable.Add(Key.SelectMedia, WForms.Keys.SelectMedia);
            g_KeysTable.Add(Key.LaunchApplication1, WForms.Keys.LaunchApplication1);
            g_KeysTable.Add(Key.LaunchApplication2, WForms.Keys.LaunchApplication2);

            // Several WPF OEM keys have different WinForms names, so these entries pair them
            // explicitly, for example Oem1 with OemSemicolon and Oem102 with OemBackslash.
            g_KeysTable.Add(Key.Oem1, WForms.Keys.OemSemicolon);
            g_KeysTable.Add(Key.OemPlus, WForms.Keys.Oemplus);
            g_KeysTable.Add(Key.OemComma, WForms.Keys.Oemcomma);
            g_KeysTable.Add(Key.OemMinus, WForms.Keys.OemMinus);
            g_KeysTable.Add(Key.OemPeriod, WForms.Keys.OemPeriod);
            g_KeysTable.Add(Key.Oem2, WForms.Keys.OemQuestion);
            g_KeysTable.Add(Key.Oem3, WForms.Keys.Oemtilde);
            g_KeysTable.Add(Key.Oem4, WForms.Keys.OemOpenBrackets);
            g_KeysTable.Add(Key.Oem5, WForms.Keys.OemPipe);
            g_KeysTable.Add(Key.Oem6, WForms.Keys.OemCloseBrackets);
            g_KeysTable.Add(Key.Oem7, WForms.Keys.OemQuotes);
            g_KeysTable.Add(Key.Oem8, WForms.Keys.Oem8);
            g_KeysTable.Add(Key.Oem102, WForms.Keys.OemBackslash);

            // Key.System is what WPF reports while Alt is held; as a table entry it stands for Alt
            // itself.
            g_KeysTable.Add(Key.System, WForms.Keys.Alt);

            g_KeysTable.Add(Key.Attn, WForms.Keys.Attn);
            g_KeysTable.Add(Key.EraseEof, WForms.Keys.EraseEof);
            g_KeysTable.Add(Key.Play, WForms.Keys.Play);
            g_KeysTable.Add(Key.Zoom, WForms.Keys.Zoom);
            g_KeysTable.Add(Key.NoName, WForms.Keys.NoName);
            g_KeysTable.Add(Key.Pa1, WForms.Keys.Pa1);
            g_KeysTable.Add(Key.OemClear, WForms.Keys.OemClear);
        }

        /// <summary>
        /// Returns the WinForms key with Shift, Control and Alt flags added, or Keys.None when the
        /// key has no table entry.
        /// </summary>
        static WForms.Keys ConvertKeysToWF(Key key, Key sysKey)
        {
            // Fills the table on first use, so callers need no separate setup step.
            if (g_KeysTable.Count == 0) InitKeyTable();

            // When Alt is held, WPF sets Key to System and puts the real key in SystemKey.
            // Example: Alt+Left arrives as (System, Left), becomes Left, and returns Keys.Left |
            // Keys.Alt.
            bool alt = key == Key.System;
            if (alt) key = sysKey;

            if (g_KeysTable.ContainsKey(key))
            {
                WForms.Keys ret = g_KeysTable[key];
                // Modifier state is read from the live keyboard, not from the event, and either
                // Shift or either Ctrl key sets the same flag. Example: A pressed with Left Shift
                // held gives Keys.A | Keys.Shift.
                if(Keyboard.IsKeyDown(Key.LeftShift))
                    ret |= WForms.Keys.Shift;
                if(Keyboard.IsKeyDown(Key.RightShift))
                    ret |= WForms.Keys.Shift;
                if (Keyboard.IsKeyDown(Key.LeftCtrl))
                    ret |= WForms.Keys.Control;
                if (Keyboard.IsKeyDown(Key.RightCtrl))
                    ret |= WForms.Keys.Control;
                if (alt)
                    ret |= WForms.Keys.Alt;
                return ret;
            }
            // An unmapped key returns None with no modifier flags, even if modifiers are held.
            return WForms.Keys.None;
        }

        /// <summary> RC keyboard callback - all keyboard event will call this method </summary>
        public static bool RCCommandCallback(KeyEventArgs e)
        {
            // Alt combinations are logged as "Alt" followed by the system key, for example
            // "AltF4".
            ProgDvbCommon.UILog.Log(string.Format("RCCommandCallback {0}", (e.Key == Key.System ? "Alt"+e.SystemKey.ToString() : e.Key.ToString())));

            // Alt+F4 runs the "Exit" command line, marks the event handled and skips conversion
            // and SendKey.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                CActionList._m.ExecCmdLine("Exit");
                e.Handled = true;
                return true;
            }
            
            // F1 shows the controls hint dialog only when no modal hook is active. There is no
            // return here, so F1 is still converted and sent to SendKey afterwards.
            if (e.Key == Key.F1 && OnModalRcEvent == null)
            {
                ControlsHintDialog.ShowControlsHintDialog();
            }

            FrameworkElement ie = GetFocusedElement() as FrameworkElement;
            if (ie != null)
            {
                Key key = e.Key;
                // Inside an RCTextBox only arrows, Escape, Return and the top-row digits D0–D9
                // pass on; D0 through D9 are consecutive in the Key enum, so the range test covers
                // them. Other keys, numpad digits included, return false and stay with the text
                // box.
                if (ie is RCTextBox &&
                    key != Key.Up &&
                    key != Key.Down &&
                    key != Key.Right &&
                    key != Key.Left &&
                    key != Key.Escape &&
                    key != Key.Return)
                {
                    if (key < Key.D0 || key > Key.D9)
                    {
                        ProgDvbCommon.UILog.Log("   Skip key because TextBox");
                        return false;
                    }
                }
            }

            try
            {
                // The element name is used only in the log line below.
                string sName = ie == null ? "" : ie.Name;
                
                bool pressRemoteButton = false;

                // Key and SystemKey are passed together so ConvertKeysToWF can recover the real
                // key behind an Alt combination.
                WForms.Keys key = ConvertKeysToWF(e.Key, e.SystemKey);

                // SendKey reports through its out argument whether the key triggered a remote
                // button action; that value becomes this method's result.
                CActionList._m.SendKey(key, out pressRemoteButton);

                ProgDvbCommon.UILog.Log(string.Format("   converted to {0} and handled={1} ({2})", key.ToString(), pressRemoteButton?"1":"0", sName));

                return pressRemoteButton;
            }
            catch (Exception ex)
            {
                // Any exception from conversion or SendKey is logged, and the key counts as
                // unhandled.
                ProgDvbCommon.UILog.Log("RCCommandCallback - Error: " + ex.Message);
            }

            return false;
        }
    
        /// <summary>
        /// Keyboard focus is preferred. The main window's logical focus is the fallback; with no
        /// application or main window, the result is null.
        /// </summary>
        public static IInputElement GetFocusedElement()
        {
            return Keyboard.FocusedElement ?? (Application.Current == null || Application.Current.MainWindow == null ? null : FocusManager.GetFocusedElement(Application.Current.MainWindow));
        }

        /// <summary>
        /// Save currently focused element
        /// </summary>
        internal static void SaveFocusedElement()
        {
            // Stores the current focus so RestoreFocusedElement can return to it later, for
            // example after another element has taken focus.
            _oldFocusedElement = GetFocusedElement();
        }

        /// <summary>
        /// Restore saved focused element
        /// </summary>
        internal static void RestoreFocusedElement()
        {
            // Without a saved element, restore does nothing. Clearing the slot after Focus makes a
            // second restore a no-op.
            if (_oldFocusedElement == null)
                return;
            _oldFocusedElement.Focus();
            _oldFocusedElement = null;
        }
    }


    /// <summary>
    /// Holds the global window mode, starting at Fullscreen, and raises WindowModeChanged with a
    /// null sender whenever the mode really changes.
    /// </summary>
    public static class WindowModeSwitcher
    {
        public static event EventHandler WindowModeChanged;
        private static EMainFormMode _windowMode = EMainFormMode.Fullscreen;
        public static bool IsWindowModeChanging { get; private set; }

        /// <summary>
        /// Toggles only between Normal and Fullscreen; any other mode stays unchanged.
        /// </summary>
        public static void Switch()
        {
            if (_windowMode == EMainFormMode.Normal)
                SwitchTo(EMainFormMode.Fullscreen);
            else if (_windowMode == EMainFormMode.Fullscreen)
                SwitchTo(EMainFormMode.Normal);
        }

        public static void SwitchTo(EMainFormMode windowmode)
        {
            // The flag is true while the setter runs, and therefore while WindowModeChanged
            // handlers run, since they are called synchronously from the setter. The finally block
            // clears it even if a handler throws.
            IsWindowModeChanging = true;
            try
            {
                WindowMode = windowmode;
            }
            finally
            {
                IsWindowModeChanging = false;
            }
        }

        internal static void OnWindowModeChanged()
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list.
            var handler = WindowModeChanged;
            if (handler != null) handler(null, EventArgs.Empty);
        }

        public static EMainFormMode WindowMode
        {
            get
            {
                return _windowMode;
            }
            set
            {
                // Assigning the current mode raises no event. Assigning WindowMode directly rather
                // than through SwitchTo still raises the event, but with IsWindowModeChanging
                // false.
                if (_windowMode == value) return;
                _windowMode = value;
                OnWindowModeChanged();
            }
        }
    }


    public static class StdRcCommandHandlers
    {

        #region Arrows //////////////////////////////////////////////////////////////

        /// <summary>
        /// Handles only ENTER, and only for ButtonBase senders. It raises Click first; if no Click
        /// handler marks the event handled, it runs the bound Command with a null parameter when
        /// CanExecute allows. It returns false when there is no such command.
        /// </summary>
        public static bool ButtonHandleOkRCCommand(object sender, EKeys command)
        {
            if (command != EKeys.ENTER) return false;

            ButtonBase bb = sender as ButtonBase;
            if (bb == null) return false;

            RoutedEventArgs args = new RoutedEventArgs(ButtonBase.ClickEvent, sender);
            bb.RaiseEvent(args);
            if (args.Handled) return true;

            ICommand cmd = bb.Command;
            if (cmd == null || !cmd.CanExecute(null)) return false;

            cmd.Execute(null);
            return true;

        }

        /// <summary>
        /// ENTER flips a ToggleButton between checked and unchecked, while an indeterminate (null)
        /// state stays null. IsChecked is set directly and no Click is raised, and the method
        /// returns true whenever the sender is a ToggleButton.
        /// </summary>
        public static bool ToggleButtonHandleOkRCCommand(object sender, EKeys key)
        {
            if(key != EKeys.ENTER) return false;

            ToggleButton tbtn = sender as ToggleButton;
            if (tbtn == null) return false;

            tbtn.IsChecked = tbtn.IsChecked == null ? null : (bool?)!tbtn.IsChecked;
            return true;
        }

        /// <summary> Arrows handler </summary>
        public static bool HandleArrows(object sender, EKeys key)
        {
            // Maps the four arrow commands to WPF focus directions; any other command returns
            // false without touching focus.
            FocusNavigationDirection direction;
            switch (key)
            {
                case EKeys.LEFT: direction = FocusNavigationDirection.Left; break;
                case EKeys.RIGHT: direction = FocusNavigationDirection.Right; break;
                case EKeys.UP: direction = FocusNavigationDirection.Up; break;
                case EKeys.DOWN: direction = FocusNavigationDirection.Down; break;
                default: return false;
            }

            TraversalRequest req = new TraversalRequest(direction);
            // The sender must be a UIElement, or the cast throws. MoveFocus returns false when no
            // element in that direction can take focus, so the command is left unhandled.
            return ((UIElement)sender).MoveFocus(req);
        }


        #endregion Arrows /////////////////////////////////////////////////////////
    
    
    }
}
