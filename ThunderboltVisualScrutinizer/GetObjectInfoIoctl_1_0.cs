/*
 * Builds the input for the object-info IOCTL and returns the bytes it produces. The constructor
 * fixes which driver position in the stack is queried. Get packs a header (text format, route
 * length, driver position, reset cleared) followed by the route entries into one unmanaged buffer,
 * passes it to the base class's RetrieveBuffer and then frees it.
 */
namespace ThunderboltVisualScrutinizer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using drivers_debug_api_1_0;
    using TbtDeviceAdapter;

    public class GetObjectInfoIoctl_1_0 : GetOutputStreamBaseIoctl, IGetObjectInfoIoctl
    {
        public GetObjectInfoIoctl_1_0(IDeviceAdapter adapter, UInt32 driverPosition) : 
            base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_OBJECT_INFO)
        {
            this.m_driverPosition = driverPosition;
        }

        public byte[] Get(List<UInt64> route)
        {
            // Allocate an array in the size of the route
            long[] routeFlat = new long[route.Count];

            IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER header = new IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER();

            header.format = (uint)SerializationType.Text;
            header.routeLength = (UInt64)routeFlat.Length;
            header.driverPositionInStack = this.m_driverPosition;
            header.reset = 0;

            // Header size plus eight bytes per route entry; for example, a route of three entries
            // adds 24 bytes after the header.
            Int32 bufferSize = Marshal.SizeOf<IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER>() + (Marshal.SizeOf<UInt64>() * route.Count);
            IntPtr inputBuffer = Marshal.AllocHGlobal(bufferSize);
            Marshal.StructureToPtr(header, inputBuffer, false);

            // Copy route to the flat array
            Int32 index = 0;
            foreach (var i in route)
            {
                // The cast to Int64 lets the route go through the long[] overload of Marshal.Copy;
                // in an unchecked context the bit pattern is unchanged.
                routeFlat[index] = (Int64)i;
                ++index;
            }

            // Copy route right after the header
            Marshal.Copy(routeFlat, 0, inputBuffer + Marshal.SizeOf<IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER>(), routeFlat.Length);
            var output = this.RetrieveBuffer(inputBuffer, bufferSize, 16384);
            // The unmanaged buffer is freed only after RetrieveBuffer has returned, because the
            // call reads it.
            Marshal.FreeHGlobal(inputBuffer);
            return output;
        }

        private UInt32 m_driverPosition;
    }
}
