/*
 * Draws one teletext page, given as a string of 40-character rows, as a 25-row grid of character
 * cells. Colour control codes are resolved along each row, and mosaic characters are drawn as 2x3
 * blocks. SetSize derives the cell size from the render size, so the grid fills the control.
 * Rendering also fills a plain character copy of the page, which GetNumberByClick reads to turn a
 * click into a three-digit page number and which SavePageAsText writes to a file. Setting PageData
 * invalidates the visual, so each new page is redrawn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Tools;
using System.Windows.Threading;


namespace ZenveMex.UserControls
{
    public static class DrawingContextHelper
    {
        /// <summary>
        /// Draws a rectangle snapped to pixel guidelines. When the pen is null, nothing is drawn at
        /// all, not even the fill.
        /// </summary>
        public static void DrawRectangleEx(this DrawingContext dc, Brush brush, Pen pen, Rect rect)
        {
            if (pen == null)
            {
                return;
            }

            // Guidelines are offset by half the stroke width. With a 1-pixel pen the edges sit 0.5
            // pixel past the rectangle's edges, so the stroke lands on whole device pixels instead
            // of blurring across two.
            var halfPenWidth = pen.Thickness / 2;

            var lineGroup = new GuidelineSet();

            lineGroup.GuidelinesX.Add(rect.Left + halfPenWidth);
            lineGroup.GuidelinesX.Add(rect.Right + halfPenWidth);
            lineGroup.GuidelinesY.Add(rect.Top + halfPenWidth);
            lineGroup.GuidelinesY.Add(rect.Bottom + halfPenWidth);

            dc.PushGuidelineSet(lineGroup);
            dc.DrawRectangle(brush, pen, rect);
            dc.Pop();
        }

    }


    /// <summary>
    /// A control, for handling teletext display, of one teletext page
    /// </summary>
    public partial class TeletextRenderControl
    {
        /// <summary>
        /// Indexed by the low three bits of a foreground code: 0x10 gives black and 0x17 gives
        /// white.
        /// </summary>
        private static readonly SolidColorBrush[] Colors = new SolidColorBrush[]
	    {
	        Brushes.Black,
	        Brushes.Red,
	        Brushes.Green,
	        Brushes.Yellow,
	        Brushes.Blue,
	        Brushes.Magenta,
	        Brushes.Cyan,
	        Brushes.White
	    };


        public static readonly DependencyProperty TrySubPageProperty =
            DependencyProperty.Register(
                "TrySubPage",
                typeof(bool),
                typeof(TeletextRenderControl),
                new UIPropertyMetadata()
                );



        public static readonly DependencyProperty CurrentPageNumberProperty =
            DependencyProperty.Register(
                "CurrentPageNumber",
                typeof(int),
                typeof(TeletextRenderControl),
                new UIPropertyMetadata()
                );



        public static readonly DependencyProperty CurrentSubPageNumberProperty =
            DependencyProperty.Register(
                "CurrentSubPageNumber",
                typeof(int),
                typeof(TeletextRenderControl),
                new UIPropertyMetadata()
                );



        public static readonly DependencyProperty PageDataProperty =
            DependencyProperty.Register(
                "PageData",
                typeof(string),
                typeof(TeletextRenderControl),
                new UIPropertyMetadata(null, PageDataChangedCallback)
                );

        /// <summary>
        /// 40 × 25 = 1000 cells, the minimum length Render pads the page data to.
        /// </summary>
        const int NumColumns = 40;
        const int NumRows = 25;
        /// <summary>
        /// Set with CharWidth by SetSize, so glyphs scale with the cell width.
        /// </summary>
        private double _fontSize = 12;
        public double CharWidth = 12;
        public double CharHeight = 15;

        readonly Typeface _typeface;

        /// <summary>
        /// Holds the characters from the last render, and only its first NumRows rows are written.
        /// Control codes and mosaic cells are stored as spaces, so only drawn glyphs count for
        /// clicks and saved text.
        /// </summary>
        readonly char[,] _textCopyOfPage = new char[NumRows + 5, NumColumns];

        public bool TrySubPage
        {
            get { return (bool)GetValue(TrySubPageProperty); }
            set { SetValue(TrySubPageProperty, value); }
        }

        public int CurrentPageNumber
        {
            get { return (int)GetValue(CurrentPageNumberProperty); }
            set { SetValue(CurrentPageNumberProperty, value); }
        }

        public int CurrentSubPageNumber
        {
            get { return (int)GetValue(CurrentSubPageNumberProperty); }
            set { SetValue(CurrentSubPageNumberProperty, value); }
        }

        public string PageData
        {
            get { return (string)GetValue(PageDataProperty); }
            set { SetValue(PageDataProperty, value); }
        }

        /// <summary>
        /// Size of the full 40 × 25 grid at the current cell size.
        /// </summary>
        public double GetTeletextImageWidth()
        {
            return CharWidth * NumColumns;
        }
        public double GetTeletextImageHeight()
        {
            return CharHeight * NumRows;
        }


        public TeletextRenderControl()
        {
            InitializeComponent();
            // A monospaced face, so glyph widths match the fixed cell width.
            _typeface = new Typeface(new FontFamily("Courier New"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
        }

        public void SetSize(double width, double height)
        {
            // Example: a 480 × 375 render size gives 12-pixel-wide cells and a 12-point font, with
            // 15-pixel-high cells, the same as the field defaults.
            _fontSize = width / NumColumns;

            CharHeight = height / NumRows;

            CharWidth = width / NumColumns;

            if (height > 0)
            {
                GetTeletextImageHeight();
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                // Recomputes the cell size and schedules a redraw. Any exception here is caught
                // and ignored, so resizing never raises an error.
                SetSize(sizeInfo.NewSize.Width, sizeInfo.NewSize.Height);
                this.InvalidateVisual();
            }
            catch (Exception )
            {
            }
        }

        static void DrawPsevdo(int code, Brush fontColor, DrawingContext dc, Rect rect)
        {
            // Only codes 32–63 and 96–127 draw anything. Any other code leaves the cell showing
            // just its background.
            if ((code >= 32 && code <= 63) || (code >= 96 && code <= 127))
            {
                // Folds both ranges onto 0–63, giving one bit per block. Example: 97 becomes 65
                // and then 33, which is binary 100001, so the top-left and bottom-right blocks are
                // filled.
                if (code > 64) code -= 32;
                code -= 32;

                // The cell is split into 2 columns and 3 rows. For a 12 × 15 cell, w = 6.5 and h ≈
                // 5.67. The +1 and +2 make the blocks slightly oversize, so neighbouring blocks
                // overlap rather than leave gaps.
                var h = (rect.Height + 2) / 3.0f;
                var w = (rect.Width + 1) / 2.0f;

                var pp = rect;
                pp.Width = w;
                pp.Height = h;

                var pen = new Pen(fontColor, 1);

                // Bits 1 and 2 are the top row, 4 and 8 the middle row, and 16 and 32 the bottom
                // row, with the lower bit of each pair on the left.
                if ((code & 1) != 0)
                {
                    pp.X = rect.X;
                    pp.Y = rect.Y;
                    dc.DrawRectangleEx(fontColor, pen, pp);
                }
                if ((code & 2) != 0)
                {
                    pp.X = rect.X + w;
                    pp.Y = rect.Y;
                    dc.DrawRectangleEx(fontColor, pen, pp);
                }
                if ((code & 4) != 0)
                {
                    pp.X = rect.X;
                    pp.Y = rect.Y + h;
                    dc.DrawRectangleEx(fontColor, pen, pp);
                }
                if ((code & 8) != 0)
                {
                    pp.X = rect.X + w;
                    pp.Y = rect.Y + h;
                    dc.DrawRectangleEx(fontColor, pen, pp);
                }
                if ((code & 16) != 0)
                {
                    pp.X = rect.X;
                    pp.Y = rect.Y + h * 2;
                    dc.DrawRectangleEx(fontColor, pen, pp);
                }
                if ((code & 32) != 0)
                {
                    pp.X = rect.X + w;
                    pp.Y = rect.Y + h * 2;
                    dc.DrawRectangleEx(fontColor, pen, pp);
                }
            }
        }

        void Render(DrawingContext dc)
        {
            var pageData = PageData;

            const int mosaikF = 0xa500;

            var bgColor = Brushes.Black;

            var d = new Point(0, 0);

            // Without data, the full grid area is filled with black and the text copy keeps its
            // previous contents.
            if (pageData == null)
            {
                var r3 = new Rect(0, 0, GetTeletextImageWidth(), GetTeletextImageHeight());
                dc.DrawRectangleEx(bgColor, new Pen(bgColor, 1), r3);
                return;
            }
            //if rendering control has big size of height -now it's $$$, we have only 1/3 of text
            //so we need to append extra spaces to fill empty space
            int bgyes = 0;
            // bgyes runs through pageData continuously across rows, 40 characters per row. The
            // padding is read too, so cells past the original end are drawn and stored as spaces.
            var r = new Rect(0, 0, CharWidth, CharHeight);

            // Pads the page number with leading underscores to three characters, so 5 becomes
            // "__5". Only the first three characters are used in the header.
            var pn = CurrentPageNumber.ToString();
            while (pn.Length < 3) pn = "_" + pn;

            // One-digit subpages get a leading zero, so 3 becomes "03".
            var snstring = CurrentSubPageNumber.ToString();
            if (snstring.Length < 2)
                snstring = "0" + snstring; //подстраникца двузначная

            // Pads to at least 1000 characters, one per cell, so every row has a character for
            // each of its 40 columns.
            while (pageData.Length < 1000)
            {
                pageData += "                                                     ";
            }
            // Colours reset at the start of each row, so a colour code affects only the rest of
            // its own row.
            for (int row = 0; row < NumRows; row++)
            {
                bgColor = Brushes.Black;
                var fgcolor = Brushes.White;

                for (int col = 0; col < NumColumns && bgyes < pageData.Length; col++, bgyes++)
                {
                    int code = pageData[bgyes];

                    // Row 0, columns 0–7 are replaced by a header: page number, "/", two-digit
                    // subpage, and two spaces. For example, page 100, subpage 3 shows "100/03  ".
                    if (row == 0 && col <= 7)
                    {
                        switch (col)
                        {
                            case 0: code = pn[0]; break;
                            case 1: code = pn[1]; break;
                            case 2: code = pn[2]; break;
                            case 3: code = '/'; break;
                            case 4: code = snstring[0]; break;
                            case 5: code = snstring[1]; break;
                            default: code = 32; break;
                        }
                    }


                    // The control code changes the colours before the cell's own background is
                    // drawn, so the code's cell already uses the new background.
                    switch (code)
                    {

                        //foreground color
                        case 0x10:
                        case 0x11:
                        case 0x12:
                        case 0x13:
                        case 0x14:
                        case 0x15:
                        case 0x16:
                        case 0x17:
                            // Example: 0x13 & 7 = 3, which gives yellow.
                            fgcolor = Colors[(code & 7)];
                            break;


                        case 0x1c: // black background
                            bgColor = Brushes.Black;
                            break;
                        // Swaps the colours: the background takes the current foreground colour
                        // and the foreground takes the old background colour.
                        case 0x1d: // new background
                            var tmp = bgColor;
                            bgColor = fgcolor;
                            fgcolor = tmp;
                            break;
                    }

                    // Cell positions are truncated to whole pixels, so fractional cell sizes don't
                    // blur the cell edges.
                    r.X = (int)d.X;
                    r.Y = (int)d.Y;

                    // Each cell is first painted with the current background, using a pen of the
                    // same colour to cover any seams.
                    dc.DrawRectangleEx(bgColor, new Pen(bgColor, 1), r);

                    // Reset to a space first, so a cell keeps a character in the copy only when a
                    // glyph is drawn below.
                    _textCopyOfPage[row, col] = ' ';
                    if (code >= 32)
                    {
                        //generate psedomosaic
                        if (code >= mosaikF && code <= mosaikF + 256)
                        {
                            // Codes from mosaikF up to 256 above it are drawn as blocks, passing
                            // only their offset from that base.
                            DrawPsevdo(code - mosaikF, fgcolor, dc, r);
                        }
                        else
                        {
                            // All other printable codes are drawn as a single glyph at the cell's
                            // top-left corner.
                            var ft = new FormattedText(((char)code).ToString(),
                                                      System.Globalization.CultureInfo.CurrentCulture,
                                                      System.Windows.FlowDirection.LeftToRight,
                                                      _typeface,
                                                      _fontSize, fgcolor

                                                      );

                            dc.DrawText(ft, d);

                            _textCopyOfPage[row, col] = (char)code;
                        }
                    }

                    // d advances by the unrounded cell size, so truncation in one cell does not
                    // accumulate across the row.
                    d.X += CharWidth;
                }

                d.Y += CharHeight;
                d.X = 0;
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Any exception thrown while rendering is caught and ignored, leaving whatever was
            // drawn up to that point.
            try
            {
                Render(dc);
            }
            catch (Exception )
            {
            }
        }

        private static void PageDataChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var r = d as TeletextRenderControl;
            if (r == null)
                return;

            // Each change to PageData schedules a full redraw.
            r.InvalidateVisual();
        }

        /// <summary>
        /// return number that corresponds to given click on screen. if no number, returns -1
        /// </summary>
        public int GetNumberByClick(double px, double py)
        {
            // Converts the click into a cell position. Example: with 12 × 15 cells, a click at
            // (50, 40) gives column 4, row 2.
            var cx = (int)(px / CharWidth);
            var cy = (int)(py / CharHeight);

            if (cx >= NumColumns || cx < 0 || cy >= NumRows || cy < 0)
                return -1;

            if (PageData == null)
                return -1;

            // Only a click on a digit can give a page number, judged from the text copy of the
            // last render.
            if (_textCopyOfPage[cy, cx] < '0' || _textCopyOfPage[cy, cx] > '9')
                return -1;


            string page = "";

            // Walks left to the first digit of the run, then reads the whole run to the right.
            // Clicking any digit of "123" therefore yields "123".
            while (cx >= 0 && _textCopyOfPage[cy, cx] >= '0' && _textCopyOfPage[cy, cx] <= '9')
            {
                cx--;
            }
            cx++;
            while (cx < NumColumns && _textCopyOfPage[cy, cx] >= '0' && _textCopyOfPage[cy, cx] <= '9')
            {
                page += _textCopyOfPage[cy, cx].ToString();
                cx++;
            }

            int num = MyStrings.SafeToInt(page);

            // Only three-digit values count. A run like "1234" or "42" gives -1.
            if (num < 100 || num > 999)
                num = -1;

            return num;
        }


        /// <summary>
        /// Writes 25 lines of 40 characters, each ending in CRLF, from the text copy, so mosaic and
        /// control cells come out as spaces.
        /// </summary>
        public void SavePageAsText(string fname)
        {
            string saomeLog = "";

            for (int row = 0; row < NumRows; row++)
            {
                for (int col = 0; col < NumColumns; col++)
                {
                    saomeLog += _textCopyOfPage[row, col].ToString();
                }

                saomeLog += "\r\n";
            }

            // Uses the system's default ANSI code page, and replaces any existing file.
            System.IO.File.WriteAllText(fname, saomeLog, System.Text.Encoding.Default);
        }
    }

}
