/*
 * Holds a router's NVM version as a major and minor pair plus reserved fields, and reads and
 * writes them on the driver API streams at struct version 1.
 */
namespace tbt_drivers_api_7_6
{
    internal class GetRouterNvmVersionOutput : tbt_drivers_api.IDriverApiData
    {
        public uint m_major;
        public uint m_minor;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public GetRouterNvmVersionOutput() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // Writing starts with whatever the base class writes, then major, minor and the
            // reserved fields.
            return base._Serialize(outputStream) &
                outputStream.Write(m_major) &
                outputStream.Write(m_minor) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Reading starts directly at major with no base call, then reads minor and the
            // reserved fields in the same order _Serialize writes them after the base part.
            return inputStream.Read(ref m_major) &
                inputStream.Read(ref m_minor) &
                inputStream.Read(ref m_reserved1) &
                inputStream.Read(ref m_reserved2) &
                inputStream.Read(ref m_reserved3) &
                inputStream.Read(ref m_reserved4) &
                inputStream.Read(ref m_reservedStr1) &
                inputStream.Read(ref m_reservedStr2);
        }
    }
}
