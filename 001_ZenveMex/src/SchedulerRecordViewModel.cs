/*
 * Creates or edits a scheduled recording. ModelChanged fills the channel-mode captions and
 * final-action choices, then loads the name, file name and mode from the model. DoOk turns the
 * form back into an Item: it resolves the channel, rejects bad file names, converts local start
 * and period-end times to UTC and collects the checked weekdays. It then loops over overlapping
 * records, refusing ones on other channels unless a free tuner is available and offering to merge
 * ones on the same channel. Finally it writes the model and sets DialogResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ProgDvbNet;
using ProgDvbNet.Actions;
using ProgDvbCommon;
using Win.Scheduler;
using Loc = ProgDvbNet.Loc;

namespace ZenveMex
{
    public class SchedulerRecordViewModel : BaseSchedulerViewModel
    {

        #region Private properties
        /// <summary>
        /// Captions for the four channel modes, in the order Normal, NormalAndMute,
        /// BackgroundRecord, Child. DoOk and ModelChanged map indices 0 to 3 to these modes, so the
        /// order must not change.
        /// </summary>
        private List<String> _ChannelTypes = new List<string>();
        private String _ChannelHint;
        private String _Name;
        private Int32 _SelectedChannelTypeIndex;
        private String _FileName;
        private String _FileNameHint;
        private string _SelectedFinalAction;
        private Int32 _SelectedFinalActionIndex;
        /// <summary>
        /// Lazy query over the keys of m_FinalCommands, run again on each enumeration.
        /// </summary>
        private IEnumerable<string> _FinalActions;

        /// <summary>
        /// Maps each final-action caption to its command. It is kept sorted by caption, so list
        /// positions follow caption order rather than the order of insertion.
        /// </summary>
        private SortedDictionary<string, ECommand> m_FinalCommands =
            new SortedDictionary<string, ECommand>();

        private DateTime _untilDate;
        #endregion

        #region Local methods

        #region Public Propertes
        public String Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        public String FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                OnPropertyChanged("FileName");
            }
        }
        public String ChannelHint
        {
            get { return _ChannelHint; }
            set
            {
                _ChannelHint = value;
                OnPropertyChanged("ChannelHint");
            }
        }
        public IEnumerable<String> ChannelTypes
        {
            get { return _ChannelTypes; }
        }
        public Int32 SelectedChannelTypeIndex
        {
            get { return _SelectedChannelTypeIndex; }
            set
            {
                _SelectedChannelTypeIndex = value;
                OnPropertyChanged("SelectedChannelTypeIndex");
            }
        }
        public String SelectedChannelType
        {
            get
            {
                // -1 means nothing is selected and gives an empty string; any other index must lie
                // within the four captions.
                if (_SelectedChannelTypeIndex != -1)
                {
                    return _ChannelTypes[_SelectedChannelTypeIndex];
                }
                else
                {
                    return String.Empty;
                }
            }
        }
        public String FileNameHint
        {
            get { return _FileNameHint; }
            set
            {
                _FileNameHint = value;
                OnPropertyChanged("FileNameHint");
            }
        }
        public IEnumerable<String> FinalActions
        {
            get { return _FinalActions; }
        }
        public String SelectedFinalAction
        {
            get { return _SelectedFinalAction; }
            set
            {
                _SelectedFinalAction = value;
                OnPropertyChanged("SelectedFinalAction");
            }
        }

        public Int32 SelectedFinalActionIndex
        {
            get { return _SelectedFinalActionIndex; }
            set
            {
                _SelectedFinalActionIndex = value;
                OnPropertyChanged("SelectedFinalActionIndex");
            }
        }

        /// <summary>
        /// The weekday properties read and write _Days slots 0 to 6, in the order their names give
        /// from Sunday to Saturday, and each raises only its own name.
        /// </summary>
        public Boolean OnSundays
        {
            get { return _Days[0].IsChecked; }
            set
            {
                _Days[0].IsChecked = value;
                OnPropertyChanged("OnSundays");
            }
        }

        public Boolean OnMondays
        {
            get { return _Days[1].IsChecked; }
            set
            {
                _Days[1].IsChecked = value;
                OnPropertyChanged("OnMondays");
            }
        }

        public Boolean OnTuesdays
        {
            get { return _Days[2].IsChecked; }
            set
            {
                _Days[2].IsChecked = value;
                OnPropertyChanged("OnTuesdays");
            }
        }

        public Boolean OnWednesdays
        {
            get { return _Days[3].IsChecked; }
            set
            {
                _Days[3].IsChecked = value;
                OnPropertyChanged("OnWednesdays");
            }
        }

        public Boolean OnThursdays
        {
            get { return _Days[4].IsChecked; }
            set
            {
                _Days[4].IsChecked = value;
                OnPropertyChanged("OnThursdays");
            }
        }

        public Boolean OnFridays
        {
            get { return _Days[5].IsChecked; }
            set
            {
                _Days[5].IsChecked = value;
                OnPropertyChanged("OnFridays");
            }
        }

        public Boolean OnSaturdays
        {
            get { return _Days[6].IsChecked; }
            set
            {
                _Days[6].IsChecked = value;
                OnPropertyChanged("OnSaturdays");
            }
        }
        public DateTime UntilDate
        {
            get
            {
                return _untilDate;
            }
            set
            {
                SetProperty(ref _untilDate, value, "UntilDate"); 
            }
        }
        #endregion

        public SchedulerRecordViewModel(Item model)
            : base(model)
        {
        }

        /// <summary>
        /// Returns without closing when the channel name is unknown, the file name has bad
        /// characters or an overlap on another channel is refused. DialogResult is false only when
        /// the user declines a merge.
        /// </summary>
        protected override void DoOk(object obj)
        {
            // StartDate and StartTime are read as local time and converted to UTC; for example,
            // 20:30 on a UTC+2 machine becomes 18:30 UTC.
            DateTime dt = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, StartTime.Hours,
                                       StartTime.Minutes, StartTime.Seconds).ToUniversalTime();
            // The duration adds whole days to the time part, milliseconds included. With no final
            // action selected the finish command is None; otherwise the caption must be a key of
            // m_FinalCommands.
            Item sch = new Item(
                EType.Record, dt)
                {
                    m_Duration = new TimeSpan(DurationDays, DurationTime.Hours, DurationTime.Minutes,
                                              DurationTime.Seconds, DurationTime.Milliseconds),
                    m_FinishCommand =
                        SelectedFinalAction == null ? ECommand.None : m_FinalCommands[SelectedFinalAction]
                };
            // Names are compared trimmed and case-insensitively, so only a real rename triggers a
            // lookup. Otherwise the first channel is kept: m_iniChannelData for a new record, or
            // the model's channel when editing.
            if (ChannelName.Trim().ToLower() != m_iniChannelName.Trim().ToLower())
            {
                // field with name validation
                if (Functions.GetChannelByName(ChannelName, out sch.m_ChannelID) == false)
                {                    
                    ZenveMex.UserControls.MessageBox.Show(
                        Loc.GetString("Scheduler_The channel is not found"), Loc.GetString("MessageBoxCaption_Error"),
                        ZenveMex.UserControls.MessageBoxType.Warning);
                    
                    return;
                }
            }
            else
            {
                if (_model == null)
                {
                    sch.m_ChannelID = m_iniChannelData;
                }
                else
                {
                    sch.m_ChannelID = _model.m_ChannelID;
                }
            }
            sch.m_Name = Name;
            sch.m_FileName = FileName;

            //  prepare model for the conflict checking loop.
            switch (SelectedChannelTypeIndex)
            {
                // Indices follow the _ChannelTypes order; any other index leaves m_SetChannelType
                // as the new Item had it.
                case 0:
                    sch.m_SetChannelType = ESetChannelMode.Normal;
                    break;
                case 1:
                    sch.m_SetChannelType = ESetChannelMode.NormalAndMute;
                    break;
                case 2:
                    sch.m_SetChannelType = ESetChannelMode.BackgroundRecord;
                    break;
                case 3:
                    sch.m_SetChannelType = ESetChannelMode.Child;
                    break;
            }

            // An empty file name passes; any other name must come back unchanged from
            // FixBadCharsForFileName.
            if ((Tools.RecordFileNameGenerator._m.FixBadCharsForFileName(sch.m_FileName, true) != sch.m_FileName) && (sch.m_FileName != ""))
            {
                ZenveMex.UserControls.MessageBox.Show(
                    Loc.GetString("EPG_File name has incorrect characters. Please correct it before proceed"), Loc.GetString("MessageBoxCaption_Error"),
                    ZenveMex.UserControls.MessageBoxType.Error);

                return;
            }

            sch.m_Period = GetPeriodMode();


            // Weekday numbers follow DayOfWeek, with Sunday as 0. For example, Monday and Friday
            // checked give [1, 5], and no day checked stores null.
            List<int> arr = new List<int>();
            for (int i = 0; i < 7; i++)
            {
                if (_Days[GetIndexOfDayOfWeek((DayOfWeek)i)].IsChecked)
                {
                    arr.Add(i);
                }
            }
            sch.m_PeriodDays = arr.Count > 0 ? arr.ToArray() : null;
            
            // MinValue stands for no end date.
            sch.m_UtcEndPeriodDateTime = DateTime.MinValue;
            if (IsPeriodicityEndTime)
            {
                sch.m_UtcEndPeriodDateTime = PeriodicityEndTime;
                // The end keeps only the date of PeriodicityEndTime and takes the start's time of
                // day, read as local and converted to UTC.
                sch.m_UtcEndPeriodDateTime = new DateTime(sch.m_UtcEndPeriodDateTime.Year, sch.m_UtcEndPeriodDateTime.Month, sch.m_UtcEndPeriodDateTime.Day,
                                  StartTime.Hours, StartTime.Minutes, StartTime.Seconds).ToUniversalTime();
            }

            //  check the conflicts. 
            Item schIntersect;
            Boolean intersected;
            // The loop repeats because merging makes the record longer, which can make it overlap
            // further records. It stops when no overlap is left, an overlap is accepted or the user
            // declines a merge.
            do
            {
                // Each pass looks for one record that overlaps the current, possibly merged, sch.
                schIntersect = List.FindRecordIntersection(sch, _model);
                intersected = (schIntersect != null);
                if (intersected)
                {
                    // check for the conflicting records.
                    Boolean bDifferentChannels = schIntersect.m_ChannelID.CompareIDes(sch.m_ChannelID) != 0;
                    // Devices are compared only when the channels differ; for the same channel the
                    // flag stays false.
                    Boolean bDifferentDevices = bDifferentChannels;
                    if (bDifferentChannels)
                    {
                        bDifferentDevices = sch.m_ChannelID.m_DevID.Compare(schIntersect.m_ChannelID.m_DevID) != 0;
                    }
                    // check if intersection acceptable
                    if (bDifferentChannels)
                    {
                        // different device with a free tuner
                        if ((CSchedulerClass.m_TunerCount2 > 1) & (bDifferentDevices))
                            intersected = !(CSchedulerClass._m.GetFreeTunerCount() > 0);
                        // The overlap stands only with more than one tuner, a different device and
                        // a free tuner. Any other overlap with another channel shows the error and
                        // keeps the dialog open.
                        if (intersected)
                        {
                            ZenveMex.UserControls.MessageBox.Show(
                                Loc.GetString("EPG_Time of this record intersects with time of following record") + "\n\n" + schIntersect.m_Name,
                                Loc.GetString("MessageBoxCaption_Error"),
                                ZenveMex.UserControls.MessageBoxType.Error);

                            return;
                        }
                    }
                    else
                    {
                        // For the same channel the user may merge; declining leaves intersected
                        // true, so the loop ends and DialogResult becomes false.
                        bool? res = ZenveMex.UserControls.MessageBox.Show(
                            Loc.GetString("EPG_Time of this record intersects with time of following record")
                            + "\n\n" + schIntersect.m_Name + "\n\n"
                            + Loc.GetString("EPG_Do you want to join the records"), Loc.GetWpfString("Msg_Confirmation"),
                            Loc.GetWpfString("Msg_Yes"), Loc.GetWpfString("Msg_No"),
                            ZenveMex.UserControls.MessageBoxType.Confirmation);
                        if (res != true)
                        {
                            break;
                        }
                        // tune up the model; the list's start reads back in local time, so both are compared in UTC
                        DateTime joinStart = schIntersect.m_UtcStartTime.ToUniversalTime();
                        // The merged span runs from the earlier start to the later end. For
                        // example, 20:00 to 21:00 joined with 20:30 to 22:00 keeps the 20:00 start
                        // and ends at 22:00, a duration of 2 hours.
                        DateTime joinEnd = sch.m_UtcStartTime + sch.m_Duration;
                        if (joinStart + schIntersect.m_Duration > joinEnd)
                        {
                            joinEnd = joinStart + schIntersect.m_Duration;
                        }
                        if (joinStart < sch.m_UtcStartTime)
                        {
                            sch.m_UtcStartTime = joinStart;
                        }
                        sch.m_Duration = joinEnd - sch.m_UtcStartTime;
                        // The absorbed record leaves the scheduler list, then the next pass checks
                        // the longer span for further overlaps.
                        List.Remove(schIntersect);
                    }
                }
            }
            while (intersected);

            // A new record becomes the model; an existing model object is kept and overwritten
            // with the loop result.
            if (_model == null)
            {
                _model = sch;
            }
            else
            {
                // write the loop result.
                _model.Assing(sch);
            }
            // An accepted overlap, or no overlap at all, ends the loop with intersected false.
            DialogResult = intersected ? false : true;
            base.DoOk(obj);
        }

        /// <summary>
        /// Rebuilds both option lists on each model change. The Clear calls matter because
        /// SortedDictionary.Add throws on a repeated caption.
        /// </summary>
        protected override void ModelChanged()
        {
            base.ModelChanged();

            _ChannelTypes.Clear();
            _ChannelTypes.Add(ProgDvbNet.Actions.CActionList._m.Sch_GetCaptionOfCommand(ECommand.ChangeChannel, ESetChannelMode.Normal));
            _ChannelTypes.Add(ProgDvbNet.Loc.GetString("Scheduler_ChangeChannelAndMute"));
            _ChannelTypes.Add(ProgDvbNet.Actions.CActionList._m.Sch_GetCaptionOfCommand(ECommand.ChangeChannel, ESetChannelMode.BackgroundRecord));
            _ChannelTypes.Add(ProgDvbNet.Actions.CActionList._m.Sch_GetCaptionOfCommand(ECommand.ChangeChannel, ESetChannelMode.Child));
            // Starts at Normal; the model's mode below overrides this only for the other three
            // modes.
            SelectedChannelTypeIndex = 0;
            CAction act = ProgDvbNet.Actions.CActionList._m.FindByAlias(
                ProgDvbNet.Actions.CActionList._m.Sch_GetActionByCommand(ECommand.ChangeChannel,
                                                                         ESetChannelMode.Normal));
            // The hint comes from the action behind a normal channel change, and is empty when
            // that action is not found.
            ChannelHint = act != null ? act.GetParamHint() : "";
            act = null;
            FileNameHint = act != null ? act.GetParamHint() : "";

            //  Fill in main properties
            m_FinalCommands.Clear();
            m_FinalCommands.Add("", ECommand.None);
            m_FinalCommands.Add(
                ProgDvbNet.Actions.CActionList._m.Sch_GetCaptionOfCommand(ECommand.StandBy,
                                                                         ESetChannelMode.Normal),
                ECommand.StandBy);
            m_FinalCommands.Add(
                ProgDvbNet.Actions.CActionList._m.Sch_GetCaptionOfCommand(ECommand.Hibernate,
                                                                         ESetChannelMode.Normal),
                ECommand.Hibernate);
            m_FinalCommands.Add(
                ProgDvbNet.Actions.CActionList._m.Sch_GetCaptionOfCommand(ECommand.PowerOff,
                                                                         ESetChannelMode.Normal),
                ECommand.PowerOff);
            _FinalActions = from finalAction in m_FinalCommands select finalAction.Key;

            //  fill in command at the end
            if (_model != null)
            {
                // A model without a file name gets one generated from the channel playing now.
                if (string.IsNullOrEmpty(_model.m_FileName))
                {
                    MakeRecordFileName();
                }
                else
                {
                    FileName = _model.m_FileName;
                }
                Name = _model.m_Name;
                // Normal has no case because index 0 is already selected.
                switch (_model.m_SetChannelType)
                {
                    case ESetChannelMode.BackgroundRecord:
                        SelectedChannelTypeIndex = 2;
                        break;
                    case ESetChannelMode.Child:
                        SelectedChannelTypeIndex = 3;
                        break;
                    case ESetChannelMode.NormalAndMute:
                        SelectedChannelTypeIndex = 1;
                        break;
                }
            }
            else
            {
                MakeRecordFileName();
            }

            // -1 means nothing is selected; index 0 then picks the first caption in sorted order.
            if (SelectedFinalActionIndex == -1)
                SelectedFinalActionIndex = 0;
        }

        /// <summary>
        /// Uses the channel playing now and the current local time, not the record's channel or
        /// start. With no current channel, both the EPG parameters and the channel passed to Make
        /// are null.
        /// </summary>
        private void MakeRecordFileName()
        {
            BaseTypes.Channel curChan = ProgDvbEngine.Engine.GetCurrentChannel();
            Tools.RecordFileNameGenerator.EpgParams par = null;
            if(null != curChan)
            {
                par = EPG.EpgInstance.GetEpgItemForRecord(curChan.m_ID, (CrossPlatformCpp.ChannelTime.UtcNow()));      
            }
            FileName = Tools.RecordFileNameGenerator._m.Make(CMyOptions._m.m_RecordFormat, curChan, par, System.DateTime.Now);

        }
        #endregion
    }
}
