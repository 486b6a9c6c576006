namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Device API data base class
    //
    // Used as a base class for device config APIs
    //
    internal class DeviceApiData : IDriverApiData
    {
        //
        // Define the different use cases for this data structure
        //
        public enum Type
        {
            /// <summary>
            /// The numeric value goes out as the first uint of every device request, so it must
            /// match the driver's code.
            /// </summary>
            PciDeviceConnectionConfig = 0,
        };

        //
        // Actual data
        //
        public byte[] m_routeString;    // Device route string
        /// <summary>
        /// Set by each derived constructor to choose the request kind.
        /// </summary>
        protected Type m_type; // this objects type

        //
        // Constructor
        //
        // See comment about data version
        // 
        public DeviceApiData(uint version)
            : base(version)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Since this is a base class for device APIs, there is nothing to do here
            return false; // reading this data directly should not happen
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // This is the common header for device requests: type first, then the route string.
            // Derived classes call this before writing their own fields.
            return (outputStream.Write((uint)m_type) &
                    outputStream.WriteField(m_routeString));
        }
    }
}
