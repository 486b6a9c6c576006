/*
 * Builds the request that approves or rejects a PCIe device connection. Only writing is done here;
 * reading falls back to DeviceApiData's _Deserialize, which returns false. The constructor sets
 * the base type tag, and _Serialize writes the base header before this class's own fields.
 */
namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Approve PCIe device connection data
    //
    // Inherits DeviceApiData
    //
    internal class ApprovePciDeviceConnectionData : DeviceApiData
    {
        //
        // Connection approval types
        //
        public enum ApprovalTypes
        {
            /// <summary>
            /// Values run 0 to 3 in order, so ApprovedOnce is 1, ApprovedAlways is 2 and
            /// ApprovedAlwaysAddToPreBoot is 3. They are written out as a uint.
            /// </summary>
            Rejected = 0,
            ApprovedOnce,
            ApprovedAlways,
            ApprovedAlwaysAddToPreBoot
        }

        //
        // Actual data
        //
        public byte[] m_uniqueID;   // Device unique ID 16 bytes
        public byte m_ConnectionID;     // Connection ID 1 byte
        public ApprovalTypes m_approvalType;  // Type of approval

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        //
        // Constructor
        //
        public ApprovePciDeviceConnectionData() : base((uint)_eStructVersion.eVersion3)
        {
            // The base constructor has already run, so this sets the tag that
            // DeviceApiData._Serialize writes first.
            m_type = Type.PciDeviceConnectionConfig;
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The non-short-circuit & runs every write even after one fails, and the result is
            // true only if all of them succeed.
            return (base._Serialize(outputStream) &
                     outputStream.WriteField(m_uniqueID) &
                     outputStream.Write(m_ConnectionID) &
                     outputStream.Write((uint)m_approvalType) &
                     outputStream.Write(m_reserved1) &
                     outputStream.Write(m_reserved2) &
                     outputStream.Write(m_reserved3) &
                     outputStream.Write(m_reserved4) &
                     outputStream.Write(m_reservedStr1) &
                     outputStream.Write(m_reservedStr2));
        }
    }
}
