/*
 * Holds one scheduler item's start, duration and type, and derives reminder, record and
 * running-now flags from them.
 */
using System;
using ZenveMex.Common;
using Win.Scheduler;

namespace ZenveMex
{
    public class EpgRecordViewModel : BaseViewModel
    {
        public int ItemID { get; set; }
        public DateTime RecordStartTime { get; set; }
        public TimeSpan RecordDuration { get; set; }
        public EType RecordType { get; set; }

        public bool IsReminder {
            get { return RecordType == EType.Reminder; }
        }

        public bool IsRecord
        {
            get { return RecordType == EType.Record; }
        }

        public bool IsActive {
            // Both bounds are exclusive and compared with UtcNow, so RecordStartTime is treated as
            // UTC; start 10:00 with a one-hour duration is active only strictly between 10:00 and
            // 11:00.
            get { return ((RecordStartTime < DateTime.UtcNow) && (DateTime.UtcNow < RecordStartTime.Add(RecordDuration))); }
        }
    }
}
