/*
 * A Windows Forms control that shows the text returned by an ObjectInfoReflection in a read-only
 * text box. The text is rebuilt by RefreshTextBox after a manual refresh, a reset, a timer tick, a
 * font change or a toggle of the sub-info checkbox. The control subscribes to the shared color and
 * font selectors while it lives and unsubscribes when it is disposed. The pop-out button opens
 * another window built on the same reflection and selectors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ThunderboltVisualScrutinizer
{
    public partial class ObjectInfoUserControl : UserControl
    {
        /// <summary>
        /// Supplies the displayed text and performs reset and save; pop-out windows share this same
        /// instance, so a reset in one window shows up in the others on their next refresh.
        /// </summary>
        private ObjectInfoReflection m_reflection;

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so its handler can update controls
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer m_autoRefreshTimer = new System.Windows.Forms.Timer();
        private bool m_autoRefreshOn = false;
        /// <summary>
        /// Holds the button's original color so it can be restored when auto refresh stops, because
        /// each tick changes the color.
        /// </summary>
        private Color m_autoRefreshBackColor;

        private ColorSelector m_colorSelector;
        private FontSelector m_fontSelector;

        public ObjectInfoUserControl(ObjectInfoReflection reflection, ColorSelector colorSelector, FontSelector fontSelector, bool canPopOut)
        {
            m_reflection = reflection;
            m_colorSelector = colorSelector;
            m_fontSelector = fontSelector;

            // Creates the controls that every later step uses. Setting the interval box's default
            // of 1000 here may raise ValueChanged, which only touches the timer, and the timer
            // already exists through its field initializer.
            InitializeComponent();
            
            popupToolStripButton.Visible = canPopOut;
            m_autoRefreshBackColor = toolStripAutoRefreshButton.BackColor;

            SetColors(m_colorSelector.BackColor, m_colorSelector.ForeColor);
            m_colorSelector.ColorSelected += new ColorSelector.ColorEventHandler(ColorSelector_ColorSelected);
            m_fontSelector.ObjectInfoFontChanged += new FontSelector.FontChangedEventHandler(FontSelector_ObjectInfoFontChanged);

            // A hidden checkbox stays at its designer default of checked, so RetrieveInfo and
            // Reset still receive true.
            showSubInfosCheckBox.Visible = reflection.SupportsSubInfosSelections();
            resetSubInfosCheckBox.Visible = reflection.SupportsSubInfosSelections();

            Text = reflection.ToString() + " [" + reflection.m_deviceLocation + "]";

            // Fills the box once at startup; the timer runs only after the auto refresh button is
            // pressed.
            RefreshTextBox();

            m_autoRefreshTimer.Tick += new EventHandler(OnAutoRefreshTimer);
            // The interval box is limited to 50 to 3600000 ms, so the cast to int cannot overflow.
            m_autoRefreshTimer.Interval = (int)autoRefreshNumericUpDown.Value;
            toolStripAutoRefreshButton.Text = "Start Auto Refresh";
            Disposed += new EventHandler(ObjectInfoUserControl_Disposed);

            //Scroll down so first line of text is visible 
            //(By default the second line in the text will be the first visible line in the text box for some reason? If this autoscroll didn't exist user may think the first line of text was missing)
            objectInfoTextBox.SelectionStart = objectInfoTextBox.Text.Length;

            //Deselect text box text (By default, all text in the text box becomes highlighted when we open, unless we call this function)
            objectInfoTextBox.DeselectAll();
        }

        private void ObjectInfoUserControl_Disposed(object sender, EventArgs e)
        {
            m_autoRefreshTimer.Stop();
            m_autoRefreshTimer.Dispose();
            // A new delegate built from the same target and method compares equal, so this removes
            // the handler added in the constructor.
            m_colorSelector.ColorSelected -= new ColorSelector.ColorEventHandler(ColorSelector_ColorSelected);
            m_fontSelector.ObjectInfoFontChanged -= new FontSelector.FontChangedEventHandler(FontSelector_ObjectInfoFontChanged);
        }

        /// <summary>
        /// The font argument is unused; RefreshTextBox asks the selector for the current font
        /// instead.
        /// </summary>
        private void FontSelector_ObjectInfoFontChanged(object sender, Font font)
        {
            RefreshTextBox();
        }

        private void SetColors(Color backColor, Color foreColor)
        {
            objectInfoTextBox.BackColor = backColor;
            objectInfoTextBox.ForeColor = foreColor;
        }

        private void ColorSelector_ColorSelected(object sender, Color backColor, Color foreColor)
        {
            SetColors(backColor, foreColor);
        }

        private void toolStripRefreshButton_Click(object sender, EventArgs e)
        {
            RefreshTextBox();
        }

        private void toolStripResetButton_Click(object sender, EventArgs e)
        {
            m_reflection.Reset(resetSubInfosCheckBox.Checked);
            RefreshTextBox();
        }

        private void RefreshTextBox()
        {
            // Apply the currently chosen object info font
            objectInfoTextBox.Font = m_fontSelector.GetObjectInfoFont();

            // Clear the contents of the text box
            objectInfoTextBox.Clear();
            
            // Get the latest device info from the m_reflection of the device and display.
            string objectInfoStr = m_reflection.RetrieveInfo(showSubInfosCheckBox.Checked);
            // "\r\n" is listed first so that a Windows line break counts as a single break:
            // "a\r\nb" gives two lines, whereas trying "\r" first would give "a", "", "b". None
            // keeps blank lines.
            objectInfoTextBox.Lines = objectInfoStr.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            objectInfoTextBox.Refresh();
        }

        private void toolStripAutoRefreshButton_Click(object sender, EventArgs e)
        {
            if (m_autoRefreshOn == true)
            {
                toolStripAutoRefreshButton.Text = "Start Auto Refresh";
                m_autoRefreshOn = false;
                m_autoRefreshTimer.Stop();
                // The color is restored only when stopping; starting leaves it unchanged until the
                // first tick.
                toolStripAutoRefreshButton.BackColor = m_autoRefreshBackColor;
            }
            else
            {
                toolStripAutoRefreshButton.Text = "Stop Auto Refresh";
                m_autoRefreshOn = true;
                m_autoRefreshTimer.Start();
            }
        }

        private void OnAutoRefreshTimer(object sender, EventArgs e)
        {
            //Change the color of the auto refresh button to indicate it's active
            if (toolStripAutoRefreshButton.BackColor != SystemColors.MenuHighlight)
            {
                // Ticks alternate between this color and OrangeRed, so the button flashes while
                // auto refresh is on; the first tick moves from the original color to this one.
                toolStripAutoRefreshButton.BackColor = SystemColors.MenuHighlight;
            }
            else
            {
                toolStripAutoRefreshButton.BackColor = Color.OrangeRed;
            }
            RefreshTextBox();
        }

        private void autoRefreshNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Takes effect whether or not the timer is running.
            m_autoRefreshTimer.Interval = (int)autoRefreshNumericUpDown.Value;
        }

        private void saveViewToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                m_reflection.WriteToFile((string)Properties.Settings.Default["SaveFilePath"]);
            }
            catch (Exception ex)
            {
                // Any failure while saving, including a missing setting, is shown to the user
                // rather than propagated.
                MessageBox.Show("Failed to save all views with exception " + ex.ToString());
            }
        }

        private void popupToolStripButton_Click(object sender, EventArgs e)
        {
            // The new window reuses this control's reflection and selectors, so color and font
            // changes reach both windows.
            ObjectInfoContainerForm popUpForm = new ObjectInfoContainerForm(m_reflection, m_colorSelector, m_fontSelector);

            popUpForm.Show();
        }

        private void showSubInfosCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshTextBox();
        }
    }
}
