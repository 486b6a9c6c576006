using System;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltDesktopDeviceAdapter
{
    /// <summary>
    /// A device opened by path through kernel32. Removal is watched through a handle of its own,
    /// opened when the first DeviceRemoved handler is added.
    /// </summary>
    public class DesktopDeviceAdapter : IDeviceAdapter
    {
        private readonly string m_path;
        private readonly string m_name;
        private readonly string m_location;
        private IntPtr m_handle = NativeMethods.INVALID_HANDLE_VALUE;
        private int m_refCount;
        private int m_lastError;

        private IntPtr m_notificationHandle = NativeMethods.INVALID_HANDLE_VALUE;
        private IntPtr m_notificationContext = IntPtr.Zero;
        private NativeMethods.CM_NOTIFY_CALLBACK m_notificationCallback;
        private EventHandler m_deviceRemoved;

        public DesktopDeviceAdapter(string path, string name, string location)
        {
            m_path = path;
            m_name = name;
            m_location = location;
        }

        public IDeviceAdapter.ResultCodes Open()
        {
            if (m_refCount == 0)
            {
                m_handle = OpenHandle(NativeMethods.GENERIC_READ | NativeMethods.GENERIC_WRITE);
                if (m_handle == NativeMethods.INVALID_HANDLE_VALUE)
                {
                    m_lastError = NativeMethods.GetLastWin32Error();
                    return IDeviceAdapter.ResultCodes.ResultCodesOpenFailed;
                }
            }
            m_refCount++;
            return IDeviceAdapter.ResultCodes.ResultCodesOk;
        }

        public void Close()
        {
            if (m_refCount == 0)
                return;
            if (--m_refCount == 0)
            {
                NativeMethods.CloseHandle(m_handle);
                m_handle = NativeMethods.INVALID_HANDLE_VALUE;
            }
        }

        /// <summary>
        /// A request made while the adapter is closed goes through a handle opened for that one
        /// call.
        /// </summary>
        public bool IoControl(IoctlCode ioctlCode, IntPtr inputBuffer, uint inputBufferSize, IntPtr outputBuffer, uint outputBufferSize, bool overlapped)
        {
            bool openedHere = m_refCount == 0;
            if (openedHere && Open() != IDeviceAdapter.ResultCodes.ResultCodesOk)
                return false;
            bool success = NativeMethods.DeviceIoControl(m_handle, ioctlCode.Code, inputBuffer, inputBufferSize, outputBuffer, outputBufferSize, out uint bytesReturned, IntPtr.Zero);
            if (!success)
                m_lastError = NativeMethods.GetLastWin32Error();
            if (openedHere)
                Close();
            return success;
        }

        public int GetLastError() => m_lastError;
        public int GetRefCount() => m_refCount;
        public string GetDeviceName() => m_name;
        public string GetDeviceLocation() => m_location;
        public string GetFullName() => m_name + " (" + m_location + ")";

        public event EventHandler DeviceRemoved
        {
            add
            {
                if (m_deviceRemoved == null)
                    RegisterRemovalNotification();
                m_deviceRemoved += value;
            }
            remove { m_deviceRemoved -= value; }
        }

        public void Dispose()
        {
            if (m_notificationContext != IntPtr.Zero)
            {
                NativeMethods.CM_Unregister_Notification(m_notificationContext);
                m_notificationContext = IntPtr.Zero;
            }
            CloseNotificationHandle();
            if (m_handle != NativeMethods.INVALID_HANDLE_VALUE)
                NativeMethods.CloseHandle(m_handle);
            m_handle = NativeMethods.INVALID_HANDLE_VALUE;
            m_refCount = 0;
        }

        private IntPtr OpenHandle(uint access)
        {
            return NativeMethods.CreateFile(m_path, access, NativeMethods.FILE_SHARE_READ | NativeMethods.FILE_SHARE_WRITE,
                                            IntPtr.Zero, NativeMethods.OPEN_EXISTING, 0, IntPtr.Zero);
        }

        private void RegisterRemovalNotification()
        {
            m_notificationHandle = OpenHandle(0);
            if (m_notificationHandle == NativeMethods.INVALID_HANDLE_VALUE)
                return;

            var filter = new CM_NOTIFY_FILTER_DeviceHandle();
            filter.cbSize = Marshal.SizeOf(filter);
            filter.FilterType = (uint)CM_NOTIFY_FILTER_TYPE.CM_NOTIFY_FILTER_TYPE_DEVICEHANDLE;
            filter.hTarget = m_notificationHandle;
            m_notificationCallback = OnNotification;
            NativeMethods.CM_Register_Notification(ref filter, IntPtr.Zero, m_notificationCallback, out m_notificationContext);
        }

        private uint OnNotification(IntPtr notify, IntPtr context, int action, IntPtr eventData, uint eventDataSize)
        {
            // The handle watched must be closed when asked, or it would hold the device back.
            if (action == NativeMethods.CM_NOTIFY_ACTION_DEVICEQUERYREMOVE)
                CloseNotificationHandle();
            else if (action == NativeMethods.CM_NOTIFY_ACTION_DEVICEREMOVECOMPLETE)
                m_deviceRemoved?.Invoke(this, EventArgs.Empty);
            return 0;
        }

        private void CloseNotificationHandle()
        {
            if (m_notificationHandle != NativeMethods.INVALID_HANDLE_VALUE)
                NativeMethods.CloseHandle(m_notificationHandle);
            m_notificationHandle = NativeMethods.INVALID_HANDLE_VALUE;
        }
    }
}
