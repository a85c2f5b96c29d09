/*
 * Holds the figures the time-shift popup shows as bindable properties, and every setter goes
 * through BaseViewModel's SetProperty rather than writing its field directly. The buffer size and
 * the begin, end, view and record times are kept as ready-made strings, while the buffer used is a
 * number.
 */
using ZenveMex.Common;

namespace ZenveMex.Models
{
    /// <summary>
    /// What the time-shift window shows of the buffer.
    /// </summary>
    public class TimeShiftBufferStatusModel : BaseViewModel
    {
        private int _bufferUsed;
        private string _bufferSize;
        private string _recordTime;
        private string _beginTime;
        private string _endTime;
        private string _viewTime;
        /// <summary>
        /// The three enabled flags are independent of one another, and nothing here ties them to
        /// whether the matching strings are set.
        /// </summary>
        private bool _isEnabledBuffer;
        private bool _isEnabledRecordTime;
        private bool _isEnabledViewTime;

        /// <summary>
        /// Callers format every time and size into text before setting it; only BufferUsed takes a
        /// raw number.
        /// </summary>
        public int BufferUsed { get { return _bufferUsed; } set { SetProperty(ref _bufferUsed, value); } }
        public string BufferSize { get { return _bufferSize; } set { SetProperty(ref _bufferSize, value); } }
        public string RecordTime { get { return _recordTime; } set { SetProperty(ref _recordTime, value); } }
        public string BeginTime { get { return _beginTime; } set { SetProperty(ref _beginTime, value); } }
        public string EndTime { get { return _endTime; } set { SetProperty(ref _endTime, value); } }
        public string ViewTime { get { return _viewTime; } set { SetProperty(ref _viewTime, value); } }
        public bool IsEnabledBuffer { get { return _isEnabledBuffer; } set { SetProperty(ref _isEnabledBuffer, value); } }
        public bool IsEnabledRecordTime { get { return _isEnabledRecordTime; } set { SetProperty(ref _isEnabledRecordTime, value); } }
        public bool IsEnabledViewTime { get { return _isEnabledViewTime; } set { SetProperty(ref _isEnabledViewTime, value); } }
    }
}
