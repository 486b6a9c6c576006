/*
 * Shows the host controller details reported by a driver proxy as a two-column Parameter/Value
 * list. The constructor lays out the columns and fills the list once. The Refresh toolbar button
 * runs the same query again and replaces the rows. The proxy is supplied by the caller and kept
 * for the form's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ThunderboltUwdProxy;

namespace ThunderboltDriverAssistant
{
    public partial class HostControllerDeviceInfoForm : System.Windows.Forms.Form
    {
        private ThunderboltDriverProxy m_proxy;

        public HostControllerDeviceInfoForm(ThunderboltDriverProxy proxy)
        {
            InitializeComponent();
            m_proxy = proxy;
            // m_proxy must be assigned on the previous line because the title is read through it.
            this.Text = m_proxy.GetAdapter().GetDeviceName() + " Info";

            // Columns and subitems are only displayed in Details view.
            parametersListView.View = View.Details;
            parametersListView.GridLines = true;
            // A width of -2 sizes each column to its header text when it is added.
            parametersListView.Columns.Add("Parameter", -2, HorizontalAlignment.Left);
            parametersListView.Columns.Add("Value", -2, HorizontalAlignment.Left);
            // Runs before the caller shows the form, so the list is already filled on first
            // display.
            RefreshDeviceInfo();
            this.BringToFront();
        }
        
        private void HostControllerDeviceInfo_Load(object sender, EventArgs e)
        {

        }

        private void RefreshDeviceInfo()
        {
            HostControllerInfo hostControllerInfo = m_proxy.GetHostControllerInfo();
            // A null result returns before Clear, so a failed refresh leaves the earlier rows on
            // screen.
            if (hostControllerInfo == null)
                return;

            // Each entry is {caption, value}, matching the two columns added in the constructor.
            List<string[]> rows = new List<string[]>();
            rows.Add(new string[] { "Driver Version", hostControllerInfo.driverVersion.ToString() });
            rows.Add(new string[] { "Build Time", hostControllerInfo.driverBuildTime.ToString() });
            rows.Add(new string[] { "Build Date", hostControllerInfo.driverBuildDate.ToString() });
            rows.Add(new string[] { "Git Hash", hostControllerInfo.driverBuildGitHash.ToString() });
            rows.Add(new string[] { "Build Configuration", hostControllerInfo.driverBuildConfiguration.ToString() });
            rows.Add(new string[] { "Build Platform", hostControllerInfo.driverBuildPlatform.ToString() });
            rows.Add(new string[] { "Name", hostControllerInfo.hostControllerName.ToString() });
            // Unlike the other rows, the device id reads .Value and formats it as uppercase hex
            // with no prefix or padding; for example, 255 becomes "FF".
            rows.Add(new string[] { "Device ID", hostControllerInfo.hostControllerDeviceId.Value.ToString("X") });
            rows.Add(new string[] { "BDF", hostControllerInfo.busDeviceFunction.ToString() });
            rows.Add(new string[] { "Num Ports", hostControllerInfo.numberOfPorts.ToString() });
            rows.Add(new string[] { "Generation", hostControllerInfo.thunderboltGeneration.ToString() });
            rows.Add(new string[] { "In safe mode", hostControllerInfo.inSafeMode.ToString() });
            rows.Add(new string[] { "Host router info valid", hostControllerInfo.hostRouterInfoValid.ToString() });
            rows.Add(new string[] { "FW version", hostControllerInfo.firmwareVersion.ToString() });
            rows.Add(new string[] { "Protocol Version", hostControllerInfo.ProtocolVersion.ToString() });
            rows.Add(new string[] { "Host supports external GPU", hostControllerInfo.hostSupportsExternalGPU.ToString() });
            rows.Add(new string[] { "RTD3 State", hostControllerInfo.RTD3State.ToString() });
            rows.Add(new string[] { "Native Enabled", hostControllerInfo.nativeEnabled.ToString() });
            rows.Add(new string[] { "Pre Boot SUpported", hostControllerInfo.preBootSupported.ToString() });
            rows.Add(new string[] { "Num Pre Boot ACL", hostControllerInfo.NumBootAcl.ToString() });
            rows.Add(new string[] { "Security Level", hostControllerInfo.securityLevel.ToString() });
            rows.Add(new string[] { "Is Initializing ", hostControllerInfo.initializing.ToString() });
            rows.Add(new string[] { "Num Opened Driver Handles", hostControllerInfo.numOpenedDriverHandles.ToString() });
            rows.Add(new string[] { "Auto connect enabled", hostControllerInfo.autoConnectEnabled.ToString() });
            rows.Add(new string[] { "Kernel DMA protection enabled", hostControllerInfo.kernelDmaProtectionEnabled.ToString() });
            rows.Add(new string[] { "Kernel DMA protection info valid", hostControllerInfo.kernelDmaProtectionInfoValid.ToString() });


            // Clearing first lets repeated refreshes replace the rows instead of appending
            // duplicates.
            this.parametersListView.Items.Clear();
            foreach(string[] parameter in rows)
            {
                // The string[] constructor makes the first element the item text and the second
                // its subitem, which fills the Value column.
                parametersListView.Items.Add(new ListViewItem(parameter));
            }
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            RefreshDeviceInfo();
        }
    }
}
