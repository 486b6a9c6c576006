/*
 * Defines the records passed to and from the Thunderbolt driver API. Each is a subclass of
 * IDriverApiData that moves its public fields to or from a stream one field at a time, in a fixed
 * order. Records from the driver override _Deserialize and read through DriverApiInputStream, and
 * requests override _Serialize and write through DriverApiOutputStream; many classes override the
 * other direction just to return false. DriverEvent reads a header and then picks one payload
 * record by its event code. TopologyInfo reads three counted lists whose elements all start with
 * the route string and node type read by TopologyNodeInfo. Per-field results are combined with &
 * or &=, so one false result reports any failed step without stopping the sequence.
 */
using System;
using System.Collections.Generic;
using tbt_drivers_api;

namespace tbt_drivers_api_7_7
{
    /// <summary>
    /// Shared head of the three topology node kinds; it fixes no version itself and passes on the
    /// one each subclass chooses, 5 for host routers and endpoints and 4 for inter-domain
    /// connections.
    /// </summary>
    internal class TopologyNodeInfo : IDriverApiData
    {
        public TopologyNodeInfo(uint dataVersion) : base(dataVersion)
        {
        }

        /// <summary>
        /// Raw 32-bit node kind as sent; nothing in this file maps it to a type, because
        /// TopologyInfo picks the class from the list an element belongs to.
        /// </summary>
        public uint m_nodeType;
        /// <summary>
        /// Filled by ReadByteVector, so its length is whatever the stream says; requests such as
        /// FirmwareUpdateInfo and ReadNvmIoctlInputData send a byte array of the same kind back
        /// with WriteField.
        /// </summary>
        public byte[] m_routeString;

        /// <summary>
        /// The route string comes first and the node type second; every subclass reads its own
        /// fields after these two, so this order fixes the start of each node record.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The route string's read result seeds succeeded, and the node type's result is folded
            // in with &=, so both reads run even if the first fails.
            bool succeeded = inputStream.ReadByteVector(ref m_routeString);
            succeeded &= inputStream.Read(ref m_nodeType);
            return succeeded;
        }
    }

    /// <summary>
    /// Host router record at version 5; after the shared route string and node type it carries the
    /// host's identity, capability flags, security level and NVM version bytes.
    /// </summary>
    internal class HostRouterInfo : TopologyNodeInfo
    {
        public HostRouterInfo() : base((uint)_eStructVersion.eVersion5)
        {
        }

        public String m_deviceId;

        public bool m_hostSupportsExternalGPU;
        public bool m_RTD3Capable;
        public bool m_nativeEnabled;

        public byte m_preBootSupported;
        public byte m_ProtocolVersion;
        public byte m_NumBootAcl;

        /// <summary>
        /// Raw 32-bit level as sent; it is not mapped to any enum here.
        /// </summary>
        public uint m_securityLevel;

        /// <summary>
        /// The NVM version arrives as two separate bytes, major then minor; bytes 3 and 2 read in
        /// this order give major 3 and minor 2, and swapping the reads would swap the stored
        /// values.
        /// </summary>
        public byte m_NvmMajorVersion;
        public byte m_NvmMinorVersion;

        public bool m_AllowOnly1stDepthUsbDevice;

        /// <summary>
        /// Four reserved integers and two reserved strings close the record; nothing in this file
        /// uses their values, but they must still be read so the stream reaches the start of the
        /// next record.
        /// </summary>
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// Unlike the request classes, these strings have no "Reserved" default and stay null until
        /// a read fills them.
        /// </summary>
        public String m_reservedStr1;
        public String m_reservedStr2;

        /// <summary>
        /// The field order must match the driver's record exactly, because each Read takes its
        /// value from the current stream position and one misplaced field shifts every field after
        /// it.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Failures are combined with &=, so reading continues after an error and only the
            // final result reports it.
            bool succeeded = base._Deserialize(inputStream);

            // By this point the base has consumed the route string and node type, so the
            // host-specific fields start right after them.
            succeeded &= inputStream.Read(ref m_deviceId);
            // The Read overload is chosen by each field's declared type, so changing a field's
            // type changes which Read runs and can move every field after it.
            succeeded &= inputStream.Read(ref m_hostSupportsExternalGPU);
            succeeded &= inputStream.Read(ref m_RTD3Capable);
            succeeded &= inputStream.Read(ref m_nativeEnabled);
            succeeded &= inputStream.Read(ref m_preBootSupported);
            succeeded &= inputStream.Read(ref m_ProtocolVersion);
            succeeded &= inputStream.Read(ref m_NumBootAcl);
            succeeded &= inputStream.Read(ref m_securityLevel);
            succeeded &= inputStream.Read(ref m_NvmMajorVersion);
            succeeded &= inputStream.Read(ref m_NvmMinorVersion);
            succeeded &= inputStream.Read(ref m_AllowOnly1stDepthUsbDevice);
            succeeded &= inputStream.Read(ref m_reserved1);
            succeeded &= inputStream.Read(ref m_reserved2);
            succeeded &= inputStream.Read(ref m_reserved3);
            succeeded &= inputStream.Read(ref m_reserved4);
            succeeded &= inputStream.Read(ref m_reservedStr1);
            succeeded &= inputStream.Read(ref m_reservedStr2);

            return succeeded;
        }
    }
    /// <summary>
    /// An endpoint record carries version 5 and is read after the shared route string and node
    /// type.
    /// </summary>
    internal class EndPointInfo : TopologyNodeInfo
    {
        public EndPointInfo() : base((uint)_eStructVersion.eVersion5)
        {
        }
        /// <summary>
        /// Numbered from 0 in declaration order, Connected 0 through Error 7; a raw m_state of 4
        /// therefore casts to Tunneled, and 8 or more falls outside the named values.
        /// </summary>
        public enum State : int
        {
            Connected = 0,
            UpstreamNotTunneled,
            WaitingForUserApproval,
            Tunneling,
            Tunneled,
            Rejected,
            UpdatingFirmware,
            Error
        }

        public String m_modelName;
        public String m_vendorName;
        public bool m_DeviceCertifiedForWindows;
        public bool m_LinkAggregated;
        public bool m_FirstDepthDevice;
        public bool m_LaneSpeed20G;
        /// <summary>
        /// ApprovePciDeviceConnectionData and RemoveApprovedConnectionFromAcl carry a unique ID of
        /// the same byte-array type and write it with WriteField.
        /// </summary>
        public byte[] m_uniqueID;
        public byte m_ConnectionID;
        /// <summary>
        /// m_Approved and m_Rejected are two independent flags read one after the other; this code
        /// does not combine them into one value.
        /// </summary>
        public bool m_Approved;
        public bool m_Rejected;
        public bool m_Boot;
        /// <summary>
        /// Raw byte; no mapping to a reason enum exists in this file.
        /// </summary>
        public byte m_DeviceRejectionReason;
        /// <summary>
        /// Vendor and model IDs use the UInt16 overload of Read, unlike the uint fields further on;
        /// declaring them as uint would select a different Read and could shift every later field.
        /// </summary>
        public UInt16 m_vendorId;
        public UInt16 m_modelId;
        /// <summary>
        /// Controller number and controller count are single bytes; nothing here checks that the
        /// number is below the count.
        /// </summary>
        public byte m_controllerNum;
        public byte m_numOfControllers;
        public bool m_RTD3Supported;
        public bool m_externalGpu;
        public String m_deviceId;
        public String m_nvmVersion;
        /// <summary>
        /// Holds a raw State value as sent by the driver; it is not checked against the enum's
        /// range.
        /// </summary>
        public uint m_state;

        /// <summary>
        /// Read with the uint overload rather than the bool one used for the flags above it.
        /// </summary>
        public uint m_isInAcl;
        public uint m_devicePower;

        public uint m_securityLevel;

        public bool m_isUpdatable;

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        /// <summary>
        /// The unique ID is a length-prefixed byte vector, while the neighboring flags are single
        /// values, so the stream decides how far the unique ID extends.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            bool succeeded = base._Deserialize(inputStream);
            succeeded &= inputStream.Read(ref m_modelName);
            succeeded &= inputStream.Read(ref m_vendorName);
            succeeded &= inputStream.Read(ref m_DeviceCertifiedForWindows);
            succeeded &= inputStream.Read(ref m_LinkAggregated);
            succeeded &= inputStream.Read(ref m_FirstDepthDevice);
            succeeded &= inputStream.Read(ref m_LaneSpeed20G);
            succeeded &= inputStream.ReadByteVector(ref m_uniqueID);
            succeeded &= inputStream.Read(ref m_ConnectionID);
            succeeded &= inputStream.Read(ref m_Approved);
            succeeded &= inputStream.Read(ref m_Rejected);
            succeeded &= inputStream.Read(ref m_Boot);
            succeeded &= inputStream.Read(ref m_DeviceRejectionReason);
            succeeded &= inputStream.Read(ref m_vendorId);
            succeeded &= inputStream.Read(ref m_modelId);
            succeeded &= inputStream.Read(ref m_controllerNum);
            succeeded &= inputStream.Read(ref m_numOfControllers);
            succeeded &= inputStream.Read(ref m_RTD3Supported);
            succeeded &= inputStream.Read(ref m_externalGpu);
            succeeded &= inputStream.Read(ref m_deviceId);
            succeeded &= inputStream.Read(ref m_nvmVersion);
            // The state is read into the uint field, not into the State enum, so converting it is
            // left to whoever uses the record.
            succeeded &= inputStream.Read(ref m_state);
            succeeded &= inputStream.Read(ref m_isInAcl);
            succeeded &= inputStream.Read(ref m_devicePower);
            succeeded &= inputStream.Read(ref m_securityLevel);
            succeeded &= inputStream.Read(ref m_isUpdatable);
            succeeded &= inputStream.Read(ref m_reserved1);
            succeeded &= inputStream.Read(ref m_reserved2);
            succeeded &= inputStream.Read(ref m_reserved3);
            succeeded &= inputStream.Read(ref m_reserved4);
            succeeded &= inputStream.Read(ref m_reservedStr1);
            succeeded &= inputStream.Read(ref m_reservedStr2);

            return succeeded;
        }
    };

    /// <summary>
    /// An inter-domain record carries version 4 and adds both hosts' unique IDs and both route
    /// strings to the shared node fields.
    /// </summary>
    internal class InterDomainConnectionInfo : TopologyNodeInfo
    {
        public InterDomainConnectionInfo() : base((uint)_eStructVersion.eVersion4)
        {
        }

        /// <summary>
        /// Idle 0 through Error 5, so a raw m_state of 4 casts to Connected.
        /// </summary>
        public enum State : int
        {
            Idle = 0,
            InHandshake,
            LoggedOut,
            Authenticating,
            Connected,
            Error
        }

        /// <summary>
        /// The three flags come first, before the four byte vectors.
        /// </summary>
        public bool m_approveRequired;
        public bool m_LinkAggregated;
        public bool m_LaneSpeed20G;
        public byte[] m_RemoteHostRouterUniqueID;
        public byte[] m_LocalHostRouterUniqueID;
        public byte[] m_LocalRouteString;
        public byte[] m_RemoteRouteString;
        /// <summary>
        /// Holds a raw State value; values outside the enum are kept as they arrive.
        /// </summary>
        public uint m_state;
        public String m_remoteHostName;

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            bool succeeded = base._Deserialize(inputStream);
            succeeded &= inputStream.Read(ref m_approveRequired);
            succeeded &= inputStream.Read(ref m_LinkAggregated);
            succeeded &= inputStream.Read(ref m_LaneSpeed20G);
            // The unique IDs come remote then local, but the route strings come local then remote;
            // swapping either pair would put each value in the other field with no read failing.
            succeeded &= inputStream.ReadByteVector(ref m_RemoteHostRouterUniqueID);
            succeeded &= inputStream.ReadByteVector(ref m_LocalHostRouterUniqueID);
            succeeded &= inputStream.ReadByteVector(ref m_LocalRouteString);
            succeeded &= inputStream.ReadByteVector(ref m_RemoteRouteString);
            succeeded &= inputStream.Read(ref m_state);
            succeeded &= inputStream.Read(ref m_remoteHostName);
            succeeded &= inputStream.Read(ref m_reserved1);
            succeeded &= inputStream.Read(ref m_reserved2);
            succeeded &= inputStream.Read(ref m_reserved3);
            succeeded &= inputStream.Read(ref m_reserved4);
            succeeded &= inputStream.Read(ref m_reservedStr1);
            succeeded &= inputStream.Read(ref m_reservedStr2);
            return succeeded;
        }
    }

    /// <summary>
    /// Topology snapshot at version 3; it has no route string or node type of its own and keeps
    /// routers, endpoints and inter-domain connections in three separate lists.
    /// </summary>
    internal class TopologyInfo : IDriverApiData
    {
        public TopologyInfo() : base((uint)_eStructVersion.eVersion3)
        {
        }

        /// <summary>
        /// The lists are created with the object, so _Deserialize can clear them without a null
        /// check.
        /// </summary>
        public List<HostRouterInfo> m_hostRouters = new List<HostRouterInfo>();
        public List<EndPointInfo> m_endPoints = new List<EndPointInfo>();
        public List<InterDomainConnectionInfo> m_interDomainConnections = new List<InterDomainConnectionInfo>();

        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        /// <summary>
        /// The lists are cleared first so that deserializing the same instance again replaces its
        /// contents instead of adding to them.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            m_hostRouters.Clear();
            m_endPoints.Clear();
            m_interDomainConnections.Clear();

            // Here the reserved fields come before the lists, while ApprovedConnectionsList reads
            // its reserved fields after its list.
            bool succeeded = inputStream.Read(ref m_reserved1);
            succeeded &= inputStream.Read(ref m_reserved2);
            succeeded &= inputStream.Read(ref m_reserved3);
            succeeded &= inputStream.Read(ref m_reserved4);
            succeeded &= inputStream.Read(ref m_reservedStr1);
            succeeded &= inputStream.Read(ref m_reservedStr2);

            // Each list is preceded by its own 64-bit count; a count of zero leaves that list
            // empty and goes straight on to the next count.
            ulong count = 0;
            // The loop index is ulong to match the count; with counts 1, 2 and 0 the stream holds
            // count 1, one host router record, count 2, two endpoint records, then count 0 with
            // nothing after it.
            succeeded &= inputStream.Read(ref count);

            for (ulong i = 0; i < count; i++)
            {
                // A fresh instance per element keeps list entries from sharing fields; reusing one
                // object would refill it and add the same reference twice.
                HostRouterInfo info = new HostRouterInfo();
                // A failed element is still added to the list, so on failure the list can hold
                // partly filled entries and the caller must check the return value.
                succeeded &= info.Deserialize(inputStream);
                m_hostRouters.Add(info);
            }

            // The count is reset before each read so that a failed read leaves zero and that loop
            // is skipped.
            count = 0;
            succeeded &= inputStream.Read(ref count);

            for (ulong i = 0; i < count; i++)
            {
                EndPointInfo info = new EndPointInfo();
                // Endpoint elements go through the same Deserialize entry point as host routers,
                // so each one begins with its own route string and node type.
                succeeded &= info.Deserialize(inputStream);
                m_endPoints.Add(info);
            }

            count = 0;
            succeeded &= inputStream.Read(ref count);

            for (ulong i = 0; i < count; i++)
            {
                InterDomainConnectionInfo info = new InterDomainConnectionInfo();
                succeeded &= info.Deserialize(inputStream);
                m_interDomainConnections.Add(info);
            }

            return succeeded;
        }
    };

    /// <summary>
    /// Firmware update result at version 1; it starts with a route string like a node record, but
    /// it is not a TopologyNodeInfo, so no node type follows.
    /// </summary>
    internal class FirmwareUpdateCompleteInfo : IDriverApiData
    {
        public FirmwareUpdateCompleteInfo() : base((uint)_eStructVersion.eVersion1)
        {
        }

        /// <summary>
        /// Successful 0 through PowerCycleFailed 4; m_status is kept as a raw uint and is not cast
        /// here.
        /// </summary>
        public enum Status : int
        {
            Successful = 0,
            ImagePrecheckFailed,
            WriteToNvmFailed,
            AuthenticationFailed,
            PowerCycleFailed
        }

        public byte[] m_routeString;
        public uint m_status;
        /// <summary>
        /// Bytes written and image length are read in the same order as in
        /// FirmwareUpdateStatusOutput; for example 65536 of 65536 covers the whole image.
        /// </summary>
        public uint m_bytesWritten;
        public uint m_imageLength;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        /// <summary>
        /// This type only comes from the driver, so serializing it always fails.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            bool succeeded = inputStream.ReadByteVector(ref m_routeString);
            succeeded &= inputStream.Read(ref m_status);
            succeeded &= inputStream.Read(ref m_bytesWritten);
            succeeded &= inputStream.Read(ref m_imageLength);
            succeeded &= inputStream.Read(ref m_reserved1);
            succeeded &= inputStream.Read(ref m_reserved2);
            succeeded &= inputStream.Read(ref m_reserved3);
            succeeded &= inputStream.Read(ref m_reserved4);
            succeeded &= inputStream.Read(ref m_reservedStr1);
            succeeded &= inputStream.Read(ref m_reservedStr2);
            return succeeded;
        }
    }

    /// <summary>
    /// Driver notification at version 4: a fixed header with the event code and reserved fields,
    /// then at most one payload record chosen by that code.
    /// </summary>
    internal class DriverEvent : IDriverApiData
    {
        public DriverEvent() : base((uint)_eStructVersion.eVersion4)
        {
        }

        /// <summary>
        /// Numbered from 0 in declaration order, so TopologyChanged is 1, FirmwareUpdateComplete 8
        /// and DeviceSL2ChallengeFailed 10; a raw 8 therefore leads to a FirmwareUpdateCompleteInfo
        /// payload.
        /// </summary>
        public enum Event : int
        {
            Unknown = 0,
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
        }

        public Event m_event;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        /// <summary>
        /// After _Deserialize at most one of these four is non-null. When a payload read fails, its
        /// field still holds the partly filled object created for it, and the method returns false.
        /// </summary>
        public TopologyInfo m_topologyInfo;
        public EndPointInfo m_endPointInfo;
        public InterDomainConnectionInfo m_interDomainConnectionInfo;
        public FirmwareUpdateCompleteInfo m_firmwareUpdateCompleteInfo;

        /// <summary>
        /// The payload that follows the header depends on the event code, so the header must be
        /// read in full before the switch.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Stale payloads from an earlier event are cleared so only the field matching the new
            // event is set.
            m_topologyInfo = null;
            m_endPointInfo = null;
            m_interDomainConnectionInfo = null;
            m_firmwareUpdateCompleteInfo = null;

            // Starts at 0, the Unknown code, which no case of the switch handles.
            uint eventRaw = 0;
            bool succeeded = inputStream.Read(ref eventRaw);
            // Any 32-bit value is cast without checking; codes the enum does not name reach the
            // default branch.
            m_event = (Event)eventRaw;

            succeeded &= inputStream.Read(ref m_reserved1);
            succeeded &= inputStream.Read(ref m_reserved2);
            succeeded &= inputStream.Read(ref m_reserved3);
            succeeded &= inputStream.Read(ref m_reserved4);
            succeeded &= inputStream.Read(ref m_reservedStr1);
            succeeded &= inputStream.Read(ref m_reservedStr2);

            // Returns before the switch if the header failed, so a payload is never read from a
            // misaligned stream.
            if (!succeeded)
            {
                return false;
            }

            // The event code alone picks the payload; no separate tag is read to say which record
            // follows.
            switch (m_event)
            {
                case Event.TopologyChanged:
                    {
                        m_topologyInfo = new TopologyInfo();
                        // The payload's result becomes the result of the whole method, since
                        // reaching here means the header succeeded.
                        return m_topologyInfo.Deserialize(inputStream);
                    }
                // All of these device events carry a single endpoint record as their payload.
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
                        // Connect and disconnect of an inter-domain link share one record type, so
                        // m_event is the only way to tell them apart.
                        m_interDomainConnectionInfo = new InterDomainConnectionInfo();
                        return m_interDomainConnectionInfo.Deserialize(inputStream);
                    }
                case Event.FirmwareUpdateComplete:
                    {
                        m_firmwareUpdateCompleteInfo = new FirmwareUpdateCompleteInfo();
                        return m_firmwareUpdateCompleteInfo.Deserialize(inputStream);
                    }
                    
                // Unknown and unlisted event codes make deserialization fail, even though the
                // header was read.
                default:
                    break;
            }
            // Reached only through the default branch, because every named case returns from
            // inside its block.
            return false;
        }
    }

    /// <summary>
    /// Base type for per-device requests; the type code and route string are written first and
    /// subclasses append their own fields after them.
    /// </summary>
    internal class DeviceApiData : IDriverApiData
    {
        /// <summary>
        /// Type codes PciDeviceConnectionConfig 0 and InterDomainConnectionControl 1, set by
        /// ApprovePciDeviceConnectionData and InterDomainConnectionControlData.
        /// </summary>
        public enum Type : int
        {
            PciDeviceConnectionConfig = 0,
            InterDomainConnectionControl
        }

        public byte[] m_routeString;
        /// <summary>
        /// This class never assigns the field, so an instance whose constructor does not set it
        /// keeps the enum default of 0, PciDeviceConnectionConfig.
        /// </summary>
        protected Type m_type;

        /// <summary>
        /// Subclasses pass their own version: 3 for the PCI approval request and 1 for inter-domain
        /// control.
        /// </summary>
        public DeviceApiData(uint version) : base(version)
        {
        }

        /// <summary>
        /// Requests only go to the driver, so reading one back always fails.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }

        /// <summary>
        /// The type comes before the route string, and both writes run because &amp; does not
        /// short-circuit; this method does not call IDriverApiData._Serialize, so it writes nothing
        /// before the type itself.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The type is written as a 32-bit value, so the enum's int values must stay in step
            // with the driver's codes.
            return outputStream.Write((uint)(m_type))
                & outputStream.WriteField(m_routeString);
        }
    }

    /// <summary>
    /// PCI device approval request at version 3: the type code and route string from DeviceApiData,
    /// then the unique ID, connection ID and approval choice.
    /// </summary>
    internal class ApprovePciDeviceConnectionData : DeviceApiData
    {
        /// <summary>
        /// The type is set in the constructor so that the base serializer writes the PCI connection
        /// code.
        /// </summary>
        public ApprovePciDeviceConnectionData() : base((uint)_eStructVersion.eVersion3)
        {
            m_type = Type.PciDeviceConnectionConfig;
        }
        /// <summary>
        /// Rejected 0 through ApprovedAlwaysAddToPreBoot 3; as an enum field m_approvalType starts
        /// at 0, so a request sent without setting it asks for Rejected.
        /// </summary>
        public enum ApprovalTypes : int
        {
            Rejected = 0,
            ApprovedOnce,
            ApprovedAlways,
            ApprovedAlwaysAddToPreBoot
        }

        public byte[] m_uniqueID;
        /// <summary>
        /// Same byte type as EndPointInfo.m_ConnectionID, written with the byte overload of Write.
        /// </summary>
        public byte m_ConnectionID;
        public ApprovalTypes m_approvalType;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// The reserved strings default to "Reserved" so that non-null values are written when the
        /// caller does not set them.
        /// </summary>
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The base part goes first, so the type code and route string lead the record and the
            // unique ID follows; the approval enum is cast so the uint overload of Write is used.
            return base._Serialize(outputStream)
                & outputStream.WriteField(m_uniqueID)
                & outputStream.Write(m_ConnectionID)
                & outputStream.Write((uint)m_approvalType)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }
    }

    /// <summary>
    /// ACL removal request at version 1 that names the connection by unique ID alone, with no route
    /// string.
    /// </summary>
    internal class RemoveApprovedConnectionFromAcl : IDriverApiData
    {
        public RemoveApprovedConnectionFromAcl() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public byte[] m_uniqueID;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// As in the other requests, the reserved strings start as "Reserved", so Write gets null
        /// only if a caller assigns null.
        /// </summary>
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The base version header is written before the unique ID.
            return base._Serialize(outputStream)
                & outputStream.WriteField(m_uniqueID)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        /// <summary>
        /// Only sent to the driver, so reading one is refused.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// One approved-connection entry at version 2; in this file it is read only as an element of
    /// ApprovedConnectionsList.
    /// </summary>
    internal class ApprovedConnectionInfo : IDriverApiData
    {
        public ApprovedConnectionInfo() : base((uint)_eStructVersion.eVersion2)
        {
        }

        public byte[] m_uniqueID;
        public String m_modelName;
        public String m_vendorName;
        public bool m_inPreBoot;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Non-short-circuit & runs every read even after one fails, which keeps the stream
            // position the same whatever the outcome.
            return inputStream.ReadByteVector(ref m_uniqueID)
                & inputStream.Read(ref m_modelName)
                & inputStream.Read(ref m_vendorName)
                & inputStream.Read(ref m_inPreBoot)
                & inputStream.Read(ref m_reserved1)
                & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3)
                & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    };
    /// <summary>
    /// Container for the driver's approved-connection entries, at version 1.
    /// </summary>
    internal class ApprovedConnectionsList : IDriverApiData
    {
        public ApprovedConnectionsList() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public List<ApprovedConnectionInfo> m_approvedConnections = new List<ApprovedConnectionInfo>();
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        /// <summary>
        /// Unlike TopologyInfo, the count and list come first here and the reserved fields follow
        /// them.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            bool succeeded = true;
            // Cleared before reading so a reused instance does not keep entries from an earlier
            // call.
            m_approvedConnections.Clear();

            // With a count of 2, two ApprovedConnectionInfo records are read back to back and the
            // reserved integers start right after the second; with a count of 0 the reserved
            // integers come next.
            ulong count = 0;
            succeeded &= inputStream.Read(ref count);

            for (ulong i = 0; i < count; i++)
            {
                ApprovedConnectionInfo info = new ApprovedConnectionInfo();
                // A failed element is still added, as in TopologyInfo, so the list length equals
                // the count that was read.
                succeeded &= info.Deserialize(inputStream);
                m_approvedConnections.Add(info);
            }

            succeeded &= inputStream.Read(ref m_reserved1);
            succeeded &= inputStream.Read(ref m_reserved2);
            succeeded &= inputStream.Read(ref m_reserved3);
            succeeded &= inputStream.Read(ref m_reserved4);
            succeeded &= inputStream.Read(ref m_reservedStr1);
            succeeded &= inputStream.Read(ref m_reservedStr2);

            return succeeded;
        }
    };

    /// <summary>
    /// Firmware update request at version 2 carrying the route string, a skip-prechecks flag and
    /// the whole image.
    /// </summary>
    internal class FirmwareUpdateInfo : IDriverApiData
    {
        public FirmwareUpdateInfo() : base((uint)_eStructVersion.eVersion2)
        {
        }

        public byte[] m_routeString;
        public bool m_skipPreChecks;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// Declared before the reserved strings but written after them; only the order of the Write
        /// calls sets the layout.
        /// </summary>
        public byte[] m_image;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        /// <summary>
        /// The image is written last, after the reserved strings, so the variable-length payload
        /// ends the request.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // Unlike RemoveApprovedConnectionFromAcl, this method does not call base._Serialize,
            // so the route string is the first thing it writes.
            return outputStream.WriteField(m_routeString)
                & outputStream.Write(m_skipPreChecks)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2)
                & outputStream.WriteField(m_image);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// Status query at version 1 made of the route string alone.
    /// </summary>
    internal class FirmwareUpdateStatusInput : IDriverApiData
    {
        public FirmwareUpdateStatusInput() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public byte[] m_routeString;

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // A single WriteField, so the request succeeds or fails with that one write.
            return outputStream.WriteField(m_routeString);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// Firmware update status reply at version 2; it can only be read, and writing returns false.
    /// </summary>
    internal class FirmwareUpdateStatusOutput : IDriverApiData
    {
        public FirmwareUpdateStatusOutput() : base((uint)_eStructVersion.eVersion2)
        {
        }

        /// <summary>
        /// No underlying type is given, so it is int by the language default; Idle is 0 through
        /// AuthenticationError 5, and m_state holds the raw number.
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
        
        /// <summary>
        /// Values are read in this order: route string, state, bytes written, image length.
        /// Progress is the ratio of the last two; for example 32768 of 65536 bytes is 50%.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString)
                & inputStream.Read(ref m_state)
                & inputStream.Read(ref m_bytesWritten)
                & inputStream.Read(ref m_imageLength);
        }

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// I2C read request at version 1; unlike most requests it can also read itself back, in the
    /// same field order it writes.
    /// </summary>
    internal class I2cAccessIoctlReadInputData : IDriverApiData
    {
        public I2cAccessIoctlReadInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public byte[] m_routeString;
        public uint m_port;
        public uint m_offset;
        /// <summary>
        /// Number of bytes asked for; I2cAccessIoctlReadOutputData.m_data gets its length from the
        /// stream, and nothing here compares the two.
        /// </summary>
        public uint m_length;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        /// <summary>
        /// Asks to read m_length bytes starting at m_offset on the given port of the device at the
        /// route string.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_routeString)
                & outputStream.Write(m_port)
                & outputStream.Write(m_offset)
                & outputStream.Write(m_length)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        /// <summary>
        /// Mirrors _Serialize field by field, using ReadByteVector where the writer uses WriteField
        /// for the route string.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString)
                & inputStream.Read(ref m_port)
                & inputStream.Read(ref m_offset)
                & inputStream.Read(ref m_length)
                & inputStream.Read(ref m_reserved1)
                & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3)
                & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// I2C read result at version 1: the data bytes and then the reserved block, read and written
    /// in the same order.
    /// </summary>
    internal class I2cAccessIoctlReadOutputData : IDriverApiData
    {
        public I2cAccessIoctlReadOutputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        /// <summary>
        /// Filled by ReadByteVector, so its length is set by the stream, not by the m_length of any
        /// request.
        /// </summary>
        public byte[] m_data;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        /// <summary>
        /// These defaults apply only until _Deserialize replaces them with what the stream holds.
        /// </summary>
        public String m_reservedStr1 = "Reserved"; 
        public String m_reservedStr2 = "Reserved";

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_data)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_data)
                & inputStream.Read(ref m_reserved1)
                & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3)
                & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// I2C write request at version 1: route string, port, offset, then the data bytes.
    /// </summary>
    internal class I2cAccessIoctlWriteInputData : IDriverApiData
    {
        public I2cAccessIoctlWriteInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public byte[] m_routeString;
        public uint m_port;
        public uint m_offset;
        public byte[] m_data;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        /// <summary>
        /// The data length comes from the byte array itself, so no separate length field is
        /// written.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_routeString)
                & outputStream.Write(m_port)
                & outputStream.Write(m_offset)
                & outputStream.WriteField(m_data)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Reads the data as a byte vector in the same slot where the writer puts it, between
            // the offset and the reserved integers.
            return inputStream.ReadByteVector(ref m_routeString)
                & inputStream.Read(ref m_port)
                & inputStream.Read(ref m_offset)
                & inputStream.ReadByteVector(ref m_data)
                & inputStream.Read(ref m_reserved1)
                & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3)
                & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// NVM read request at version 1, laid out like the I2C read request but with no port field.
    /// </summary>
    internal class ReadNvmIoctlInputData : IDriverApiData
    {
        public ReadNvmIoctlInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public byte[] m_routeString;
        /// <summary>
        /// With offset 4096 and length 256 the request covers bytes 4096 through 4351.
        /// </summary>
        public uint m_offset;
        public uint m_length;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        /// <summary>
        /// Requests m_length bytes of NVM starting at m_offset from the device at the route string.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_routeString)
                & outputStream.Write(m_offset)
                & outputStream.Write(m_length)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_routeString)
                & inputStream.Read(ref m_offset)
                & inputStream.Read(ref m_length)
                & inputStream.Read(ref m_reserved1)
                & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3)
                & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// NVM read result at version 1: the data bytes followed by the reserved block, in the same
    /// order for reading and writing.
    /// </summary>
    internal class ReadNvmIoctlOutputData : IDriverApiData
    {
        public ReadNvmIoctlOutputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public byte[] m_data;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            return outputStream.WriteField(m_data)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return inputStream.ReadByteVector(ref m_data)
                & inputStream.Read(ref m_reserved1)
                & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3)
                & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1)
                & inputStream.Read(ref m_reservedStr2);
        }
    };

    /// <summary>
    /// Inter-domain control request at version 1, built on DeviceApiData, so its record starts the
    /// same way as the PCI approval request.
    /// </summary>
    internal class InterDomainConnectionControlData : DeviceApiData
    {
        /// <summary>
        /// The type is set so that the base serializer writes the inter-domain control code before
        /// the action.
        /// </summary>
        public InterDomainConnectionControlData() : base((uint)_eStructVersion.eVersion1)
        {
            m_type = Type.InterDomainConnectionControl;
        }
        /// <summary>
        /// Disconnect 0 and Reconnect 1; m_action starts at 0, so a request with no action set asks
        /// for Disconnect.
        /// </summary>
        public enum ActionTypes : int
        {
            Disconnect = 0,
            Reconnect
        }

        public ActionTypes m_action;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";
        
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // The action is cast to uint before writing, the same way the base writes the type
            // code.
            return base._Serialize(outputStream)
                & outputStream.Write((uint)m_action)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        /// <summary>
        /// Only sent to the driver, so reading one is refused.
        /// </summary>
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    }

    /// <summary>
    /// Topology query options at version 1; only writing is supported.
    /// </summary>
    internal class GetTopologyInfoExInputData : IDriverApiData
    {
        public GetTopologyInfoExInputData() : base((uint)_eStructVersion.eVersion1)
        {
        }

        public bool m_retrieveEndPointNvmVersion;
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public String m_reservedStr1 = "Reserved";
        public String m_reservedStr2 = "Reserved";

        /// <summary>
        /// The base version header is written before the flag.
        /// </summary>
        public override bool _Serialize(DriverApiOutputStream outputStream)
        {
            // After the base part the flag is written with the bool overload, followed by the same
            // reserved block as the other requests.
            return base._Serialize(outputStream)
                & outputStream.Write(m_retrieveEndPointNvmVersion)
                & outputStream.Write(m_reserved1)
                & outputStream.Write(m_reserved2)
                & outputStream.Write(m_reserved3)
                & outputStream.Write(m_reserved4)
                & outputStream.Write(m_reservedStr1)
                & outputStream.Write(m_reservedStr2);
        }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            return false;
        }
    };
}
