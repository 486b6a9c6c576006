// Stand-in, not a real driver: a simulated Thunderbolt host controller on
// ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid. It answers the driver API IOCTLs that
// ThunderboltDriverProxy and ThunderboltDriverAdminProxy send, computing each reply from the
// request and from its own state (open handles, RTD3 resources held, snapshots taken).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using tbt_drivers_api;
using ThunderboltUwdProxy;

namespace ThunderboltStubs
{
    class SimulatedHostController : SimulatedDevice
    {
        /// <summary>
        /// A connected end point: its route and identity.
        /// </summary>
        public class EndPoint
        {
            public byte[] Route;
            public string Vendor;
            public string Model;
            public ushort VendorId;
            public ushort ModelId;
        }

        public const uint NvmSize = 0x80000;
        public const uint DromSize = 0x100;

        public List<EndPoint> EndPoints { get; } = new List<EndPoint>
        {
            new EndPoint { Route = new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 }, Vendor = "Simulated Vendor", Model = "Dock", VendorId = 0x1001, ModelId = 0x0a01 },
            new EndPoint { Route = new byte[] { 1, 3, 0, 0, 0, 0, 0, 0 }, Vendor = "Simulated Vendor", Model = "Storage", VendorId = 0x1001, ModelId = 0x0b02 },
        };

        public int SnapshotCount { get; private set; }
        public int PowerCycleCount { get; private set; }
        public HashSet<ulong> HeldRtd3Resources { get; } = new HashSet<ulong>();
        private ulong m_nextRtd3ResourceId = 0x7100;

        /// <summary>
        /// The path of the control device the driver reports, or null for none.
        /// </summary>
        public string ControlDevicePath { get; set; }

        public SimulatedHostController()
            : base(ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid,
                   @"\\?\SimulatedThunderbolt#HostController#0#{" + ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid + "}",
                   "Simulated Thunderbolt Host Controller", "PCI bus 4, device 0, function 0")
        {
        }

        public override int IoControl(uint code, byte[] input, byte[] output, out int written)
        {
            written = 0;
            if (code == ThunderboltDriverProxy.IOCTL_GET_DEVICE_INFO.Code)
                return Reply(output, out written, WriteDeviceInfo);
            if (code == ThunderboltDriverProxy.IOCTL_GET_TOPOLOGY.Code)
                return GetTopology(input, output, out written);
            if (code == ThunderboltDriverProxy.IOCTL_SNAPSHOT.Code)
            {
                SnapshotCount++;
                return 0;
            }
            if (code == ThunderboltDriverProxy.IOCTL_RUN_POWER_CYCLE.Code)
                return RunPowerCycle(output, out written);
            if (code == ThunderboltDriverProxy.IOCTL_RTD3_CONTROL.Code)
                return Rtd3Control(input, output, out written);
            if (code == ThunderboltDriverProxy.IOCTL_READ_NVM.Code)
                return ReadNvm(input, output, out written, NvmSize, (route, address) => (byte)(address * 7 + route[0] * 0x10 + route[1]));
            if (code == ThunderboltDriverProxy.IOCTL_READ_NVM_DROM.Code)
                return ReadNvm(input, output, out written, DromSize, (route, address) => (byte)(0xD0 ^ address ^ (route[1] << 4)));
            if (code == ThunderboltDriverProxy.IOCTL_GET_CONTROL_DEVICE_SYMBOLIC_LINK.Code && ControlDevicePath != null)
                return Reply(output, out written, stream => stream.Write(ControlDevicePath));
            return SimulatedDevices.ERROR_NOT_SUPPORTED;
        }

        /// <summary>
        /// Writes a reply in the driver API format; a reply that does not fit asks for a larger
        /// buffer.
        /// </summary>
        public static int Reply(byte[] output, out int written, Func<DriverApiOutputStream, bool> write)
        {
            var stream = new DriverApiOutputStream(new MemoryStream(output));
            bool fits = write(stream);
            written = fits ? (int)stream.GetLength() : 0;
            return fits ? 0 : SimulatedDevices.ERROR_INSUFFICIENT_BUFFER;
        }

        private bool WriteDeviceInfo(DriverApiOutputStream s)
        {
            const uint AutoConnectEnabled = 1, KernelDmaProtectionEnabled = 2, KernelDmaProtectionInfoValid = 4;
            return s.Write("1.2.3.4") & s.Write("10:20:30") & s.Write("Jan 02 2026") & s.Write("0123abcd")
                & s.Write("Release") & s.Write("x64") & s.Write(Name) & s.Write(0x1234u) & s.Write("04:00.0")
                & s.Write(2u) & s.Write(4u) & s.Write(false) & s.Write(true) & s.Write("56.0F") & s.Write(3u)
                & s.Write(true) & s.Write(HeldRtd3Resources.Count == 0 ? 1u : 0u) & s.Write(true) & s.Write(false)
                & s.Write(0u) & s.Write(1u) & s.Write(0u) & s.Write((uint)SimulatedDevices.OpenHandleCount(this))
                & s.Write(AutoConnectEnabled | KernelDmaProtectionEnabled | KernelDmaProtectionInfoValid)
                & s.Write(3u) & s.Write("") & s.Write("");
        }

        private int GetTopology(byte[] input, byte[] output, out int written)
        {
            // The request: version header, then whether end point NVM versions are wanted.
            var request = new DriverApiInputStream(new MemoryStream(input));
            uint version = 0;
            bool withNvmVersion = false;
            if (!request.Read(ref version) || !request.Read(ref withNvmVersion))
            {
                written = 0;
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            }

            return Reply(output, out written, s =>
            {
                bool ok = s.Write(0u) & s.Write(0u) & s.Write(0u) & s.Write(0u) & s.Write("") & s.Write("");
                ok &= s.Write(1ul) & WriteHostRouter(s);
                ok &= s.Write((ulong)EndPoints.Count);
                for (int i = 0; i < EndPoints.Count; i++)
                    ok &= WriteEndPoint(s, EndPoints[i], i, withNvmVersion);
                return ok & s.Write(0ul);
            });
        }

        private bool WriteHostRouter(DriverApiOutputStream s)
        {
            return s.WriteField(new byte[8]) & s.Write((uint)TopologyNodeType.HostRouter) & s.Write("1234")
                & s.Write(true) & s.Write(true) & s.Write(true) & s.Write((byte)0) & s.Write((byte)3) & s.Write((byte)0)
                & s.Write(1u) & s.Write((byte)56) & s.Write((byte)0) & s.Write(false)
                & s.Write(0u) & s.Write(0u) & s.Write(0u) & s.Write(0u) & s.Write("") & s.Write("");
        }

        private static bool WriteEndPoint(DriverApiOutputStream s, EndPoint endPoint, int index, bool withNvmVersion)
        {
            // The unique id is derived from the route, so each end point has its own.
            byte[] uniqueId = Enumerable.Range(0, 16).Select(i => (byte)(0xA0 + endPoint.Route[i % 8] + i)).ToArray();
            return s.WriteField(endPoint.Route) & s.Write((uint)TopologyNodeType.EndPoint)
                & s.Write(endPoint.Model) & s.Write(endPoint.Vendor) & s.Write(true) & s.Write(index == 0) & s.Write(index == 0)
                & s.Write(true) & s.WriteField(uniqueId) & s.Write((byte)(index + 1)) & s.Write(true) & s.Write(false)
                & s.Write(false) & s.Write((byte)0) & s.Write(endPoint.VendorId) & s.Write(endPoint.ModelId) & s.Write((byte)0)
                & s.Write((byte)1) & s.Write(true) & s.Write(false) & s.Write(endPoint.ModelId.ToString("x4"))
                & s.Write(withNvmVersion ? "20." + (index + 1) : "") & s.Write((uint)EndPointState.Tunneled) & s.Write(1u)
                & s.Write(0u) & s.Write(1u) & s.Write(true) & s.Write(0u) & s.Write(0u) & s.Write(0u) & s.Write(0u)
                & s.Write("") & s.Write("");
        }

        private int RunPowerCycle(byte[] output, out int written)
        {
            written = 0;
            if (output.Length < 4)
                return SimulatedDevices.ERROR_INSUFFICIENT_BUFFER;
            PowerCycleCount++;
            HeldRtd3Resources.Clear();
            written = 4; // TopologyNodeControlStatus: m_status 0, successful
            Array.Clear(output, 0, 4);
            return 0;
        }

        private int Rtd3Control(byte[] input, byte[] output, out int written)
        {
            written = 0;
            // Rtd3ControlData: uint control type, then the ulong resource id.
            if (input.Length < 12 || output.Length < 12)
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            uint controlType = BitConverter.ToUInt32(input, 0);
            ulong id = BitConverter.ToUInt64(input, 4);
            if (controlType == 0) // GetPower
            {
                id = ++m_nextRtd3ResourceId;
                HeldRtd3Resources.Add(id);
            }
            else if (controlType != 1 || !HeldRtd3Resources.Remove(id)) // ReturnPower of an id not issued
            {
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            }
            Array.Copy(input, output, 4);
            Array.Copy(BitConverter.GetBytes(id), 0, output, 4, 8);
            written = 12;
            return 0;
        }

        private int ReadNvm(byte[] input, byte[] output, out int written, uint size, Func<byte[], uint, byte> content)
        {
            written = 0;
            // The request: route string, offset, length and the reserved fields.
            var stream = new DriverApiInputStream(new MemoryStream(input));
            byte[] route = null;
            uint offset = 0, length = 0;
            if (!stream.ReadByteVector(ref route) || !stream.Read(ref offset) || !stream.Read(ref length))
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            var endPoint = EndPoints.FirstOrDefault(e => route != null && e.Route.SequenceEqual(route));
            if (endPoint == null || length == 0 || (ulong)offset + length > size)
                return SimulatedDevices.ERROR_INVALID_PARAMETER;

            byte[] data = new byte[length];
            for (uint i = 0; i < length; i++)
                data[i] = content(endPoint.Route, offset + i);
            return Reply(output, out written, s => s.WriteField(data) & s.Write(0u) & s.Write(0u) & s.Write(0u) & s.Write(0u)
                                                   & s.Write("Reserved") & s.Write("Reserved"));
        }
    }
}
