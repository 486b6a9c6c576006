using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using TbtDeviceAdapter;

namespace ThunderboltDesktopDeviceAdapter
{
    /// <summary>
    /// Finds the present devices that expose one device interface class.
    /// </summary>
    public class DesktopDeviceAdaptersFactory : IDeviceAdaptersFactory
    {
        private readonly Guid m_interfaceGuid;

        public DesktopDeviceAdaptersFactory(Guid interfaceGuid)
        {
            m_interfaceGuid = interfaceGuid;
        }

        public List<IDeviceAdapter> GetDeviceAdapters(string filter)
        {
            var adapters = new List<IDeviceAdapter>();
            Guid guid = m_interfaceGuid;
            IntPtr deviceInfoSet = NativeMethods.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero,
                                                                     NativeMethods.DIGCF_PRESENT | NativeMethods.DIGCF_DEVICEINTERFACE);
            if (deviceInfoSet == NativeMethods.INVALID_HANDLE_VALUE)
                return adapters;

            var interfaceData = new SP_DEVICE_INTERFACE_DATA();
            interfaceData.cbSize = Marshal.SizeOf(interfaceData);
            for (uint index = 0; NativeMethods.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref guid, index, ref interfaceData); index++)
            {
                var deviceInfo = new SP_DEVINFO_DATA();
                deviceInfo.cbSize = Marshal.SizeOf(deviceInfo);
                NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, IntPtr.Zero, 0, out int requiredSize, ref deviceInfo);
                IntPtr detail = Marshal.AllocHGlobal(requiredSize);
                Marshal.WriteInt32(detail, Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DETAIL_DATA)));
                if (NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, detail, requiredSize, out requiredSize, ref deviceInfo))
                {
                    string path = Marshal.PtrToStringUni(detail + 4);
                    string name = GetProperty(deviceInfoSet, ref deviceInfo, NativeMethods.SPDRP_FRIENDLYNAME)
                                  ?? GetProperty(deviceInfoSet, ref deviceInfo, NativeMethods.SPDRP_DEVICEDESC);
                    string location = GetProperty(deviceInfoSet, ref deviceInfo, NativeMethods.SPDRP_LOCATION_INFORMATION);
                    if (path.IndexOf(filter ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
                        adapters.Add(CreateAdapter(path, name, location));
                }
                Marshal.FreeHGlobal(detail);
            }

            NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            return adapters;
        }

        public IDeviceAdapter CreateAdapter(string path, string name, string location)
        {
            return new DesktopDeviceAdapter(path, name, location);
        }

        private static string GetProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfo, uint property)
        {
            NativeMethods.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfo, property, out uint type, null, 0, out uint size);
            if (size == 0)
                return null;
            byte[] buffer = new byte[size];
            if (!NativeMethods.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfo, property, out type, buffer, size, out size))
                return null;
            return Encoding.Unicode.GetString(buffer).TrimEnd('\0');
        }
    }
}
