// Stand-in, not Windows: the simulated devices plugged in at start.
using System.Collections.Generic;

namespace ThunderboltStubs
{
    static class DefaultDevices
    {
        public static IEnumerable<SimulatedDevice> Create()
        {
            yield return new SimulatedHostController();
        }
    }
}
