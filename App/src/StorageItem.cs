/*
 * Log appender that hands every entry to a NativeStream built over itself. Initializing and
 * flushing are delegated to that stream. Location and label can only change before the appender
 * starts; afterwards each setter reports an error and keeps the old value. Both fields are saved
 * to and loaded from XML attributes after the base appender's data.
 */
using System;
using System.Xml;

namespace App
{
    public class StorageItem : LogAppender
    {
        internal NativeStream reader;
        /// <summary>
        /// DefaultLocation is a static field, so it is initialized before any instance exists, even
        /// though it is declared below.
        /// </summary>
        internal string location = DefaultLocation;
        internal string label = StringTable.ReadString(12691);

        public StorageItem()
        {
            reader = new NativeStream(this);
        }

        internal static string DefaultLocation = StringTable.ReadString(22268);

        internal override string Describe()
        {
            return StringTable.ReadString(21470) + location + StringTable.ReadString(5230);
        }

        public string GetLocation()
        {
            return location;
        }

        public void SetLocation(string value)
        {
            // After start, the change is rejected through errorHandler, not by throwing, and
            // location stays as it was.
            if (isStarted)
            {
                errorHandler.HandleError(new System.Exception(StringTable.ReadString(21535)));
                return;
            }

            location = value;
        }

        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            if (isStarted)
            {
                errorHandler.HandleError(new System.Exception(StringTable.ReadString(21897)));
                return;
            }

            label = value;
        }

        protected internal override bool OnInitialize()
        {
            return reader.OnInitialize();
        }

        protected internal override void OnFlush()
        {
            reader.Close();
        }

        public override void Append(LogEntry entry)
        {
            WriteTo(entry, reader);
        }

        public override bool CanWrite()
        {
            // A handle counts as writable only if it is neither NativePipe.InvalidHandleValue nor
            // zero.
            if (reader.handle == NativePipe.InvalidHandleValue)
            {
                return false;
            }

            return reader.handle != IntPtr.Zero;
        }

        public override void SaveToXml(XmlNode node)
        {
            base.SaveToXml(node);

            LogHelper.AppendAttribute(node, StringTable.ReadString(16927), location);
            LogHelper.AppendAttribute(node, StringTable.ReadString(22255), label);
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);

            // Uses the same attribute keys as SaveToXml, so saved values load back into the same
            // fields, with the current value passed as the last argument.
            location = LogHelper.ReadAttribute(node, StringTable.ReadString(16927), location);
            label = LogHelper.ReadAttribute(node, StringTable.ReadString(22255), label);
        }
    }
}
