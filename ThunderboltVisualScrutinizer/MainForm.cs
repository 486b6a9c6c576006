/*
 * Hosts the main window: it checks that the user may run the program, fills in default settings,
 * and connects to a device adapter supplied by the application context. Once an adapter is
 * connected, its scrutinizable device feeds a list or tree view in the left panel. The object info
 * wrapper in the right panel, the color selector and the font selector are shared by every view
 * built here. The Connect submenus are rebuilt from the context's device lists each time they
 * open. Disconnecting, whether from the menu or because the device was removed, clears the views
 * and closes every other open form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Owns the connection state: the active adapter and its scrutinizable device are read from
        /// here, not stored on the form.
        /// </summary>
        ApplicationContext m_applicationContext = new ApplicationContext();
        String m_mainFormName = "Thunderbolt Visual Scrutinizer";
        ObjectInfoPanelWrapper m_objectInfoPanelWrapper;

        ColorSelector m_colorSelector = new ColorSelector(SystemColors.Window, SystemColors.MenuText);
        FontSelector m_fontSelector = new FontSelector();


        public MainForm()
        {
            InitializeComponent();
            // Runs before authentication, so the font and path settings are filled in even when
            // the form closes straight away.
            InitSettings();

            if (!AuthenticateUser())
            {
                // Closing is put off until the form is first shown. The return skips all device
                // setup, so m_objectInfoPanelWrapper stays null and no FormClosing handler is
                // attached.
                this.Shown += MainForm_CloseOnStart;
                return;
            }

            this.FormClosing += MainPage_FormClosing;

            // This creates wrapped panel part of the description panel. --right side of the screen
            m_objectInfoPanelWrapper = new ObjectInfoPanelWrapper(m_colorSelector, m_fontSelector, this.mainSplitContainer.Panel2);

            RefreshConnectDevicesMenu();
            // With exactly one central adapter it connects automatically. With none or several,
            // the title shows "(Disconnected)" and the user picks a device from the Connect menu.
            var centralScrutinizerDevices = m_applicationContext.GetCentralScrutinizerDevices();

            // if one adapter exists, use it.
            if ( centralScrutinizerDevices.Count() == 1 )
            {
                ConnectAdapter( centralScrutinizerDevices.ElementAt(0) );
            }
            else
            {
                UpdateFormText();
                UpdateDeviceMenu();
            }
        }
                
        /// <summary>
        /// Fills any null setting with a default but does not save. SaveFilePath falls back to the
        /// directory the process started in.
        /// </summary>
        void InitSettings()
        {   
            if (Properties.Settings.Default["ObjectInfoFont"] == null)
            {
                Properties.Settings.Default["ObjectInfoFont"] = Control.DefaultFont;
            }

            if (Properties.Settings.Default["MainViewFont"] == null)
            {
                Properties.Settings.Default["MainViewFont"] = Control.DefaultFont;
            }

            if (Properties.Settings.Default["SaveFilePath"] == null)
            {
                Properties.Settings.Default["SaveFilePath"] = Directory.GetCurrentDirectory();
            }
        }

        private void MainForm_CloseOnStart(object sender, EventArgs e)
        {
            this.Close();
        }

        bool AuthenticateUser()
        {
            // A user whose name matches this fixed string is let in without the password dialog.
            if (Environment.UserName == "labhostuser")
            {
                return true;
            }

            ScrutinizerPasswordForm passForm = new ScrutinizerPasswordForm();
            passForm.ShowDialog();

            if (passForm.IsPasswordValid())
            {
                return true;
            }

            MessageBox.Show("Unauthorized access\nScrutinizer will not run");
            return false;
        }

        private void MainPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_applicationContext != null)
            {
                m_applicationContext.Uninit();
            }
        }

        private void UpdateDeviceMenu()
        {
            // The Disconnect item is shown only while the context reports an active adapter.
            if (m_applicationContext.GetActiveAdapter() == null)
            {
                disconnectToolStripMenuItem.Visible = false;
            }
            else
            {
                disconnectToolStripMenuItem.Visible = true;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var about = new ScrutinizerAboutBox();
            about.ShowDialog();
        }

        /// <summary>
        /// Rebuilds both Connect submenus from scratch, clearing them first so repeated calls never
        /// duplicate entries. Central and stand-alone adapters share one click handler, which reads
        /// the adapter back from the menu item.
        /// </summary>
        private void RefreshConnectDevicesMenu()
        {
            connectToolStripMenuItem.DropDownItems.Clear();

            foreach (IDeviceAdapter centralAdapter in m_applicationContext.GetCentralScrutinizerDevices())
            {
                var item = new DeviceAdapterToolStripMenuItem(centralAdapter, new EventHandler(connectToolStripMenuItem_Click));
                connectToolStripMenuItem.DropDownItems.Add(item);
            }

            connectStandAloneToolStripMenuItem.DropDownItems.Clear();

            foreach (IDeviceAdapter standAloneAdapter in m_applicationContext.GetStandAloneDevices())
            {
                var item = new DeviceAdapterToolStripMenuItem(standAloneAdapter, new EventHandler(connectToolStripMenuItem_Click));
                connectStandAloneToolStripMenuItem.DropDownItems.Add(item);
            }
        }
        
        /// <summary>
        /// Refreshes the list on hover, so devices that appeared since startup can be picked.
        /// </summary>
        private void connectToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            RefreshConnectDevicesMenu();
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any current connection is dropped before the new one is tried, and the result of
            // that disconnect is ignored. The cast assumes the sender is one of the items built in
            // RefreshConnectDevicesMenu.
            DisconnectActiveAdapter();
            var adapter = ((DeviceAdapterToolStripMenuItem)sender).m_adapter;
            if (!ConnectAdapter(adapter))
            {
                MessageBox.Show("Failed to connect " + adapter.GetDeviceName());
            }
        }

        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void disconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // For an adapter holding 2 handles, the message ends with " (it has 2 opened
            // handles)". With no active adapter, only the prefix is shown.
            if (!DisconnectActiveAdapter())
            {
                var activeAdapter = m_applicationContext.GetActiveAdapter();
                var failMessage = "Failed to disconnect ";

                if (activeAdapter != null)
                {
                    failMessage += activeAdapter.GetDeviceName();
                    failMessage += " (it has ";
                    failMessage += activeAdapter.GetRefCount().ToString();
                    failMessage += " opened handles)";
                }
                MessageBox.Show(failMessage);
            }
        }

        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshConnectDevicesMenu();
        }

        /// <summary>
        /// For example, the title reads "Thunderbolt Visual Scrutinizer [full name]" while
        /// connected and "Thunderbolt Visual Scrutinizer (Disconnected)" otherwise.
        /// </summary>
        private void UpdateFormText()
        {
            var adapter = m_applicationContext.GetActiveAdapter();

            if (adapter != null)
            {
                this.Text = m_mainFormName + " [" + adapter.GetFullName() + "]";
            }
            else
            {
                this.Text = m_mainFormName + " (Disconnected)";
            }
        }

        private bool ConnectAdapter(IDeviceAdapter adapter)
        {
            bool success = m_applicationContext.Connect(adapter);
            if (success)
            {
                this.Text = m_mainFormName + " [" + adapter.GetFullName() + "]";
                // Subscribes to removal of this adapter; DisconnectActiveAdapter detaches the
                // handler again.
                adapter.DeviceRemoved += OnMainAdapterDisconnected;
                descriptionsPanel.Controls.Clear();

                UpdateFormText();
                UpdateDeviceMenu();

                var scrutinizer = m_applicationContext.GetScrutinizableDevice();

                // The tree view menu item is offered only when the device lists ObjectsTree among
                // its capabilities.
                if ( scrutinizer.GetCapabilities().Contains(IScrutinizableTypes.ObjectsTree) )
                {
                    useObjectTreeViewToolStripMenuItem.Visible = true;
                }
                else
                {
                    useObjectTreeViewToolStripMenuItem.Visible = false;
                }
                
                // Every new connection starts in the object info list view.
                UpdateMainView( IScrutinizableTypes.ObjectInfoReflections );
            }
            return success;
        }

        /// <summary>
        /// Replaces the left panel's content with a new view bound to the current scrutinizable
        /// device. A type other than the two handled leaves the panel empty. Dock is set after the
        /// control is added so it fills the panel.
        /// </summary>
        void UpdateMainView(IScrutinizableTypes type)
        {
            descriptionsPanel.Controls.Clear();
            ScrutinizableDevice scrutinizer = m_applicationContext.GetScrutinizableDevice();

            UserControl toAdd = null;

            switch ( type )
            {
                case IScrutinizableTypes.ObjectInfoReflections:
                    toAdd = new ObjectInfosListControl(scrutinizer, m_colorSelector, m_fontSelector, m_objectInfoPanelWrapper);
                    break;
                case IScrutinizableTypes.ObjectsTree:
                     toAdd = new ObjectsTreeUserControl(scrutinizer, m_colorSelector, m_fontSelector, m_objectInfoPanelWrapper);
                    break;
            }

            if ( toAdd != null )
            {
                descriptionsPanel.Controls.Add(toAdd);
                toAdd.Dock = DockStyle.Fill;
            }
        }

        void OnMainAdapterDisconnected(object sender, EventArgs e)
        {
            // Assumes an adapter is still active when the removal event fires.
            var deviceName = m_applicationContext.GetActiveAdapter().GetDeviceName();
            var messageBoxCaption = "Scrutinizer";

            // A temporary top-most owner keeps the alert above other windows. It is disposed once
            // the user dismisses the box.
            var topMostForm = new Form();
            topMostForm.TopMost = true;
            MessageBox.Show(topMostForm, deviceName + " Disconnected", messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            topMostForm.Dispose();

            
            // The removal event may arrive on a thread other than the UI thread, so the disconnect
            // is marshalled to the form's thread before it touches any controls.
            if (this.InvokeRequired)
            {
                this.Invoke( new MethodInvoker(() => DisconnectActiveAdapter()) );
            }
            else
            {
                DisconnectActiveAdapter();
            }
        }
        
        private bool DisconnectActiveAdapter()
        {
            // Captured before Disconnect so the handler can be detached from the adapter that was
            // active.
            var adapter = m_applicationContext.GetActiveAdapter();
            if (m_applicationContext.Disconnect())
            {
                // Added again by the next ConnectAdapter, so one removal runs it once, and never
                // for an adapter that is no longer the active one.
                if (adapter != null)
                {
                    adapter.DeviceRemoved -= OnMainAdapterDisconnected;
                }
                m_objectInfoPanelWrapper.Disable();
                descriptionsPanel.Controls.Clear();

                UpdateFormText();
                UpdateDeviceMenu();

                //close all forms but mine.
                foreach ( Form frm in Application.OpenForms.Cast<Form>().ToArray() )
                {
                    if ( frm != this )
                    {
                        frm.Close();
                    }
                }

                // Leaves the title as the bare name, replacing the "(Disconnected)" text that
                // UpdateFormText just set.
                this.Text = m_mainFormName; 
                
                return true;
            }
            return false;
        }

        private void objectInfoFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            
            // The dialog opens on the stored font. The choice is passed to the font selector only
            // when the user presses OK.
            dialog.Font = (Font)Properties.Settings.Default["ObjectInfoFont"];

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                m_fontSelector.SetObjectInfoFont(dialog.Font);
            }
        }

        /// <summary>
        /// Resets the fonts through the font selector, sets the save path back to the current
        /// directory, and saves the settings.
        /// </summary>
        public void RestoreSettingsToDefault()
        {
            m_fontSelector.RestoreSettingsToDefault();
            Properties.Settings.Default["SaveFilePath"] = Directory.GetCurrentDirectory();
            Properties.Settings.Default.Save();
        }

        private void restoreOriginalSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RestoreSettingsToDefault();
        }

        private void mainViewFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            
            dialog.Font = (Font)Properties.Settings.Default["MainViewFont"];

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                m_fontSelector.SetMainViewFont(dialog.Font);
            }
        }

        private void selectSaveViewsDirectoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            dialog.Description = "Please select destination directory";
            dialog.SelectedPath = (string)Properties.Settings.Default["SaveFilePath"];
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Only a non-blank folder is stored and saved. Cancelling leaves the previous path
                // unchanged.
                if ( !String.IsNullOrWhiteSpace(dialog.SelectedPath) )
                {
                    Properties.Settings.Default["SaveFilePath"] = dialog.SelectedPath;
                    Properties.Settings.Default.Save();
                }
            }
        }

        private void useObjectInfoViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateMainView(IScrutinizableTypes.ObjectInfoReflections);
        }

        private void useObjectTreeViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item that triggers this is shown only when the connected device lists the
            // ObjectsTree capability.
            UpdateMainView(IScrutinizableTypes.ObjectsTree);
        }
    }
}
