namespace tbt_drivers_api_7_4
{
    using tbt_drivers_api;

    //
    // Application IOCTL call to driver to get NVM data.
    //
    internal class ReadNvmIoctlInputData : IDriverApiData
    {
        // This ioctl is sent to a specific Router
        public byte[] m_routeString;    // Router route string

        // Specify the offset and the length of the reading block
        public uint m_offset;
        /// <summary>
        /// The number of bytes to read starting at m_offset; for example, offset 0x100 with length
        /// 64 asks for bytes 0x100 to 0x13F.
        /// </summary>
        public uint m_length;

        // Reserved input parameters
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// Reserved strings default to text, so they are never sent as null.
        /// </summary>
        public string m_reservedStr1 = "Reserved";  // Reserved string 1
        public string m_reservedStr2 = "Reserved";  // Reserved string 2


        // Constructor
        public ReadNvmIoctlInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        // Serialize the object to data
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The layout is route string, offset, length, then the reserved fields; _Deserialize
            // reads the same order.
            return outputStream.WriteField(m_routeString) &
                   outputStream.Write(m_offset) &
                   outputStream.Write(m_length) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }

        // Deserialize the object from the data
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // This must mirror _Serialize field for field.
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_offset) &
                   inputStream.Read(ref m_length) &
                   // reserved fields
                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }

    //
    // Ouput data structure
    //
    internal class ReadNvmIoctlOutputData : IDriverApiData
    {
        // NVM data that the ioctl was requested to get
        public byte[] m_data;           // returned data buffer

        // Reserved output parameters
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved"; // Reserved string 1
        public string m_reservedStr2 = "Reserved"; // Reserved string 2


        // Constructor
        public ReadNvmIoctlOutputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        // Serialize the object to data
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The data vector comes first, then the reserved fields, matching _Deserialize.
            return outputStream.WriteField(m_data) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }

        // Deserialize the object from the data
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The data length is taken from the stream, not from the requested length.
            return inputStream.ReadByteVector(ref m_data) &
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
