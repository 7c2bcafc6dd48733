/*
 * Reads one flag byte from the stream, then returns the remaining bytes, bitwise-inverted when the
 * flag has the 4 bit set.
 */
using System.IO;

namespace App.Logging
{
    internal sealed class ComplementDecoder
    {
        public ComplementDecoder()
        {
        }

        internal static byte[] Decode(Stream stream)
        {
            byte flags = (byte)stream.ReadByte();
            byte[] data = new byte[stream.Length - 1];
            stream.Read(data, 0, data.Length);
            // For example, flags 0x05 include 4, so a byte 0x0F is returned as 0xF0.
            if ((flags & 4) != 0)
            {
                for (int i = 0; i < data.Length; i++)
                    data[i] = (byte)~data[i];
            }
            return data;
        }
    }
}
