namespace ThunderboltDriverAssistant
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.endPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.rtd3Button = new System.Windows.Forms.Button();
            this.powerCycleButton = new System.Windows.Forms.Button();
            this.snapshotButton = new System.Windows.Forms.Button();
            this.deviceInfoButton = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.devicesToolStripMenuItem,
            this.endPointsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(584, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.quitToolStripMenuItem.Text = "Quit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // devicesToolStripMenuItem
            // 
            this.devicesToolStripMenuItem.Name = "devicesToolStripMenuItem";
            this.devicesToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
            this.devicesToolStripMenuItem.Text = "Host Routers";
            // 
            // endPointsToolStripMenuItem
            // 
            this.endPointsToolStripMenuItem.Name = "endPointsToolStripMenuItem";
            this.endPointsToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
            this.endPointsToolStripMenuItem.Text = "End Points";
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.rtd3Button);
            this.mainPanel.Controls.Add(this.powerCycleButton);
            this.mainPanel.Controls.Add(this.snapshotButton);
            this.mainPanel.Controls.Add(this.deviceInfoButton);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 24);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(584, 137);
            this.mainPanel.TabIndex = 1;
            // 
            // rtd3Button
            // 
            this.rtd3Button.Location = new System.Drawing.Point(13, 103);
            this.rtd3Button.Name = "rtd3Button";
            this.rtd3Button.Size = new System.Drawing.Size(120, 23);
            this.rtd3Button.TabIndex = 3;
            this.rtd3Button.Text = "RTD3 Not Supported";
            this.rtd3Button.UseVisualStyleBackColor = true;
            this.rtd3Button.Click += new System.EventHandler(this.rtd3Button_Click);
            // 
            // powerCycleButton
            // 
            this.powerCycleButton.Location = new System.Drawing.Point(13, 73);
            this.powerCycleButton.Name = "powerCycleButton";
            this.powerCycleButton.Size = new System.Drawing.Size(120, 23);
            this.powerCycleButton.TabIndex = 2;
            this.powerCycleButton.Text = "Power Cycle";
            this.powerCycleButton.UseVisualStyleBackColor = true;
            this.powerCycleButton.Click += new System.EventHandler(this.powerCycleButton_Click);
            // 
            // snapshotButton
            // 
            this.snapshotButton.Location = new System.Drawing.Point(13, 43);
            this.snapshotButton.Name = "snapshotButton";
            this.snapshotButton.Size = new System.Drawing.Size(120, 23);
            this.snapshotButton.TabIndex = 1;
            this.snapshotButton.Text = "Log Snapshot";
            this.snapshotButton.UseVisualStyleBackColor = true;
            this.snapshotButton.Click += new System.EventHandler(this.snapshotButton_Click);
            // 
            // deviceInfoButton
            // 
            this.deviceInfoButton.Location = new System.Drawing.Point(12, 13);
            this.deviceInfoButton.Name = "deviceInfoButton";
            this.deviceInfoButton.Size = new System.Drawing.Size(121, 23);
            this.deviceInfoButton.TabIndex = 0;
            this.deviceInfoButton.Text = "Host Rouer Info";
            this.deviceInfoButton.UseVisualStyleBackColor = true;
            this.deviceInfoButton.Click += new System.EventHandler(this.deviceInfoButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 161);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(600, 200);
            this.Name = "MainForm";
            this.Text = "Thunderbolt Driver Assistant";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devicesToolStripMenuItem;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Button deviceInfoButton;
        private System.Windows.Forms.ToolStripMenuItem endPointsToolStripMenuItem;
        private System.Windows.Forms.Button snapshotButton;
        private System.Windows.Forms.Button powerCycleButton;
        private System.Windows.Forms.Button rtd3Button;
    }
}
