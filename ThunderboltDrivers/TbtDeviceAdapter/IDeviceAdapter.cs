using System;

namespace TbtDeviceAdapter
{
    /// <summary>
    /// One device interface. Open and Close are counted: the device handle opens on the first Open
    /// and closes on the matching last Close.
    /// </summary>
    public interface IDeviceAdapter : IDisposable
    {
        enum ResultCodes
        {
            ResultCodesOk = 0,
            ResultCodesOpenFailed
        }

        ResultCodes Open();
        void Close();

        /// <summary>
        /// Sends one IOCTL on the open handle; on false, GetLastError tells why.
        /// </summary>
        bool IoControl(IoctlCode ioctlCode, IntPtr inputBuffer, uint inputBufferSize,
                       IntPtr outputBuffer, uint outputBufferSize, bool overlapped);
        int GetLastError();

        /// <summary>
        /// How many Opens are not yet matched by a Close.
        /// </summary>
        int GetRefCount();

        string GetDeviceName();
        string GetDeviceLocation();
        string GetFullName();

        /// <summary>
        /// Raised when the device goes away.
        /// </summary>
        event EventHandler DeviceRemoved;
    }
}
