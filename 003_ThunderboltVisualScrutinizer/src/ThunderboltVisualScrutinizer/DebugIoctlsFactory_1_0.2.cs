namespace ThunderboltVisualScrutinizer
{
    using drivers_debug_api;
    using drivers_debug_api_1_0;
    using TbtDeviceAdapter;

    /// <summary>
    /// Version 1.0 ioctls need no setup, so Uninit does nothing.
    /// </summary>
    class DebugIoctlsFactory_1_0 : IDebugIoctlsFactory
    {
        public DebugIoctlsFactory_1_0(IDeviceAdapter deviceAdapter)
        {
            this.m_adapter = deviceAdapter;
        }

        public void Uninit() {}

        public IGetLastEvents CreateGetEventsIoctl()
        {
            return new GetLastEventIoctl_1_0(this.m_adapter);
        }

        public IGetNumDriversOnStack CreateGetNumDriversOnStackIoctl()
        {
            return new GetNumDriversOnStackIoctl(this.m_adapter);
        }

        public IGetObjectInfoIoctl CreateGetObjectInfoIoctl(uint driverPosition)
        {
            return new GetObjectInfoIoctl_1_0(this.m_adapter, driverPosition);
        }

        private IDeviceAdapter m_adapter;
    }

    /// <summary>
    /// Last events come back as an output stream, handled by the base class.
    /// </summary>
    class GetLastEventIoctl_1_0 : GetOutputStreamBaseIoctl, IGetLastEvents
    {
        public GetLastEventIoctl_1_0(IDeviceAdapter adapter)
            : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_DRIVER_LAST_EVENTS)
        {
        }
    }
}
