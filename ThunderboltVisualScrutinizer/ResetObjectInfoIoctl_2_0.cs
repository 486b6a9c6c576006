/*
 * Sends a debug IOCTL that resets object info along a route. The request header carries the
 * driver's position in the stack along with the token and version from the constructor. Set writes
 * that header into an unmanaged buffer, appends the route as 64-bit entries and issues the call
 * without an output buffer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using drivers_debug_api_2_0;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class ResetObjectInfoIoctl_2_0 : IResetObjectInfoIoctl
    {
        private uint m_driverPosition;
        protected IDeviceAdapter m_adapter;
        private ulong m_token;
        private SCRUTINIZER_VERSION m_version;
        public ResetObjectInfoIoctl_2_0(IDeviceAdapter adapter, uint driverPosition, ulong token, SCRUTINIZER_VERSION version)
        {
            m_driverPosition = driverPosition;
            m_adapter = adapter;
            m_token = token;
            m_version = version;
        }
        public void Set(List<ulong> route)
        {
            long[] routeLongArr = new long[route.Count];

            IOCTL_RESET_OBJECT_INFO_INPUT_HEADER header = new IOCTL_RESET_OBJECT_INFO_INPUT_HEADER();
            header.version = m_version;
            // Entry count of the route that follows the header.
            header.routeLength = (ulong)routeLongArr.Length;
            header.driverPositionInStack = m_driverPosition;
            header.token = m_token;
            header.reserved = 0;

            // Header plus 8 bytes per route entry; for example, 2 entries add 16 bytes.
            int inputBufferSize = Marshal.SizeOf(header) + Marshal.SizeOf<ulong>() * route.Count;
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputBufferSize);
            Marshal.StructureToPtr(header, inputBuffer, false);
            int i = 0;
            foreach (ulong val in route)
            {
                // Copied into a long[] because Marshal.Copy takes signed arrays; the bit pattern
                // is unchanged.
                routeLongArr[i] = (long)val;
                i++;
            }
            Marshal.Copy(routeLongArr, 0, inputBuffer + Marshal.SizeOf(header), routeLongArr.Length);

            try
            {
                m_adapter.IoControl(DebugIoctlDefs.IOCTL_DBG_RESET_OBJECT_INFO, inputBuffer, (uint)inputBufferSize, IntPtr.Zero, 0, false);
            }
            finally
            {
                // Frees the buffer whether IoControl returns or throws.
                Marshal.FreeHGlobal(inputBuffer);
            }
        }
    }
}
