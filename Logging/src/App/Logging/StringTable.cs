/*
 * Reads length-prefixed UTF-16 strings from a byte table that is loaded from an embedded resource
 * through ComplementDecoder.Decode on the first call, then interns each result.
 */
namespace App.Logging
{
    using System.Reflection;
    using System.Text;
    using LogicNP.CryptoLogger;
    
    internal sealed class StringTable
    {

        internal static byte[] TableBytes;
        public StringTable()
        {
        }

        internal static string ReadString(int index)
        {

            if (TableBytes == null)
                TableBytes = ComplementDecoder.Decode(Assembly.GetExecutingAssembly().GetManifestResourceStream("LogicNP.CryptoLogger.SL\u0000LogicNP.CryptoLogger.SL"));

            int num = 0;
            // The top two bits of the first byte set the prefix width: 00 or 01 gives one byte, 10
            // gives two bytes with 14 length bits, and 11 gives four bytes with 30 bits. For
            // example, 0x81 0x02 gives (1 << 8) | 2 = 258.
            switch ((TableBytes[index] & 192) >> 6)
            {
                case 0:
                case 1:
                    num = TableBytes[index++] & 255;
                    break;
                case 2:
                    num = TableBytes[index++] & 63;
                    num <<= 8;
                    num |= TableBytes[index++] & 255;
                    break;
                case 3:
                    num = TableBytes[index++] & 63;
                    num <<= 8;
                    num |= TableBytes[index++] & 255;
                    num <<= 8;
                    num |= TableBytes[index++] & 255;
                    num <<= 8;
                    num |= TableBytes[index++] & 255;
                    break;
            }

            if (num < 1) return string.Empty;

            // The length counts bytes, not chars, so 258 bytes yields 129 characters read after
            // the prefix.
            string value = Encoding.Unicode.GetString(TableBytes, index, num);

            return string.Intern(value);
        }
    }


}
