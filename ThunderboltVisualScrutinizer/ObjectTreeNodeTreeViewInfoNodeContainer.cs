/*
 * Tree view item for Info and SubInfo nodes; when selected, it shows the node's reflection in the
 * object info panel.
 */
namespace ThunderboltVisualScrutinizer
{
    public class ObjectTreeNodeTreeViewInfoNodeContainer : ObjectTreeNodeTreeViewNodeContainer
    {
        private ObjectTreeNodeInfo m_infoNode;

        public ObjectTreeNodeTreeViewInfoNodeContainer(ObjectTreeNode node, ColorSelector colorSelector, FontSelector fontSelector, ObjectInfoPanelWrapper objectInfoPanel) : base(node, colorSelector, fontSelector, objectInfoPanel)
        {
            // The as cast gives null when node is not an ObjectTreeNodeInfo.
            m_infoNode = node as ObjectTreeNodeInfo;
        }

        public override void OnSelection()
        {
            var reflection = m_infoNode.GetObjectInfoReflection();
            m_objectInfoPanel.SetReflection(reflection);
        }
    }
}
