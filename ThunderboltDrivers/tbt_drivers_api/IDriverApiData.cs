namespace tbt_drivers_api
{
    /// <summary>
    /// Base of every driver API record. Serialize and Deserialize run the record's own _Serialize
    /// and _Deserialize; the base versions of those write and read the record's version header.
    /// </summary>
    abstract class IDriverApiData
    {
        public enum _eStructVersion : uint
        {
            eVersion1 = 1,
            eVersion2,
            eVersion3,
            eVersion4,
            eVersion5
        }

        protected uint m_structVersion;

        public IDriverApiData(uint structVersion)
        {
            m_structVersion = structVersion;
        }

        public bool Serialize(DriverApiOutputStream outputStream)
        {
            return _Serialize(outputStream);
        }

        public bool Deserialize(DriverApiInputStream inputStream)
        {
            return _Deserialize(inputStream);
        }

        public virtual bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.Write(m_structVersion);
        }

        public virtual bool _Deserialize(DriverApiInputStream inputStream)
        {
            uint structVersion = 0;
            return inputStream.Read(ref structVersion);
        }
    }
}
