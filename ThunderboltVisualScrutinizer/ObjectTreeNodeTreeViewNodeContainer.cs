/*
 * Wraps an ObjectTreeNode as a WinForms TreeNode and builds the whole visual subtree recursively
 * in the constructor. Object children get another plain container, Info and SubInfo children get
 * the info container, and children with any other type string are skipped. The color selector,
 * font selector and info panel are passed unchanged to every descendant.
 */
using System.Windows.Forms;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectTreeNodeTreeViewNodeContainer : TreeNode
    {
        public ObjectTreeNode Node { get; }

        protected ColorSelector m_colorSelector;
        protected FontSelector m_fontSelector;
        protected ObjectInfoPanelWrapper m_objectInfoPanel;

        public ObjectTreeNodeTreeViewNodeContainer(ObjectTreeNode node, ColorSelector colorSelector, FontSelector fontSelector, ObjectInfoPanelWrapper objectInfoPanel)
        {
            Node = node;
            m_colorSelector = colorSelector;
            m_fontSelector = fontSelector;
            m_objectInfoPanel = objectInfoPanel;
            // The label comes from the node's ToString.
            Text = Node.ToString();
            foreach (var child in Node.Children)
            {
                if (child.TypeString == "Object")
                {
                    Nodes.Add(new ObjectTreeNodeTreeViewNodeContainer(child, colorSelector, fontSelector, objectInfoPanel));
                }
                else if (child.TypeString == "Info")
                {
                    Nodes.Add(new ObjectTreeNodeTreeViewInfoNodeContainer(child, colorSelector, fontSelector, objectInfoPanel));
                }
                else if (child.TypeString == "SubInfo")
                {
                    Nodes.Add(new ObjectTreeNodeTreeViewInfoNodeContainer(child, colorSelector, fontSelector, objectInfoPanel));
                }
            }
        }

        /// <summary>
        /// A plain container casts its Node to ObjectTreeNodeObject and gives that node's
        /// reflection to the panel; the info container overrides this method.
        /// </summary>
        public virtual void OnSelection()
        {
            var objectTreeNodeObject = Node as ObjectTreeNodeObject;
            var reflection = objectTreeNodeObject.GetObjectInfoReflection();
            m_objectInfoPanel.SetReflection(reflection);
        }
    }
}
