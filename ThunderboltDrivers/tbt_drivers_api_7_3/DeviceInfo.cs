using System;

namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Device Info Data
    //
    // Created by the DCH driver in response to an IOCTL_GET_DEVICE_INFO
    //
    internal class DeviceInfo : IDriverApiData
    {
        //
        // Device info
        //
        // Use the following to decode host controller device ID
        // 15484: Alpine Ridge (AR) 2C dev
        // 15485: AR 4C dev
        // 15486: AR LP 2C
        // 15487: AR LP 4C
        // 15488: AR C step 2C
        // 15489: AR C step 4C
        // 15543: Titan Ridge 2C dev
        // 15544: Titan Ridge 4C dev
        // 15535: Titan Ridge 2C
        // 15536: Titan Ridge 4C
        //
        public string m_driverVersion;
        /// <summary>
        /// These fields are filled strictly in declaration order by _Deserialize, so adding,
        /// removing or moving one means changing the read sequence too.
        /// </summary>
        public string m_driverBuildTime;
        public string m_driverBuildDate;
        public string m_driverBuildGitHash;
        public string m_driverBuildConfiguration;
        public string m_driverBuildPlatform;
        public string m_hostControllerName;
        public uint m_hostControllerDeviceId;
        public string m_busDeviceFunction;
        public uint m_numberOfPorts;
        public uint m_thunderboltGeneration;
        public bool m_inSafeMode;
        public bool m_hostRouterInfoValid;
        public string m_firmwareVersion;
        public uint m_ProtocolVersion;
        /// <summary>
        /// Despite the name, this flag is the RTD3 capability reported by the driver.
        /// </summary>
        public bool m_hostSupportsExternalGPU; // RTD3_Capability
        public uint m_RTD3State;
        public bool m_nativeEnabled;
        public bool m_preBootSupported;
        public uint m_NumBootAcl;
        public uint m_securityLevel;
        public uint m_initializing;
        public uint m_numOpenedDriverHandles;

        /// <summary>
        /// The bit values of DeviceInfoFlags are tested against m_flags, which is read as a plain
        /// uint.
        /// </summary>
        [Flags]
        public enum DeviceInfoFlags
        {
            AutoConnectEnabled = 0x00000001,
            kernelDmaProtectionEnabled = 0x00000002,
        }

        /// <summary>
        /// Holds a combination of DeviceInfoFlags bits; 0x3 means both auto connect and kernel DMA
        /// protection are enabled.
        /// </summary>
        public uint m_flags;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        //
        // Constructor
        //
        public DeviceInfo() : base((uint)_eStructVersion.eVersion3)
        {
        }

        //
        // Serialize the object to data
        //
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // Nothing to do, we do not expect to be asked to serialize
            return false;
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The order of these reads is the wire layout the driver writes, so it must match
            // field for field.
            var ret = inputStream.Read(ref m_driverVersion);
            // Each result is combined with &= rather than returning early, so every field is still
            // attempted and a single failed read turns the whole result false.
            ret &= inputStream.Read(ref m_driverBuildTime);
            ret &= inputStream.Read(ref m_driverBuildDate);
            ret &= inputStream.Read(ref m_driverBuildGitHash);
            ret &= inputStream.Read(ref m_driverBuildConfiguration);
            ret &= inputStream.Read(ref m_driverBuildPlatform);
            ret &= inputStream.Read(ref m_hostControllerName);
            ret &= inputStream.Read(ref m_hostControllerDeviceId);
            ret &= inputStream.Read(ref m_busDeviceFunction);
            ret &= inputStream.Read(ref m_numberOfPorts);
            ret &= inputStream.Read(ref m_thunderboltGeneration);
            ret &= inputStream.Read(ref m_inSafeMode);
            ret &= inputStream.Read(ref m_hostRouterInfoValid);
            ret &= inputStream.Read(ref m_firmwareVersion);
            ret &= inputStream.Read(ref m_ProtocolVersion);
            ret &= inputStream.Read(ref m_hostSupportsExternalGPU);
            ret &= inputStream.Read(ref m_RTD3State);
            ret &= inputStream.Read(ref m_nativeEnabled);
            ret &= inputStream.Read(ref m_preBootSupported);
            ret &= inputStream.Read(ref m_NumBootAcl);
            ret &= inputStream.Read(ref m_securityLevel);
            ret &= inputStream.Read(ref m_initializing);
            ret &= inputStream.Read(ref m_numOpenedDriverHandles);
            ret &= inputStream.Read(ref m_flags);
            ret &= inputStream.Read(ref m_reserved4);
            ret &= inputStream.Read(ref m_reservedStr1);
            // The two reserved strings are read even though unused, so the stream lands on the
            // byte after this object.
            ret &= inputStream.Read(ref m_reservedStr2);

            // True only if every one of the reads succeeded.
            return ret;
        }
    }
}
