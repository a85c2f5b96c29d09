/*
 * Keeps one channel's row of an EPG grid. Each EpgEvent of the channel is wrapped in an
 * EpgTelecastViewModel and held in TelecastList, and VisibleTelecastList holds the subset that
 * overlaps the grid's time window. The window starts at the grid's StartViewDate, and its length
 * comes from ViewSize and the grid's Scale; a change to the grid's StartViewDate or to ViewSize
 * reruns RefreshVisibleTelecastList. Selection runs both ways: a telecast's IsSelected change sets
 * SelectedTelecastItem, and setting SelectedTelecastItem flips the old and new items' IsSelected
 * flags through this row's own change events. The row's commands come straight from the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using ProgDvbCommon;
using ZenveMex.Common;
using BaseTypes;
using EPG.Data;

namespace ZenveMex
{
    public class EpgRowViewModel : BaseViewModel
    {
        readonly EpgChannel _model;
        bool _isCurrent;
        bool _showHeader;
        readonly string _header;
        readonly EPGGridViewModel _rows;
        /// <summary>
        /// Stays at DateTime.MinValue until the first refresh that gets past the zero check, and
        /// until then no event counts as visible.
        /// </summary>
        private DateTime _endViewDate; //được tính toán bởi StartViewDate + vienSize và scale.
        /// <summary>
        /// Zero until set; while it is zero, refreshes return early and leave the visible list as
        /// it is.
        /// </summary>
        private int _viewSize;
        private bool _isSelected;

        private readonly ObservableCollection<EpgTelecastViewModel> _telecastList =
            new ObservableCollection<EpgTelecastViewModel>();

        private readonly ObservableCollection<EpgTelecastViewModel> _visibleTelecastList =
            new ObservableCollection<EpgTelecastViewModel>();

        private EpgTelecastViewModel _selectedTelecastItem;

        private readonly ObservableCollection<EpgRecordViewModel> _recordList =
            new ObservableCollection<EpgRecordViewModel>();

        /// <summary>
        /// Index is set once from how many rows the grid holds at construction and is never
        /// updated. The telecasts are added while _endViewDate is still at its minimum, so none of
        /// them enter the visible list here; the first nonzero ViewSize or a grid StartViewDate
        /// change fills it.
        /// </summary>
        public EpgRowViewModel(EpgChannel model, string header, EPGGridViewModel rows)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (rows == null) throw new ArgumentNullException("rows");
            if (!string.IsNullOrEmpty(header))
            {
                _showHeader = true;
                _header = header;
            }
            _model = model;
            _rows = rows;
            Index = rows.Items.Count;

            foreach (var evt in _model.Events)
            {
                AddTelecast(evt);
            }
            _rows.PropertyChanged += Rows_PropertyChanged;
            PropertyChanged += EpgRowViewModel_PropertyChanged;
            PropertyChanging += EpgRowViewModel_PropertyChanging;
        }

        private void EpgRowViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTelecastItem")
            {
                if (_selectedTelecastItem != null) _selectedTelecastItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Handled on PropertyChanging, while the field still holds the outgoing item, so that item
        /// is unmarked before the Changed handler marks the new one.
        /// </summary>
        private void EpgRowViewModel_PropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTelecastItem")
                if (_selectedTelecastItem != null) _selectedTelecastItem.IsSelected = false;
        }

        /// <summary>
        /// Re-raised as this row's own change because the row's StartViewDate only reads through to
        /// the grid; the visible window is then recomputed.
        /// </summary>
        private void Rows_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StartViewDate")
            {
                OnPropertyChanged("StartViewDate");
                Refresh();
            }
        }

        public EChannelType ChannelType
        {
            get
            {
                // Tv and Radio pass through, and every other channel type is reported as Other.
                switch (Model.OrigenalChannel.GetChannelType())
                {
                    case EChannelType.Tv:
                        return EChannelType.Tv;
                    case EChannelType.Radio:
                        return EChannelType.Radio;
                    default:
                        return EChannelType.Other;
                }
            }
        }

        public DateTime StartViewDate
        {
            get { return _rows.StartViewDate;}
        }

        public int ViewSize
        {
            get { return _viewSize; }
            set
            {
                if (_viewSize == value) return;
                _viewSize = value;
                // The refresh runs before the notification, so listeners see the updated visible
                // list.
                RefreshVisibleTelecastList(_rows.Scale);
                OnPropertyChanged("ViewSize");
            }
        }

        public int Scale
        {
            get { return _rows.Scale; }
        }

        public string ChannelName
        {
            get { return _model.OrigenalChannel.m_Caption; }
            set
            {
                this._model.OrigenalChannel.m_Caption = value;
                OnPropertyChanged("ChannelName");
            }
        }

        public bool IsCurrent
        {
            get { return _isCurrent; }
            set
            {
                if (_isCurrent == value) return;
                _isCurrent = value;
                OnPropertyChanged("IsCurrent");
            }
        }

        public int Index { get; private set; }
        public EpgChannel Model
        {
            get { return _model; }
        }

        public int Number
        {
            get { return Model.OrigenalChannel.m_ChannelNumber; }
        }

        public EpgTelecastViewModel SelectedTelecastItem
        {
            get { return _selectedTelecastItem; }
            set { this.SetProperty(ref _selectedTelecastItem, value, "SelectedTelecastItem"); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                // Clearing the row's selection also drops its selected telecast, and the change
                // handlers then unmark that telecast.
                if(!_isSelected) SelectedTelecastItem = null;
                OnPropertyChanged("IsSelected");
            }
        }

        public string Header
        {
            get { return _header; }
        }

        public bool ShowHeader
        {
            get { return _showHeader; }
            set
            {
                _showHeader = value;
                OnPropertyChanged("ShowHeader");
            }
        }

        public ObservableCollection<EpgTelecastViewModel> VisibleTelecastList
        {
            get { return _visibleTelecastList; }
        }

        public ObservableCollection<EpgTelecastViewModel> TelecastList
        {
            get { return _telecastList; }
        }

        public ObservableCollection<EpgRecordViewModel> RecordList
        {
            get { return _recordList; }
        }

        /// <summary>
        /// Visible when the event overlaps the window at all, with strict bounds: for a 10:00–12:00
        /// window, an event starting 09:30 and lasting 45 minutes ends at 10:15 and shows, one
        /// ending exactly at 10:00 doesn't, and one starting at 12:00 doesn't.
        /// </summary>
        protected bool IsTelecastVisible(EpgEvent item)
        {
            DateTime itemStarTime = item.UtcTime;
            return (itemStarTime + item.Duration) > StartViewDate && itemStarTime < _endViewDate;
        }
        /// <summary>
        /// Same overlap test as IsTelecastVisible, read from the view model's StartTime instead of
        /// the event's UtcTime.
        /// </summary>
        protected bool IsItemVisible(EpgTelecastViewModel item)
        {
            DateTime itemStarTime = item.StartTime;
            return (itemStarTime + item.Duration) > StartViewDate && itemStarTime < _endViewDate;
        }

        protected void RefreshVisibleTelecastList(int scale)
        {
            if (double.IsNaN(_viewSize) || _viewSize == 0)
            {
                UILog.Log("_viewSize is NaN or Zero");
                return;
            }

            // Bind vào scale số giờ tương ứng với 1 game view (width) (Pixel).
            _endViewDate = (StartViewDate + ScaleManager.DXToTimeSpan(_viewSize, scale));
            // Both queries are turned into arrays first because the loops below change
            // _visibleTelecastList, which can't be changed while it is being enumerated. New items
            // must be in range and not already shown, so repeated refreshes don't add duplicates.
            var newVisibleScheduleSource = _telecastList.Where(item => IsItemVisible(item) && _visibleTelecastList.IndexOf(item) == -1).ToArray();
            // Bug 4171, có thể ko phải thông tin mới thêm vào. Và kiểm tra trùng trước khi add
            var oldItems = _visibleTelecastList.Where(item => !IsItemVisible(item)).ToArray();
            try
            {
                // Stale items are removed before any inserts, so the insertion index below counts
                // only items that stay.
                foreach (var item in oldItems)
                {
                    _visibleTelecastList.Remove(item);
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // With 10:00 and 11:00 shown, a 10:30 item has one earlier item and goes to index
                // 1, and a 09:30 item goes to index 0.
                foreach (var item in newVisibleScheduleSource)
                {
                    // In time order: a window moved back puts the earlier ones in front.
                    _visibleTelecastList.Insert(_visibleTelecastList.Count(v => v.StartTime < item.StartTime), item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends to the end of TelecastList and, if the event already falls in the window, to the
        /// end of VisibleTelecastList, without placing it by time.
        /// </summary>
        public void AddTelecast(EpgEvent telecast)
        {
            var tModel = new EpgTelecastViewModel(telecast);
            tModel.PropertyChanged += TelecastViewModel_PropertyChanged;
            _telecastList.Add(tModel);
            if (IsTelecastVisible(telecast))
            {
                _visibleTelecastList.Add(tModel);
            }
        }

        /// <summary>
        /// Pushes a telecast's selection up to the row: selecting it makes it SelectedTelecastItem,
        /// and deselecting any telecast sets SelectedTelecastItem to null.
        /// </summary>
        void TelecastViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           var vm = (EpgTelecastViewModel) sender;
            if (e.PropertyName == "IsSelected")
            {
                SelectedTelecastItem = vm.IsSelected ? vm : null;
            }
        }

        /// <summary>
        /// index addresses TelecastList only; the visible copy is appended at the end rather than
        /// placed by time.
        /// </summary>
        public void InsertTelecast(int index, EpgEvent telecast)
        {
            var tModel = new EpgTelecastViewModel(telecast);
            tModel.PropertyChanged += TelecastViewModel_PropertyChanged;
            _telecastList.Insert(index, tModel);
            if (IsTelecastVisible(telecast))
            {
                _visibleTelecastList.Add(tModel);
            }
        }

        public void Refresh()
        {
            RefreshVisibleTelecastList(_rows.Scale);
        }

        /// <summary>
        /// p indexes the full TelecastList, not the visible list.
        /// </summary>
        internal void RefreshTelecast(int p)
        {
            TelecastList[p].Refresh();
        }

        /// <summary>
        /// Every row returns the grid's own command instances, so one command object serves all
        /// rows.
        /// </summary>
        public ICommand RecordCommand
        {
            get { return _rows.RecordCommand; }
        }

        public ICommand SetReminderCommand
        {
            get { return _rows.SetReminderCommand; }
        }

        public ICommand WatchCommand { get { return _rows.WatchCommand; } }
        public ICommand EditDeleteCommand { get { return _rows.EditDeleteCommand; } }
    }
}
