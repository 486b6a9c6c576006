/*
 * Builds the list of debug objects that one driver in a device's stack exposes. The constructor
 * queries the driver name over the adapter and captures the device location. Together with the
 * driver position and the ioctl factory, these seed a single-object factory. Create then fetches
 * the description text, splits it into lines and keeps each line that factory turns into an
 * object.
 */
using System.Collections.Generic;
using System.Text;
using drivers_debug_api;
using drivers_debug_api_3_x;
using tbt_drivers_api;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectInfoReflectionsFactory
    {
        private uint                  m_driverPosition      = 0;
        private TbtDeviceAdapter.IDeviceAdapter m_adapter     = null;
        private string                m_driverName;
        private string                m_deviceLocation;
        private IDebugIoctlsFactory   m_debugIoctlsFactory;
        private ObjectInfoReflectionFactory m_reflectionFactory;

        public ObjectInfoReflectionsFactory(
            TbtDeviceAdapter.IDeviceAdapter adapter, 
            uint driverPosition,
            IDebugIoctlsFactory debugIoctlsFactory
            )
        {
            m_driverPosition     = driverPosition;
            m_adapter            = adapter;

            // The name is read over the adapter during construction, so building this factory
            // performs device I/O.
            GetDriverNameIoctl getDriverNameIoctl = new GetDriverNameIoctl(m_adapter, m_driverPosition);
            m_driverName         = getDriverNameIoctl.Get();
            m_deviceLocation     = m_adapter.GetDeviceLocation();
            m_debugIoctlsFactory = debugIoctlsFactory;
            m_reflectionFactory  = new ObjectInfoReflectionFactory(driverPosition, m_driverName, m_deviceLocation, debugIoctlsFactory);
        }

        public string GetName()
        {
            return m_driverName;
        }

        public List<ObjectInfoReflection> Create()
        {
            List<ObjectInfoReflection> items = new List<ObjectInfoReflection>();
            
            byte[] buffer = m_debugIoctlsFactory.CreateGetObjectsInfoDescriptionIoctl(m_driverPosition).Get();

            // A null description buffer yields an empty list rather than an error.
            if(buffer == null)
            {
                return items;
            }

            string bufferString = Encoding.Unicode.GetString(buffer, 0, buffer.Length);

            // Listing \r\n before \r and \n makes a CRLF pair split once instead of leaving an
            // empty entry between them. Empty lines that remain go through the single factory like
            // any other line.
            string[] strings = bufferString.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);   // Split by newline
            foreach(string s in strings)
            {
                ObjectInfoReflection item = m_reflectionFactory.Create(s);
                // Lines the single factory rejects come back as null and are left out.
                if(item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }
    }
}
