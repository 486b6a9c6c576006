/*
 * Holds host controller and driver information decoded from a driver reply. It covers version and
 * build strings, controller identity, port counts, security and power state, and flag words. The
 * object is read-only: _Serialize always returns false. _Deserialize reads every field in one
 * fixed order that must match the driver's layout.
 */
using System;
using tbt_drivers_api;

namespace tbt_drivers_api_7_14
{
    class DeviceInfo : IDriverApiData
    {
        /**
         * Specific device flags
         */
        [Flags]
        public enum DeviceInfoFlags
        {
            /**
             * The device supports auto connect
             */
            AutoConnectEnabled = 0x00000001,

            /**
             * The kernel DMA protection is enabled
             */
            kernelDmaProtectionEnabled = 0x00000002,

            /**
             * kernelDmaProtectionEnabled field is valid (for downlevel support)
             */
            kernelDmaProtectionInfoValid = 0x00000004,
        };

        public string m_driverVersion;
        public string m_driverBuildTime;
        public string m_driverBuildDate;
        public string m_driverBuildGitHash;
        public string m_driverBuildConfiguration;
        public string m_driverBuildPlatform;

        public string m_hostControllerName;
        public UInt32 m_hostControllerDeviceId;
        public string m_busDeviceFunction;
        public UInt32 m_numberOfPorts;
        public UInt32 m_thunderboltGeneration;
        public bool m_inSafeMode;
        public bool m_hostRouterInfoValid;
        public string m_firmwareVersion;
        public UInt32 m_ProtocolVersion;
        public bool m_hostSupportsExternalGPU;
        public UInt32 m_RTD3State;
        public bool m_nativeEnabled;
        public bool m_preBootSupported;
        public UInt32 m_NumBootAcl;
        public UInt32 m_securityLevel;

        public UInt32 m_initializing;
        public UInt32 m_numOpenedDriverHandles;

        public UInt32 m_flags;
        public UInt32 m_enabledPorts;
        public string m_reservedStr1;
        public string m_reservedStr2;

        /// <summary>
        /// The version value passed here goes to the IDriverApiData base constructor.
        /// </summary>
        public DeviceInfo() : base((uint)_eStructVersion.eVersion3) { }
        /// <summary>
        /// Always false. If this type were passed as input to DeserializableSerializableIoctl,
        /// every serialization attempt would fail and the request would never be sent.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream) { return false; }
        /// <summary>
        /// The read order follows the field declarations. The single &amp; attempts every read and
        /// returns false if any of them fails.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.Read(ref m_driverVersion) & inputStream.Read(ref m_driverBuildTime)
                & inputStream.Read(ref m_driverBuildDate) & inputStream.Read(ref m_driverBuildGitHash)
                & inputStream.Read(ref m_driverBuildConfiguration) & inputStream.Read(ref m_driverBuildPlatform)
                & inputStream.Read(ref m_hostControllerName) & inputStream.Read(ref m_hostControllerDeviceId)
                & inputStream.Read(ref m_busDeviceFunction) & inputStream.Read(ref m_numberOfPorts)
                & inputStream.Read(ref m_thunderboltGeneration) & inputStream.Read(ref m_inSafeMode)
                & inputStream.Read(ref m_hostRouterInfoValid) & inputStream.Read(ref m_firmwareVersion)
                & inputStream.Read(ref m_ProtocolVersion) & inputStream.Read(ref m_hostSupportsExternalGPU)
                & inputStream.Read(ref m_RTD3State) & inputStream.Read(ref m_nativeEnabled)
                & inputStream.Read(ref m_preBootSupported) & inputStream.Read(ref m_NumBootAcl)
                & inputStream.Read(ref m_securityLevel)
                & inputStream.Read(ref m_initializing) & inputStream.Read(ref m_numOpenedDriverHandles)
                & inputStream.Read(ref m_flags) & inputStream.Read(ref m_enabledPorts)
                & inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    };
}
