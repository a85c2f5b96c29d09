namespace ProgDvbEngine
{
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
