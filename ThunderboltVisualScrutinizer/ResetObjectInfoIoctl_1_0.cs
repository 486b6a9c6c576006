/*
 * Resets a driver object's state by sending its route to the driver in a single ioctl. The input
 * buffer is a header giving the route length and the driver's position in the stack, followed
 * directly by the route ids as 64-bit values. No output is requested.
 */
using System;
using System.Runtime.InteropServices;
using drivers_debug_api_1_0;

namespace ThunderboltVisualScrutinizer
{
    public class ResetObjectInfoIoctl_1_0 : IResetObjectInfoIoctl
    {
        private uint m_driverPosition;
        protected TbtDeviceAdapter.IDeviceAdapter m_adapter;

        public ResetObjectInfoIoctl_1_0(TbtDeviceAdapter.IDeviceAdapter adapter, uint driverPosition)
        {
            m_driverPosition    = driverPosition;
            m_adapter           = adapter;
        }

        public void Set(System.Collections.Generic.List<UInt64> route)
        {
            // Marshal.Copy has a long[] overload but none for ulong, so ids are cast to long,
            // which keeps their bit patterns in the default unchecked context.
            long[] routeLongs = new long[route.Count];
            IOCTL_RESET_OBJECT_INFO_INPUT_HEADER inputHeader = new IOCTL_RESET_OBJECT_INFO_INPUT_HEADER();
            inputHeader.routeLength = (UInt64)routeLongs.Length;
            inputHeader.driverPositionInStack = m_driverPosition;

            // Example: a route of three ids needs the header size plus 24 bytes.
            int size = Marshal.SizeOf(typeof(IOCTL_RESET_OBJECT_INFO_INPUT_HEADER)) + Marshal.SizeOf(typeof(UInt64)) * route.Count;
            IntPtr inputBuffer = Marshal.AllocHGlobal(size);
            try
            {
                // The buffer is freshly allocated, so there is no old structure to release.
                Marshal.StructureToPtr(inputHeader, inputBuffer, false);

                int i = 0;
                foreach (UInt64 obj in route)
                {
                    routeLongs[i] = (long)obj;
                    i++;
                }
                Marshal.Copy(routeLongs, 0, inputBuffer + Marshal.SizeOf(typeof(IOCTL_RESET_OBJECT_INFO_INPUT_HEADER)), routeLongs.Length);


                m_adapter.IoControl(DebugIoctlDefs.IOCTL_DBG_RESET_OBJECT_INFO, inputBuffer, (uint)size, IntPtr.Zero, 0, false);
            }
            finally
            {
                // Runs even when IoControl throws, so the unmanaged buffer is always freed.
                Marshal.FreeHGlobal(inputBuffer);
            }
        }
    }
}
