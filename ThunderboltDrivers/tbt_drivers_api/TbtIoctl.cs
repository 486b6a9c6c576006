/*
 * Builds Thunderbolt IOCTL codes. Each code uses device type 42, function number 0x816 plus an
 * index, and the buffered method. The subclasses fix the access value to any (0), read (1) or
 * write (2).
 */
using System;

using TbtDeviceAdapter;

namespace tbt_drivers_api
{
    public class TbtIoctlCode : IoctlCode
    {
        // Thunderbolt IOCTLS: https://msdn.microsoft.com/en-us/library/windows/hardware/ff544680(v=vs.85).aspx
        public static readonly UInt32 TBT_FILE_DEVICE = 42;
        /// <summary>
        /// The function number is this base plus the index, cut down to 16 bits. For example, index
        /// 3 gives 0x819.
        /// </summary>
        public static readonly UInt32 TBT_IOCTL_BASE = 0x816;//2070

        public TbtIoctlCode(UInt32 index, UInt32 access)
            : base((ushort)TBT_FILE_DEVICE, (ushort)(TBT_IOCTL_BASE + index), IoctlMethod.Buffered, (ushort)access) { }
    };

    class TbtIoctlCodeAny : TbtIoctlCode
    {
        const ushort FILE_ANY_ACCESS = 0;
        public TbtIoctlCodeAny(UInt32 index) : base(index, FILE_ANY_ACCESS) { }
    };

    class TbtIoctlCodeWrite : TbtIoctlCode
    {
        const ushort FILE_WRITE_ACCESS = 2;
        public TbtIoctlCodeWrite(UInt32 index) : base(index, FILE_WRITE_ACCESS) { }
    };

    class TbtIoctlCodeRead : TbtIoctlCode
    {
        const ushort FILE_READ_ACCESS = 1;
        public TbtIoctlCodeRead(UInt32 index) : base(index, FILE_READ_ACCESS) { }
    };
}
