/*
 * Carries a flash read request and its reply as two IDriverApiData records, both version 1. In
 * each class, _Serialize writes the fields in one fixed order and _Deserialize reads them back in
 * that same order. Both chains use the non-short-circuit &, so every step runs and any failure
 * makes the result false. Unlike the retimer reply, the flash data is a byte vector.
 */
using System;
using tbt_drivers_api;

namespace tbt_drivers_api_7_2
{
    /// <summary>
    /// Request to read m_length bytes of flash starting at m_offset on the router named by the
    /// route string.
    /// </summary>
    class ReadNvmIoctlInputData : IDriverApiData
    {
        /// <summary>
        /// The route string is written first as an array and read back with ReadByteVector, and a
        /// new instance leaves it null.
        /// </summary>
        public byte[] m_routeString;
        public UInt32 m_offset;
        /// <summary>
        /// The range is counted in bytes from m_offset. For example, an offset of 0x100 and a
        /// length of 16 cover bytes 0x100 through 0x10F.
        /// </summary>
        public UInt32 m_length;
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        /// <summary>
        /// The reserved integers default to zero and the strings to "Reserved", and both methods
        /// carry them in the same positions.
        /// </summary>
        public UInt32 m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        public ReadNvmIoctlInputData() : base((uint)_eStructVersion.eVersion1) { }

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The order is route string, offset, length, four reserved integers, then two strings,
            // and _Deserialize must match it exactly.
            return outputStream.WriteField(m_routeString) & outputStream.Write(m_offset) & outputStream.Write(m_length)
                & outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3) & outputStream.Write(m_reserved4) & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_offset) & inputStream.Read(ref m_length)
                & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4) & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// Reply to a flash read. The data vector comes before the reserved fields.
    /// </summary>
    class ReadNvmIoctlOutputData : IDriverApiData
    {
        /// <summary>
        /// m_data comes first and has variable length, so its size sets where the reserved fields
        /// begin on the wire.
        /// </summary>
        public byte[] m_data;
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        public ReadNvmIoctlOutputData() : base((uint)_eStructVersion.eVersion1) { }

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_data) & outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3) & outputStream.Write(m_reserved4) & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // ReadByteVector matches WriteField on a byte array in _Serialize. Reading any other
            // vector type here would shift every later field.
            return inputStream.ReadByteVector(ref m_data) & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4) & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    }
}
