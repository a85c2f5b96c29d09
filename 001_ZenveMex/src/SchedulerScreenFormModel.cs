/*
 * Drives the scheduler screen: it owns the SchedulerViewModel that lists the entries and opens the
 * recording and reminder dialogs to add or edit entries. Deletes and clears against List go
 * through a confirmation box first. It also shows a local menu in the left or the right panel,
 * whichever CMyOptions._m.UI.m_bRightMenu chooses, swapping content through SetPanelContent and
 * RestorePanelContent. Its own PropertyChanged handler turns changes to CurrentLeftPanel or
 * CurrentRightPanel into visibility notifications: at once when a panel is filled, and after a
 * short timer when it is emptied. The constructor also passes itself to SchedulerView.SetForm.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Win.Scheduler;
using ZenveMex.Common;
using ProgDvbNet;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenveMex
{
    public class SchedulerScreenFormModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The entry list, shown as the first CurrentViewModel and put back whenever a dialog's
        /// ButtonPressed callback runs.
        /// </summary>
        readonly SchedulerViewModel _schedulerViewModel;

        // Commands
        DelegateCommand _editCommand;
        DelegateCommand _addRecordingCommand;
        DelegateCommand _addReminderCommand;
        /// <summary>
        /// Delays the visibility notifications after a panel is emptied; PanelChangedTimer_Tick
        /// stops it on its first tick.
        /// </summary>
        readonly DispatcherTimer _panelChangedTimer;
        DelegateCommand _showLocalMenuCommand;
        DelegateCommand _hideLocalMenuCommand;
        private object _currentLeftPanel;
        private object _currentRightPanel;
        /// <summary>
        /// Content saved by SetPanelContent when storeOldValue is true and put back by
        /// RestorePanelContent, with one field for each side.
        /// </summary>
        private object _oldLeftPanelContent;
        private object _oldRightPanelContent;

        BaseViewModel _currentViewModel;
        private readonly SchedulerLocalMenu _localMenu = new SchedulerLocalMenu();
        private bool _isLocalMenuFocused;
              
        #endregion

        #region Constructors

        public SchedulerScreenFormModel()
        {
            _schedulerViewModel = new SchedulerViewModel();
            _addRecordingCommand = new DelegateCommand(DoAddRecording);
            _addReminderCommand = new DelegateCommand(DoAddReminder);
            _editCommand = new DelegateCommand(DoEdit, CanDoEdit);
            _localMenu.CreateEpgMenu(this);
            
            _panelChangedTimer = new DispatcherTimer();
            // Uses half of the Milliseconds part of the animation duration, so a 400 ms animation
            // gives a 200 ms delay.
            _panelChangedTimer.Interval = TimeSpan.FromMilliseconds(UserControls.AnimatedContentControl.ContentChangeAnimationDuration.Milliseconds/2);
            _panelChangedTimer.IsEnabled = false;
            _panelChangedTimer.Tick += PanelChangedTimer_Tick;
           
            _showLocalMenuCommand = new DelegateCommand(x => ShowLocalMenu());
            _hideLocalMenuCommand = new DelegateCommand(x => HideLocalMenu());

            CurrentViewModel = _schedulerViewModel;
            PropertyChanged += SchedulerScreenFormModel_PropertyChanged;
            
            SchedulerView.SetForm(this);
        }
        
        private void SchedulerScreenFormModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentLeftPanel":
                    // A filled panel raises IsLocalMenuVisible and its visibility flag at once,
                    // while an emptied panel starts the timer so those notifications come only
                    // after the delay.
                    if (IsCurrentLeftPanelVisible)
                        RaiseLocalPanelRelatedEvents();
                    else
                    {
                        _panelChangedTimer.IsEnabled = true;
                        _panelChangedTimer.Start();

                    }
                    break;

                case "CurrentRightPanel":
                    if (IsCurrentRightPanelVisible)
                        RaiseLocalPanelRelatedEvents();
                    else
                    {
                        _panelChangedTimer.IsEnabled = true;
                        _panelChangedTimer.Start();
                    }
                    break;

            }
        }

        #endregion

        #region Private methods

        public void DoAddReminder(object obj)
        {
            // obj is cast to Item, so it must be null or an Item, and it becomes the view model's
            // starting model; ShowDialog is modal, so the code below runs after the dialog closes.
            var vm = new SchedulerReminderViewModel((Item)obj);
            vm.ButtonPressed = SchedulerReminderViewModelButtonPressed;

            var dlg = new Views.SchedulerReminderDialog(Views.ENewItemCase.TotalNew) { DataContext = vm };
            bool? res = dlg.ShowDialog();

            if (res == true)
            {
                // Only an accepted dialog is saved, and an error box is shown if List.Add reports
                // false.
                if (List.Add(null, vm.Model) == false)
                    UserControls.MessageBox.Show(Loc.GetString("SchedulerErrorDuringAddition"),
                        Loc.GetString("EPG_Error"), UserControls.MessageBoxType.Error);

            }
            
        }

        /// <summary>
        /// Given to the dialog view models as ButtonPressed, so a dialog button makes the entry
        /// list the CurrentViewModel again.
        /// </summary>
        void SchedulerReminderViewModelButtonPressed()
        {
            CurrentViewModel = _schedulerViewModel;
        }

        void SchedulerRecordViewModelButtonPressed()
        {
            CurrentViewModel = _schedulerViewModel;
        }

        public void DoAddRecording(object obj)
        {
           var vm = new SchedulerRecordViewModel((Item)obj);
           vm.ButtonPressed = SchedulerRecordViewModelButtonPressed;

           var dlg = new Views.SchedulerRecordingDialog(Views.ENewItemCase.TotalNew) { DataContext = vm };
           bool? res = dlg.ShowDialog();

           if (res == true)
           {
               if (List.Add(null, vm.Model) == false)
                   UserControls.MessageBox.Show(Loc.GetString("SchedulerErrorDuringAddition"),
                       Loc.GetString("EPG_Error"), UserControls.MessageBoxType.Error);

           }
            
        }

        /// <summary>
        /// EditCommand is enabled only when its parameter is not null.
        /// </summary>
        private static bool CanDoEdit(object obj)
        {
            return obj != null;
        }

        #endregion

        #region Internals Methods

        internal void DoDelete(object obj)
        {
            
            BaseSchedulerViewModel item;

            // Expects a list entry view model. Any other argument, including null, falls back to
            // the selected entry, and the method does nothing if none is selected.
            item = obj as BaseSchedulerViewModel;

            if (item == null && _schedulerViewModel.SelectedItem != null)
            {
                item = _schedulerViewModel.SelectedItem;
            }

            if (item == null)
                return;


            // Detail text for the confirmation, such as "#12 (date, time)", with the UTC start
            // shown in local time.
            var txt = string.Format("#{0} ({1}, {2})", item.Model.m_ID, item.Model.m_UtcStartTime.ToLocalTime().ToShortDateString(), item.Model.m_UtcStartTime.ToLocalTime().ToShortTimeString());

            var res = UserControls.MessageBox.Show(Loc.GetWpfString("Msg_DoYouWishToRemoveThisItem") + "\n" + txt, Loc.GetWpfString("Msg_Confirmation"),
                                                   Loc.GetWpfString("Msg_Yes"), Loc.GetWpfString("Msg_No"),
                                                   UserControls.MessageBoxType.Confirmation);

            // Only a true result (the Yes button) removes the entry.
            if (res == true)
            {
                List.Remove(item.Model);
            }
        }

        internal void DoClear()
        {

            // An empty list returns without asking.
            if (_schedulerViewModel.Items.Count == 0)
                return;

            var res = UserControls.MessageBox.Show(Loc.GetWpfString("Msg_DoYouWishToRemoveAllSchedulerEvents"), Loc.GetWpfString("Msg_Confirmation"),
                                                    Loc.GetWpfString("Msg_Yes"), Loc.GetWpfString("Msg_No"),
                                                    UserControls.MessageBoxType.Confirmation);

            if (res == true)
            {
                List.Clear();
            }
        }

        internal void DoEdit(object obj)
        {
            // Unlike DoDelete, obj here is cast to a raw Item rather than a view model. A null obj
            // falls back to the selected entry's model.
            if (obj == null && _schedulerViewModel.SelectedItem != null)
            {
                obj = _schedulerViewModel.SelectedItem.Model;
            }

            if (obj == null)
                return;

            var item = (Item)obj;

            // Only Record and Reminder entries open a dialog; any other type is ignored.
            switch (item.m_Type)
            {
                case EType.Record:
                    {
                        var vm = new SchedulerRecordViewModel(item);
                        vm.ButtonPressed = SchedulerRecordViewModelButtonPressed;

                        var dlg = new Views.SchedulerRecordingDialog(Views.ENewItemCase.Edit) { DataContext = vm };
                        bool? res = dlg.ShowDialog();

                        if (res == true)
                        {
                            // An accepted dialog either deleted the entry, which is then removed
                            // from List, or changed it. A changed entry is stored with
                            // SetItemAfterEdit, and the list is rebuilt so the selection follows
                            // the entry's ID.
                            if (dlg.bDeleted == true)
                            {
                                List.Remove(item);
                            }
                            else
                            {
                                List.SetItemAfterEdit(vm.Model);
                                _schedulerViewModel.UpdateList();
                            }
                        }
                    }
                    break;

                case EType.Reminder:
                    {
                        var vm = new SchedulerReminderViewModel(item);
                        vm.ButtonPressed = SchedulerReminderViewModelButtonPressed;

                        var dlg = new Views.SchedulerReminderDialog(Views.ENewItemCase.Edit) { DataContext = vm };
                        bool? res = dlg.ShowDialog();

                        if (res == true)
                        {
                            if (dlg.bDeleted == true)
                            {
                                List.Remove(item);
                            }
                            else
                            {
                                List.SetItemAfterEdit(vm.Model);
                                _schedulerViewModel.UpdateList();
                            }

                        }
                    }
                    break;
            }

        }
               
        #endregion

        #region Public methods

        internal bool IsCurrentItemSelected()
        {
            // True only when the list is not empty and the selected index is 0 or more.
            return _schedulerViewModel.SelectedItemIndex >= 0 && IsItemsPressent();
        }

        internal bool IsItemsPressent()
        {
            return _schedulerViewModel.Items.Count > 0;
        }

        public void AssignEventHandlers()
        {
            // An empty schedule shows the local menu; otherwise the menu is hidden.
            if (_schedulerViewModel.Items.Count == 0)
            {
                ShowLocalMenuCommand.Execute(null);
            }
            else
            {
                HideLocalMenuCommand.Execute(null);
            }
        }

        public void UnAssignEventHandlers()
        {
        }

        internal bool Focus()
        {
            // Moves focus to the local menu only when it is shown, and returns false otherwise.
            if (IsLocalMenuVisible)
            {
                IsLocalMenuFocused = true;
                return true;
            }

            return false;
        }
        #endregion

        #region Commands

        public ICommand AddRecordingCommand
        {
            get { return _addRecordingCommand; }
        }

        public ICommand AddReminderCommand
        {
            get { return _addReminderCommand; }
        }

        public ICommand EditCommand
        {
            get { return _editCommand; }
        }
     
        public ICommand ShowLocalMenuCommand
        {
            get
            {
                return _showLocalMenuCommand;
            }
        }

        public ICommand HideLocalMenuCommand
        {
            get
            {
                return _hideLocalMenuCommand;
            }
        }

        #endregion

        /// <summary>
        /// Gets whether local menu is visible on scheduler screen
        /// </summary>
        public bool IsLocalMenuVisible
        {
            get
            {
                // Checks only the side chosen by the option, and only whether it currently holds a
                // LocalMenuViewModel.
                if (CMyOptions._m.UI.m_bRightMenu)
                    return _currentRightPanel is ViewModels.LocalMenuViewModel;

                return _currentLeftPanel is ViewModels.LocalMenuViewModel;

            }

        }

        /// <summary>
        /// Gets or sets whether local menu is focused and ready to receive commands
        /// </summary>
        public bool IsLocalMenuFocused
        {

            get
            {
                return _isLocalMenuFocused;
            }
            set
            {
                SetProperty(ref _isLocalMenuFocused, value, "IsLocalMenuFocused");
            }

        }

        /// <summary>
        /// True, if A *LEFT* content is ATTACHED.
        /// False, if *LEFT* CP is NOT attached.
        /// </summary>
        public bool IsCurrentLeftPanelVisible
        {
            get
            {
                return _currentLeftPanel != null;
            }
        }
        
        /// <summary>
        /// True, if A *RIGHT* content is ATTACHED.
        /// False, if *Right* CP is NOT attached.
        /// </summary>
        public bool IsCurrentRightPanelVisible
        {
            get
            {
                return _currentRightPanel != null;
            }
        }

        /// <summary>
        /// Hides the scheduler Local Menu
        /// </summary>
        internal void HideLocalMenu()
        {
            // Sets the active side's panel to its saved content, which stays null unless
            // SetPanelContent was called with storeOldValue true.
            RestorePanelContent();
        }

        /// <summary>
        /// Shows the scheduler local menu
        /// </summary>
        void ShowLocalMenu()
        {
            // Does nothing when the menu is already shown; otherwise focus moves from the entry
            // list to the menu.
            if (IsLocalMenuVisible == false)
            {
                _schedulerViewModel.IsSchedulerItemsFocused = false;
                SetPanelContent(_localMenu.GetForShowLocalMenu(), false);
                IsLocalMenuFocused = true;
            }
        }

        /// <summary>
        /// Hiding gives focus back to the entry list, and showing takes the same steps as
        /// ShowLocalMenu.
        /// </summary>
        public void ToggleLocalMenuVisibility()
        {
            if (IsLocalMenuVisible)
            {
                HideLocalMenu();
                _schedulerViewModel.IsSchedulerItemsFocused = true;
            }
            else
            {
                _schedulerViewModel.IsSchedulerItemsFocused = false;
                SetPanelContent(_localMenu.GetForShowLocalMenu(), false);
                IsLocalMenuFocused = true;
            }
        }

        /// <summary>
        /// Writes only the panel chosen by the option. When storeOldValue is true, non-null current
        /// content is kept for RestorePanelContent.
        /// </summary>
        private void SetPanelContent(object content, bool storeOldValue)
        {
            if (CMyOptions._m.UI.m_bRightMenu)
            {
                if (_currentRightPanel != null & storeOldValue)
                {
                    _oldRightPanelContent = _currentRightPanel;
                }

                CurrentRightPanel = content;
            }
            else
            {
                if (_currentLeftPanel != null & storeOldValue)
                {
                    _oldLeftPanelContent = _currentLeftPanel;
                }

                CurrentLeftPanel = content;
            }

        }

        private void RestorePanelContent()
        {
            if (CMyOptions._m.UI.m_bRightMenu)
            {
                CurrentRightPanel = _oldRightPanelContent;
                _oldLeftPanelContent = null;
            }
            else
            {
                CurrentLeftPanel = _oldLeftPanelContent;
                _oldLeftPanelContent = null;
            }

        }
        
        private void PanelChangedTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer fires only once for each panel change.
            _panelChangedTimer.Stop();
            RaiseLocalPanelRelatedEvents();
        }
        
        /// <summary>
        /// Current attached object into CP *LEFT* content.
        /// </summary>
        public object CurrentLeftPanel
        {
            get
            {
                return _currentLeftPanel;
            }
            set
            {
                SetProperty(ref _currentLeftPanel, value, "CurrentLeftPanel");
            }
        }


        /// <summary>
        /// Current attached object into CP *RIGHT* content.
        /// </summary>
        public object CurrentRightPanel
        {
            get
            {
                return _currentRightPanel;
            }
            set
            {
                SetProperty(ref _currentRightPanel, value, "CurrentRightPanel");
            }
        }

        private void RaiseLocalPanelRelatedEvents()
        {
            // Only the active side's visibility flag is raised, together with IsLocalMenuVisible.
            OnPropertyChanged("IsLocalMenuVisible");

            if (CMyOptions._m.UI.m_bRightMenu)
            {
                OnPropertyChanged("IsCurrentRightPanelVisible");
            }
            else
            {
                OnPropertyChanged("IsCurrentLeftPanelVisible");
            }

                       
        }
        public BaseViewModel CurrentViewModel
        {
            get
            {
                return _currentViewModel;
            }
            set
            {
                SetProperty(ref _currentViewModel, value, "CurrentViewModel");
            }
        }
    }
}
