using System.Runtime.InteropServices;

// All IOCTL structs must be created with 1 byte aligment

namespace drivers_debug_api_2_0
{
    /// <summary>
    /// One-byte packing keeps this at 8 bytes, matching the driver's version structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SCRUTINIZER_VERSION
    {
        public uint major;
        public uint minor;
        /// <summary>
        /// Converts from the version-neutral struct so the value can be passed to the 2.0 ioctls.
        /// </summary>
        public SCRUTINIZER_VERSION(drivers_debug_api.SCRUTINIZER_VERSION ver)
        {
            minor = ver.minor;
            major = ver.major;
        }
    }
}
