/*
 * Shows the properties of one endpoint node in a two-column list and reads raw bytes from it on
 * request. The constructor keeps the reflection object and a snapshot taken from ToEndPointInfo.
 * Load and the refresh button both rebuild the list from that snapshot, and refresh takes a new
 * snapshot first. The two read buttons share the offset and length boxes and the same checks. They
 * differ only in which reflection method they call, and both write their result into the one data
 * label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ThunderboltDriverAssistant
{
    public partial class ManagePciDeviceEndPointForm : Form
    {
        /// <summary>
        /// Values as of the last snapshot, not live ones; only the refresh handler replaces this
        /// after construction.
        /// </summary>
        ThunderboltUwdProxy.EndPointNode m_endPointInfo;
        TopologyNodeReflection m_endPointInfoReflection;

        /// <summary>
        /// The property rows show the ToEndPointInfo result taken here and again at each refresh,
        /// while byte reads go through the reflection object.
        /// </summary>
        public ManagePciDeviceEndPointForm(TopologyNodeReflection reflection)
        {
            InitializeComponent();
            this.m_endPointInfoReflection = reflection;
            this.m_endPointInfo = reflection.ToEndPointInfo();

            // The window title is the reflection object's own text, so each open form names its
            // node.
            this.Text = reflection.ToString();

            // Now, initialise the ListView
            propertiesListView.View = View.Details;
            propertiesListView.GridLines = true;
            // A width of -2 sizes each column to its header text at first; AutoResizeColumns later
            // resizes it to its content.
            propertiesListView.Columns.Add("Property", -2, HorizontalAlignment.Left);
            propertiesListView.Columns.Add("Value", -2, HorizontalAlignment.Left);

            // Both boxes get the same key filter as the parser used in the click handlers, which
            // accepts decimal or hex text.
            readNvmOffsetTextBox.KeyPress += Utils.NumericTextBox_KeyPressDecimalHex;
            readNvmLengthTextBox.KeyPress += Utils.NumericTextBox_KeyPressDecimalHex;

            BringToFront();
        }

        private void ManagePciDeviceEndPointForm_Load(object sender, EventArgs e)
        {
            this.RefreshPropertiesListView();
        }

        /// <summary>
        /// Every row is the value's ToString, so enums and booleans appear by name, such as True or
        /// False.
        /// </summary>
        void RefreshPropertiesListView()
        {
            List<string[]> propertiesList = new List<string[]>();
            propertiesList.Add(new string[] { "Model Name", m_endPointInfo.modelName.ToString() });
            propertiesList.Add(new string[] { "Vendor Name", m_endPointInfo.vendorName.ToString() });
            propertiesList.Add(new string[] { "Device Certified For Windows", m_endPointInfo.DeviceCertifiedForWindows.ToString() });
            propertiesList.Add(new string[] { "Link Aggregated", m_endPointInfo.LinkAggregated.ToString() });
            propertiesList.Add(new string[] { "First DepthDevice", m_endPointInfo.FirstDepthDevice.ToString() });
            propertiesList.Add(new string[] { "LaneSpeed 20G", m_endPointInfo.LaneSpeed20G.ToString() });
            propertiesList.Add(new string[] { "uniqueID", m_endPointInfo.uniqueID.ToString() });
            propertiesList.Add(new string[] { "Connection ID", m_endPointInfo.ConnectionID.ToString() });
            propertiesList.Add(new string[] { "Approved", m_endPointInfo.Approved.ToString() });
            propertiesList.Add(new string[] { "Rejected", m_endPointInfo.Rejected.ToString() });
            propertiesList.Add(new string[] { "Boot", m_endPointInfo.Boot.ToString() });
            propertiesList.Add(new string[] { "Device Rejection Reason", m_endPointInfo.DeviceRejectionReason.ToString() });
            propertiesList.Add(new string[] { "vendor Id", m_endPointInfo.vendorId.ToString() });
            propertiesList.Add(new string[] { "model Id", m_endPointInfo.modelId.ToString() });
            propertiesList.Add(new string[] { "controller Num", m_endPointInfo.controllerNum.ToString() });
            propertiesList.Add(new string[] { "num Of Controllers", m_endPointInfo.numOfControllers.ToString() });
            propertiesList.Add(new string[] { "RTD3 Supported", m_endPointInfo.RTD3Supported.ToString() });
            propertiesList.Add(new string[] { "external Gpu", m_endPointInfo.externalGpu.ToString() });
            propertiesList.Add(new string[] { "device Id", m_endPointInfo.deviceId.ToString() });
            propertiesList.Add(new string[] { "nvm Version", m_endPointInfo.nvmVersion.ToString() });
            propertiesList.Add(new string[] { "state", m_endPointInfo.state.ToString() });
            propertiesList.Add(new string[] { "is In Acl", m_endPointInfo.isInAcl.ToString() });
            propertiesList.Add(new string[] { "device Power", m_endPointInfo.devicePower.ToString() });
            propertiesList.Add(new string[] { "security Level", m_endPointInfo.securityLevel.ToString() });
            propertiesList.Add(new string[] { "is Updatable", m_endPointInfo.isUpdatable.ToString() });

            // Clearing first makes each refresh replace the rows instead of adding another 25
            // below the old ones.
            propertiesListView.Items.Clear();
            foreach (var row in propertiesList)
            {
                propertiesListView.Items.Add(new ListViewItem(row));
            }
            // Widens each column to its widest cell, so long values such as the unique ID are not
            // cut off.
            propertiesListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            // Without a new snapshot here, the redraw would show the same values as before.
            this.m_endPointInfo = this.m_endPointInfoReflection.ToEndPointInfo();
            this.RefreshPropertiesListView();
        }

        private void readNvmButton_Click(object sender, EventArgs e)
        {
            long offset = 0;
            // Text that does not parse ends the click with no message, unlike an out-of-range
            // value.
            if (!Utils.ParseNumericTextDecimalHex(readNvmOffsetTextBox.Text, out offset))
            {
                return;
            }
            long length = 0;
            if (!Utils.ParseNumericTextDecimalHex(readNvmLengthTextBox.Text, out length))
            {
                return;
            }

            // Negative, zero and values above UInt32.MaxValue stop here because the casts below
            // would wrap them.
            if ((offset < 0) || (length <= 0) || (offset > UInt32.MaxValue) || (length > UInt32.MaxValue))
            {
                MessageBox.Show("Invalid offset " + readNvmOffsetTextBox.Text + " or length " + readNvmLengthTextBox.Text);
                return;
            }

            // The range check above keeps these casts exact; offset text 0x10 and length 16 become
            // the values 16 and 16.
            byte[] data = m_endPointInfoReflection.ReadNvm((UInt32)offset, (UInt32)length);
            // A null result is the only failure this handler detects; it shows a message and
            // leaves the previous bytes in the label.
            if (data == null)
            {
                MessageBox.Show("Failed to read NVM for offset " + readNvmOffsetTextBox.Text + " and length " + readNvmLengthTextBox.Text);
                return;
            }

            // Shows each byte as two hex digits joined by hyphens; the bytes 0x0A and 0xFF become
            // "0A-FF".
            nvmDataLabel.Text = BitConverter.ToString(data);
        }

        /// <summary>
        /// Follows the same steps as the NVM read but calls ReadNvmDrom; its failure message is the
        /// same NVM text.
        /// </summary>
        private void readNvmDromButton_Click(object sender, EventArgs e)
        {
            long offset = 0;
            if (!Utils.ParseNumericTextDecimalHex(readNvmOffsetTextBox.Text, out offset))
            {
                return;
            }
            long length = 0;
            if (!Utils.ParseNumericTextDecimalHex(readNvmLengthTextBox.Text, out length))
            {
                return;
            }

            // Same limits as the NVM read: the offset must be from 0 to UInt32.MaxValue, and the
            // length from 1 to UInt32.MaxValue.
            if ((offset < 0) || (length <= 0) || (offset > UInt32.MaxValue) || (length > UInt32.MaxValue))
            {
                MessageBox.Show("Invalid offset " + readNvmOffsetTextBox.Text + " or length " + readNvmLengthTextBox.Text);
                return;
            }

            byte[] data = m_endPointInfoReflection.ReadNvmDrom((UInt32)offset, (UInt32)length);
            if (data == null)
            {
                MessageBox.Show("Failed to read NVM for offset " + readNvmOffsetTextBox.Text + " and length " + readNvmLengthTextBox.Text);
                return;
            }

            // Overwrites any earlier NVM or DROM result, because both reads share this label.
            nvmDataLabel.Text = BitConverter.ToString(data);
        }
    }
}
