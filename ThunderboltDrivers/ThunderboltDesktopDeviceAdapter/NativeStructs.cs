/*
 * Mirrors, as managed structs, the Windows Configuration Manager notification filter and
 * event-data records and the SetupAPI device-interface records that share these names, so they can
 * be marshaled to and from native calls. Most use Pack = 1, which lays fields back to back with no
 * alignment padding. Fixed-size byte arrays marked ByValArray are copied inline with the struct
 * rather than as a pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ThunderboltDesktopDeviceAdapter
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CM_NOTIFY_EVENT_DATA_DEVICE_HANDLE
    {
        public int FilterType;
        private int Reserved;
        /// <summary>
        /// Sixteen inline bytes hold the event GUID in raw form; new Guid(EventGuid) rebuilds it as
        /// a Guid value.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] EventGuid;
        public int NameOffset;
        public int DataSize;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CM_NOTIFY_EVENT_DATA_DEVICE_INSTANCE
    {
        public int FilterType;
        private int Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CM_NOTIFY_EVENT_DATA_DEVICE_INTERFACE
    {
        public int FilterType;
        private int Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] classGuid;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CM_NOTIFY_FILTER_DeviceHandle
    {
        public int cbSize;
        public int Flags;
        public uint FilterType;
        private int Reserved;
        public IntPtr hTarget;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CM_NOTIFY_FILTER_DeviceInstance
    {
        public int cbSize;
        public int Flags;
        public uint FilterType;
        private int Reserved;
        /// <summary>
        /// 400 inline bytes hold the instance id inside the filter itself, so the id must be copied
        /// into this array rather than referenced.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
        public byte[] InstanceId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CM_NOTIFY_FILTER_DeviceInterface
    {
        public int cbSize;
        public int Flags;
        public uint FilterType;
        private int Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] classGuid;
    }

    /// <summary>
    /// These are the values the FilterType fields carry; the filter structs declare that field as
    /// uint, so storing an enum value needs an explicit cast.
    /// </summary>
    internal enum CM_NOTIFY_FILTER_TYPE : int
    {
        CM_NOTIFY_FILTER_TYPE_DEVICEINTERFACE = 0,
        CM_NOTIFY_FILTER_TYPE_DEVICEHANDLE = 1,
        CM_NOTIFY_FILTER_TYPE_DEVICEINSTANCE = 2,
        CM_NOTIFY_FILTER_TYPE_MAX = 3
    };

    /// <summary>
    /// With no StructLayout attribute, the C# default of sequential layout with natural alignment
    /// applies, and the UIntPtr field makes the size differ between 32-bit and 64-bit processes.
    /// </summary>
    internal struct SP_DEVICE_INTERFACE_DATA
    {
        public int cbSize;
        public Guid interfaceClassGuid;
        public int flags;
        private UIntPtr reserved;
    }

    internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
    {
        public int cbSize;
        /// <summary>
        /// Only one byte is marshaled for DevicePath, so a managed copy of this struct carries just
        /// the first byte of any longer path.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] DevicePath;
    }

    internal struct SP_DEVINFO_DATA
    {
        public int cbSize;
        public Guid ClassGuid;
        public int DevInst;
        public IntPtr Reserved;
    }
}
