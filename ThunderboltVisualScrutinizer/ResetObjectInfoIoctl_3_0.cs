/*
 * Sends the reset-object-info debug IOCTL for a route. Set fills a header with the constructor's
 * token and version, zeroes the reserved fields and writes the header to unmanaged memory. The
 * route ids follow directly after the header as 64-bit values, and the buffer is freed once the
 * call ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using drivers_debug_api_3_x;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class ResetObjectInfoIoctl_3_0 : IResetObjectInfoIoctl
    {
        protected IDeviceAdapter m_adapter;
        private ulong m_token;
        private SCRUTINIZER_VERSION m_version;
        public ResetObjectInfoIoctl_3_0(IDeviceAdapter adapter, ulong token, SCRUTINIZER_VERSION version)
        {
            m_adapter = adapter;
            m_token = token;
            m_version = version;
        }
        public void Set(List<ulong> route)
        {
            long[] routeLongArr = new long[route.Count];

            IOCTL_RESET_OBJECT_INFO_INPUT_HEADER header = new IOCTL_RESET_OBJECT_INFO_INPUT_HEADER();
            header.version = m_version;
            header.routeLength = (ulong)routeLongArr.Length;
            header.reserved_0 = 0;
            header.token = m_token;
            header.reserved = 0;

            // With an empty route only the header is sent, and 4 entries add 32 bytes.
            int inputBufferSize = Marshal.SizeOf(header) + Marshal.SizeOf<ulong>() * route.Count;
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputBufferSize);
            Marshal.StructureToPtr(header, inputBuffer, false);
            int i = 0;
            foreach (ulong val in route)
            {
                // Reinterpreted as signed so Marshal.Copy's long[] overload can write it.
                routeLongArr[i] = (long)val;
                i++;
            }
            // Starts writing right after the header, matching the size computed above.
            Marshal.Copy(routeLongArr, 0, inputBuffer + Marshal.SizeOf(header), routeLongArr.Length);

            try
            {
                m_adapter.IoControl(DebugIoctlDefs.IOCTL_DBG_RESET_OBJECT_INFO, inputBuffer, (uint)inputBufferSize, IntPtr.Zero, 0, false);
            }
            finally
            {
                Marshal.FreeHGlobal(inputBuffer);
            }
        }
    }
}
