/*
 * Requests the extended information for one object, named by its route of ids, with
 * IOCTL_DBG_GET_OBJECT_INFO_EX. Get writes a header followed by the route into one unmanaged
 * block. It hands the block to RetrieveBuffer from GetOutputStreamBaseIoctl and returns the bytes
 * that call produces.
 */
using drivers_debug_api_4_x;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class GetObjectInfoExIoctl_4_0 : GetOutputStreamBaseIoctl, IGetObjectInfoIoctlEx
    {
        UInt64 m_token;
        SCRUTINIZER_VERSION m_version;

        public GetObjectInfoExIoctl_4_0(IDeviceAdapter adapter, UInt64 token, SCRUTINIZER_VERSION version) : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_OBJECT_INFO_EX)
        {
            m_token = token;
            m_version = version;
        }

        public byte[] Get(List<UInt64> route, bool retrieveSubInfos)
        {
            // Marshal.Copy accepts long arrays but not ulong arrays, so the ids are cast to Int64.
            // In an unchecked context the cast keeps each 64-bit pattern unchanged.
            Int64[] arr = new Int64[route.Count];

            IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER_EX inputHeader;
            inputHeader.version = m_version;
            inputHeader.format = (uint)drivers_debug_api.SerializationType.Text;
            inputHeader.routeLength = (UInt64)arr.Length;
            inputHeader.reserved_0 = 0;
            // The bool is turned into the 1 or 0 the native header field holds.
            if (retrieveSubInfos)
            {
                inputHeader.retrieveSubInfos = 1;
            }
            else
            {
                inputHeader.retrieveSubInfos = 0;
            }
            inputHeader.token = m_token;
            inputHeader.reserved = 0;

            // The length is the header size plus eight bytes per id. A route of 3 ids needs the
            // header plus 24 bytes, and an empty route needs only the header.
            int inputLength = Marshal.SizeOf(typeof(IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER_EX)) + Marshal.SizeOf(typeof(UInt64)) * route.Count;
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputLength);
            Marshal.StructureToPtr(inputHeader, inputBuffer, false);
            int i = 0;
            foreach (UInt64 obj in route)
            {
                arr[i] = (Int64)obj;
                i++;
            }
            Marshal.Copy(arr, 0, inputBuffer + Marshal.SizeOf(typeof(IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER_EX)), arr.Length);

            byte[] infoForUI = RetrieveBuffer(inputBuffer, inputLength, 16384);
            Marshal.FreeHGlobal(inputBuffer);

            return infoForUI;
        }
    }
}
