/*
 * Defines the sideband read request, its reply and the sideband write request for a retimer, each
 * passing structure version 1 to IDriverApiData. Each class has a _Serialize and _Deserialize pair
 * that must handle the same fields in the same order, because the stream holds values in sequence
 * with no names. Route strings travel as byte vectors and register data as UInt32 vectors. Each
 * chain joins its calls with the non-short-circuit &, so every step runs and any single failure
 * makes the result false.
 */
using System;
using tbt_drivers_api;

namespace tbt_drivers_api_7_10
{
    /// <summary>
    /// Request to read m_length units starting at register offset m_regOffset from the retimer at
    /// m_retimerSmBusAddr through the sideband.
    /// </summary>
    class ReadRetimerSidebandRegInputData : IDriverApiData
    {
        /// <summary>
        /// The route string is the first field on the wire. WriteField writes it as an array and
        /// ReadByteVector reads it back, and a new instance leaves it null.
        /// </summary>
        public byte[] m_routeString;
        public UInt32 m_regOffset;
        public UInt32 m_length;
        public UInt32 m_retimerSmBusAddr;
        /// <summary>
        /// The reserved integers start at zero and the reserved strings start as "Reserved". Both
        /// methods still carry them in place, so dropping one from only one method would shift
        /// everything the other side reads after it.
        /// </summary>
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        /// <summary>
        /// Version 1 is the version passed to the base for this field layout.
        /// </summary>
        public ReadRetimerSidebandRegInputData() : base((uint)_eStructVersion.eVersion1) { }

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // With & instead of &&, a failed write does not stop later writes, so a false result
            // can come after later fields were already written.
            return  outputStream.WriteField(m_routeString) & outputStream.Write(m_regOffset)
                & outputStream.Write(m_length)  & outputStream.Write(m_retimerSmBusAddr)
                & outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3) & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Reads follow the same order as _Serialize: byte vector, offset, length, SMBus
            // address, then the reserved values.
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_regOffset) 
                & inputStream.Read(ref m_length) & inputStream.Read(ref m_retimerSmBusAddr)
                & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// Reply to a sideband read, carrying the register values as a vector of 32-bit words.
    /// </summary>
    class ReadRetimerSidebandRegOutputData : IDriverApiData
    {
        /// <summary>
        /// m_data is the only variable-length field and it comes first, so its length decides where
        /// every reserved field starts.
        /// </summary>
        public UInt32[] m_data;
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        /// <summary>
        /// The reply also uses layout version 1.
        /// </summary>
        public ReadRetimerSidebandRegOutputData() : base((uint)_eStructVersion.eVersion1) { }

        /// <summary>
        /// Writes the fields in the same order that _Deserialize reads them, so a reply can be
        /// written and then read back.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_data) & outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3) & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // ReadUintVector matches WriteField on a UInt32 array. A byte vector here would
            // misread the lengths of every later field.
            return inputStream.ReadUintVector(ref m_data) & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// Sideband write request. The data words come between the offset and the SMBus address, and
    /// both methods must keep that position.
    /// </summary>
    class WriteRetimerSidebandRegInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public UInt32 m_regOffset;
        /// <summary>
        /// This request has no m_length field, so the array itself is the only count of data words
        /// that the stream carries.
        /// </summary>
        public UInt32[] m_data;
        public UInt32 m_retimerSmBusAddr;
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        public WriteRetimerSidebandRegInputData() : base((uint)_eStructVersion.eVersion1) { }

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // Both vectors go through WriteField, first the byte array and then the UInt32 array.
            // The reading side must use ReadByteVector and ReadUintVector in those two positions.
            return outputStream.WriteField(m_routeString) & outputStream.Write(m_regOffset)
                & outputStream.WriteField(m_data)
                & outputStream.Write(m_retimerSmBusAddr)
                & outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3) & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // ReadUintVector in the third position mirrors the WriteField of m_data. Reading it as
            // a byte vector would misplace the SMBus address and every reserved field after it.
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_regOffset)
                & inputStream.ReadUintVector(ref m_data) & inputStream.Read(ref m_retimerSmBusAddr)
                & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    }
}
