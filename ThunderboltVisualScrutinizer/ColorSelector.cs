/*
 * Holds a back and fore color pair and lets the user change either one through a ColorDialog.
 * After each dialog it raises ColorSelected with both current colors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace ThunderboltVisualScrutinizer
{
    public class ColorSelector
    {
        public delegate void ColorEventHandler(Object sender, Color backColor, Color foreColor);
        public event ColorEventHandler ColorSelected;

        public Color BackColor { get; private set; }
        public Color ForeColor { get; private set; }

        public ColorSelector(Color backColor, Color foreColor)
        {
            BackColor = backColor;
            ForeColor = foreColor;
        }
        /// <summary>
        /// The dialog opens preset to the current BackColor, and its result is not checked. A
        /// cancelled dialog therefore leaves Color as preset and BackColor unchanged, yet
        /// ColorSelected still fires.
        /// </summary>
        public void ChooseBackColor()
        {
            ColorDialog color_dialog = new ColorDialog();
            color_dialog.AllowFullOpen = true;
            color_dialog.FullOpen = true;
            color_dialog.Color = BackColor;
            color_dialog.ShowDialog();
            BackColor = color_dialog.Color;
            ColorSelected?.Invoke(this, BackColor, ForeColor);
        }
        /// <summary>
        /// Same steps as ChooseBackColor but for ForeColor; the event still passes both colors,
        /// with BackColor unchanged.
        /// </summary>
        public void ChooseForeColor()
        {
            ColorDialog color_dialog = new ColorDialog();
            color_dialog.AllowFullOpen = true;
            color_dialog.FullOpen = true;
            color_dialog.Color = ForeColor;
            color_dialog.ShowDialog();
            ForeColor = color_dialog.Color;
            ColorSelected?.Invoke(this, BackColor, ForeColor);
        }

    }

}
