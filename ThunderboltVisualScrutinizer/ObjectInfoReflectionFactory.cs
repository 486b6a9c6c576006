/*
 * Builds ObjectInfoReflection objects for one driver and device by parsing each raw description it
 * is given. The driver position, name, device location and ioctl factory set in the constructor
 * are passed unchanged into every reflection it creates.
 */
using System;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectInfoReflectionFactory
    {
        UInt32 m_driverPosition;
        string m_driverName;
        string m_deviceLocation;
        IDebugIoctlsFactory m_debugIoctlsFactory;

        public ObjectInfoReflectionFactory(UInt32 driverPosition, string driverName, string deviceLocation, IDebugIoctlsFactory debugIoctlsFactory)
        {
            m_driverPosition = driverPosition;
            m_driverName = driverName;
            m_deviceLocation = deviceLocation;
            m_debugIoctlsFactory = debugIoctlsFactory;
        }

        /// <summary>
        /// Returns null if the description is not valid or if parsing or construction throws.
        /// ObjectInfoPanelWrapper.SetReflection hides its panel when given null.
        /// </summary>
        public ObjectInfoReflection Create(string rawDescription)
        {
            try
            {
                ObjectInfoDescription infoDescription = new ObjectInfoDescription(rawDescription);
                if (infoDescription.m_isValid)
                {
                    return new ObjectInfoReflection(m_driverPosition, m_driverName, m_deviceLocation, infoDescription, m_debugIoctlsFactory);
                }
                else
                {
                    return null;
                }

            }
            catch
            {
                return null;
            }
        }
    }
}
