using System;

namespace TbtDeviceAdapter
{
    /// <summary>
    /// A driver's control device: I/O goes to the control device at symbolicLink, while the name,
    /// location and removal event stay those of the driver's own adapter.
    /// </summary>
    public class ControlDeviceAdapter : IDeviceAdapter
    {
        private readonly IDeviceAdapter m_driverAdapter;
        private readonly IDeviceAdapter m_controlAdapter;

        public ControlDeviceAdapter(IDeviceAdapter driverAdapter, IDeviceAdaptersFactory factory, string symbolicLink)
        {
            m_driverAdapter = driverAdapter;
            m_controlAdapter = factory.CreateAdapter(symbolicLink, driverAdapter.GetDeviceName(), driverAdapter.GetDeviceLocation());
        }

        public IDeviceAdapter.ResultCodes Open() => m_controlAdapter.Open();
        public void Close() => m_controlAdapter.Close();

        public bool IoControl(IoctlCode ioctlCode, IntPtr inputBuffer, uint inputBufferSize, IntPtr outputBuffer, uint outputBufferSize, bool overlapped)
            => m_controlAdapter.IoControl(ioctlCode, inputBuffer, inputBufferSize, outputBuffer, outputBufferSize, overlapped);

        public int GetLastError() => m_controlAdapter.GetLastError();
        public int GetRefCount() => m_controlAdapter.GetRefCount();
        public string GetDeviceName() => m_driverAdapter.GetDeviceName();
        public string GetDeviceLocation() => m_driverAdapter.GetDeviceLocation();
        public string GetFullName() => m_driverAdapter.GetFullName();

        public event EventHandler DeviceRemoved
        {
            add { m_driverAdapter.DeviceRemoved += value; }
            remove { m_driverAdapter.DeviceRemoved -= value; }
        }

        public void Dispose()
        {
            m_controlAdapter.Dispose();
        }
    }
}
