/*
 * Turns host controller driver requests into typed results, all sent through the one
 * IDeviceAdapter given at construction. Requests that carry driver API records go through
 * DeserializableIoctl or DeserializableSerializableIoctl. Each fills a record that is then cast
 * and wrapped in HostControllerInfo, Topology or raw NVM bytes. Requests built from fixed-layout
 * structures go through Exchange, which marshals them to unmanaged buffers around a single
 * IoControl call. The adapter is the only state kept between calls.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using tbt_drivers_api;
using TbtDeviceAdapter;

namespace ThunderboltUwdProxy
{
    /// <summary>
    /// Calls into the host controller driver; failures give false or null.
    /// </summary>
    public class ThunderboltDriverProxy
    {
        public static readonly Guid ThunderboltDriverInterfaceGuid = new Guid("6A4F1F4B-2C1E-4C1D-9E6B-3F1C2B7D8E90");

        /// <summary>
        /// SimulatedHostController dispatches on the Code of each of these, testing them in turn,
        /// so two equal codes would route to the first match.
        /// </summary>
        internal static readonly TbtIoctlCode IOCTL_GET_DEVICE_INFO = new TbtIoctlCodeRead(10);
        internal static readonly TbtIoctlCode IOCTL_GET_TOPOLOGY = new TbtIoctlCodeAny(11);
        internal static readonly TbtIoctlCode IOCTL_SNAPSHOT = new TbtIoctlCodeWrite(12);
        internal static readonly TbtIoctlCode IOCTL_RUN_POWER_CYCLE = new TbtIoctlCodeAny(13);
        internal static readonly TbtIoctlCode IOCTL_RTD3_CONTROL = new TbtIoctlCodeAny(14);
        internal static readonly TbtIoctlCode IOCTL_READ_NVM = new TbtIoctlCodeAny(15);
        internal static readonly TbtIoctlCode IOCTL_READ_NVM_DROM = new TbtIoctlCodeAny(16);
        internal static readonly TbtIoctlCode IOCTL_GET_CONTROL_DEVICE_SYMBOLIC_LINK = new TbtIoctlCodeRead(17);

        private readonly IDeviceAdapter m_adapter;

        public ThunderboltDriverProxy(IDeviceAdapter adapter)
        {
            m_adapter = adapter;
        }

        public IDeviceAdapter GetAdapter()
        {
            return m_adapter;
        }

        public HostControllerInfo GetHostControllerInfo()
        {
            // The record is declared as IDriverApiData so it can be passed by ref to Retrieve; the
            // cast below assumes Retrieve leaves a DeviceInfo in it.
            IDriverApiData deviceInfo = new tbt_drivers_api_7_14.DeviceInfo();
            if (!new DeserializableIoctl(m_adapter, IOCTL_GET_DEVICE_INFO, 1024).Retrieve(ref deviceInfo))
                return null;
            return new HostControllerInfo((tbt_drivers_api_7_14.DeviceInfo)deviceInfo);
        }

        public Topology GetTopology()
        {
            // Asks the driver to include each end point's NVM version in the reply.
            var request = new tbt_drivers_api_7_7.GetTopologyInfoExInputData { m_retrieveEndPointNvmVersion = true };
            IDriverApiData topologyInfo = new tbt_drivers_api_7_12.TopologyInfo();
            if (!new DeserializableSerializableIoctl(m_adapter, IOCTL_GET_TOPOLOGY, 1024, 64).Retrieve(request, ref topologyInfo))
                return null;
            var topology = new Topology();
            // Only m_endPoints of the reply is kept, each wrapped in an EndPointNode, in reply
            // order.
            topology.endPoints.AddRange(((tbt_drivers_api_7_12.TopologyInfo)topologyInfo).m_endPoints.Select(endPoint => new EndPointNode(endPoint)));
            return topology;
        }

        public bool Snapshot()
        {
            // Sends no input or output buffer, so the result is only whether the driver accepted
            // the request.
            return m_adapter.IoControl(IOCTL_SNAPSHOT, IntPtr.Zero, 0, IntPtr.Zero, 0, false);
        }

        public bool RunPowerCycle()
        {
            var status = new tbt_drivers_api_7_7.TopologyNodeControlStatus();
            // Sends no input, and success needs both a successful IOCTL and a returned status of
            // zero.
            return Exchange(IOCTL_RUN_POWER_CYCLE, null, ref status) && status.m_status == 0;
        }

        public bool GetRtd3PowerResource(ref ulong uniqueId)
        {
            var control = new tbt_drivers_api_7_7.Rtd3ControlData { m_controlType = (uint)tbt_drivers_api_7_7.Rtd3ControlType.GetPower };
            // The same structure is the request and, on success, is overwritten by the reply; on
            // failure uniqueId keeps the caller's value.
            if (!Exchange(IOCTL_RTD3_CONTROL, control, ref control))
                return false;
            uniqueId = control.m_uniqueId;
            return true;
        }

        public bool ReturnRtd3PowerResource(ulong uniqueId)
        {
            // Sends back the id that GetRtd3PowerResource gave, with the control type set to
            // ReturnPower.
            var control = new tbt_drivers_api_7_7.Rtd3ControlData { m_controlType = (uint)tbt_drivers_api_7_7.Rtd3ControlType.ReturnPower, m_uniqueId = uniqueId };
            return Exchange(IOCTL_RTD3_CONTROL, control, ref control);
        }

        public byte[] ReadNvm(RouteString routeString, uint offset, uint length)
        {
            return ReadNvm(IOCTL_READ_NVM, routeString, offset, length);
        }

        public byte[] ReadNvmDrom(RouteString routeString, uint offset, uint length)
        {
            return ReadNvm(IOCTL_READ_NVM_DROM, routeString, offset, length);
        }

        private byte[] ReadNvm(TbtIoctlCode ioctlCode, RouteString routeString, uint offset, uint length)
        {
            // The two public readers differ only in the IOCTL code passed here.
            var request = new tbt_drivers_api_7_7.ReadNvmIoctlInputData { m_routeString = routeString.Value, m_offset = offset, m_length = length };
            IDriverApiData reply = new tbt_drivers_api_7_7.ReadNvmIoctlOutputData();
            if (!new DeserializableSerializableIoctl(m_adapter, ioctlCode, (int)length + 1024, 64).Retrieve(request, ref reply))
                return null;
            return ((tbt_drivers_api_7_7.ReadNvmIoctlOutputData)reply).m_data;
        }

        /// <summary>
        /// Sends the input structure (none when null) and reads the fixed-size reply into output.
        /// </summary>
        private bool Exchange<TOutput>(TbtIoctlCode ioctlCode, object input, ref TOutput output)
        {
            // A null input sends zero bytes. Marshal.SizeOf on a boxed struct gives its unmanaged
            // size, so Rtd3ControlData with Pack = 1 is 12 bytes (4 + 8).
            int inputSize = input == null ? 0 : Marshal.SizeOf(input);
            int outputSize = Marshal.SizeOf<TOutput>();
            // At least one byte is allocated, so there is always a valid pointer to free, while
            // the size passed to the driver stays zero.
            IntPtr inputBuffer = Marshal.AllocHGlobal(Math.Max(inputSize, 1));
            IntPtr outputBuffer = Marshal.AllocHGlobal(outputSize);
            try
            {
                if (inputSize > 0)
                    Marshal.StructureToPtr(input, inputBuffer, false);
                if (!m_adapter.IoControl(ioctlCode, inputBuffer, (uint)inputSize, outputBuffer, (uint)outputSize, false))
                    return false;
                // The reply is read only on success, so output keeps its prior value when the
                // IOCTL fails.
                output = Marshal.PtrToStructure<TOutput>(outputBuffer);
                return true;
            }
            finally
            {
                // Both buffers are freed on every path, including an early false return and an
                // exception thrown while marshaling.
                Marshal.FreeHGlobal(inputBuffer);
                Marshal.FreeHGlobal(outputBuffer);
            }
        }
    }
}
