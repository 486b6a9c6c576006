/*
 * Builds a fixed-size About dialog in code: a label that shows the running product version from
 * Application.ProductVersion, and an OK button whose DialogResult closes the dialog on a click or
 * on Enter, because it is also the AcceptButton. CenterParent places it over the owner passed to
 * ShowDialog.
 */
using System.Windows.Forms;

namespace ThunderboltVisualScrutinizer
{
    public class ScrutinizerAboutBox : Form
    {
        public ScrutinizerAboutBox()
        {
            Text = "About Thunderbolt Visual Scrutinizer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 110);

            var label = new Label
            {
                Text = "Thunderbolt Visual Scrutinizer\r\nVersion " + Application.ProductVersion +
                       "\r\nShows the debug objects of Thunderbolt drivers.",
                Left = 10, Top = 10, Width = 300, Height = 55
            };
            var okButton = new Button { Text = "OK", Left = 235, Top = 75, DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { label, okButton });
            AcceptButton = okButton;
        }
    }
}
