/*
 * Declares the operations a Thunderbolt driver proxy offers: controller and topology queries, NVM,
 * DROM, I2C and retimer register access, device approval, firmware updates and event delivery.
 * Several calls work in pairs tied by an id: AcquireEventsQueue writes a uint through its ref
 * parameter, and that is the type WaitForDriverEvent, RetrieveDriverEvent and ReleaseEventsQueue
 * take. ConnectMultiApplicationEvent and GetRtd3PowerResource likewise fill in a ulong that their
 * matching calls take. Three boolean properties report optional support that a caller can check
 * before using the related methods.
 */
using System.Collections.Generic;

namespace ThunderboltUwdProxy
{
    public interface IDriverApiProxy
    {
        ApiVersion GetApiVersion();
        HostControllerInfo GetHostControllerInfo();
        bool Snapshot();
        string GetControlDeviceSymbolicLink();
        bool GetRtd3PowerResource(ref ulong uniqueId);
        bool ReturnRtd3PowerResource(ulong uniqueId);
        bool RunPowerCycle();
        byte[] ReadNvm(RouteString routeString, uint offset, uint length);
        Topology GetTopology();
        bool AcquireEventsQueue(ref uint uniqueId);
        bool ReleaseEventsQueue(uint uniqueId);
        DriverEventInfo WaitForDriverEvent(uint uniqueId);
        DriverEventData RetrieveDriverEvent(uint uniqueId, ulong length);
        /// <summary>
        /// ConnectionID is a single byte, and approvalType comes from EndPointNodeApprovalTypes,
        /// which defines Rejected (0) through ApprovedAlwaysAddToPreBoot (3).
        /// </summary>
        bool ConfigPciEndPointConnection(RouteString routeString, UniqueId uniqueID,
                                         byte ConnectionID, EndPointNodeApprovalTypes approvalType);
        bool RemoveApprovedEndPointFromAcl(UniqueId uniqueID);
        List<ApprovedConnectionData> GetApprovedConnections();
        bool StartFirmwareUpdate(RouteString routeString, bool skipPreChecks, byte[] image);
        FirmwareUpdateStatus GetFirmwareUpdateStatus(RouteString routeString);
        byte[] ReadI2C(RouteString routeString, uint port, uint offset, uint length);
        bool WriteI2C(RouteString routeString, uint port, uint offset, byte[] data);
        bool ConnectMultiApplicationEvent(ref ulong uniqueId);
        void DisconnectMultiApplicationEvent(ulong uniqueId);
        DriverMultiApplicationEventData WaitForMultiApplicationEvent(ulong uniqueId);
        NvmVersion GetRouterNvmVersion(RouteString routeString);
        bool InterDomainConnectionControl(RouteString routeString, InterDomainConnectionControlActionTypes action);
        /// <summary>
        /// Retimer register data moves as uint arrays, 32 bits per element, unlike the byte arrays
        /// of the NVM, DROM and I2C calls.
        /// </summary>
        uint[] ReadOnBoardRetimerSideBandReg(RouteString routeString, uint retimerSmBusAddr, uint regOffset, uint length);
        bool WriteOnBoardRetimerSideBandReg(RouteString routeString, uint retimerSmBusAddr, uint regOffset, uint[] wrData);
        bool ToggleHpdForRetimer(RouteString routeString, uint retimerSmBusAddr);

        bool IsOnBoardRetimerAccessSupported { get; }

        byte[] ReadNvmDrom(RouteString routeString, uint offset, uint length);

        bool IsUsb4DevicesDromReadSupported { get; }

        bool IsTwoStageFirmwareUpdateSupported { get; }

        bool WriteEndPointFirmware(RouteString routeString, byte[] image);

        bool AuthenticateEndPointFirmware(RouteString routeString);
    }
}
