namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // EndPointInfo Information Data
    //
    // Used as part of the topology information object
    //
    internal class EndPointInfo : TopologyNodeInfo
    {
        //
        // End point info
        //
        public string m_modelName;     // EndPoint model name
        public string m_vendorName;    // EndPoint vendor name
        public bool m_DeviceCertifiedForWindows;

        /// <summary>
        /// The "1 boolean" notes give the field width on the wire; changing the type changes how
        /// many bytes are read.
        /// </summary>
        public bool m_LinkAggregated;  // 1 boolean is endpoint link aggregated
        public bool m_FirstDepthDevice; // 1 boolean is endpoint on first depth (for USB disabling)
        public bool m_LaneSpeed20G; // 1 boolean has 20G support
        /// <summary>
        /// Read as a length-prefixed byte vector, so its length comes from the stream rather than
        /// being fixed here.
        /// </summary>
        public byte[] m_uniqueID;
        public byte m_ConnectionID;

        public bool m_Approved;     // 1 boolean
        public bool m_Rejected;     // 1 boolean
        public bool m_Boot;         // 1 boolean

        /// <summary>
        /// Kept as a raw byte; no meaning is decoded for it here.
        /// </summary>
        public byte m_DeviceRejectionReason; // 1 byte
        public ushort m_vendorId;      // EndPoint vendor ID
        public ushort m_modelId;    // EndPoint model ID
        /// <summary>
        /// This is 0-based, so for a device with two controllers the values are 0 and 1, against
        /// m_numOfControllers = 2.
        /// </summary>
        public byte m_controllerNum;    // 0-based
        public byte m_numOfControllers; // Number of controllers

        public bool m_RTD3Supported;     // 1 boolean
        public bool m_externalGpu;  // 1 boolean
        public string m_deviceId;         // device ID
        public string m_nvmVersion; // device NVM version
        /// <summary>
        /// Holds a raw uint; compare it with the State enum values below by casting.
        /// </summary>
        public uint m_state;        // Device state
        /// <summary>
        /// 1 means the device is in the ACL, 2 means it is in the pre-boot ACL.
        /// </summary>
        public uint m_isInAcl;      // Device is in the ACL (1) or in the pre-boot ACL (2)
        //
        // Devices whose power source is the PCIe card edge are considered "Low power" devices
        //
        public uint m_devicePower;   // 0:Type A, 1:Type B
        public uint m_securityLevel; // Current security level of device, must match m_domainSecurityLevel of root port (own) domain

        public bool m_isUpdatable;   // 1 boolean is this device updatabale by the NVM firmware updatability test

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        //
        // Device State
        //
        public enum State
        {
            /// <summary>
            /// These numbers are the values the driver sends in m_state, so they must not be
            /// renumbered.
            /// </summary>
            Connected = 0,
            UpstreamNotTunneled = 1,
            WaitingForUserApproval = 2,
            Tunneling = 3,
            Tunneled = 4,
            Rejected = 5,
            UpdatingFirmware = 6,
            Error = 7
        }

        //
        // Constructor
        //
        public EndPointInfo() : base((uint)_eStructVersion.eVersion5)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The node fields from TopologyNodeInfo precede the endpoint fields on the wire.
            var ret = base._Deserialize(inputStream);
            // This read sequence defines the endpoint record layout and must stay in step with the
            // driver's structure, field for field.
            ret &= inputStream.Read(ref m_modelName);
            ret &= inputStream.Read(ref m_vendorName);
            ret &= inputStream.Read(ref m_DeviceCertifiedForWindows);
            ret &= inputStream.Read(ref m_LinkAggregated);
            ret &= inputStream.Read(ref m_FirstDepthDevice);
            ret &= inputStream.Read(ref m_LaneSpeed20G);
            ret &= inputStream.ReadByteVector(ref m_uniqueID);
            ret &= inputStream.Read(ref m_ConnectionID);
            ret &= inputStream.Read(ref m_Approved);
            ret &= inputStream.Read(ref m_Rejected);
            ret &= inputStream.Read(ref m_Boot);
            ret &= inputStream.Read(ref m_DeviceRejectionReason);
            ret &= inputStream.Read(ref m_vendorId);
            ret &= inputStream.Read(ref m_modelId);
            ret &= inputStream.Read(ref m_controllerNum);
            ret &= inputStream.Read(ref m_numOfControllers);
            ret &= inputStream.Read(ref m_RTD3Supported);
            ret &= inputStream.Read(ref m_externalGpu);
            ret &= inputStream.Read(ref m_deviceId);
            ret &= inputStream.Read(ref m_nvmVersion);
            ret &= inputStream.Read(ref m_state);
            ret &= inputStream.Read(ref m_isInAcl);
            ret &= inputStream.Read(ref m_devicePower);
            ret &= inputStream.Read(ref m_securityLevel);
            ret &= inputStream.Read(ref m_isUpdatable);
            ret &= inputStream.Read(ref m_reserved1);
            ret &= inputStream.Read(ref m_reserved2);
            ret &= inputStream.Read(ref m_reserved3);
            ret &= inputStream.Read(ref m_reserved4);
            ret &= inputStream.Read(ref m_reservedStr1);
            ret &= inputStream.Read(ref m_reservedStr2);

            return ret;
        }
    }
}
