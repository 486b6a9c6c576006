/*
 * Defines the records exchanged with the version 7.5 driver API. Each class derived from
 * IDriverApiData reads its fields from a DriverApiInputStream in _Deserialize, writes them to a
 * DriverApiOutputStream in _Serialize, or returns false for a direction it does not handle. The
 * order of calls in those methods is the layout on the stream, so reads and writes must keep the
 * exact sequence shown. Records nest: DriverEvent reads a header and an event code, then hands the
 * rest to TopologyInfo, EndPointInfo, InterDomainConnectionInfo or FirmwareUpdateCompleteInfo.
 * TopologyInfo reads counted lists of the three node kinds, all of which start with the route
 * string and node type that TopologyNodeInfo reads. Request records are filled by the caller and
 * written out, and a version check and a marshaling helper handle fixed-layout data.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;


namespace tbt_drivers_api_7_5
{
    #region Data Structures

    /// <summary>
    /// Sequential layout with Pack = 1 marshals fields in declaration order with no padding between
    /// them, so the marshaled size is the plain sum of the field sizes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class DriverApiVersion_7_5 : tbt_drivers_api.DriverApiVersion
    {
        /// <summary>
        /// The version pair the records in this namespace are laid out for; both fields are static
        /// and mutable, so assigning either one changes what IsCompatible accepts for every
        /// instance.
        /// </summary>
        public static uint MAJOR_API_VERSION = 7;
        public static uint MINOR_API_VERSION = 5;

        /// <summary>
        /// Accepts only an exact match on both the inherited major and minor values: 7.5 passes,
        /// while 7.4 or 7.6 fails, because no range or forward compatibility is allowed.
        /// </summary>
        public bool IsCompatible()
        {
            if (major == MAJOR_API_VERSION && minor == MINOR_API_VERSION)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Utility function to convert between byte arrays and structure data
    /// </summary>
    internal static class Convert
    {
        /// <summary>
        /// Convert byte array to structure.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arr">The buffer to parse</param>
        /// <returns>Structure data from the array data.</returns>
        public static T ByteArrayToStructure<T>(byte[] arr) // Buffer to Struct
        {
            // The size comes from T's marshaled layout, not from arr.Length, so arr must hold at
            // least that many bytes or Marshal.Copy throws; extra bytes are ignored. For example,
            // a 12-byte T read from a 16-byte array uses bytes 0 to 11 only.
            int Size = Marshal.SizeOf<T>();
            IntPtr ptr = Marshal.AllocHGlobal(Size);
            Marshal.Copy(arr, 0, ptr, Size);
            // PtrToStructure builds a new T from the unmanaged copy, so the returned value does
            // not depend on the temporary buffer freed on the next line.
            T returnStruct = Marshal.PtrToStructure<T>(ptr);
            Marshal.FreeHGlobal(ptr);

            return returnStruct;
        }

        /// <summary>
        /// Convert structure to Buffer.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns>Byte Array from the Sstruct data.</returns>
        public static byte[] StructureToByteArray<T>(T obj) // Struct to Buffer
        {
            // The result is exactly Marshal.SizeOf<T>() bytes long, which is the length
            // ByteArrayToStructure<T> expects back for the same type.
            int Size = Marshal.SizeOf<T>();
            byte[] bytes = new byte[Size];
            IntPtr ptr = Marshal.AllocHGlobal(Size);
            // Marshals obj into the freshly allocated unmanaged buffer using T's declared layout;
            // the bytes are copied out to the managed array before the buffer is freed.
            Marshal.StructureToPtr(obj, ptr, true);
            Marshal.Copy(ptr, bytes, 0, Size);
            Marshal.FreeHGlobal(ptr);
            return bytes;
        }
    }

    #endregion

    #region Outputs

    /// <summary>
    /// DeviceInfo
    /// The response from querying the device information details
    /// </summary>
    internal class DeviceInfo : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// These fields are filled in the order _Deserialize reads them, not by name, so moving one
        /// Read call shifts which incoming value lands in which field.
        /// </summary>
        public String m_driverVersion;
        public String m_driverBuildTime;
        public String m_driverBuildDate;
        public String m_driverBuildGitHash;
        public String m_driverBuildConfiguration;
        public String m_driverBuildPlatform;
        public String m_hostControllerName;
        public uint m_hostControllerDeviceId;
        public String m_busDeviceFunction;
        public uint m_numberOfPorts;
        public uint m_thunderboltGeneration;
        public bool m_inSafeMode;
        public bool m_hostRouterInfoValid;
        public String m_firmwareVersion;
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
        public String m_reservedStr1;
        public String m_reservedStr2;

        /// <summary>
        /// Combinable bit values; for example, 0x3 means AutoConnectEnabled and
        /// kernelDmaProtectionEnabled are both set, and 0x4 alone means only
        /// kernelDmaProtectionInfoValid.
        /// </summary>
        [Flags]
        public enum DeviceInfoFlags
        {
            AutoConnectEnabled = 0x1,
            kernelDmaProtectionEnabled = 0x2,
            kernelDmaProtectionInfoValid = 0x4
        }
        /// <summary>
        /// Passes struct version 3 to the base class; every record type in this file hands its own
        /// struct version to the base constructor this way.
        /// </summary>
        public DeviceInfo() : base((uint)_eStructVersion.eVersion3)
        {
        }


        /// <summary>
        /// Writing is not supported for this record and always reports failure without touching the
        /// stream.
        /// </summary>
        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            return false;
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // The non-short-circuit & runs every Read in sequence even after one fails, so all 27
            // fields are attempted and the result is true only when every read succeeds. Each Read
            // overload is chosen by the field's declared type, so changing a field's type changes
            // how it is read.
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
    };

    /// <summary>
    /// TopologyNodeInfo
    /// The topology node interface.
    /// </summary>
    internal class TopologyNodeInfo : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// The node type is read after the route string even though it is declared first; only the
        /// call order in _Deserialize defines the layout.
        /// </summary>
        public uint m_nodeType;
        public byte[] m_routeString;

		/// <summary>
		/// Takes the struct version from the subclass, so HostRouterInfo, EndPointInfo and
		/// InterDomainConnectionInfo can each pass their own version.
		/// </summary>
		public TopologyNodeInfo(uint dataVersion) : base(dataVersion)
		{
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Reads the route string and then the node type; the subclasses call this first, so
            // these two values lead every node record they read.
            return inputStream.ReadByteVector(ref m_routeString) & inputStream.Read(ref m_nodeType);
        }
    }

    /// <summary>
    /// HostRouterInfo
    /// </summary>
    internal class HostRouterInfo : TopologyNodeInfo
    {
        public string m_deviceId;
        public bool m_hostSupportsExternalGPU;
        public bool m_RTD3Capable;
        public bool m_nativeEnabled;
        /// <summary>
        /// Declared as byte where the matching DeviceInfo fields are bool or uint, which selects a
        /// different Read overload; changing the type here changes the record layout.
        /// </summary>
        public byte m_preBootSupported;
        public byte m_ProtocolVersion;
        public byte m_NumBootAcl;
        public uint m_securityLevel;
        public byte m_NvmMajorVersion;
        public byte m_NvmMinorVersion;
        public bool m_AllowOnly1stDepthUsbDevice;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public HostRouterInfo() : base((uint)_eStructVersion.eVersion5)
        {
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // The base route string and node type come first, then the 17 host-specific fields in
            // declaration order.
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
    /// EndPointInfo
    /// </summary>
    internal class EndPointInfo : TopologyNodeInfo
    {
        /// <summary>
        /// Values run from 0 to 7 in declaration order; m_state holds the raw uint and can be cast
        /// to this enum, so 4 gives Tunneled.
        /// </summary>
        public enum State
        {
            Connected = 0,        ///< Attached at the PCIe layer but not yet done to tunnel PCIe.
            UpstreamNotTunneled,  ///< in process of setting up PCIe tunnel when unplugging peripheral
            WaitingForUserApproval, ///< Needs user authorization
            Tunneling,            ///< Tunneled. PCIe is being set up.
            Tunneled,             ///< Fully setup.
            Rejected,             ///< User rejected the connection
            UpdatingFirmware,     ///< Updating firmware
            Error,                ///< Some Error such as attach fail.
        };
        public String m_modelName;
        public String m_vendorName;
        public bool m_DeviceCertifiedForWindows;
        public bool m_LinkAggregated;
        public bool m_FirstDepthDevice;
        public bool m_LaneSpeed20G;
        public byte[] m_uniqueID;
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
        public string m_deviceId;
        public string m_nvmVersion;
        /// <summary>
        /// Kept as a raw uint with no conversion when it is read, so values outside 0 to 7 are
        /// stored unchanged.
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

        public EndPointInfo() : base((uint)_eStructVersion.eVersion5)
        {
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // The order is the base route string and node type, then names, link flags, the unique
            // ID vector, identifiers, state and reserved fields. Any edit must keep this exact
            // sequence to stay aligned with the incoming data.
            return base._Deserialize(inputStream) &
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
    /// InterDomainConnectionInfo
    /// </summary>
    internal class InterDomainConnectionInfo : TopologyNodeInfo
    {
        /// <summary>
        /// Implicit numbering from 0 (Idle) to 5 (Error); m_state below holds the raw number rather
        /// than this enum.
        /// </summary>
        public enum State
        {
            Idle,                 ///< No connection
            InHandshake,          ///< password was accepted on both sides but still no connected
            LoggedOut,            ///< Password no longer valid, re-entering password will force to re-authenticate
            Authenticating,       ///< Exchanging keys for exclusive channel
            Connected,            ///< connection established
            Error                 ///< Connection terminated do to error
        };
        public bool m_approveRequired;
        public bool m_LinkAggregated;
        public bool m_LaneSpeed20G;
        /// <summary>
        /// The four byte vectors are read in the order remote unique ID, local unique ID, local
        /// route string, remote route string, so the local and remote order flips between the two
        /// pairs.
        /// </summary>
        public byte[] m_RemoteHostRouterUniqueID;
        public byte[] m_LocalHostRouterUniqueID;
        public byte[] m_LocalRouteString;
        public byte[] m_RemoteRouteString;
        public uint m_state;
        public String m_remoteHostName;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;


        public InterDomainConnectionInfo() : base((uint)_eStructVersion.eVersion4)
        {
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // After the base node fields, three flags are read, then the four byte vectors, then
            // the state, the remote host name and the reserved fields.
            return base._Deserialize(inputStream) &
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
    /// TopologyInfo
    /// </summary>
    internal class TopologyInfo : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// In this record the reserved header is read before the three lists, while
        /// ApprovedConnectionsList reads its reserved fields after its list.
        /// </summary>
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        /// <summary>
        /// The lists are created with the object and cleared at the start of each _Deserialize, so
        /// reusing an instance replaces its contents rather than appending to them.
        /// </summary>
        public List<HostRouterInfo> m_hostRouters = new List<HostRouterInfo>();
        public List<EndPointInfo> m_endPoints = new List<EndPointInfo>();
        public List<InterDomainConnectionInfo> m_interDomainConnections = new List<InterDomainConnectionInfo>();

        public TopologyInfo() : base((uint)_eStructVersion.eVersion3)
        {
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Clearing first stops a repeat call on the same object from keeping entries from an
            // earlier read.
            m_hostRouters.Clear();
            m_endPoints.Clear();
            m_interDomainConnections.Clear();

            // The &= pattern lets later reads still run after a failure, while any single failure
            // keeps ok false until the end.
            bool ok;
            ok = inputStream.Read(ref m_reserved1);
            ok &= inputStream.Read(ref m_reserved2);
            ok &= inputStream.Read(ref m_reserved3);
            ok &= inputStream.Read(ref m_reserved4);
            ok &= inputStream.Read(ref m_reservedStr1);
            ok &= inputStream.Read(ref m_reservedStr2);

            // Each section is preceded by its own 64-bit count; for example, counts 1, 2 and 0
            // produce one host router, two endpoints and no inter-domain entries.
            ulong itemsCount = 0;
            ok &= inputStream.Read(ref itemsCount);

            for (ulong i = 0; i < itemsCount; i++)
            {
                HostRouterInfo info = new HostRouterInfo();
                // Nested records are read through Deserialize rather than _Deserialize. Each item
                // is added to the list whether or not its read succeeded, and the loop always runs
                // for the full count.
                ok &= info.Deserialize(inputStream);
                m_hostRouters.Add(info);
            }

            // Reset before the next section's count is read, so each loop bound comes from its own
            // section.
            itemsCount = 0;
            ok &= inputStream.Read(ref itemsCount);

            for (ulong i = 0; i < itemsCount; i++)
            {
                EndPointInfo info = new EndPointInfo();
                ok &= info.Deserialize(inputStream);
                m_endPoints.Add(info);
            }

            itemsCount = 0;
            ok &= inputStream.Read(ref itemsCount);

            for (ulong i = 0; i < itemsCount; i++)
            {
                InterDomainConnectionInfo info = new InterDomainConnectionInfo();
                ok &= info.Deserialize(inputStream);
                m_interDomainConnections.Add(info);
            }
            return ok;
        }
    }

    /// <summary>
    /// FirmwareUpdateCompleteInfo
    /// </summary>
    internal class FirmwareUpdateCompleteInfo : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// Numbered from 0 (Successful) to 4 (PowerCycleFailed); m_status holds the raw uint value.
        /// </summary>
        public enum Status
        {
            Successful,
            ImagePrecheckFailed,
            WriteToNvmFailed,
            AuthenticationFailed,
            PowerCycleFailed
        };
        public byte[] m_routeString;
        public uint m_status;
        public uint m_bytesWritten;
        public uint m_imageLength;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public FirmwareUpdateCompleteInfo() : base((uint)_eStructVersion.eVersion1)
        {
        }

        /// <summary>
        /// Writing is not supported for this record and reports failure.
        /// </summary>
        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            return false;
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Reads the route string first, then status, bytes written, image length and the
            // reserved fields. The class does not derive from TopologyNodeInfo, so no node type is
            // read.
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
    /// DriverEvent
    /// </summary>
    internal class DriverEvent : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// Explicit values from 0 to 10; the code read from the stream selects which payload member
        /// _Deserialize fills.
        /// </summary>
        public enum Event
        {
            Unknown = 0,
            TopologyChanged = 1,
            DeviceConnected = 2,
            ApproveDeviceRequired = 3,
            DeviceDisconncted = 4,
            DeviceTunneled = 5,
            InterDomainConnected = 6,
            InterDomainDisconnected = 7,
            FirmwareUpdateComplete = 8,
            DeviceSecurityLevelMismatch = 9,
            DeviceSL2ChallengeFailed = 10
        };
        public Event m_event;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        /// <summary>
        /// After _Deserialize, at most one of these four members is non-null, and which one depends
        /// on m_event.
        /// </summary>
        public TopologyInfo m_topologyInfo;
        public EndPointInfo m_endPointInfo;
        public InterDomainConnectionInfo m_interDomainConnectionInfo;
        public FirmwareUpdateCompleteInfo m_firmwareUpdateCompleteInfo;

        public DriverEvent() : base((uint)_eStructVersion.eVersion4)
        {
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Resetting every payload first stops data from a previous event on the same object
            // from sitting beside the new one.
            m_topologyInfo = null;
            m_endPointInfo = null;
            m_interDomainConnectionInfo = null;
            m_firmwareUpdateCompleteInfo = null;

            uint eventId = 0;

            // The event code is read as a uint and cast with no range check, so an unlisted number
            // still becomes an Event value and ends up in the default case.
            bool ok = inputStream.Read(ref eventId);
            m_event = (Event)eventId;

            // All header reads run first, and a failure in any of them, including the event code
            // read, returns false before any payload is read.
            if (
                !(ok &
                inputStream.Read(ref m_reserved1) &
                inputStream.Read(ref m_reserved2) &
                inputStream.Read(ref m_reserved3) &
                inputStream.Read(ref m_reserved4) &
                inputStream.Read(ref m_reservedStr1) &
                inputStream.Read(ref m_reservedStr2)))
            {
                return false;
            }

            // The payload type depends on the event; for example, code 3 (ApproveDeviceRequired)
            // allocates an EndPointInfo and returns that object's read result.
            switch (m_event)
            {
                case Event.TopologyChanged: 
                {
                    m_topologyInfo = new TopologyInfo();
                    return m_topologyInfo.Deserialize(inputStream);
                }

                // Six device events share one EndPointInfo payload, so adding a device event here
                // needs no new payload type.
                case Event.DeviceConnected:
                case Event.ApproveDeviceRequired:
                case Event.DeviceDisconncted:
                case Event.DeviceTunneled:
                case Event.DeviceSecurityLevelMismatch:
                case Event.DeviceSL2ChallengeFailed:
                {
                    m_endPointInfo = new EndPointInfo();
                    return m_endPointInfo.Deserialize(inputStream);
                }

                case Event.InterDomainConnected:
                case Event.InterDomainDisconnected:
                {
                    m_interDomainConnectionInfo = new InterDomainConnectionInfo();
                    return m_interDomainConnectionInfo.Deserialize(inputStream);
                }

                case Event.FirmwareUpdateComplete:
                {
                    m_firmwareUpdateCompleteInfo = new FirmwareUpdateCompleteInfo();
                    return m_firmwareUpdateCompleteInfo.Deserialize(inputStream);
                }

                // Unknown (0) and any unlisted code return false after the header has been
                // consumed, and no payload is read.
                default:
                {
                    return false;
                }
            }
        }
    }

    #endregion

    #region Inputs


    /// <summary>
    /// Base class for device requests: it writes m_type as a uint and then the route string, and
    /// subclasses append their own fields after calling base._Serialize.
    /// </summary>
    internal class DeviceApiData : tbt_drivers_api.IDriverApiData
    {
        public enum Type
        {
            PciDeviceConnectionConfig = 0
        };
        public byte[] m_routeString;
        /// <summary>
        /// Protected, so only subclasses set it, as the ApprovePciDeviceConnectionData constructor
        /// does; if no subclass sets it, it keeps the default value 0.
        /// </summary>
        protected Type m_type;

        public DeviceApiData(uint version) : base(version)
        {
        }

        /// <summary>
        /// Reading is not supported for device requests and reports failure.
        /// </summary>
        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            return false;
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // Writes the type code and route string as the common header of every device request.
            return outputStream.Write((uint)m_type) &
                outputStream.WriteField(m_routeString);
        }
    }
    /// <summary>
    /// Device API data for querying PCIe connected endpoints data.
    /// </summary>
    internal class ApprovePciDeviceConnectionData : DeviceApiData
    {
        /// <summary>
        /// Rejected is 0, so a default-initialized m_approvalType means a rejection unless the
        /// caller sets another value.
        /// </summary>
        public enum ApprovalTypes
        {
            Rejected = 0,
            ApprovedOnce,
            ApprovedAlways,
            ApprovedAlwaysAddToPreBoot
        }

        public byte[] m_uniqueID;
        public byte m_ConnectionID;
        public ApprovalTypes m_approvalType;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// The reserved strings start non-null, so they are written with a value unless the caller
        /// replaces them.
        /// </summary>
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public ApprovePciDeviceConnectionData() : base((uint)_eStructVersion.eVersion3)
        {
            // Sets the header type code so the base _Serialize writes PciDeviceConnectionConfig
            // (0) first.
            m_type = Type.PciDeviceConnectionConfig;
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // The order on the stream is type, route string, unique ID, connection ID byte,
            // approval type widened to uint, four reserved uints and two reserved strings.
            return base._Serialize(outputStream) &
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
    /// A request carrying only a unique ID and reserved fields; _Serialize writes whatever the base
    /// class writes before its own fields.
    /// </summary>
    internal class RemoveApprovedConnectionFromAcl : tbt_drivers_api.IDriverApiData
    {
        public byte[] m_uniqueID;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public RemoveApprovedConnectionFromAcl() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            return base._Serialize(outputStream) &
                outputStream.WriteField(m_uniqueID) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }

        /// <summary>
        /// Reading is not supported for this request and reports failure.
        /// </summary>
        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// ApprovedConnectionInfo
    /// </summary>
    internal class ApprovedConnectionInfo : tbt_drivers_api.IDriverApiData
    {
        public byte[] m_uniqueID;
        public String m_modelName;
        public String m_vendorName;
        public bool m_inPreBoot;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        public ApprovedConnectionInfo() : base((uint)_eStructVersion.eVersion2)
        {
        }

        /// <summary>
        /// Reads the unique ID vector, model and vendor names, the pre-boot flag and the reserved
        /// fields, in that order; ApprovedConnectionsList reads one of these per list item.
        /// </summary>
        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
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

    internal class ApprovedConnectionsList : tbt_drivers_api.IDriverApiData
    {
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        public List<ApprovedConnectionInfo> m_approvedConnections = new List<ApprovedConnectionInfo>();

        public ApprovedConnectionsList() : base((uint)_eStructVersion.eVersion1)
        {
        }

        /// <summary>
        /// The count comes first, then the items, then the reserved trailer; a count of 0 reads no
        /// items and goes straight to the reserved fields.
        /// </summary>
        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            bool ok = true;
            // Clearing first makes a repeat call replace the list rather than append to it.
            m_approvedConnections.Clear();

            ulong itemsCount = 0;
            ok &= inputStream.Read(ref itemsCount);

            for (ulong i = 0; i < itemsCount; i++)
            {
                ApprovedConnectionInfo info = new ApprovedConnectionInfo();
                ok &= info.Deserialize(inputStream);
                // Each entry is added even if its own read failed, and the loop still runs for the
                // full count.
                m_approvedConnections.Add(info);
            }
            // The reserved fields come after the list here, the reverse of TopologyInfo, so the
            // two readers cannot share header code.
            ok &= inputStream.Read(ref m_reserved1);
            ok &= inputStream.Read(ref m_reserved2);
            ok &= inputStream.Read(ref m_reserved3);
            ok &= inputStream.Read(ref m_reserved4);
            ok &= inputStream.Read(ref m_reservedStr1);
            ok &= inputStream.Read(ref m_reservedStr2);
            return ok;
        }
    }

    /// <summary>
    /// FirmwareUpdateInfo
    /// </summary>
    internal class FirmwareUpdateInfo : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// Fields are sent in _Serialize order, not declaration order, which puts m_image last on
        /// the stream even though it is declared before the reserved strings.
        /// </summary>
        public byte[] m_routeString;
        public bool m_skipPreChecks;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public byte[] m_image;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public FirmwareUpdateInfo() : base((uint)_eStructVersion.eVersion2)
        {
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // The image is written after the reserved strings, so it is the final field of the
            // request.
            return outputStream.WriteField(m_routeString) &
                outputStream.Write(m_skipPreChecks) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2) &
                outputStream.WriteField(m_image);
        }

        /// <summary>
        /// Reading is not supported for this request and reports failure.
        /// </summary>
        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// FirmwareUpdateStatusInput
    /// </summary>
    internal class FirmwareUpdateStatusInput : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// Only the route string is sent; FirmwareUpdateStatusOutput reads a route string back
        /// together with a state and two counts.
        /// </summary>
        public byte[] m_routeString;

        public FirmwareUpdateStatusInput() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // The request body is the route string vector alone, with no reserved fields.
            return outputStream.WriteField(m_routeString);
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// FirmwareUpdateStatusOutput
    /// </summary>
    internal class FirmwareUpdateStatusOutput : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// Numbered from Idle (0) to AuthenticationError (5); m_state holds the raw uint value.
        /// </summary>
        public enum State
        {
            Idle = 0,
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

        public FirmwareUpdateStatusOutput() : base((uint)_eStructVersion.eVersion2)
        {
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Four reads in total with no reserved fields, unlike most records in this file.
            return inputStream.ReadByteVector(ref m_routeString) &
                inputStream.Read(ref m_state) &
                inputStream.Read(ref m_bytesWritten) &
                inputStream.Read(ref m_imageLength);
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // Writing is not supported for this record and reports failure.
            return false;
        }
    }

    /// <summary>
    /// I2cAccessIoctlReadInputData
    /// </summary>
    internal class I2cAccessIoctlReadInputData : tbt_drivers_api.IDriverApiData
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

        public I2cAccessIoctlReadInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // Writes the route string vector, then port, offset and length, four reserved uints
            // and two reserved strings.
            return outputStream.WriteField(m_routeString) &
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

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Uses the same field order as _Serialize, so a written instance reads back into the
            // same fields.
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
    /// I2cAccessIoctlReadOutputData
    /// </summary>
    internal class I2cAccessIoctlReadOutputData : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// The reserved strings default to non-null values, so writing an instance that the caller
        /// did not fill still sends text for them.
        /// </summary>
        public byte[] m_data;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1 = "Reserved";
        public string m_reservedStr2 = "Reserved";

        public I2cAccessIoctlReadOutputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // Writes the data vector first and then the reserved fields; _Deserialize reads them
            // back in the same order.
            return outputStream.WriteField(m_data) &
                outputStream.Write(m_reserved1) &
                outputStream.Write(m_reserved2) &
                outputStream.Write(m_reserved3) &
                outputStream.Write(m_reserved4) &
                outputStream.Write(m_reservedStr1) &
                outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_data) &
                inputStream.Read(ref m_reserved1) &
                inputStream.Read(ref m_reserved2) &
                inputStream.Read(ref m_reserved3) &
                inputStream.Read(ref m_reserved4) &
                inputStream.Read(ref m_reservedStr1) &
		inputStream.Read(ref m_reservedStr2);
        }
    }

    /// <summary>
    /// I2cAccessIoctlWriteInputData
    /// </summary>
    internal class I2cAccessIoctlWriteInputData : tbt_drivers_api.IDriverApiData
    {
        /// <summary>
        /// Carries two byte vectors: the route string first, and the data after the port and
        /// offset.
        /// </summary>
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

        public I2cAccessIoctlWriteInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public override bool _Serialize(tbt_drivers_api.DriverApiOutputStream outputStream)
        {
            // The order is route string, port, offset, data vector, four reserved uints and two
            // reserved strings.
            return outputStream.WriteField(m_routeString) &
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

        public override bool _Deserialize(tbt_drivers_api.DriverApiInputStream inputStream)
        {
            // Mirrors _Serialize call for call, so the order of the two byte vectors and the
            // scalars must change in both methods together.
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

    #endregion

}
