using System;
using System.IO;
using System.Text;

namespace tbt_drivers_api
{
    /// <summary>
    /// Reads the driver API wire format: little-endian scalars, bool as one byte, strings as a
    /// 64-bit count of UTF-16 code units followed by them, vectors as a 64-bit element count
    /// followed by the elements. Every Read returns false, and leaves its field alone, when the
    /// stream holds too few bytes.
    /// </summary>
    class DriverApiInputStream
    {
        private readonly BinaryReader m_reader;

        public DriverApiInputStream(Stream stream)
        {
            m_reader = new BinaryReader(stream, Encoding.Unicode);
        }

        private long Remaining => m_reader.BaseStream.Length - m_reader.BaseStream.Position;

        private bool Has(ulong bytes) => (ulong)Remaining >= bytes;

        public bool Read(ref bool value) { if (!Has(1)) return false; value = m_reader.ReadByte() != 0; return true; }
        public bool Read(ref byte value) { if (!Has(1)) return false; value = m_reader.ReadByte(); return true; }
        public bool Read(ref ushort value) { if (!Has(2)) return false; value = m_reader.ReadUInt16(); return true; }
        public bool Read(ref uint value) { if (!Has(4)) return false; value = m_reader.ReadUInt32(); return true; }
        public bool Read(ref ulong value) { if (!Has(8)) return false; value = m_reader.ReadUInt64(); return true; }

        public bool Read(ref string value)
        {
            ulong count = 0;
            if (!Read(ref count) || count > (ulong)Remaining / 2)
                return false;
            value = Encoding.Unicode.GetString(m_reader.ReadBytes((int)count * 2));
            return true;
        }

        public bool ReadByteVector(ref byte[] value)
        {
            ulong count = 0;
            if (!Read(ref count) || !Has(count))
                return false;
            value = m_reader.ReadBytes((int)count);
            return true;
        }

        public bool ReadUintVector(ref uint[] value)
        {
            ulong count = 0;
            if (!Read(ref count) || count > (ulong)Remaining / 4)
                return false;
            var data = new uint[count];
            for (ulong i = 0; i < count; i++)
                data[i] = m_reader.ReadUInt32();
            value = data;
            return true;
        }
    }

    /// <summary>
    /// Writes the format DriverApiInputStream reads. Over a fixed-size array, a write that does not
    /// fit writes nothing and returns false.
    /// </summary>
    class DriverApiOutputStream
    {
        private readonly Stream m_stream;
        private readonly BinaryWriter m_writer;

        public DriverApiOutputStream(Stream stream)
        {
            m_stream = stream;
            m_writer = new BinaryWriter(stream, Encoding.Unicode);
        }

        /// <summary>
        /// The number of bytes written so far.
        /// </summary>
        public long GetLength()
        {
            return m_stream.Position;
        }

        private bool Fits(long bytes) => m_stream.Length - m_stream.Position >= bytes;

        public bool Write(bool value) { if (!Fits(1)) return false; m_writer.Write((byte)(value ? 1 : 0)); return true; }
        public bool Write(byte value) { if (!Fits(1)) return false; m_writer.Write(value); return true; }
        public bool Write(ushort value) { if (!Fits(2)) return false; m_writer.Write(value); return true; }
        public bool Write(uint value) { if (!Fits(4)) return false; m_writer.Write(value); return true; }
        public bool Write(ulong value) { if (!Fits(8)) return false; m_writer.Write(value); return true; }

        public bool Write(string value)
        {
            byte[] chars = Encoding.Unicode.GetBytes(value ?? "");
            if (!Fits(8 + chars.Length)) return false;
            m_writer.Write((ulong)(chars.Length / 2));
            m_writer.Write(chars);
            return true;
        }

        public bool WriteField(byte[] value)
        {
            value = value ?? new byte[0];
            if (!Fits(8 + value.Length)) return false;
            m_writer.Write((ulong)value.Length);
            m_writer.Write(value);
            return true;
        }

        public bool WriteField(uint[] value)
        {
            value = value ?? new uint[0];
            if (!Fits(8 + 4L * value.Length)) return false;
            m_writer.Write((ulong)value.Length);
            foreach (uint item in value)
                m_writer.Write(item);
            return true;
        }
    }
}
