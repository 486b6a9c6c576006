/*
 * Menu item that carries one value of type T and raises ItemClicked with that value on click, so
 * handlers receive it directly. The caption is either the value's ToString() or a supplied name.
 */
using System;
using System.Windows.Forms;

namespace ThunderboltDriverAssistant
{
    public class ContainerToolStripMenuItem<T> : ToolStripMenuItem
    {
        private T m_object;

        public ContainerToolStripMenuItem(T containedObject)
            : base(containedObject.ToString())
        {
            m_object = containedObject;
            this.Click += ContainerToolStripItem_Click;
        }

        public ContainerToolStripMenuItem(T containedObject,string name)
            : base(name)
        {
            m_object = containedObject;
            this.Click += ContainerToolStripItem_Click;
        }

        public delegate void ClickEventHandler(object sender, T containedObject);
        public event ClickEventHandler ItemClicked;

        private void ContainerToolStripItem_Click(object sender, EventArgs e)
        {
            ItemClicked?.Invoke(this, m_object);
        }
    }
}
