/*
 * Opens a scrutinizer session with the driver and hands out request objects bound to it. Init
 * enables the scrutinizer through EnableScrutinizerIoctl_3_0 and keeps the session token in
 * m_token. Each Create method builds a request object with the adapter, that token and a version
 * struct built from m_version. The per-object description, info and reset requests use 3_0
 * classes, and the tree and extended requests use 4_0 classes. Uninit disables the session with
 * the same token, so the calls go Init, then the Create methods, then Uninit.
 */
using System;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class DebugIoctlsFactory_4_0 : IDebugIoctlsFactory
    {
        IDeviceAdapter m_adapter;
        /// <summary>
        /// Every request object gets this token when it is created. It is 0 until Init succeeds, so
        /// request objects created before that carry 0.
        /// </summary>
        UInt64 m_token;
        drivers_debug_api.SCRUTINIZER_VERSION m_version;

        public DebugIoctlsFactory_4_0(IDeviceAdapter adapter, drivers_debug_api.SCRUTINIZER_VERSION version)
        {
            m_adapter = adapter;
            m_version = version;
        }

        public bool Init()
        {
            m_token = 0;
            EnableScrutinizerIoctl_3_0 enableIoctl = new EnableScrutinizerIoctl_3_0(m_adapter, new drivers_debug_api_3_x.SCRUTINIZER_VERSION(m_version));
            UInt64 applicationToken = 100;
            if (enableIoctl.Enable(applicationToken, ref m_token))
            {
                // The value the driver returns is divided by the application token that was sent;
                // for example, a returned 4200 becomes 42.
                m_token = m_token / applicationToken;
                return true;
            }
            return false;
        }

        public void Uninit()
        {
            EnableScrutinizerIoctl_3_0 enableIoctl = new EnableScrutinizerIoctl_3_0(m_adapter, new drivers_debug_api_3_x.SCRUTINIZER_VERSION(m_version));
            enableIoctl.Disable(m_token);
        }

        public IGetObjectsInfoDescriptionsIoctl CreateGetObjectsInfoDescriptionIoctl(UInt32 driverPosition)
        {
            return new GetObjectsInfoDescriptionsIoctl_3_0(m_adapter, m_token, new drivers_debug_api_3_x.SCRUTINIZER_VERSION(m_version));
        }

        public IGetObjectInfoIoctl CreateGetObjectInfoIoctl(UInt32 driverPosition)
        {
            return new GetObjectInfoIoctl_3_0(m_adapter, m_token, new drivers_debug_api_3_x.SCRUTINIZER_VERSION(m_version));
        }

        public IResetObjectInfoIoctl CreateResetObjectInfoIoctl(UInt32 driverPosition)
        {
            return new ResetObjectInfoIoctl_3_0(m_adapter, m_token, new drivers_debug_api_3_x.SCRUTINIZER_VERSION(m_version));
        }

        public IGetObjectsTreeDescriptionsIoctl CreateGetObjectsTreeDescriptionsIoctl()
        {
            return new GetObjectsTreeDescriptionsIoctl_4_0(m_adapter, m_token, new drivers_debug_api_4_x.SCRUTINIZER_VERSION(m_version));
        }

        public IGetObjectInfoIoctlEx CreateGetObjectInfoExIoctl()
        {
            return new GetObjectInfoExIoctl_4_0(m_adapter, m_token, new drivers_debug_api_4_x.SCRUTINIZER_VERSION(m_version));
        }

        public IResetObjectInfoExIoctl CreateResetObjectInfoExIoctl()
        {
            return new ResetObjectInfoExIoctl_4_0(m_adapter, m_token, new drivers_debug_api_4_x.SCRUTINIZER_VERSION(m_version));
        }
    }
}
