// Stand-in, not Windows: the simulated devices plugged in at start.
using System;
using System.Collections.Generic;

namespace ThunderboltStubs
{
    static class DefaultDevices
    {
        /// <summary>
        /// The interface of scrutinizable devices, and one for control devices that nothing
        /// enumerates.
        /// </summary>
        public static readonly Guid ScrutinizableDevicesGuid = new Guid("DBC2DD04-77D0-457B-AD6D-78956BC6B5C7");
        public static readonly Guid ControlDevicesGuid = new Guid("5B1C0E2A-7F3D-4A8E-9C21-6D4E8F0A1B3C");

        public static IEnumerable<SimulatedDevice> Create()
        {
            // The host controller reports its control device, which speaks debug interface 4.x.
            var host = new SimulatedHostController { ControlDevicePath = @"\\.\SimulatedThunderbolt#ControlDevice#0" };
            yield return host;
            yield return new SimulatedScrutinizableDriver(ControlDevicesGuid, @"\\?\SimulatedThunderbolt#ControlDevice#0", "Simulated Thunderbolt Control Device", "Control", 4, 1, "SimulatedThunderboltDriver");

            var central = new SimulatedScrutinizerControlDevice(ScrutinizableDevicesGuid, @"\\?\SimulatedScrutinizer#Central#0#{dbc2dd04-77d0-457b-ad6d-78956bc6b5c7}");
            central.Links.Add(new KeyValuePair<string, string>(host.Path.Substring(4), "SimulatedThunderboltDriver"));
            yield return central;

            // Stand-alone drivers: 1.0 and 2.0 with two drivers on the stack, 3.x with one, and a
            // 1.0 driver that does not answer the version query.
            yield return StandAlone(1, 1, 0, "SimulatedBusDriver", "SimulatedFunctionDriver");
            yield return StandAlone(2, 2, 0, "SimulatedUsbDriver", "SimulatedUsbFilterDriver");
            yield return StandAlone(3, 3, 2, "SimulatedDisplayDriver");
            yield return StandAlone(4, 0, 0, "SimulatedLegacyDriver");
        }

        private static SimulatedScrutinizableDriver StandAlone(int index, uint major, uint minor, params string[] drivers)
        {
            return new SimulatedScrutinizableDriver(ScrutinizableDevicesGuid, @"\\?\SimulatedScrutinizer#StandAlone#" + index + "#{dbc2dd04-77d0-457b-ad6d-78956bc6b5c7}",
                                                    "Simulated Scrutinizable Device", "Stand-alone " + index, major, minor, drivers);
        }
    }
}
