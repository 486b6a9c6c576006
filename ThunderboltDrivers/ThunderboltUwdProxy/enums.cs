/*
 * Declares the enumerations the proxy interface exchanges with callers: event kinds, device
 * approval and endpoint states, firmware update progress and results, inter-domain link state,
 * RTD3 power state and security level. Each is backed by int and, except where a value is written,
 * numbers its members from 0 upward.
 */
namespace ThunderboltUwdProxy
{
    enum DevicePower : int
    {
        SelfPowered     = 0,
        BusPoweredNormal,
        BusPoweredHigh,
        Unknown
    };

    public enum DriverEventType : int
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
    };

    /// <summary>
    /// From DeviceSecurityLevelMismatch on, names shared with DriverEventType carry different
    /// values: InterDomainConnected is 8 here but 6 there. Converting between the two enums by
    /// numeric cast therefore misreads those events.
    /// </summary>
    public enum DriverMultiApplicationEventId : int
    {
        InvalidEvent = 0,
        DriverAboutToRemove = 1,
        DeviceConnected,
        ApproveDeviceRequired,
        DeviceDisconncted,
        DeviceTunneled,
        DeviceSecurityLevelMismatch,
        DeviceSL2ChallengeFailed,
        InterDomainConnected,
        InterDomainDisconnected
    };

    public enum EndPointNodeApprovalTypes : int
    {
        Rejected = 0,
        ApprovedOnce,
        ApprovedAlways,
        ApprovedAlwaysAddToPreBoot
    };

    public enum EndPointState : int
    {
        Connected = 0,
        UpstreamNotTunneled,
        WaitingForUserApproval,
        Tunneling,
        Tunneled,
        Rejected,
        UpdatingFirmware,
        Error
    };

    /// <summary>
    /// Internal, and holds only DriverEvents, which is 0.
    /// </summary>
    enum EventsQueueType : int
    {
        DriverEvents = 0
    };

    /// <summary>
    /// No values are written, so Successful is 0 and PowerCycleFailed is 4.
    /// </summary>
    public enum FirmwareUpdateCompleteStatus : int
    {
        Successful,
        ImagePrecheckFailed,
        WriteToNvmFailed,
        AuthenticationFailed,
        PowerCycleFailed
    };

    public enum FirmwareUpdateState : int
    {
        Idle = 0,
        WritingToNvm,
        Authenticating,
        PowerCycling,
        Error,
        AuthenticationError,
        FinishedWriteToNvm
    };

    public enum InterDomainConnectionControlActionTypes : int
    {
        Disconnect = 0,
        Reconnect
    };

    public enum InterDomainConnectionState : int
    {
        Idle = 0,
        InHandshake,
        LoggedOut,
        Authenticating,
        Connected,
        Error
    };

    public enum Rtd3State : int
    {
        Unsupported = 0,
        D0,
        RTD3
    };

    public enum SecurityLevel : int
    {
        AutoConnect = 0,
        UserAuthorization,
        SecureConnect,
        DisplayPortOnly,
        UsbOnlyOnFirstDepth,
        PciTunnelingDisabled,
        /// <summary>
        /// Unknown sits at 255, outside the contiguous 0 to 5 run of the defined levels.
        /// </summary>
        Unknown = 255
    };

    public enum TopologyNodeType : int
    {
        Unknown = 0,
        HostRouter,
        EndPoint,
        InterDomainConnection
    };
}
