/*
 * Holds the debug request numbers and their TbtIoctlCode wrappers for namespace
 * drivers_debug_api_1_0. It repeats numbers 1 to 7 and 200 to 207, with the same wrapper subtypes
 * as the drivers_debug_api class, and adds request 212. Each number is wrapped by exactly one
 * static field, so the pair must stay matched when either is edited. The class has no access
 * modifier, so it is internal to its assembly.
 */
using tbt_drivers_api;

namespace drivers_debug_api_1_0
{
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
        public const ushort TBT_IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK = 203;
        public const ushort TBT_IOCTL_DBG_GET_DRIVER_NAME = 204;
        public const ushort TBT_IOCTL_DUMP_DRIVER_INFO = 205;

        public const ushort TBT_IOCTL_GET_SCRUTINIZER_VERSION = 206;
        public const ushort TBT_IOCTL_ENABLE_SCRUTINIZER = 207;

        /// <summary>
        /// 212 stands apart from the contiguous 200 to 207 run. Numbers 208 to 211 are not defined
        /// in this class.
        /// </summary>
        public const ushort TBT_IOCTL_DBG_GET_DRIVER_LAST_EVENTS = 212;

        /// <summary>
        /// Each field is initialized once from the constant with the same stem. Changing a field's
        /// subtype (Write, Read or Any) means changing only the type constructed on that line; the
        /// number passed in stays the same.
        /// </summary>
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
        public static TbtIoctlCode IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK =
            new TbtIoctlCodeRead(TBT_IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK);
        public static TbtIoctlCode IOCTL_DBG_GET_DRIVER_NAME =
            new TbtIoctlCodeRead(TBT_IOCTL_DBG_GET_DRIVER_NAME);
        public static TbtIoctlCode IOCTL_DUMP_DRIVER_INFO =
            new TbtIoctlCodeAny(TBT_IOCTL_DUMP_DRIVER_INFO);

        public static TbtIoctlCode IOCTL_GET_SCRUTINIZER_VERSION =
            new TbtIoctlCodeRead(TBT_IOCTL_GET_SCRUTINIZER_VERSION);
        public static TbtIoctlCode IOCTL_ENABLE_SCRUTINIZER =
            new TbtIoctlCodeAny(TBT_IOCTL_ENABLE_SCRUTINIZER);

        /// <summary>
        /// Wrapped with TbtIoctlCodeRead, the same subtype this class uses for numbers 3, 6, 7,
        /// 203, 204 and 206.
        /// </summary>
        public static TbtIoctlCode IOCTL_DBG_GET_DRIVER_LAST_EVENTS =
            new TbtIoctlCodeRead(TBT_IOCTL_DBG_GET_DRIVER_LAST_EVENTS);
    }
}
