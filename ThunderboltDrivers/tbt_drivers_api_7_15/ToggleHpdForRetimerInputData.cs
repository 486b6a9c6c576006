/*
 * Carries the input for a hot-plug-detect toggle on a retimer: a route string, an SMBus address,
 * and reserved integer and string fields. _Serialize and _Deserialize handle the fields in the
 * same order.
 */
using System;
using TbtDeviceAdapter;
using tbt_drivers_api;

namespace tbt_drivers_api_7_15
{
    class ToggleHpdForRetimerInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public UInt32 m_retimerSmBusAddr;
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        /// <summary>
        /// The reserved strings default to "Reserved", so a newly created object never serializes
        /// null strings.
        /// </summary>
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";
        
        public ToggleHpdForRetimerInputData() : base((uint)_eStructVersion.eVersion1) { }

        /// <summary>
        /// The route string goes through WriteField and is read back with ReadByteVector. The field
        /// order here must match _Deserialize exactly.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return  outputStream.WriteField(m_routeString) & outputStream.Write(m_retimerSmBusAddr)
                & outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3) & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_retimerSmBusAddr)
                & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    }
}
