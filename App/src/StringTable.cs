/*
 * Loads a byte table once in the static constructor, from the executing assembly's manifest
 * resource named by its assembly name written twice, run through PayloadDecoder. ReadString reads
 * a length-prefixed UTF-16 string at a byte offset and returns it interned.
 */
namespace App
{
    using System.Reflection;

    internal class StringTable
    {
        internal static readonly byte[] StringData;

        static StringTable()
        {
            if (StringData == null)
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                StringData = PayloadDecoder.DecodePayload(executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + executingAssembly.GetName().Name));
            }
        }

        internal static string ReadString(int index)
        {
            int length;
            // If the top bit is clear, the length is one byte (0 to 127). Top bits 10 give a
            // 15-bit length over two bytes, and 11 give a 30-bit length over four bytes; for
            // example, 0x81 followed by 0x02 gives 258. The length counts bytes, not characters.
            if ((StringData[index] & 0x80) == 0)
            {
                length = StringData[index] & 0x7f;
                index++;
            }
            else if ((StringData[index] & 0x40) == 0)
            {
                length = ((StringData[index] & 0x7f) << 8) | StringData[index + 1];
                index += 2;
            }
            else
            {
                length = ((((StringData[index] & 0x3f) << 24) | (StringData[index + 1] << 16)) | (StringData[index + 2] << 8)) | StringData[index + 3];
                index += 4;
            }
            // A zero length returns string.Empty without reading the table.
            return ((length < 1) ? string.Empty : string.Intern(System.Text.Encoding.Unicode.GetString(StringData, index, length)));
        }
    }
}
