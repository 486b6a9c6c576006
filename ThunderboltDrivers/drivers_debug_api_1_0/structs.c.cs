/*
 * Declares the packed driver-debug IOCTL buffers of this API namespace, field for field the same
 * as those in drivers_debug_api: they have no version or token fields, and requests are addressed
 * by driverPositionInStack. Route-based requests pair a header with a route whose array is
 * marshaled as a single inline entry.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace drivers_debug_api_1_0
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK_OUTPUT
    {
        public uint numDrivers;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_DBG_GET_DRIVER_NAME_INPUT
    {
        public uint driverPositionInStack;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_OUTPUT_STREAM_DATA_HEADER
    {
        public UInt64 actualLength;
        public UInt64 bytesMissing;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_OUTPUT_STREAM_DATA
    {
        public IOCTL_OUTPUT_STREAM_DATA_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_RESET_OBJECT_INFO_INPUT
    {
        public IOCTL_RESET_OBJECT_INFO_INPUT_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public UInt64[] objectInfoRoute;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_RESET_OBJECT_INFO_INPUT_HEADER
    {
        /// <summary>
        /// The packed reset header is 12 bytes, routeLength (8) then driverPositionInStack (4), so
        /// the route starts at offset 12.
        /// </summary>
        public UInt64 routeLength;
        public uint driverPositionInStack;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER
    {
        public uint format;
        public uint driverPositionInStack;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_RETRIEVE_OBJECT_INFO_INPUT
    {
        public IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public UInt64[] objectInfoRoute;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER
    {
        public uint format;
        public UInt64 routeLength;
        public uint driverPositionInStack;
        /// <summary>
        /// reset is a single byte, which makes the header 17 bytes, so the route entries that
        /// follow are not on an 8-byte boundary.
        /// </summary>
        public byte reset;
    }
}
