/*
 * Defines the packed 8-byte major/minor version pair and a Text-only serialization type.
 */
using System.Runtime.InteropServices;

namespace drivers_debug_api
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SCRUTINIZER_VERSION
    {
        public uint major;
        public uint minor;
    }

    public enum SerializationType : int
    {
        Text
    };
}
