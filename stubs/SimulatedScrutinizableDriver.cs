// Stand-in, not a real driver: a simulated driver stack that answers the scrutinizer debug IOCTLs
// of one debug interface major version (1 to 4), with the request layouts of that version's
// drivers_debug_api structs. Its objects keep counters that grow with every read, so the object
// info text changes between reads, and resets act on the route given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ThunderboltStubs
{
    class SimulatedScrutinizableDriver : SimulatedDevice
    {
        /// <summary>
        /// One object of a driver: a tree object, an info or a sub-info, found by its route.
        /// </summary>
        public class DebugObject
        {
            public string Kind;
            public ulong[] Route;
            public string Name;
            public uint Importance;
            public ulong Reads;
            public ulong Events;

            public bool IsInfo => Kind != "Object";

            public string Description()
            {
                string text = "[" + string.Join(",", Route) + "] [Description: " + Name + "]";
                return IsInfo ? text + " [Serialized As: Text] [Importance: " + Importance + "]" : text;
            }

            public string Info()
            {
                Reads++;
                Events += 3;
                return Name + "\r\nReads: " + Reads + "\r\nEvents: " + Events + "\r\nRoute: " + string.Join(",", Route);
            }
        }

        /// <summary>
        /// One driver on the device stack.
        /// </summary>
        public class StackDriver
        {
            public string Name;
            public List<DebugObject> Objects = new List<DebugObject>();

            public DebugObject Find(ulong[] route) => Objects.FirstOrDefault(o => o.Route.SequenceEqual(route));

            public IEnumerable<DebugObject> SubInfos(DebugObject info) =>
                Objects.Where(o => o.Kind == "SubInfo" && o.Route.Length == info.Route.Length + 1 && o.Route.Take(info.Route.Length).SequenceEqual(info.Route));
        }

        private const uint TBT_FUNCTION_BASE = 0x816;
        private const ulong SessionTokenBase = 40;

        /// <summary>
        /// The debug interface major version; 0 for a driver that does not answer the version query.
        /// </summary>
        public uint Major { get; }
        public uint Minor { get; }
        public List<StackDriver> Drivers { get; } = new List<StackDriver>();
        public HashSet<ulong> Sessions { get; } = new HashSet<ulong>();
        private ulong m_nextSession = SessionTokenBase;

        public SimulatedScrutinizableDriver(Guid interfaceGuid, string path, string name, string location, uint major, uint minor, params string[] driverNames)
            : base(interfaceGuid, path, name, location)
        {
            Major = major;
            Minor = minor;
            foreach (var driverName in driverNames)
                Drivers.Add(CreateStackDriver(driverName, major >= 4));
        }

        /// <summary>
        /// A driver with a controller object, two ports, and infos under them; with sub-infos when
        /// the interface has them.
        /// </summary>
        private static StackDriver CreateStackDriver(string name, bool withSubInfos)
        {
            var driver = new StackDriver { Name = name };
            void Add(string kind, string objectName, uint importance, params ulong[] route) =>
                driver.Objects.Add(new DebugObject { Kind = kind, Name = objectName, Importance = importance, Route = route });
            Add("Object", name + " controller", 0, 1);
            Add("Object", "Port A", 0, 1, 2);
            Add("Object", "Port B", 0, 1, 3);
            Add("Info", name + " statistics", 2, 1, 10);
            Add("Info", "Port A link", 1, 1, 2, 20);
            Add("Info", "Port B link", 3, 1, 3, 30);
            if (withSubInfos)
            {
                Add("SubInfo", "Port A lane 0", 4, 1, 2, 20, 1);
                Add("SubInfo", "Port A lane 1", 5, 1, 2, 20, 2);
            }
            return driver;
        }

        public override int IoControl(uint code, byte[] input, byte[] output, out int written)
        {
            written = 0;
            uint function = ((code >> 2) & 0xFFF) - TBT_FUNCTION_BASE;
            var request = new Request(input);
            switch (function)
            {
                case 206: // version
                    if (Major == 0 || output.Length < 8)
                        return SimulatedDevices.ERROR_NOT_SUPPORTED;
                    Array.Copy(BitConverter.GetBytes(Major), 0, output, 0, 4);
                    Array.Copy(BitConverter.GetBytes(Minor), 0, output, 4, 4);
                    written = 8;
                    return 0;
                case 207: // enable: version, enable byte, token
                    return Enable(request, output, out written);
                case 203: // drivers on the stack (before 3.x)
                    if (Major >= 3 || output.Length < 4)
                        return SimulatedDevices.ERROR_NOT_SUPPORTED;
                    Array.Copy(BitConverter.GetBytes((uint)Drivers.Count), output, 4);
                    written = 4;
                    return 0;
                case 204: // driver name, with its position
                    return Stream(output, out written, DriverAt(request.UInt(0))?.Name + "\0");
                case 200: // descriptions
                    return Descriptions(request, output, out written);
                case 201: // object info
                    return ObjectInfo(request, output, out written, false);
                case 210: // object info Ex
                    return Major >= 4 ? ObjectInfo(request, output, out written, true) : SimulatedDevices.ERROR_NOT_SUPPORTED;
                case 202: // reset
                    return Reset(request, false);
                case 211: // reset Ex
                    return Major >= 4 ? Reset(request, true) : SimulatedDevices.ERROR_NOT_SUPPORTED;
                case 209: // objects tree
                    if (Major < 4 || !Sessions.Contains(request.ULong(16)))
                        return SimulatedDevices.ERROR_ACCESS_DENIED;
                    return Stream(output, out written, string.Join("\r\n", Drivers[0].Objects.Select(o => "[" + o.Kind + "]" + o.Description())));
                default:
                    return SimulatedDevices.ERROR_NOT_SUPPORTED;
            }
        }

        private StackDriver DriverAt(uint position) => position < Drivers.Count ? Drivers[(int)position] : null;

        /// <summary>
        /// The application sends its token; the driver answers with its session token times that
        /// one. Disabling takes the session token back.
        /// </summary>
        private int Enable(Request request, byte[] output, out int written)
        {
            written = 0;
            if (Major < 2 || request.Length < 17)
                return SimulatedDevices.ERROR_NOT_SUPPORTED;
            ulong token = request.ULong(9);
            if (request.Byte(8) == 0)
                return Sessions.Remove(token) ? 0 : SimulatedDevices.ERROR_ACCESS_DENIED;
            if (token == 0 || output.Length < 8)
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            ulong session = ++m_nextSession;
            Sessions.Add(session);
            Array.Copy(BitConverter.GetBytes(session * token), output, 8);
            written = 8;
            return 0;
        }

        private int Descriptions(Request request, byte[] output, out int written)
        {
            written = 0;
            // 1.0: format, position. 2.0: version, format, position, token. 3.x on: version, format, reserved, token.
            uint position = Major <= 1 ? request.UInt(4) : Major == 2 ? request.UInt(12) : 0;
            if (Major >= 2 && !Sessions.Contains(request.ULong(16)))
                return SimulatedDevices.ERROR_ACCESS_DENIED;
            var driver = DriverAt(position);
            if (driver == null)
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            return Stream(output, out written, string.Join("\r\n", driver.Objects.Where(o => o.Kind == "Info").Select(o => o.Description())));
        }

        private int ObjectInfo(Request request, byte[] output, out int written, bool ex)
        {
            written = 0;
            // 1.0: format, route length, position, reset, route. From 2.0: version, format, route
            // length, position (reserved from 3.x), reset or sub-infos flag, token, reserved, route.
            bool v1 = Major <= 1;
            ulong routeLength = request.ULong(v1 ? 4 : 12);
            uint position = v1 ? request.UInt(12) : Major == 2 ? request.UInt(20) : 0;
            bool flag = request.Byte(v1 ? 16 : 24) != 0;
            if (!v1 && !Sessions.Contains(request.ULong(25)))
                return SimulatedDevices.ERROR_ACCESS_DENIED;
            var driver = DriverAt(position);
            var target = driver?.Find(request.Route(v1 ? 17 : 41, routeLength));
            if (target == null || !target.IsInfo)
                return SimulatedDevices.ERROR_INVALID_PARAMETER;

            string text = target.Info();
            if (ex && flag)
                foreach (var subInfo in driver.SubInfos(target))
                    text += "\r\n\r\n" + subInfo.Info();
            if (!ex && flag)
                target.Events = 0;
            return Stream(output, out written, text);
        }

        private int Reset(Request request, bool ex)
        {
            // 1.0: route length, position, route. From 2.0: version, route length, position
            // (reserved from 3.x), token, reserved, then the sub-infos flag for Ex, route.
            bool v1 = Major <= 1;
            ulong routeLength = request.ULong(v1 ? 0 : 8);
            uint position = v1 ? request.UInt(8) : Major == 2 ? request.UInt(16) : 0;
            if (!v1 && !Sessions.Contains(request.ULong(20)))
                return SimulatedDevices.ERROR_ACCESS_DENIED;
            var driver = DriverAt(position);
            var target = driver?.Find(request.Route(v1 ? 12 : ex ? 37 : 36, routeLength));
            if (target == null || !target.IsInfo)
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            target.Events = 0;
            if (ex && request.Byte(36) != 0)
                foreach (var subInfo in driver.SubInfos(target))
                    subInfo.Events = 0;
            return 0;
        }

        /// <summary>
        /// Writes an output stream: actual length and bytes missing, then the UTF-16 text when it
        /// fits.
        /// </summary>
        private static int Stream(byte[] output, out int written, string text)
        {
            written = 0;
            if (text == null || text == "\0")
                return SimulatedDevices.ERROR_INVALID_PARAMETER;
            byte[] payload = Encoding.Unicode.GetBytes(text);
            if (output.Length < 16)
                return SimulatedDevices.ERROR_INSUFFICIENT_BUFFER;
            bool fits = output.Length >= 16 + payload.Length;
            Array.Copy(BitConverter.GetBytes(fits ? (ulong)payload.Length : 0), 0, output, 0, 8);
            Array.Copy(BitConverter.GetBytes(fits ? 0 : (ulong)(16 + payload.Length - output.Length)), 0, output, 8, 8);
            if (fits)
                Array.Copy(payload, 0, output, 16, payload.Length);
            written = fits ? 16 + payload.Length : 16;
            return 0;
        }

        /// <summary>
        /// Reads the packed fields of a request; a field past the end reads as zero.
        /// </summary>
        private class Request
        {
            private readonly byte[] m_data;
            public Request(byte[] data) { m_data = data; }
            public int Length => m_data.Length;
            public byte Byte(int offset) => offset < m_data.Length ? m_data[offset] : (byte)0;
            public uint UInt(int offset) => offset + 4 <= m_data.Length ? BitConverter.ToUInt32(m_data, offset) : 0;
            public ulong ULong(int offset) => offset + 8 <= m_data.Length ? BitConverter.ToUInt64(m_data, offset) : 0;

            public ulong[] Route(int offset, ulong length)
            {
                if (length > (ulong)Math.Max(0, m_data.Length - offset) / 8)
                    return new ulong[0];
                return Enumerable.Range(0, (int)length).Select(i => ULong(offset + 8 * i)).ToArray();
            }
        }
    }
}
