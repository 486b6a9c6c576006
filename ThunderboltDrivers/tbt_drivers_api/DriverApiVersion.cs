using System.Runtime.InteropServices;

namespace tbt_drivers_api
{
    /// <summary>
    /// The driver API version as the driver reports it: two 32-bit values, no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    class DriverApiVersion
    {
        public uint major;
        public uint minor;
    }
}
