using System;
using System.Runtime.InteropServices;

namespace TbtDeviceAdapter
{
    /// <summary>
    /// Sends an IOCTL with no input and reads a reply of a fixed size.
    /// </summary>
    public class ReadBufferIoctl
    {
        private readonly IDeviceAdapter m_adapter;
        private readonly IoctlCode m_ioctlCode;
        private readonly int m_size;

        public ReadBufferIoctl(IDeviceAdapter adapter, IoctlCode ioctlCode, int size)
        {
            m_adapter = adapter;
            m_ioctlCode = ioctlCode;
            m_size = size;
        }

        /// <summary>
        /// Returns 0 and the reply in buffer, which the caller frees with Marshal.FreeHGlobal;
        /// otherwise the error code, with buffer set to IntPtr.Zero.
        /// </summary>
        public uint Read(out IntPtr buffer)
        {
            buffer = Marshal.AllocHGlobal(m_size);
            if (m_adapter.IoControl(m_ioctlCode, IntPtr.Zero, 0, buffer, (uint)m_size, false))
                return 0;

            Marshal.FreeHGlobal(buffer);
            buffer = IntPtr.Zero;
            return (uint)m_adapter.GetLastError();
        }
    }
}
