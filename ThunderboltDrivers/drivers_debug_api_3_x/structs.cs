/*
 * Holds a public 32-byte inline token buffer and a Text-only serialization type.
 */
using System.Runtime.InteropServices;

namespace drivers_debug_api_3_x
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SCRUTINIZER_TOKEN
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] token;
    }

    public enum SerializationType : int
    {
        Text
    };
}
