/*
 * Fetches the objects tree description with IOCTL_DBG_OBJECTS_TREE_DESCRIPTION, using
 * drivers_debug_api_4_x structs. Get marshals a header holding the version, text format and the
 * session token into unmanaged memory. It hands the block to RetrieveBuffer from
 * GetOutputStreamBaseIoctl and returns its bytes after freeing the block.
 */
using drivers_debug_api_4_x;
using System;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class GetObjectsTreeDescriptionsIoctl_4_0 : GetOutputStreamBaseIoctl, IGetObjectsTreeDescriptionsIoctl
    {
        UInt64 m_token;
        SCRUTINIZER_VERSION m_version;

        public GetObjectsTreeDescriptionsIoctl_4_0(IDeviceAdapter adapter, UInt64 token, SCRUTINIZER_VERSION version) : base(adapter, DebugIoctlDefs.IOCTL_DBG_OBJECTS_TREE_DESCRIPTION)
        {
            m_token = token;
            m_version = version;
        }

        public byte[] Get()
        {
            IOCTL_RETRIEVE_OBJECTS_TREE_DESCRIPTION_INPUT inputHeader;
            inputHeader.reserved_0 = 0;
            inputHeader.version = m_version;
            // The format value comes from the shared drivers_debug_api enum and is cast to the
            // uint field of the 4_x header.
            inputHeader.format = (uint)drivers_debug_api.SerializationType.Text;
            inputHeader.token = m_token;
            inputHeader.reserved = 0;
            IntPtr inputBuffer = Marshal.AllocHGlobal(Marshal.SizeOf<IOCTL_RETRIEVE_OBJECTS_TREE_DESCRIPTION_INPUT>(inputHeader));
            Marshal.StructureToPtr(inputHeader, inputBuffer, false);

            byte[] infoForUI = RetrieveBuffer(inputBuffer, Marshal.SizeOf<IOCTL_RETRIEVE_OBJECTS_TREE_DESCRIPTION_INPUT>(), 16384);
            Marshal.FreeHGlobal(inputBuffer);

            return infoForUI;
        }
    }
}
