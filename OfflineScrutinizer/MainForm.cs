/*
 * Lets the user pick an XML dump from the File menu and has the parser read it. On success, the
 * tree is replaced by a single root node that a factory builds from the parser's Root. Selecting a
 * tree node puts that node's control in the right-hand panel.
 */
using System;
using System.Windows.Forms;

namespace OfflineScrutinizer
{
    /// <summary>
    /// Opens an XML dump and browses its items: the tree on the left, the selected node's control
    /// on the right.
    /// </summary>
    public class MainForm : Form
    {
        private readonly TreeView m_treeView = new TreeView();
        private readonly Panel m_nodePanel = new Panel();
        private readonly DumpXmlFileParser m_parser = new DumpXmlFileParser();

        public MainForm()
        {
            Text = "Offline Scrutinizer";
            Width = 900;
            Height = 600;

            var fileMenu = new ToolStripMenuItem("File");
            fileMenu.DropDownItems.Add("Open...", null, OpenToolStripMenuItem_Click);
            fileMenu.DropDownItems.Add("Quit", null, (sender, e) => Close());
            var menu = new MenuStrip();
            menu.Items.Add(fileMenu);

            m_treeView.Dock = DockStyle.Left;
            m_treeView.Width = 350;
            m_treeView.AfterSelect += TreeView_AfterSelect;
            m_nodePanel.Dock = DockStyle.Fill;

            // The panel is added first and the menu last because docking is laid out from the
            // last-added control back. The menu takes the top, the tree takes the left and the
            // panel fills the rest.
            Controls.Add(m_nodePanel);
            Controls.Add(m_treeView);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "XML dumps (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenDump(dialog.FileName);
            }
        }

        /// <summary>
        /// Shows the dump's tree, or the parser's message when it cannot be read.
        /// </summary>
        public void OpenDump(string fileName)
        {
            string result = m_parser.ParseXmlFile(fileName);
            // Any result other than exactly "Success" is shown as the error, and the current tree
            // is left as it was.
            if (result != "Success")
            {
                MessageBox.Show(this, result, "Failed to open " + fileName);
                return;
            }

            m_treeView.Nodes.Clear();
            // Cleared too, since the panel still shows a node of the old tree.
            m_nodePanel.Controls.Clear();
            m_treeView.Nodes.Add(new WindbgItemsReflectionNodesFactory().CreateNode(m_parser.Root));
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            m_nodePanel.Controls.Clear();
            // The cast throws if the selected node is not a WindbgItemReflectionNode.
            Control control = ((WindbgItemReflectionNode)e.Node).GetControl();
            control.Dock = DockStyle.Fill;
            m_nodePanel.Controls.Add(control);
        }
    }
}
