/*
 * Sends an object info request for a route of object identifiers using the 3.x header layout and
 * returns the driver's reply bytes unparsed. Get fills a header with the version and token stored
 * at construction and asks for text format. It writes that header into unmanaged memory with the
 * route entries after it, and passes the buffer to the base RetrieveBuffer with a 16384-byte reply
 * size.
 */
using drivers_debug_api_3_x;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// 3.0 object info request; the driver position field is gone and replaced by reserved_0.
    /// </summary>
    public class GetObjectInfoIoctl_3_0 : GetOutputStreamBaseIoctl, IGetObjectInfoIoctl
    {
        UInt64 m_token;
        SCRUTINIZER_VERSION m_version;

        public GetObjectInfoIoctl_3_0(IDeviceAdapter adapter, UInt64 token, SCRUTINIZER_VERSION version) : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_OBJECT_INFO)
        {
            m_token = token;
            m_version = version;
        }

        public byte[] Get(List<UInt64> route)
        {
            // Signed copy of the route for Marshal.Copy; values keep their bits.
            Int64[] arr = new Int64[route.Count];

            IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER inputHeader;
            inputHeader.version = m_version;
            inputHeader.format = (uint)SerializationType.Text;
            // Counts entries, not bytes: a route of 3 gives 3 here but 24 bytes of trailing data.
            inputHeader.routeLength = (UInt64)arr.Length;
            inputHeader.reserved_0 = 0;
            inputHeader.reset = 0;
            inputHeader.token = m_token;
            inputHeader.reserved = 0;

            // Header plus 8 bytes per route entry, laid out contiguously.
            int inputLength = Marshal.SizeOf(typeof(IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER)) + Marshal.SizeOf(typeof(UInt64)) * route.Count;
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputLength);
            // False because the newly allocated memory holds no earlier structure to release.
            Marshal.StructureToPtr(inputHeader, inputBuffer, false);
            int i = 0;
            foreach (UInt64 obj in route)
            {
                arr[i] = (Int64)obj;
                i++;
            }
            // Entries start at the header's marshaled size, right where StructureToPtr stopped; an
            // empty route copies nothing and sends the header alone.
            Marshal.Copy(arr, 0, inputBuffer + Marshal.SizeOf(typeof(IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER)), arr.Length);

            byte[] infoForUI = RetrieveBuffer(inputBuffer, inputLength, 16384);
            Marshal.FreeHGlobal(inputBuffer);

            return infoForUI;
        }
    }
}
