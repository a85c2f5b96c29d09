/*
 * Drives a remote-control menu made of a tree of menu items, a list of background recordings and
 * an optional search field. CurrentRoot is the level shown, and CurrentPath stacks a PathItem for
 * each level entered so MoveBack can return to it. CurrentMode says whether Menu, Recording or
 * Search receives Up, Down and OK. The object handles its own PropertyChanged to keep the
 * visibility and focus flags in step with CurrentMode, and it watches a shared
 * LocalMenuFocusManager to set PreviewContent. The owner supplies the recordings, search
 * visibility and hiding, and IMyLocalMenu moves focus in the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ProgDvbEngine;
using EKeys = ProgDvbNet.COSDManager.EKeys;

namespace ZenveMex.ViewModels
{
    using System.ComponentModel;
    using ProgDvbNet;
    using ZenveMex.Common;


    public class LocalMenuViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Supplies search visibility, the recordings list and hiding of the menu; the constructor
        /// already calls it.
        /// </summary>
        private ILocalMenuViewModelOwner _Owner;
        private readonly MenuItemModel _model;
        /// <summary>
        /// Top of the menu tree; CanMoveBack and Back compare CurrentRoot with it by reference.
        /// </summary>
        private MenuItemViewModel _rootItem;
        /// <summary>
        /// Menu level whose ChildItems are listed and navigated; SelectedItemIndex indexes into
        /// these children.
        /// </summary>
        private MenuItemViewModel _currentRoot;
        private string _header;
        private string _currentRootHeader;
        private MenuItemViewModel _selectedItem;
        /// <summary>
        /// Index into CurrentRoot.ChildItems, with -1 for no selection.
        /// </summary>
        private int _selectedItemIndex;
        /// <summary>
        /// Passed to each MenuItemViewModel and RecordingItemViewModel created here, and its
        /// FocusedItem changes set PreviewContent.
        /// </summary>
        private LocalMenuFocusManager _focusManager;
        private object _previewContent;
        /// <summary>
        /// The region that receives Up, Down and OK; changes made through CurrentMode run the
        /// CurrentMode case of LocalMenuViewModel_PropertyChanged.
        /// </summary>
        private LocalMenuMode _currentMode;
        private int _selectedRecordingItemIndex;
        private RecordingItemViewModel _selectedRecordingItem;
        private bool _isRecordingSelectionVisible;
        /// <summary>
        /// Starts true so the menu highlight shows before any mode change.
        /// </summary>
        private bool _isMenuSelectionVisible = true;
        private bool _isMenuItemsFocused;
        private bool _isRecordingItemsFocused;
        /// <summary>
        /// Null until SetLocalMenuInterface runs; the Up and Down paths of ProcessRCCommand call it
        /// directly, so it must be set before they run, while UpdateRecordingItems checks it for
        /// null.
        /// </summary>
        private IMyLocalMenu _myLocalMenu;
        private bool _showSearchButton;
        #endregion

        public ILocalMenuViewModelOwner Owner { get { return _Owner; } }
        #region Constructor
        /// <summary>
        /// Order matters here: the owner is stored before ShowSearchButton asks it, the focus
        /// manager exists and is watched before LoadMenu hands it to the root item, and the
        /// collections and the self-subscription exist before Init clears CurrentPath and resets
        /// the selection.
        /// </summary>
        public LocalMenuViewModel(MenuItemModel menu, string header, ILocalMenuViewModelOwner owner)
        {
            _Owner = owner;
            _model = menu;
            _header = header;
            _currentRootHeader = header;
            ShowSearchButton = _Owner.ILocalMenuViewModelOwner_IsSearchVisible();
            _focusManager = new LocalMenuFocusManager();
            _focusManager.PropertyChanged += new PropertyChangedEventHandler(FocusManager_OnPropertyChanged);
            
            RecordingItems = new ObservableCollection<RecordingItemViewModel>();
            PropertyChanged += new PropertyChangedEventHandler(LocalMenuViewModel_PropertyChanged);
            CurrentPath = new ObservableCollection<PathItem>();

            LoadMenu(_model);
            Init();
        }
        /// <summary>
        /// Stores the view-side interface used to move keyboard focus between search, menu and
        /// recordings.
        /// </summary>
        public void SetLocalMenuInterface(IMyLocalMenu m)
        {
            _myLocalMenu = m;
        }


        /// <summary>
        /// Reacts to this object's own notifications so that derived state follows. A mode change
        /// decides which selection is visible and which list is focused; in Search mode both
        /// selections are hidden, and neither a focus flag nor FocusedItem is changed. The two
        /// focus flags exclude each other, so setting one true clears the other.
        /// </summary>
        void LocalMenuViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentMode":
                    IsMenuSelectionVisible = (_currentMode == LocalMenuMode.Menu);
                    IsRecordingSelectionVisible = _currentMode == LocalMenuMode.Recording;

                    switch (_currentMode)
                    {
                        case LocalMenuMode.Menu:
                            IsMenuItemsFocused = true;
                            // Handing the selected item to the focus manager makes
                            // FocusManager_OnPropertyChanged refresh PreviewContent for it.
                            _focusManager.FocusedItem = SelectedItem;
                            break;
                        case LocalMenuMode.Recording:
                            IsRecordingItemsFocused = true;
                            _focusManager.FocusedItem = SelectedRecordingItem;
                            break;
                    }
                    break;
                // When the last recording disappears, focus and highlight go back to the menu and
                // the recording preview is cleared; CurrentMode is left as it is.
                case "HasBackgroundRecordings":
                    if (!HasBackgroundRecordings)
                    {
                        IsMenuItemsFocused = true;
                        IsMenuSelectionVisible = true;
                        PreviewContent = null;
                    }
                    break;
                case "IsMenuItemsFocused":
                    if (IsMenuItemsFocused)
                    {
                        IsRecordingItemsFocused = false;
                    }
                    break;
                case "IsRecordingItemsFocused":
                    if (IsRecordingItemsFocused)
                    {
                        IsMenuItemsFocused = false;
                    }
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Items that implement IPreviewContentItem provide preview content; any other focused
        /// object, or null, clears the preview.
        /// </summary>
        private void FocusManager_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "FocusedItem":
                    IPreviewContentItem preview = _focusManager.FocusedItem as IPreviewContentItem;
                    PreviewContent = preview == null ? null : preview.PreviewContent;
                    break;
            }
        }

        /// <summary>
        /// Wraps the model in a root view model that has no parent; Init then makes it CurrentRoot.
        /// </summary>
        private void LoadMenu(MenuItemModel menu)
        {
            _rootItem = new MenuItemViewModel(this, null, menu, _focusManager);
        }

        #endregion

        #region Properties

        public bool IsMenuSelectionVisible
        {
            get { return _isMenuSelectionVisible; }
            set { SetProperty(ref _isMenuSelectionVisible, value); }
        }

        public bool IsRecordingSelectionVisible
        {
            get { return _isRecordingSelectionVisible; }
            set { SetProperty(ref _isRecordingSelectionVisible, value); }
        }

        public ObservableCollection<PathItem> CurrentPath { get; private set; }

        public string CurrentRootHeader
        {
            get { return _currentRootHeader; }
            private set { SetProperty(ref _currentRootHeader, value); }
        }

        /// <summary>
        /// Raises CurrentRoot and CanMoveBack on every assignment, then selects the first child at
        /// index 0, or sets null and -1 for a missing or empty level.
        /// </summary>
        public MenuItemViewModel CurrentRoot
        {
            get { return _currentRoot; }
            set
            {
                _currentRoot = value;

                OnPropertyChanged("CurrentRoot");

                OnPropertyChanged("CanMoveBack");

                if (_currentRoot != null && _currentRoot.ChildItems.Count > 0)
                {
                    // SelectedItem is set first because SelectedItemIndex ignores an unchanged
                    // value: moving from a level where index 0 was selected to another level would
                    // otherwise leave the old level's item selected.
                    this.SelectedItem = _currentRoot.ChildItems[0];
                    this.SelectedItemIndex = 0;
                }
                else
                {
                    this.SelectedItem = null;
                    this.SelectedItemIndex = -1;
                }
            }
        }

        /// <summary>
        /// Callers pass -1 or a valid index into CurrentRoot.ChildItems. The matching child becomes
        /// SelectedItem, and -1 or a null root clears it. Setting the same value does nothing.
        /// </summary>
        public int SelectedItemIndex
        {
            get { return _selectedItemIndex; }
            set
            {
                if (_selectedItemIndex == value)
                {
                    return;
                }
                _selectedItemIndex = value;

                this.SelectedItem = this.CurrentRoot == null ? null : SelectedItemIndex != -1 ? this.CurrentRoot.ChildItems[_selectedItemIndex] : null;
                
                OnPropertyChanged("SelectedItemIndex");
            }
        }

        /// <summary>
        /// Moves the IsSelected flag from the old item to the new one. It does not update
        /// SelectedItemIndex, so callers that pick an item directly also set the index, as MoveBack
        /// and ProcessHotkey do.
        /// </summary>
        public MenuItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (this.SelectedItem == value)
                {
                    return;
                }

                MenuItemViewModel oldItem = _selectedItem;
                _selectedItem = value;

                if (oldItem != null)
                {
                    oldItem.IsSelected = false;
                }

                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = true;
                }

                this.OnPropertyChanged("SelectedItem");
            }
        }

        public int SelectedRecordingItemIndex
        {
            get { return _selectedRecordingItemIndex; }
            set
            {
                SetProperty(ref _selectedRecordingItemIndex, value);
            }
        }

        public RecordingItemViewModel SelectedRecordingItem
        {
            get { return _selectedRecordingItem; }
            set
            {
                SetProperty(ref _selectedRecordingItem, value);
            }
        }

        /// <summary>
        /// Pops the last PathItem, returns to that level and reselects the entry that was opened.
        /// With root children A, B and C and B entered, returning restores the root, the
        /// CurrentRoot setter first picks A, and IndexOf gives 1, so B is selected again. Returns
        /// false at the root.
        /// </summary>
        public bool MoveBack()
        {
            if (!CanMoveBack)
            {
                return false;
            }

            MenuItemViewModel oldItem = this.CurrentRoot;
            // This relies on each move away from the root having pushed a PathItem, as ChangeRoot
            // does, so the popped entry is not null here.
            var pi = RemoveFromPath();
            CurrentRootHeader = pi.Path;
            CurrentRoot = pi.PrevRoot;
            SelectedItemIndex = CurrentRoot.ChildItems.IndexOf(oldItem);
            SelectedItem = oldItem;
            
            return true;
        }


        public bool CanMoveBack
        {
            get
            {
                return this.CurrentRoot != this._rootItem;
            }
        }

        /// <summary>
        /// Escape always hides the menu. Otherwise the menu goes up one level, and it is hidden
        /// only when it was already at the root.
        /// </summary>
        internal void Back(bool esc)
        {
            if (esc || (!MoveBack() && this.CurrentRoot == this._rootItem))
            {
                Owner.ILocalMenuViewModelOwner_HideLocalMenu();
            }
        }

        /// <summary>
        /// Pushes the current header and level onto CurrentPath before switching so MoveBack can
        /// restore both; null is rejected before anything changes.
        /// </summary>
        private void ChangeRoot(MenuItemViewModel newRoot)
        {
            if (newRoot == null)
            {
                throw new ArgumentNullException("newRoot");
            }

            AddToPath(this._currentRootHeader, this._currentRoot, this.SelectedItemIndex);
            CurrentRoot = newRoot;
            CurrentRootHeader = newRoot.Header;
        }

        private void AddToPath(string caption, MenuItemViewModel oldRoot, int selectedIndex)
        {
            // Index is the entry's position in the path, 0 for the first level entered.
            this.CurrentPath.Add(new PathItem() { Index = this.CurrentPath.Count, Path = caption, PrevRoot = oldRoot});
        }

        /// <summary>
        /// Returns the newest entry, or null when the path is empty.
        /// </summary>
        private PathItem RemoveFromPath()
        {
            if (this.CurrentPath.Count == 0)
            {
                return null;
            }

            PathItem removed = this.CurrentPath[this.CurrentPath.Count - 1];

            this.CurrentPath.RemoveAt(this.CurrentPath.Count - 1);

            return removed;
        }

        /// <summary>
        /// A selected entry with children opens as a submenu, a back entry goes up one level, and a
        /// leaf runs its Action; a leaf without an Action does nothing.
        /// </summary>
        private void DoMenuSelectionAction()
        {
            if (_selectedItem == null)
            {
                return;
            }

            if (_selectedItem.ChildItems.Count > 0)
            {
                this.ChangeRoot(_selectedItem);
            }
            else if (_selectedItem.IsBack)
            {
                Back(false);
            }
            else
            {
                if (_selectedItem.Action != null)
                {
                    if (_selectedItem.CloseMenu)
                    {
                        Owner.ILocalMenuViewModelOwner_HideLocalMenu();
                    }

                    _selectedItem.Action();
                }
            }
        }

        private void DoRecordingSelectionAction()
        {
            if (_selectedRecordingItem == null)
            {
                return;
            }

            _selectedRecordingItem.Action();
        }

        /// <summary>
        /// Search mode has no selection action here, so OK and Enter do nothing in it.
        /// </summary>
        public void DoSelectionAction()
        {
            switch (_currentMode)
            {
               case LocalMenuMode.Menu:
                    DoMenuSelectionAction();
                    break;
                case LocalMenuMode.Recording:
                    DoRecordingSelectionAction();
                    break;
            }
            
        }

        /// <summary>
        /// The key's offset from vk0 is compared with each child's Hotkey, and the first match in
        /// child order wins. The match is selected and activated at once, whatever the CurrentMode.
        /// A digit with no matching child is ignored.
        /// </summary>
        public void ProcessHotkey(EKeys hotkey)
        {
            int vHotKey = hotkey - EKeys.vk0;
            MenuItemViewModel selectedItem = CurrentRoot.ChildItems.Where(childItem => childItem.Hotkey == vHotKey).FirstOrDefault();
            if (selectedItem == null)
            {
                return;
            }

            this.SelectedItemIndex = CurrentRoot.ChildItems.IndexOf(selectedItem);
            this.SelectedItem = selectedItem;
            DoMenuSelectionAction();
        }

        /// <summary>
        /// Returns true for every key it handles, even when nothing moves, and false for any other
        /// key so the caller can process it. Escape closes the menu, Popup goes up a level or
        /// closes the menu at the root, and digits act as hotkeys.
        /// </summary>
        public bool ProcessRCCommand(EKeys cmd)
        {
            switch (cmd)
            {
                case EKeys.vkOK:
                case EKeys.vkEnter:
                    DoSelectionAction();
                    break;
                case EKeys.vkEscape:
                    Back(true);
                    break;
                case EKeys.vkPopup:
                    Back(false);
                    break;
                    
                case EKeys.vk0:
                case EKeys.vk1:
                case EKeys.vk2:
                case EKeys.vk3:
                case EKeys.vk4:
                case EKeys.vk5:
                case EKeys.vk6:
                case EKeys.vk7:
                case EKeys.vk8:
                case EKeys.vk9:
                    ProcessHotkey(cmd);
                    break;
                case EKeys.vkUp:
                    switch (_currentMode)
                    {
                        // From search, Up moves only when cyclic moving is on: to the recordings
                        // if there are any, otherwise to the menu.
                        case LocalMenuMode.Search:
                            if (CMyOptions._m.UI.m_bСyclicMoving)
                            {
                                if (RecordingItems.Count > 0)
                                {
                                    this.CurrentMode = LocalMenuMode.Recording;
                                    _myLocalMenu.IMyLocalMenu_ForcusToRecordingsList(true);
                                }
                                else
                                {
                                    this.CurrentMode = LocalMenuMode.Menu;
                                    _myLocalMenu.IMyLocalMenu_ForcusToMenu(true);
                                }
                            }
                            break;
                        case LocalMenuMode.Menu:
                            if (SelectedItemIndex > 0) // элементы меню
                            {
                                // Scans upward past disabled entries, and the selection stays put
                                // if every entry above is disabled. With A enabled, B disabled and
                                // C selected, Up selects A.
                                int i = SelectedItemIndex - 1;
                                //проверка на доступность
                                while ((CurrentRoot.ChildItems.Count > 0) && (i >= 0) && (CurrentRoot.ChildItems[i].IsEnabled == false))
                                    i--;
                                if ((i >= 0) && (CurrentRoot.ChildItems[i].IsEnabled == true))
                                    SelectedItemIndex = i;
                            }
                            else if (!_myLocalMenu.IMyLocalMenu_ForcusToSearch())// первый элемент меню
                            {
                                // Reached at the first entry when search did not take focus. With
                                // cyclic moving, the selection wraps to the recordings, or to the
                                // last menu entry when there are none; a true result from
                                // ForcusToSearch sets Search mode instead.
                                if (CMyOptions._m.UI.m_bСyclicMoving)
                                {
                                    if (RecordingItems.Count > 0)
                                    {
                                        this.CurrentMode = LocalMenuMode.Recording;
                                        _myLocalMenu.IMyLocalMenu_ForcusToRecordingsList(true);
                                    }
                                    else
                                        SelectedItemIndex = CurrentRoot.ChildItems.Count - 1;
                                }
                            }
                            else
                                this.CurrentMode = LocalMenuMode.Search;
                            break;

                        case LocalMenuMode.Recording:
                            // At the first recording, Up returns to the menu.
                            if (SelectedRecordingItemIndex > 0)
                                this.SelectedRecordingItemIndex--;
                            else
                            {
                                this.CurrentMode = LocalMenuMode.Menu;
                                _myLocalMenu.IMyLocalMenu_ForcusToMenu(true);
                            }
                            break;
                    }
                    break;
                case EKeys.vkDown:
                    switch (_currentMode)
                    {
                        // Down from search goes to the menu without any condition.
                        case LocalMenuMode.Search:
                            this.CurrentMode = LocalMenuMode.Menu;
                            _myLocalMenu.IMyLocalMenu_ForcusToMenu(false);
                            break;
                        case LocalMenuMode.Menu:
                            if (SelectedItemIndex < CurrentRoot.ChildItems.Count - 1)// элементы меню
                            {
                                // Scans downward past disabled entries, and the selection stays
                                // put if no entry below is enabled.
                                int i = SelectedItemIndex + 1;
                                //проверка на доступность
                                while ((CurrentRoot.ChildItems.Count > 0) && (i < CurrentRoot.ChildItems.Count) && (CurrentRoot.ChildItems[i].IsEnabled == false))
                                    i++;
                                if ((i < CurrentRoot.ChildItems.Count) && (CurrentRoot.ChildItems[i].IsEnabled == true))
                                    SelectedItemIndex = i;
                            }
                            else if (RecordingItems.Count > 0)
                            {
                                // From the last menu entry, Down goes to the recordings when any
                                // exist. Without recordings, cyclic moving tries search and keeps
                                // focus in the menu if search cannot take it.
                                this.CurrentMode = LocalMenuMode.Recording;
                                _myLocalMenu.IMyLocalMenu_ForcusToRecordingsList(false);
                            }
                            else if (CMyOptions._m.UI.m_bСyclicMoving)
                            {
                                if (!_myLocalMenu.IMyLocalMenu_ForcusToSearch())
                                {
                                    _myLocalMenu.IMyLocalMenu_ForcusToMenu(false);
                                }
                                else
                                    this.CurrentMode = LocalMenuMode.Search;
                            }
                            break;
                        case LocalMenuMode.Recording:
                            // Leaving the last recording needs cyclic moving; it goes to search,
                            // or back to the menu if search cannot take focus.
                            if (SelectedRecordingItemIndex < RecordingItems.Count - 1 && RecordingItems.Count > 0)
                                this.SelectedRecordingItemIndex++;
                            else if (CMyOptions._m.UI.m_bСyclicMoving)
                            {
                                if (!_myLocalMenu.IMyLocalMenu_ForcusToSearch())
                                {
                                    this.CurrentMode = LocalMenuMode.Menu;
                                    _myLocalMenu.IMyLocalMenu_ForcusToMenu(false);
                                }
                                else
                                    this.CurrentMode = LocalMenuMode.Search;
                            }
                            break;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Resets to the root level through the fields, bypassing the CurrentRoot setter, so no
        /// first child is selected automatically and no CurrentRoot or CanMoveBack notification is
        /// raised. CurrentPath is emptied, and the previously selected item loses its IsSelected
        /// flag.
        /// </summary>
        public void Init()
        {
            _currentRoot = this._rootItem;
            _currentRootHeader = _header;
            CurrentPath.Clear();
            SelectedItem = null;
            // Cleared too, so the list's first selection on show reaches SelectedItem.
            SelectedItemIndex = -1;
        }

        /// <summary>
        /// Matches RecordingItems against the owner's current recordings by GraphID. Entries whose
        /// recording is gone are removed and reported to the view, new recordings are appended in
        /// the owner's order, and existing view models keep their place. For example, items g1 and
        /// g2 with recordings g2 and g3 give g2 and g3, with g1 reported as stopped. A null list
        /// leaves everything unchanged.
        /// </summary>
        public void UpdateRecordingItems()
        {
            //получаем список всех существующих отложенных записей
            List<CGraph> graphIDs = Owner.ILocalMenuViewModelOwner_GetRecordings();
            if (graphIDs == null) return;
            
            List<CGraph> needAddList = new List<CGraph>(); //список элементов для добавления
            List<CGraph> mayBeDelList = new List<CGraph>();//список кандидатов для удаления

            //формируем список кандидатов для удаления
            for (int i = 0; i < RecordingItems.Count; i++)
            {
                // GetInvalid marks "not found", and it stays invalid when no owner recording
                // equals this item's GraphID.
                CGraph gid = CGraph.GetInvalid();
                //ищем элемент меню среди существующих записей
                foreach (CGraph g in graphIDs)
                {
                    if (g.Equals(RecordingItems[i].GraphID))//был ли такой элемент
                    {
                        gid = g;
                        break;
                    }
                }
                
                if (!gid.IsGood()) //записи больше нет - кандидат
                    mayBeDelList.Add(RecordingItems[i].GraphID);
            }

            //формируем список элементов для добавления 
            int j = 0;
            while (j < graphIDs.Count)
            {
                // FirstOrDefault runs the query before j is incremented, so the lambda compares
                // against this pass's graphIDs[j].
                var query = RecordingItems.Where(item => item.GraphID.Equals(graphIDs[j])); //был ли такой элемент
                RecordingItemViewModel r = query.FirstOrDefault();
                if (r == null)
                    needAddList.Add(graphIDs[j]);
                j++;
            }

            //удаляем элементы из меню
            foreach (CGraph g in mayBeDelList)
            {
                for (int i = 0; i < RecordingItems.Count; i++)
                {
                    // Only the first item with this GraphID is removed for each candidate.
                    if (RecordingItems[i].GraphID.Equals(g))
                    {
                        if (_myLocalMenu != null)
                            _myLocalMenu.IMyLocalMenu_AfterStopRecord(g);
                        RecordingItems.RemoveAt(i);
                        break;
                    }
                }
            }
            
            //Добавляем элементы в меню
            foreach (CGraph g in needAddList)
                RecordingItems.Add(new RecordingItemViewModel(this, g, _focusManager));

            //обновление элементов/статуса записи
            foreach (RecordingItemViewModel r in RecordingItems)
                r.UpdateStatus();
           
            // Raised on every call, even when the count is unchanged; the handler acts only when
            // the list has become empty, moving focus back to the menu.
            OnPropertyChanged("HasBackgroundRecordings");
            
        }

        /// <summary>
        /// Setting either focus flag to true clears the other one through
        /// LocalMenuViewModel_PropertyChanged.
        /// </summary>
        public bool IsMenuItemsFocused
        {
            get { return _isMenuItemsFocused; }
            set
            {
                SetProperty(ref _isMenuItemsFocused, value);
            }
        }

        public bool IsRecordingItemsFocused
        {
            get { return _isRecordingItemsFocused; }
            set
            {
                SetProperty(ref _isRecordingItemsFocused, value);
            }
        }

        public LocalMenuMode CurrentMode
        {
            get { return _currentMode; }
            set
            {
                SetProperty(ref _currentMode, value);
            }
        }

        /// <summary>
        /// Fixed in the constructor from the owner's answer.
        /// </summary>
        public bool ShowSearchButton
        {
            get 
            {
                return _showSearchButton; 
            }
            private set
            {
                SetProperty(ref _showSearchButton, value);
            }
        }

        /// <summary>
        /// Computed from RecordingItems without a field of its own, so its change notification
        /// comes from UpdateRecordingItems.
        /// </summary>
        public bool HasBackgroundRecordings
        {
            get { return RecordingItems.Count > 0; }
        }

        public ObservableCollection<RecordingItemViewModel> RecordingItems { get; private set; }

        /// <summary>
        /// Set from the focused item's preview, and cleared when the recordings list becomes empty.
        /// </summary>
        public object PreviewContent
        {
            get { return _previewContent; }
            set { SetProperty(ref _previewContent, value); }
        }
        #endregion

    }

}
