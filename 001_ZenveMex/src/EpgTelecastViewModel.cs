using System;
using BaseTypes;
using EPG;
using ZenveMex.Common;

namespace ZenveMex
{
    /// <summary>
    /// One programme of the guide. StartTime is UTC, as the event gives it; the texts are read in
    /// the guide's current language.
    /// </summary>
    public class EpgTelecastViewModel : BaseViewModel
    {
        bool _isSelected;

        public EpgTelecastViewModel(EpgEvent model)
        {
            Model = model;
        }

        public EpgEvent Model { get; private set; }
        public DateTime StartTime { get { return Model.UtcTime; } }
        public TimeSpan Duration { get { return Model.Duration; } }
        public DateTime LocalStartTime { get { return Model.UtcTime.ToLocalTime(); } }
        public DateTime LocalEndTime { get { return Model.UtcEndTime.ToLocalTime(); } }
        public string Caption { get { return Model.GetDefaultCaption(EpgInstance.MainStorage.MainBaseDefaultLanguage); } }
        public string Description { get { return Model.GetDefaultDescription(EpgInstance.MainStorage.MainBaseDefaultLanguage); } }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value, "IsSelected"); }
        }

        /// <summary>
        /// Re-reads the texts, after the guide language changed.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged("Caption");
            OnPropertyChanged("Description");
        }
    }
}
