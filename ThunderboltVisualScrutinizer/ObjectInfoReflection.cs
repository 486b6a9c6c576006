/*
 * Represents one debug object of a driver, addressed by the route from its parsed description. It
 * reads or resets the object's state through ioctl objects obtained from the supplied factory.
 * Each read and reset has a basic form tied to the driver position and an extended form that can
 * include sub-objects. When the factory returns null for an extended form, the matching extended
 * method falls back to the basic one. Read results are decoded as UTF-16 text and can be appended
 * to an open writer or saved to a new timestamped file.
 */
using System;
using System.Linq;
using System.Text;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectInfoReflection
    {
        private IGetObjectInfoIoctl m_getObjectInfoIoctl;
        private IResetObjectInfoIoctl m_resetObjectInfoIoctl;
        /// <summary>
        /// May be null. SupportsSubInfosSelections and RetrieveInfo(bool) test it.
        /// </summary>
        private IGetObjectInfoIoctlEx m_getObjectInfoIoctlEx;
        /// <summary>
        /// May be null, in which case Reset(bool) uses the basic reset and ignores resetSubInfos.
        /// </summary>
        private IResetObjectInfoExIoctl m_resetObjectInfoExIoctl;

        public uint m_driverPosition
        {
            get;
        }

        public string m_driverName
        {
            get;
        }
        public string m_deviceLocation
        {
            get;
        }

        public ObjectInfoDescription m_description
        {
            get;
        }


        public ObjectInfoReflection(UInt32 driverPosition, string driverName, string deviceLocation, ObjectInfoDescription description, IDebugIoctlsFactory debugIoctlsFactory)
        {
            m_driverPosition = driverPosition;
            m_driverName = driverName;
            m_description = description;
            m_deviceLocation = deviceLocation;
            m_getObjectInfoIoctl = debugIoctlsFactory.CreateGetObjectInfoIoctl(driverPosition);
            m_resetObjectInfoIoctl = debugIoctlsFactory.CreateResetObjectInfoIoctl(driverPosition);
            m_getObjectInfoIoctlEx = debugIoctlsFactory.CreateGetObjectInfoExIoctl();
            m_resetObjectInfoExIoctl = debugIoctlsFactory.CreateResetObjectInfoExIoctl();
        }

        public override string ToString()
        {
            return m_description.m_name;
        }

        public bool SupportsSubInfosSelections()
        {
            if (m_getObjectInfoIoctlEx != null)
                return true;
            return false;
        }

        public string RetrieveInfo()
        {
            byte[] buffer = m_getObjectInfoIoctl.Get(m_description.m_route);
            return System.Text.Encoding.Unicode.GetString(buffer);
        }

        public string RetrieveInfo(bool retrieveSubInfos)
        {
            // Without extended support, the retrieveSubInfos flag has no effect.
            if(m_getObjectInfoIoctlEx == null)
                return RetrieveInfo();

            byte[] buffer = m_getObjectInfoIoctlEx.Get(m_description.m_route, retrieveSubInfos);
            return System.Text.Encoding.Unicode.GetString(buffer);
        }

        public void Reset()
        {
            m_resetObjectInfoIoctl.Set(m_description.m_route);
        }

        public void Reset(bool resetSubInfos)
        {
            if (m_resetObjectInfoExIoctl == null)
            {
                Reset();
                return;
            }
            m_resetObjectInfoExIoctl.Set(m_description.m_route, resetSubInfos);
        }

        /// <summary>
        /// Writes the object name immediately followed by its content, with no separator. Any
        /// exception from the read or the write is swallowed, so the name may be written without
        /// its content.
        /// </summary>
        public void AppendToFile(System.IO.StreamWriter file)
        {
            try
            {
                file.Write(m_description.m_name);
                file.Write(RetrieveInfo());
            }
            catch
            {
            }
        }

        public void WriteToFile(string path)
        {
            // Example: driver D, location L and object O give D L O, then the current date and
            // time, then .txt, before invalid characters are removed.
            string filename = m_driverName + " " + m_deviceLocation + " " +
                m_description.m_name + " " +
                Utils.CurrentDateAndTime() + ".txt";
            // Characters invalid in a file name are dropped rather than replaced. The path is
            // joined with a backslash afterward, so its separators survive.
            var invalids = System.IO.Path.GetInvalidFileNameChars();
            var newName = new String(filename
                                        .Where(ch => !invalids.Contains(ch))
                                        .ToArray()
                                        );
            filename = path + "\\" + newName;
            System.IO.StreamWriter file = new System.IO.StreamWriter(filename);
            AppendToFile(file);
            file.Close();
        }
    }
}
