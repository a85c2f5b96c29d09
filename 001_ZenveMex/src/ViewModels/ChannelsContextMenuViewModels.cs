/*
 * View models for context menus. Items carry a header, hot key, command and selected/enabled
 * flags, and a generic menu keeps an observable item list with one SelectedItem. The menu handles
 * its own PropertyChanging and PropertyChanged events to move the IsSelected flag between items.
 * The channel subclasses add only scale factors and a geometry.
 */
using ProgDvbNet;
using ZenveMex.Common;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ZenveMex.ViewModels
{
    /// <summary>
    /// Items start enabled unless the constructor passes false.
    /// </summary>
    public class ContextMenuItemViewModel: BaseViewModel
    {
        bool _isSelected;
        ICommand _command;
        bool _isEnabled = true;

        public ContextMenuItemViewModel(string header, COSDManager.EKeys hotKey, bool enabled, ICommand command)
        {
            this.Header = header;
            this.Command = command;
            this.HotKey = hotKey;
            this.IsEnabled = enabled;
        }

        public string Header { get; private set; }
        public ICommand Command { get { return _command; } private set { SetProperty(ref _command, value); } }
        public COSDManager.EKeys HotKey { get; private set; }
        public bool IsSelected { get { return _isSelected; } set { SetProperty(ref _isSelected, value); } }
        public bool IsEnabled { get { return _isEnabled; } set { SetProperty(ref _isEnabled, value); } }
    }

    public class ContextMenuViewModel<T> : BaseViewModel where T : ContextMenuItemViewModel
    {
        T _selectedItem;
        public ContextMenuViewModel()
        {
            // Both handlers are attached before any selection is set, so every SelectedItem change
            // passes through them.
            this.PropertyChanging += this.ChannelsContextMenuViewModel_PropertyChanging;
            this.PropertyChanged += this.ChannelsContextMenuViewModel_PropertyChanged;
            Items = new ObservableCollection<T>();
        }

        /// <summary>
        /// While SelectedItem still holds the outgoing item, this clears its flag, so at most one
        /// item stays marked.
        /// </summary>
        private void ChannelsContextMenuViewModel_PropertyChanging(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem" && this.SelectedItem != null)
            {
                this.SelectedItem.IsSelected = false;
            }
        }

        /// <summary>
        /// Runs after the new item is stored and marks it selected; setting SelectedItem to null
        /// marks nothing.
        /// </summary>
        private void ChannelsContextMenuViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem" && this.SelectedItem != null)
            {
                this.SelectedItem.IsSelected = true;
            }
        }

        public T SelectedItem { get { return _selectedItem; } set { SetProperty(ref _selectedItem, value); } }
        public ObservableCollection<T> Items { get; private set; }
    }

    /// <summary>
    /// Adds nothing to its base and only fixes the item type for channel menus.
    /// </summary>
    public class ChannelsContextMenuItemViewModel: ContextMenuItemViewModel
    {
        public ChannelsContextMenuItemViewModel(string header, COSDManager.EKeys hotKey, bool enabled, ICommand command)
            : base(header, hotKey, enabled, command)
        {
        }
    }

    /// <summary>
    /// The scale and geometry values are plain properties with no change notification.
    /// </summary>
    public class ChannelsContextMenuViewModel : ContextMenuViewModel<ChannelsContextMenuItemViewModel>
    {
        public double ScaleY { get; set; }
        public double ScaleX { get; set; }
        public Geometry PathData { get; set; }
    }
}
