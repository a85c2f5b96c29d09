/*
 * A thumbnail control that shows one VideoPanelControl, which is also its DataContext. Whenever
 * its own render size changes, it resizes the panel and the surrounding border to a 4:3 shape. The
 * view model sets IsSelected and IsCurrent, and setting IsSelected to true through the property
 * also makes the panel's graph the current one if that graph is valid and not current already.
 */
using ProgDvbEngine;
using System.Windows;
using System.Windows.Controls;
using ZenveMex.Common;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
	/// <summary>
	/// Interaction logic for MultiVideoItemControl.xaml
	/// </summary>
	public partial class MultiVideoItemControl : UserControl
	{
        #region Static constants/ fields
        // Размер рамки вокруг миниатюрного окна
        // http://www.fact-index.com/i/im/image_aspect_ratio.html
        // 4:3 - обычный телевизор (стандартное разрешение)
        // 16:9 - широкоформатный и HDTV
        // 16:10 - ноутбуки (WXGA, WSVGA, WVGA, HD720p, WSXGA, WUXGA, UXGA, WQXGA) 
        // 21:9 - ноутбуки
        // 19:6 - Panavision Pana-Vue
        private const double AspectRatio = 0.75; // 4:3
        private const double SmallWindowHeight = 100.0;
        private const double BorderWidth = 2.0;    // Ширина если выделен
        /// <summary>
        /// Smallest border height: 100 plus 2 on each side, which is 104.
        /// </summary>
        private const double TotalHeight = SmallWindowHeight + BorderWidth*2;
        #endregion
        #region Fields
        private MultiVideoControlViewModel _owner;
        #endregion
        #region Static Dependency Properties
        public static readonly DependencyProperty IsCurrentProperty =
            DependencyProperty.Register("IsCurrent", typeof(bool), typeof(MultiVideoItemControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(MultiVideoItemControl), new UIPropertyMetadata(false));
        #endregion

        #region Constructors
        public MultiVideoItemControl()
		{
			this.InitializeComponent();
		}
        public MultiVideoItemControl(MultiVideoControlViewModel aOwner, VideoPanelControl aPanel)
        {
            this.InitializeComponent();
            Panel = aPanel;
            _owner = aOwner;
            DataContext = aPanel;
        }
        #endregion

        #region Overrided Methods

        /// <summary>
        /// Expects Panel to be set, as the two-argument constructor does. Example with a 300 by 250
        /// size: the fitted box is 296 by 222, the border becomes 201 high and 266 wide, and the
        /// panel becomes 197 high and about 262.7 wide. Border and panel heights never go below 104
        /// and 100.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            Size newsize = CalculatePanelSize(sizeInfo.NewSize.Width, sizeInfo.NewSize.Height, 4, 20, AspectRatio);
            border.Height = (newsize.Height - 21 >= TotalHeight) ? (newsize.Height - 21) : (TotalHeight);
            // IsCurrent: 2 - Width of border inside
            border.Width = (border.Height / AspectRatio) - 2;
            Panel.Height = (newsize.Height - 25 > SmallWindowHeight) ? (newsize.Height - 25) : SmallWindowHeight;
            Panel.Width = Panel.Height / AspectRatio;
            base.OnRenderSizeChanged(sizeInfo);
        }
        #endregion
        #region Properties
        public VideoPanelControl Panel { get; set; }
        /// <summary>
        /// Takes the margins ax and ay off, then fits the largest box whose height is r times its
        /// width; if the full width would make the box too tall, the height limits it. Example: 200
        /// by 100 with margins 4 and 20 and r 0.75 leaves 196 by 80. Since 196 times 0.75 is 147,
        /// which is over 80, the result is about 106.7 by 80.
        /// </summary>
        internal static Size CalculatePanelSize(double itemWidth, double itemHeight, double ax, double ay, double r)
        {
            double w = itemWidth - ax; // margin
            double h = itemHeight - ay; // margin
            double nw = w * r;

            if (nw > h)
            {
                return new Size(h / r, h);
            }
            else
            {
                return new Size(w, nw);
            }
        }
        public bool IsSelected 
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            // WPF bindings and XAML set the dependency property directly and skip this setter, so
            // only code that assigns IsSelected triggers the graph selection. Setting it to false
            // leaves the graph alone.
            set 
            { 
                SetValue(IsSelectedProperty, value);
                // Если эта панель выделяется, то надо, чтобы проигрывание началось
                if (Panel != null && value)
                {
                    CGraph gid = Panel.GetGraphID();
                    if (!gid.IsInvalid() && !gid.IsCurrent())
                    {
                        gid.Select();
                    }
                }
            }
        }
        public bool IsCurrent
        {
            get { return (bool)GetValue(IsCurrentProperty); }
            set { SetValue(IsCurrentProperty, value); }
        } 
        #endregion
	}
}
