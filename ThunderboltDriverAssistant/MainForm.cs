/*
 * Main window that lists driver adapters found on the system and lets the user connect to one.
 * Once connected, it works through a proxy built over that adapter: it opens info and end-point
 * forms, logs snapshots, power cycles, and takes or returns an RTD3 power resource. Connect always
 * calls Disconnect first. Disconnect returns any held resource, closes the forms opened here and,
 * when connected, drops the proxy, the id and the adapter. Both menus are rebuilt whenever the
 * connection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ThunderboltUwdProxy;
using ThunderboltDesktopDeviceAdapter;
using TbtDeviceAdapter;

namespace ThunderboltDriverAssistant
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The connected adapter, or null when there is none; this form disposes it on disconnect.
        /// </summary>
        private TbtDeviceAdapter.IDeviceAdapter m_deviceAdapter;
        private ThunderboltDriverProxy m_proxy;
        /// <summary>
        /// Forms opened from this window. Entries are removed only in Disconnect, which closes
        /// them.
        /// </summary>
        private List<Form> m_openedForms = new List<Form>();

        /// <summary>
        /// 0 means no RTD3 resource is held; any other value is the id filled in by
        /// GetRtd3PowerResource and needed to return it.
        /// </summary>
        ulong RTD3UniqueId = 0;

        public MainForm()
        {

            InitializeComponent();
            // The action buttons stay hidden until a Connect menu entry is chosen.
            mainPanel.Visible = false;
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            endPointsToolStripMenuItem.Enabled = false;

            // No adapter is connected yet, so only Refresh and the Connect entries are listed.
            RefreshDevicesMenu();

        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window returns any held RTD3 resource and disposes the adapter.
            Disconnect();
        }

        public void Connect(IDeviceAdapter adapter)
        {
            Disconnect();
            m_deviceAdapter = adapter;
            m_proxy = new ThunderboltDriverProxy(m_deviceAdapter);
            // Needs m_proxy, so it must follow the line above. RTD3UniqueId is 0 after Disconnect,
            // so the "Disable RTD3" caption matches the state.
            InitRtd3Button();
            endPointsToolStripMenuItem.Enabled = true;
            RefreshEndPointsMenu();
            RefreshDevicesMenu();
        }

        public void Disconnect()
        {
            endPointsToolStripMenuItem.Enabled = false;

            // Runs while m_proxy still exists, because the proxy is needed to return the resource.
            // When no resource is held it does nothing.
            EnableRtd3();
            
            // Each form is removed before Close is called, so the loop keeps advancing even if a
            // form cancels its closing.
            while (m_openedForms.Count > 0)
            {
                Form form = m_openedForms.First();
                m_openedForms.Remove(form);
                form.Close();
            }

            if (m_deviceAdapter != null)
            {
                // The proxy wraps this adapter, so it is dropped along with it, and so is the id
                // of a resource that could not be returned through it.
                m_proxy = null;
                RTD3UniqueId = 0;
                m_deviceAdapter.Dispose();
                m_deviceAdapter = null;
                // Rebuilt without m_deviceAdapter, so the Disconnect entry goes.
                RefreshDevicesMenu();
            }
        }

        /// <summary>
        /// RTD3 is offered only when the reported state is valid and not Unsupported.
        /// </summary>
        private void InitRtd3Button()
        {
            HostControllerInfo hostControllerInfo = m_proxy.GetHostControllerInfo();
            if((hostControllerInfo.RTD3State.Valid) && (hostControllerInfo.RTD3State.Value != Rtd3State.Unsupported))
            {
                rtd3Button.Enabled = true;
                rtd3Button.Text = "Disable RTD3";
            }
            else
            {
                rtd3Button.Enabled = false;
                rtd3Button.Text = "RTD3 Not Supported";
            }
        }

        private void RefreshEndPointsMenu()
        {
            // Refresh always stays as the first entry. Without a proxy or a topology, it is the
            // only entry.
            endPointsToolStripMenuItem.DropDownItems.Clear();
            ToolStripMenuItem toolStripItem = new ToolStripMenuItem("Refresh End Points");
            toolStripItem.Click += RefreshEndPointsToolStripItem_Click;
            endPointsToolStripMenuItem.DropDownItems.Add(toolStripItem);

            if (m_proxy == null)
                return;

            Topology topology = m_proxy.GetTopology();
            if (topology == null)
                return;

            foreach(EndPointNode node in topology.endPoints)
            {
                // The caption comes from the reflection's ToString(), and the reflection keeps the
                // proxy for the end-point form.
                ContainerToolStripMenuItem<TopologyNodeReflection> item = new ContainerToolStripMenuItem<TopologyNodeReflection>(new TopologyNodeReflection(node,m_proxy));
                endPointsToolStripMenuItem.DropDownItems.Add(item);
                item.ItemClicked += new ContainerToolStripMenuItem<TopologyNodeReflection>.ClickEventHandler(EndPointToolStripItem_ItemClicked);
            }

        }

        private void RefreshEndPointsToolStripItem_Click(object sender, EventArgs e)
        {
            RefreshEndPointsMenu();
        }

        private void RefreshDevicesMenu()
        {
            // Adapters are enumerated again on each rebuild, so adapters that appear or disappear
            // show up after Refresh.
            devicesToolStripMenuItem.DropDownItems.Clear();

            ToolStripMenuItem toolStripItem = new ToolStripMenuItem("Refresh Host Controllers");
            toolStripItem.Click += RefreshToolStripItem_Click;
            devicesToolStripMenuItem.DropDownItems.Add(toolStripItem);


            DesktopDeviceAdaptersFactory factory = new DesktopDeviceAdaptersFactory(ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid);
            List<IDeviceAdapter> adapters = factory.GetDeviceAdapters("");

            // The Disconnect entry is offered only while an adapter is held.
            if (m_deviceAdapter != null)
            {
                ToolStripMenuItem item = new ToolStripMenuItem("Disconnect");
                item.Click += DisconnectToolStripItem_Click;
                devicesToolStripMenuItem.DropDownItems.Add(item);
            }

            foreach (IDeviceAdapter adapter in adapters)
            {
                ContainerToolStripMenuItem<IDeviceAdapter> item = new ContainerToolStripMenuItem<IDeviceAdapter>(adapter, "Connect " + adapter.GetFullName());
                devicesToolStripMenuItem.DropDownItems.Add(item);
                item.ItemClicked += DeviceToolStripItem_ItemClicked;
            }
        }

        private void RefreshToolStripItem_Click(object sender, EventArgs e)
        {
            RefreshDevicesMenu();
        }

        private void DisconnectToolStripItem_Click(object sender, EventArgs e)
        {
            mainPanel.Visible = false;
            Disconnect();
        }
        private void DeviceToolStripItem_ItemClicked(object sender, IDeviceAdapter adapter)
        {
            // Connect disposes any previously held adapter before switching to this one.
            Connect(adapter);
            mainPanel.Visible = true;
        }

        private void deviceInfoButton_Click(object sender, EventArgs e)
        {
            // The form shares this window's proxy and is tracked so Disconnect closes it.
            HostControllerDeviceInfoForm deviceInfoDialog = new HostControllerDeviceInfoForm(m_proxy);
            m_openedForms.Add(deviceInfoDialog);
            deviceInfoDialog.Show();
        }

        private void snapshotButton_Click(object sender, EventArgs e)
        {
            m_proxy.Snapshot();
        }
        private void powerCycleButton_Click(object sender, EventArgs e)
        {
            // A hidden TopMost owner makes the message box appear above other windows. It is
            // disposed as soon as the box closes.
            Form topMostForm = new Form();
            topMostForm.TopMost = true;
            DialogResult result = MessageBox.Show(topMostForm, "Are you Sure ?", "Power Cycle", MessageBoxButtons.YesNo);
            topMostForm.Dispose();
            
            if(result == DialogResult.Yes)
            {
                // The connection is dropped after the power cycle request, so the user must
                // connect again.
                m_proxy.RunPowerCycle();
                mainPanel.Visible = false;
                Disconnect();
            }
        }

        private void rtd3Button_Click(object sender, EventArgs e)
        {
            // The button toggles state: with no id held it acquires the resource, otherwise it
            // returns the held one.
            if(RTD3UniqueId == 0)
            {
                bool result = DisableRtd3();
                if (!result)
                {
                    Form topMostForm = new Form();
                    topMostForm.TopMost = true;
                    MessageBox.Show(topMostForm, "Failed to get RTD3 power resource");
                    topMostForm.Dispose();
                }
            }
            else
            {
                bool result = EnableRtd3();
                if (!result)
                {
                    Form topMostForm = new Form();
                    topMostForm.TopMost = true;
                    MessageBox.Show(topMostForm, string.Format("Failed to return RTD3 power resource {0}", RTD3UniqueId));
                    topMostForm.Dispose();
                }
            }
        }

        private bool DisableRtd3()
        {
            if (RTD3UniqueId == 0ul)
            {
                // On success the proxy writes the new id into the field through ref.
                bool result = m_proxy.GetRtd3PowerResource(ref RTD3UniqueId);
                if (!result)
                    return false;

                rtd3Button.Text = "Enable RTD3";
            }
            // Also returns true when a resource is already held, with no call made.
            return true;
        }
        private bool EnableRtd3()
        {
            if (RTD3UniqueId != 0)
            {
                // The id is cleared only after a successful return. On failure it is kept, so the
                // error message can show it and a later click can retry.
                bool result = m_proxy.ReturnRtd3PowerResource(RTD3UniqueId);
                if (!result)
                    return false;

                rtd3Button.Text = "Disable RTD3";
                RTD3UniqueId = 0ul;
            }
            return true;
        }

        private void EndPointToolStripItem_ItemClicked(object sender, TopologyNodeReflection reflection)
        {
            ManagePciDeviceEndPointForm endpointForm = new ManagePciDeviceEndPointForm(reflection);
            // Tracked so Disconnect closes it along with the other forms.
            m_openedForms.Add(endpointForm);
            endpointForm.Show();
        }

        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which runs Disconnect.
            Close();
        }
        
    }
}
