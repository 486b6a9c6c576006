/*
 * Bundles, for namespace drivers_debug_api_3_x, a packed version struct and the table of debug
 * request numbers with their TbtIoctlCode wrappers. DebugIoctlsFactory_3_0 converts the caller's
 * drivers_debug_api.SCRUTINIZER_VERSION into this struct and hands it to its request objects.
 * Numbers 203 and 205 keep their constants under _DEPRECATED names but get no wrapped field.
 * Number 208 is added with a Read wrapper.
 */
using tbt_drivers_api;
using System.Runtime.InteropServices;

namespace drivers_debug_api_3_x
{
    /// <summary>
    /// Pack = 1 lays the two uint fields out back to back with no padding: 8 bytes, major first.
    /// The field order therefore fixes the byte layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SCRUTINIZER_VERSION
    {
        public uint major;
        public uint minor;
        /// <summary>
        /// Copies major and minor from the drivers_debug_api struct field by field. A C# struct
        /// constructor must assign every field, so any new field has to be copied here as well.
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
        /// These constants remain, but no TbtIoctlCode field below is built from 203 or 205. The
        /// names IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK and IOCTL_DUMP_DRIVER_INFO do not exist in this
        /// class.
        /// </summary>
        public const ushort TBT_IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK_DEPRECATED = 203;
        public const ushort TBT_IOCTL_DBG_GET_DRIVER_NAME = 204;
        public const ushort TBT_IOCTL_DUMP_DRIVER_INFO_DEPRECATED = 205;

        public const ushort TBT_IOCTL_GET_SCRUTINIZER_VERSION = 206;
        public const ushort TBT_IOCTL_ENABLE_SCRUTINIZER = 207;

        public const ushort TBT_IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS = 208;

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

        /// <summary>
        /// 208 follows the Read subtype, as the other version and name queries (206, 204) do here.
        /// </summary>
        public static TbtIoctlCode IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS =
            new TbtIoctlCodeRead(TBT_IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS);
    }
}
