/*
 * Fetches the object-info descriptions of the driver at a given stack position as raw bytes. An
 * input header carrying the position and the serialization format is marshalled into unmanaged
 * memory. It is sent through RetrieveBuffer with 16 KB as the first guess at the output size, then
 * freed.
 */
using drivers_debug_api_1_0;
using System;
using System.Runtime.InteropServices;

namespace ThunderboltVisualScrutinizer
{
    public class GetObjectsInfoDescriptionsIoctl_1_0 : GetOutputStreamBaseIoctl, IGetObjectsInfoDescriptionsIoctl
    {
        uint m_driverPosition;

        public GetObjectsInfoDescriptionsIoctl_1_0(TbtDeviceAdapter.IDeviceAdapter adapter, uint driverPosition)
            : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS)
        {
            m_driverPosition = driverPosition;
        }

        public byte[] Get()
        {
            IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER input = new IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER();
            input.driverPositionInStack = m_driverPosition;
            // The request always asks for the text format.
            input.format = (uint)SerializationType.Text;
            IntPtr inputBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(input));
            Marshal.StructureToPtr(input, inputBuffer, false);
            // An empty array here means the open or the control call failed, and the caller
            // receives the bytes undecoded.
            byte[] buffer = RetrieveBuffer(inputBuffer, Marshal.SizeOf(input), 16 * 1024);
            Marshal.FreeHGlobal(inputBuffer);

            return buffer;
        }
    }
}
