/*
 * Queries the driver's scrutinizer version with IOCTL_GET_SCRUTINIZER_VERSION. Get sends no input
 * and reads the reply into a drivers_debug_api SCRUTINIZER_VERSION. DebugIoctlsFactory_4_0 takes
 * that type and converts it to its 3_x and 4_x structs.
 */
using System;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;
using drivers_debug_api;

namespace ThunderboltVisualScrutinizer
{
    public class GetScrutinizerVersionIoctl
    {
        IDeviceAdapter m_adapter;

        public GetScrutinizerVersionIoctl(IDeviceAdapter adapter)
        {
            m_adapter = adapter;
        }

        /// <summary>
        /// version is written only on success; on failure it keeps the caller's value.
        /// </summary>
        public bool Get(ref SCRUTINIZER_VERSION version)
        {
            int len = Marshal.SizeOf(typeof(SCRUTINIZER_VERSION));
            IntPtr bufferOut = Marshal.AllocHGlobal(len);

            bool bResult = m_adapter.IoControl(DebugIoctlDefs.IOCTL_GET_SCRUTINIZER_VERSION, IntPtr.Zero, 0,
                                                bufferOut, (uint)len, false);
            if (!bResult)
            {
                Marshal.FreeHGlobal(bufferOut);
                return false;
            }
            version = (SCRUTINIZER_VERSION)Marshal.PtrToStructure(bufferOut, typeof(SCRUTINIZER_VERSION));
            Marshal.FreeHGlobal(bufferOut);
            return true;
        }
    }
}
