/*
 * Marks driver API version 7.6, laid out sequentially with one-byte packing for marshalling.
 */
using System.Runtime.InteropServices;

namespace tbt_drivers_api_7_6
{
    using tbt_drivers_api;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class DriverApiVersion_7_6 : DriverApiVersion
    {
        static public uint MAJOR_API_VERSION = 7;
        static public uint MINOR_API_VERSION = 6;

        /// <summary>
        /// Accepts only an exact match: 7.6 passes, while 7.5 or 8.6 return false.
        /// </summary>
        public bool IsCompatible()
        {
            if ((major == MAJOR_API_VERSION) && (minor == MINOR_API_VERSION))
            {
                return true;
            }

            return false;
        }
    }
}
