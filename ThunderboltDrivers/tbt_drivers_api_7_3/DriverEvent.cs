/*
 * Decodes a driver event notification made of a fixed header (the event type plus reserved fields)
 * and one payload whose kind depends on the event type. _Deserialize clears all four payload
 * references and reads the header. It then builds and reads at most one payload object, the one
 * matching the event, and leaves the other three null.
 */
namespace tbt_drivers_api_7_3
{
    using tbt_drivers_api;

    //
    // Driver event
    //
    // Used to notify applications about generated driver events
    //
    internal class DriverEvent : IDriverApiData
    {
        //
        // Driver event types
        //
        public enum Event
        {
            /// <summary>
            /// Numbering starts at 1 for TopologyChanged and rises by one, so
            /// DeviceSL2ChallengeFailed is 10. The raw uint from the stream is cast to these
            /// values.
            /// </summary>
            Unknown = 0,
            TopologyChanged = 1,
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

        //
        // Driver event info
        //
        // Any safe changes added here should also be changed in:
        // DriverEvent.cs
        // tbt_drivers_api.h (same structure)
        // 
        public Event m_event;                                   // Type of event
        public uint m_reserved1;
        public uint m_reserved2;
        public uint m_reserved3;
        public uint m_reserved4;
        public string m_reservedStr1;
        public string m_reservedStr2;
        /// <summary>
        /// After a successful read, only the payload that matches m_event is non-null.
        /// </summary>
        public TopologyInfo m_topologyInfo;   // Topology information
        public EndPointInfo m_endPointInfo;   // End point information (if applicable)
        public InterDomainConnectionInfo m_interDomainConnectionInfo;   // Inter domain connection info (if applicable)
        public FirmwareUpdateCompleteInfo m_firmwareUpdateCompleteInfo;   // Firmware update complete info (if applicable)

        //
        // Constructor
        //
        public DriverEvent() : base((uint)_eStructVersion.eVersion4)
        {
        }

        //
        // Deserialize the object from the data
        //
        public override bool _Deserialize(DriverApiInputStream inputStream)
        {
            // Cleared first so that an object reused for a new event keeps no payload from the
            // previous event.
            m_topologyInfo = null;
            m_endPointInfo = null;
            m_interDomainConnectionInfo = null;
            m_firmwareUpdateCompleteInfo = null;

            uint eventType = 0;
            // The cast accepts any uint, so a value outside the enum goes to the default case
            // below.
            bool ret = inputStream.Read(ref eventType);
            m_event = (Event)eventType;
            ret &= inputStream.Read(ref m_reserved1);
            ret &= inputStream.Read(ref m_reserved2);
            ret &= inputStream.Read(ref m_reserved3);
            ret &= inputStream.Read(ref m_reserved4);
            ret &= inputStream.Read(ref m_reservedStr1);
            ret &= inputStream.Read(ref m_reservedStr2);

            // A failed header read ends the read before any payload is created.
            if (!ret)
            {
                return false;
            }

            switch (m_event)
            {
                case Event.TopologyChanged:
                    m_topologyInfo = new TopologyInfo();
                    return m_topologyInfo.Deserialize(inputStream);

                // Example: an eventType of 3 casts to ApproveDeviceRequired, so an EndPointInfo is
                // read from the bytes that follow the header.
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

                // Unknown (0) and any unlisted value fail here with all payloads left null.
                default:
                    return false;
            }
        }
    }
}
