/*
 * Asks the driver for one object's information with IOCTL_DBG_GET_OBJECT_INFO, using
 * drivers_debug_api_2_0 structs, which address the driver by its position in the stack. Get writes
 * a header and the route ids into a single unmanaged block and passes it to the inherited
 * RetrieveBuffer.
 */
using drivers_debug_api_2_0;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class GetObjectInfoIoctl_2_0 : GetOutputStreamBaseIoctl, IGetObjectInfoIoctl
    {
        UInt32 m_driverPosition;
        UInt64 m_token;
        SCRUTINIZER_VERSION m_version;

        public GetObjectInfoIoctl_2_0(IDeviceAdapter adapter, UInt32 driverPosition, UInt64 token, SCRUTINIZER_VERSION version) : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_OBJECT_INFO)
        {
            m_driverPosition = driverPosition;
            m_token = token;
            m_version = version;
        }

        public byte[] Get(List<UInt64> route)
        {
            Int64[] arr = new Int64[route.Count];

            IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER inputHeader;
            inputHeader.version = m_version;
            inputHeader.format = (uint)SerializationType.Text;
            inputHeader.routeLength = (UInt64)arr.Length;
            inputHeader.driverPositionInStack = m_driverPosition;
            // This class always sends reset as 0.
            inputHeader.reset = 0;
            inputHeader.token = m_token;
            inputHeader.reserved = 0;

            // The route follows the header directly, so with 2 ids the block is the header size
            // plus 16 bytes.
            int inputLength = Marshal.SizeOf(typeof(IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER)) + Marshal.SizeOf(typeof(UInt64)) * route.Count;
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputLength);
            Marshal.StructureToPtr(inputHeader, inputBuffer, false);
            int i = 0;
            foreach (UInt64 obj in route)
            {
                arr[i] = (Int64)obj;
                i++;
            }
            // Ids are copied as Int64 values starting just past the header. With an empty route
            // nothing is copied.
            Marshal.Copy(arr, 0, inputBuffer + Marshal.SizeOf(typeof(IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER)), arr.Length);

            byte[] infoForUI = RetrieveBuffer(inputBuffer, inputLength, 16384);
            Marshal.FreeHGlobal(inputBuffer);

            return infoForUI;
        }
    }
}
