using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using tbt_drivers_api;

namespace tbt_drivers_api_7_4
{
    /*
     *  API version V7.4
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    class DriverApiVersion_7_4 : DriverApiVersion
    {
        public static uint MAJOR_API_VERSION = 7, MINOR_API_VERSION = 4;
        /// <summary>
        /// Compatibility requires an exact match on both parts. A 7.5 or an 8.4 reply is rejected,
        /// not treated as newer.
        /// </summary>
        public bool IsCompatible()
        {
            if (major == MAJOR_API_VERSION && minor == MINOR_API_VERSION) return true;
            else return false;
        }
    }


    /// <summary>
    /// Controller and driver summary, received from the driver only. _Serialize returns false
    /// because this type is never sent.
    /// </summary>
    class DeviceInfo : IDriverApiData
    {
        // Flags
        [FlagsAttribute]
        public enum DeviceInfoFlags
        {
            AutoConnectEnabled = 1 << 0,
            kernelDmaProtectionEnabled = 1 << 1
        }

        public string m_driverVersion, m_driverBuildTime, m_driverBuildDate, m_driverBuildGitHash,
                      m_driverBuildConfiguration, m_driverBuildPlatform;
        public string m_hostControllerName;
        public uint m_hostControllerDeviceId;
        public string m_busDeviceFunction;
        public uint m_numberOfPorts, m_thunderboltGeneration;
        public bool m_inSafeMode;

        public bool m_hostRouterInfoValid;

        public string m_firmwareVersion;
        public uint m_ProtocolVersion;     
        public bool m_hostSupportsExternalGPU;
        public uint m_RTD3State;
        public bool m_nativeEnabled;
        public bool m_preBootSupported;

        public uint m_NumBootAcl;
        public uint m_securityLevel;

        public uint m_initializing;
        public uint m_numOpenedDriverHandles;
        public uint m_flags;
        public uint m_reserved4;

        public string m_reservedStr1, m_reservedStr2;

        public DeviceInfo() : base((uint)_eStructVersion.eVersion3) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The read order is the wire layout, so a new field must be inserted at the matching
            // position on both sides. The & operator evaluates every read, so a failure on one
            // read still lets the later reads run.
            return inputStream.Read(ref m_driverVersion) &
                   inputStream.Read(ref m_driverBuildTime) &
                   inputStream.Read(ref m_driverBuildDate) &
                   inputStream.Read(ref m_driverBuildGitHash) &
                   inputStream.Read(ref m_driverBuildConfiguration) &
                   inputStream.Read(ref m_driverBuildPlatform) &
                   inputStream.Read(ref m_hostControllerName) &
                   inputStream.Read(ref m_hostControllerDeviceId) &
                   inputStream.Read(ref m_busDeviceFunction) &
                   inputStream.Read(ref m_numberOfPorts) &
                   inputStream.Read(ref m_thunderboltGeneration) &
                   inputStream.Read(ref m_inSafeMode) &
                   inputStream.Read(ref m_hostRouterInfoValid) &
                   inputStream.Read(ref m_firmwareVersion) &
                   inputStream.Read(ref m_ProtocolVersion) &
                   inputStream.Read(ref m_hostSupportsExternalGPU) &
                   inputStream.Read(ref m_RTD3State) &
                   inputStream.Read(ref m_nativeEnabled) &
                   inputStream.Read(ref m_preBootSupported) &
                   inputStream.Read(ref m_NumBootAcl) &
                   inputStream.Read(ref m_securityLevel) &
                   inputStream.Read(ref m_initializing) &
                   inputStream.Read(ref m_numOpenedDriverHandles) &
                   inputStream.Read(ref m_flags) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }

    // Common Data structs
    // --------------------------------
    class TopologyNodeInfo : IDriverApiData
    {
        public uint m_nodeType;
        public byte[] m_routeString;

        public TopologyNodeInfo(uint dataVersion) : base(dataVersion) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The route string comes before the node type on the wire.
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_nodeType);
        }

        // Serialize is not implemented as there are currently no classes that will inherit this base class that are serializable.
    }
    /// <summary>
    /// Data version 5.
    /// </summary>
    class HostRouterInfo : TopologyNodeInfo
    {
        public string m_deviceId;
        public bool m_hostSupportsExternalGPU;
        public bool m_RTD3Capable;
        public bool m_nativeEnabled;
        public byte m_preBootSupported;
        public byte m_ProtocolVersion;
        public byte m_NumBootAcl;
        public uint m_securityLevel;
        public byte m_NvmMajorVersion;
        public byte m_NvmMinorVersion;
        public bool m_AllowOnly1stDepthUsbDevice;
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;
        

        public HostRouterInfo() : base((uint)_eStructVersion.eVersion5) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The base prefix must be read first because the stream is strictly sequential.
            return base._Deserialize(inputStream) &
                   inputStream.Read(ref m_deviceId) &
                   inputStream.Read(ref m_hostSupportsExternalGPU) &
                   inputStream.Read(ref m_RTD3Capable) &
                   inputStream.Read(ref m_nativeEnabled) &
                   inputStream.Read(ref m_preBootSupported) &
                   inputStream.Read(ref m_ProtocolVersion) &
                   inputStream.Read(ref m_NumBootAcl) &
                   inputStream.Read(ref m_securityLevel) &
                   inputStream.Read(ref m_NvmMajorVersion) &
                   inputStream.Read(ref m_NvmMinorVersion) &
                   inputStream.Read(ref m_AllowOnly1stDepthUsbDevice) &
                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// m_state holds a State value as a raw uint, so compare it after casting.
    /// </summary>
    class EndPointInfo : TopologyNodeInfo
    {
        /// <summary>
        /// The numbering starts at 0 in declaration order and must stay aligned with the driver, so
        /// append new values and never reorder them.
        /// </summary>
        public enum State
        {
            Connected,
            UpstreamNotTunneled,
            WaitingForUserApproval,
            Tunneling,
            Tunneled,
            Rejected,
            UpdatingFirmware,
            Error
        }

        public string m_modelName;
        public string m_vendorName;
        public bool m_DeviceCertifiedForWindows;
        public bool m_LinkAggregated, m_FirstDepthDevice, m_LaneSpeed20G;
        public byte[] m_uniqueID;
        public byte m_ConnectionID;
        public bool m_Approved, m_Rejected, m_Boot;
        public byte m_DeviceRejectionReason;
        public UInt16 m_vendorId, m_modelId;
        public byte m_controllerNum, m_numOfControllers;
        public bool m_RTD3Supported;
        public bool m_externalGpu;
        public string m_deviceId, m_nvmVersion;
        public uint m_state;
        public uint m_isInAcl, m_devicePower, m_securityLevel;
        public bool m_isUpdatable;
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;

        public EndPointInfo() : base((uint)_eStructVersion.eVersion5) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // m_uniqueID is read as a length-prefixed byte vector, unlike the raw WriteField used
            // when the ID is sent back in approval requests.
            return  base._Deserialize(inputStream) &
                    inputStream.Read(ref m_modelName) &
                    inputStream.Read(ref m_vendorName) &
                    inputStream.Read(ref m_DeviceCertifiedForWindows) &
                    inputStream.Read(ref m_LinkAggregated) &
                    inputStream.Read(ref m_FirstDepthDevice) &
                    inputStream.Read(ref m_LaneSpeed20G) &
                    inputStream.ReadByteVector(ref m_uniqueID) &
                    inputStream.Read(ref m_ConnectionID) &
                    inputStream.Read(ref m_Approved) &
                    inputStream.Read(ref m_Rejected) &
                    inputStream.Read(ref m_Boot) &
                    inputStream.Read(ref m_DeviceRejectionReason) &
                    inputStream.Read(ref m_vendorId) &
                    inputStream.Read(ref m_modelId) &
                    inputStream.Read(ref m_controllerNum) &
                    inputStream.Read(ref m_numOfControllers) &
                    inputStream.Read(ref m_RTD3Supported) &
                    inputStream.Read(ref m_externalGpu) &
                    inputStream.Read(ref m_deviceId) &
                    inputStream.Read(ref m_nvmVersion) &
                    inputStream.Read(ref m_state) &
                    inputStream.Read(ref m_isInAcl) &
                    inputStream.Read(ref m_devicePower) &
                    inputStream.Read(ref m_securityLevel) &
                    inputStream.Read(ref m_isUpdatable) &
                    inputStream.Read(ref m_reserved1) &
                    inputStream.Read(ref m_reserved2) &
                    inputStream.Read(ref m_reserved3) &
                    inputStream.Read(ref m_reserved4) &
                    inputStream.Read(ref m_reservedStr1) &
                    inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// A connection to another host. Its own route strings follow the base prefix.
    /// </summary>
    class InterDomainConnectionInfo : TopologyNodeInfo
    {
        /// <summary>
        /// Numbered from 0 like EndPointInfo.State, and carried in m_state as a uint.
        /// </summary>
        public enum State
        {
            Idle,
            InHandshake,
            LoggedOut,
            Authenticating,
            Connected,
            Error
        }
        public byte[] m_RemoteHostRouterUniqueID, m_LocalHostRouterUniqueID, m_LocalRouteString, m_RemoteRouteString;
        public bool m_approveRequired;
        public bool m_LinkAggregated, m_LaneSpeed20G;
        public uint m_state;
        public string m_remoteHostName;
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;

        public InterDomainConnectionInfo() : base((uint)_eStructVersion.eVersion4) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The flags come before the four byte vectors, in this exact order.
            return  base._Deserialize(inputStream) &
                    inputStream.Read(ref m_approveRequired) &
                    inputStream.Read(ref m_LinkAggregated) &
                    inputStream.Read(ref m_LaneSpeed20G) &
                    inputStream.ReadByteVector(ref m_RemoteHostRouterUniqueID) &
                    inputStream.ReadByteVector(ref m_LocalHostRouterUniqueID) &
                    inputStream.ReadByteVector(ref m_LocalRouteString) &
                    inputStream.ReadByteVector(ref m_RemoteRouteString) &
                    inputStream.Read(ref m_state) &
                    inputStream.Read(ref m_remoteHostName) &
                    inputStream.Read(ref m_reserved1) &
                    inputStream.Read(ref m_reserved2) &
                    inputStream.Read(ref m_reserved3) &
                    inputStream.Read(ref m_reserved4) &
                    inputStream.Read(ref m_reservedStr1) &
                    inputStream.Read(ref m_reservedStr2);
        }
    }
    
    
    /// <summary>
    /// A snapshot of the whole topology. Each _Deserialize call first clears the three lists, so
    /// results from repeated calls never accumulate.
    /// </summary>
    class TopologyInfo : IDriverApiData
    {
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;
        public List<HostRouterInfo> m_hostRouters = new List<HostRouterInfo>();
        public List<EndPointInfo> m_endPoints = new List<EndPointInfo>();
        public List<InterDomainConnectionInfo> m_interDomainConnections = new List<InterDomainConnectionInfo> ();

        public TopologyInfo() : base((uint)_eStructVersion.eVersion3) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            bool success = true;

            m_hostRouters.Clear();
            m_endPoints.Clear();
            m_interDomainConnections.Clear();

            // The reserved fields precede the lists here, unlike ApprovedConnectionsList where
            // they come after.
            success &= inputStream.Read(ref m_reserved1);
            success &= inputStream.Read(ref m_reserved2);
            success &= inputStream.Read(ref m_reserved3);
            success &= inputStream.Read(ref m_reserved4);
            success &= inputStream.Read(ref m_reservedStr1);
            success &= inputStream.Read(ref m_reservedStr2);

            // Each count is a 64-bit value on the wire. A count of 0 leaves its list empty and
            // moves straight to the next count.
            ulong numOfHostRouters = 0;
            success &= inputStream.Read(ref numOfHostRouters);
            for (ulong i = 0; i < numOfHostRouters; i++)
            {
                HostRouterInfo hostRouterInfo = new HostRouterInfo();
                // Deserialize is used rather than _Deserialize, presumably so the base class
                // handles the per-item version. A failed item is still added to the list, and the
                // failure only shows in the returned flag.
                success &= hostRouterInfo.Deserialize(inputStream);
                m_hostRouters.Add(hostRouterInfo);
            }

            ulong numOfEndpoints = 0;
            success &= inputStream.Read(ref numOfEndpoints);
            for (ulong i = 0; i < numOfEndpoints; i++)
            {
                EndPointInfo endPointInfo = new EndPointInfo();
                success &= endPointInfo.Deserialize(inputStream);
                m_endPoints.Add(endPointInfo);
            }

            ulong numOfInterDomainConnections = 0;
            success &= inputStream.Read(ref numOfInterDomainConnections);
            for (ulong i = 0; i < numOfInterDomainConnections; i++)
            {
                InterDomainConnectionInfo interDomainConnectionInfo = new InterDomainConnectionInfo();
                success &= interDomainConnectionInfo.Deserialize(inputStream);
                m_interDomainConnections.Add(interDomainConnectionInfo);
            }

            return success;
        }
    }

    /// <summary>
    /// Arrives as the payload of a FirmwareUpdateComplete event. m_status holds a Status value as a
    /// uint.
    /// </summary>
    class FirmwareUpdateCompleteInfo : IDriverApiData
    {
        // Status
        public enum Status
        {
            Successful,
            ImagePrecheckFailed,
            WriteToNvmFailed,
            AuthenticationFailed,
            PowerCycleFailed
        }

        public byte[] m_routeString;

        /// <summary>
        /// m_bytesWritten compared with m_imageLength gives progress. For example, 32768 of 65536
        /// bytes is half written.
        /// </summary>
        public uint m_status;
        public uint m_bytesWritten;
        public uint m_imageLength;

        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;

        public FirmwareUpdateCompleteInfo() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_status) &
                   inputStream.Read(ref m_bytesWritten) &
                   inputStream.Read(ref m_imageLength) &

                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// An event pushed by the driver: a fixed header, then a payload whose type depends on m_event.
    /// </summary>
    class DriverEvent : IDriverApiData
    {
        public enum Event
        {
            Unknown = 0,
            TopologyChanged = 1,
            DeviceConnected,
            ApproveDeviceRequired,
            /// <summary>
            /// The values from TopologyChanged = 1 onward are numbered sequentially, so an
            /// insertion renumbers every later event.
            /// </summary>
            DeviceDisconncted,
            DeviceTunneled,
            InterDomainConnected,
            InterDomainDisconnected,
            FirmwareUpdateComplete,
            DeviceSecurityLevelMismatch,
            DeviceSL2ChallengeFailed
        }

        public Event m_event;
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;

        public TopologyInfo m_topologyInfo;
        public EndPointInfo m_endPointInfo;
        public InterDomainConnectionInfo m_interDomainConnectionInfo;

        public FirmwareUpdateCompleteInfo m_firmwareUpdateCompleteInfo;


        public DriverEvent() : base((uint)_eStructVersion.eVersion4) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The payload references are reset so that stale data from a previous event is not
            // mistaken for this one.
            m_topologyInfo = null;
            m_endPointInfo = null;
            m_interDomainConnectionInfo = null;
            m_firmwareUpdateCompleteInfo = null;

            uint val = 0;
            // Any uint is accepted by the cast, and values outside the enum fall through to the
            // default case.
            bool success = inputStream.Read(ref val);
            m_event = (Event)val;
            bool genericDataParsingSucceeded = success &
                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);

            // The payload is parsed only once the header has been read in full, because its
            // position depends on the header.
            if (!genericDataParsingSucceeded)
            {
                return false;
            }

            switch (m_event)
            {
                case Event.TopologyChanged:
                    m_topologyInfo = new TopologyInfo();
                    return m_topologyInfo.Deserialize(inputStream);
                
                case Event.DeviceConnected:
                case Event.ApproveDeviceRequired:
                case Event.DeviceDisconncted:
                case Event.DeviceTunneled:
                case Event.DeviceSecurityLevelMismatch:
                case Event.DeviceSL2ChallengeFailed:
                    m_endPointInfo = new EndPointInfo();
                    return m_endPointInfo.Deserialize(inputStream);
                
                case Event.InterDomainConnected:
                case Event.InterDomainDisconnected:
                    m_interDomainConnectionInfo = new InterDomainConnectionInfo();
                    return m_interDomainConnectionInfo.Deserialize(inputStream);
                
                case Event.FirmwareUpdateComplete:
                    m_firmwareUpdateCompleteInfo = new FirmwareUpdateCompleteInfo();
                    return m_firmwareUpdateCompleteInfo.Deserialize(inputStream);
                
                // Unknown and unrecognized events make the whole parse fail, since their payload
                // length cannot be known.
                case Event.Unknown:
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Base for per-device requests. The type tag and route string lead every such message.
    /// </summary>
    class DeviceApiData : IDriverApiData
    {
        public enum Type
        {
            PciDeviceConnectionConfig
        }
        public byte[] m_routeString; // Route string by endpoint or interdomain connection

        protected Type m_type;

        public DeviceApiData(uint version) : base(version) { }
        public override bool _Deserialize(DriverApiInputStream inputStream) { return false; } // This API structure is never deserialized since logic cannot reside ecxclusively in the driver
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The type is written as a uint ahead of the route string, and subclasses append after
            // both.
            return outputStream.Write((uint)m_type) & //The API layer does not know how to send an enum easily, so we cast it to an unsigned int.
                   outputStream.WriteField(m_routeString);
        }
    }

    /// <summary>
    /// Requests approval or rejection of a device connection, identified by its unique ID and
    /// connection ID.
    /// </summary>
    class ApprovePciDeviceConnectionData : DeviceApiData
    {
        /// <summary>
        /// Sent as a uint starting at 0 for Rejected, so the order here is part of the protocol.
        /// </summary>
        public enum ApprovalTypes
        {
            Rejected,
            ApprovedOnce,
            ApprovedAlways,
            ApprovedAlwaysAddToPreBoot
        }
        public byte[] m_uniqueID;
        public byte m_ConnectionID;
        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public ApprovalTypes m_approvalType;


        /// <summary>
        /// The type is fixed here, so the base header always carries PciDeviceConnectionConfig.
        /// </summary>
        public ApprovePciDeviceConnectionData() : base((uint)_eStructVersion.eVersion3) { m_type = Type.PciDeviceConnectionConfig; }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return base._Serialize(outputStream) &
                   outputStream.WriteField(m_uniqueID) & // Use the unique ID raw bytes and not the byte vector serialization
                   outputStream.Write(m_ConnectionID) &
                   outputStream.Write((uint)m_approvalType) &
                   // reserved fields
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }
    }
    /// <summary>
    /// Removes a device from the approved list, using its unique ID.
    /// </summary>
    class RemoveApprovedConnectionFromAcl : IDriverApiData
    {
        public byte[] m_uniqueID;
        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;


        public RemoveApprovedConnectionFromAcl() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return base._Serialize(outputStream) &
                   outputStream.WriteField(m_uniqueID) & // Use the unique ID raw bytes and not the byte vector serialization
                   // reserved fields
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream) { return false; } // This API structure is never deserialized since logic cannot reside ecxclusively in the driver
    }
    

    /// <summary>
    /// One entry of the approved list. The unique ID is read as a length-prefixed vector.
    /// </summary>
    class ApprovedConnectionInfo : IDriverApiData
    {
        public byte[] m_uniqueID;
        public string m_modelName;
        public string m_vendorName;
        public bool m_inPreBoot;
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;

        public ApprovedConnectionInfo() : base((uint)_eStructVersion.eVersion2) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_uniqueID) &
                   inputStream.Read(ref m_modelName) &
                   inputStream.Read(ref m_vendorName) &
                   inputStream.Read(ref m_inPreBoot) &
                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// The approved list. It is cleared on each parse.
    /// </summary>
    class ApprovedConnectionsList : IDriverApiData
    {
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1, m_reservedStr2;
        public List<ApprovedConnectionInfo> m_approvedConnections = new List<ApprovedConnectionInfo>();

        public ApprovedConnectionsList() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            bool success = true;

            m_approvedConnections.Clear();

            // The 64-bit count comes first and the reserved fields come after the entries, the
            // reverse of TopologyInfo.
            ulong numOfApprovedConnections = 0;
            success &= inputStream.Read(ref numOfApprovedConnections);
            for (ulong i = 0; i < numOfApprovedConnections; i++)
            {
                ApprovedConnectionInfo approvedConnectionInfo = new ApprovedConnectionInfo();
                success &= approvedConnectionInfo.Deserialize(inputStream);
                m_approvedConnections.Add(approvedConnectionInfo);
            }

            success &= inputStream.Read(ref m_reserved1);
            success &= inputStream.Read(ref m_reserved2);
            success &= inputStream.Read(ref m_reserved3);
            success &= inputStream.Read(ref m_reserved4);
            success &= inputStream.Read(ref m_reservedStr1);
            success &= inputStream.Read(ref m_reservedStr2);

            return success;
        }
    }

    /// <summary>
    /// Starts a firmware update. The image is the last field, after the reserved block, so the
    /// fixed fields can be read before the large payload.
    /// </summary>
    class FirmwareUpdateInfo : IDriverApiData
    {
        public byte[] m_routeString;
        public bool m_skipPreChecks;

        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public byte[] m_image;

        public FirmwareUpdateInfo() : base((uint)_eStructVersion.eVersion2) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // Changing this order breaks the driver's parse of the request.
            return outputStream.WriteField(m_routeString) &
                   outputStream.Write(m_skipPreChecks) &

                   // reserved fields
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2) &
                   outputStream.WriteField(m_image);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream) { return false; } // This API structure is never deserialized since logic cannot reside ecxclusively in the driver
    }

    /// <summary>
    /// Asks for the update progress of the node on the route string. The request carries only that
    /// field.
    /// </summary>
    class FirmwareUpdateStatusInput : IDriverApiData
    {
        public byte[] m_routeString;

        public FirmwareUpdateStatusInput() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_routeString);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream) { return false; } // This API structure is never deserialized since logic cannot reside ecxclusively in the driver
    }

    /// <summary>
    /// The progress reply. m_state holds a State value as a uint, and the bytes written compared
    /// with the image length give the fraction done.
    /// </summary>
    class FirmwareUpdateStatusOutput : IDriverApiData
    {
        // State
        public enum State
        {
            Idle,
            WritingToNvm,
            Authenticating,
            PowerCycling,
            Error,
            AuthenticationError
        }

        public byte[] m_routeString;

        public uint m_state;
        public uint m_bytesWritten;
        public uint m_imageLength;

        public FirmwareUpdateStatusOutput() : base((uint)_eStructVersion.eVersion2) { }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // This message has no reserved fields, unlike most others.
            return  inputStream.ReadByteVector(ref m_routeString) &
                    inputStream.Read(ref m_state) &
                    inputStream.Read(ref m_bytesWritten) &
                    inputStream.Read(ref m_imageLength);
        }
        public override bool _Serialize(DriverApiOutputStream outputStream) { return false; }
    }

    /// <summary>
    /// Reads m_length bytes at m_offset from port m_port on the node at the route string.
    /// </summary>
    class I2cAccessIoctlReadInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public uint m_port, m_offset, m_length;
        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;

        public I2cAccessIoctlReadInputData() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The port, offset and length follow the route string in that order. The matching
            // reader below must mirror it.
            return  outputStream.WriteField(m_routeString) &
                    outputStream.Write(m_port) &
                    outputStream.Write(m_offset) &
                    outputStream.Write(m_length) &

                    outputStream.Write(m_reserved1) &
                    outputStream.Write(m_reserved2) &
                    outputStream.Write(m_reserved3) &
                    outputStream.Write(m_reserved4) &
                    outputStream.Write(m_reservedStr1) &
                    outputStream.Write(m_reservedStr2);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_port) &
                   inputStream.Read(ref m_offset) &
                   inputStream.Read(ref m_length) &

                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// Reply to the bus read. The data comes first, then the reserved fields.
    /// </summary>
    class I2cAccessIoctlReadOutputData : IDriverApiData
    {
        public byte[] m_data;
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;
        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";

        public I2cAccessIoctlReadOutputData() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_data) &
                   outputStream.Write(m_reserved1) &
                   outputStream.Write(m_reserved2) &
                   outputStream.Write(m_reserved3) &
                   outputStream.Write(m_reserved4) &
                   outputStream.Write(m_reservedStr1) &
                   outputStream.Write(m_reservedStr2);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return  inputStream.ReadByteVector(ref m_data) &
                    inputStream.Read(ref m_reserved1) &
                    inputStream.Read(ref m_reserved2) &
                    inputStream.Read(ref m_reserved3) &
                    inputStream.Read(ref m_reserved4) &
                    inputStream.Read(ref m_reservedStr1) &
                    inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// Writes m_data at m_offset on port m_port. The write length comes from the data itself, so
    /// there is no separate length field.
    /// </summary>
    class I2cAccessIoctlWriteInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public uint m_port, m_offset;
        public byte[] m_data;
        public string m_reservedStr1 = "Reserved", m_reservedStr2 = "Reserved";
        public uint m_reserved1, m_reserved2, m_reserved3, m_reserved4;

        public I2cAccessIoctlWriteInputData() : base((uint)_eStructVersion.eVersion1) { }
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The data is placed between the offset and the reserved block, so its length
            // determines where the reserved fields start.
            return  outputStream.WriteField(m_routeString) &
                    outputStream.Write(m_port) &
                    outputStream.Write(m_offset) &
                    outputStream.WriteField(m_data) &

                    outputStream.Write(m_reserved1) &
                    outputStream.Write(m_reserved2) &
                    outputStream.Write(m_reserved3) &
                    outputStream.Write(m_reserved4) &
                    outputStream.Write(m_reservedStr1) &
                    outputStream.Write(m_reservedStr2);
        }
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString) &
                   inputStream.Read(ref m_port) &
                   inputStream.Read(ref m_offset) &
                   inputStream.ReadByteVector(ref m_data) &

                   inputStream.Read(ref m_reserved1) &
                   inputStream.Read(ref m_reserved2) &
                   inputStream.Read(ref m_reserved3) &
                   inputStream.Read(ref m_reserved4) &
                   inputStream.Read(ref m_reservedStr1) &
                   inputStream.Read(ref m_reservedStr2);
        }
    }
}
