/*
 * Declares the public packed driver-debug IOCTL buffers for API 4.x. The driver-name,
 * output-stream, reset, descriptions and enable layouts match 3.x. Object info retrieval uses an
 * extended header with a retrieveSubInfos byte. Two further requests ask for the objects tree
 * description and reset object info with a resetSubInfos flag. Route-based inputs put the route
 * directly after the header, so any change in header size moves every route entry.
 */
using System;
using System.Runtime.InteropServices;
using drivers_debug_api;

namespace drivers_debug_api_4_x
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_DBG_GET_DRIVER_NAME_INPUT
    {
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

    /// <summary>
    /// The 3.x object info header with the reset flag replaced by retrieveSubInfos; routeLength
    /// route entries follow it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RETRIEVE_OBJECT_INFO_INPUT_HEADER_EX
    {
        public SCRUTINIZER_VERSION version;
        public uint format;
        public UInt64 routeLength;
        public uint reserved_0;
        /// <summary>
        /// This is one byte, so a bool flag must be converted to 0 or 1 before it is stored; it
        /// sits at offset 24, with token at offset 25 of the 41-byte header.
        /// </summary>
        public byte retrieveSubInfos;
        public UInt64 token;
        public UInt64 reserved;
    }

    //////////////////////////////////////////////////////
    ///////Objects Tree
    //////////////////////////////////////////////////////

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RETRIEVE_OBJECTS_TREE_DESCRIPTION_INPUT
    {
        /// <summary>
        /// This has the same field sequence and 32-byte packed size as
        /// IOCTL_RETRIEVE_OBJECTS_INFO_DESCRIPTIONS_INPUT_HEADER; ulong is the C# alias of UInt64,
        /// so the layouts are identical.
        /// </summary>
        public SCRUTINIZER_VERSION version;
        public uint format;
        public uint reserved_0;
        public ulong token;
        public ulong reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RESET_OBJECT_INFO_EX_INPUT
    {
        public IOCTL_RESET_OBJECT_INFO_EX_INPUT_HEADER header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public UInt64[] objectInfoRoute;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOCTL_RESET_OBJECT_INFO_EX_INPUT_HEADER
    {
        public SCRUTINIZER_VERSION version;
        public UInt64 routeLength;
        public uint reserved_0;
        public UInt64 token;
        public UInt64 reserved;
        /// <summary>
        /// resetSubInfos comes last, after reserved, so the header packs to 37 bytes and the route
        /// in IOCTL_RESET_OBJECT_INFO_EX_INPUT starts at offset 37.
        /// </summary>
        public byte resetSubInfos;
    }
}
