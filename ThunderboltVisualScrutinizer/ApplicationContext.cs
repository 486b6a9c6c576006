/*
 * Tracks which device adapter the tool is connected to, builds the ScrutinizableDevice wrapper
 * over it on first use, and lists candidate adapters. Discovery asks each adapter found under a
 * fixed interface GUID for a driver-filled list of symbolic links, and turns each entry into a new
 * adapter. The standalone path returns the GUID matches themselves. Connect sets the single active
 * adapter and GetScrutinizableDevice builds and caches the wrapper. Disconnect and Uninit release
 * the wrapper before the adapter, so the wrapper never outlives the adapter it was built on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using TbtDeviceAdapter;
using drivers_debug_api_3_x;
using tbt_drivers_api;
using ThunderboltDesktopDeviceAdapter;


namespace ThunderboltVisualScrutinizer
{
    public class ApplicationContext
    {
        /// <summary>
        /// The one adapter in use. It is null until Connect succeeds, and only Disconnect clears
        /// it, once its reference count is zero.
        /// </summary>
        private IDeviceAdapter  m_activeAdapter = null;

        /// <summary>
        /// Cached wrapper over m_activeAdapter. GetScrutinizableDevice creates it on demand, and
        /// Disconnect or Uninit releases it.
        /// </summary>
        private ScrutinizableDevice m_scrutinizableDevice = null;

        public ApplicationContext()
        {
        }

        /// <summary>
        /// Releases the cached wrapper and then calls Disconnect. Disconnect's result is ignored,
        /// so an adapter that still has references stays active.
        /// </summary>
        public void Uninit()
        {
            if(m_scrutinizableDevice != null)
            {
                m_scrutinizableDevice.Uninit();
                m_scrutinizableDevice.Dispose();
                m_scrutinizableDevice = null;
            }
            Disconnect();
        }

        /// <summary>
        /// Returns one adapter per symbolic link reported by the driver behind each matching
        /// device. A device whose query fails adds nothing. Exceptions propagate to
        /// GetCentralScrutinizerDevices.
        /// </summary>
        private List<IDeviceAdapter> GetScrutinizableControlDevices()
        {
            /// \brief Guid used to query the system for scrutinizable device objects
            Guid GuidScrutinizableDevices = new Guid("DBC2DD04-77D0-457B-AD6D-78956BC6B5C7");

            // Sets the first buffer size at five entries, and the same number caps the read
            // attempts for each device.
            const int MaxNumberOfScrutinizableDevices = 5;
            int size;
            uint status;

            List <IDeviceAdapter> ret = new List<IDeviceAdapter>();
            IDeviceAdaptersFactory factory = new DesktopDeviceAdaptersFactory(GuidScrutinizableDevices);

            // Make gets devices
            List<IDeviceAdapter> deviceAdapters = factory.GetDeviceAdapters("");
            if(deviceAdapters.Count > 0)
            {
                foreach (IDeviceAdapter deviceAdapter in deviceAdapters)
                {
                    // Example: with a header of H bytes and entries of E bytes, the first request
                    // asks for H + 5E bytes.
                    size = Marshal.SizeOf(typeof(IOCTL_SCRUTINIZABLE_DEVICE_SYMBOLIC_LINKS_HEADER))
                    + Marshal.SizeOf(typeof(SCRUTINIZABLE_DEVICE_SYMBOLIC_LINK)) * MaxNumberOfScrutinizableDevices;

                    IntPtr buf = IntPtr.Zero;
                    for (int i = 0; i < MaxNumberOfScrutinizableDevices; i++)
                    {
                        ReadBufferIoctl ioctl = new ReadBufferIoctl(deviceAdapter, DebugIoctlDefs.IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS, size);
                        status = ioctl.Read(out buf);

                        // A failed ioctl or a missing buffer ends the query for this device with
                        // no entries added.
                        if ((status != 0) || buf == IntPtr.Zero)
                        {
                            break;
                        }
                        IOCTL_SCRUTINIZABLE_DEVICE_SYMBOLIC_LINKS_HEADER head =
                            (IOCTL_SCRUTINIZABLE_DEVICE_SYMBOLIC_LINKS_HEADER)Marshal.PtrToStructure(buf, typeof(IOCTL_SCRUTINIZABLE_DEVICE_SYMBOLIC_LINKS_HEADER));

                        // If not all arrived, retry with new size
                        if (head.numEntries != head.numSymbolicLinks)
                        {
                            Marshal.FreeHGlobal(buf);
                            // The header reports the byte size needed to hold all links, so after
                            // the short buffer is freed the next pass requests exactly that size.
                            // If the counts still disagree after five passes, the device yields
                            // nothing.
                            size = (int)head.expectedSize;
                            continue;
                        }

                        // Entries are packed directly after the header, so offset starts at the
                        // header size and grows by one entry size per link.
                        int offset = Marshal.SizeOf(typeof(IOCTL_SCRUTINIZABLE_DEVICE_SYMBOLIC_LINKS_HEADER));
                        for (UInt64 ii = 0; ii < head.numEntries; ii++)
                        {
                            IntPtr pEntry;
                            // Pointer arithmetic uses the integer width that matches the process
                            // bitness.
                            if (IntPtr.Size == 4)
                            {
                                pEntry = new IntPtr(buf.ToInt32() + offset);
                            }
                            else
                            {
                                pEntry = new IntPtr(buf.ToInt64() + offset);
                            }

                            SCRUTINIZABLE_DEVICE_SYMBOLIC_LINK link = (SCRUTINIZABLE_DEVICE_SYMBOLIC_LINK)Marshal.PtrToStructure(pEntry, typeof(SCRUTINIZABLE_DEVICE_SYMBOLIC_LINK));

                            // Lengths are counted in UTF-16 characters, so they are doubled to get
                            // the number of bytes to decode.
                            string symLinkName = Encoding.Unicode.GetString(link.symbolicLink, 0, (int)(link.symbolicLinkLength * 2));
                            // Prefixes the name with the Win32 device namespace \\.\ so it can be
                            // opened as a device path.
                            string symLink = "\\\\.\\" + symLinkName;

                            string driverName = Encoding.Unicode.GetString(link.driverName, 0, (int)(link.driverNameLength * 2));

                            offset += Marshal.SizeOf(typeof(SCRUTINIZABLE_DEVICE_SYMBOLIC_LINK));

                            IDeviceAdapter adapter = factory.CreateAdapter(symLink, "Scrutinizable Device", driverName);
                            ret.Add(adapter);
                        }

                        // Frees the buffer once every entry has been copied into managed strings.
                        // The break then ends the retry loop after a complete read.
                        Marshal.FreeHGlobal(buf);

                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Unlike GetStandAloneDevices, this returns null rather than an empty list when
        /// enumeration throws, so callers must check for null.
        /// </summary>
        public List<IDeviceAdapter> GetCentralScrutinizerDevices()
        {
            try
            {
                return GetScrutinizableControlDevices();
            } 
            catch(Exception e)
            {
                Trace.WriteLine("Failed to get scrutinizable control devices with exception " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the adapters matching the GUID directly, without asking them for symbolic links.
        /// If anything throws, the exception is traced and an empty list is returned.
        /// </summary>
        public List<IDeviceAdapter> GetStandAloneDevices()
        {
            List<IDeviceAdapter> ret = new List<IDeviceAdapter>();
            try
            {
                /// \brief Guid for lookup in case a device is standalone and not enumerated by the common driver
                Guid GuidScrutinizableDevices = new Guid("DBC2DD04-77D0-457B-AD6D-78956BC6B5C7");

                IDeviceAdaptersFactory factory = new DesktopDeviceAdaptersFactory(GuidScrutinizableDevices);

                // If the device is not enumerated by the scrutinizable control device, it may be standalone.
                ret.AddRange(factory.GetDeviceAdapters(""));
            }
            catch (Exception e)
            {
                Trace.WriteLine("Failed to get scrutinizable control devices with exception " + e.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Succeeds only when no adapter is active. A second Connect returns false and leaves the
        /// current adapter in place, so Disconnect must come first.
        /// </summary>
        public bool Connect(IDeviceAdapter adapter)
        {
            if (m_activeAdapter == null)
            {
                m_activeAdapter = adapter;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when no adapter remains active. Returns false when the adapter is kept
        /// because its reference count is still nonzero.
        /// </summary>
        public bool Disconnect()
        {
            // The cached device is released and dropped even when the adapter stays because it is
            // still referenced.
            if (m_scrutinizableDevice != null)
            {
                m_scrutinizableDevice.Uninit();
                m_scrutinizableDevice.Dispose();
            }
            m_scrutinizableDevice = null;

            if (m_activeAdapter != null)
            {
                // The adapter is disposed only when nothing else holds a reference to it.
                if (m_activeAdapter.GetRefCount() == 0)
                {
                    m_activeAdapter.Dispose();
                    m_activeAdapter = null;
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when not connected or when Init fails. A wrapper that fails Init is
        /// disposed and not cached, so the next call tries again.
        /// </summary>
        public ScrutinizableDevice GetScrutinizableDevice()
        {
            if (m_activeAdapter == null)
            {
                return null;
            }

            if(m_scrutinizableDevice == null)
            {
                m_scrutinizableDevice = new ScrutinizableDevice(m_activeAdapter);
                if (!m_scrutinizableDevice.Init())
                {
                    m_scrutinizableDevice.Dispose();
                    m_scrutinizableDevice = null;
                }
            }

            return m_scrutinizableDevice;
        }

        public IDeviceAdapter GetActiveAdapter()
        {
            return m_activeAdapter;
        }
    }
}
