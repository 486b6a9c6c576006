using ThunderboltUwdProxy;

namespace ThunderboltDriverAssistant
{
    /// <summary>
    /// One end point of the topology, with the reads the driver offers on it.
    /// </summary>
    public class TopologyNodeReflection
    {
        private readonly EndPointNode m_node;
        private readonly ThunderboltDriverProxy m_proxy;

        public TopologyNodeReflection(EndPointNode node, ThunderboltDriverProxy proxy)
        {
            m_node = node;
            m_proxy = proxy;
        }

        /// <summary>
        /// The end point as the driver reports it now; one no longer connected keeps its last
        /// values.
        /// </summary>
        public EndPointNode ToEndPointInfo()
        {
            Topology topology = m_proxy.GetTopology();
            return topology?.endPoints.Find(node => node.routeString.ToString() == m_node.routeString.ToString()) ?? m_node;
        }

        public byte[] ReadNvm(uint offset, uint length)
        {
            return m_proxy.ReadNvm(m_node.routeString, offset, length);
        }

        public byte[] ReadNvmDrom(uint offset, uint length)
        {
            return m_proxy.ReadNvmDrom(m_node.routeString, offset, length);
        }

        public override string ToString()
        {
            return m_node.vendorName + " " + m_node.modelName + " [" + m_node.routeString + "]";
        }
    }
}
