/*
 * Fetches the object information descriptions with IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS, using
 * drivers_debug_api_3_x structs whose header carries no driver position. Get fills the header with
 * m_version, text format and the session token, and marshals it into unmanaged memory. It passes
 * the block to the inherited RetrieveBuffer and frees it once that call returns.
 */
using drivers_debug_api_3_x;
using System;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class GetObjectsInfoDescriptionsIoctl_3_0 : GetOutputStreamBaseIoctl, IGetObjectsInfoDescriptionsIoctl
    {
        UInt64 m_token;
        SCRUTINIZER_VERSION m_version;

        public GetObjectsInfoDescriptionsIoctl_3_0(IDeviceAdapter adapter, UInt64 token, SCRUTINIZER_VERSION version) : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS)
        {
            m_token = token;
            m_version = version;
        }

        public byte[] Get()
        {
            IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER inputHeader;
            inputHeader.reserved_0 = 0;
            inputHeader.version = m_version;
            inputHeader.format = (uint)SerializationType.Text;
            // The token is fixed when this object is built, so a new session needs a new instance.
            inputHeader.token = m_token;
            inputHeader.reserved = 0;
            IntPtr inputBuffer = Marshal.AllocHGlobal(Marshal.SizeOf<IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER>(inputHeader));
            Marshal.StructureToPtr(inputHeader, inputBuffer, false);

            byte[] infoForUI = RetrieveBuffer(inputBuffer, Marshal.SizeOf<IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER>(), 16384);
            Marshal.FreeHGlobal(inputBuffer);

            return infoForUI;
        }
    }
}
