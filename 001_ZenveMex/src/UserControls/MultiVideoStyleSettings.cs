/*
 * Holds the look of the thumbnails: border brushes and widths, padding, and text colours and
 * shadows, with defaults set in the constructor. Setters other than MultiVideoControl store a
 * value only when it differs and then call OnChanged, and the colour and width setters also clear
 * the matching cached pen or brush. Font values are read live from the owning MultiVideoControl,
 * with fallbacks when there is none. PanelAddX and PanelAddY add up the border, shadow, padding
 * and text space around a thumbnail, and the view model adds them to its base 100 by 75 size.
 */
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Border, text and spacing settings for the thumbnails. Cached pens and brushes are built on
    /// first use and dropped whenever the colour or width they come from changes.
    /// </summary>
    public class MultiVideoStyleSettings
    {
        /// <summary>
        /// Instances can only be created from inside the assembly. If the control passed in is
        /// null, the font properties return their fallbacks.
        /// </summary>
        internal MultiVideoStyleSettings(MultiVideoControl multiVideoControl)
        {
            MultiVideoControl = multiVideoControl;

            // Pens and brushes start as null and are built from these colours and widths on first
            // read.
            _borderColor = Brushes.Black;
            _borderPen = null;
            _borderWidth = 1;

            _itemPadding = new Thickness(5, 5, 5, 5);

            _paddingBeetwenTextAndPanel = 10;
            // Stored as height over width, so 4:3 gives 0.75.
            _panelRatio = 3D / 4D; // 4:3

            _selectedBorderColor = Brushes.Blue;
            _selectedBorderPen = null;
            _selectedBorderWidth = 2;

            _selectedTextBrush = null;
            _selectedTextColor = Colors.Blue;
            _selectedTextShadow = false;
            _selectedTextShadowBrush = null;
            _selectedTextShadowColor = Color.FromArgb(255, 64, 64, 64);

            _shadowWidth = 5;

            _textBrush = null;
            _textColor = Colors.Black;
            _textShadow = false;
            _textShadowBrush = null;
            _textShadowColor = Color.FromArgb(255, 32, 32, 32);
        }
        #region methods
        private void OnChanged()
        {
        }
        #endregion
        #region public properties
        /// <summary>
        /// Brushes are compared by reference, so assigning a different brush instance of the same
        /// colour still drops the cached pen.
        /// </summary>
        [DefaultValue(typeof(Brush), "Black")]
        public Brush BorderColor
        {
            get { return _borderColor; }
            set
            {
                if (_borderColor != value)
                {
                    _borderColor = value;
                    _borderPen = null;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Returns one shared Pen instance to every reader until BorderColor or BorderWidth clears
        /// it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal Pen BorderPen
        {
            get
            {
                if (_borderPen == null)
                {
                    _borderPen = new Pen(_borderColor, _borderWidth);
                }
                return _borderPen;
            }
        }
        /// <summary>
        /// Integer width that is passed to the Pen as a double; PanelAddX and PanelAddY use the
        /// larger of this and SelectedBorderWidth.
        /// </summary>
        [DefaultValue(1)]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                if (_borderWidth != value)
                {
                    _borderWidth = value;
                    // The pen is rebuilt on next read with the new width.
                    _borderPen = null;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// The font values come from MultiVideoControl on each read, so they follow its current
        /// font; without a control this one is null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal FontFamily FontFamily
        {
            get { return MultiVideoControl == null ? null : MultiVideoControl.FontFamily; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal double FontSize
        {
            // Falls back to 8 without a control. The value feeds into PanelAddY and so into the
            // thumbnail height.
            get { return MultiVideoControl == null ? 8 : MultiVideoControl.FontSize; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal FontStretch FontStretch
        {
            get { return MultiVideoControl == null ? default(FontStretch) : MultiVideoControl.FontStretch; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal FontStyle FontStyle
        {
            get { return MultiVideoControl == null ? default(FontStyle) : MultiVideoControl.FontStyle; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal FontWeight FontWeight
        {
            get { return MultiVideoControl == null ? default(FontWeight) : MultiVideoControl.FontWeight; }
        }
        /// <summary>
        /// Thickness compares by value, so setting an equal padding does nothing.
        /// </summary>
        [DefaultValue(typeof(Thickness), "5,5,5,5")]
        public Thickness ItemPadding
        {
            get { return _itemPadding; }
            set
            {
                if (_itemPadding != value)
                {
                    _itemPadding = value;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// A plain property: changing it skips OnChanged and changes the source of every font
        /// value.
        /// </summary>
        public MultiVideoControl MultiVideoControl { get; set; }
        [DefaultValue(10)]
        public int PaddingBeetwenTextAndPanel
        {
            get { return _paddingBeetwenTextAndPanel; }
            set
            {
                if (_paddingBeetwenTextAndPanel != value)
                {
                    _paddingBeetwenTextAndPanel = value;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Horizontal space around the thumbnail: twice the larger border width, plus the shadow,
        /// plus left and right padding. With the defaults, the larger of 1 and 2 is 2, so the
        /// result is 4 + 5 + 10 = 19. Using the larger width makes the same space fit either
        /// border.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal double PanelAddX
        {
            get
            {
                double Result = 0;
                if (BorderWidth > SelectedBorderWidth)
                {
                    // * 2 - border width on left and right of item
                    Result += BorderWidth * 2;
                }
                else
                {
                    // * 2 - border width on left and right of item
                    Result += SelectedBorderWidth * 2;
                }
                Result += ShadowWidth;
                Result += ItemPadding.Left + ItemPadding.Right;
                return Result;
            }
        }
        /// <summary>
        /// The vertical counterpart, which also adds the text height and the gap between text and
        /// panel. With the defaults it is 4 + 5 + 10 + FontSize + 10, which comes to 37 with the
        /// fallback font size of 8.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal double PanelAddY
        {
            get
            {
                double Result = 0;
                if (BorderWidth > SelectedBorderWidth)
                {
                    // * 2 - border width on left and right of item
                    Result += BorderWidth * 2;
                }
                else
                {
                    // * 2 - border width on left and right of item
                    Result += SelectedBorderWidth * 2;
                }
                Result += ShadowWidth;
                Result += ItemPadding.Top + ItemPadding.Bottom;
                Result += FontSize;
                Result += PaddingBeetwenTextAndPanel;
                return Result;
            }
        }
        /// <summary>
        /// No cached object depends on the ratio, so the setter only stores the value and calls
        /// OnChanged.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal double PanelRetio
        {
            get { return _panelRatio; }
            set
            {
                if (_panelRatio != value)
                {
                    _panelRatio = value;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Uses the same reference comparison as BorderColor, and a change drops the selected pen.
        /// </summary>
        [DefaultValue(typeof(Color), "Blue")]
        public Brush SelectedBorderColor
        {
            get { return _selectedBorderColor; }
            set
            {
                if (_selectedBorderColor != value)
                {
                    _selectedBorderColor = value;
                    _selectedBorderPen = null;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Shared pen for selected items, built from SelectedBorderColor and SelectedBorderWidth on
        /// the first read after either one changes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Pen SelectedBorderPen
        {
            get
            {
                if (_selectedBorderPen == null)
                {
                    _selectedBorderPen = new Pen(_selectedBorderColor, _selectedBorderWidth);
                }
                return _selectedBorderPen;
            }
        }
        [DefaultValue(2)]
        public int SelectedBorderWidth
        {
            get { return _selectedBorderWidth; }
            set
            {
                if (_selectedBorderWidth != value)
                {
                    _selectedBorderWidth = value;
                    _selectedBorderPen = null;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Solid brush made from SelectedTextColor. Color compares by value, so setting the same
        /// colour keeps the brush.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Brush SelectedTextBrush
        {
            get
            {
                if (_selectedTextBrush == null)
                {
                    _selectedTextBrush = new SolidColorBrush(_selectedTextColor);
                }
                return _selectedTextBrush;
            }
        }
        [DefaultValue(typeof(Color), "Blue")]
        public Color SelectedTextColor
        {
            get { return _selectedTextColor; }
            set
            {
                if (_selectedTextColor != value)
                {
                    _selectedTextColor = value;
                    _selectedTextBrush = null;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Only a flag: the shadow brush comes from SelectedTextShadowColor and is not touched
        /// here.
        /// </summary>
        [DefaultValue(false)]
        public bool SelectedTextShadow
        {
            get { return _selectedTextShadow; }
            set
            {
                if (_selectedTextShadow != value)
                {
                    _selectedTextShadow = value;
                    OnChanged();
                }
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Brush SelectedTextShadowBrush
        {
            get
            {
                if (_selectedTextShadowBrush == null)
                {
                    _selectedTextShadowBrush = new SolidColorBrush(_selectedTextShadowColor);
                }
                return _selectedTextShadowBrush;
            }
        }
        [DefaultValue(typeof(Color), "64,64,64")]
        public Color SelectedTextShadowColor
        {
            get { return _selectedTextShadowColor; }
            set
            {
                if (_selectedTextShadowColor != value)
                {
                    _selectedTextShadowColor = value;
                    _selectedTextShadowBrush = null;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Private and read-only, so it stays at the 5 set in the constructor; it adds to both
        /// PanelAddX and PanelAddY.
        /// </summary>
        int ShadowWidth
        {
            get { return _shadowWidth; }
        }
        /// <summary>
        /// Built from TextColor on first read and shared until TextColor changes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Brush TextBrush
        {
            get
            {
                if (_textBrush == null)
                {
                    _textBrush = new SolidColorBrush(_textColor);
                }
                return _textBrush;
            }
        }
        [DefaultValue(typeof(Color), "Black")]
        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                if (_textColor != value)
                {
                    _textColor = value;
                    _textBrush = null;
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Like SelectedTextShadow, only a flag; TextShadowBrush does not depend on it.
        /// </summary>
        [DefaultValue(false)]
        public bool TextShadow
        {
            get { return _textShadow; }
            set
            {
                if (_textShadow != value)
                {
                    _textShadow = value;
                    OnChanged();
                }
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Brush TextShadowBrush
        {
            get
            {
                if (_textShadowBrush == null)
                {
                    _textShadowBrush = new SolidColorBrush(_textShadowColor);
                }
                return _textShadowBrush;
            }
        }
        [DefaultValue(typeof(Color), "32,32,32")]
        public Color TextShadowColor
        {
            get { return _textShadowColor; }
            set
            {
                if (_textShadowColor != value)
                {
                    _textShadowColor = value;
                    _textShadowBrush = null;
                    OnChanged();
                }
            }
        }
        #endregion
        #region fields
        /// <summary>
        /// The cached objects, _borderPen, _selectedBorderPen and the four text brushes, are null
        /// until first read. Setting any colour or width they are made from through its property
        /// resets that cache.
        /// </summary>
        private Brush _borderColor;
        private Pen _borderPen;
        private int _borderWidth;

        private Thickness _itemPadding;

        private int _paddingBeetwenTextAndPanel;
        private double _panelRatio;

        private Brush _selectedBorderColor;
        private Pen _selectedBorderPen;
        private int _selectedBorderWidth;

        private Brush _selectedTextBrush;
        private Color _selectedTextColor;
        private bool _selectedTextShadow;
        private Brush _selectedTextShadowBrush;
        private Color _selectedTextShadowColor;

        private int _shadowWidth;

        private Brush _textBrush;
        private Color _textColor;
        private bool _textShadow;
        private Brush _textShadowBrush;
        private Color _textShadowColor;
        #endregion
    }
}
