namespace TbtDeviceAdapter
{
    /// <summary>
    /// How the buffers of an IOCTL are passed to the driver.
    /// </summary>
    public enum IoctlMethod : ushort
    {
        Buffered = 0,
        InDirect = 1,
        OutDirect = 2,
        Neither = 3
    }

    /// <summary>
    /// A device I/O control code, composed as Windows' CTL_CODE does: device type in bits 16-31,
    /// access in bits 14-15, function in bits 2-13 and method in bits 0-1.
    /// </summary>
    public class IoctlCode
    {
        public uint Code { get; }

        public IoctlCode(ushort deviceType, ushort function, IoctlMethod method, ushort access)
        {
            Code = ((uint)deviceType << 16) | ((uint)access << 14) | ((uint)function << 2) | (uint)method;
        }
    }
}
