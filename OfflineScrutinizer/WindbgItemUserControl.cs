using System.Windows.Forms;

namespace OfflineScrutinizer
{
    /// <summary>
    /// Shows one node; the node fills MainPanel.
    /// </summary>
    public class WindbgItemUserControl : UserControl
    {
        public Panel MainPanel { get; } = new Panel();

        public WindbgItemUserControl(WindbgItemReflectionNode node)
        {
            MainPanel.Dock = DockStyle.Fill;
            Controls.Add(MainPanel);
        }
    }
}
