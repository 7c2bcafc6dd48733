/*
 * Writes log entries to a stream supplied through SetInnerStream, picking one of two write paths
 * by a mode value. OnStop closes and clears the stream, after which CanWrite reports false. The
 * mode can change only before the appender starts; later attempts go to the error handler and the
 * mode is left as it was. LoadFromXml and SaveToXml carry the mode in a single XML attribute,
 * after the base class handles its own part.
 */
namespace App
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Xml;

    public class ResourceEntry : LogAppender
    {
        private Stream stream;
        internal ToggleOption ModeValue;

        public ResourceEntry()
        {
        }

        internal override string Describe()
        {
            string prefix = StringTable.ReadString(0x1424);
            // With no stream set, a fixed table string stands in for the stream's text between the
            // prefix and the suffix.
            object[] parts = new object[] { prefix, ((this.stream != null) ? this.stream.ToString() : StringTable.ReadString(0x1465)), StringTable.ReadString(0x146e) };
            return string.Concat(parts);
        }

        [SpecialName]
        public Stream InnerStream() => 
            this.stream;

        [SpecialName]
        public void SetInnerStream(Stream value)
        {
            this.stream = value;
        }

        public override void OnStop()
        {
            if (this.stream != null)
            {
                this.stream.Close();
                // Clearing the field makes CanWrite return false and lets a repeated OnStop skip
                // Close.
                this.stream = null;
            }
        }

        public override void Append(LogEntry entry)
        {
            // The default mode selects WriteTo and any other value selects WriteText; either one
            // gets the current stream, which is null when none has been set.
            if (this.ModeValue == default(ToggleOption))
            {
                this.WriteTo(entry, this.stream);
            }
            else
            {
                this.WriteText(entry, this.stream);
            }
        }

        [SpecialName]
        public override bool CanWrite() => 
            (this.stream != null);

        [SpecialName]
        public ToggleOption Mode() => 
            this.ModeValue;

        [SpecialName]
        public void SetMode(ToggleOption value)
        {
            if (this.isStarted)
            {
                errorHandler.HandleError(new Exception(StringTable.ReadString(0x1473)));
            }
            else
            {
                this.ModeValue = value;
            }
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            this.ModeValue = LogHelper.ReadAttribute<ToggleOption>(node, StringTable.ReadString(0x15e5), this.ModeValue);
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);
            LogHelper.AppendAttribute(node, StringTable.ReadString(0x15e5), this.ModeValue);
        }
    }
}
