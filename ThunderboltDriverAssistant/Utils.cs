using System.Globalization;
using System.Windows.Forms;

namespace ThunderboltDriverAssistant
{
    static class Utils
    {
        /// <summary>
        /// Lets a text box take only what a decimal or 0x-prefixed hexadecimal number is made of.
        /// </summary>
        public static void NumericTextBox_KeyPressDecimalHex(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            bool allowed = char.IsControl(c) || char.IsDigit(c) || "abcdefABCDEFxX".IndexOf(c) >= 0;
            e.Handled = !allowed;
        }

        /// <summary>
        /// Parses decimal text, or hexadecimal text that starts with 0x.
        /// </summary>
        public static bool ParseNumericTextDecimalHex(string text, out long value)
        {
            text = text.Trim();
            if (text.StartsWith("0x") || text.StartsWith("0X"))
                return long.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
            return long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
        }
    }
}
