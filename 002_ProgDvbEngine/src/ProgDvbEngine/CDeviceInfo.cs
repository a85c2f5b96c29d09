/*
 * Describes one device, built either from a native TDeviceInfo record or from a bare DeviceID. The
 * native constructor copies strings and integers out at fixed byte offsets. A null pointer instead
 * yields a placeholder named "Current" with empty strings and zeroed values, and GetCurrentDevice2
 * returns that placeholder. Attribute checks and signal queries forward to static overloads keyed
 * by the device ID.
 */
namespace ProgDvbEngine
{
    using BaseTypes;
    using System;
    using System.Runtime.InteropServices;

    public partial class CDeviceInfo
    {
        public string m_Name2;
        public string m_FileName;
        public string m_Author;
        public int m_Version;
        public int m_ApiVersion;
        public EDeviceCaps m_Caps;
        public EDeviceState m_State;
        public DeviceID m_ID;

        /// <summary>
        /// Layout read from info: UTF-16 name at 0, file name at 400 and author at 0x358; i32
        /// version at 0x320, API version at 0x324, caps at 0x328 and state at 0x32c; then the ID at
        /// 0x330. Each string ends at its first null character.
        /// </summary>
        internal unsafe CDeviceInfo(TDeviceInfo* info)
        {
            if (info != null)
            {
                this.m_Name2 = new string((char*) info);
                this.m_FileName = new string((char*) (((byte*) info) + 400));
                this.m_Author = new string((char*) (((byte*) info) + 0x358));
                this.m_Version = *((int*) (((byte*) info) + 0x320));
                this.m_ApiVersion = *((int*) (((byte*) info) + 0x324));
                this.m_State = (EDeviceState) (*((int*) (((byte*) info) + 0x32c)));
                this.m_Caps = (EDeviceCaps) (*((int*) (((byte*) info) + 0x328)));
                this.m_ID.FromEngineFormat((void*) (((byte*) info) + 0x330));
            }
            else
            {
                this.m_Name2 = "Current";
                string empty = string.Empty;
                this.m_FileName = empty;
                this.m_Author = empty;
                this.m_Version = 0;
                this.m_ApiVersion = 0;
                this.m_State = EDeviceState.None;
                this.m_Caps = EDeviceCaps.None;
                this.m_ID.m_DllID = 0L;
            }
        }

        /// <summary>
        /// Only m_ID is set here: the strings stay null and the numbers and enums stay 0, unlike
        /// the placeholder path, which uses empty strings.
        /// </summary>
        public CDeviceInfo(DeviceID devID)
        {
            this.m_ID = devID;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CheckAttributes(EAttributes attr)
        {
            return StaticCheckAttributes(this.m_ID, attr);
        }

        public static unsafe CDeviceInfo GetCurrentDevice2()
        {
            return new CDeviceInfo((TDeviceInfo*) null);
        }

        public static CSignalInfo GetSignalState(CGraph graph)
        {
            // Uses an empty DeviceID with the given graph; the overload below instead passes the
            // device with a null graph.
            return GetSignalState(DeviceID.Empty(), graph);
        }

        public static CSignalInfo GetSignalState(DeviceID devid)
        {
            return GetSignalState(devid, null);
        }

        public class CUsalsSettings
        {
            public bool m_bEnabled;
            public double m_Latitude;
            public double m_Longitude;
            public TimeSpan m_PositionerDelayPerDegree;
        }

        /// <summary>
        /// The low members are distinct single bits from 1 to 0x400. DeviceType and DialogID have
        /// large values outside that bit range, and the enum is not marked Flags.
        /// </summary>
        public enum EAttributes
        {
            DeviceType = 0x186a0,
            DialogID = 0x186a1,
            IsPLSSupport = 0x400,
            IsMISControlSupport = 0x200,
            IsRFScanSupport = 0x100,
            IsBlindScanSupport = 0x80,
            IsStarted = 0x40,
            IsNetwork = 0x20,
            IsHaveFilters = 8,
            IsNoTuner = 4,
            IsCanGetChannel = 2,
            IsHardmode = 1
        }
    }
}
