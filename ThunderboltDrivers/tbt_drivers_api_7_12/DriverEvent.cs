/*
 * Decodes driver event notifications. DriverEvent first reads a fixed header: the event code, four
 * reserved integers and two reserved strings. Then, based on the code, it reads at most one
 * payload: a TopologyInfo, an EndPointInfo, an inter-domain connection record or a firmware-update
 * result. TopologyInfo reads three lists, each preceded by a count. EndPointInfo reads its base
 * node fields first, then its own fields. Every read order has to match the byte layout the driver
 * produces, because fields carry no names.
 */
using System;
using System.Collections.Generic;
using tbt_drivers_api;

using EventType = tbt_drivers_api_7_12.DriverEvent.Event;

namespace tbt_drivers_api_7_12
{
    /// <summary>
    /// Snapshot of the whole topology: host routers, end points and inter-domain connections, read
    /// after six reserved header fields.
    /// </summary>
    class TopologyInfo : IDriverApiData
    {
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;
        
        public List<tbt_drivers_api_7_7.HostRouterInfo> m_hostRouters = new List<tbt_drivers_api_7_7.HostRouterInfo>();
        public List<EndPointInfo> m_endPoints = new List<EndPointInfo>();
        public List<tbt_drivers_api_7_7.InterDomainConnectionInfo> m_interDomainConnections = new List<tbt_drivers_api_7_7.InterDomainConnectionInfo>();

        /// <summary>
        /// The version value passed here goes to the IDriverApiData base constructor, where its use
        /// is not shown.
        /// </summary>
        public TopologyInfo() : base((uint)_eStructVersion.eVersion3) { }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Clearing the lists first stops a reused object from appending onto the results of an
            // earlier decode.
            m_hostRouters.Clear();
            m_endPoints.Clear();
            m_interDomainConnections.Clear();

            // The non-short-circuit &= means every read is still attempted after a failure. The
            // result is false if any single read failed.
            bool b = inputStream.Read(ref m_reserved1);
            b &= inputStream.Read(ref m_reserved2);
            b &= inputStream.Read(ref m_reserved3);
            b &= inputStream.Read(ref m_reserved4);
            b &= inputStream.Read(ref m_reservedStr1);
            b &= inputStream.Read(ref m_reservedStr2);

            UInt64 size = 0;
            // Each list is preceded by a 64-bit count. For example, a count of 2 reads two
            // HostRouterInfo records back to back before the next count.
            b &= inputStream.Read(ref size);
            for (UInt64 i = 0; i < size; ++i)
            {
                tbt_drivers_api_7_7.HostRouterInfo info = new tbt_drivers_api_7_7.HostRouterInfo();
                // An element whose Deserialize failed is still added. The failure shows only in
                // the returned flag.
                b &= info.Deserialize(inputStream);
                m_hostRouters.Add(info);
            }

            size = 0;
            b &= inputStream.Read(ref size);
            for (UInt64 i = 0; i < size; ++i)
            {
                EndPointInfo info = new EndPointInfo();
                b &= info.Deserialize(inputStream);
                m_endPoints.Add(info);
            }

            size = 0;
            b &= inputStream.Read(ref size);
            for (UInt64 i = 0; i < size; ++i)
            {
                tbt_drivers_api_7_7.InterDomainConnectionInfo info = new tbt_drivers_api_7_7.InterDomainConnectionInfo();
                b &= info.Deserialize(inputStream);
                m_interDomainConnections.Add(info);
            }
            return b;
        }
    };

    class DriverEvent : IDriverApiData
    {
        /// <summary>
        /// Each value is the numeric event code the driver sends, so the numbers must not change.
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
            DeviceSL2ChallengeFailed = 10,
            DriverAboutToRemove = 11,
        };

        public Event m_event;
        public UInt32 m_reserved1;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        public String m_reservedStr1;
        public String m_reservedStr2;

        public TopologyInfo m_topologyInfo;
        public EndPointInfo m_endPointInfo;
        public tbt_drivers_api_7_7.InterDomainConnectionInfo m_interDomainConnectionInfo;
        public tbt_drivers_api_7_7.FirmwareUpdateCompleteInfo m_firmwareUpdateCompleteInfo;

        public DriverEvent() : base((uint)_eStructVersion.eVersion4) { }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Clearing all payload references ensures that after a decode only the payload that
            // belongs to the current event is set.
            m_topologyInfo = null;
            m_endPointInfo = null;
            m_interDomainConnectionInfo = null;
            m_firmwareUpdateCompleteInfo = null;

            UInt32 eventType = 0;
            bool b = inputStream.Read(ref eventType);
            // A code with no matching name is still cast to Event and reaches the default case
            // below.
            m_event = (Event)eventType;
            b &= inputStream.Read(ref m_reserved1);
            b &= inputStream.Read(ref m_reserved2);
            b &= inputStream.Read(ref m_reserved3);
            b &= inputStream.Read(ref m_reserved4);
            b &= inputStream.Read(ref m_reservedStr1);
            b &= inputStream.Read(ref m_reservedStr2);

            // A failed header stops decoding before any payload is chosen.
            if (!b)
            {
                return false;
            }

            // For example, code 2 (DeviceConnected) reads one EndPointInfo, and its result becomes
            // the result of the whole event.
            switch (m_event)
            {
                case EventType.TopologyChanged:
                    {
                        m_topologyInfo = new TopologyInfo();
                        return m_topologyInfo.Deserialize(inputStream);
                    }
                case EventType.DeviceConnected:
                case EventType.ApproveDeviceRequired:
                case EventType.DeviceDisconncted:
                case EventType.DeviceTunneled:
                case EventType.DeviceSecurityLevelMismatch:
                case EventType.DeviceSL2ChallengeFailed:
                    {
                        m_endPointInfo = new EndPointInfo();
                        return m_endPointInfo.Deserialize(inputStream);
                    }
                case EventType.InterDomainConnected:
                case EventType.InterDomainDisconnected:
                    {
                        m_interDomainConnectionInfo = new tbt_drivers_api_7_7.InterDomainConnectionInfo();
                        return m_interDomainConnectionInfo.Deserialize(inputStream);
                    }   
                case EventType.FirmwareUpdateComplete:
                    {
                        m_firmwareUpdateCompleteInfo = new tbt_drivers_api_7_7.FirmwareUpdateCompleteInfo();
                        return m_firmwareUpdateCompleteInfo.Deserialize(inputStream);
                    }
                // This event carries no payload, so a good header is enough.
                case EventType.DriverAboutToRemove:
                {
                    return true;
                }
                // An unknown or unlisted code fails only after the header has already been read
                // from the stream.
                case Event.Unknown:
                default:
                    {
                        return false;
                    }
            }
        }
    };
    /// <summary>
    /// End-point record: the TopologyNodeInfo base fields followed by device identity, approval,
    /// power, security and flag fields.
    /// </summary>
    class EndPointInfo : tbt_drivers_api_7_7.TopologyNodeInfo
    {
        [Flags]
        public enum EndPointInfoFlags
        {
            /// <summary>
            /// Bit 0. Further flags would need values that do not overlap it.
            /// </summary>
            IsUsb4Device = 0x00000001
        };

        /**
         * The possible states of an end point
         */
        public enum State
        { 
           /// <summary>
           /// The values are implicit, 0 through 7 in declaration order. Inserting or reordering
           /// members changes their numbers.
           /// </summary>
           Connected,
           UpstreamNotTunneled,
           WaitingForUserApproval,
           Tunneling,
           Tunneled,
           Rejected,
           UpdatingFirmware,
           Error,
        };

        public string m_modelName;
        public string m_vendorName;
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
        public UInt16 m_vendorId;
        public UInt16 m_modelId;
        public byte m_controllerNum;
        public byte m_numOfControllers;
        public bool m_RTD3Supported;
        public bool m_externalGpu;
        public string m_deviceId;
        public string m_nvmVersion;
        public UInt32 m_state;
        public UInt32 m_isInAcl;
        public UInt32 m_devicePower;
        public UInt32 m_securityLevel;
        public bool m_isUpdatable;
        public UInt32 m_flags;
        public UInt32 m_reserved2;
        public UInt32 m_reserved3;
        public UInt32 m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;

        /// <summary>
        /// The version value passed here goes to the IDriverApiData base constructor.
        /// </summary>
        public EndPointInfo() : base((uint)_eStructVersion.eVersion5) { }

        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // The base fields are read first, then every field in the listed order. The single &
            // runs all reads, even after one of them fails.
            return base._Deserialize(inputStream) & inputStream.Read(ref m_modelName) & inputStream.Read(ref m_vendorName)
                & inputStream.Read(ref m_DeviceCertifiedForWindows) & inputStream.Read(ref m_LinkAggregated)
                & inputStream.Read(ref m_FirstDepthDevice)
                & inputStream.Read(ref m_LaneSpeed20G)
                & inputStream.ReadByteVector(ref m_uniqueID) & inputStream.Read(ref m_ConnectionID)
                & inputStream.Read(ref m_Approved) & inputStream.Read(ref m_Rejected)
                & inputStream.Read(ref m_Boot) & inputStream.Read(ref m_DeviceRejectionReason)
                & inputStream.Read(ref m_vendorId) & inputStream.Read(ref m_modelId)
                & inputStream.Read(ref m_controllerNum) & inputStream.Read(ref m_numOfControllers)
                & inputStream.Read(ref m_RTD3Supported) & inputStream.Read(ref m_externalGpu)
                & inputStream.Read(ref m_deviceId) & inputStream.Read(ref m_nvmVersion)
                & inputStream.Read(ref m_state) & inputStream.Read(ref m_isInAcl) & inputStream.Read(ref m_devicePower)
                & inputStream.Read(ref m_securityLevel) & inputStream.Read(ref m_isUpdatable) & inputStream.Read(ref m_flags)
                & inputStream.Read(ref m_reserved2)
                & inputStream.Read(ref m_reserved3) & inputStream.Read(ref m_reserved4)
                & inputStream.Read(ref m_reservedStr1) & inputStream.Read(ref m_reservedStr2);
        }
    };

}
