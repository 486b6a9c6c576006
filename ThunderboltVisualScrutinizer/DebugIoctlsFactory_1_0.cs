/*
 * Builds drivers_debug_api_1_0 request objects for IDebugIoctlsFactory from one device adapter,
 * passing the caller's driver position to each. It needs no setup call, and Uninit does nothing.
 * The tree-description and extended creators always return null, so callers must check for null
 * before use.
 */
namespace ThunderboltVisualScrutinizer
{

    using drivers_debug_api_1_0;

    public partial class DebugIoctlsFactory_1_0: IDebugIoctlsFactory
    {
        /// <summary>
        /// Set once by the constructor and shared by every request object this factory creates.
        /// </summary>
        private TbtDeviceAdapter.IDeviceAdapter m_adapter;

        public void Uninit() { }

        public DebugIoctlsFactory_1_0(TbtDeviceAdapter.IDeviceAdapter adapter)
        {
            m_adapter = adapter;
        }

        public IGetObjectsInfoDescriptionsIoctl CreateGetObjectsInfoDescriptionIoctl(uint driverPosition)
        {
            return new GetObjectsInfoDescriptionsIoctl_1_0(m_adapter, driverPosition);
        }

        public IGetObjectInfoIoctl CreateGetObjectInfoIoctl(uint driverPosition)
        {
            return new GetObjectInfoIoctl_1_0(m_adapter, driverPosition);
        }

        public IResetObjectInfoIoctl CreateResetObjectInfoIoctl(uint driverPosition)
        {
            return new ResetObjectInfoIoctl_1_0(m_adapter, driverPosition);
        }

        public IGetObjectsTreeDescriptionsIoctl CreateGetObjectsTreeDescriptionsIoctl()
        {
            return null;
        }

        public IGetObjectInfoIoctlEx CreateGetObjectInfoExIoctl()
        {
            return null;
        }

        public IResetObjectInfoExIoctl CreateResetObjectInfoExIoctl()
        {
            return null;
        }
    }
}
