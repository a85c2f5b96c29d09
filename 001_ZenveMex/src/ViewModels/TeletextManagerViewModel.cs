/*
 * Drives a teletext view: a fixed list of pages 100 to 899 and subpages 0 to 63, the current page
 * and subpage numbers, and the text of the page shown. Selections arrive from the lists, from the
 * shared PageSelector, or from calls such as SetPageNumber. All of them end in CurrentPageNumber
 * and CurrentSubPageNumber, whose change notifications make the class's own handler fetch the text
 * through Teletext. SetPageNumber2 is the central step: it records history, selects the page,
 * marks present subpages and picks a subpage, with updates suspended until both numbers are set.
 * UpdatePages2 and UpdatePagePresent refresh which pages exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ProgDvbNet;
using ZenveMex.Common;
using ProgDvbEngine;

namespace ZenveMex.ViewModels
{
    class TeletextManagerViewModel : BaseViewModel
    {
        TeletextPageViewModel _selectedPageItem;
        public ObservableCollection<TeletextSubPageViewModel> SubPages
        {
            get;
            private set;
        }

        /// <summary>
        /// -1 means no page is selected; SelectedPageIndexChanged and SelectedSubPageIndexChanged
        /// both check for it.
        /// </summary>
        private int _selectedPageIndex = -1;


        bool _canMoveDown = false;
        public bool CanMoveUp
        {
            get { return _canMoveDown; }
            set { SetProperty(ref _canMoveDown, value, "CanMoveUp"); }
        }
        bool _canMoveUp = false;
        public bool CanMoveDown
        {
            get { return _canMoveUp; }
            set { SetProperty(ref _canMoveUp, value, "CanMoveDown"); }
        }

        /// <summary>
        /// Gets or sets the selected page index.
        /// </summary>
        public int SelectedPageIndex
        {
            get { return _selectedPageIndex; }
            set { SetProperty(ref _selectedPageIndex, value, "SelectedPageIndex"); }
        }

        /// <summary>
        /// Gets or sets the selected page.
        /// </summary>
        public TeletextPageViewModel SelectedPageItem
        {
            get { return _selectedPageItem; }
            set { SetProperty(ref _selectedPageItem, value, "SelectedPageItem"); }
        }

        int _selectedSubPageIndex;
        /// <summary>
        /// Gets or sets the selected subpage index.
        /// </summary>
        public int SelectedSubPageIndex
        {
            get { return _selectedSubPageIndex; }
            set { SetProperty(ref _selectedSubPageIndex, value, "SelectedSubPageIndex"); }
        }


        TeletextPageViewModel _selectedSubPageItem;
        /// <summary>
        /// Gets or sets the selected subpage item.
        /// </summary>
        public TeletextPageViewModel SelectedSubPageItem
        {
            get { return _selectedSubPageItem; }
            set { SetProperty(ref _selectedSubPageItem, value, "SelectedSubPageItem"); }
        }

        /// <summary>
        /// Gets the pages.
        /// </summary>
        public ObservableCollection<TeletextPageViewModel> Pages
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets teletext channel name.
        /// </summary>
        public string ChannelName { get; set; }


        int _currentSubPageNumber;
        /// <summary>
        /// Gets or sets the current subpage number.
        /// </summary>
        public int CurrentSubPageNumber
        {
            get { return _currentSubPageNumber; }
            set { SetProperty(ref _currentSubPageNumber, value, "CurrentSubPageNumber"); }
        }

        int _currentPageNumber;
        /// <summary>
        /// Gets or sets the current page number.
        /// </summary>
        public int CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set { SetProperty(ref _currentPageNumber, value, "CurrentPageNumber"); }
        }

        string _LastUpdatedPage;
        public string LastUpdatedPage 
        { 
            get { return _LastUpdatedPage; } 
            private set { SetProperty(ref _LastUpdatedPage, value, "LastUpdatedPage"); } 
        }

        string _pageData;
        /// <summary>
        /// Gets the current page data.
        /// </summary>
        public string PageData 
        { 
            get { return _pageData; } 
            private set { SetProperty(ref _pageData, value, "PageData"); } 
        }

        /// <summary>
        /// Serves both as the first teletext page number and as the base of the page and subpage
        /// key in the history: page 123 with subpage 4 becomes 12304.
        /// </summary>
        const int MAX_SUB_PAGE = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="TeletextManagerViewModel"/> class.
        /// </summary>
        public TeletextManagerViewModel()
        {
            m_API = new Teletext();

            BaseTypes.Channel channel = Engine.GetCurrentChannel();
            ChannelName = channel == null ? "" : channel.m_Caption;

            // Pages holds one item per number from 100 to 899 in ascending order, so a page's
            // index is its number minus 100. SubPages holds subpages 0 to 63, so a subpage's index
            // equals its number.
            IEnumerable<TeletextPageViewModel> range = Enumerable
                                                        .Range(MAX_SUB_PAGE, 800)
                                                        .Select(i => new TeletextPageViewModel(i));

            Pages = new ObservableCollection<TeletextPageViewModel>(range);
            // Property changes of this object and of the shared PageSelector both lead into page
            // loading through the two handlers.
            this.PropertyChanged += TeletextManagerViewModel_PropertyChanged;
            PageSelector.Instance.PropertyChanged += PageSelectorOnPropertyChanged;

            IEnumerable<TeletextSubPageViewModel> range2 = Enumerable.Range(0, 64).Select(i => new TeletextSubPageViewModel(i));
            SubPages = new ObservableCollection<TeletextSubPageViewModel>(range2);
        }

        /// <summary>
        /// Copies the shared selection into CurrentPageNumber or CurrentSubPageNumber. Those
        /// changes reach this class's own handler, which reloads the page text while updates are
        /// enabled.
        /// </summary>
        private void PageSelectorOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedPageNumber":
                    CurrentPageNumber = PageSelector.Instance.SelectedPageNumber;
                    break;
                case "SelectedSubPageNumber":
                    CurrentSubPageNumber = PageSelector.Instance.SelectedSubPageNumber;
                    break;
            }
        }


        private bool _isUpdatesEnabled = true;

        /// <summary>
        /// While false, changes of the current page or subpage do not load page text.
        /// SetPageNumber2 turns it off so that a page and its subpage are loaded together rather
        /// than once per property.
        /// </summary>
        protected bool IsUpdatesEnabled
        {
            get { return _isUpdatesEnabled; }
            set { SetProperty(ref _isUpdatesEnabled, value, "IsUpdatesEnabled"); }
        }
        /// <summary>
        /// Filled by GetPresentSubPageArray for the page being shown, where entry j tells whether
        /// subpage j is present. It has 102 entries, of which the first 64 are mirrored into
        /// SubPages.
        /// </summary>
        public bool[] m_CurrentSubPagesArray = new bool[MAX_SUB_PAGE + 2];

        /// <summary>
        /// Localized suffix, loaded on first use and then shared by all instances.
        /// </summary>
        static String _UpdatedText;

        /// <summary>
        /// Marks every listed page as present, picks a first page when none is current, and reloads
        /// the page text only if the current page and subpage are among the updates. pageNumbers
        /// and subPageNumbers are read pairwise, so subPageNumbers needs at least as many entries.
        /// </summary>
        public void UpdatePages2(List<int> pageNumbers, List<int> subPageNumbers, int count)
        {
            if (pageNumbers.Count > 0)
            {
                if (_UpdatedText == null)
                    _UpdatedText = Loc.GetWpfString("Teletext.Updated");

                // Shows the last pair of the lists: pages 100 and 101 with subpages 0 and 2 give
                // 101/2 followed by the localized suffix.
                LastUpdatedPage = String.Format("{0}/{1} {2}", pageNumbers[pageNumbers.Count - 1],
                                                               subPageNumbers[pageNumbers.Count - 1],
                                                               _UpdatedText);
            }

            for (int i = 0; i < pageNumbers.Count; i++)
            {
                int page_number = pageNumbers[i];
                
                // Direct lookup by offset, so page 123 sits at index 23. Page numbers must lie
                // between 100 and 899 for this index to exist.
                TeletextPageViewModel page = Pages[page_number - MAX_SUB_PAGE];
                
                if (page.PageNumber != page_number) // проверяем, а то мож номера страниц перемешались (дурдом-тыц)
                {
                    // Falls back to a search by number. If none matches, the method returns at
                    // once, which skips the remaining pages, the first-page choice and the reload.
                    page = Pages.Where(page_ => page_.PageNumber == page_number).FirstOrDefault();
                    if (page == null)
                        return; // тыц тоже это дурдом, но встречается достаточно редко.
                }

                page.IsEnabled = true;
            }
            SetFirstGoodPageIfNeed();

            for (int i = 0; i < pageNumbers.Count; i++)
            {
                if (CurrentPageNumber == pageNumbers[i] && CurrentSubPageNumber == subPageNumbers[i])
                {
                    UpdatePageData();
                    break;
                }
            }
        }

        public void SetFirstGoodPageIfNeed()
        {
            // если еще нет текущей страницы, то ставим первую страницу с данными
            if (CurrentPageNumber == 0)
            {
                // Pages is in ascending order, so the lowest-numbered present page becomes
                // current. Nothing happens when no page is present.
                for (int i = 0; i < Pages.Count; i++)
                {
                    if (Pages[i].IsEnabled)
                    {
                        SetPageNumber(Pages[i].PageNumber);
                        break;
                    }
                }              
            }
        }

        // обновляет только страницы: есть / нет
        public void UpdatePagePresent()
        {
            // Indexed by page number, so 1000 entries cover every number from 100 to 899. When the
            // call reports failure, all pages keep their previous state.
            bool[] pagesArray = new bool[1000];
            if (!m_API.GetPresentPageArray(pagesArray))
                return;

            int c = 0;
            foreach (TeletextPageViewModel page in Pages)
            {
                page.IsEnabled = pagesArray[page.PageNumber];
                if (page.IsEnabled)
                {
                    c++;
                    // Present pages get 1-based positions in page order: present pages 100, 105
                    // and 110 get Index 1, 2 and 3. Absent pages keep whatever Index they had.
                    page.Index = c;
                }
            }
        }

        /// <summary>
        /// Changes of the two list indexes are mapped to pages and subpages. Changes of the current
        /// numbers or of the update switch lead to a reload when updates are enabled, so
        /// re-enabling updates can load the page once.
        /// </summary>
        void TeletextManagerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedPageIndex":
                    SelectedPageIndexChanged();                    
                    break;

                case "SelectedSubPageIndex":
                    SelectedSubPageIndexChanged();
                    break;

                case "CurrentPageNumber":
                case "CurrentSubPageNumber":
                case "IsUpdatesEnabled":
                    if (IsUpdatesEnabled)
                        UpdatePageData();
                    break;
            }
        }

        void SelectedPageIndexChanged()
        {
            bool isDataAvaliable = Pages != null && Pages.Count > 0;

            // Moving is allowed only when a neighbour exists: index 0 cannot move up, and the last
            // index, 799, cannot move down.
            CanMoveUp = isDataAvaliable && _selectedPageIndex > 0;
            CanMoveDown = isDataAvaliable && _selectedPageIndex < Pages.Count - 1;

            // A page chosen in the list is shown on a present subpage, as SetPageNumber shows it;
            // SetPageNumber2 sets CurrentPageNumber before the index, so its own change of the
            // index does not come back to it. PageSelector is then only kept in step.
            if (isDataAvaliable && _selectedPageIndex != -1)
            {
                TeletextPageViewModel page = Pages[SelectedPageIndex];
                SelectedPageItem = page;
                if (page.PageNumber != CurrentPageNumber)
                    SetPageNumber(page.PageNumber);

                PageSelector.Instance.SelectedPageNumber = page.PageNumber;
            }
        }

        /// <summary>
        /// The subpage list index is used directly as the subpage number, because SubPages is built
        /// in order from 0. With no page selected, the subpage falls back to 0.
        /// </summary>
        void SelectedSubPageIndexChanged()
        {
            if (SelectedPageIndex != -1)
            {
                TeletextPageViewModel page = Pages[SelectedPageIndex];
                page.SelectedSubPageIndex = SelectedSubPageIndex;

                CurrentSubPageNumber = page.SelectedSubPageIndex;
            }
            else
            {
                CurrentSubPageNumber = 0;
            }
        }

        private int m_NumberOfUpdate;
        private Teletext m_API;

        /// <summary>
        /// Reads the text of the current page and subpage. m_NumberOfUpdate is passed by reference
        /// and keeps whatever the call leaves in it between reads.
        /// </summary>
        public void UpdatePageData()
        {
            string data = m_API.GetPage(CurrentPageNumber, CurrentSubPageNumber, ref m_NumberOfUpdate);
            PageData = data;
        }

        private readonly Stack<int> _history = new Stack<int>();

        /// <summary>
        /// Encodes page and subpage into one number, so page 200 with subpage 3 becomes 20003.
        /// Subpages must stay below 100 for the key to decode back correctly.
        /// </summary>
        private void HistoryPush(int page, int subpage)
        {
            int i = page * MAX_SUB_PAGE + subpage;
            _history.Push(i);
        }

        /// <summary>
        /// Resetting the current numbers directly, without notifications, makes SetPageNumber treat
        /// page 100 as a change, so it becomes the only history entry.
        /// </summary>
        public void Home()
        {
            _history.Clear();
            _currentPageNumber = 0;
            _currentSubPageNumber = 0;
            SetPageNumber(MAX_SUB_PAGE);
        }

        /// <summary>
        /// The top of the stack is the page being shown, so it is discarded and the entry below it
        /// is opened. Example: with 10000 below 20003 on top, the result is page 100 subpage 0, and
        /// SetPageNumber2 pushes 10000 again because it differs from the current page. With fewer
        /// than two entries there is nothing to go back to.
        /// </summary>
        public bool HistoryBack()
        {
            if (_history.Count < 2) 
                return false;
            _history.Pop();
            int h = _history.Pop();
            int p = h / MAX_SUB_PAGE;
            int s = h % MAX_SUB_PAGE;            
            SetPageNumber2(p, s);
            return true;
        }

        public void SetPageNumber(int page)
        {
            // A subpage of -1 asks SetPageNumber2 for the first present subpage.
            SetPageNumber2(page, -1);
        }

        public void SetPageNumber2(int page, int subpage)
        {
            // The old text is cleared first so the previous page is not shown while the new one is
            // chosen.
            PageData = null;            
            if (page != _currentPageNumber || _currentSubPageNumber != subpage)                
            {
                // Only a real change is recorded, and a subpage of -1 is stored as 0.
                HistoryPush(page, Math.Max(subpage, 0));
            }            
            
            IsUpdatesEnabled = false;
            try
            {
                // Set while updates are off, so this change does not load text yet.
                CurrentPageNumber = page;

                for (int i = 0; i < Pages.Count; i++)
                {
                    if (Pages[i].PageNumber == page)
                    {
                        this.SelectedPageIndex = i;
                
                        // Queries which subpages exist for this page and copies them onto
                        // SubPages, so the subpage list enables only the present ones.
                        m_API.GetPresentSubPageArray(page, m_CurrentSubPagesArray);

                        for (int j = 0; j < SubPages.Count; j++)
                        {
                            SubPages[j].IsEnabled = m_CurrentSubPagesArray[j];
                        }

                        // Subpage -1, or one that is not present, falls back to the first present
                        // subpage. With none present it stays -1: no subpage is selected and the
                        // page reads as missing.
                        if (subpage < 0 || !m_CurrentSubPagesArray[subpage])
                        {
                            for (int j = 0; j < m_CurrentSubPagesArray.Length; j++)
                            {
                                if (m_CurrentSubPagesArray[j])
                                {
                                    subpage = j;
                                    break;
                                }
                            }
                        }

                        this.Pages[i].SelectedSubPageItem = subpage < 0 ? null : SubPages[subpage];
                        this.Pages[i].SelectedSubPageIndex = subpage; 

                        break;
                    }
                }

                this.CurrentSubPageNumber = subpage; // надо в полюбом случае устанавливать т.к. если страница в текущем канале есть а подстраницы небыло, то добавляется подстраница.
            }
            finally
            {
                // Re-enables updates even if a step above throws, so later page changes keep
                // loading text.
                IsUpdatesEnabled = true;
            }
        }
    }
}
