using System.Windows.Forms;

namespace OfflineScrutinizer
{
    /// <summary>
    /// Shows one node; the node fills MainPanel.
    /// </summary>
    public class WindbgItemUserControl : UserControl
    {
        public Panel MainPanel { get; } = new Panel();

        public WindbgItemReflectionNode Node { get; }

        public WindbgItemUserControl(WindbgItemReflectionNode node)
        {
            Node = node;
            MainPanel.Dock = DockStyle.Fill;
            Controls.Add(MainPanel);
        }
    }
}
