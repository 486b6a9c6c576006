/*
 * Reads one host router entry of the topology. The TopologyNodeInfo fields come first, then the
 * router's own fields in a fixed order that must match the driver's layout exactly.
 */
namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Host Router Information Data
    //
    // Used as part of the topology information object
    //
    internal class HostRouterInfo : TopologyNodeInfo
    {
        //
        // Host router info
        //
        public string m_deviceId;         // device ID
        public bool m_hostSupportsExternalGPU; // RTD3_Capability
        public bool m_RTD3Capable;        // Based on GPU presence (RXTX adapter on rail)
        public bool m_nativeEnabled;

        /// <summary>
        /// These three fields go through the byte overload, so m_preBootSupported is read as a
        /// byte, not as a bool.
        /// </summary>
        public byte m_preBootSupported;   // 1 - boolean
        public byte m_ProtocolVersion;    // 1 byte
        public byte m_NumBootAcl;         // 1 byte
        public uint m_securityLevel;      // 0:Legacy, 1:User, 2:Secure, 3:DPonly
        public byte m_NvmMajorVersion;
        public byte m_NvmMinorVersion;
        public bool m_AllowOnly1stDepthUsbDevice;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        //
        // Constructor
        //
        public HostRouterInfo() : base((uint)_eStructVersion.eVersion5)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The base read of the route string and node type must come before the router fields.
            var ret = base._Deserialize(inputStream);
            ret &= inputStream.Read(ref m_deviceId);
            ret &= inputStream.Read(ref m_hostSupportsExternalGPU);
            ret &= inputStream.Read(ref m_RTD3Capable);
            ret &= inputStream.Read(ref m_nativeEnabled);
            ret &= inputStream.Read(ref m_preBootSupported);
            ret &= inputStream.Read(ref m_ProtocolVersion);
            ret &= inputStream.Read(ref m_NumBootAcl);
            // Unlike the byte fields around it, the security level is read through the uint
            // overload.
            ret &= inputStream.Read(ref m_securityLevel);
            ret &= inputStream.Read(ref m_NvmMajorVersion);
            ret &= inputStream.Read(ref m_NvmMinorVersion);
            ret &= inputStream.Read(ref m_AllowOnly1stDepthUsbDevice);
            // The reserved values are read so that the stream position moves past them.
            ret &= inputStream.Read(ref m_reserved1);
            ret &= inputStream.Read(ref m_reserved2);
            ret &= inputStream.Read(ref m_reserved3);
            ret &= inputStream.Read(ref m_reserved4);
            ret &= inputStream.Read(ref m_reservedStr1);
            ret &= inputStream.Read(ref m_reservedStr2);

            // Each &= still performs its read after an earlier failure, so the result is false if
            // any read failed.
            return ret;
        }
    }
}
