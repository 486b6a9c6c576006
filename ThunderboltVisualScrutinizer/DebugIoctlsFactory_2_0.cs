/*
 * Builds drivers_debug_api_2_0 request objects, giving each the adapter, a driver position, a
 * token and a converted version. Init must run before the Create methods: it sends an enable
 * request and stores the token that the later objects carry. Uninit sends a disable request with
 * that same token. Init is not part of IDebugIoctlsFactory, so it can only be called through this
 * concrete type.
 */
namespace ThunderboltVisualScrutinizer
{

    using drivers_debug_api_2_0;

    public class DebugIoctlsFactory_2_0: IDebugIoctlsFactory
    {
        private TbtDeviceAdapter.IDeviceAdapter m_adapter;
        private ulong m_token;
        private SCRUTINIZER_VERSION m_version;

        public DebugIoctlsFactory_2_0(TbtDeviceAdapter.IDeviceAdapter adapter, drivers_debug_api.SCRUTINIZER_VERSION version)
        {
            m_adapter = adapter;
            m_version = new SCRUTINIZER_VERSION(version);
        }

        public bool Init()
        {
            // Cleared first, so a failed enable leaves m_token at 0, and the Create methods and
            // Uninit would then pass 0 on.
            m_token = 0;
            var enable_scrutinizer_ioctl = new EnableScrutinizerIoctl_2_0(m_adapter, m_version);
            const ulong RANDOM_TOKEN = 100;
            ulong token = 0;
            if (!enable_scrutinizer_ioctl.Enable(RANDOM_TOKEN, ref token))
                return false;

            // The returned value is divided by the constant 100 using integer division, so 4200
            // gives 42 and 4250 also gives 42.
            m_token = token / RANDOM_TOKEN;
            return true;
        }

        public void Uninit()
        {
            var enable_scrutinizer_ioctl = new EnableScrutinizerIoctl_2_0(m_adapter, m_version);
            enable_scrutinizer_ioctl.Disable(m_token);
        }

        public IGetObjectsInfoDescriptionsIoctl CreateGetObjectsInfoDescriptionIoctl(uint driverPosition)
        {
            return new GetObjectsInfoDescriptionsIoctl_2_0(m_adapter, driverPosition, m_token, m_version);
        }

        public IGetObjectInfoIoctl CreateGetObjectInfoIoctl(uint driverPosition)
        {
            return new GetObjectInfoIoctl_2_0(m_adapter, driverPosition, m_token, m_version);
        }

        public IResetObjectInfoIoctl CreateResetObjectInfoIoctl(uint driverPosition)
        {
            return new ResetObjectInfoIoctl_2_0(m_adapter, driverPosition, m_token, m_version);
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
