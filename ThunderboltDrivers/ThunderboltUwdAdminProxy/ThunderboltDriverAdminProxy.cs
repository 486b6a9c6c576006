using System;
using System.IO;
using System.Runtime.InteropServices;
using tbt_drivers_api;
using TbtDeviceAdapter;
using ThunderboltUwdProxy;

namespace ThunderboltUwdAdminProxy
{
    /// <summary>
    /// Administrative calls into the host controller driver.
    /// </summary>
    public class ThunderboltDriverAdminProxy
    {
        private readonly IDeviceAdapter m_adapter;

        public ThunderboltDriverAdminProxy(IDeviceAdapter adapter)
        {
            m_adapter = adapter;
        }

        /// <summary>
        /// The symbolic link of the driver's control device, or null when the driver has none.
        /// </summary>
        public string GetControlDeviceSymbolicLink()
        {
            const int size = 1024;
            if (new ReadBufferIoctl(m_adapter, ThunderboltDriverProxy.IOCTL_GET_CONTROL_DEVICE_SYMBOLIC_LINK, size).Read(out IntPtr buffer) != 0)
                return null;

            byte[] data = new byte[size];
            Marshal.Copy(buffer, data, 0, size);
            Marshal.FreeHGlobal(buffer);
            string symbolicLink = null;
            return new DriverApiInputStream(new MemoryStream(data)).Read(ref symbolicLink) ? symbolicLink : null;
        }
    }
}
