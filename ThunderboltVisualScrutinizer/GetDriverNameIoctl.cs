/*
 * Asks the driver at a given stack position for its name through the shared stream-retrieval
 * routine, then turns the returned bytes into a string. The position is marshalled into unmanaged
 * memory and passed to RetrieveBuffer with a 512-byte starting output size. That memory is freed
 * once the bytes come back.
 */
using drivers_debug_api;
using System;
using System.Runtime.InteropServices;
using System.Text;
using tbt_drivers_api;

namespace ThunderboltVisualScrutinizer
{
    public class GetDriverNameIoctl : GetOutputStreamBaseIoctl
    {
        uint m_driverPosition;

        public GetDriverNameIoctl(TbtDeviceAdapter.IDeviceAdapter adapter, uint driverPosition)
            : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_DRIVER_NAME)
        {
            m_driverPosition = driverPosition;
        }

        public string Get()
        {
            // This default is returned unchanged when RetrieveBuffer yields no bytes, which
            // happens when either the open or the control call fails.
            string driverName = "Invalid Driver Name";
            IOCTL_DBG_GET_DRIVER_NAME_INPUT driverNameInput = new IOCTL_DBG_GET_DRIVER_NAME_INPUT();
            driverNameInput.driverPositionInStack = m_driverPosition;
            IntPtr driverNameInputPtr = Marshal.AllocHGlobal(Marshal.SizeOf(driverNameInput));
            Marshal.StructureToPtr(driverNameInput, driverNameInputPtr, false);
            byte[] buffer = RetrieveBuffer(driverNameInputPtr, Marshal.SizeOf(driverNameInput), 512);
            Marshal.FreeHGlobal(driverNameInputPtr);

            if (buffer.Length > 0)
            {
                string tmp = Encoding.Unicode.GetString(buffer);
                driverName = tmp.Substring(0, tmp.IndexOf("\0"));
            }

            return driverName;
        }
    }
}
