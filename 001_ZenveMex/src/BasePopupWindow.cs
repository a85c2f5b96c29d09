using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using ProgDvbNet;
using System.Linq;
using ProgDvbNet.Actions;
using ProgDvbCommon;
using ZenveMex.Misc;
using ZenveMex.Views.Popups;

namespace ZenveMex
{
    #region BasePopupWindow
    /// <summary>
    /// Base for popup windows shown over the video area; each instance gets a sequential ID and is
    /// owned by the application's main window.
    /// </summary>
    public class BasePopupWindow : Window
    {
        /// <summary>
        /// Shared counter for popup IDs; it starts at 1, so the first popup gets ID 1 and each
        /// later construction gets the next number.
        /// </summary>
        private static int m_statGenID = 1;

        public static readonly DependencyProperty DefaultWidthProperty = DependencyProperty.Register("DefaultWidth", typeof(double), typeof(BasePopupWindow), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty DefaultHeightProperty = DependencyProperty.Register("DefaultHeight", typeof(double), typeof(BasePopupWindow), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(BasePopupWindow), new UIPropertyMetadata(1.0, new PropertyChangedCallback(ScalePropertyChanged)));

        private readonly int _interfaceWndId;
        protected bool m_bShowedOK;

        public DateTime m_ShowedTime;
        public CAction m_FromAction;

        public BasePopupWindow()
        {
            _interfaceWndId = m_statGenID++;
            this.Owner = Application.Current.MainWindow;
            IsVisibleChanged += (s, e) => m_bShowedOK |= (bool)e.NewValue;
        }

        public virtual int GetPopupWindowID()
        {
            return _interfaceWndId;
        }

        public bool IsPopupShowed()
        {
            return m_bShowedOK;
        }

        public virtual bool IsAutoHideMode()
        {
            return true;
        }

        public virtual bool IsRadioMode()
        {
            return true;
        }

        public virtual bool IsDialogWnd()
        {
            return false;
        }

        /// <summary>
        /// Stores a time one second after the current moment, so whatever measures from
        /// m_ShowedTime sees the popup as shown a second later than it really was.
        /// </summary>
        public void UpdateStartedTime()
        {
            var baseTime = DateTime.Now;
            baseTime = baseTime.AddSeconds(1);
            m_ShowedTime = baseTime;
        }

        public virtual void UpdateInformation()
        {
        }

        /// <summary>
        /// Any remote-control key restarts the shown time before the key is passed on.
        /// </summary>
        public virtual bool SendRcKey(COSDManager.EKeys key)
        {
            UpdateStartedTime();
            return RemoteControl.TryHandleCommandByElement(key);
        }

        // Задает масштаб окна и размещение относительно экрана и аттрибутов (горизонтальное и вертикальное выравниивание)
        public virtual void DragWindow(double scale)
        {
            // Without a video control there are no bounds to place the popup against, so position
            // and size stay as they were.
            if (PopupWindowManager.manager.CurrentVideoControl == null)
                return;

            UILog.Log("///////////////// DragWindow");

            var bottomLeft = ScaleAndLocationManager.Instance.GetAbsoluteBottomLeft();
            var topRight = ScaleAndLocationManager.Instance.GetAbsoluteTopRight();
            var size = ScaleAndLocationManager.Instance.GetVideoWindowSize();

            UILog.Log(string.Format("absolute ({0},{1}) size ={2}", bottomLeft, topRight, size));

            var src = PresentationSource.FromVisual(Application.Current.MainWindow);
            // TransformToDevice maps WPF units to device pixels, so its inverse turns pixel
            // coordinates into WPF units; at 150% DPI M11 is 1.5 and scaleX is about 0.667.
            var transformToDevice = src.CompositionTarget.TransformToDevice;
            double scaleX = 1 / transformToDevice.M11;
            double scaleY = 1 / transformToDevice.M22;
            UILog.Log(string.Format("scaleX={0} scalezY={1}", scaleX, scaleY));

            // m_Scale is a percentage: 120 gives userScale 1.2.
            var userScale = (double)CMyOptions._m.UI.m_Scale / 100.0;// масштаб пользователя

            // The smaller axis factor is used so that unequal X and Y DPI never enlarges the popup
            // on either axis.
            var koef = Math.Min(scaleX, scaleY);

            // Example: DPI factor 0.5 and user setting 150% give Scale 0.75.
            Scale = koef * userScale; // DPI-ScaleRatio + UserConfig Scale

            UILog.Log(string.Format("scaleX={0} scalezY={1} Scale={2}", scaleX, scaleY, Scale));

            double bottomMargin = this.Margin.Bottom; // отступ снизу
            UILog.Log(string.Format("bottomMargin={0}", bottomMargin));

            var leftMapped = this.Margin.Left;//размер отступа слева - будет прибавлен к координате X


            var itemHeightMapped = DefaultHeight * Scale; //сколько займет по высоте
            var itemWidthMapped = DefaultWidth * Scale; //сколько займет по ширине


            var itemX = Scale * bottomLeft.X; //координата X

            var hAlign = this.HorizontalAlignment;
            switch (hAlign)
            {
                case HorizontalAlignment.Center:
                    // используем координаты границ видео (которые масштабируются при каждом вызове Popup)
                    Left = Math.Max(0, itemX + (size.Width * userScale - itemWidthMapped) / 2);
                    break;
                case HorizontalAlignment.Right: // правило: от правой границы видео отнимаем ширину Popup и отнимаем размер отступа справа
                    // The right video edge is scaled like the popup and then divided back by
                    // userScale, so only the DPI part of Scale affects the edge position.
                    Left = (Scale * topRight.X) / userScale - itemWidthMapped - this.Margin.Right;
                    break;
                case HorizontalAlignment.Stretch:
                    // Only user scales above 100% shrink the width by the DPI factor, so the popup
                    // is never widened beyond its mapped size.
                    itemWidthMapped = userScale > 1 ? itemWidthMapped * koef : itemWidthMapped;
                    /*
                     Если масштаб от пользователя увеличивает ширину окна Popup, то эту ширину надо уменьшить 
                     на коэффициент трансформации Scale - чтобы сделать независимость от DPI.
                     Бывает, что при умножении ширины экрана (а она умножается на масштаб Scale) на user-Scale 
                     ширина может получиться или больше видео или меньше. Поэтому происходит масштабирование 
                     окна только в сторону его уменьшения, чтобы не растягивать картинку.
                     В случае FullHD-видео с DPI-ScaleRatio level 2 происходит следующее: ширина экрана =3840x2160, 
                     а ширина видео равна 1280, из-за более чем двукратного уменьшения есть вероятность, что ширина 
                     окна при масштабировании все равно выйдет шире видео окна. Поэтому для этого случая коэффициент трансформации 
                     надо уменьшать.  
                     */
                    if (itemWidthMapped < size.Width)
                    {
                        Left = (size.Width - itemWidthMapped) / 2;
                    }
                    else
                    {
                        Left = itemX;
                    }
                    break;
                default: // пользователь задал только масштаб, но не задал выравнивание. Значит левая граница = координата X 
                    Left = itemX + leftMapped;
                    break;
            }

            var vAlign = this.VerticalAlignment;
            switch (vAlign)
            {
                case VerticalAlignment.Stretch: // the default, no vertical alignment set: placed like Top
                case VerticalAlignment.Top:
                    // Vertical placement uses only the DPI factor koef, not the user scale.
                    Top = topRight.Y * koef + this.Margin.Top;
                    break;
                case VerticalAlignment.Bottom:
                    var itemY = bottomLeft.Y * koef; // координата Y левого нижнего угла
                    Top = itemY - itemHeightMapped - bottomMargin;
                    break;
                case VerticalAlignment.Center:
                    Top = topRight.Y * koef + (size.Height * userScale - itemHeightMapped) / 2;
                    break;
                default:
                    // Only a value outside the VerticalAlignment enum reaches here, and it throws.
                    throw new InvalidOperationException();
            }

            // Width and height are set after placement, so the position is computed from the
            // mapped size and not from the window's current size.
            Width = itemWidthMapped;
            Height = itemHeightMapped;

            UILog.Log(string.Format("Left={0} Top={1} Width={2} Height={3}", Left, Top, itemWidthMapped, itemHeightMapped));
            UILog.Log("");
        }

        /// <summary>
        /// Задает масштаб окна и размещение относительно аттрибутов (горизонтальное и вертикальное выравниивание)
        /// </summary>
        public virtual void DragWindow()
        {
            // The argument is not used by the overload; it recomputes Scale itself.
            DragWindow(Scale);
        }

        public double DefaultWidth
        {
            get { return (double)GetValue(DefaultWidthProperty); }
            set { SetValue(DefaultWidthProperty, value); }
        }

        public double DefaultHeight
        {
            get { return (double)GetValue(DefaultHeightProperty); }
            set { SetValue(DefaultHeightProperty, value); }
        }

        protected virtual void OnScaleChanged()
        {
        }

        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Lets subclasses react to each Scale change, including the one made inside DragWindow.
        /// </summary>
        private static void ScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wnd = (BasePopupWindow)d;
            wnd.OnScaleChanged();
        }
    }
    #endregion BasePopupWindow
}
