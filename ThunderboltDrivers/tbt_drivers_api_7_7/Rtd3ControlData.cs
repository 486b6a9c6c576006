using System.Runtime.InteropServices;

namespace tbt_drivers_api_7_7
{
    /// <summary>
    /// RTD3 power resource request and reply: the control type, and the id the driver issues on
    /// GetPower and expects back on ReturnPower.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct Rtd3ControlData
    {
        public uint m_controlType;
        public ulong m_uniqueId;
    }
}
