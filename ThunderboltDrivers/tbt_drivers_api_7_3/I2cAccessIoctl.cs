/*
 * Defines the three messages for I2C access through the driver: a read request naming a route,
 * port, offset and length, the read response carrying the data, and a write request carrying the
 * data to store. Each class writes and reads its fields in the same order, so _Serialize and
 * _Deserialize mirror each other, and both orders must match the driver's layout. Every method
 * joins its steps with the non-short-circuit &, so all fields are processed and the result is true
 * only if every step succeeded.
 */
namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // I2C access via IMR requests
    //
    internal class I2cAccessIoctlReadInputData : IDriverApiData
    {
        /// <summary>
        /// Written with WriteField and read back with ReadByteVector, the same pairing used for
        /// every byte array in these classes.
        /// </summary>
        public byte[] m_routeString;    // Device route string
        public uint m_port;           // port number to querry
        public uint m_offset;         // the address to start at
        /// <summary>
        /// The number of bytes requested; the response's m_data holds the bytes that come back.
        /// </summary>
        public uint m_length;         // the ammount to read

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// With this default text, a request built without setting these fields still writes a
        /// string. Deserializing replaces the text.
        /// </summary>
        public string m_reservedStr1 = "Reserved"; // Reserved string 1
        public string m_reservedStr2 = "Reserved"; // Reserved string 2


        //
        // Constructor
        //
        public I2cAccessIoctlReadInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // _Deserialize below reads in the same order, so changing one without the other breaks
            // a round trip.
            return outputStream.WriteField(m_routeString) &
                   outputStream.Write(m_port) &
                   outputStream.Write(m_offset) &
                   outputStream.Write(m_length) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Same field order as _Serialize. The reserved strings read here replace their default
            // text.
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_port) &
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
    // I2C read responce
    //
    internal class I2cAccessIoctlReadOutputData : IDriverApiData
    {
        /// <summary>
        /// The response has no separate length field; the array itself carries the data.
        /// </summary>
        public byte[] m_data;           // returned data buffer

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved"; // Reserved string 1
        public string m_reservedStr2 = "Reserved"; // Reserved string 2


        //
        // Constructor
        //
        public I2cAccessIoctlReadOutputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // Data first, then the reserved fields, matching the read order in _Deserialize.
            return outputStream.WriteField(m_data) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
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

    //
    // I2C write request
    //
    internal class I2cAccessIoctlWriteInputData : IDriverApiData
    {
        /// <summary>
        /// Route string, port and offset have the same meaning and position as in the read request.
        /// </summary>
        public byte[] m_routeString;    // Device route string
        public uint m_port;           // port number to querry
        public uint m_offset;         // the address to start at
        /// <summary>
        /// Takes the place of the read request's m_length, since the amount written follows from
        /// this buffer.
        /// </summary>
        public byte[] m_data;           // data buffer to write

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved"; // Reserved string 1
        public string m_reservedStr2 = "Reserved"; // Reserved string 2


        //
        // Constructor
        //
        public I2cAccessIoctlWriteInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The data buffer sits between the offset and the reserved fields, where the read
            // request has its length.
            return outputStream.WriteField(m_routeString) &
                   outputStream.Write(m_port) &
                   outputStream.Write(m_offset) &
                   outputStream.WriteField(m_data) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Mirrors _Serialize above, with a second ReadByteVector for the data.
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_port) &
                   inputStream.Read(ref m_offset) &
                   inputStream.ReadByteVector(ref m_data) &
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
