/*
 * Shows the objects tree from an IScrutinizable in a WinForms TreeView and rebuilds the whole view
 * whenever the filter combo, a sort button or the refresh button changes. Each rebuild fetches the
 * tree again, applies the combo's filter, then the stored sort order, wraps the result in a single
 * root node and reattaches the selection handlers. Two fields carry state across rebuilds: the
 * sort order and whether expand all was last chosen. A keyboard or mouse selection, or a click on
 * the node that is already selected, calls that node's OnSelection.
 */
using System;
using System.Windows.Forms;


namespace ThunderboltVisualScrutinizer
{
    public partial class ObjectsTreeUserControl : UserControl
    {
        IScrutinizable                      m_scrutinizable;
        ColorSelector                       m_colorSelector;
        FontSelector                        m_fontSelector;
        ObjectInfoPanelWrapper              m_objectInfoPanel;
        /// <summary>
        /// Starts as ByImportance, the enum's zero member, so the first build is sorted by
        /// importance.
        /// </summary>
        objectReflectionsOrder              m_objectReflectionsOrder;
        /// <summary>
        /// Set by the expand and collapse buttons; RefreshTreeView reads it so that expand all
        /// survives a rebuild.
        /// </summary>
        bool                                m_allExpanded;

        private enum objectReflectionsOrder
        {
            ByImportance,
            ByNameAscending,
            ByNameDescending,
        }

        public ObjectsTreeUserControl(IScrutinizable scrutinizable, ColorSelector colorSelector, FontSelector fontSelector, ObjectInfoPanelWrapper objectInfoPanel)
        {
            InitializeComponent();
            m_scrutinizable  = scrutinizable;
            m_colorSelector  = colorSelector;
            m_fontSelector   = fontSelector;
            m_objectInfoPanel = objectInfoPanel;
            ViewComboBox.Items.Add("Show all");
            ViewComboBox.Items.Add("Show only objects");
            ViewComboBox.Items.Add("Don't show objects W/O info");
            // The index is set before the handler is attached, so only the explicit
            // RefreshTreeView call below builds the first view.
            ViewComboBox.SelectedIndex = 0;
            ViewComboBox.SelectedIndexChanged += ViewComboBox_SelectedIndexChanged;

            RefreshTreeView();
        }

        private void ViewComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshTreeView();
        }

        private void RefreshTreeView()
        {
            SuspendLayout();
            // Both handlers stay detached while nodes are cleared and rebuilt, and are reattached
            // only once the new root is in place.
            treeView.AfterSelect -= TreeView_AfterSelect;
            treeView.NodeMouseClick -= TreeView_NodeMouseClick;
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            var tree = m_scrutinizable.GetObjectsTree();

            if  (tree != null)
            {
                // Indices match the items added in the constructor: 1 keeps only objects, 2 drops
                // objects without info, and 0 leaves the tree unfiltered.
                switch (ViewComboBox.SelectedIndex)
                {
                    case 1: tree.KeepOnlyObjects();
                        break;
                    case 2: tree.RemoveNonInfoObjects();
                        break;
                    default:
                        break;
                }

                // Sorting runs after filtering, on the tree fetched for this rebuild.
                switch (m_objectReflectionsOrder)
                {
                    case objectReflectionsOrder.ByImportance:
                        tree.SortByImportance();
                        break;
                    case objectReflectionsOrder.ByNameAscending:
                        tree.SortByNameAscending();
                        break;
                    case objectReflectionsOrder.ByNameDescending:
                        tree.SortByNameDescending();
                        break;
                }
                var rootNode = new ObjectTreeNodeTreeViewNodeContainer(tree, m_colorSelector, m_fontSelector, m_objectInfoPanel);
                treeView.Nodes.Add(rootNode);
                treeView.EndUpdate();
                treeView.Refresh();
                // By default only the root's first level is shown.
                rootNode.Expand();
                treeView.NodeMouseClick += TreeView_NodeMouseClick;
                treeView.AfterSelect += TreeView_AfterSelect;
                if (m_allExpanded)
                {
                    ExpandAll();
                }
            }
            else
            {
                // EndUpdate is still needed here to balance BeginUpdate; a null tree leaves the
                // view empty and the handlers detached.
                treeView.EndUpdate();
            }
            ResumeLayout();
        }

        private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // AfterSelect does not fire when the node that is already selected is clicked again,
            // so this handler covers that case.
            if (e.Node == treeView.SelectedNode)
            {
                (e.Node as ObjectTreeNodeTreeViewNodeContainer).OnSelection();
            }
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var node = e.Node as ObjectTreeNodeTreeViewNodeContainer;
            // Only user-driven selections reach OnSelection; selections with any other action are
            // ignored.
            switch (e.Action)
            {
                case TreeViewAction.ByKeyboard: node.OnSelection();
                    break;
                case TreeViewAction.ByMouse:  node.OnSelection();
                    break;
                default: break;
            }
        }
        private void refreshViewsToolStripButton_Click(object sender, EventArgs e)
        {
            RefreshTreeView();
        }

        private void sortByImportanceToolStripButton_Click(object sender, EventArgs e)
        {
            m_objectReflectionsOrder = objectReflectionsOrder.ByImportance;
            RefreshTreeView();
        }

        private void sortByNameAscendingToolStripButton_Click(object sender, EventArgs e)
        {
            m_objectReflectionsOrder = objectReflectionsOrder.ByNameAscending;
            RefreshTreeView();
        }

        private void sortByNameDescendingToolStripButton_Click(object sender, EventArgs e)
        {
            m_objectReflectionsOrder = objectReflectionsOrder.ByNameDescending;
            RefreshTreeView();
        }

        private void ExpandAll()
        {
            treeView.BeginUpdate();
            treeView.ExpandAll();
            treeView.EndUpdate();
        }
        private void expandAllToolStripButton_Click(object sender, EventArgs e)
        {
            // Stays true so the next rebuild expands everything again.
            m_allExpanded = true;
            ExpandAll();
        }

        private void CollapseAll()
        {
            treeView.BeginUpdate();
            treeView.CollapseAll();
            // After collapsing, the topmost node is expanded again so its first level stays
            // visible; the null check covers an empty tree.
            treeView.TopNode?.Expand();
            treeView.EndUpdate();
        }
        private void collapseAllToolStripButton_Click(object sender, EventArgs e)
        {
            m_allExpanded = false;
            CollapseAll();
        }
    }
}
