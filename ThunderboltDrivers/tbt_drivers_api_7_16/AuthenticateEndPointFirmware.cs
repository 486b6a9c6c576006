/*
 * Holds the data for end-point firmware authentication and its status. FirmwareUpdateStatusOutput
 * is output only: it decodes a route string, a state, the bytes written and the image length, and
 * _Serialize returns false. AuthenticateEndPointFirmwareInput is request input: a route string
 * plus reserved fields, written and read back in the same order.
 */
using System;
using TbtDeviceAdapter;
using tbt_drivers_api;
using FirmwareUpgradeState = tbt_drivers_api_7_16.FirmwareUpdateStatusOutput.State;

namespace tbt_drivers_api_7_16
{
    /**
     * Output of FirmwareUpgradeStatus
     */
    class FirmwareUpdateStatusOutput : IDriverApiData
    {
        /**
         * States of firmware upgrade
         */
        public enum State
        {
            /// <summary>
            /// The values are implicit, 0 through 6 in declaration order, so reordering the members
            /// changes their numbers.
            /// </summary>
            Idle,
            WritingToNvm,
            Authenticating,
            PowerCycling,
            Error,
            AuthenticationError,
            FinishedWriteToNvm
        };

        public byte[] m_routeString;
        public UInt32 m_state;
        public UInt32 m_bytesWritten;
        public UInt32 m_imageLength;

        public FirmwareUpdateStatusOutput() : base((uint)_eStructVersion.eVersion2) { }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_state)
                & inputStream.Read(ref m_bytesWritten) & inputStream.Read(ref m_imageLength);
        }

        /// <summary>
        /// Always false, so this type cannot serve as serialized request input.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }

    };

    class AuthenticateEndPointFirmwareInput : IDriverApiData
    {
        public byte[] m_routeString;
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        /// <summary>
        /// The reserved strings default to "Reserved", so a new object serializes non-null strings.
        /// </summary>
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public AuthenticateEndPointFirmwareInput() : base((uint)_eStructVersion.eVersion1) { }

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The order is route string, four reserved integers, then two reserved strings.
            // _Deserialize below reads them in the same order.
            return outputStream.WriteField(m_routeString) & outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3) & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    }
}
