/*
 * Asks the driver, through a debug IOCTL, to reset object info along a route, with a flag for also
 * resetting sub-infos. Set builds an unmanaged buffer that holds the marshaled header followed by
 * the route entries as 64-bit values. It sends that buffer with no output buffer and frees it
 * afterward. Every request carries the token and version given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using drivers_debug_api_4_x;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class ResetObjectInfoExIoctl_4_0 : IResetObjectInfoExIoctl
    {
        protected IDeviceAdapter m_adapter;
        private ulong m_token;
        private SCRUTINIZER_VERSION m_version;
        public ResetObjectInfoExIoctl_4_0(IDeviceAdapter adapter, ulong token, SCRUTINIZER_VERSION version)
        {
            m_adapter = adapter;
            m_token = token;
            m_version = version;
        }
        public void Set(List<ulong> route, bool resetSubInfos)
        {
            long[] routeLongArr = new long[route.Count];

            IOCTL_RESET_OBJECT_INFO_EX_INPUT_HEADER header = new IOCTL_RESET_OBJECT_INFO_EX_INPUT_HEADER();
            header.version = m_version;
            // Counts route entries, not bytes.
            header.routeLength = (ulong)routeLongArr.Length;
            header.reserved_0 = 0;
            header.token = m_token;
            header.reserved = 0;
            // The flag is sent as the integer 1 or 0.
            if (resetSubInfos)
            {
                header.resetSubInfos = 1;
            }
            else 
            {
                header.resetSubInfos = 0;
            }
            // The header size plus 8 bytes per entry: a 3-entry route gives header + 24 bytes, and
            // an empty route sends only the header.
            int inputBufferSize = Marshal.SizeOf(header) + Marshal.SizeOf<ulong>() * route.Count;
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputBufferSize);
            Marshal.StructureToPtr(header, inputBuffer, false);
            int i = 0;
            foreach (ulong val in route)
            {
                // Marshal.Copy has no ulong[] overload, so values pass through a long[]; in an
                // unchecked context the cast keeps the same 64 bits.
                routeLongArr[i] = (long)val;
                i++;
            }
            Marshal.Copy(routeLongArr, 0, inputBuffer + Marshal.SizeOf(header), routeLongArr.Length);

            try
            {
                m_adapter.IoControl(DebugIoctlDefs.IOCTL_DBG_RESET_OBJECT_INFO_EX, inputBuffer, (uint)inputBufferSize, IntPtr.Zero, 0, false);
            }
            finally
            {
                // Runs even if IoControl throws.
                Marshal.FreeHGlobal(inputBuffer);
            }
        }
    }
}
