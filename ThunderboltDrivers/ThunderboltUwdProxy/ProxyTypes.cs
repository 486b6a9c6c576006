using System;
using System.Collections.Generic;

namespace ThunderboltUwdProxy
{
    /// <summary>
    /// A value the driver may leave unset; ToString shows the value when it is valid.
    /// </summary>
    public struct OptionalValue<T>
    {
        public bool Valid;
        public T Value;

        public OptionalValue(T value)
        {
            Valid = true;
            Value = value;
        }

        public override string ToString()
        {
            return Valid ? Value.ToString() : "Invalid";
        }
    }

    /// <summary>
    /// The host controller and its driver, as the driver reports them.
    /// </summary>
    public class HostControllerInfo
    {
        public string driverVersion;
        public string driverBuildTime;
        public string driverBuildDate;
        public string driverBuildGitHash;
        public string driverBuildConfiguration;
        public string driverBuildPlatform;
        public string hostControllerName;
        public OptionalValue<uint> hostControllerDeviceId;
        public string busDeviceFunction;
        public uint numberOfPorts;
        public uint thunderboltGeneration;
        public bool inSafeMode;
        public bool hostRouterInfoValid;
        public string firmwareVersion;
        public uint ProtocolVersion;
        public bool hostSupportsExternalGPU;
        public OptionalValue<Rtd3State> RTD3State;
        public bool nativeEnabled;
        public bool preBootSupported;
        public uint NumBootAcl;
        public SecurityLevel securityLevel;
        public bool initializing;
        public uint numOpenedDriverHandles;
        public bool autoConnectEnabled;
        public bool kernelDmaProtectionEnabled;
        public bool kernelDmaProtectionInfoValid;

        internal HostControllerInfo(tbt_drivers_api_7_14.DeviceInfo info)
        {
            driverVersion = info.m_driverVersion;
            driverBuildTime = info.m_driverBuildTime;
            driverBuildDate = info.m_driverBuildDate;
            driverBuildGitHash = info.m_driverBuildGitHash;
            driverBuildConfiguration = info.m_driverBuildConfiguration;
            driverBuildPlatform = info.m_driverBuildPlatform;
            hostControllerName = info.m_hostControllerName;
            hostControllerDeviceId = new OptionalValue<uint>(info.m_hostControllerDeviceId);
            busDeviceFunction = info.m_busDeviceFunction;
            numberOfPorts = info.m_numberOfPorts;
            thunderboltGeneration = info.m_thunderboltGeneration;
            inSafeMode = info.m_inSafeMode;
            hostRouterInfoValid = info.m_hostRouterInfoValid;
            firmwareVersion = info.m_firmwareVersion;
            ProtocolVersion = info.m_ProtocolVersion;
            hostSupportsExternalGPU = info.m_hostSupportsExternalGPU;
            // The external GPU flag is the driver's RTD3 capability; the state is 1 in RTD3 and 0
            // while running.
            RTD3State = new OptionalValue<Rtd3State>(!info.m_hostSupportsExternalGPU ? Rtd3State.Unsupported
                                                     : info.m_RTD3State == 1 ? Rtd3State.RTD3 : Rtd3State.D0);
            nativeEnabled = info.m_nativeEnabled;
            preBootSupported = info.m_preBootSupported;
            NumBootAcl = info.m_NumBootAcl;
            securityLevel = (SecurityLevel)info.m_securityLevel;
            initializing = info.m_initializing != 0;
            numOpenedDriverHandles = info.m_numOpenedDriverHandles;
            var flags = (tbt_drivers_api_7_14.DeviceInfo.DeviceInfoFlags)info.m_flags;
            autoConnectEnabled = flags.HasFlag(tbt_drivers_api_7_14.DeviceInfo.DeviceInfoFlags.AutoConnectEnabled);
            kernelDmaProtectionEnabled = flags.HasFlag(tbt_drivers_api_7_14.DeviceInfo.DeviceInfoFlags.kernelDmaProtectionEnabled);
            kernelDmaProtectionInfoValid = flags.HasFlag(tbt_drivers_api_7_14.DeviceInfo.DeviceInfoFlags.kernelDmaProtectionInfoValid);
        }
    }

    /// <summary>
    /// Bytes that compare and print by value, as the driver's identifiers do.
    /// </summary>
    public abstract class ByteIdentifier
    {
        public byte[] Value { get; }

        protected ByteIdentifier(byte[] value)
        {
            Value = value ?? new byte[0];
        }

        public override string ToString()
        {
            return BitConverter.ToString(Value);
        }
    }

    /// <summary>
    /// Where a router sits in the topology.
    /// </summary>
    public class RouteString : ByteIdentifier
    {
        public RouteString(byte[] value) : base(value) { }
    }

    public class UniqueId : ByteIdentifier
    {
        public UniqueId(byte[] value) : base(value) { }
    }

    /// <summary>
    /// A device connected to the host controller.
    /// </summary>
    public class EndPointNode
    {
        public RouteString routeString;
        public string modelName;
        public string vendorName;
        public bool DeviceCertifiedForWindows;
        public bool LinkAggregated;
        public bool FirstDepthDevice;
        public bool LaneSpeed20G;
        public UniqueId uniqueID;
        public byte ConnectionID;
        public bool Approved;
        public bool Rejected;
        public bool Boot;
        public byte DeviceRejectionReason;
        public ushort vendorId;
        public ushort modelId;
        public byte controllerNum;
        public byte numOfControllers;
        public bool RTD3Supported;
        public bool externalGpu;
        public string deviceId;
        public string nvmVersion;
        public EndPointState state;
        public uint isInAcl;
        public uint devicePower;
        public SecurityLevel securityLevel;
        public bool isUpdatable;

        internal EndPointNode(tbt_drivers_api_7_12.EndPointInfo info)
        {
            routeString = new RouteString(info.m_routeString);
            modelName = info.m_modelName;
            vendorName = info.m_vendorName;
            DeviceCertifiedForWindows = info.m_DeviceCertifiedForWindows;
            LinkAggregated = info.m_LinkAggregated;
            FirstDepthDevice = info.m_FirstDepthDevice;
            LaneSpeed20G = info.m_LaneSpeed20G;
            uniqueID = new UniqueId(info.m_uniqueID);
            ConnectionID = info.m_ConnectionID;
            Approved = info.m_Approved;
            Rejected = info.m_Rejected;
            Boot = info.m_Boot;
            DeviceRejectionReason = info.m_DeviceRejectionReason;
            vendorId = info.m_vendorId;
            modelId = info.m_modelId;
            controllerNum = info.m_controllerNum;
            numOfControllers = info.m_numOfControllers;
            RTD3Supported = info.m_RTD3Supported;
            externalGpu = info.m_externalGpu;
            deviceId = info.m_deviceId;
            nvmVersion = info.m_nvmVersion;
            state = (EndPointState)info.m_state;
            isInAcl = info.m_isInAcl;
            devicePower = info.m_devicePower;
            securityLevel = (SecurityLevel)info.m_securityLevel;
            isUpdatable = info.m_isUpdatable;
        }
    }

    public class Topology
    {
        public List<EndPointNode> endPoints = new List<EndPointNode>();
    }

    // Named by IDriverApiProxy for calls no program makes yet; they carry nothing.
    public class ApiVersion { }
    public class NvmVersion { }
    public class FirmwareUpdateStatus { }
    public class DriverEventInfo { }
    public class DriverEventData { }
    public class DriverMultiApplicationEventData { }
    public class ApprovedConnectionData { }
}
