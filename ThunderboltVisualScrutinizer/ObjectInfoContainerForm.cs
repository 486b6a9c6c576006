using System.Windows.Forms;

namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// A window of its own for one object info view, which cannot pop out again.
    /// </summary>
    public class ObjectInfoContainerForm : Form
    {
        public ObjectInfoContainerForm(ObjectInfoReflection reflection, ColorSelector colorSelector, FontSelector fontSelector)
        {
            var objectInfoControl = new ObjectInfoUserControl(reflection, colorSelector, fontSelector, false);
            objectInfoControl.Dock = DockStyle.Fill;
            Controls.Add(objectInfoControl);
            Text = objectInfoControl.Text;
            Width = 600;
            Height = 500;
        }
    }
}
