/*
 * Declares packed driver-debug IOCTL buffers for API 2.0, where request headers begin with a
 * SCRUTINIZER_VERSION and end with a 64-bit token and a reserved field. The enable request carries
 * a version, an on/off byte and a token. Its output returns one 64-bit token, the same width as
 * the token field in every other request header here. Route-based requests keep the
 * header-then-route shape, with the route declared as a one-element inline array.
 */
using System;
using System.Runtime.InteropServices;
using drivers_debug_api;

namespace drivers_debug_api_2_0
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
        /// The packed size is 36 bytes: version 8, routeLength 8, stack position 4, token 8,
        /// reserved 8.
        /// </summary>
        public SCRUTINIZER_VERSION version;
        public UInt64 routeLength;
        public uint driverPositionInStack;
        public UInt64 token;
        public UInt64 reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER
    {
        public SCRUTINIZER_VERSION version;
        public uint format;
        public uint driverPositionInStack;
        public UInt64 token;
        public UInt64 reserved;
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
        /// <summary>
        /// The packed size is 41 bytes: reset is the single byte at offset 24, token runs from
        /// offset 25 to 32, and reserved fills 33 to 40.
        /// </summary>
        public SCRUTINIZER_VERSION version;
        public uint format;
        public UInt64 routeLength;
        public uint driverPositionInStack;
        public byte reset;
        public UInt64 token;
        public UInt64 reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_ENABLE_SCRUTINIZER_INPUT
    {
        public SCRUTINIZER_VERSION version;
        /// <summary>
        /// enable is one byte, so the whole input packs to 17 bytes with token at offset 9.
        /// </summary>
        public byte enable;
        public UInt64 token;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IOCTL_ENABLE_SCRUTINIZER_OUTPUT
    {
        public UInt64 token;
    }
}
