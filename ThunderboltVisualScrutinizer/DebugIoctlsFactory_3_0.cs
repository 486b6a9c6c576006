/*
 * Builds drivers_debug_api_3_x request objects from an adapter, a token and a converted version.
 * It follows the same Init, token and Uninit sequence as DebugIoctlsFactory_2_0 but uses the _3_0
 * enable request. Init is not on IDebugIoctlsFactory and must be called on the concrete type
 * before any Create method, or the objects get a token of 0.
 */
namespace ThunderboltVisualScrutinizer
{

    using drivers_debug_api_3_x;
    public class DebugIoctlsFactory_3_0: IDebugIoctlsFactory
    {
        private TbtDeviceAdapter.IDeviceAdapter m_adapter;
        private ulong m_token;
        private SCRUTINIZER_VERSION m_version;

        public DebugIoctlsFactory_3_0(TbtDeviceAdapter.IDeviceAdapter adapter, drivers_debug_api.SCRUTINIZER_VERSION version)
        {
            m_adapter = adapter;
            m_version = new SCRUTINIZER_VERSION(version);
        }

        public bool Init()
        {
            m_token = 0;
            var enable_scrutinizer_ioctl = new EnableScrutinizerIoctl_3_0(m_adapter, m_version);
            const ulong RANDOM_TOKEN = 100;
            ulong token = 0;
            if (!enable_scrutinizer_ioctl.Enable(RANDOM_TOKEN, ref token))
                return false;

            // Integer division by 100: a returned token of 700 stores 7, and a returned token of
            // 799 also stores 7.
            m_token = token / RANDOM_TOKEN;
            return true;
        }

        /// <summary>
        /// Sends the stored token even if Init failed or never ran, in which case it sends 0.
        /// m_token is not cleared afterwards.
        /// </summary>
        public void Uninit()
        {
            var enable_scrutinizer_ioctl = new EnableScrutinizerIoctl_3_0(m_adapter, m_version);
            enable_scrutinizer_ioctl.Disable(m_token);
        }

        /// <summary>
        /// driverPosition is accepted to satisfy the interface but is not passed on; the _3_0
        /// request objects take only the adapter, token and version.
        /// </summary>
        public IGetObjectsInfoDescriptionsIoctl CreateGetObjectsInfoDescriptionIoctl(uint driverPosition)
        {
            return new GetObjectsInfoDescriptionsIoctl_3_0(m_adapter, m_token, m_version);
        }

        public IGetObjectInfoIoctl CreateGetObjectInfoIoctl(uint driverPosition)
        {
            return new GetObjectInfoIoctl_3_0(m_adapter, m_token, m_version);
        }

        public IResetObjectInfoIoctl CreateResetObjectInfoIoctl(uint driverPosition)
        {
            return new ResetObjectInfoIoctl_3_0(m_adapter, m_token, m_version);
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
