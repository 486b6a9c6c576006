namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Firmware Update Complete Information Data
    //
    //
    internal class FirmwareUpdateCompleteInfo : IDriverApiData
    {
        //
        // Firmware update in complete information data
        //
        public byte[] m_routeString;    // Device route string
        /// <summary>
        /// A raw value meant to match the Status enum below, where 0 is success.
        /// </summary>
        public uint m_status;
        public uint m_bytesWritten;
        public uint m_imageLength;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public enum Status
        {
            /// <summary>
            /// Later members count up implicitly from 0, so inserting one in the middle would
            /// renumber every member after it.
            /// </summary>
            Successful = 0,
            ImagePrecheckFailed,
            WriteToNvmFailed,
            AuthenticationFailed,
            PowerCycleFailed
        };
        //
        // Constructor
        //
        public FirmwareUpdateCompleteInfo() : base((uint)_eStructVersion.eVersion1)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // Nothing to do, we do not expect to be asked to serialize
            return false;
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The single & chain evaluates every read in wire order, even after a failure.
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_status) &
                   inputStream.Read(ref m_bytesWritten) &
                   inputStream.Read(ref m_imageLength) &
                   // reserved fields
                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }
}
