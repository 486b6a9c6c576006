/*
 * Fetches the object information descriptions from the driver at a given stack position with
 * IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS and drivers_debug_api_2_0 structs. Get marshals a
 * header-only input in text format into unmanaged memory and passes it to the inherited
 * RetrieveBuffer. It frees the block afterwards.
 */
using drivers_debug_api_2_0;
using System;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class GetObjectsInfoDescriptionsIoctl_2_0 : GetOutputStreamBaseIoctl, IGetObjectsInfoDescriptionsIoctl
    {
        UInt32 m_driverPosition;
        UInt64 m_token;
        SCRUTINIZER_VERSION m_version;

        public GetObjectsInfoDescriptionsIoctl_2_0(IDeviceAdapter adapter, UInt32 driverPosition, UInt64 token, SCRUTINIZER_VERSION version) : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS)
        {
            m_driverPosition = driverPosition;
            m_token = token;
            m_version = version;
        }

        public byte[] Get()
        {
            IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER inputHeader;
            inputHeader.driverPositionInStack = m_driverPosition;
            inputHeader.version = m_version;
            inputHeader.format = (uint)SerializationType.Text;
            inputHeader.token = m_token;
            inputHeader.reserved = 0;
            IntPtr inputBuffer = Marshal.AllocHGlobal(Marshal.SizeOf<IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER>(inputHeader));
            Marshal.StructureToPtr(inputHeader, inputBuffer, false);

            // The length passed is the same struct size used for the allocation, because the input
            // has no trailing data.
            byte[] infoForUI = RetrieveBuffer(inputBuffer, Marshal.SizeOf<IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER>(), 16384);
            Marshal.FreeHGlobal(inputBuffer);

            return infoForUI;
        }
    }
}
