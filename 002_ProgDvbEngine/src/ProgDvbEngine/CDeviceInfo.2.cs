using System.Runtime.InteropServices;
using BaseTypes;

namespace ProgDvbEngine
{
    public partial class CDeviceInfo
    {
        /// <summary>
        /// Asks the engine for one attribute of a device; a non-zero answer means it is set.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool StaticCheckAttributes(DeviceID id, EAttributes attr)
        {
            byte* dev = stackalloc byte[DeviceID.EngineSize];
            id.ToEngineFormat(dev);
            return Module1.Device_GetAttribute((TDeviceID*)dev, (EDeviceAttribute.EEnum)attr) != 0;
        }

        /// <summary>
        /// Asks the engine for the signal of a device, or of a graph's device. The request is the
        /// state record itself: size@0 = 80, the device at 36 and the graph at 52 (-1 = none).
        /// Returns null when the engine has no state for it.
        /// </summary>
        public static unsafe CSignalInfo GetSignalState(DeviceID devid, CGraph graph)
        {
            byte* st = stackalloc byte[80];
            for (int i = 0; i < 80; i++) st[i] = 0;
            *(int*)st = 80;
            devid.ToEngineFormat(st + 36);
            *(int*)(st + 52) = graph == null ? -1 : graph.GetID();
            if (!Module1.Device_GetSignalState((TDeviceTunerState*)st)) return null;
            return Module1.SignalInfoFromEngine((TDeviceTunerState*)st);
        }
    }
}
