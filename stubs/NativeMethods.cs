// Stand-in, not Windows: the same calls as the project's NativeMethods (SetupAPI, CfgMgr32,
// kernel32), compiled in its place off Windows. They act on the simulated devices that
// SimulatedDevices holds instead of real drivers.
using System;
using System.Runtime.InteropServices;
using System.Text;
using ThunderboltStubs;

namespace ThunderboltDesktopDeviceAdapter
{
    internal static partial class NativeMethods
    {
        [ThreadStatic] private static int s_lastError;

        public static int GetLastWin32Error() => s_lastError;

        private static bool Fail(int error)
        {
            s_lastError = error;
            return false;
        }

        /// <summary>
        /// The enumerator, parent window and flags are ignored here, whereas Windows uses flags
        /// such as DIGCF_PRESENT and DIGCF_DEVICEINTERFACE to choose which devices go into the set.
        /// </summary>
        public static IntPtr SetupDiGetClassDevs(ref Guid classGuid, IntPtr enumerator, IntPtr hwndParent, uint flags)
        {
            return SimulatedDevices.CreateDeviceInfoSet(classGuid);
        }

        public static bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid,
                                                       uint memberIndex, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
        {
            var devices = SimulatedDevices.GetDeviceInfoSet(deviceInfoSet);
            if (devices == null || memberIndex >= devices.Count)
                return Fail(SimulatedDevices.ERROR_NO_MORE_ITEMS);
            deviceInterfaceData.interfaceClassGuid = interfaceClassGuid;
            // The member index is kept in flags so that later calls can find the device. Windows
            // puts SPINT_ state bits there and checks cbSize, which this stub does not.
            deviceInterfaceData.flags = (int)memberIndex;
            return true;
        }

        public static bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
                                                           IntPtr deviceInterfaceDetailData, int deviceInterfaceDetailDataSize,
                                                           out int requiredSize, ref SP_DEVINFO_DATA deviceInfoData)
        {
            var device = SimulatedDevices.GetDeviceInfoSet(deviceInfoSet)[deviceInterfaceData.flags];
            byte[] path = Encoding.Unicode.GetBytes(device.Path + "\0");
            requiredSize = 4 + path.Length;
            deviceInfoData.DevInst = deviceInterfaceData.flags;
            if (deviceInterfaceDetailDataSize < requiredSize)
                return Fail(SimulatedDevices.ERROR_INSUFFICIENT_BUFFER);
            // Only the path is copied, at offset 4, and cbSize is neither checked nor written,
            // while Windows fails the call when the caller's cbSize is wrong.
            Marshal.Copy(path, 0, deviceInterfaceDetailData + 4, path.Length);
            return true;
        }

        public static bool SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, uint property,
                                                            out uint propertyRegDataType, byte[] propertyBuffer, uint propertyBufferSize,
                                                            out uint requiredSize)
        {
            var device = SimulatedDevices.GetDeviceInfoSet(deviceInfoSet)[deviceInfoData.DevInst];
            string value = property == SPDRP_FRIENDLYNAME ? device.Name : property == SPDRP_LOCATION_INFORMATION ? device.Location : null;
            propertyRegDataType = 1; // REG_SZ
            requiredSize = 0;
            if (value == null)
                return Fail(SimulatedDevices.ERROR_INVALID_DATA);
            byte[] data = Encoding.Unicode.GetBytes(value + "\0");
            requiredSize = (uint)data.Length;
            if (propertyBuffer == null || propertyBufferSize < data.Length)
                return Fail(SimulatedDevices.ERROR_INSUFFICIENT_BUFFER);
            Array.Copy(data, propertyBuffer, data.Length);
            return true;
        }

        public static bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet)
        {
            return SimulatedDevices.DestroyDeviceInfoSet(deviceInfoSet);
        }

        public static IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
                                        uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile)
        {
            IntPtr handle = SimulatedDevices.OpenHandle(fileName);
            if (handle == INVALID_HANDLE_VALUE)
                s_lastError = SimulatedDevices.ERROR_FILE_NOT_FOUND;
            return handle;
        }

        public static bool DeviceIoControl(IntPtr device, uint ioControlCode, IntPtr inBuffer, uint inBufferSize,
                                           IntPtr outBuffer, uint outBufferSize, out uint bytesReturned, IntPtr overlapped)
        {
            bytesReturned = 0;
            var target = SimulatedDevices.GetDevice(device);
            if (target == null)
                return Fail(SimulatedDevices.ERROR_INVALID_HANDLE);
            byte[] input = new byte[inBufferSize];
            if (inBufferSize > 0)
                Marshal.Copy(inBuffer, input, 0, (int)inBufferSize);
            byte[] output = new byte[outBufferSize];
            int error = target.IoControl(ioControlCode, input, output, out int written);
            if (error != 0)
                return Fail(error);
            if (written > 0)
                Marshal.Copy(output, 0, outBuffer, written);
            bytesReturned = (uint)written;
            return true;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            return SimulatedDevices.CloseHandle(handle);
        }

        public static uint CM_Register_Notification(ref CM_NOTIFY_FILTER_DeviceHandle filter, IntPtr context,
                                                    CM_NOTIFY_CALLBACK callback, out IntPtr notifyContext)
        {
            notifyContext = SimulatedDevices.RegisterRemovalNotification(filter.hTarget,
                action => callback(IntPtr.Zero, context, action, IntPtr.Zero, 0));
            return notifyContext == IntPtr.Zero ? 1u : 0u; // CR_SUCCESS or CR_FAILURE
        }

        public static uint CM_Unregister_Notification(IntPtr notifyContext)
        {
            SimulatedDevices.UnregisterRemovalNotification(notifyContext);
            return 0;
        }
    }
}
