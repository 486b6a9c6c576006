/*
 * Reads a full topology snapshot: reserved header fields, then three count-prefixed sections of
 * host routers, end points and inter-domain connections, with each element read by its own class.
 * The three lists are cleared at the start, so a second read replaces the previous snapshot
 * instead of adding to it.
 */
using System.Collections.Generic;

namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Topology information consists of host routers and end point devices
    //
    internal class TopologyInfo : IDriverApiData
    {
        //
        // Topology info
        //
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        public List<HostRouterInfo> m_hostRouters = new List<HostRouterInfo>();
        public List<EndPointInfo> m_endPoints = new List<EndPointInfo>();
        public List<InterDomainConnectionInfo> m_interDomainConnections = new List<InterDomainConnectionInfo>();

        //
        // Constructor
        //
        public TopologyInfo() : base((uint)_eStructVersion.eVersion3)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            m_hostRouters.Clear();
            m_endPoints.Clear();
            m_interDomainConnections.Clear();

            // Here the reserved fields come before the data, unlike the node classes, which read
            // them last.
            bool ret = inputStream.Read(ref m_reserved1);
            ret &= inputStream.Read(ref m_reserved2);
            ret &= inputStream.Read(ref m_reserved3);
            ret &= inputStream.Read(ref m_reserved4);
            ret &= inputStream.Read(ref m_reservedStr1);
            ret &= inputStream.Read(ref m_reservedStr2);

            // Each section starts with a ulong count. Example: counts of 1, 2 and 0 give one
            // router, two end points and no connections.
            ulong count = 0;
            ret &= inputStream.Read(ref count);
            for (ulong i = 0; i < count; i++)
            {
                HostRouterInfo hostRouter = new HostRouterInfo();
                // An element is added even when its read fails; the failure only sets ret to
                // false.
                ret &= hostRouter.Deserialize(inputStream);
                m_hostRouters.Add(hostRouter);
            }

            // Reset so that a count read which leaves the variable untouched gives an empty
            // section instead of repeating the previous count.
            count = 0;
            ret &= inputStream.Read(ref count);
            for (ulong i = 0; i < count; i++)
            {
                EndPointInfo endPoint = new EndPointInfo();
                ret &= endPoint.Deserialize(inputStream);
                m_endPoints.Add(endPoint);
            }

            count = 0;
            ret &= inputStream.Read(ref count);
            for (ulong i = 0; i < count; i++)
            {
                InterDomainConnectionInfo domainConnection = new InterDomainConnectionInfo();
                ret &= domainConnection.Deserialize(inputStream);
                m_interDomainConnections.Add(domainConnection);
            }

            return ret;
        }
    }
}
