namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Topology Data
    //
    // Used as a base class for host router, endpoint, domain
    // connection etc
    //
    internal class TopologyNodeInfo : IDriverApiData
    {
        //
        // Defines the type of device (device, host, domain connection, etc)
        //
        public uint m_nodeType; // Type of device defined above

        //
        // Node info
        //
        public byte[] m_routeString;    // Device route string


        //
        // Constructor
        //
        public TopologyNodeInfo(uint dataVersion) : base(dataVersion)
        {
        }
        
        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The route string comes first on the wire, then the node type. The non-short-circuit
            // & makes sure both reads run even if the first one fails, keeping the stream position
            // consistent.
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_nodeType);
        }
    }
}
