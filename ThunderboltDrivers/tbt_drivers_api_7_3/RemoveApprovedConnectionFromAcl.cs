using System.Collections.Generic;

namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Remove approved connection data
    //
    // Used to remove a particular connection from the approved ACL
    //
    internal class RemoveApprovedConnectionFromAcl : IDriverApiData
    {
        //
        // Actual data
        //
        public byte[] m_uniqueID;   // Device unique ID 16 bytes

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// Both reserved strings are written with this text, so they are never sent as null.
        /// </summary>
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        //
        // Constructor
        //
        public RemoveApprovedConnectionFromAcl() : base((uint)_eStructVersion.eVersion1)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // Wire order is the base part, then the unique ID, four reserved uints and two
            // reserved strings.
            return (base._Serialize(outputStream) &
                     outputStream.WriteField(m_uniqueID) &
                     outputStream.Write(m_reserved1) &
                     outputStream.Write(m_reserved2) &
                     outputStream.Write(m_reserved3) &
                     outputStream.Write(m_reserved4) &
                     outputStream.Write(m_reservedStr1) &
                     outputStream.Write(m_reservedStr2));
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // This type is only sent to the driver, so reading it always reports failure.
            return false; // reading this data directly should not happen
        }
    }

    //
    // Read approved device information
    //
    // Based on the DomainAclEntry structure
    //
    internal class ApprovedConnectionInfo : IDriverApiData
    {
        /// <summary>
        /// One entry of the approved list; read as a length-prefixed byte vector.
        /// </summary>
        public byte[] m_uniqueID;                   // UUID of connected device
        public string m_modelName;                  // Model name of connected device
        public string m_vendorName;                 // Vendor name of connected device
        public bool m_inPreBoot;                    // Entry is in the pre-boot ACL

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        //
        // Constructor
        //
        public ApprovedConnectionInfo() : base((uint)_eStructVersion.eVersion2)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Every field is read in wire order, whether or not an earlier read failed.
            return inputStream.ReadByteVector(ref m_uniqueID) &
                   inputStream.Read(ref m_modelName) &
                   inputStream.Read(ref m_vendorName) &
                   inputStream.Read(ref m_inPreBoot) &
                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }

    //
    // Read approved connections data
    //
    internal class ApprovedConnectionsList : IDriverApiData
    {
        // Actual data
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        public List<ApprovedConnectionInfo> m_approvedConnections =
            new List<ApprovedConnectionInfo>(); // all approved connections

        //
        // Constructor
        //
        public ApprovedConnectionsList() : base((uint)_eStructVersion.eVersion1)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Unlike the other records, the count and entries come before the reserved fields
            // here, so that order must be kept.
            bool ret;
            ulong count = 0;

            ret = true;

            // Cleared so that a repeated read replaces the list rather than appending to it.
            m_approvedConnections.Clear();
            ret &= inputStream.Read(ref count);
            // Entries are added even if their read failed; the combined result reports it.
            for (ulong i = 0; i < count; i++)
            {
                ApprovedConnectionInfo approvedConnectionInfo = new ApprovedConnectionInfo();
                ret &= approvedConnectionInfo.Deserialize(inputStream);
                m_approvedConnections.Add(approvedConnectionInfo);
            }

            ret &= inputStream.Read(ref m_reserved1);
            ret &= inputStream.Read(ref m_reserved2);
            ret &= inputStream.Read(ref m_reserved3);
            ret &= inputStream.Read(ref m_reserved4);
            ret &= inputStream.Read(ref m_reservedStr1);
            ret &= inputStream.Read(ref m_reservedStr2);

            return ret;
        }
    }
}
