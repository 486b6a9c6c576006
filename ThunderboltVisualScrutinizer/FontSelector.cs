/*
 * Stores two fonts in the application settings, one for the main view and one for the object info
 * area. Each setter saves the settings right away and then raises its own event, passing along the
 * new font.
 */
using System.Drawing;
using System.Windows.Forms;
using ThunderboltVisualScrutinizer.Properties;

namespace ThunderboltVisualScrutinizer
{
    public class FontSelector
    {
        public delegate void FontChangedEventHandler(object sender, Font font);
        public event FontChangedEventHandler MainViewFontChanged;
        public event FontChangedEventHandler ObjectInfoFontChanged;

        /// <summary>
        /// Both fonts go back to the WinForms default font, so both change events are raised, main
        /// view first.
        /// </summary>
        public void RestoreSettingsToDefault()
        {
            SetMainViewFont(Control.DefaultFont);
            SetObjectInfoFont(Control.DefaultFont);
        }

        public void SetMainViewFont(Font font)
        {
            Settings.Default["MainViewFont"] = font;
            Settings.Default.Save();
            MainViewFontChanged?.Invoke(this, font);
        }

        public Font GetMainViewFont()
        {
            return (Font)Settings.Default["MainViewFont"];
        }

        public void SetObjectInfoFont(Font font)
        {
            Settings.Default["ObjectInfoFont"] = font;
            Settings.Default.Save();
            ObjectInfoFontChanged?.Invoke(this, font);
        }

        public Font GetObjectInfoFont()
        {
            return (Font)Settings.Default["ObjectInfoFont"];
        }
    }
}
