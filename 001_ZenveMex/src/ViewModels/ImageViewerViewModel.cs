/*
 * Lists the image files of one folder and tracks a selected image and a page of images for
 * display. Setting CurrentDirectory rebuilds Items from the folder and selects the first image.
 * SelectedIndex wraps around the list and derives GroupIndex, the page number, from the page size
 * that Mode holds as its numeric value. ActualItems is the slice of the list that GroupIndex and
 * Mode pick, and a change to either of them raises it. RowUp and RowDown move the selection by one
 * grid row inside the page, and Next steps through the list with wraparound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenveMex.ViewModels
{
    using ZenveMex.Common;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Selection and paging both index into _items, and the page size is Convert.ToInt16 of the
    /// mode, so each ImageViewerMode value also serves as the number of images per page.
    /// </summary>
    internal class ImageViewerViewModel : BaseViewModel
    {
        /// <summary>
        /// Page number of the selection, -1 until the first selection; SelectedIndex and Mode set
        /// it to the selected index divided by the page size.
        /// </summary>
        private int _groupIndex = -1;
        private IList<ImageItem> _items;
        private string _currentDirectory;
        /// <summary>
        /// -1 means no selection, and the SelectedIndex setter then skips clearing IsSelected on a
        /// previous item.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Starts as Single; its numeric value is read as images per page.
        /// </summary>
        private ImageViewerMode _mode = ImageViewerMode.Single;

        public ImageViewerViewModel()
        {
            // Going through the setter loads the folder's images and selects the first one during
            // construction.
            this.CurrentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        public ImageViewerViewModel(string directory)
        {
            // GetFiles throws if the folder does not exist; a null directory equals the initial
            // field value, so the setter does nothing and Items stays null.
            this.CurrentDirectory = directory;
        }

        #region properties

        /// <summary>
        /// Out-of-range values wrap instead of failing: with 10 items, -1 becomes 9 and 10 becomes
        /// 0, so callers can step past either end by adding or subtracting one. Nothing happens
        /// when the value is unchanged or the list is empty.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex != value && this.Items.Count > 0)
                {
                    if (_selectedIndex > -1)
                    {
                        // The previous item is unmarked before the new one is marked, so only one
                        // item carries IsSelected.
                        Items[_selectedIndex].IsSelected = false;
                    }

                    if (value < 0)
                    {
                        _selectedIndex = this.Items.Count - 1;
                    }
                    else if (value > this.Items.Count - 1)
                    {
                        _selectedIndex = 0;
                    }
                    else
                    {
                        _selectedIndex = value;
                    }

                    // With a page size of 4, index 9 gives GroupIndex 2, and ActualItems then
                    // shows items 8 to 11.
                    int itemPerPage = Convert.ToInt16(_mode);
                    GroupIndex = this._selectedIndex / itemPerPage;

                    _items[_selectedIndex].IsSelected = true;
                    // The new index is also stored in the shared StateManager state.
                    StateManager.ImageViewer.SelectedIndex = _selectedIndex;
                    // Reading SelectedItem after this notification loads the resolution and DPI of
                    // the newly selected image when they are still missing.
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        public ImageItem SelectedItem
        {
            get
            {
                // Returns null on an empty list.
                if (this._items.Count > 0)
                {
                    var item = _items[_selectedIndex];

                    // Resolution serves as a loaded flag, so each image is decoded once and later
                    // reads reuse the stored strings.
                    if (string.IsNullOrEmpty(item.Resolution))
                    {
                        BitmapImage bm = new BitmapImage();
                        bm.BeginInit();
                        // OnLoad decodes the whole image during EndInit, so PixelWidth,
                        // PixelHeight and the DPI values are available right after it.
                        bm.CacheOption = BitmapCacheOption.OnLoad;
                        bm.UriSource = item.Path;
                        bm.EndInit();

                        // The placeholders swap the arguments so the text reads width x height,
                        // for example 1920 x 1080 pixels.
                        item.Resolution = string.Format("{1} x {0} pixels", bm.PixelHeight, bm.PixelWidth);
                        item.DPI = string.Format("{0} x {1}", bm.DpiX, bm.DpiY);
                    }

                    return item;
                }
                return null;
            }
            set
            {
                int index;
                // Values not found in the list are ignored; a found item is selected through
                // SelectedIndex so that paging and IsSelected follow.
                if ((index = _items.IndexOf(value)) != -1)
                {
                    this.SelectedIndex = index;
                }
            }
        }

        public ImageViewerMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;

                    // The page is recomputed for the new size so it still holds the selection:
                    // index 5 is on page 1 with 4 per page and on page 0 with 9 per page.
                    int itemPerPage = Convert.ToInt16(_mode);
                    GroupIndex = this._selectedIndex / itemPerPage;
                    
                    OnPropertyChanged("Mode");
                    // ActualItems is raised even when GroupIndex stays the same, because the new
                    // page size alone changes the slice.
                    OnPropertyChanged("ActualItems");
                }
            }
        }

        /// <summary>
        /// Zero-based page number; ActualItems uses it directly, so setting it from outside shows
        /// another page without moving the selection.
        /// </summary>
        public int GroupIndex
        {
            get { return _groupIndex; }
            set
            {
                if (_groupIndex != value)
                {
                    _groupIndex = value;
                    OnPropertyChanged("ActualItems");
                }
            }
        }

        /// <summary>
        /// Skips GroupIndex whole pages and takes one page, so the last page may hold fewer items;
        /// returns null while Items is null.
        /// </summary>
        public IEnumerable<ImageItem> ActualItems
        {
            get
            {
                if (this._items != null)
                {
                    int skipCount = _groupIndex * Convert.ToInt16(_mode);
                    int takeCount = Convert.ToInt16(_mode);
                    return _items.Skip(skipCount).Take(takeCount);
                }
                return null;
            }
        }

        /// <summary>
        /// Assigning the list leaves the selection as it is; CurrentDirectory resets the selection
        /// after assigning a new list.
        /// </summary>
        public IList<ImageItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        public string CurrentDirectory
        {
            get { return _currentDirectory; }
            set
            {
                if (_currentDirectory != value)
                {
                    _currentDirectory = value;
                    DirectoryInfo dirInfo = new DirectoryInfo(_currentDirectory);
                    // Only files directly in the folder are read, and only those whose extension
                    // equals one of these six strings; each becomes an ImageItem with an absolute
                    // file Uri, a formatted size, a type text and the last write time.
                    this.Items = dirInfo.GetFiles()
                                        .Where(file => (file.Extension == ".jpg" || file.Extension == ".jpeg" || file.Extension == ".png" || file.Extension == ".bmp" || 
                                            file.Extension == ".gif" || file.Extension == ".tiff"))
                                        .Select(file => new ImageItem
                                        {
                                            Path = new Uri(file.FullName, UriKind.Absolute),
                                            Size = file.Length.FormatSize(),
                                            Type = file.Extension.GetTypeString(),
                                            Date = file.LastWriteTime
                                        }).ToList();
                    // The old index belongs to the old list, so it is dropped first; then the
                    // selection goes to the first image and page 0 when the folder is not empty.
                    _selectedIndex = -1;
                    this.SelectedIndex = 0;
                    OnPropertyChanged("CurrentDirectory");
                    // Raised here because for an empty folder the SelectedIndex setter returns
                    // early, and when the selection stays on page 0 GroupIndex does not change, so
                    // neither of them announces the new slice.
                    OnPropertyChanged("ActualItems");
                }
            }
        }

        #endregion

        #region methods

        public void FetchNext(int index)
        {
            int next = index + 1;
            if (next < 0)
            {
                next = _items.Count - 1;
            }
            else if (next > _items.Count - 1)
            {
                next = 0;
            }
            
            var thePath = _items[next].LargeSource;
        }

        /// <summary>
        /// Adds one to the caller's index and wraps it, writing the result back through ref: with 5
        /// items, 4 becomes 0 and -3 becomes 4. SelectedIndex is not changed.
        /// </summary>
        public ImageItem Next(ref int index)
        {
            index = index + 1;
            if (index < 0)
            {
                index = _items.Count - 1;
            }
            else if (index > _items.Count - 1)
            {
                index = 0;
            }

            return _items[index];
        }

        /// <summary>
        /// Moves the selection one grid row up within the current page; returns false without
        /// moving on the page's top row, otherwise true only if the row number changed.
        /// </summary>
        public bool RowUp()
        {
            // Columns per grid row for each mode; a mode not listed keeps 1.
            int itemPerRow = 1;

            switch (this._mode)
            {
                case ImageViewerMode.Single:
                    itemPerRow = 1;
                    break;
                case ImageViewerMode.Two:
                    itemPerRow = 2;
                    break;
                case ImageViewerMode.Four:
                    itemPerRow = 2;
                    break;
                case ImageViewerMode.Six:
                    itemPerRow = 3;
                    break;
                case ImageViewerMode.Nine:
                    itemPerRow = 3;
                    break;
            }

            int itemPerPage = Convert.ToInt16(_mode);
            // Row within the page: with 6 per page, 3 per row and page 1, index 10 is row (10 - 6)
            // / 3 = 1, and moving up gives index 7 in row 0, so the method returns true.
            int currentRow = (this._selectedIndex - this._groupIndex * itemPerPage) / itemPerRow;
            if (currentRow == 0)
                return false;
            else
            {
                this.SelectedIndex -= itemPerRow;
                int newRow = (this._selectedIndex - this._groupIndex * itemPerPage) / itemPerRow;
                if (currentRow == newRow)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Same scheme as RowUp: returns false on the page's last row as rowCount gives it,
        /// otherwise moves down one row through SelectedIndex, which wraps past the end of the
        /// list.
        /// </summary>
        public bool RowDown()
        {
            int itemPerRow = 1;
            // Rows per page for each mode, used only to detect the bottom row.
            int rowCount = 1;

            switch (this._mode)
            {
                case ImageViewerMode.Single:
                    rowCount = 1;
                    itemPerRow = 1;
                    break;
                case ImageViewerMode.Two:
                    rowCount = 1;
                    itemPerRow = 2;
                    break;
                case ImageViewerMode.Four:
                    rowCount = 2;
                    itemPerRow = 2;
                    break;
                case ImageViewerMode.Six:
                    rowCount = 2;
                    itemPerRow = 3;
                    break;
                case ImageViewerMode.Nine:
                    rowCount = 3;
                    itemPerRow = 3;
                    break;
            }

            int itemPerPage = Convert.ToInt16(_mode);
            int currentRow = (this._selectedIndex - this._groupIndex * itemPerPage) / itemPerRow;
            if (currentRow == rowCount - 1)           
                return false;
            else
            {
                this.SelectedIndex += itemPerRow;
                // With 9 per page, 3 per row and page 0, index 2 is row 0; adding 3 gives index 5
                // in row 1, so the method returns true. The new row uses the GroupIndex that the
                // setter has just recomputed.
                int newRow = (this._selectedIndex - this._groupIndex * itemPerPage) / itemPerRow;
                if (currentRow == newRow)
                    return false;
                else
                    return true;
            }            
        }
        #endregion
    }
}
