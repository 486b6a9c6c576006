/*
 * Adds two creator methods to the version 1.0 debug IOCTL factory, each wrapping the factory's
 * adapter in a new IOCTL object, and defines the last-events IOCTL as an output-stream IOCTL bound
 * to the driver-last-events code.
 */
namespace ThunderboltVisualScrutinizer
{
    using drivers_debug_api_1_0;
    using TbtDeviceAdapter;

    partial class DebugIoctlsFactory_1_0 : IDebugIoctlsFactory
    {
        public IGetLastEvents CreateGetEventsIoctl()
        {
            return new GetLastEventIoctl_1_0(this.m_adapter);
        }

        public IGetNumDriversOnStack CreateGetNumDriversOnStackIoctl()
        {
            return new GetNumDriversOnStackIoctl(this.m_adapter);
        }
    }

    class GetLastEventIoctl_1_0 : GetOutputStreamBaseIoctl, IGetLastEvents
    {
        public GetLastEventIoctl_1_0(IDeviceAdapter adapter)
            : base(adapter, DebugIoctlDefs.IOCTL_DBG_GET_DRIVER_LAST_EVENTS)
        {
        }
    }
}
