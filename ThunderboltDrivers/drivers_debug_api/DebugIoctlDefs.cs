/*
 * Lists the debug request numbers for the drivers_debug_api interface and wraps each one in a
 * TbtIoctlCode object for callers to pass on. Each ushort constant is used exactly once, as the
 * argument of one static field below, so a number and its wrapped field must be edited together.
 * The numbers fall into two blocks, 1 to 7 and 200 to 207. Each field's definition includes its
 * choice of wrapper subtype: TbtIoctlCodeWrite, TbtIoctlCodeRead or TbtIoctlCodeAny.
 */
using tbt_drivers_api;

namespace drivers_debug_api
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
        /// The wrapped fields are initialized once, before the class is first used, from the
        /// constants above. To move a request to another subtype, change only the type constructed
        /// on its line; the number stays the same.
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

        /// <summary>
        /// Within the 200 block, only the reset request (202) is built with TbtIoctlCodeWrite. Of
        /// the rest, 203, 204 and 206 use Read and 200, 201, 205 and 207 use Any.
        /// </summary>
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
    }
}
