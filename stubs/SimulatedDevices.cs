// Stand-in, not Windows: the registry of simulated devices behind the stand-in NativeMethods. It
// keeps which devices are present, the open handles, the device information sets of an
// enumeration and the removal notifications; a test unplugs a device with Unplug.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThunderboltStubs
{
    /// <summary>
    /// A simulated device: an interface class, a path, the name and location the enumeration
    /// reports, and the IOCTLs it answers.
    /// </summary>
    abstract class SimulatedDevice
    {
        public Guid InterfaceGuid { get; }
        public string Path { get; }
        public string Name { get; }
        public string Location { get; }

        protected SimulatedDevice(Guid interfaceGuid, string path, string name, string location)
        {
            InterfaceGuid = interfaceGuid;
            Path = path;
            Name = name;
            Location = location;
        }

        /// <summary>
        /// Answers one IOCTL into output; returns 0 or a Windows error code.
        /// </summary>
        public abstract int IoControl(uint code, byte[] input, byte[] output, out int written);
    }

    static class SimulatedDevices
    {
        public const int ERROR_FILE_NOT_FOUND = 2;
        public const int ERROR_INVALID_HANDLE = 6;
        public const int ERROR_INVALID_DATA = 13;
        public const int ERROR_NOT_SUPPORTED = 50;
        public const int ERROR_INVALID_PARAMETER = 87;
        public const int ERROR_INSUFFICIENT_BUFFER = 122;
        public const int ERROR_NO_MORE_ITEMS = 259;
        public const int ERROR_ACCESS_DENIED = 5;

        private static readonly object s_lock = new object();
        private static readonly List<SimulatedDevice> s_devices = new List<SimulatedDevice>();
        private static readonly Dictionary<IntPtr, SimulatedDevice> s_handles = new Dictionary<IntPtr, SimulatedDevice>();
        private static readonly Dictionary<IntPtr, List<SimulatedDevice>> s_deviceInfoSets = new Dictionary<IntPtr, List<SimulatedDevice>>();
        private static readonly Dictionary<IntPtr, KeyValuePair<SimulatedDevice, Action<int>>> s_notifications = new Dictionary<IntPtr, KeyValuePair<SimulatedDevice, Action<int>>>();
        private static long s_nextHandle = 0x1000;

        static SimulatedDevices()
        {
            PlugDefaultDevices();
        }

        /// <summary>
        /// Plugs in the devices a machine has at start; a test calls it again to bring back what
        /// it unplugged.
        /// </summary>
        public static void PlugDefaultDevices()
        {
            lock (s_lock)
            {
                foreach (var device in DefaultDevices.Create())
                    if (!s_devices.Any(d => string.Equals(d.Path, device.Path, StringComparison.OrdinalIgnoreCase)))
                        s_devices.Add(device);
            }
        }

        public static T Find<T>() where T : SimulatedDevice
        {
            lock (s_lock)
                return s_devices.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Removes the device: its handles stop working and every removal notification on it is
        /// called.
        /// </summary>
        public static void Unplug(SimulatedDevice device)
        {
            List<Action<int>> callbacks;
            lock (s_lock)
            {
                s_devices.Remove(device);
                foreach (var handle in s_handles.Where(h => h.Value == device).Select(h => h.Key).ToList())
                    s_handles.Remove(handle);
                callbacks = s_notifications.Values.Where(n => n.Key == device).Select(n => n.Value).ToList();
            }
            foreach (var callback in callbacks)
                callback(ThunderboltDesktopDeviceAdapter.NativeMethods.CM_NOTIFY_ACTION_DEVICEREMOVECOMPLETE);
        }

        private static IntPtr NewHandle() => new IntPtr(++s_nextHandle);

        public static IntPtr CreateDeviceInfoSet(Guid interfaceGuid)
        {
            lock (s_lock)
            {
                var handle = NewHandle();
                s_deviceInfoSets[handle] = s_devices.Where(d => d.InterfaceGuid == interfaceGuid).ToList();
                return handle;
            }
        }

        public static List<SimulatedDevice> GetDeviceInfoSet(IntPtr handle)
        {
            lock (s_lock)
                return s_deviceInfoSets.TryGetValue(handle, out var devices) ? devices : null;
        }

        public static bool DestroyDeviceInfoSet(IntPtr handle)
        {
            lock (s_lock)
                return s_deviceInfoSets.Remove(handle);
        }

        public static SimulatedDevice FindByPath(string path)
        {
            // "\\.\name" and "\\?\name" name the same device.
            string Key(string p) => p.Length > 4 && p.StartsWith("\\\\") ? p.Substring(4) : p;
            lock (s_lock)
                return s_devices.FirstOrDefault(d => string.Equals(Key(d.Path), Key(path), StringComparison.OrdinalIgnoreCase));
        }

        public static IntPtr OpenHandle(string path)
        {
            var device = FindByPath(path);
            if (device == null)
                return new IntPtr(-1);
            lock (s_lock)
            {
                var handle = NewHandle();
                s_handles[handle] = device;
                return handle;
            }
        }

        public static SimulatedDevice GetDevice(IntPtr handle)
        {
            lock (s_lock)
                return s_handles.TryGetValue(handle, out var device) ? device : null;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            lock (s_lock)
                return s_handles.Remove(handle);
        }

        /// <summary>
        /// How many handles are open on the device.
        /// </summary>
        public static int OpenHandleCount(SimulatedDevice device)
        {
            lock (s_lock)
                return s_handles.Values.Count(d => d == device);
        }

        public static IntPtr RegisterRemovalNotification(IntPtr handle, Action<int> callback)
        {
            var device = GetDevice(handle);
            if (device == null)
                return IntPtr.Zero;
            lock (s_lock)
            {
                var context = NewHandle();
                s_notifications[context] = new KeyValuePair<SimulatedDevice, Action<int>>(device, callback);
                return context;
            }
        }

        public static void UnregisterRemovalNotification(IntPtr context)
        {
            lock (s_lock)
                s_notifications.Remove(context);
        }
    }
}
