namespace OfflineScrutinizer.ReflectionNodes
{
    /// <summary>
    /// Serializable objects are labelled with the value of their m_description member.
    /// </summary>
    public class ISerializableWindbgItemsReflectionNodeFactory : IWindbgItemsReflectionNodeFactory
    {
        public string Type { get { return "ISerializable"; } }

        public WindbgItemReflectionNode CreateNode(WindbgItem item, WindbgItemsReflectionNodesFactory nodesFactory)
        {
            return new WindbgItemReflectionNode(item, nodesFactory, "m_description");
        }
    }
}
