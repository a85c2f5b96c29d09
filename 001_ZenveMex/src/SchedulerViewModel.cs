/*
 * Holds the list of scheduler entries. UpdateList rebuilds it from List.GetList(), wrapping record
 * and reminder items in their view models and keeping the selection on the entry with the same
 * m_ID. WindowLoaded subscribes to List.OnUpdateSchedulerList and starts a one-second timer that
 * raises CurrentTime, and WindowUnloaded undoes both, so each load should be matched by an unload.
 * Setting SelectedItemIndex also recomputes CanMoveUp and CanMoveDown.
 */
using System;
using System.Collections.ObjectModel;
using Win.Scheduler;
using ZenveMex.Common;
using System.Windows.Threading;

namespace ZenveMex
{
    public class SchedulerViewModel : BaseViewModel
    {
        #region Constructors

        public SchedulerViewModel()
        {
        }

        #endregion

        #region Private methods

        public void UpdateList()
        {
            // The selected entry's model is kept so it can be found again by m_ID after the list
            // is rebuilt.
            Item sel = _selectedItem == null ? null : _selectedItem.Model;
                                    
            BaseSchedulerViewModel cvm = null;
            
            _items.Clear();

            foreach (var c in List.GetList())
            {
                // Items of any other type give null and are left out of the list.
                var nc = CreateSchdulerItem(c);
                if (nc != null)
                {
                    _items.Add(nc);

                    if (sel != null && sel.m_ID == c.m_ID)
                        cvm = nc;
                }
            }

            if (_items.Count > 0)
            {
                // If the old entry is gone or nothing was selected, the first entry is selected.
                // An empty list gives index -1 and no selected item.
                if (cvm == null)
                    cvm = _items[0];

                SelectedItemIndex = _items.IndexOf(cvm);
                SelectedItem = cvm;
            }
            else
            {
                SelectedItemIndex = -1;
                SelectedItem = null;
            }
        }

        private BaseSchedulerViewModel CreateSchdulerItem(Item model)
        {
            switch (model.m_Type)
            {
                case EType.Record:
                    return new SchedulerRecordViewModel(model);
                case EType.Reminder:
                    return new SchedulerReminderViewModel( model);
                default:
                    return null;
            }
        }

        void OnChangeInSchedulerList(object sender, EventArgs ar)
        {
            UpdateList();

            // A change in List also puts focus back on the entry list.
            IsSchedulerItemsFocused = true;
        }

        #endregion

        #region Public methods

        public void WindowLoaded()
        {
            List.OnUpdateSchedulerList += OnChangeInSchedulerList;

            UpdateList();

            StartCurrentTimeTimer();
        }
        
        private void StartCurrentTimeTimer()
        {
            // The null check stops a second WindowLoaded from starting another timer.
            if (_CurrentTimeTimer == null)
            {
                _CurrentTimeTimer = new DispatcherTimer();
                _CurrentTimeTimer.Interval = TimeSpan.FromSeconds(1.0);
                _CurrentTimeTimer.Tick += CurrentTimeTimer_Tick;
                _CurrentTimeTimer.Start();
            }
        }
        
       
        private void CurrentTimeTimer_Tick(object sender, EventArgs e)
        {
            OnPropertyChanged("CurrentTime");
        }
        
        private void StopCurrentTimeTimer()
        {
            if (_CurrentTimeTimer != null)
            {
                _CurrentTimeTimer.Stop();
                _CurrentTimeTimer.Tick -= CurrentTimeTimer_Tick;
                // Set to null so a later WindowLoaded creates a new timer.
                _CurrentTimeTimer = null;
            }
        }

        private void SelectItem(BaseSchedulerViewModel item)
        {
            SelectedItem = item;
        }

        public void WindowUnloaded()
        {
            List.OnUpdateSchedulerList -= OnChangeInSchedulerList;

            StopCurrentTimeTimer();
        }

        #endregion

        #region Fields

        ObservableCollection<BaseSchedulerViewModel> _items = new ObservableCollection<BaseSchedulerViewModel>();
        /// <summary>
        /// Starts at 0 even though the list stays empty until UpdateList runs.
        /// </summary>
        int _selectedItemIndex = 0;
        BaseSchedulerViewModel _selectedItem = null;
        DispatcherTimer _CurrentTimeTimer = null;
        bool _CanMoveUp = false;
        bool _CanMoveDown = false;
        private bool _isSchedulerItemsFocused;

        #endregion

        #region Properties

        public ObservableCollection<BaseSchedulerViewModel> Items
        {
            get { return _items; }
        }

        public int SelectedItemIndex
        {
            get { return _selectedItemIndex; }
            set
            {
                _selectedItemIndex = value;
                OnPropertyChanged("SelectedItemIndex");

                // Example: with 3 entries, index 0 gives up false and down true, and index 2 gives
                // up true and down false. An empty list gives false for both.
                CanMoveUp = Items.Count > 0 && SelectedItemIndex > 0;
                CanMoveDown = Items.Count > 0 && SelectedItemIndex < (Items.Count - 1);
            }
        }

        public bool IsSchedulerItemsFocused
        {
            get
            {
                return _isSchedulerItemsFocused;
            }
            set
            {
                SetProperty(ref _isSchedulerItemsFocused, value, "IsSchedulerItemsFocused");
            }
        }

        public BaseSchedulerViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public DateTime CurrentTime
        {
            // Because the timer raises CurrentTime every second, bindings read DateTime.Now again
            // each time.
            get { return DateTime.Now; }
        }

        public bool CanMoveUp
        {
            get { return _CanMoveUp; }
            private set { SetProperty(ref _CanMoveUp, value, "CanMoveUp"); }
        }
        public bool CanMoveDown
        {
            get { return _CanMoveDown; }
            private set { SetProperty(ref _CanMoveDown, value, "CanMoveDown"); }
        }

        #endregion
    }
}
