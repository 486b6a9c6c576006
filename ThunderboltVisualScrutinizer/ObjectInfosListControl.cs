/*
 * A WinForms user control that lists object info reflections from an IScrutinizable, filtered by a
 * case-insensitive name substring and sorted in one of three orders. Selecting an item hands it to
 * the object info panel. Toolbar sort, refresh and clear buttons, each key release in the filter
 * box and each main-view font change all go through RefreshObjectReflections, which rebuilds the
 * list from scratch. Color selector events only recolor the list box. Handlers attached to the
 * passed-in selectors are detached when the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectInfosListControl : UserControl
    {
        /// <summary>
        /// colorSelector and fontSelector are dereferenced here and during refresh, so they must
        /// not be null; scrutinizable may be null, in which case the list stays empty and saving
        /// does nothing.
        /// </summary>
        public ObjectInfosListControl(IScrutinizable scrutinizable, ColorSelector colorSelector, FontSelector fontSelector, ObjectInfoPanelWrapper objectInfoPanel)
        {
            // Must run before the first refresh, because that refresh uses the list box and filter
            // text box created here.
            InitializeComponent();
            m_scrutinizable = scrutinizable;
            m_colorSelector = colorSelector;
            m_fontSelector = fontSelector;
            m_objectInfoPanel = objectInfoPanel;

            // display initial list of object infos
            RefreshObjectReflections();

            // add event handler for filter text box
            filterToolStripTextBox.KeyUp += FilterToolStripTextBox_KeyUp;

            // add event handler for color selector
            m_colorSelector.ColorSelected += ColorSelector_ColorSelected;

            // add event handler for font selector
            m_fontSelector.MainViewFontChanged += FontSelector_MainViewFontChanged;

            // add event handler for destruction
            Disposed += OnDispose;
        }

        /// <summary>
        /// The font is applied inside the refresh, so a font change rebuilds the whole list rather
        /// than only setting the font.
        /// </summary>
        private void FontSelector_MainViewFontChanged(object sender, Font font)
        {
            RefreshObjectReflections();
        }

        /// <summary>
        /// Runs on Disposed so that the color and font selectors, which are passed in rather than
        /// created here, stop calling into this control once it is gone.
        /// </summary>
        private void OnDispose(object sender, EventArgs e)
        {
            // remove event handler for color selector
            m_colorSelector.ColorSelected -= ColorSelector_ColorSelected;

            // remove event handler for font selector
            m_fontSelector.MainViewFontChanged -= FontSelector_MainViewFontChanged;
        }

        private void ObjectInfosListBox_SelectedIndexChanged(object sender,
                                                             EventArgs e)
        {
            // Only acts when the event comes from a ListBox.
            if ( !(sender is ListBox) )
                return;

            // get selected object info
            ObjectInfoReflection objectInfoReflection
                                    = objectReflectionsListBox.SelectedItem
                                            as ObjectInfoReflection;

            // display selected object info in object info panel
            if (objectInfoReflection != null)
                m_objectInfoPanel.SetReflection(objectInfoReflection);
        }

        /// <remarks>
        /// Returns all object infos if the text box has no text.
        /// </remarks>
        private List<ObjectInfoReflection>
                        FilterReflections(List<ObjectInfoReflection> reflections)
        {
            // A new list is returned even when no filter applies, so the later in-place Sort
            // reorders this copy and not the list returned by the scrutinizable.
            List<ObjectInfoReflection> filteredReflections
                                            = new List<ObjectInfoReflection>();

            // if filter text is empty then just return all reflections
            if (filterToolStripTextBox.Text.Length == 0)
            {
                // A null input list throws here, or in the foreach below; RefreshObjectReflections
                // catches that and leaves the list empty.
                filteredReflections.AddRange(reflections);
                return filteredReflections;
            }

            // add only reflections whose name contains the filter string
            foreach (ObjectInfoReflection reflection in reflections)
            {
                // The match is an ordinal, case-insensitive substring test: filter "ab" keeps
                // "Tab" and "ABC" but drops "a_b".
                if (reflection.m_description.m_name.IndexOf(filterToolStripTextBox.Text,
                                                             StringComparison.OrdinalIgnoreCase)
                                                                        >= 0)
                {
                    filteredReflections.Add(reflection);
                }
            }

            return filteredReflections;
        }

        /// <summary>
        /// Detaches the selection handler while the data source is swapped and reattaches it on
        /// both the success and the failure path, so selection changes raised during the rebuild
        /// never reach the info panel.
        /// </summary>
        private void RefreshObjectReflections()
        {
            // set view font
            objectReflectionsListBox.Font = m_fontSelector.GetMainViewFont();

            // remove selection event handler so it does not get fired during refresh
            objectReflectionsListBox.SelectedIndexChanged
                                    -= ObjectInfosListBox_SelectedIndexChanged;

            // The binding must be cleared before Items.Clear, because a ListBox does not allow its
            // Items to be modified while a DataSource is set.
            objectReflectionsListBox.DataSource = null;
            objectReflectionsListBox.Items.Clear();

            try
            {
                // With no scrutinizable, nothing is bound and the list stays empty.
                if (m_scrutinizable != null)
                {
                    // get list of object infos
                    List<ObjectInfoReflection> reflections
                                        = m_scrutinizable.GetObjectInfoReflections();

                    // filter object infos
                    List<ObjectInfoReflection> filteredReflections =
                                            FilterReflections(reflections);

                    // sort object infos
                    if (filteredReflections != null)
                    {
                        // The order field is never set before the first refresh, so it starts at
                        // its default value, ByImportance.
                        switch (m_objectReflectionsOrder)
                        {
                            case objectReflectionsOrder.ByNameAscending:
                                filteredReflections.Sort((ObjectInfoReflection a,
                                                          ObjectInfoReflection b) =>
                                {
                                    // string.CompareTo is culture-sensitive, and List.Sort is not
                                    // stable, so items with equal names may come out in any order.
                                    return a.m_description.m_name.CompareTo(b.m_description.m_name);
                                });
                                break;

                            case objectReflectionsOrder.ByNameDescending:
                                // The parameter names are swapped, which reverses the order: for
                                // "x" then "y", b is "x" and a is "y", so "y".CompareTo("x") is
                                // positive and "x" sorts after "y".
                                filteredReflections.Sort((ObjectInfoReflection b,
                                                          ObjectInfoReflection a) =>
                                {
                                    return a.m_description.m_name.CompareTo(b.m_description.m_name);
                                });
                                break;

                            case objectReflectionsOrder.ByImportance:
                                filteredReflections.Sort((ObjectInfoReflection a,
                                                          ObjectInfoReflection b) =>
                                {
                                    // Sorts in ascending importance, using that field's own
                                    // CompareTo, so lower values come first.
                                    return a.m_description.m_importance.CompareTo(b.m_description.m_importance);
                                });
                                break;
                        }

                        // No DisplayMember is set, so each item is shown through its own text
                        // conversion.
                        objectReflectionsListBox.DataSource = filteredReflections;
                    }
                }

                // redraw list box
                objectReflectionsListBox.Refresh();

                // add back in selection event handler
                objectReflectionsListBox.SelectedIndexChanged += ObjectInfosListBox_SelectedIndexChanged;
            }
            catch (Exception)
            {
                // A failed refresh leaves the list empty but still answers selections.
                objectReflectionsListBox.SelectedIndexChanged += ObjectInfosListBox_SelectedIndexChanged;
            }
        }

        private void saveAllViewsToolStripButton_Click(object sender, EventArgs e)
        {
            // The path comes from the "SaveFilePath" application setting; the cast throws if that
            // setting is not a string.
            m_scrutinizable?.SaveAllViews((System.String) Properties.Settings.Default["SaveFilePath"]);
        }

        private void refreshViewsToolStripButton_Click(object sender, EventArgs e)
        {
            RefreshObjectReflections();
        }

        private void sortByImportanceToolStripButton_Click(object sender, EventArgs e)
        {
            // The chosen order is kept in the field and applied again on every later refresh,
            // including those caused by filtering and font changes.
            m_objectReflectionsOrder = objectReflectionsOrder.ByImportance;
            RefreshObjectReflections();
        }

        private void sortByNameAscendingToolStripButton_Click(object sender, EventArgs e)
        {
            m_objectReflectionsOrder = objectReflectionsOrder.ByNameAscending;
            RefreshObjectReflections();
        }

        private void sortByNameDescendingToolStripButton_Click(object sender, EventArgs e)
        {
            m_objectReflectionsOrder = objectReflectionsOrder.ByNameDescending;
            RefreshObjectReflections();
        }

        private void clearFilterToolStripButton_Click(object sender, EventArgs e)
        {
            // Emptying the text makes FilterReflections take its no-filter path, so the refresh
            // shows every reflection.
            filterToolStripTextBox.Text = string.Empty;
            RefreshObjectReflections();
        }

        private void chooseBackColorToolStripButton_Click(object sender, EventArgs e)
        {
            // This control does not recolor itself here; the new colors arrive through
            // ColorSelected.
            m_colorSelector.ChooseBackColor();
        }

        private void chooseForeColorToolStripButton_Click(object sender, EventArgs e)
        {
            m_colorSelector.ChooseForeColor();
        }

        /// <summary>
        /// Any key release, including arrow keys, fetches and filters the reflections again from
        /// the scrutinizable.
        /// </summary>
        private void FilterToolStripTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            RefreshObjectReflections();
        }

        /// <summary>
        /// Only changes colors and does not rebuild the list; until this event fires, the list box
        /// keeps its designer colors.
        /// </summary>
        private void ColorSelector_ColorSelected(object sender, Color backColor, Color foreColor)
        {
            // update color of the object infos list box
            objectReflectionsListBox.BackColor = backColor;
            objectReflectionsListBox.ForeColor = foreColor;
        }

        #region Component Designer Generated Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectInfosListControl));
            toolStrip = new System.Windows.Forms.ToolStrip();
            saveAllViewsToolStripButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            refreshViewsToolStripButton = new System.Windows.Forms.ToolStripButton();
            sortByImportanceToolStripButton = new System.Windows.Forms.ToolStripButton();
            sortByNameAscendingToolStripButton = new System.Windows.Forms.ToolStripButton();
            sortByNameDescendingToolStripButton = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            clearFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
            filterToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            chooseBackColorToolStripButton = new System.Windows.Forms.ToolStripButton();
            chooseForeColorToolStripButton = new System.Windows.Forms.ToolStripButton();
            objectReflectionsListBox = new System.Windows.Forms.ListBox();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { saveAllViewsToolStripButton, toolStripSeparator3, refreshViewsToolStripButton, sortByImportanceToolStripButton, sortByNameAscendingToolStripButton, sortByNameDescendingToolStripButton, toolStripSeparator1, toolStripLabel1, clearFilterToolStripButton, filterToolStripTextBox, toolStripSeparator2, chooseBackColorToolStripButton, chooseForeColorToolStripButton });
            toolStrip.Location = new System.Drawing.Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new System.Drawing.Size(450, 25);
            toolStrip.TabIndex = 0;
            toolStrip.Text = "toolStrip1";
            // 
            // saveAllViewsToolStripButton
            // 
            saveAllViewsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            saveAllViewsToolStripButton.Image = (System.Drawing.Image)resources.GetObject("saveAllViewsToolStripButton.Image");
            saveAllViewsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            saveAllViewsToolStripButton.Name = "saveAllViewsToolStripButton";
            saveAllViewsToolStripButton.Size = new System.Drawing.Size(23, 22);
            saveAllViewsToolStripButton.Text = "Save All Views";
            saveAllViewsToolStripButton.Click += saveAllViewsToolStripButton_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // refreshViewsToolStripButton
            // 
            refreshViewsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            refreshViewsToolStripButton.Image = (System.Drawing.Image)resources.GetObject("refreshViewsToolStripButton.Image");
            refreshViewsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            refreshViewsToolStripButton.Name = "refreshViewsToolStripButton";
            refreshViewsToolStripButton.Size = new System.Drawing.Size(23, 22);
            refreshViewsToolStripButton.Text = "Refresh Views";
            refreshViewsToolStripButton.Click += refreshViewsToolStripButton_Click;
            // 
            // sortByImportanceToolStripButton
            // 
            sortByImportanceToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            sortByImportanceToolStripButton.Image = Properties.Resources.SortByType_16x;
            sortByImportanceToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            sortByImportanceToolStripButton.Name = "sortByImportanceToolStripButton";
            sortByImportanceToolStripButton.Size = new System.Drawing.Size(23, 22);
            sortByImportanceToolStripButton.Text = "Sort By Importance";
            sortByImportanceToolStripButton.Click += sortByImportanceToolStripButton_Click;
            // 
            // sortByNameAscendingToolStripButton
            // 
            sortByNameAscendingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            sortByNameAscendingToolStripButton.Image = Properties.Resources.SortAscending_16x;
            sortByNameAscendingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            sortByNameAscendingToolStripButton.Name = "sortByNameAscendingToolStripButton";
            sortByNameAscendingToolStripButton.Size = new System.Drawing.Size(23, 22);
            sortByNameAscendingToolStripButton.Text = "Sort By Name Ascending";
            sortByNameAscendingToolStripButton.Click += sortByNameAscendingToolStripButton_Click;
            // 
            // sortByNameDescendingToolStripButton
            // 
            sortByNameDescendingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            sortByNameDescendingToolStripButton.Image = Properties.Resources.SortDescending_16x;
            sortByNameDescendingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            sortByNameDescendingToolStripButton.Name = "sortByNameDescendingToolStripButton";
            sortByNameDescendingToolStripButton.Size = new System.Drawing.Size(23, 22);
            sortByNameDescendingToolStripButton.Text = "Sort By Name Descending";
            sortByNameDescendingToolStripButton.Click += sortByNameDescendingToolStripButton_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new System.Drawing.Size(33, 22);
            toolStripLabel1.Text = "Filter";
            // 
            // clearFilterToolStripButton
            // 
            clearFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            clearFilterToolStripButton.Image = Properties.Resources.Cancel_16x;
            clearFilterToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            clearFilterToolStripButton.Name = "clearFilterToolStripButton";
            clearFilterToolStripButton.Size = new System.Drawing.Size(23, 22);
            clearFilterToolStripButton.Text = "Clear Filter";
            clearFilterToolStripButton.Click += clearFilterToolStripButton_Click;
            // 
            // filterToolStripTextBox
            // 
            filterToolStripTextBox.Name = "filterToolStripTextBox";
            filterToolStripTextBox.Size = new System.Drawing.Size(200, 25);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // chooseBackColorToolStripButton
            // 
            chooseBackColorToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            chooseBackColorToolStripButton.Image = Properties.Resources.ColorWheel_16x;
            chooseBackColorToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            chooseBackColorToolStripButton.Name = "chooseBackColorToolStripButton";
            chooseBackColorToolStripButton.Size = new System.Drawing.Size(23, 22);
            chooseBackColorToolStripButton.Text = "Choose Back Color";
            chooseBackColorToolStripButton.Click += chooseBackColorToolStripButton_Click;
            // 
            // chooseForeColorToolStripButton
            // 
            chooseForeColorToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            chooseForeColorToolStripButton.Image = Properties.Resources.ColorWheel_16x_32;
            chooseForeColorToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            chooseForeColorToolStripButton.Name = "chooseForeColorToolStripButton";
            chooseForeColorToolStripButton.Size = new System.Drawing.Size(23, 22);
            chooseForeColorToolStripButton.Text = "Choose Fore Color";
            chooseForeColorToolStripButton.Click += chooseForeColorToolStripButton_Click;
            // 
            // objectReflectionsListBox
            // 
            objectReflectionsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            objectReflectionsListBox.FormattingEnabled = true;
            objectReflectionsListBox.HorizontalScrollbar = true;
            objectReflectionsListBox.Location = new System.Drawing.Point(0, 25);
            objectReflectionsListBox.Name = "objectReflectionsListBox";
            objectReflectionsListBox.Size = new System.Drawing.Size(450, 425);
            objectReflectionsListBox.TabIndex = 1;
            // 
            // ObjectInfosListControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Controls.Add(objectReflectionsListBox);
            Controls.Add(toolStrip);
            MinimumSize = new System.Drawing.Size(450, 0);
            Name = "ObjectInfosListControl";
            Size = new System.Drawing.Size(450, 450);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton refreshViewsToolStripButton;
        private System.Windows.Forms.ToolStripButton sortByImportanceToolStripButton;
        private System.Windows.Forms.ToolStripButton sortByNameAscendingToolStripButton;
        private System.Windows.Forms.ToolStripButton sortByNameDescendingToolStripButton;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton clearFilterToolStripButton;
        private System.Windows.Forms.ToolStripTextBox filterToolStripTextBox;
        private System.Windows.Forms.ToolStripButton chooseBackColorToolStripButton;
        private System.Windows.Forms.ToolStripButton chooseForeColorToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ListBox objectReflectionsListBox;
        private System.Windows.Forms.ToolStripButton saveAllViewsToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

        /// <summary>
        /// ByImportance is the first member, so it is the default value of the order field.
        /// </summary>
        private enum objectReflectionsOrder
        {
            ByImportance,
            ByNameAscending,
            ByNameDescending
        }

        /// <summary>
        /// May be null; RefreshObjectReflections and the save button both check for that.
        /// </summary>
        private IScrutinizable            m_scrutinizable;
        private ColorSelector             m_colorSelector;
        private FontSelector              m_fontSelector;
        private ObjectInfoPanelWrapper    m_objectInfoPanel;
        /// <summary>
        /// Written only by the three sort buttons and read by RefreshObjectReflections.
        /// </summary>
        private objectReflectionsOrder    m_objectReflectionsOrder;
    }
}
