namespace ThunderboltVisualScrutinizer
{
    public partial class ObjectsTreeUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectsTreeUserControl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.saveAllViewsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshViewsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sortByImportanceToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sortByNameAscendingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sortByNameDescendingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.chooseBackColorToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.chooseForeColorToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ViewComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.expandAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.collapseAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.treeView = new System.Windows.Forms.TreeView();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAllViewsToolStripButton,
            this.toolStripSeparator1,
            this.refreshViewsToolStripButton,
            this.sortByImportanceToolStripButton,
            this.sortByNameAscendingToolStripButton,
            this.sortByNameDescendingToolStripButton,
            this.toolStripSeparator3,
            this.chooseBackColorToolStripButton,
            this.chooseForeColorToolStripButton,
            this.ViewComboBox,
            this.expandAllToolStripButton,
            this.collapseAllToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(450, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // saveAllViewsToolStripButton
            // 
            this.saveAllViewsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveAllViewsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveAllViewsToolStripButton.Image")));
            this.saveAllViewsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveAllViewsToolStripButton.Name = "saveAllViewsToolStripButton";
            this.saveAllViewsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveAllViewsToolStripButton.Text = "Save All Views";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // refreshViewsToolStripButton
            // 
            this.refreshViewsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshViewsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshViewsToolStripButton.Image")));
            this.refreshViewsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshViewsToolStripButton.Name = "refreshViewsToolStripButton";
            this.refreshViewsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshViewsToolStripButton.Text = "Refresh Views";
            this.refreshViewsToolStripButton.Click += new System.EventHandler(this.refreshViewsToolStripButton_Click);
            // 
            // sortByImportanceToolStripButton
            // 
            this.sortByImportanceToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sortByImportanceToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.SortByType_16x;
            this.sortByImportanceToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sortByImportanceToolStripButton.Name = "sortByImportanceToolStripButton";
            this.sortByImportanceToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.sortByImportanceToolStripButton.Text = "Sort By Importance";
            this.sortByImportanceToolStripButton.Click += new System.EventHandler(this.sortByImportanceToolStripButton_Click);
            // 
            // sortByNameAscendingToolStripButton
            // 
            this.sortByNameAscendingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sortByNameAscendingToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.SortAscending_16x;
            this.sortByNameAscendingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sortByNameAscendingToolStripButton.Name = "sortByNameAscendingToolStripButton";
            this.sortByNameAscendingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.sortByNameAscendingToolStripButton.Text = "Sort By Name Ascending";
            this.sortByNameAscendingToolStripButton.Click += new System.EventHandler(this.sortByNameAscendingToolStripButton_Click);
            // 
            // sortByNameDescendingToolStripButton
            // 
            this.sortByNameDescendingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sortByNameDescendingToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.SortDescending_16x;
            this.sortByNameDescendingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sortByNameDescendingToolStripButton.Name = "sortByNameDescendingToolStripButton";
            this.sortByNameDescendingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.sortByNameDescendingToolStripButton.Text = "Sort By Name Descending";
            this.sortByNameDescendingToolStripButton.Click += new System.EventHandler(this.sortByNameDescendingToolStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // chooseBackColorToolStripButton
            // 
            this.chooseBackColorToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.chooseBackColorToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.ColorWheel_16x;
            this.chooseBackColorToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.chooseBackColorToolStripButton.Name = "chooseBackColorToolStripButton";
            this.chooseBackColorToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.chooseBackColorToolStripButton.Text = "Choose Back Color";
            // 
            // chooseForeColorToolStripButton
            // 
            this.chooseForeColorToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.chooseForeColorToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.ColorWheel_16x_32;
            this.chooseForeColorToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.chooseForeColorToolStripButton.Name = "chooseForeColorToolStripButton";
            this.chooseForeColorToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.chooseForeColorToolStripButton.Text = "Choose Fore Color";
            // 
            // ViewComboBox
            // 
            this.ViewComboBox.AutoSize = false;
            this.ViewComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ViewComboBox.DropDownWidth = 300;
            this.ViewComboBox.Name = "ViewComboBox";
            this.ViewComboBox.Size = new System.Drawing.Size(180, 23);
            // 
            // expandAllToolStripButton
            // 
            this.expandAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.expandAllToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.ExpandAll_16x;
            this.expandAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.expandAllToolStripButton.Name = "expandAllToolStripButton";
            this.expandAllToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.expandAllToolStripButton.Text = "Expand All";
            this.expandAllToolStripButton.Click += new System.EventHandler(this.expandAllToolStripButton_Click);
            // 
            // collapseAllToolStripButton
            // 
            this.collapseAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.collapseAllToolStripButton.Image = global::ThunderboltVisualScrutinizer.Properties.Resources.CollapseAll_16x;
            this.collapseAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.collapseAllToolStripButton.Name = "collapseAllToolStripButton";
            this.collapseAllToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.collapseAllToolStripButton.Text = "Collapse All";
            this.collapseAllToolStripButton.Click += new System.EventHandler(this.collapseAllToolStripButton_Click);
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 25);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(450, 425);
            this.treeView.TabIndex = 1;
            // 
            // ObjectsTreeUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.toolStrip1);
            this.MinimumSize = new System.Drawing.Size(450, 0);
            this.Name = "ObjectsTreeUserControl";
            this.Size = new System.Drawing.Size(450, 450);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton saveAllViewsToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton refreshViewsToolStripButton;
        private System.Windows.Forms.ToolStripButton sortByImportanceToolStripButton;
        private System.Windows.Forms.ToolStripButton sortByNameAscendingToolStripButton;
        private System.Windows.Forms.ToolStripButton sortByNameDescendingToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton chooseBackColorToolStripButton;
        private System.Windows.Forms.ToolStripButton chooseForeColorToolStripButton;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ToolStripComboBox ViewComboBox;
        private System.Windows.Forms.ToolStripButton expandAllToolStripButton;
        private System.Windows.Forms.ToolStripButton collapseAllToolStripButton;

    }
}
