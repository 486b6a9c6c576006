namespace ThunderboltVisualScrutinizer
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainViewFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.objectInfoFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectSaveViewsDirectoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreOriginalSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scrutinizerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useObjectInfoViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useObjectTreeViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectStandAloneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.descriptionsPanel = new System.Windows.Forms.Panel();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.scrutinizerToolStripMenuItem,
            this.deviceToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1048, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.quitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainViewFontToolStripMenuItem,
            this.objectInfoFontToolStripMenuItem,
            this.selectSaveViewsDirectoryToolStripMenuItem,
            this.restoreOriginalSettingsToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // mainViewFontToolStripMenuItem
            // 
            this.mainViewFontToolStripMenuItem.Name = "mainViewFontToolStripMenuItem";
            this.mainViewFontToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.mainViewFontToolStripMenuItem.Text = "Main view font";
            this.mainViewFontToolStripMenuItem.Click += new System.EventHandler(this.mainViewFontToolStripMenuItem_Click);
            // 
            // objectInfoFontToolStripMenuItem
            // 
            this.objectInfoFontToolStripMenuItem.Name = "objectInfoFontToolStripMenuItem";
            this.objectInfoFontToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.objectInfoFontToolStripMenuItem.Text = "Object info font";
            this.objectInfoFontToolStripMenuItem.Click += new System.EventHandler(this.objectInfoFontToolStripMenuItem_Click);
            // 
            // selectSaveViewsDirectoryToolStripMenuItem
            // 
            this.selectSaveViewsDirectoryToolStripMenuItem.Name = "selectSaveViewsDirectoryToolStripMenuItem";
            this.selectSaveViewsDirectoryToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.selectSaveViewsDirectoryToolStripMenuItem.Text = "Select save object info directory";
            this.selectSaveViewsDirectoryToolStripMenuItem.Click += new System.EventHandler(this.selectSaveViewsDirectoryToolStripMenuItem_Click);
            // 
            // restoreOriginalSettingsToolStripMenuItem
            // 
            this.restoreOriginalSettingsToolStripMenuItem.Name = "restoreOriginalSettingsToolStripMenuItem";
            this.restoreOriginalSettingsToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.restoreOriginalSettingsToolStripMenuItem.Text = "Restore original settings";
            this.restoreOriginalSettingsToolStripMenuItem.Click += new System.EventHandler(this.restoreOriginalSettingsToolStripMenuItem_Click);
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.quitToolStripMenuItem.Text = "Quit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // scrutinizerToolStripMenuItem
            // 
            this.scrutinizerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.useObjectInfoViewToolStripMenuItem,
            this.useObjectTreeViewToolStripMenuItem});
            this.scrutinizerToolStripMenuItem.Name = "scrutinizerToolStripMenuItem";
            this.scrutinizerToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.scrutinizerToolStripMenuItem.Text = "View";
            // 
            // useObjectInfoViewToolStripMenuItem
            // 
            this.useObjectInfoViewToolStripMenuItem.Name = "useObjectInfoViewToolStripMenuItem";
            this.useObjectInfoViewToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.useObjectInfoViewToolStripMenuItem.Text = "Use object info view";
            this.useObjectInfoViewToolStripMenuItem.Click += new System.EventHandler(this.useObjectInfoViewToolStripMenuItem_Click);
            // 
            // useObjectTreeViewToolStripMenuItem
            // 
            this.useObjectTreeViewToolStripMenuItem.Name = "useObjectTreeViewToolStripMenuItem";
            this.useObjectTreeViewToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.useObjectTreeViewToolStripMenuItem.Text = "Use object tree view";
            this.useObjectTreeViewToolStripMenuItem.Click += new System.EventHandler(this.useObjectTreeViewToolStripMenuItem_Click);
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.disconnectToolStripMenuItem,
            this.connectToolStripMenuItem,
            this.connectStandAloneToolStripMenuItem});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.deviceToolStripMenuItem.Text = "Device";
            // 
            // disconnectToolStripMenuItem
            // 
            this.disconnectToolStripMenuItem.Name = "disconnectToolStripMenuItem";
            this.disconnectToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.disconnectToolStripMenuItem.Text = "Disconnect";
            this.disconnectToolStripMenuItem.Click += new System.EventHandler(this.disconnectToolStripMenuItem_Click);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.connectToolStripMenuItem.Text = "Connect";
            this.connectToolStripMenuItem.MouseHover += new System.EventHandler(this.connectToolStripMenuItem_MouseHover);
            // 
            // connectStandAloneToolStripMenuItem
            // 
            this.connectStandAloneToolStripMenuItem.Name = "connectStandAloneToolStripMenuItem";
            this.connectStandAloneToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.connectStandAloneToolStripMenuItem.Text = "Connect Stand Alone";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // descriptionsPanel
            // 
            this.descriptionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.descriptionsPanel.Location = new System.Drawing.Point(0, 0);
            this.descriptionsPanel.Name = "descriptionsPanel";
            this.descriptionsPanel.Size = new System.Drawing.Size(450, 450);
            this.descriptionsPanel.TabIndex = 1;
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 24);
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.descriptionsPanel);
            this.mainSplitContainer.Size = new System.Drawing.Size(1048, 450);
            this.mainSplitContainer.SplitterDistance = 450;
            this.mainSplitContainer.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(1048, 474);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "Thunderbolt Visual Scrutinizer";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
            this.mainSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem objectInfoFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreOriginalSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mainViewFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scrutinizerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectSaveViewsDirectoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectStandAloneToolStripMenuItem;
        private System.Windows.Forms.Panel descriptionsPanel;
        private System.Windows.Forms.ToolStripMenuItem useObjectInfoViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem useObjectTreeViewToolStripMenuItem;
        private System.Windows.Forms.SplitContainer mainSplitContainer;
    }
}
