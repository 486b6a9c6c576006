/*
 * Wraps one Thunderbolt device for the scrutinizer UI. The constructor swaps in a control-device
 * adapter when the driver reports one. Init asks the driver for its scrutinizer version, picks the
 * matching debug IOCTL factory, then builds one reflection factory per driver on the stack and,
 * from major 3 on, an object tree factory. The adapter is opened and closed around each operation
 * rather than held open, and the later methods rely on the factories Init sets up. A menu item
 * class at the end carries an adapter together with a click handler.
 */
namespace ThunderboltVisualScrutinizer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using drivers_debug_api;
    using ThunderboltDesktopDeviceAdapter;
    using TbtDeviceAdapter;
    using ThunderboltUwdAdminProxy;
    using ThunderboltUwdProxy;

    public class ScrutinizableDevice : IScrutinizable, IDisposable
    {
        /// <summary>
        /// Name and location come from the chosen adapter, which may be the control-device adapter
        /// rather than the one passed in.
        /// </summary>
        public ScrutinizableDevice(IDeviceAdapter adapter)
        {
            this.m_adapter = this.GetControlDeviceAdapter(adapter);
            this.m_deviceName = this.m_adapter.GetDeviceName();
            this.m_deviceLocation = this.m_adapter.GetDeviceLocation();
        }

        public void Uninit()
        {
            // The factory is only set by Init, so before Init, or after Init fails early, there is
            // nothing to release.
            if (this.m_debugIoctlsFactory != null)
            {
                this.m_debugIoctlsFactory.Uninit();
            }
        }

        public void Dispose()
        {
            this.m_adapter = null;
        }

        public bool Init()
        {
            if (this.m_adapter.Open() == IDeviceAdapter.ResultCodes.ResultCodesOk)
            {
                var version = new GetScrutinizerVersionIoctl(this.m_adapter);
                this.m_scrutinizerVersion = new SCRUTINIZER_VERSION();
                // If the version query fails, 1.0 is assumed, which selects
                // DebugIoctlsFactory_1_0.
                if (!version.Get(ref this.m_scrutinizerVersion))
                {
                    this.m_scrutinizerVersion.major = 1;
                    this.m_scrutinizerVersion.minor = 0;
                }

                this.m_debugIoctlsFactory = this.CreateDebugIoctlsFactory(this.m_scrutinizerVersion);
                // Null means an unsupported major version or a failed factory Init; the adapter is
                // closed before Init reports failure.
                if (this.m_debugIoctlsFactory == null)
                {
                    this.m_adapter.Close();
                    return false;
                }

                // Below major 3 the driver is asked how many drivers are on its stack; from major
                // 3 on a single driver is assumed.
                if (this.m_scrutinizerVersion.major < 3)
                {
                    var numDrivers = new GetNumDriversOnStackIoctl(this.m_adapter);
                    this.m_numDriversOnStack = numDrivers.Get();
                }
                else
                {
                    this.m_numDriversOnStack = 1;
                    this.m_objectTreeFactory = new ObjectTreeFactory(this.m_adapter, this.m_debugIoctlsFactory, this.m_deviceName, this.m_deviceLocation);
                }

                // Positions run from 0 to count minus 1; a count of 2 gives factories for
                // positions 0 and 1, and a count of 0 gives none.
                for (uint i = 0; i < this.m_numDriversOnStack; i++)
                {
                    var reflectionFactory = new ObjectInfoReflectionsFactory(this.m_adapter, i, this.m_debugIoctlsFactory);
                    this.m_reflectionFactories.Add(reflectionFactory);
                }

                // Closed after setup; each later operation reopens the adapter itself.
                this.m_adapter.Close();

                return true;
            }

            return false;
        }

        public void SaveAllViews(string path)
        {
            if (this.m_adapter.Open() == IDeviceAdapter.ResultCodes.ResultCodesOk)
            {
                foreach (var factory in this.m_reflectionFactories)
                {
                    var data = factory.Create();
                    // Entries are written in ascending importance order.
                    data.Sort((ObjectInfoReflection a, ObjectInfoReflection b) => a.m_description.m_importance.CompareTo(b.m_description.m_importance));

                    try
                    {
                        // Every file in one call gets a name from its driver, the location and a
                        // current timestamp, so each driver on the stack has a file of its own.
                        var fileName = factory.GetName() + " " + this.m_adapter.GetDeviceLocation() + " " + Utils.CurrentDateAndTime() + ".txt";
                        var invalids = Path.GetInvalidFileNameChars();
                        // Characters invalid in file names are dropped, not replaced; for example
                        // "a:b" becomes "ab".
                        var validFileName = new string(fileName.Where(ch => !invalids.Contains(ch)).ToArray());
                        fileName = path + "\\" + validFileName;
                        using (StreamWriter file = new System.IO.StreamWriter(fileName))
                        {
                            foreach (var i in data)
                            {
                                i.AppendToFile(file);
                            }

                            file.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is reported for this driver's file only, and the loop goes on
                        // to the next factory.
                        MessageBox.Show("Failed to save all views with exception " + e.ToString());
                    }
                }

                this.m_adapter.Close();
            }
        }

        /// <summary>
        /// Majors 1 to 4 each map to their own factory; majors 2 to 4 also need the factory's Init
        /// to succeed, and any other major yields null.
        /// </summary>
        private IDebugIoctlsFactory CreateDebugIoctlsFactory(SCRUTINIZER_VERSION version)
        {
            if (version.major == 1)
            {
                return new DebugIoctlsFactory_1_0(this.m_adapter);
            }
            else if (version.major == 2)
            {
                var debugIoctlsFactory = new DebugIoctlsFactory_2_0(this.m_adapter, version);
                if (debugIoctlsFactory.Init() == false)
                {
                    return null;
                }

                return debugIoctlsFactory;
            }
            else if (version.major == 3)
            {
                var debugIoctlsFactory = new DebugIoctlsFactory_3_0(this.m_adapter, version);
                if (debugIoctlsFactory.Init() == false)
                {
                    return null;
                }

                return debugIoctlsFactory;
            }
            else if (version.major == 4)
            {
                var debugIoctlsFactory = new DebugIoctlsFactory_4_0(this.m_adapter, version);
                if (debugIoctlsFactory.Init() == false)
                {
                    return null;
                }

                return debugIoctlsFactory;
            }
            
            return null;
        }

        private IDeviceAdapter GetControlDeviceAdapter(IDeviceAdapter adapter)
        {
            // If the adapter cannot be opened, it is returned unchanged and never closed here.
            if (adapter.Open() != IDeviceAdapter.ResultCodes.ResultCodesOk)
            {
                return adapter;
            }

            try
            {
                var admin = new ThunderboltUwdAdminProxy.ThunderboltDriverAdminProxy(adapter);
                // A null link means the driver exposes no separate control device, so the original
                // adapter is kept.
                var controlDeviceSymLink = admin.GetControlDeviceSymbolicLink();
                if (controlDeviceSymLink == null)
                {
                    adapter.Close();
                    return adapter;
                }

                // The control adapter is built from the original adapter, a desktop adapter
                // factory for the driver interface GUID, and the reported link.
                var controlAdapter = new ControlDeviceAdapter(adapter, new DesktopDeviceAdaptersFactory(ThunderboltUwdProxy.ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid), controlDeviceSymLink);
                adapter.Close();
                return controlAdapter;
            }
            catch
            {
                // Any exception from the admin proxy falls back to the original adapter after
                // closing it.
                adapter.Close();
                return adapter;
            }
        }

        // Get all the interfaces supported by this device (instance of this class)
        public List<IScrutinizableTypes> GetCapabilities()
        {
            List<IScrutinizableTypes> types = new List<IScrutinizableTypes>();
            types.Add(IScrutinizableTypes.ObjectInfoReflections);

            // ObjectsTree is offered only from major 4, although Init creates the tree factory
            // from major 3.
            if (this.m_scrutinizerVersion.major >= 4)
            {
                types.Add(IScrutinizableTypes.ObjectsTree);
            }

            return types;
        }

        public List<ObjectInfoReflection> GetObjectInfoReflections()
        {
            List<ObjectInfoReflection> result = new List<ObjectInfoReflection>();
            // Results from all drivers are concatenated in stack order and not sorted; if Open
            // fails, the list is returned empty.
            if (this.m_adapter.Open() == IDeviceAdapter.ResultCodes.ResultCodesOk)
            {
                foreach (var factory in this.m_reflectionFactories)
                {
                    var factoryResult = factory.Create();
                    result.AddRange(factoryResult);
                }

                this.m_adapter.Close();
            }

            return result;
        }

        public ObjectTreeNodeObject GetObjectsTree()
        {
            // m_objectTreeFactory is only assigned by Init when the major version is at least 3.
            return this.m_objectTreeFactory.Create();
        }

        private IDeviceAdapter m_adapter;
        /// <summary>
        /// Set by Init; one entry in m_reflectionFactories exists per driver position.
        /// </summary>
        private uint m_numDriversOnStack;
        
        private IDebugIoctlsFactory m_debugIoctlsFactory;
        private string m_deviceName;
        private string m_deviceLocation;
        /// <summary>
        /// Read from the driver or defaulted to 1.0 by Init; GetCapabilities reads its major
        /// version.
        /// </summary>
        private SCRUTINIZER_VERSION m_scrutinizerVersion;

        private ObjectTreeFactory m_objectTreeFactory;
        private List<ObjectInfoReflectionsFactory> m_reflectionFactories = new List<ObjectInfoReflectionsFactory>();
    }

    /// <summary>
    /// Menu item labelled with the adapter's full name that keeps the adapter in m_adapter for the
    /// click handler to read.
    /// </summary>
    public class DeviceAdapterToolStripMenuItem : ToolStripMenuItem
    {
        public IDeviceAdapter m_adapter { get; }

        public DeviceAdapterToolStripMenuItem(IDeviceAdapter adapter, EventHandler onClick) : base(adapter.GetFullName())
        {
            this.m_adapter = adapter;
            this.Click += onClick;
        }
    }
}
