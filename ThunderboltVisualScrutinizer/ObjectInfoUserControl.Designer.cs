namespace ThunderboltVisualScrutinizer
{
    partial class ObjectInfoUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectInfoUserControl));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.autoRefreshNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.objectInfoTextBox = new System.Windows.Forms.TextBox();
            this.autoRefreshIntervalLabel = new System.Windows.Forms.Label();
            this.toolStripRefreshButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripAutoRefreshButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripResetButton = new System.Windows.Forms.ToolStripButton();
            this.saveViewToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.popupToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.showSubInfosCheckBox = new System.Windows.Forms.CheckBox();
            this.resetSubInfosCheckBox = new System.Windows.Forms.CheckBox();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoRefreshNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripRefreshButton,
            this.toolStripAutoRefreshButton,
            this.toolStripResetButton,
            this.saveViewToolStripButton,
            this.toolStripSeparator1,
            this.popupToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(738, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // autoRefreshNumericUpDown
            // 
            this.autoRefreshNumericUpDown.Location = new System.Drawing.Point(240, 3);
            this.autoRefreshNumericUpDown.Maximum = new decimal(new int[] {
            3600000,
            0,
            0,
            0});
            this.autoRefreshNumericUpDown.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.autoRefreshNumericUpDown.Name = "autoRefreshNumericUpDown";
            this.autoRefreshNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.autoRefreshNumericUpDown.TabIndex = 2;
            this.autoRefreshNumericUpDown.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.autoRefreshNumericUpDown.ValueChanged += new System.EventHandler(this.autoRefreshNumericUpDown_ValueChanged);
            // 
            // objectInfoTextBox
            // 
            this.objectInfoTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.objectInfoTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectInfoTextBox.Location = new System.Drawing.Point(0, 25);
            this.objectInfoTextBox.Multiline = true;
            this.objectInfoTextBox.Name = "objectInfoTextBox";
            this.objectInfoTextBox.ReadOnly = true;
            this.objectInfoTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.objectInfoTextBox.Size = new System.Drawing.Size(738, 508);
            this.objectInfoTextBox.TabIndex = 1;
            this.objectInfoTextBox.WordWrap = false;
            // 
            // autoRefreshIntervalLabel
            // 
            this.autoRefreshIntervalLabel.AutoSize = true;
            this.autoRefreshIntervalLabel.Location = new System.Drawing.Point(110, 6);
            this.autoRefreshIntervalLabel.Name = "autoRefreshIntervalLabel";
            this.autoRefreshIntervalLabel.Size = new System.Drawing.Size(129, 13);
            this.autoRefreshIntervalLabel.TabIndex = 3;
            this.autoRefreshIntervalLabel.Text = "Auto Refresh Interval (ms)";
            // 
            // toolStripRefreshButton
            // 
            this.toolStripRefreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRefreshButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripRefreshButton.Image")));
            this.toolStripRefreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRefreshButton.Name = "toolStripRefreshButton";
            this.toolStripRefreshButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripRefreshButton.Text = "Refresh";
            this.toolStripRefreshButton.Click += new System.EventHandler(this.toolStripRefreshButton_Click);
            // 
            // toolStripAutoRefreshButton
            // 
            this.toolStripAutoRefreshButton.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripAutoRefreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripAutoRefreshButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripAutoRefreshButton.Image")));
            this.toolStripAutoRefreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripAutoRefreshButton.Name = "toolStripAutoRefreshButton";
            this.toolStripAutoRefreshButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripAutoRefreshButton.Text = "Auto Refresh";
            this.toolStripAutoRefreshButton.Click += new System.EventHandler(this.toolStripAutoRefreshButton_Click);
            // 
            // toolStripResetButton
            // 
            this.toolStripResetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripResetButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripResetButton.Image")));
            this.toolStripResetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripResetButton.Name = "toolStripResetButton";
            this.toolStripResetButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripResetButton.Text = "Reset";
            this.toolStripResetButton.Click += new System.EventHandler(this.toolStripResetButton_Click);
            // 
            // saveViewToolStripButton
            // 
            this.saveViewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveViewToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveViewToolStripButton.Image")));
            this.saveViewToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveViewToolStripButton.Name = "saveViewToolStripButton";
            this.saveViewToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveViewToolStripButton.Text = "Save View";
            this.saveViewToolStripButton.Click += new System.EventHandler(this.saveViewToolStripButton_Click);
            // 
            // popupToolStripButton
            // 
            this.popupToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.popupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.popupToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.PopOut_16x;
            this.popupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.popupToolStripButton.Name = "popupToolStripButton";
            this.popupToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.popupToolStripButton.Text = "toolStripButton1";
            this.popupToolStripButton.Click += new System.EventHandler(this.popupToolStripButton_Click);
            // 
            // showSubInfosCheckBox
            // 
            this.showSubInfosCheckBox.AutoSize = true;
            this.showSubInfosCheckBox.Checked = true;
            this.showSubInfosCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showSubInfosCheckBox.Location = new System.Drawing.Point(367, 5);
            this.showSubInfosCheckBox.Name = "showSubInfosCheckBox";
            this.showSubInfosCheckBox.Size = new System.Drawing.Size(101, 17);
            this.showSubInfosCheckBox.TabIndex = 4;
            this.showSubInfosCheckBox.Text = "Show Sub Infos";
            this.showSubInfosCheckBox.UseVisualStyleBackColor = true;
            this.showSubInfosCheckBox.CheckedChanged += new System.EventHandler(this.showSubInfosCheckBox_CheckedChanged);
            // 
            // resetSubInfosCheckBox
            // 
            this.resetSubInfosCheckBox.AutoSize = true;
            this.resetSubInfosCheckBox.Checked = true;
            this.resetSubInfosCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.resetSubInfosCheckBox.Location = new System.Drawing.Point(474, 6);
            this.resetSubInfosCheckBox.Name = "resetSubInfosCheckBox";
            this.resetSubInfosCheckBox.Size = new System.Drawing.Size(102, 17);
            this.resetSubInfosCheckBox.TabIndex = 5;
            this.resetSubInfosCheckBox.Text = "Reset Sub Infos";
            this.resetSubInfosCheckBox.UseVisualStyleBackColor = true;
            // 
            // ObjectInfoUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.resetSubInfosCheckBox);
            this.Controls.Add(this.showSubInfosCheckBox);
            this.Controls.Add(this.autoRefreshIntervalLabel);
            this.Controls.Add(this.autoRefreshNumericUpDown);
            this.Controls.Add(this.objectInfoTextBox);
            this.Controls.Add(this.toolStrip);
            this.Name = "ObjectInfoUserControl";
            this.Size = new System.Drawing.Size(738, 533);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoRefreshNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripRefreshButton;
        private System.Windows.Forms.ToolStripButton toolStripResetButton;
        private System.Windows.Forms.ToolStripButton toolStripAutoRefreshButton;
        private System.Windows.Forms.NumericUpDown autoRefreshNumericUpDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton saveViewToolStripButton;
        private System.Windows.Forms.TextBox objectInfoTextBox;
        private System.Windows.Forms.ToolStripButton popupToolStripButton;
        private System.Windows.Forms.Label autoRefreshIntervalLabel;
        private System.Windows.Forms.CheckBox showSubInfosCheckBox;
        private System.Windows.Forms.CheckBox resetSubInfosCheckBox;
    }
}
