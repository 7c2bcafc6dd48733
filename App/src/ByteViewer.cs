using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// The hex view of the binary viewer. Mono's System.ComponentModel.Design.ByteViewer is not
    /// implemented (its members throw), so the bytes are shown here as a hex dump: the offset, 16
    /// bytes in hex, then those bytes as characters.
    /// </summary>
    internal class ByteViewer : TextBox
    {
        byte[] bytes;

        public ByteViewer()
        {
            Multiline = true;
            ReadOnly = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
            Font = new Font(FontFamily.GenericMonospace, 9f);
        }

        public byte[] GetBytes()
        {
            return bytes;
        }

        public void SetBytes(byte[] bytes)
        {
            this.bytes = bytes;
            StringBuilder dump = new StringBuilder();
            for (int line = 0; line < bytes.Length; line += 16)
            {
                dump.Append(line.ToString("X8")).Append("  ");
                for (int i = line; i < line + 16; i++)
                    dump.Append(i < bytes.Length ? bytes[i].ToString("X2") + " " : "   ");
                dump.Append(' ');
                for (int i = line; i < line + 16 && i < bytes.Length; i++)
                    dump.Append(bytes[i] < 32 || bytes[i] > 126 ? '.' : (char)bytes[i]);
                dump.AppendLine();
            }
            Text = dump.ToString();
        }
    }
}
