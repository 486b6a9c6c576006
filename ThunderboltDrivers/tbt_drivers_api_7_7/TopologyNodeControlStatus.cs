/*
 * Holds a topology-node control result as one packed uint for marshaling.
 */
using System.Runtime.InteropServices;

namespace tbt_drivers_api_7_7
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TopologyNodeControlStatus
    {
        /// <summary>
        /// Raw result code, where 0 means success in the Status enum.
        /// </summary>
        public uint m_status;

        private enum Status
        {
            Successful = 0x0,
            DeviceNotFound = 0x1,
            DeviceControlError = 0x2,
        }
    }
}
