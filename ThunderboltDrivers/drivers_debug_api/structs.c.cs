/*
 * Packed layouts for debug IOCTL buffers: the driver count on a stack, a driver-name request by
 * stack position, a streamed output header, and requests that reset or retrieve object info
 * addressed by a route of 64-bit ids. Variable-length requests are a fixed header followed by the
 * route, declared as a one-element inline array.
 */
using System;
using System.Runtime.InteropServices;

namespace drivers_debug_api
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
        /// <summary>
        /// With Pack = 1 this header is 16 bytes, so the data array in IOCTL_OUTPUT_STREAM_DATA
        /// starts at offset 16.
        /// </summary>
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
        /// <summary>
        /// Packing makes this header 17 bytes (4 + 8 + 4 + 1), which places routeLength at offset 4
        /// and the first route entry at offset 17 of the whole input.
        /// </summary>
        public UInt64 routeLength;
        public uint driverPositionInStack;
        public byte reset;
    }
}
