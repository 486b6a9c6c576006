/*
 * Reads one inter-domain connection entry, which appears in the topology lists and in connection
 * events. The TopologyNodeInfo route string and node type come first, then the connection's own
 * flags, identifiers, state and remote host name, and last the reserved fields.
 */
namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // InterDomainConnection Information Data
    //
    // Used as part of the topology information object
    //
    internal class InterDomainConnectionInfo : TopologyNodeInfo
    {
        //
        // Inter-Domain connection info
        // 
        // Any safe changes added here should also be changed in:
        // InterDomainConnectionInfo.cs
        // tbt_drivers_api.h (same structure)
        // 
        public bool m_approveRequired;
        public bool m_LinkAggregated;
        public bool m_LaneSpeed20G;
        /// <summary>
        /// These four arrays are read in the order remote ID, local ID, local route, remote route,
        /// so the local and remote pairs are not read in the same order.
        /// </summary>
        public byte[] m_RemoteHostRouterUniqueID;
        public byte[] m_LocalHostRouterUniqueID;
        public byte[] m_LocalRouteString;
        public byte[] m_RemoteRouteString;
        /// <summary>
        /// Holds a State value as a raw uint, which is not checked against the enum.
        /// </summary>
        public uint m_state; // Connection state
        public string m_remoteHostName; // 1 string [12]

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        //
        // Inter-Domain Connection Status
        //
        public enum State
        {
            /// <summary>
            /// These explicit values 0 to 5 are the numbers stored in m_state, so Connected is 4.
            /// </summary>
            Idle = 0,
            InHandshake = 1,
            LoggedOut = 2,
            Authenticating = 3,
            Connected = 4,
            Error = 5
        }

        //
        // Constructor
        //
        public InterDomainConnectionInfo() : base((uint)_eStructVersion.eVersion4)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Base fields are read first, so the route string comes before the connection fields.
            var ret = base._Deserialize(inputStream);
            ret &= inputStream.Read(ref m_approveRequired);
            ret &= inputStream.Read(ref m_LinkAggregated);
            ret &= inputStream.Read(ref m_LaneSpeed20G);
            ret &= inputStream.ReadByteVector(ref m_RemoteHostRouterUniqueID);
            ret &= inputStream.ReadByteVector(ref m_LocalHostRouterUniqueID);
            ret &= inputStream.ReadByteVector(ref m_LocalRouteString);
            ret &= inputStream.ReadByteVector(ref m_RemoteRouteString);
            ret &= inputStream.Read(ref m_state);
            ret &= inputStream.Read(ref m_remoteHostName);
            ret &= inputStream.Read(ref m_reserved1);
            ret &= inputStream.Read(ref m_reserved2);
            ret &= inputStream.Read(ref m_reserved3);
            ret &= inputStream.Read(ref m_reserved4);
            ret &= inputStream.Read(ref m_reservedStr1);
            ret &= inputStream.Read(ref m_reservedStr2);

            // False if any read failed; &= still attempts every later read.
            return ret;
        }
    }
}
