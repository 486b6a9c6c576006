/*
 * Builds a fixed-size password prompt in code: a masked text box and OK and Cancel buttons. The
 * buttons carry DialogResult values, and AcceptButton and CancelButton map Enter and Escape to
 * them. The typed text stays in a local text box that IsPasswordValid never reads.
 */
using System.Windows.Forms;

namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// Asks for the scrutinizer password. No password is accepted here.
    /// </summary>
    public class ScrutinizerPasswordForm : Form
    {
        public ScrutinizerPasswordForm()
        {
            Text = "Thunderbolt Visual Scrutinizer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(300, 90);

            var label = new Label { Text = "Password:", Left = 10, Top = 15, Width = 70 };
            // UseSystemPasswordChar shows the platform's masking character in place of each typed
            // character.
            var passwordTextBox = new TextBox { Left = 85, Top = 12, Width = 200, UseSystemPasswordChar = true };
            var okButton = new Button { Text = "OK", Left = 129, Top = 50, DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", Left = 210, Top = 50, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { label, passwordTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public bool IsPasswordValid()
        {
            return false;
        }
    }
}
