/*
 * Holds per-input traffic figures: audio, video, channel and total counters, the transport name,
 * and a Socket per filtered PID together with its streams. Socket instances are read from native
 * SSocket records. The two static PID arrays are shared by every instance and start null.
 */
namespace ProgDvbEngine
{
    using System.Collections.Generic;

    public class CInputTrafficInformation
    {
        public static bool[] m_Pids_Crypted = null;
        public static long[] m_Pids_TrafficCounter = null;
        public int m_MaxFilterCount;
        public List<Socket> m_Sockets;
        public Socket m_RawTs;
        public long m_AudioTraffic;
        public long m_VideoTraffic;
        public long m_ChannelTraffic;
        public long m_DroppedChannelTraffic;
        public long m_TotalTraffic;
        public string m_TransportType;

        public class Socket
        {
            public int m_Pid;
            public EType m_Type;
            public long m_TraficCount;
            public List<Stream> m_Streams;

            /// <summary>
            /// Reads the pid at 0, the type at 4 and an i64 traffic count at 8, then the stream
            /// count at 0x10. A count of 0 or below skips the loop and leaves m_Streams empty.
            /// </summary>
            internal unsafe Socket(SInputTrafficInfo.SSocket* c)
            {
                this.m_Pid = *((int*) c);
                this.m_Type = (EType) (*((int*) (((byte*) c) + 4)));
                this.m_TraficCount = *((long*) (((byte*) c) + 8));
                this.m_Streams = new List<Stream>();
                if (0 < *((int*) (((byte*) c) + 0x10)))
                {
                    // The cursor starts at byte 24 and each record is 0x6c bytes: the unique ID
                    // sits 4 bytes before the cursor, the type at the cursor and the caption from
                    // cursor+4. For the second stream the cursor is at 132, so the ID is at 128,
                    // the type at 132 and the caption at 136.
                    byte* ssocketPtr = ((byte*) c) + 24;
                    int num = 0;
                    do
                    {
                        Stream item = new Stream();
                        item.m_Caption = new string((char*) (ssocketPtr + 4));
                        item.m_Type = (EType) (*((int*) ssocketPtr));
                        item.m_UniqID = *((int*) (ssocketPtr - 4));
                        this.m_Streams.Add(item);
                        num++;
                        ssocketPtr += 0x6c;
                    }
                    while (num < *((int*) (((byte*) c) + 0x10)));
                }
            }

            public class Stream
            {
                public int m_UniqID;
                public EType m_Type;
                public string m_Caption;
            }

            public enum EType
            {
                RawTS = 5,
                Packet920 = 1,
                Packet184 = 0,
                TS = 4,
                PESSection = 3,
                PSISection = 2,
                None = -1
            }
        }
    }
}
