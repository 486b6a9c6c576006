/*
 * Declares the public packed driver-debug IOCTL buffers for API 3.x. Headers keep the versioned
 * shape with token and reserved fields, but reserved_0 sits where a driver stack position would
 * be, so no field selects a driver by position. A symbolic-link query output pairs a header of
 * three 64-bit counts with a one-byte inline data array. The entry struct holds a link and a
 * driver name, each in a fixed 512-byte buffer after a 64-bit length.
 */
using System;
using System.Runtime.InteropServices;
using drivers_debug_api;

namespace drivers_debug_api_3_x
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_DBG_GET_DRIVER_NAME_INPUT
    {
        /// <summary>
        /// Only a reserved 32-bit field remains, so this input is 4 bytes.
        /// </summary>
        public uint reserved_0;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_OUTPUT_STREAM_DATA_HEADER
    {
        public UInt64 actualLength;
        public UInt64 bytesMissing;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_OUTPUT_STREAM_DATA
    {
        public IOCTL_OUTPUT_STREAM_DATA_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RESET_OBJECT_INFO_INPUT
    {
        public IOCTL_RESET_OBJECT_INFO_INPUT_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public UInt64[] objectInfoRoute;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RESET_OBJECT_INFO_INPUT_HEADER
    {
        public SCRUTINIZER_VERSION version;
        public UInt64 routeLength;
        /// <summary>
        /// reserved_0 occupies offsets 16 to 19, so token starts at 20 and the packed header is 36
        /// bytes.
        /// </summary>
        public uint reserved_0;
        public UInt64 token;
        public UInt64 reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER
    {
        public SCRUTINIZER_VERSION version;
        public uint format;
        public uint reserved_0;
        public UInt64 token;
        public UInt64 reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RETRIEVE_OBJECT_INFO_INPUT
    {
        public IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public UInt64[] objectInfoRoute;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER
    {
        public SCRUTINIZER_VERSION version;
        public uint format;
        public UInt64 routeLength;
        public uint reserved_0;
        public byte reset;
        public UInt64 token;
        public UInt64 reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_ENABLE_SCRUTINIZER_INPUT
    {
        public SCRUTINIZER_VERSION version;
        public byte enable;
        public UInt64 token;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_ENABLE_SCRUTINIZER_OUTPUT
    {
        public UInt64 token;
    }

    //
    // SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS
    //

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SCRUTINIZABLE_DEVICE_SYMBOLIC_LINK
    {
        /// <summary>
        /// Each entry packs to 1040 bytes: an 8-byte length and a 512-byte buffer for the link,
        /// then the same pair for the driver name, whose length sits at offset 520.
        /// </summary>
        public UInt64 symbolicLinkLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] symbolicLink;

        public UInt64 driverNameLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] driverName;
    }

    /// <summary>
    /// This struct and the output below have no StructLayout attribute, but C# structs default to
    /// sequential layout, and three 8-byte fields give 24 bytes with no padding either way.
    /// </summary>
    public struct IOCTL_SCRUTINIZABLE_DEVICE_SYMBOLIC_LINKS_HEADER
    {
        public UInt64 expectedSize;
        public UInt64 numEntries;
        public UInt64 numSymbolicLinks;
    }

    public struct IOCTL_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS_OUTPUT
    {
        public IOCTL_SCRUTINIZABLE_DEVICE_SYMBOLIC_LINKS_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] data;
    }
}
