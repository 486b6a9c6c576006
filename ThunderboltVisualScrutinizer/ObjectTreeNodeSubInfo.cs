namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// Node for an info nested under another info; it behaves as an info node.
    /// </summary>
    public class ObjectTreeNodeSubInfo : ObjectTreeNodeInfo
    {
        public ObjectTreeNodeSubInfo(ObjectInfoReflectionFactory objectInfoReflectionFactory)
            : base(objectInfoReflectionFactory, "SubInfo")
        {
        }
    }
}
