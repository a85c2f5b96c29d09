/*
 * Holds one shared selection of teletext page and subpage numbers, created on first access to
 * Instance. The private constructor keeps it the only instance. TeletextManagerViewModel listens
 * to its changes and writes the selected page number back into it.
 */
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    class PageSelector : BaseViewModel
    {
        private int _selectedPageNumber;
        public int SelectedPageNumber
        {
            get { return _selectedPageNumber; }
            set { SetProperty(ref _selectedPageNumber, value, "SelectedPageNumber"); }
        }
        private int _selectedSubPageNumber;
        public int SelectedSubPageNumber
        {
            get { return _selectedSubPageNumber; }
            set { SetProperty(ref _selectedSubPageNumber, value, "SelectedSubPageNumber"); }
        }

        private PageSelector()
        {
        }

        static PageSelector _instance;
        public static PageSelector Instance
        {
            get { return _instance ?? (_instance = new PageSelector()); }
        }
    }
}
