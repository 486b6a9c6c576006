namespace OfflineScrutinizer.ReflectionNodes
{
    /// <summary>
    /// Tree objects are labelled with the value of their m_name member.
    /// </summary>
    public class TreeObjectWindbgItemsReflectionNodeFactory : IWindbgItemsReflectionNodeFactory
    {
        public string Type { get { return "TreeObject"; } }

        public WindbgItemReflectionNode CreateNode(WindbgItem item, WindbgItemsReflectionNodesFactory nodesFactory)
        {
            return new WindbgItemReflectionNode(item, nodesFactory, "m_name");
        }
    }
}
