/*
 * Defines the records passed between this program and a user-mode driver API. Each record derives
 * from IDriverApiData and gives the base constructor a structure version. Records the driver sends
 * override _Deserialize to read fields in a fixed order from a DriverApiInputStream. Requests sent
 * to the driver override _Serialize to write to a DriverApiOutputStream, and the direction a
 * record does not support returns false. TopologyInfo and DriverEvent build on the topology
 * records, which all read a shared route-string and node-type prefix through TopologyNodeInfo.
 * Methods that handle several fields join the steps with the non-short-circuit & operator, so
 * later steps still run after one fails and the method reports false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms.VisualStyles;
using tbt_drivers_api;
using static tbt_drivers_api_7_6.DriverEvent;
using static tbt_drivers_api_7_6.EndPointInfo;

namespace tbt_drivers_api_7_6
{
    /// <summary>
    /// Snapshot of driver and host-controller state received from the driver. The order of the
    /// reads in _Deserialize is the layout of the incoming data, so fields cannot be reordered
    /// there on their own.
    /// </summary>
    class DeviceInfo : IDriverApiData
    {
        public string m_driverVersion;		    // Version of this driver.
        public string m_driverBuildTime;		// Time this driver was built.
        public string m_driverBuildDate;		// Date this driver was built.
        public string m_driverBuildGitHash;		// GIT hash of this driver build.
        public string m_driverBuildConfiguration;	// Debug/Release.
        public string m_driverBuildPlatform;		// x86/x64.
        public string m_hostControllerName;		// The host controller this driver was initialized upon BSF, DF and Name.
        public uint m_hostControllerDeviceId;		// PCI device ID of the host controller this driver was initialized upon.
        public string m_busDeviceFunction;		// PCI bus device and function of the host controller this driver was initialized upon.
        public uint m_numberOfPorts;			// Number of Type 3 controller ports this driver handles.
        public uint m_thunderboltGeneration;		// Thunderbolt generation. 0 = not supported ; 1 = the host controller does not support Thunderbolt.
        public bool m_inSafeMode;			// 0 = not in safe mode ; 1 = in safe mode. In safe mode the do not perform any operation on the devices.
        public bool m_hostRouterInfoValid;		// Indicating whether or not m_HostRouterInfo is valid.
        public string m_firmwareVersion;		// Firmware version NVM version + NVM version mode('F' = Final; 'R' = Reduced).
        public uint m_ProtocolVersion;			// Protocol version (reserved for internal use)
        /// <summary>
        /// These initializers only give the values seen before _Deserialize has run; _Deserialize
        /// reads every one of these fields.
        /// </summary>
        public bool m_hostSupportsExternalGPU=false;		// If set, this host supports external GPUs.
        public uint m_RTD3State=0;			// Operating system state when starting RTD3: 1 = RuntimeD3 0=Running
        public bool m_nativeEnabled=false;		// Indicates if Native mode is enabled or disabled by BIOS (for TGLU only)
        public bool m_preBootSupported=false;		// Indicates whether software authentication is supported by the platform
        public uint m_NumBootAcl=0;			// indicated the Number of Approved device that are connected at boot time from previous capabilities
        public uint m_securityLevel=0;		     // Security level of the host controller.
        public uint m_initializing;		     // If set (true), driver is initializing and not ready yet.
        public uint m_numOpenedDriverHandles;	     // Number of opened driver handles.
        /// <summary>
        /// Test a bit with (m_flags &amp; (uint)DeviceInfoFlags.kernelDmaProtectionEnabled) != 0.
        /// For example, 0x6 sets both kernelDmaProtectionEnabled and kernelDmaProtectionInfoValid,
        /// but not AutoConnectEnabled.
        /// </summary>
        public uint m_flags;			     // Miscellaneous flags - see DeviceInfoFlags.
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        /// <summary>
        /// Tags this record with structure version eVersion3 through the base constructor; every
        /// other record here passes its own version the same way.
        /// </summary>
        public DeviceInfo() : base((uint)_eStructVersion.eVersion3)
        {
        }

        /// <summary>
        /// Writes nothing and returns false, so DeviceInfo can be received but not sent through
        /// this API.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }

        /// <summary>
        /// Reads all 27 fields in the order they are declared. Because &amp; evaluates both sides,
        /// a failed read does not skip the rest, and the result is true only if every one of the 27
        /// reads returned true.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.Read(ref m_driverVersion) &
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

        /// <summary>
        /// Bit masks for DeviceInfo.m_flags. Each value is a distinct power of two, so any
        /// combination can be set in one word.
        /// </summary>
        [Flags]
        public enum DeviceInfoFlags
        {
            AutoConnectEnabled = 0x00000001,	// kernelDmaProtection setting will be read from pre-OS.
            kernelDmaProtectionEnabled = 0x00000002,	// Indicating if kernel DMA protection is enabled. If not, hotplug and safe mode are not working.
            kernelDmaProtectionInfoValid = 0x00000004,	// Indicates that kernelDmaProtectionEnabled setting is reflecting current Host behavior and not default value.

        }
    };

    /// <summary>
    /// Common prefix of the topology records. HostRouterInfo, EndPointInfo and
    /// InterDomainConnectionInfo each call this _Deserialize before their own fields, so each of
    /// those records starts with the route string and then the node type.
    /// </summary>
    class TopologyNodeInfo : IDriverApiData
    {
        public uint m_nodeType;	    // Node type.
        public byte[] m_routeString;		    // Node route string.

        /// <summary>
        /// Derived records pass their own structure version through this constructor, because this
        /// class has none of its own.
        /// </summary>
        public TopologyNodeInfo(uint dataVersion) : base(dataVersion) { }

        /// <summary>
        /// Reads the route string before m_nodeType, the reverse of the declaration order; the read
        /// order, not the declaration order, defines the layout.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_routeString) &
                inputStream.Read(ref m_nodeType);
        }
    };

    /// <summary>
    /// Host-router entry, read for each element of TopologyInfo's host-router list.
    /// </summary>
    class HostRouterInfo : TopologyNodeInfo
    {
        public string m_deviceId;				    // PCI device ID of the host controller.
        public bool m_hostSupportsExternalGPU;		    // If set, this host supports external GPUs.
        public bool m_RTD3Capable;			    // If set, this host Supports RTD3.
        public bool m_nativeEnabled;
        /// <summary>
        /// Held as a byte here, while DeviceInfo holds same-named values as bool and uint. The Read
        /// overload is picked by the field's type, so the two records read these values at
        /// different widths.
        /// </summary>
        public byte m_preBootSupported;		    // Indicates whether software authentication is supported by the platform
        public byte m_ProtocolVersion;			    // Protocol version (reserved for internal use)
        public byte m_NumBootAcl;			            // indicated the Number of Approved device that are connected at boot time from previous capabilities
        public uint m_securityLevel;		                    // Security level of the host controller.
        public byte m_NvmMajorVersion;
        public byte m_NvmMinorVersion;
        public bool m_AllowOnly1stDepthUsbDevice;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public HostRouterInfo() : base((uint)_eStructVersion.eVersion5) { }

        /// <summary>
        /// Reads the route string and node type through the base, then the 17 host-router fields in
        /// declaration order.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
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
    };

    /// <summary>
    /// Device entry. It fills TopologyInfo's end-point list and is also the single payload of six
    /// DriverEvent event codes.
    /// </summary>
    class EndPointInfo : TopologyNodeInfo
    {
        /// <summary>
        /// Values for m_state, numbered from 0 in listed order, so Tunneled is 4 and Error is 7.
        /// m_state is a uint, so compare it against a cast such as (uint)State.Tunneled.
        /// </summary>
        public enum State
        {
            Connected = 0,
            UpstreamNotTunneled,
            WaitingForUserApproval,
            Tunneling,
            Tunneled,
            Rejected,
            UpdatingFirmware,
            Error,
        };

        public string m_modelName;				// Model name of the device.
        public string m_vendorName;				// Vendor name of the device.
        public bool m_DeviceCertifiedForWindows;	// Indicating if device is Windows certified.
        public bool m_LinkAggregated;			// Indicating if the connection to the end point is with a link aggregation.
        public bool m_FirstDepthDevice;			// Indicating if it's a first depth device.
        public bool m_LaneSpeed20G;			// TRUE: a 20G lane speed is used for the connection, else a 10G lane speed is used.
        /// <summary>
        /// Read with ReadByteVector. ApprovePciDeviceConnectionData and
        /// RemoveApprovedConnectionFromAcl write a byte array field of the same name.
        /// </summary>
        public byte[] m_uniqueID;
        /// <summary>
        /// Same type as ApprovePciDeviceConnectionData.m_ConnectionID, which that request writes as
        /// a single byte right after its unique ID.
        /// </summary>
        public byte m_ConnectionID;
        public bool m_Approved;
        public bool m_Rejected;
        public bool m_Boot;
        public byte m_DeviceRejectionReason;
        public ushort m_vendorId;
        public ushort m_modelId;
        public byte m_controllerNum;
        public byte m_numOfControllers;
        public bool m_RTD3Supported;
        public bool m_externalGpu;
        public string m_deviceId;				    // PCI device ID of the host controller.
        public string m_nvmVersion;
        /// <summary>
        /// Holds an EndPointInfo.State number as a raw uint.
        /// </summary>
        public uint m_state;
        public uint m_isInAcl;
        public uint m_devicePower;
        public uint m_securityLevel;
        public bool m_isUpdatable;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public EndPointInfo() : base((uint)_eStructVersion.eVersion5) { }

        /// <summary>
        /// Reads the shared prefix through the base, then 31 fields in declaration order. The
        /// unique ID is the only byte vector among them; the others use the Read overload matching
        /// their type.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                base._Deserialize(inputStream) &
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
    };

    /// <summary>
    /// Entry for a link to another host. It is read in TopologyInfo's inter-domain list and as the
    /// payload of the InterDomainConnected and InterDomainDisconnected events.
    /// </summary>
    class InterDomainConnectionInfo : TopologyNodeInfo
    {
        public bool m_approveRequired;				// Indicating if InterDomain requires user approval.
        public bool m_LinkAggregated;			// Indicating if the connection to the end point is with a link aggregation.
        public bool m_LaneSpeed20G;			// TRUE: a 20G lane speed is used for the connection, else a 10G lane speed is used.
        /// <summary>
        /// The four byte arrays are read one after another through ReadByteVector, in the order
        /// they are declared, right after the three bools.
        /// </summary>
        public byte[] m_RemoteHostRouterUniqueID;
        public byte[] m_LocalHostRouterUniqueID;
        public byte[] m_LocalRouteString;
        public byte[] m_RemoteRouteString;
        public uint m_state; // Wanted to use "mySate" but for consistency sake we use the cpp object name
        public string m_remoteHostName;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public InterDomainConnectionInfo() : base((uint)_eStructVersion.eVersion4) { }

        /// <summary>
        /// Values for m_state, numbered from 0: Idle 0, InHandshake 1, LoggedOut 2, Authenticating
        /// 3, Connected 4, Error 5.
        /// </summary>
        public enum State
        {
            Idle = 0,
            InHandshake,
            LoggedOut,
            Authenticating,
            Connected,
            Error
        };

        /// <summary>
        /// Reads the shared prefix through the base, then 15 fields in declaration order.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                base._Deserialize(inputStream) &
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
    };

    /// <summary>
    /// Whole topology snapshot: six reserved fields followed by three count-prefixed lists, in the
    /// order host routers, end points, inter-domain connections.
    /// </summary>
    class TopologyInfo : IDriverApiData
    {
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        /// <summary>
        /// The lists are created with the object, so they are never null. _Deserialize clears them
        /// first, so reading into a reused instance replaces the old contents instead of appending
        /// to them.
        /// </summary>
        public List<HostRouterInfo> m_hostRouters = new List<HostRouterInfo>();
        public List<EndPointInfo> m_endPoints = new List<EndPointInfo>();
        public List<InterDomainConnectionInfo> m_interDomainConnections = new List<InterDomainConnectionInfo>();

        public TopologyInfo() : base((uint)_eStructVersion.eVersion3) { }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            m_hostRouters.Clear(); m_endPoints.Clear();  m_interDomainConnections.Clear();
            // A single counter is shared by the three loops; each for statement resets it to 0.
            ulong i;
            // Reserved fields come first here, before any list. ApprovedConnectionsList reads its
            // list first, so the two layouts are not alike.
            bool b = inputStream.Read(ref m_reserved1); b &= inputStream.Read(ref m_reserved2); b &= inputStream.Read(ref m_reserved3);
            b &= inputStream.Read(ref m_reserved4); b &= inputStream.Read(ref m_reservedStr1); b &= inputStream.Read(ref m_reservedStr2);
            // Counts are read as 64-bit values. A count of 0 skips its loop and leaves that list
            // empty.
            ulong nHostRouters = 0;
            b &= inputStream.Read(ref nHostRouters);
            // Each element is read through its Deserialize rather than _Deserialize and is added
            // to the list whatever that call returns. The loop always runs the full count, and b
            // keeps any failure.
            for (i = 0; i < nHostRouters; i++)
            {
                HostRouterInfo hostRouter = new HostRouterInfo();
                b &= hostRouter.Deserialize(inputStream);
                m_hostRouters.Add(hostRouter);
            }
            // For example, counts of 1, 2 and 0 produce one host router, then two end points read
            // back to back, and an empty inter-domain list.
            ulong nEndpoints = 0;
            b &= inputStream.Read(ref nEndpoints);
            for (i = 0; i < nEndpoints; i++)
            {
                EndPointInfo endPointInfo = new EndPointInfo();
                b &= endPointInfo.Deserialize(inputStream);
                m_endPoints.Add(endPointInfo);
            }
            ulong nInterDomainConnections = 0;
            b &= inputStream.Read(ref nInterDomainConnections);
            for (i = 0; i < nInterDomainConnections; i++)
            {
                InterDomainConnectionInfo interDomainConnectionInfo = new InterDomainConnectionInfo();
                b &= interDomainConnectionInfo.Deserialize(inputStream);
                m_interDomainConnections.Add(interDomainConnectionInfo);
            }
            return b;
        }
    };

    /// <summary>
    /// Result of a firmware update, received as the payload of the FirmwareUpdateComplete event.
    /// </summary>
    class FirmwareUpdateCompleteInfo : IDriverApiData
    {
        /// <summary>
        /// Values for m_status, numbered from 0: Successful 0, ImagePrecheckFailed 1,
        /// WriteToNvmFailed 2, AuthenticationFailed 3, PowerCycleFailed 4.
        /// </summary>
        public enum Status
        {
            Successful = 0,
            ImagePrecheckFailed,           // Image pre-check failed, usually due to verification of the signature.
            WriteToNvmFailed,              // Writing content to NVM failed.
            AuthenticationFailed,          // Authentication failed, usually due to detached check.
            PowerCycleFailed,              // Power cycling failed.
        };

        public byte[] m_routeString;
        public uint m_status;
        public uint m_bytesWritten;			// Bytes written to NVM
        public uint m_imageLength;			// Size of the NVM FW image			
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public FirmwareUpdateCompleteInfo() : base((uint)_eStructVersion.eVersion1) { }

        /// <summary>
        /// Returns false without writing, so this record is receive-only.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }

        /// <summary>
        /// Layout: route string, then status, bytes written and image length, then the reserved
        /// fields.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_routeString) &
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
    };

    /// <summary>
    /// Notification from the driver: a numeric event code followed by the one payload that code
    /// selects.
    /// </summary>
    class DriverEvent : IDriverApiData
    {
        public Event m_event;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        /// <summary>
        /// After _Deserialize, at most one of these four is non-null. TopologyChanged sets
        /// m_topologyInfo, the six device events set m_endPointInfo, the two inter-domain events
        /// set m_interDomainConnectionInfo, and FirmwareUpdateComplete sets
        /// m_firmwareUpdateCompleteInfo.
        /// </summary>
        public TopologyInfo m_topologyInfo;
        public EndPointInfo m_endPointInfo;
        public InterDomainConnectionInfo m_interDomainConnectionInfo;
        public FirmwareUpdateCompleteInfo m_firmwareUpdateCompleteInfo;

        public DriverEvent() : base((uint)_eStructVersion.eVersion4) { }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Clears every payload first, so a reused instance never keeps the payload of an
            // earlier event.
            m_topologyInfo = null; m_endPointInfo = null; m_interDomainConnectionInfo = null; m_firmwareUpdateCompleteInfo = null;
            uint n = 0;
            // The code is read as a uint and cast straight to Event; a number outside the enum
            // still casts. For example, n = 3 gives ApproveDeviceRequired, so an EndPointInfo is
            // read next.
            bool b = inputStream.Read(ref n);
            m_event = (Event)n;
            b &= inputStream.Read(ref m_reserved1); b &= inputStream.Read(ref m_reserved2); b &= inputStream.Read(ref m_reserved3);
            b &= inputStream.Read(ref m_reserved4); b &= inputStream.Read(ref m_reservedStr1); b &= inputStream.Read(ref m_reservedStr2);
            // If any header read failed, this returns before reading a payload, so all four
            // payload fields stay null.
            if (!b) return false;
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
                // Unknown (0) and any unlisted number return false without reading further, so no
                // payload is set.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Numbered from 0 in listed order: Unknown 0, TopologyChanged 1, DeviceConnected 2,
        /// ApproveDeviceRequired 3, DeviceDisconncted 4, DeviceTunneled 5, InterDomainConnected 6,
        /// InterDomainDisconnected 7, FirmwareUpdateComplete 8, DeviceSecurityLevelMismatch 9,
        /// DeviceSL2ChallengeFailed 10. The switch in _Deserialize matches the incoming code
        /// against these numbers, so reordering them changes which payload is read.
        /// </summary>
        public enum Event
        {
            Unknown,
            TopologyChanged,
            DeviceConnected,
            ApproveDeviceRequired,
            DeviceDisconncted,
            DeviceTunneled,
            InterDomainConnected,
            InterDomainDisconnected,
            FirmwareUpdateComplete,
            DeviceSecurityLevelMismatch,
            DeviceSL2ChallengeFailed
        };
    };

    /// <summary>
    /// Base for outgoing requests that start with a type tag and a route string, ahead of whatever
    /// a derived class writes.
    /// </summary>
    class DeviceApiData : IDriverApiData
    {
        public enum Type
        {
            PciDeviceConnectionConfig
        };
        public byte[] m_routeString;
        /// <summary>
        /// Set by derived constructors. PciDeviceConnectionConfig is the only value and is written
        /// as uint 0.
        /// </summary>
        protected Type m_type;

        public DeviceApiData(uint version) : base(version) { }

        /// <summary>
        /// Returns false, so these requests can be written but not read back.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }

        /// <summary>
        /// Writes m_type widened to uint and then the route string through WriteField. It does not
        /// call the IDriverApiData base, so nothing precedes the tag.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.Write((uint)m_type)
                & outputStream.WriteField(m_routeString);
        }
    };

    /// <summary>
    /// Request that sets the approval of a device connection, named by unique ID and connection ID,
    /// with the route string carried by DeviceApiData.
    /// </summary>
    class ApprovePciDeviceConnectionData : DeviceApiData
    {
        /// <summary>
        /// Written as a uint: Rejected 0, ApprovedOnce 1, ApprovedAlways 2,
        /// ApprovedAlwaysAddToPreBoot 3.
        /// </summary>
        public enum ApprovalTypes
        {
            Rejected = 0,
            ApprovedOnce,
            ApprovedAlways,
            ApprovedAlwaysAddToPreBoot
        };

        public byte[] m_uniqueID;
        public byte m_ConnectionID;
        public ApprovalTypes m_approvalType;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// The reserved strings default to the text Reserved, so they are written non-null without
        /// the caller setting them.
        /// </summary>
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        /// <summary>
        /// Sets the tag that DeviceApiData._Serialize writes first.
        /// </summary>
        public ApprovePciDeviceConnectionData() : base((uint)_eStructVersion.eVersion3)
        {
            m_type = Type.PciDeviceConnectionConfig;
        }

        /// <summary>
        /// Layout: type tag and route string from the base, then the unique ID, the connection ID
        /// as one byte, the approval type as a uint (ApprovedAlways becomes 2), and the reserved
        /// fields.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                base._Serialize(outputStream) &
                outputStream.WriteField(m_uniqueID) &
                outputStream.Write(m_ConnectionID) &
                outputStream.Write((uint)m_approvalType) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }
    };

    /// <summary>
    /// Request that carries a unique ID and reserved fields. It can be written but not read.
    /// </summary>
    class RemoveApprovedConnectionFromAcl : IDriverApiData
    {
        public byte[] m_uniqueID;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public RemoveApprovedConnectionFromAcl() : base((uint)_eStructVersion.eVersion1) { }

        /// <summary>
        /// Starts with whatever IDriverApiData._Serialize writes, then the unique ID and the six
        /// reserved fields. Unlike ApprovePciDeviceConnectionData, there is no type tag or route
        /// string.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                base._Serialize(outputStream) & outputStream.WriteField(m_uniqueID) &
                outputStream.Write(m_reserved1) & outputStream.Write(m_reserved2) & outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) & outputStream.Write(m_reservedStr1) & outputStream.Write(m_reservedStr2);
        }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    };

    /// <summary>
    /// One entry of ApprovedConnectionsList. It is read in the order unique ID, model name, vendor
    /// name, the pre-boot bool and then the reserved fields.
    /// </summary>
    class ApprovedConnectionInfo : IDriverApiData
    {
        public byte[] m_uniqueID;
        public string m_modelName;
        public string m_vendorName;
        public bool m_inPreBoot;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public ApprovedConnectionInfo() : base((uint)_eStructVersion.eVersion2) { }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_uniqueID) & inputStream.Read(ref m_modelName) & inputStream.Read(ref m_vendorName) &
                inputStream.Read(ref m_inPreBoot) & inputStream.Read(ref m_reserved1) & inputStream.Read(ref m_reserved2) &
                inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4) & inputStream.Read(ref m_reservedStr1) &
                inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// List of ApprovedConnectionInfo entries received from the driver.
    /// </summary>
    class ApprovedConnectionsList : IDriverApiData
    {
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        public List<ApprovedConnectionInfo> m_approvedConnections = new List<ApprovedConnectionInfo>();

        public ApprovedConnectionsList() : base((uint)_eStructVersion.eVersion1) { }

        /// <summary>
        /// Unlike TopologyInfo, the count-prefixed list comes before the reserved fields, so the
        /// list is read first. A count of 0 leaves the list empty and goes straight to the reserved
        /// fields.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            bool b = true; ulong i;
            // Cleared first, so reusing an instance replaces the earlier entries instead of adding
            // to them.
            m_approvedConnections.Clear();
            ulong nConns = 0;
            b &= inputStream.Read(ref nConns);
            for (i = 0; i < nConns; i++)
            {
                ApprovedConnectionInfo conn = new ApprovedConnectionInfo();
                b &= conn.Deserialize(inputStream);
                m_approvedConnections.Add(conn);
            }
            b &= inputStream.Read(ref m_reserved1);
            b &= inputStream.Read(ref m_reserved2);
            b &= inputStream.Read(ref m_reserved3);
            b &= inputStream.Read(ref m_reserved4);
            b &= inputStream.Read(ref m_reservedStr1);
            b &= inputStream.Read(ref m_reservedStr2);
            return b;
        }
    };

    /// <summary>
    /// Request that sends a firmware image to the node at m_routeString.
    /// </summary>
    class FirmwareUpdateInfo : IDriverApiData
    {
        public byte[] m_routeString;
        public bool m_skipPreChecks;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// Declared before the reserved strings but written after them, as the last field of the
        /// request.
        /// </summary>
        public byte[] m_image;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public FirmwareUpdateInfo() : base((uint)_eStructVersion.eVersion2) { }

        /// <summary>
        /// Layout: route string, skip flag, four reserved numbers, two reserved strings, then the
        /// image bytes. Both byte arrays go through WriteField.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.WriteField(m_routeString) &
                outputStream.Write(m_skipPreChecks) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2) &
                outputStream.WriteField(m_image);
        }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    };

    /// <summary>
    /// Query carrying only a route string. FirmwareUpdateStatusOutput reads back a route string
    /// followed by a state and two byte counts.
    /// </summary>
    class FirmwareUpdateStatusInput : IDriverApiData
    {
        public byte[] m_routeString;

        public FirmwareUpdateStatusInput() : base((uint)_eStructVersion.eVersion1) { }

        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.WriteField(m_routeString);
        }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    };

    class FirmwareUpdateStatusOutput : IDriverApiData
    {
        /// <summary>
        /// Values for m_state, numbered from 0: Idle 0, WritingToNvm 1, Authenticating 2,
        /// PowerCycling 3, Error 4, AuthenticationError 5.
        /// </summary>
        public enum State
        {
            Idle = 0,      // No firmware update operation in progress.
            WritingToNvm,  // In progress writing image to NVM storage.
            Authenticating,	// Update completed, authenticating new FW image.
            PowerCycling,	// Update completed, power cycling host router.
            Error,	// Error during update.
            AuthenticationError,
        };

        public byte[] m_routeString;
        public uint m_state;			// see State enum.
        public uint m_bytesWritten;			// Bytes written to NVM
        public uint m_imageLength;			// Size of the NVM FW image			

        public FirmwareUpdateStatusOutput() : base((uint)_eStructVersion.eVersion2) { }

        /// <summary>
        /// Reads four fields and no reserved fields, unlike most received records here.
        /// </summary>
        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_routeString) &
                inputStream.Read(ref m_state) &
                inputStream.Read(ref m_bytesWritten) &
                inputStream.Read(ref m_imageLength);
        }

        /// <summary>
        /// Returns false, so this reply is receive-only.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }
    };

    /// <summary>
    /// Input of an I2C read: route string, port, offset and length. Both methods use the same field
    /// order, so what _Serialize writes matches what _Deserialize expects.
    /// </summary>
    class I2cAccessIoctlReadInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public uint m_port;
        public uint m_offset;
        public uint m_length;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public I2cAccessIoctlReadInputData() : base((uint)_eStructVersion.eVersion1) { }

        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.WriteField(m_routeString) &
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

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_routeString) &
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
    };

    /// <summary>
    /// Output of an I2C read: the data bytes followed by reserved fields, in the same order in both
    /// directions.
    /// </summary>
    class I2cAccessIoctlReadOutputData : IDriverApiData
    {
        public byte[] m_data;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public I2cAccessIoctlReadOutputData() : base((uint)_eStructVersion.eVersion1) { }

        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.WriteField(m_data) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_data) &
                inputStream.Read(ref m_reserved1) &
                inputStream.Read(ref m_reserved2) &
                inputStream.Read(ref m_reserved3) &
                inputStream.Read(ref m_reserved4) &
                inputStream.Read(ref m_reservedStr1) &
                inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// Input of an I2C write. The data byte array sits between the offset and the reserved fields,
    /// in both methods.
    /// </summary>
    class I2cAccessIoctlWriteInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public uint m_port;
        public uint m_offset;
        public byte[] m_data;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public I2cAccessIoctlWriteInputData() : base((uint)_eStructVersion.eVersion1) { }

        /// <summary>
        /// Writes the route string and the data through WriteField; the port and offset are written
        /// as uints.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.WriteField(m_routeString) &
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

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_routeString) &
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
    };

    /// <summary>
    /// Input of an NVM read: route string, offset and length, then reserved fields, in the same
    /// order for writing and reading.
    /// </summary>
    class ReadNvmIoctlInputData : IDriverApiData
    {
        public byte[] m_routeString;
        public uint m_offset;
        public uint m_length;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public ReadNvmIoctlInputData() : base((uint)_eStructVersion.eVersion1) { }

        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.WriteField(m_routeString) &
                outputStream.Write(m_offset) &
                outputStream.Write(m_length) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_routeString) &
                inputStream.Read(ref m_offset) &
                inputStream.Read(ref m_length) &
                inputStream.Read(ref m_reserved1) &
                inputStream.Read(ref m_reserved2) &
                inputStream.Read(ref m_reserved3) &
                inputStream.Read(ref m_reserved4) &
                inputStream.Read(ref m_reservedStr1) &
                inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// Output of an NVM read: the data bytes, then reserved fields, in the same order in both
    /// directions.
    /// </summary>
    class ReadNvmIoctlOutputData : IDriverApiData
    {
        public byte[] m_data;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public ReadNvmIoctlOutputData() : base((uint)_eStructVersion.eVersion1) { }

        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                outputStream.WriteField(m_data) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return
                inputStream.ReadByteVector(ref m_data) &
                inputStream.Read(ref m_reserved1) &
                inputStream.Read(ref m_reserved2) &
                inputStream.Read(ref m_reserved3) &
                inputStream.Read(ref m_reserved4) &
                inputStream.Read(ref m_reservedStr1) &
                inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// Request carrying a route string. It can be written but not read.
    /// </summary>
    class GetRouterNvmVersionInput : IDriverApiData
    {
        public byte[] m_routeString;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public GetRouterNvmVersionInput() : base((uint)_eStructVersion.eVersion1) { }
        /// <summary>
        /// Unlike the I2C and NVM inputs above, this starts with whatever IDriverApiData._Serialize
        /// writes, then the route string and the reserved fields.
        /// </summary>
        override public bool _Serialize(DriverApiOutputStream outputStream)
        {
            return
                base._Serialize(outputStream) &
                outputStream.WriteField(m_routeString) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }

        override public bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    };

}
