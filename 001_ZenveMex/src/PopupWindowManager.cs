/*
 * Wraps a popup window type so callers can create, show, refresh, auto-hide and close it through
 * one common base class. Each helper owns at most one window: Show creates and displays it on the
 * first call and refreshes it on later calls, and Hide closes it and clears the reference. Most
 * queries return a neutral value while no window exists. Size setters push changes down: a new
 * application window size rescales the popup against a 1920-pixel-wide layout, and a new video
 * size repositions a visible popup. A periodic OnTimer call closes auto-hide popups once their
 * display time runs out.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using ProgDvbCommon;
using ProgDvbNet.Actions;
using ProgDvbNet;
using ZenveMex.UserControls;
using static ProgDvbNet.COSDManager;

namespace ZenveMex
{
    public abstract class PopupWindowHelperBase
    {
        private Size _videoSize;
        private Size _applicationWindowSize;

        public bool IsEnabled { get { return true; } }
        /// <summary>
        /// Setting this always triggers VideoSizeChanged, even when the value is unchanged, and
        /// ApplicationWindowSize below behaves the same way.
        /// </summary>
        public Size VideoSize
        {
            get
            {
                return _videoSize;
            }
            set
            {
                _videoSize = value;
                VideoSizeChanged();
            }
        }
        public Size ApplicationWindowSize
        {
            get
            {
                return _applicationWindowSize;
            }
            set
            {
                _applicationWindowSize = value;
                ApplicationWindowSizeChanged();
            }
        }
        /// <summary>
        /// The base version repositions unconditionally, while the generic helper narrows this to
        /// visible popups; neither setter uses the returned scale.
        /// </summary>
        protected virtual double VideoSizeChanged()
        {
            DragWindow();
            return 1.0;
        }
        protected virtual double ApplicationWindowSizeChanged()
        {
            return 1.0;
        }

        public string GetCaption2()
        {
            var str = this.GetName();
            return (null != str) ? (str) : (this.GetName());
        }

        // to be overrided
        public virtual string GetName() { return "namename"; }
        public virtual bool CreateForm() { return false; }
        public virtual bool CreateForm(VideoPanelControl targetControl) { return false; }
        protected virtual void DestoroyForm() { }
        public virtual bool Show(CAction act) { return false; }
        public abstract void OnTimer(DateTime now, TimeSpan visibleTime);
        /// <summary>
        /// Hiding closes and discards the window rather than only making it invisible;
        /// SetVisibleWithoutDestroy keeps it alive instead.
        /// </summary>
        public virtual void Hide()
        {
            ProgDvbCommon.UILog.Log("Pupup Hide :" + GetName());
            DestoroyForm(); 
        }
        public abstract void UpdateInformation();
        public abstract bool IsVisible();
        public abstract void SetVisibleWithoutDestroy(bool v);
        public abstract CAction GetAction();
        public abstract bool IsRadioMode();
        public abstract bool IsDialogWnd();
        public abstract int GetPopupWindowID();
        public abstract bool SendRcKey(EKeys key);
        public virtual void Focus() { }
        public abstract void DragWindow();
    }

    public class PopupWindowHelper<TWindow>
        : PopupWindowHelperBase where TWindow : BasePopupWindow, new()
    {
        /// <summary>
        /// This is the single popup instance owned by the helper, and null means it was never
        /// created or has already been closed.
        /// </summary>
        protected TWindow window = null;
        protected VideoPanelControl _targetControl = null;
        

        protected override double VideoSizeChanged()
        {
            if (IsVisible())
            {
                ProgDvbCommon.UILog.Log("VideoSizeChanged :" + GetName());
                DragWindow();
            }
            return 1.0;
        }
        protected override double ApplicationWindowSizeChanged()
        {
            if (null == window)
                return 1.0;

            // Scale is relative to a 1920-pixel-wide layout, so a 1280-wide application window
            // gives 1280 / 1920 ≈ 0.667.
            window.Scale = ApplicationWindowSize.Width / 1920.0;
            window.DragWindow(window.Scale);
            return window.Scale;
        }

        public override bool CreateForm()
        {
            window = new TWindow();
            window.Owner = Application.Current.MainWindow;

            // The scale is applied right after creation, so the new popup is sized for the current
            // application window before it is shown.
            ApplicationWindowSizeChanged();
            return true;
        }

        protected override void DestoroyForm()
        {
            if (null != window)
                window.Close();
            window = null;
        }

        public bool Show(CAction act, object dataContext)
        {
            // When popups are disabled, either on this helper or on the manager, any open window
            // is closed and nothing is shown.
            if (false == IsEnabled || false == PopupWindowManager.manager.IsEnabled())
            {
                if (null != window)
                    DestoroyForm();
                return false;
            }

            if (null == window)
            {
                if (false == CreateForm())
                    return false;

                if (null != window)
                {
                    window.m_FromAction = act;
                    window.m_ShowedTime = System.DateTime.Now;
                    // The data context is set before Show and only for a newly created window; an
                    // open window keeps its earlier context unless SetDataContext is called.
                    window.DataContext = dataContext;

                    window.Show();
                }
            }
            else
            {
                // A repeated Show on an open popup refreshes its contents instead of creating
                // another window, and the action and shown time stay as first set.
                window.UpdateInformation();
            }

            // The result depends on the window reporting that it is shown, not only on whether it
            // exists.
            return ((null != window) && (false != window.IsPopupShowed()));
        }

        public override bool Show(CAction act)
        {
            if (false == IsEnabled || false == PopupWindowManager.manager.IsEnabled())
            {
                if (null != window)
                    DestoroyForm();
                return false;
            }

            if (null == window)
            {
                if (false == CreateForm())
                    return false;

                if (null != window)
                {
                    window.m_FromAction = act;
                    window.m_ShowedTime = System.DateTime.Now;

                    // An exception from Show is logged and swallowed, and the return value then
                    // depends on what IsPopupShowed reports.
                    try
                    {
                        ProgDvbCommon.UILog.Log("Pupup show :" + GetName());
                        window.Show();
                    }
                    catch (System.Exception e)
                    {
                        ProgDvbCommon.UILog.Log("Crash in window.Show! " + e.Message);
                    }
                }
            }
            else
            {
                window.UpdateInformation();
            }

            return ((null != window) && (false != window.IsPopupShowed()));
        }

        public void UpdateInformationIfVisible()
        {
            if (IsVisible())
            {
                window.UpdateInformation();
            }
        }

        public override void OnTimer(DateTime now, TimeSpan visibleTime)
        {
            // Only auto-hide windows are closed, once the time since showing exceeds visibleTime:
            // a popup shown at t with 5 seconds allowed is hidden on the first tick after t + 5 s.
            if (IsVisible() && null != window && window.IsAutoHideMode() && (window.m_ShowedTime + visibleTime < now))
            {
                Hide();
            }
            
        }

        public override void UpdateInformation()
        {
            // This expects a window to exist, because unlike the other members it does not check
            // for null.
            window.UpdateInformation();
        }

        public override bool IsVisible()
        {
            return (null != window) && (Visibility.Visible == window.Visibility);
        }

        public override void SetVisibleWithoutDestroy(bool v)
        {
            if (null == window)
                return;

            // Hidden keeps the window and its state, so a later call with true shows it again
            // without recreating it.
            window.Visibility = (false != v) ? Visibility.Visible : Visibility.Hidden;
        }

        public override CAction GetAction()
        {
            if (null != window)
                return window.m_FromAction;
            return null;
        }

        public override bool IsRadioMode()
        {
            return (null != window) && window.IsRadioMode();
        }

        public override bool IsDialogWnd()
        {
            return (null != window) && window.IsDialogWnd();
        }

        public override int GetPopupWindowID()
        {
            if (null != window)
                return window.GetPopupWindowID();
            return -1;
        }

        public override bool SendRcKey( EKeys key )
        {
            if (null == window)
                return false;

            // The window's started time is updated before every key is forwarded to an existing
            // window.
            window.UpdateStartedTime();
            return window.SendRcKey(key);
        }

        public virtual void OnTimer() { }

        public override void DragWindow()
        {
            if (IsVisible() && null != window)
            {
                window.DragWindow();
            }
        }

        public void SetDataContext(object dataContext)
        {
            if (null != window)
                window.DataContext = dataContext;
        }
    }
}
