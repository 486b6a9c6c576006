using System.Runtime.InteropServices;
using System.Collections.Generic; // for List
namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // API version defines the set of data structures used to query
    // a driver for data. API version indicates whether an application
    // and driver are compatible
    //

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class DriverApiVersion_7_3 : DriverApiVersion
    {
        // API version
        public static uint MAJOR_API_VERSION = 7;
        /// <summary>
        /// Only an exact match of both major and minor versions counts as compatible, so a driver
        /// reporting 7.4 is rejected here.
        /// </summary>
        public static uint MINOR_API_VERSION = 3;

        // Check version if its compatible
        public bool IsCompatible()
        {
            // The major and minor values are inherited fields, compared with the static constants
            // of this class.
            if (major == MAJOR_API_VERSION && minor == MINOR_API_VERSION)
            {
                return true;
            }

            return false;
        }
    };
}
