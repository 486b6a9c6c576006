using System.Runtime.InteropServices;

// All IOCTL structs must be created with 1 byte aligment

namespace drivers_debug_api_1_0
{
    /// <summary>
    /// Pack = 1 gives the two uints a fixed 8-byte layout with no padding, matching the driver's
    /// structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SCRUTINIZER_VERSION
    {
        public uint major;
        public uint minor;
        /// <summary>
        /// Copies field by field from the version-neutral type because the types are distinct even
        /// though their layout is the same.
        /// </summary>
        public SCRUTINIZER_VERSION(drivers_debug_api.SCRUTINIZER_VERSION ver)
        {
            minor = ver.minor;
            major = ver.major;
        }
    }
}
