/*
 * Plain holder for the current programme's name, description, time, progress and time left, and
 * for the names and times of the next two programmes; it has no base class and raises no change
 * notifications.
 */
using System.Windows.Threading;
using System.Windows;
using CommonWin32;
using ZenveMex.Misc;
using EPG;

namespace ZenveMex.ViewModels
{
    public class ProgrammInfoViewModel
    {
        public string CurrentEpgEventName { get; set; }
        public string CurrentEpgEventDescription { get; set; }
        public string CurrentEpgEventTime { get; set; }
        public double CurrentEpgEventProgress { get; set; }
        public string CurrentEpgEventLeftTime { get; set; }

        public string NextEpgEvent1Time { get; set; }
        public string NextEpgEvent1Name { get; set; }

        public string NextEpgEvent2Time { get; set; }
        public string NextEpgEvent2Name { get; set; }
    }
}
