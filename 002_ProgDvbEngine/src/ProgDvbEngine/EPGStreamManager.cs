namespace ProgDvbEngine
{
    using System;
    using BaseTypes;

    public class EPGStreamManager
    {
        public static int TotalReceivedCounter;

        /// <summary>
        /// One shared handler for all guide records; setting it also resets the received counter.
        /// </summary>
        public static COnEpgRecordUpdate OnEpgRecordUpdate = null;

        public static void SetCallbackFunc(COnEpgRecordUpdate c)
        {
            OnEpgRecordUpdate = c;
            TotalReceivedCounter = 0;
        }

        /// <summary>
        /// Reads the engine's event (SEpgEvent, 8984 bytes, packed): i32 size@0; ChannelID@4;
        /// i32 event ID@36; TDateTime UTC start@40; i64 duration in 100 ns units@48;
        /// w[4] language@56; w[256] caption@64; w[512] short description@576;
        /// w[3680] description@1600; i32 genre@8960; i32 parental rating@8964; u16 TID@8970;
        /// u16 NID or source ID@8972; u8 state text@8982.
        /// </summary>
        internal static unsafe EpgEvent EpgFromEngine(SEpgEvent* ev)
        {
            byte* b = (byte*)ev;
            EpgEvent e = new EpgEvent();
            e.m_EventID = *(int*)(b + 36);
            e.UtcTime = Module1.GetUtcTimeFromEngineFormat(*(TDateTime*)(b + 40));
            e.Duration = TimeSpan.FromTicks(*(long*)(b + 48));
            e.Language = new string((char*)(b + 56), 0, 4).TrimEnd('\0');
            e.Caption = new string((char*)(b + 64));
            e.ShortDescription = new string((char*)(b + 576));
            e.Description = new string((char*)(b + 1600));
            e.Genre = *(int*)(b + 8960);
            e.ParentalRating = *(int*)(b + 8964);
            return e;
        }

        public delegate void COnEpgRecordUpdate(NewEpgEventParams id, EpgEvent epgEvent);

        public struct NewEpgEventParams
        {
            public ChannelID ChannelID;
            public int TID;
            public int NID_SourceID;
            public bool FromEIT;
            public bool m_bIsStateText;
        }
    }
}
