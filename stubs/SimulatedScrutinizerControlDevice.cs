// Stand-in, not a real driver: the simulated central scrutinizer control device, which lists the
// symbolic links of the scrutinizable drivers it knows (IOCTL_GET_SCRUTINIZABLE_DEVICES_SYMBOLIC_LINKS).
using System;
using System.Collections.Generic;
using System.Text;

namespace ThunderboltStubs
{
    class SimulatedScrutinizerControlDevice : SimulatedDevice
    {
        private const int HeaderSize = 24;
        private const int EntrySize = 8 + 512 + 8 + 512;

        /// <summary>
        /// Each link (a device path without its "\\?\" prefix) with the name of its driver.
        /// </summary>
        public List<KeyValuePair<string, string>> Links { get; } = new List<KeyValuePair<string, string>>();

        public SimulatedScrutinizerControlDevice(Guid interfaceGuid, string path)
            : base(interfaceGuid, path, "Simulated Scrutinizer Control Device", "Root")
        {
        }

        public override int IoControl(uint code, byte[] input, byte[] output, out int written)
        {
            written = 0;
            if (((code >> 2) & 0xFFF) - 0x816 != 208)
                return SimulatedDevices.ERROR_NOT_SUPPORTED;
            if (output.Length < HeaderSize)
                return SimulatedDevices.ERROR_INSUFFICIENT_BUFFER;

            // As many entries as fit; the header tells how many there are and the size they need.
            int fitting = Math.Min(Links.Count, (output.Length - HeaderSize) / EntrySize);
            Array.Copy(BitConverter.GetBytes((ulong)(HeaderSize + EntrySize * Links.Count)), 0, output, 0, 8);
            Array.Copy(BitConverter.GetBytes((ulong)fitting), 0, output, 8, 8);
            Array.Copy(BitConverter.GetBytes((ulong)Links.Count), 0, output, 16, 8);
            for (int i = 0; i < fitting; i++)
            {
                int offset = HeaderSize + i * EntrySize;
                WriteString(output, offset, Links[i].Key);
                WriteString(output, offset + 8 + 512, Links[i].Value);
            }
            written = HeaderSize + fitting * EntrySize;
            return 0;
        }

        private static void WriteString(byte[] output, int offset, string text)
        {
            byte[] chars = Encoding.Unicode.GetBytes(text);
            Array.Copy(BitConverter.GetBytes((ulong)text.Length), 0, output, offset, 8);
            Array.Copy(chars, 0, output, offset + 8, Math.Min(chars.Length, 512));
        }
    }
}
