/*
 * Bundles, for namespace drivers_debug_api_4_x, a packed version struct and the debug request
 * table with TbtIoctlCode wrappers. It carries the same definitions as drivers_debug_api_3_x,
 * including the constants for 203 and 205 that have no wrapped field. It extends the numbering
 * with 209, 210 and 211, each with its own wrapped field. The struct is filled by copying both
 * fields from drivers_debug_api.SCRUTINIZER_VERSION.
 */
using tbt_drivers_api;
using System.Runtime.InteropServices;

namespace drivers_debug_api_4_x
{
    /// <summary>
    /// Eight bytes: two packed uints, major first. Pack = 1 rules out padding, so the declared
    /// field order is the byte order of the fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SCRUTINIZER_VERSION
    {
        public uint major;
        public uint minor;
        /// <summary>
        /// Assigns both fields from the source struct. A C# struct constructor must assign every
        /// field, so adding a field means copying it here too.
        /// </summary>
        public SCRUTINIZER_VERSION(drivers_debug_api.SCRUTINIZER_VERSION ver)
        {
            minor = ver.minor;
            major = ver.major;
        }
    }

    static class DebugIoctlDefs
    {
        public const ushort TBT_IOCTL_DBG_DISABLE_HW_ACCESS = 1;
        public const ushort TBT_IOCTL_DBG_ENABLE_HW_ACCESS = 2;
        public const ushort TBT_IOCTL_DBG_QUERY_HW_ACCESS = 3;
        public const ushort TBT_IOCTL_DBG_ALLOCATE_RING = 4;
        public const ushort TBT_IOCTL_DBG_RELEASE_RING = 5;
        public const ushort TBT_IOCTL_DBG_QUERY_VTD_SUPPORTED = 6;
        public const ushort TBT_IOCTL_DBG_QUERY_DEBUG_INFO = 7;

        public const ushort TBT_IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS = 200;
        public const ushort TBT_IOCTL_DBG_GET_OBJECT_INFO = 201;
        public const ushort TBT_IOCTL_DBG_RESET_OBJECT_INFO = 202;
        /// <summary>
        /// 203 and 205 have constants only; no wrapped field in this class refers to them.
        /// </summary>
        public const ushort TBT_IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK_DEPRECATED = 203;
        public const ushort TBT_IOCTL_DBG_GET_DRIVER_NAME = 204;
        public const ushort TBT_IOCTL_DUMP_DRIVER_INFO_DEPRECATED = 205;

        public const ushort TBT_IOCTL_GET_SCRUTINIZER_VERSION = 206;
        public const ushort TBT_IOCTL_ENABLE_SCRUTINIZER = 207;

        public const ushort TBT_IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS = 208;

        /// <summary>
        /// 209 to 211 continue the numbering straight after 208, leaving no gaps from 200 to 211.
        /// </summary>
        public const ushort TBT_IOCTL_DBG_OBJECTS_TREE_DESCRIPTION = 209;

        public const ushort TBT_IOCTL_DBG_GET_OBJECT_INFO_EX = 210;

        public const ushort TBT_IOCTL_DBG_RESET_OBJECT_INFO_EX = 211;

        public static TbtIoctlCode IOCTL_DBG_DISABLE_HW_ACCESS =
            new TbtIoctlCodeWrite(TBT_IOCTL_DBG_DISABLE_HW_ACCESS);
        public static TbtIoctlCode IOCTL_DBG_ENABLE_HW_ACCESS =
            new TbtIoctlCodeWrite(TBT_IOCTL_DBG_ENABLE_HW_ACCESS);
        public static TbtIoctlCode IOCTL_DBG_QUERY_HW_ACCESS =
            new TbtIoctlCodeRead(TBT_IOCTL_DBG_QUERY_HW_ACCESS);
        public static TbtIoctlCode IOCTL_DBG_ALLOCATE_RING =
            new TbtIoctlCodeAny(TBT_IOCTL_DBG_ALLOCATE_RING);
        public static TbtIoctlCode IOCTL_DBG_RELEASE_RING =
            new TbtIoctlCodeWrite(TBT_IOCTL_DBG_RELEASE_RING);
        public static TbtIoctlCode IOCTL_DBG_QUERY_VTD_SUPPORTED =
            new TbtIoctlCodeRead(TBT_IOCTL_DBG_QUERY_VTD_SUPPORTED);
        public static TbtIoctlCode IOCTL_DBG_QUERY_DEBUG_INFO =
            new TbtIoctlCodeRead(TBT_IOCTL_DBG_QUERY_DEBUG_INFO);

        public static TbtIoctlCode IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS =
            new TbtIoctlCodeAny(TBT_IOCTL_DBG_GET_OBJECTS_INFO_DESCRIPTIONS);
        public static TbtIoctlCode IOCTL_DBG_GET_OBJECT_INFO =
            new TbtIoctlCodeAny(TBT_IOCTL_DBG_GET_OBJECT_INFO);
        public static TbtIoctlCode IOCTL_DBG_RESET_OBJECT_INFO =
            new TbtIoctlCodeWrite(TBT_IOCTL_DBG_RESET_OBJECT_INFO);
        public static TbtIoctlCode IOCTL_DBG_GET_DRIVER_NAME =
            new TbtIoctlCodeRead(TBT_IOCTL_DBG_GET_DRIVER_NAME);

        public static TbtIoctlCode IOCTL_GET_SCRUTINIZER_VERSION =
            new TbtIoctlCodeRead(TBT_IOCTL_GET_SCRUTINIZER_VERSION);
        public static TbtIoctlCode IOCTL_ENABLE_SCRUTINIZER =
            new TbtIoctlCodeAny(TBT_IOCTL_ENABLE_SCRUTINIZER);

        public static TbtIoctlCode IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS =
            new TbtIoctlCodeRead(TBT_IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS);

        /// <summary>
        /// The three newest fields: 209 and 210 use TbtIoctlCodeAny, while the reset request 211
        /// uses TbtIoctlCodeWrite, like the older reset request 202.
        /// </summary>
        public static TbtIoctlCode IOCTL_DBG_OBJECTS_TREE_DESCRIPTION =
            new TbtIoctlCodeAny(TBT_IOCTL_DBG_OBJECTS_TREE_DESCRIPTION);
 
        public static TbtIoctlCode IOCTL_DBG_GET_OBJECT_INFO_EX =
            new TbtIoctlCodeAny(TBT_IOCTL_DBG_GET_OBJECT_INFO_EX);

        public static TbtIoctlCode IOCTL_DBG_RESET_OBJECT_INFO_EX =
            new TbtIoctlCodeWrite(TBT_IOCTL_DBG_RESET_OBJECT_INFO_EX);
    }
}
