/*
 * Static playback controls that forward to Module1: pause, play, stop, jump to the first or last
 * position, and read the channel of the open TS file. CTimeShiftStatus and EType describe the
 * current playback position and its kind.
 */
namespace ProgDvbEngine
{
    using BaseTypes;
    using System;
    using System.Runtime.InteropServices;

    public partial struct Playback
    {
        public static void Pause()
        {
            Module1.Playback_Pause();
        }

        /// <summary>
        /// Plays a file or URL on the current graph; false when the engine refuses.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool Play(string fileName)
        {
            // fixed pins fileName and passes a pointer to its UTF-16 characters for this call
            // only; a null fileName passes a null pointer.
            fixed (char* name = fileName)
            {
                return Module1.Playback_Play(name);
            }
        }

        public static void Stop()
        {
            Module1.Playback_Stop();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool NavToEnd()
        {
            return Module1.Playback_Last();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool NavToBegin()
        {
            return Module1.Playback_First();
        }

        public static unsafe Channel GetTsFileChannel()
        {
            TChannel* channel = Module1.Playback_GetChannelFromTsFile();
            // When the engine has no channel this returns null rather than an empty Channel.
            if (channel == null)
            {
                return null;
            }
            return new Channel((void*) channel);
        }

        public class CTimeShiftStatus
        {
            public DateTime m_BeginTime;
            public DateTime m_EndTime;
            public DateTime m_ViewTime;
            public DateTime m_RecordTime;
            public DateTime m_StartRecordTime;
            public int m_BufferUsed;
            public DateTime m_UtcEngineStartTime;
            public DateTime m_UtcProviderStartTime;
            public EType m_Type;

            /// <summary>
            /// The five DateTime fields set here use MinValue to mean not set. m_UtcEngineStartTime
            /// and m_UtcProviderStartTime are left at default(DateTime), which is also MinValue, so
            /// all seven start equal. m_Type starts as PT_Channel.
            /// </summary>
            public CTimeShiftStatus([MarshalAs(UnmanagedType.U1)] bool reset)
            {
                this.m_RecordTime = DateTime.MinValue;
                this.m_BeginTime = DateTime.MinValue;
                this.m_EndTime = DateTime.MinValue;
                this.m_ViewTime = DateTime.MinValue;
                this.m_StartRecordTime = DateTime.MinValue;
                this.m_BufferUsed = 0;
                this.m_Type = EType.PT_Channel;
            }
        }

        public enum EType
        {
            PT_ChannelWithoutTimeShift = 4,
            PT_ClipOverNetModule = 3,
            PT_Clip = 2,
            PT_File = 1,
            PT_Channel = 0
        }
    }
}
