/*
 * Wraps a WindbgItem as a WinForms TreeNode and builds the whole subtree eagerly. The constructor
 * sets the label, then asks the shared factory for one node per child, and that node recurses in
 * turn. CloneTree rebuilds a fresh subtree from the same item. GetControl shows this node and its
 * direct children as read-only text.
 */
using System.Windows.Forms;

namespace OfflineScrutinizer
{
    public class WindbgItemReflectionNode : TreeNode
    {
        public WindbgItem m_item { get; }
        private WindbgItemsReflectionNodesFactory m_nodesFactory;

        /// <summary>
        /// nameMember names a child whose value becomes the label. When it is null or no such child
        /// has a value, the item's own "name = value" text is used.
        /// </summary>
        public WindbgItemReflectionNode(WindbgItem item, WindbgItemsReflectionNodesFactory nodesFactory, string nameMember = null)
        {
            m_item = item;
            m_nodesFactory = nodesFactory;
            WindbgItem name = m_item.FindMember(nameMember);
            if (name != null && name.m_value != null)
            {
                Text = name.m_value;
            }
            else
            {
                Text = m_item.ToString();
            }
            AddNodes();
        }

        private void AddNodes()
        {
            foreach (var member in m_item.members)
            {
                var node = m_nodesFactory.CreateNode(member);
                Nodes.Add(node);
            }
        }

        public WindbgItemReflectionNode CloneTree()
        {
            return m_nodesFactory.CreateNode(m_item);
        }

        public virtual Control GetControl()
        {
            var userControl = new WindbgItemUserControl(this);

            var textBox = new TextBox();
            textBox.Multiline = true;
            textBox.WordWrap = false;
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Text = ToString();
            // Only direct children are listed, one per line, after this node's own text.
            foreach (var item in Nodes)
                textBox.AppendText("\r\n" + item.ToString());

            userControl.MainPanel.Controls.Add(textBox);
            textBox.Dock = DockStyle.Fill;

            return userControl;
        }

        public override string ToString()
        {
            return Text;
        }
    }

}
