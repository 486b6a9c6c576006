namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Update (upgrade/downgrade) firmware on device (provided an endpoint or host router)
    //
    internal class FirmwareUpdateInfo : IDriverApiData
    {
        //
        // Update firmware info
        //
        public byte[] m_routeString;    // Device route string
        /// <summary>
        /// When true, the request asks the driver to skip its pre-update checks.
        /// </summary>
        public bool m_skipPreChecks;    // Skip safety check before update is done
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved"; // Reserved string 1
        public string m_reservedStr2 = "Reserved"; // Reserved string 2
        /// <summary>
        /// The image is serialized last, after the reserved strings, as one length-prefixed field.
        /// </summary>
        public byte[] m_image;           // Image data

        //
        // Constructor
        //
        public FirmwareUpdateInfo() : base((uint)_eStructVersion.eVersion2)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The field order here is the request layout and must match the driver; unlike the
            // device API requests, there is no type header.
            return outputStream.WriteField(m_routeString) &
                   outputStream.Write(m_skipPreChecks) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2) &
                   outputStream.WriteField(m_image);
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Not supported
            return false;
        }
    }

    //
    // Update (upgrade/downgrade) firmware status
    //
    internal class FirmwareUpdateStatusInput : IDriverApiData
    {
        public byte[] m_routeString;    // Device route string

        //
        // Constructor
        //
        public FirmwareUpdateStatusInput() : base((uint)_eStructVersion.eVersion1)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The status request carries only the route string of the target device.
            return outputStream.WriteField(m_routeString);
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Not supported
            return false;
        }
    }

    //
    // Update (upgrade/downgrade) firmware status
    //
    internal class FirmwareUpdateStatusOutput : IDriverApiData
    {
        public enum State
        {
            /// <summary>
            /// Codes for m_state, counting up from 0, so inserting a member renumbers the ones
            /// after it.
            /// </summary>
            Idle = 0,
            WritingToNvm,
            Authenticating,
            PowerCycling,
            Error,
            AuthenticationError
        }

        //
        // Output data
        //
        public byte[] m_routeString;    // Device route string
        /// <summary>
        /// A raw value to compare against State.
        /// </summary>
        public uint m_state;
        public uint m_bytesWritten;
        public uint m_imageLength;


        //
        // Constructor
        //
        public FirmwareUpdateStatusOutput() : base((uint)_eStructVersion.eVersion2)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The response has no reserved fields; only these four are read, in this order.
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_state) &
                   inputStream.Read(ref m_bytesWritten) &
                   inputStream.Read(ref m_imageLength);
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // This type only comes from the driver, so serializing it always fails.
            return false;
        }
    }
}
