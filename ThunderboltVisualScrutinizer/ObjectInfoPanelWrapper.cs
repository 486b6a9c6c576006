/*
 * Shows one object's information view in a given panel, or hides the panel when there is none.
 * SetReflection replaces any current contents with a new ObjectInfoUserControl that fills the
 * panel. Disable, which also handles a null reflection, disposes the contents and hides the panel.
 */
using System.Linq;
using System.Windows.Forms;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectInfoPanelWrapper
    {
        ColorSelector m_colorSelector;
        FontSelector m_fontSelector;
        Panel m_panel;

        public ObjectInfoPanelWrapper(ColorSelector colorSelector, FontSelector fontSelector, Panel panel)
        {
            m_colorSelector = colorSelector;
            m_fontSelector = fontSelector;
            m_panel = panel;
            // The panel starts hidden until a reflection is set.
            m_panel.Visible = false;
        }

        public void Disable()
        {
            // Layout is suspended so the removals and the hide cause a single layout pass when
            // ResumeLayout runs.
            m_panel.SuspendLayout();
            // Removed controls are disposed, which stops their auto refresh.
            m_panel.Controls.Cast<Control>().ToList().ForEach(control => control.Dispose());
            m_panel.Controls.Clear();
            m_panel.Visible = false;
            m_panel.ResumeLayout();
        }

        public void SetReflection(ObjectInfoReflection reflection)
        {
            if (reflection != null)
            {
                m_panel.SuspendLayout();
                // Old controls are removed and disposed so only one object view is ever docked and
                // refreshing.
                m_panel.Controls.Cast<Control>().ToList().ForEach(control => control.Dispose());
                m_panel.Controls.Clear();
                ObjectInfoUserControl userControlObject = new ObjectInfoUserControl(reflection, m_colorSelector, m_fontSelector, true);
                m_panel.Controls.Add(userControlObject);
                userControlObject.Dock = DockStyle.Fill;
                m_panel.Visible = true;
                m_panel.ResumeLayout();

            }
            else
            {
                Disable();
            }
        }
    }
}
