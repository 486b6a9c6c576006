namespace ThunderboltDriverAssistant
{
    partial class ManagePciDeviceEndPointForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagePciDeviceEndPointForm));
            this.propertiesListView = new System.Windows.Forms.ListView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.nvmPanel = new System.Windows.Forms.Panel();
            this.readNvmLengthTextBox = new System.Windows.Forms.TextBox();
            this.readNvmOffsetTextBox = new System.Windows.Forms.TextBox();
            this.nvmDataLabel = new System.Windows.Forms.Label();
            this.readNvmButton = new System.Windows.Forms.Button();
            this.nvmLabel = new System.Windows.Forms.Label();
            this.nvmLengthLabel = new System.Windows.Forms.Label();
            this.nvmOffsetLabel = new System.Windows.Forms.Label();
            this.readNvmDromButton = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            this.nvmPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertiesListView
            // 
            this.propertiesListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.propertiesListView.Location = new System.Drawing.Point(13, 28);
            this.propertiesListView.Name = "propertiesListView";
            this.propertiesListView.Size = new System.Drawing.Size(316, 375);
            this.propertiesListView.TabIndex = 0;
            this.propertiesListView.UseCompatibleStateImageBehavior = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(884, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshToolStripButton.Image")));
            this.refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshToolStripButton.Text = "toolStripButton1";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // nvmPanel
            // 
            this.nvmPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvmPanel.Controls.Add(this.readNvmDromButton);
            this.nvmPanel.Controls.Add(this.readNvmLengthTextBox);
            this.nvmPanel.Controls.Add(this.readNvmOffsetTextBox);
            this.nvmPanel.Controls.Add(this.nvmDataLabel);
            this.nvmPanel.Controls.Add(this.readNvmButton);
            this.nvmPanel.Controls.Add(this.nvmLabel);
            this.nvmPanel.Controls.Add(this.nvmLengthLabel);
            this.nvmPanel.Controls.Add(this.nvmOffsetLabel);
            this.nvmPanel.Location = new System.Drawing.Point(335, 28);
            this.nvmPanel.Name = "nvmPanel";
            this.nvmPanel.Size = new System.Drawing.Size(537, 140);
            this.nvmPanel.TabIndex = 2;
            // 
            // readNvmLengthTextBox
            // 
            this.readNvmLengthTextBox.Location = new System.Drawing.Point(44, 58);
            this.readNvmLengthTextBox.Name = "readNvmLengthTextBox";
            this.readNvmLengthTextBox.Size = new System.Drawing.Size(120, 20);
            this.readNvmLengthTextBox.TabIndex = 8;
            // 
            // readNvmOffsetTextBox
            // 
            this.readNvmOffsetTextBox.Location = new System.Drawing.Point(44, 31);
            this.readNvmOffsetTextBox.Name = "readNvmOffsetTextBox";
            this.readNvmOffsetTextBox.Size = new System.Drawing.Size(120, 20);
            this.readNvmOffsetTextBox.TabIndex = 7;
            // 
            // nvmDataLabel
            // 
            this.nvmDataLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvmDataLabel.Location = new System.Drawing.Point(176, 11);
            this.nvmDataLabel.Name = "nvmDataLabel";
            this.nvmDataLabel.Size = new System.Drawing.Size(345, 96);
            this.nvmDataLabel.TabIndex = 6;
            this.nvmDataLabel.Text = "NVM Data";
            // 
            // readNvmButton
            // 
            this.readNvmButton.Location = new System.Drawing.Point(6, 84);
            this.readNvmButton.Name = "readNvmButton";
            this.readNvmButton.Size = new System.Drawing.Size(158, 23);
            this.readNvmButton.TabIndex = 5;
            this.readNvmButton.Text = "Read";
            this.readNvmButton.UseVisualStyleBackColor = true;
            this.readNvmButton.Click += new System.EventHandler(this.readNvmButton_Click);
            // 
            // nvmLabel
            // 
            this.nvmLabel.AutoSize = true;
            this.nvmLabel.Location = new System.Drawing.Point(3, 12);
            this.nvmLabel.Name = "nvmLabel";
            this.nvmLabel.Size = new System.Drawing.Size(60, 13);
            this.nvmLabel.TabIndex = 4;
            this.nvmLabel.Text = "Read NVM";
            // 
            // nvmLengthLabel
            // 
            this.nvmLengthLabel.AutoSize = true;
            this.nvmLengthLabel.Location = new System.Drawing.Point(3, 60);
            this.nvmLengthLabel.Name = "nvmLengthLabel";
            this.nvmLengthLabel.Size = new System.Drawing.Size(40, 13);
            this.nvmLengthLabel.TabIndex = 1;
            this.nvmLengthLabel.Text = "Length";
            // 
            // nvmOffsetLabel
            // 
            this.nvmOffsetLabel.AutoSize = true;
            this.nvmOffsetLabel.Location = new System.Drawing.Point(3, 34);
            this.nvmOffsetLabel.Name = "nvmOffsetLabel";
            this.nvmOffsetLabel.Size = new System.Drawing.Size(35, 13);
            this.nvmOffsetLabel.TabIndex = 0;
            this.nvmOffsetLabel.Text = "Offset";
            // 
            // readNvmDromButton
            // 
            this.readNvmDromButton.Location = new System.Drawing.Point(6, 113);
            this.readNvmDromButton.Name = "readNvmDromButton";
            this.readNvmDromButton.Size = new System.Drawing.Size(158, 23);
            this.readNvmDromButton.TabIndex = 9;
            this.readNvmDromButton.Text = "Read Drom";
            this.readNvmDromButton.UseVisualStyleBackColor = true;
            this.readNvmDromButton.Click += new System.EventHandler(this.readNvmDromButton_Click);
            // 
            // ManagePciDeviceEndPointForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 415);
            this.Controls.Add(this.nvmPanel);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.propertiesListView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ManagePciDeviceEndPointForm";
            this.Text = "ManagePciDeviceEndPointForm";
            this.Load += new System.EventHandler(this.ManagePciDeviceEndPointForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.nvmPanel.ResumeLayout(false);
            this.nvmPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView propertiesListView;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton refreshToolStripButton;
        private System.Windows.Forms.Panel nvmPanel;
        private System.Windows.Forms.Label nvmOffsetLabel;
        private System.Windows.Forms.Label nvmLengthLabel;
        private System.Windows.Forms.Label nvmLabel;
        private System.Windows.Forms.Button readNvmButton;
        private System.Windows.Forms.Label nvmDataLabel;
        private System.Windows.Forms.TextBox readNvmOffsetTextBox;
        private System.Windows.Forms.TextBox readNvmLengthTextBox;
        private System.Windows.Forms.Button readNvmDromButton;
    }
}
