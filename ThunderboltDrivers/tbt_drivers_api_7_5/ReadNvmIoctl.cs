using tbt_drivers_api;

namespace tbt_drivers_api_7_5
{
    /// <summary>
    /// Request payload for reading a span of controller firmware memory on the node addressed by
    /// the route string. The base constructor argument is the data version of this message.
    /// </summary>
    class ReadNvmIoctlInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public uint m_offset, m_length;
        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;

        public ReadNvmIoctlInputData() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The single & evaluates every write even after one fails, so the result is false if
            // any field failed. The field order here is the wire layout and must match
            // _Deserialize.
            return outputStream.WriteField(m_routeString) &
                   outputStream.Write(m_offset) &
                   outputStream.Write(m_length) &

                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Reads fields in exactly the order _Serialize writes them. Reordering either side
            // shifts every later field.
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_offset) &
                   inputStream.Read(ref m_length) &

                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// Reply to a firmware memory read: the bytes read, then reserved fields, in the same pattern
    /// as the request.
    /// </summary>
    class ReadNvmIoctlOutputData : IDriverApiData
    {
        public byte[] m_data;
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";

        public ReadNvmIoctlOutputData() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The data goes first, so a reader must consume the byte vector before it can reach
            // the reserved fields.
            return outputStream.WriteField(m_data) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The non-short-circuit & keeps reading after a failure. The caller must rely on the
            // returned bool, not on which fields were filled.
            return inputStream.ReadByteVector(ref m_data) &
                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    }
}
