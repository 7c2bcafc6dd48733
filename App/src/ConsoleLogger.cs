/*
 * Log appender that writes each formatted entry to standard output, or to standard error when
 * WriteToError is set. It saves that flag as an XML attribute next to the base class settings and
 * reads it back.
 */
using System;
using System.Xml;


namespace App
{
    public class ConsoleLogger : LogAppender
    {
        const bool DefaultWriteToError = false;
        bool writeToError;

        public ConsoleLogger()
        {
        }

        public bool WriteToError
        {
            get { return writeToError; }
            set { writeToError = value; }
        }

        public override void Append(LogEntry entry)
        {
            // The stream is chosen on every call, so changing WriteToError affects the next entry.
            if (writeToError)
                Console.Error.Write(Format(entry));
            else
                Console.Write(Format(entry));
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);
            // The attribute name comes from the string table and has to match the name read in
            // LoadFromXml, or the setting will not round-trip.
            LogHelper.AppendAttribute(node, StringTable.ReadString(16827), writeToError);
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            writeToError = LogHelper.ReadAttribute(node, StringTable.ReadString(16827), writeToError);
        }
    }
}
