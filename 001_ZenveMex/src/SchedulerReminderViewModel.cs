/*
 * View model for the reminder dialog: it shows the model's name as Program and, on OK, builds a
 * reminder Item from the dialog's date, duration, channel and weekday fields. It then either
 * adopts that Item as the model or copies it into the existing model before closing the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Win.Scheduler;
using ProgDvbNet;

namespace ZenveMex
{
    public class SchedulerReminderViewModel : BaseSchedulerViewModel
    {
        private string _program;

        public SchedulerReminderViewModel(Item model) :
            base(model)
        {
        }

        protected override void ModelChanged()
        {
            base.ModelChanged();

            // A new reminder has no model yet, so Program keeps its current value.
            if (_model != null)
                Program = Model.m_Name; 

        }

        protected override void DoOk(object obj)
        {
            var startDate = StartDate;
            // StartTime takes the time of day from StartDate; it is used again below for the
            // end-of-period time.
            StartTime = new TimeSpan(startDate.Hour,startDate.Minute, startDate.Second);
            
            startDate = StartDate;
            // Rebuilding the DateTime drops the milliseconds and gives Kind Unspecified, which
            // ToUniversalTime treats as local time.
            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, startDate.Hour, startDate.Minute, startDate.Second);
            var StartTimeUtc = startDate.ToUniversalTime();
            var item = new Item(EType.Reminder, StartTimeUtc);

            item.m_Duration= new TimeSpan(DurationDays, DurationTime.Hours, DurationTime.Minutes, DurationTime.Seconds,DurationTime.Milliseconds);

            var i = item;

            // Channel names are compared ignoring case and surrounding spaces. Only a changed name
            // is looked up, and an unknown name shows an error and returns without setting
            // DialogResult.
            if (ChannelName.Trim().ToLower() != m_iniChannelName.Trim().ToLower())
            {
                if (ProgDvbCommon.Functions.GetChannelByName(ChannelName, out i.m_ChannelID) == false)
                {
                    UserControls.MessageBox.Show(Loc.GetString("Scheduler_The channel is not found"),
                         Loc.GetString("MessageBoxCaption_Error"), UserControls.MessageBoxType.Error);

                    return;
                }
            }
            else
            {
                i.m_ChannelID= (_model != null) ? _model.m_ChannelID : m_iniChannelData;
            }
            
            i.m_Name = Program;
            i.m_Period = GetPeriodMode();

            // Walks DayOfWeek 0 (Sunday) to 6 (Saturday), maps each day to its checkbox index with
            // GetIndexOfDayOfWeek and keeps the indices whose box is checked. If no day is
            // checked, null is stored instead of an empty array.
            var query = from a in Enumerable.Range(0,7) 
                        select new { i = a, Day = GetIndexOfDayOfWeek((DayOfWeek)a) } into a 
                        where _Days[a.Day].IsChecked == true
                        select a.Day; 

            if (query.Any() == true)
            {
                i.m_PeriodDays = query.ToArray();
            }
            else
                i.m_PeriodDays = null;


            // DateTime.MinValue is stored when IsPeriodicityEndTime is false. Otherwise the date
            // from PeriodicityEndTime is combined with the start time of day and converted to UTC.
            i.m_UtcEndPeriodDateTime = DateTime.MinValue;
            
            if (IsPeriodicityEndTime)
            {
                i.m_UtcEndPeriodDateTime = PeriodicityEndTime;
                i.m_UtcEndPeriodDateTime = new DateTime(i.m_UtcEndPeriodDateTime.Year, i.m_UtcEndPeriodDateTime.Month, i.m_UtcEndPeriodDateTime.Day, StartTime.Hours, StartTime.Minutes, StartTime.Seconds).ToUniversalTime();
            }
            // A new reminder adopts the built item, while an existing one keeps its model object
            // and receives the new values through Assing.
            if (_model == null)
            {
                _model = i;
            }
            else
            {
                _model.Assing(i);               
            }

            DialogResult = true;
            base.DoOk(obj);
        }

        public string Program
        {
            get { return _program; }
            set { SetProperty(ref _program, value, "Program"); }
        }
    }
}
