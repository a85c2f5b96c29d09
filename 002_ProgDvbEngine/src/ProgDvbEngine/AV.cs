/*
 * Static AV wrappers that each make a single Module1 engine call and keep no state of their own,
 * together with the nested types used for AV settings, filter identities and buffer status.
 * GetRenderSupportedCaps converts both its argument and its result by numeric cast. CSettings and
 * CBuffersStatus are plain field bags with no logic, and CDsFilterInfo.Compare is the only method
 * on the nested classes.
 */
namespace ProgDvbEngine
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public partial struct AV
    {
        private static uint DVB_SOUND_OUT_ID = 0xff123456;

        public static void SetVolume2(int v, [MarshalAs(UnmanagedType.U1)] bool mute)
        {
            // The level and mute flag are passed as given; no range check happens on this side.
            Module1.AV_SetVolume(v, mute);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool UpdateChannelStreamList()
        {
            // Returns what AV_SetChannelSubStream reports when called with index -1, a null buffer
            // and zero length; no list is built or returned here.
            return Module1.AV_SetChannelSubStream(-1, null, 0);
        }

        public static string GetFilterName(EDsFilterType type, ValueType filterId)
        {
            return "";
        }

        public static void SetSyncRecordMode([MarshalAs(UnmanagedType.U1)] bool sync)
        {
            Module1.AV_SetSyncRecordMode(sync);
        }

        public static EVideoRenderCaps GetRenderSupportedCaps(ERenderType render_type)
        {
            // Both conversions are plain numeric casts, so AV.ERenderType must match
            // TAVSettings.ERenderType value for value. The returned int is read as
            // EVideoRenderCaps bits, so 5 means VRC_Supported plus VRC_ColorProfiler.
            return (EVideoRenderCaps) Module1.AV_GetRenderSupportedCaps((TAVSettings.ERenderType) render_type);
        }

        public class CDsFilterInfo
        {
            public string m_Name;
            public CDsFilterID m_ID;

            /// <summary>
            /// Names win when both are non-empty: they are compared after ToLower, so "Foo" and
            /// "FOO" match even if the IDs differ, and names that differ never fall back to the
            /// IDs. If either name is null or empty, both m_IDLo and m_IDHi must be equal. c must
            /// not be null.
            /// </summary>
            [return: MarshalAs(UnmanagedType.U1)]
            public bool Compare(CDsFilterInfo c)
            {
                if (!string.IsNullOrEmpty(c.m_Name) && !string.IsNullOrEmpty(this.m_Name))
                {
                    return (c.m_Name.ToLower() == this.m_Name.ToLower());
                }
                return ((c.m_ID.m_IDLo == this.m_ID.m_IDLo) && (c.m_ID.m_IDHi == this.m_ID.m_IDHi));
            }
        }

        /// <summary>
        /// No field is given a value in code, so a new instance holds zeros: m_ChannelChangeSpeed
        /// reads Slow, m_DemuxType Elecard and m_VrType VRT_VR, because each of those enums puts
        /// that member at 0.
        /// </summary>
        public class CSettings
        {
            public int m_Volume;
            public bool m_Mute;
            public bool m_bUseAudioProcessor;
            public TimeSpan m_AgcPeriud;
            public bool m_AgcFirstOnePeriudMode;
            public uint m_LineID;
            public int m_dwBrightness;
            public int m_dwContrast;
            public int m_dwSaturation;
            public int m_dwHue;
            public long m_TsBufferSize;
            public ETimeShiftMode m_TsMode;
            public ETimeShiftStorage m_TsStorageType;
            public string m_TsFileName;
            public ERenderType m_VrType;
            public BaseTypes.ELetterBox m_LetterBoxMode;
            public int m_MaxRecordSpeed;
            public int m_CutBorderZoom;
            public EMultiDisplayMode m_MultiDisplayMode;
            public Rectangle m_MainDisplayRect;
            public BaseTypes.ERatio m_DisplayRatio;
            public bool m_bKeepOsdRatio;
            public bool m_bGuiOsdMode;
            public CDsFilterInfo m_AudioRender;
            public CDsFilterInfo m_AudioAc3Render;
            public CDsFilterID m_AudioMPEGGuid;
            public CDsFilterID m_AudioAc3Guid;
            public CDsFilterID m_AudioAacGuid;
            public CDsFilterID m_AudioWMAGuid;
            public CDsFilterID m_AudioMP3Guid;
            public CDsFilterID m_AudioVorbisGuid;
            public CDsFilterID m_AudioAes3Guid;
            public CDsFilterID m_VideoMpeg2Guid;
            public CDsFilterID m_VideoH264Guid;
            public CDsFilterID m_VideoH265HevcGuid;
            public CDsFilterID m_VideoWMVGuid;
            public CDsFilterID m_VideoWMV9Guid;
            public CDsFilterID m_VideoMPEG4Guid;
            public CDsFilterID m_VideoMPEG4sGuid;
            public CDsFilterID m_VideoMPEG43Guid;
            public CDsFilterID m_VideoH263Guid;
            public CDsFilterID m_VideoVP6Guid;
            public CDsFilterID m_VideoPostProcessor;
            public string m_ColorProfileFile;
            public bool m_bUseColorProfile;
            public EDemuxType m_DemuxType;
            public bool m_bUseDemuxClock;
            public EChannelChangeSpeed m_ChannelChangeSpeed;
            public TimeSpan m_AudioDelay;
            public E3DViewingMethod m_3DViewingMethod;
            public E3DParam m_3DParam;
            public bool m_b3DSwappedLR;
            public int m_3DParallax;
            public int m_MaxMosaicChannelsAtOnce;
            public int m_MaxIPTVChannelsAtOnce;
            public int m_MaxInternetTVChannelsAtOnce;
            public int m_MaxTimeShiftBuffersAtOnce;
            public bool m_bOpenFileAndChannelInSameTime;
            public bool m_bAutoDetectRealVideoSize;
            public Color m_BlackBorderColor;
            public bool m_bHighQualityResize;
            public bool m_bMakeIconsForTimeShift;
        }

        /// <summary>
        /// Status tree: m_Transponders holds one CTranponderBufferStatus per transponder, each
        /// lists its COpenChannel entries, and each open channel carries a RecordFileInfo array.
        /// None of the lists or arrays is created here, so they stay null until filled.
        /// </summary>
        public class CBuffersStatus
        {
            public int m_ProcessIdOfEngine;
            public bool m_bPerChannelMode;
            public bool m_bIsSyncRecord;
            public int m_CurrentTransponder;
            public List<CTranponderBufferStatus> m_Transponders;

            public class CTranponderBufferStatus
            {
                public long m_TransponderDeviceID;
                public int m_BufferUsage10000;
                public long m_TimeShiftBufferSize;
                public int m_BufferingSizeInKBytes;
                public DateTime m_StartTime;
                public int m_CacheSize;
                public int m_CacheUsage100;
                public int m_CacheErrors;
                public BaseTypes.Channel m_TransponserParams;
                public List<COpenChannel> m_OpenChannels;

                public class RecordFileInfo
                {
                    public CRecord.CRecordProcessID m_RecordCursorID;
                    public DateTime m_UtcStartTime;
                    public string m_FileName;
                    public long m_Size;
                }

                public class COpenChannel
                {
                    public CGraph m_Graph;
                    public int m_SID;
                    public RecordFileInfo[] m_RecordInfos;
                    public int m_BufferUsage10000;
                    public DateTime m_StartTime;
                }
            }
        }

        public enum EChannelChangeSpeed
        {
            Fast = 2,
            Normal = 1,
            Slow = 0
        }

        public enum EDD_ENABLE_MODE
        {
            DD_EM_ENABLE = 2,
            DD_EM_ENABLE_IF_NEED = 1,
            DD_EM_DISABLE = 0
        }

        public enum EDemuxType
        {
            Microsoft = 1,
            ArcSoft = 4,
            Prog = 3,
            CyberLink = 2,
            Elecard = 0
        }

        /// <summary>
        /// VRT_Current and VRT_Empty share -1, so the two cannot be told apart at run time.
        /// </summary>
        public enum ERenderType
        {
            VRT_EVR_Custom = 10,
            VRT_VMR9_Custom = 9,
            VRT_VMR7_Custom = 8,
            VRT_GUI = 7,
            VRT_EVR = 6,
            VRT_Alex = 5,
            VRT_VMR9 = 2,
            VRT_VMR7 = 1,
            VRT_VR = 0,
            VRT_Current = -1,
            VRT_Empty = -1
        }

        private enum ESoundCOntrol
        {
            FILTER = 2,
            SAT_CARD = 1,
            SB_CARD = 0
        }

        /// <summary>
        /// Bits meant to be combined; VRC_NotSupported is 0, so it is the value when no bit is set,
        /// and HasFlag(VRC_NotSupported) is true for every value.
        /// </summary>
        [Flags]
        public enum EVideoRenderCaps
        {
            VRC_ColorProfiler = 4,
            VRC_SupperZoom = 2,
            VRC_Supported = 1,
            VRC_NotSupported = 0
        }
    }
}
