namespace OfflineScrutinizer.ReflectionNodes
{
    /// <summary>
    /// Builds the node for items whose m_type equals Type.
    /// </summary>
    public interface IWindbgItemsReflectionNodeFactory
    {
        string Type { get; }

        WindbgItemReflectionNode CreateNode(WindbgItem item, WindbgItemsReflectionNodesFactory nodesFactory);
    }
}
