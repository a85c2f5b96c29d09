/*
 * Wraps a MenuItemModel for data binding, forwards most properties to it and raises change
 * notifications. Child view models are produced from the model's ChildItems through
 * ObservableViewModelCollection, each created with this item as its parent, so the view-model tree
 * mirrors the model tree. Only the root holds a focus manager; descendants reach it through their
 * parents. When an item gains focus, it switches the owning menu to Menu mode and registers itself
 * as the manager's focused item.
 */
using System;
using System.ComponentModel;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    public class MenuItemViewModel : BaseViewModel
    {
        private bool _isSelected;
        private bool _isFocused;
        /// <summary>
        /// Set only by the four-argument constructor. Children created by ChildItems use the
        /// three-argument constructor and leave it null.
        /// </summary>
        private LocalMenuFocusManager _focusManager;
        private LocalMenuViewModel _owner;

        public MenuItemViewModel(LocalMenuViewModel owner, MenuItemViewModel parentViewModel, MenuItemModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            ParentViewModel = parentViewModel;
            _owner = owner;
            Model = model;
            // The factory passes this object as the parent, which FocusManager relies on to reach
            // the root's manager.
            ChildItems = new ObservableViewModelCollection<MenuItemViewModel, MenuItemModel, MenuItemModel>(model.ChildItems, m => new MenuItemViewModel(owner, this, m));
            PropertyChanged += MenuItemViewModel_PropertyChanged;
        }

        public MenuItemViewModel(LocalMenuViewModel owner, MenuItemViewModel parentViewModel, MenuItemModel model, LocalMenuFocusManager focusManager)
            : this(owner, parentViewModel, model)
        {
            _focusManager = focusManager;
        }

        private MenuItemModel Model { get; set; }

        private void MenuItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to this object's own IsFocused notification, raised by SetProperty in the
            // IsFocused setter.
            if (e.PropertyName == "IsFocused")
            {
                if (IsFocused && FocusManager != null)
                {
                    FocusManager.FocusedItem = this;
                }
            }
        }

        /// <summary>
        /// Walks up the parent chain to the root. It returns null if the root was built without a
        /// manager.
        /// </summary>
        public LocalMenuFocusManager FocusManager
        {
            get
            {
                if (ParentViewModel != null)
                    return ParentViewModel.FocusManager;
                return _focusManager;
            }
        }

        public MenuItemViewModel ParentViewModel { get; set; }

        public ObservableViewModelCollection<MenuItemViewModel, MenuItemModel, MenuItemModel> ChildItems { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsEnabled
        {
            // A non-null IsEnabledFunc overrides the stored flag and is evaluated on every read.
            get { return Model.IsEnabledFunc == null ? Model.IsEnabled : Model.IsEnabledFunc.Invoke(); }
            set
            {
                // When a function computes the value, assignments are ignored and no notification
                // is raised.
                if (Model.IsEnabledFunc != null)
                    return;
                Model.IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsChecked
        {
            get { return Model.IsCheckedFunc == null ? Model.IsChecked : Model.IsCheckedFunc.Invoke(); }
            set
            {
                if (Model.IsCheckedFunc != null)
                    return;
                Model.IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsCheckable
        {
            get { return Model.IsCheckable; }
            set
            {
                // Notifies only on a real change, whereas IsEnabled, IsChecked, Header and Hotkey
                // notify on every assignment.
                if (Model.IsCheckable == value)
                    return;
                Model.IsCheckable = value;
                OnPropertyChanged("IsCheckable");
            }
        }

        public bool IsRadio
        {
            get { return Model.IsRadio; }
            set
            {
                if (Model.IsRadio == value)
                    return;
                Model.IsRadio = value;
                OnPropertyChanged("IsRadio");
            }
        }

        public string Header
        {
            get { return Model.Header; }
            set
            {
                Model.Header = value;
                OnPropertyChanged("Header");
            }
        }

        public int Hotkey
        {
            get { return Model.Hotkey; }
            set
            {
                Model.Hotkey = value;
                OnPropertyChanged("Hotkey");
            }
        }

        public bool HasHotkey
        {
            // Only -1 means no hotkey; 0 counts as a hotkey.
            get { return Hotkey != -1; }
        }

        public bool IsBack
        {
            get { return false; }
        }

        public Action Action { get { return Model.Action; } }

        public string Hint { get { return Model.Hint; } }

        public bool HasHint
        {
            get { return !string.IsNullOrEmpty(Model.Hint); }
        }

        public bool CloseMenu
        {
            get { return Model.CloseMenu; }
        }

        public bool IsFocused
        {
            get { return _isFocused; }
            set
            {
                // The mode is switched before the property changes, so IsFocused handlers already
                // see Menu mode. Losing focus leaves the mode unchanged.
                if (value)
                    _owner.CurrentMode = LocalMenuMode.Menu;

                SetProperty(ref _isFocused, value, "IsFocused");
            }
        }

    }
}
