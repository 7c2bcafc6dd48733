using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Xml;
using Logging;

namespace LogicNP.CryptoLogger
{
    /// <summary>
    /// Represents a Logging session where logging goes to. In Crypto Logger, a Logger can have one or more Sessions.
    /// </summary>
    public sealed class Session
    {
        /// <summary>
        /// The logger this session writes to; it is set once in the constructor.
        /// </summary>
        internal Logger targetLogger;
        internal string sessionName;
        internal LogEntryLevel defaultLevelValue;
        internal LogEntryLevel levelValue;
        /// <summary>
        /// A new session starts enabled.
        /// </summary>
        internal bool isEnabled = true;

        internal Session(Logger logger, string name)
        {
            this.sessionName = name;
            this.targetLogger = logger;
        }

        /// <summary>
        /// Gets the Logger associated with this Session.
        /// </summary>
        public Logger Logger
        {
            get { return this.targetLogger; }
        }
        /// <summary>
        /// Gets or sets the default LogEntryLevel for this Session.
        /// </summary>
        public LogEntryLevel DefaultLevel
        {
            get { return this.defaultLevelValue; }
            set { this.defaultLevelValue = value; }
        }

        /// <summary>
        /// Gets or sets the current LogEntryLevel for this Session.
        /// </summary>
        public LogEntryLevel Level
        {
            get { return this.levelValue; }
            set { this.levelValue = value; }
        }

        /// <summary>
        /// Gets or sets the name for this Session.
        /// </summary>
        public string Name
        {
            get { return this.sessionName; }
            set { this.sessionName = value; }
        }

        /// <summary>
        /// Logs an array of TableData.
        /// </summary>
        /// <param name="title">Title of the array.</param>
        /// <param name="td">A TableData array.</param>
        public void LogTableData(string title, TableData td)
        {
            this.LogTableData(this.defaultLevelValue, title, td);
        }

        /// <summary>
        /// Logs an array of TableData with the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel of a LogEntry.</param>
        /// <param name="title">Title of the array.</param>
        /// <param name="td">TableData array.</param>
        public void LogTableData(LogEntryLevel level, string title, TableData td)
        {
            try
            {
                if (!this.IsLoggingEnabled(level)) return;
                LogEntry le = new LogEntry(title, level, LogEntryType.Table, td == null ? LogEntryData.Default : td);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogTableData(LogEntryLevel level, string title, TableData td): " + x.Message);
            }
        }

        /// <summary>
        /// Internal errors are written with no level check and outside any try block. An exception
        /// thrown by WriteEntry here therefore reaches whichever Log method was handling the first
        /// failure, and from there the caller.
        /// </summary>
        internal void LogInternalError(string message)
        {
            LogEntry le = new LogEntry(message, LogEntryLevel.Error, LogEntryType.LoggerError, LogEntryData.Default);
            this.WriteEntry(le);
        }

        /// <summary>
        /// Logs a message to the Logger.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public void LogMessage(string message)
        {
            this.LogMessage(this.defaultLevelValue, message);
        }
        /// <summary>
        /// Logs a message to the Logger - works the same as <c>string.Format</c>.
        /// </summary>
        /// <param name="messageFormat">Format string.</param>
        /// <param name="args">Arguments to the format string.</param>
        public void LogMessage(string messageFormat, params Object[] args)
        {
            this.LogMessage(this.defaultLevelValue, messageFormat, args);
        }
        /// <summary>
        /// Logs a message to the Logger with specified LogEntryLevel - works the same as <c>string.Format</c>.
        /// </summary>
        /// <param name="level">The LogEntryLevel used.</param>
        /// <param name="messageFormat">Format string.</param>
        /// <param name="args">Arguments to the format string.</param>
        public void LogMessage(LogEntryLevel level, string messageFormat, params Object[] args)
        {
            // The level is checked before formatting, so filtered calls never pay for
            // String.Format. A format failure is logged as an internal error and is not thrown to
            // the caller.
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogMessage(level, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogMessage(LogEntryLevel level, string messageFormat, params Object[] args): " + x.Message);
            }
        }
        /// <summary>
        /// Logs a message to the Logger with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel used.</param>
        /// <param name="message">Message to log.</param>
        public void LogMessage(LogEntryLevel level, string message)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                LogEntry le = new LogEntry(message, level, LogEntryType.Message, LogEntryData.Default);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogMessage(LogEntryLevel level, string message): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an array in the form of a collection.
        /// </summary>
        /// <param name="title">Title of the array log entry.</param>
        /// <param name="objects">Array to log.</param>        
        public void LogArray(string title, params Object[] objects)
        {
            this.LogEnumerable(this.defaultLevelValue, title, objects);
        }

        /// <summary>
        /// Logs an array in the form of a collection with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="title">Title of the array log entry.</param>
        /// <param name="objects">Array to log.</param>        
        public void LogArray(LogEntryLevel level, string title, params Object[] objects)
        {
            this.LogEnumerable(level, title, objects);
        }

        /// <summary>
        /// Logs an array in the form of a collection.
        /// </summary>
        /// <param name="title">Title of the array log entry.</param>
        /// <param name="objects">Array to log.</param>        
        public void LogArray(string title, Array objects)
        {
            this.LogEnumerable(this.defaultLevelValue, title, objects);
        }

        /// <summary>
        /// Logs an array in the form of a collection with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="title">Title of the array log entry.</param>
        /// <param name="objects">Array to log.</param>        
        public void LogArray(LogEntryLevel level, string title, Array objects)
        {
            this.LogEnumerable(level, title, objects);
        }

        /// <summary>
        /// Logs a collection.
        /// </summary>
        /// <param name="title">Title of the collection log entry.</param>
        /// <param name="collection">Collection object to log.</param>
        public void LogCollection(string title, ICollection collection)
        {
            this.LogEnumerable(this.defaultLevelValue, title, collection);
        }
        /// <summary>
        /// Logs a collection with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="title">Title of the collection log entry.</param>
        /// <param name="collection">Collection object to log.</param>
        public void LogCollection(LogEntryLevel level, string title, ICollection collection)
        {
            this.LogEnumerable(level, title, collection);
        }

        /// <summary>
        /// Logs an object implementing IEnumerable.
        /// </summary>
        /// <param name="title">Title of enumeration.</param>
        /// <param name="e">The object that implements IEnumerable.</param>
        public void LogEnumerable(string title, IEnumerable e)
        {
            this.LogEnumerable(this.defaultLevelValue, title, e);
        }

        /// <summary>
        /// Logs an object implementing IEnumerable.
        /// </summary>
        /// <param name="level">The LogEntryLevel used.</param>
        /// <param name="title">Title of enumeration.</param>
        /// <param name="e">The object that implements IEnumerable.</param>
        public void LogEnumerable(LogEntryLevel level, string title, IEnumerable e)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // A null enumerable logs the shared ListData.Instance with no items. Otherwise
                // each item is converted with ToString, and null items are added as null. An
                // enumerator that throws partway through discards the whole list and logs an
                // internal error instead.
                ListData list = (e == null) ? ListData.Instance : new ListData();
                if (e != null)
                    foreach (object item in e)
                    {
                        list.AddItem(item == null ? null : item.ToString());
                    }

                LogEntry le = new LogEntry(title, level, LogEntryType.List, list);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogEnumerable(LogEntryLevel level, string title, IEnumerable e): " + x.Message);
            }
        }

        /// <summary>
        /// Enters a method using default LogEntryLevel.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(string methodName)
        {
            return this.EnterMethod(this.defaultLevelValue, methodName);
        }
        /// <summary>
        /// Enters a method with specified level.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(LogEntryLevel level, string methodName)
        {
            // Returns null when the level is filtered out. The C# using statement accepts a null
            // resource, but any other caller must check for null before calling Dispose.
            if (!this.IsLoggingEnabled(level)) return null;
            try
            {
                return new MethodScope(this, level, methodName);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in EnterMethod(LogEntryLevel level, string methodName): " + x.Message);
            }
            return null;
        }

        /// <summary>
        /// Enters a method using default LogEntryLevel.
        /// </summary>
        /// <param name="methodNameFormat">Method name format string.</param>
        /// <param name="args">Format string arguments.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(string methodNameFormat, params object[] args)
        {
            return this.EnterMethod(this.defaultLevelValue, methodNameFormat, args);
        }

        /// <summary>
        /// Enters a method with specified level.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="methodNameFormat">Method name format string.</param>
        /// <param name="args">Format string arguments.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(LogEntryLevel level, string methodNameFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(level)) return null;
            try
            {
                return new MethodScope(this, level, String.Format(methodNameFormat, args));
            }
            catch (Exception x)
            {
                // A bad format string still returns a scope whose name holds the exception
                // message. Only a disabled level makes this overload return null.
                return new MethodScope(this, level, "Bad format: " + x.Message);
            }
        }

        /// <summary>
        /// Enters a method with specified level.
        /// </summary>
        /// <param name="instance">The instance where this method belongs to.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(object instance, string methodName)
        {
            return this.EnterMethod(this.defaultLevelValue, instance, methodName);
        }
        /// <summary>
        /// Enters a method with specified level.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="instance">The instance where this method belongs to.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(LogEntryLevel level, object instance, string methodName)
        {
            if (!this.IsLoggingEnabled(level)) return null;
            try
            {
                // Produces "Full.Type.Name::method". A null instance gives "::method" and not an
                // exception.
                methodName = ((instance == null) ? String.Empty : instance.GetType().FullName) + "::" + methodName;
                return new MethodScope(this, level, methodName);
            }
            catch (Exception x)
            {
                return new MethodScope(this, level, "Bad format: " + x.Message);
            }
        }

        /// <summary>
        /// Enters a method with specified level.
        /// </summary>
        /// <param name="type">The type where this method belongs to.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(Type type, string methodName)
        {
            return this.EnterMethod(this.defaultLevelValue, type, methodName);
        }
        /// <summary>
        /// Enters a method with specified level.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="type">The type where this method belongs to.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>A disposable object that when disposed, logs the end of a method.</returns>
        public IDisposable EnterMethod(LogEntryLevel level, Type type, string methodName)
        {
            if (!this.IsLoggingEnabled(level)) return null;
            try
            {
                // A null type is handled the same way as a null instance, giving "::method".
                methodName = ((type == null) ? String.Empty : type.FullName) + "::" + methodName;
                return new MethodScope(this, level, methodName);
            }
            catch (Exception x)
            {
                return new MethodScope(this, level, "Bad format: " + x.Message);
            }
        }

        /// <summary>
        /// No level check is made here. This method writes the leave entry whenever it is called,
        /// even if the level has been raised since the method was entered.
        /// </summary>
        internal void LogLeaveMethod(string methodName, LogEntryLevel level)
        {
            try
            {
                this.WriteEntry(methodName, level, LogEntryType.LeaveMethod, LogEntryData.Default);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LeaveMethod(string methodName, LogEntryLevel level): " + x.Message);
            }
        }

        /// <summary>
        /// Instructs Crypto Logger Viewer to clear its display.
        /// </summary>
        public void ResetConsole()
        {
            // A console reset is sent at Fatal level, so it passes the filter at any level setting
            // as long as both the session and the logger are enabled.
            if (!this.IsLoggingEnabled(LogEntryLevel.Fatal)) return;
            try
            {
                LogEntry le = new LogEntry(String.Empty, LogEntryLevel.Fatal, LogEntryType.ResetConsole, LogEntryData.Default);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in ResetConsole(): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an int using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of int.</param>
        /// <param name="value">Value of int.</param>
        public void LogInt(string name, int value)
        {
            this.LogInt(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs an int with specified level.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="name">Name of int.</param>
        /// <param name="value">Value of int.</param>
        public void LogInt(LogEntryLevel level, string name, int value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // A null name is replaced with an empty string before the entry is built.
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Int, new Int32EntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogInt(LogEntryLevel level, string name, int value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a uint using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of uint.</param>
        /// <param name="value">Value of uint.</param>
        public void LogUInt(string name, uint value)
        {
            this.LogUInt(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a uint with specified level.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="name">Name of uint.</param>
        /// <param name="value">Value of uint.</param>
        public void LogUInt(LogEntryLevel level, string name, uint value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.UInt, new UInt32EntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogUInt(LogEntryLevel level, string name, uint value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a ushort using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of ushort.</param>
        /// <param name="value">Value of ushort.</param>
        public void LogUShort(string name, ushort value)
        {
            this.LogUShort(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a ushort with specified level.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="name">Name of ushort.</param>
        /// <param name="value">Value of ushort.</param>
        public void LogUShort(LogEntryLevel level, string name, ushort value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.UShort, new UInt16EntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogUShort(LogEntryLevel level, string name, ushort value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a short using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of short.</param>
        /// <param name="value">Value of short.</param>
        public void LogShort(string name, short value)
        {
            this.LogShort(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a short using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="name">Name of short.</param>
        /// <param name="value">Value of short.</param>
        public void LogShort(LogEntryLevel level, string name, short value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Short, new Int16EntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogShort(LogEntryLevel level, string name, short value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a ulong using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of ulong.</param>
        /// <param name="value">Value of ulong.</param>
        public void LogULong(string name, ulong value)
        {
            this.LogULong(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a ulong with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="name">Name of ulong.</param>
        /// <param name="value">Value of ulong.</param>
        public void LogULong(LogEntryLevel level, string name, ulong value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.ULong, new UInt64EntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogULong(LogEntryLevel level, string name, ulong value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a long using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of long.</param>
        /// <param name="value">Value of long.</param>
        public void LogLong(string name, long value)
        {
            this.LogLong(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a long with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of long.</param>
        /// <param name="value">Value of long.</param>
        public void LogLong(LogEntryLevel level, string name, long value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Long, new Int64EntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogLong(LogEntryLevel level, string name, long value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a bool using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of bool.</param>
        /// <param name="value">Value of bool.</param>
        public void LogBool(string name, bool value)
        {
            this.LogBool(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a bool using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of bool.</param>
        /// <param name="value">Value of bool.</param>
        public void LogBool(LogEntryLevel level, string name, bool value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Bool, new BoolEntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogBool(LogEntryLevel level, string name, bool value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a char using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of char.</param>
        /// <param name="value">Value of char.</param>
        public void LogChar(string name, char value)
        {
            this.LogChar(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a char with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of char.</param>
        /// <param name="value">Value of char.</param>
        public void LogChar(LogEntryLevel level, string name, char value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Char, new CharEntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogChar(LogEntryLevel level, string name, char value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a byte using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of byte.</param>
        /// <param name="value">Value of byte.</param>
        public void LogByte(string name, byte value)
        {
            this.LogByte(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a byte using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of byte.</param>
        /// <param name="value">Value of byte.</param>
        public void LogByte(LogEntryLevel level, string name, byte value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Byte, new ByteEntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogByte(LogEntryLevel level, string name, byte value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a float using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of float.</param>
        /// <param name="value">Value of float.</param>
        public void LogFloat(string name, float value)
        {
            this.LogFloat(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a float with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of float.</param>
        /// <param name="value">Value of float.</param>
        public void LogFloat(LogEntryLevel level, string name, float value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Float, new FloatEntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogFloat(LogEntryLevel level, string name, float value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a double using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of double.</param>
        /// <param name="value">Value of double.</param>
        public void LogDouble(string name, double value)
        {
            this.LogDouble(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs a double with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of double.</param>
        /// <param name="value">Value of double.</param>
        public void LogDouble(LogEntryLevel level, string name, double value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Double, new DoubleEntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogDouble(LogEntryLevel level, string name, double value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs DateTime using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of date time.</param>
        /// <param name="value">Value of DateTime.</param>
        public void LogDateTime(string name, DateTime value)
        {
            this.LogDateTime(this.defaultLevelValue, name, value);
        }

        /// <summary>
        /// Logs DateTime using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of date time.</param>
        /// <param name="value">Value of DateTime.</param>
        public void LogDateTime(LogEntryLevel level, string name, DateTime value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.Datetime, new DateTimeEntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogDateTime(LogEntryLevel level, string name, DateTime value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs buffer using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Title of buffer.</param>
        /// <param name="value">Buffer.</param>
        public void LogBuffer(string name, byte[] value)
        {
            this.LogBuffer(this.defaultLevelValue, name, value);
        }
        /// <summary>
        /// Logs buffer using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Title of buffer.</param>
        /// <param name="value">Buffer.</param>
        public void LogBuffer(LogEntryLevel level, string name, byte[] value)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // The name is passed as given, so a null name reaches LogEntry unchanged.
                LogEntry le = new LogEntry(name, level, LogEntryType.Buffer, new BinaryEntryData(value));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogBuffer(LogEntryLevel level, string name, byte[] value): " + x.Message);
            }
        }

        /// <summary>
        /// Logs buffer from file using the default LogEntryLevel.
        /// </summary>
        /// <param name="fileName">File that contains the buffer.</param>
        public void LogBufferFromFile(string fileName)
        {
            this.LogBufferFromFile(this.defaultLevelValue, fileName, fileName);
        }

        /// <summary>
        /// Logs buffer from file using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="fileName">File that contains the buffer.</param>
        public void LogBufferFromFile(LogEntryLevel level, string fileName)
        {
            this.LogBufferFromFile(level, fileName, fileName);
        }

        /// <summary>
        /// Logs buffer from file using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of the buffer.</param>
        /// <param name="fileName">File that contains the buffer.</param>
        public void LogBufferFromFile(string name, string fileName)
        {
            this.LogBufferFromFile(this.defaultLevelValue, name, fileName);
        }

        /// <summary>
        /// Logs buffer from file using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of buffer.</param>
        /// <param name="fileName">File that contains the buffer.</param>
        public void LogBufferFromFile(LogEntryLevel level, string name, string fileName)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogFileContent(level, name, fileName, LogEntryType.Buffer);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogBufferFromFile(LogEntryLevel level, string name, string fileName): " + x.Message);
            }
        }
        /// <summary>
        /// Logs buffer from stream using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of the buffer.</param>
        /// <param name="stream">Stream that contains the buffer.</param>
        public void LogBufferFromStream(string name, Stream stream)
        {
            this.LogBufferFromStream(this.defaultLevelValue, name, stream);
        }
        /// <summary>
        /// Logs buffer from stream using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of the buffer.</param>
        /// <param name="stream">Stream that contains the buffer.</param>
        public void LogBufferFromStream(LogEntryLevel level, string name, Stream stream)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogStreamContent(level, name, stream, LogEntryType.Buffer);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogBufferFromStream(LogEntryLevel level, string name, Stream stream): " + x.Message);
            }
        }

        /// <summary>
        /// A null or empty file name logs a placeholder entry instead of throwing. A missing or
        /// unreadable file throws out of FileStream, and the public caller turns that into an
        /// internal error. The stream is disposed only after WriteEntry returns, so the entry data
        /// is built from the open stream while it is still open.
        /// </summary>
        internal void LogFileContent(LogEntryLevel level, string name, string fileName, LogEntryType type)
        {
            if (fileName == null || fileName == String.Empty)
            {
                LogEntry le = new LogEntry(name, level, type, LogEntryData.Default);
                this.WriteEntry(le);
                return;
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                BinaryEntryData bd = new BinaryEntryData(fs);
                LogEntry le = new LogEntry(name, level, type, bd);
                this.WriteEntry(le);
            }
        }
        /// <summary>
        /// A null stream gives an empty binary entry. The caller keeps ownership of the stream, and
        /// this method never closes it.
        /// </summary>
        internal void LogStreamContent(LogEntryLevel level, string name, Stream stream, LogEntryType type)
        {
            BinaryEntryData bd = (stream == null) ? BinaryEntryData.Empty : new BinaryEntryData(stream);
            LogEntry le = new LogEntry(name, level, type, bd);
            this.WriteEntry(le);
        }

        /// <summary>
        /// Logs a string using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of string.</param>
        /// <param name="str">String to log.</param>
        public void LogString(string name, string str)
        {
            this.LogString(this.defaultLevelValue, name, str);
        }
        /// <summary>
        /// Logs a string using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of string.</param>
        /// <param name="str">String to log.</param>
        public void LogString(LogEntryLevel level, string name, string str)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                if (name == null)
                    name = String.Empty;
                LogEntry le = new LogEntry(name, level, LogEntryType.String, new TitledStringEntryData(str));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogString(LogEntryLevel level, string name, string str): " + x.Message);
            }
        }

        /// <summary>
        /// Begins a process with default LogEntryLevel and uses default ProcessName.
        /// </summary>
        /// <returns>A ProcessScope object. When Disposed, logs the end of a process.</returns>
        public IDisposable EnterProcess()
        {
            return this.EnterProcess(this.defaultLevelValue, this.targetLogger.expandedAppName);
        }

        /// <summary>
        /// Begins a process with default LogEntryLevel.
        /// </summary>
        /// <param name="processName">The name of the process to log.</param>
        /// <returns>A ProcessScope object. When Disposed, logs the end of a process.</returns>
        public IDisposable EnterProcess(string processName)
        {
            return this.EnterProcess(this.defaultLevelValue, processName);
        }

        /// <summary>
        /// Begins a process with default ProcessName.
        /// </summary>
        /// <param name="level">LogEntryLevel to use for logging.</param>
        /// <returns>A ProcessScope object. When Disposed, logs the end of a process.</returns>
        public IDisposable EnterProcess(LogEntryLevel level)
        {
            return this.EnterProcess(level, this.targetLogger.expandedAppName);
        }

        /// <summary>
        /// Begins a process with a specified LogEntryLevel and ProcessName.
        /// </summary>
        /// <param name="level">LogEntryLevel to use for logging.</param>
        /// <param name="processName">The name of the process to log.</param>
        /// <returns>A ProcessScope object. When Disposed, logs the end of a process.</returns>
        public IDisposable EnterProcess(LogEntryLevel level, string processName)
        {
            if (!this.IsLoggingEnabled(level)) return null;
            try
            {
                return new ProcessScope(this, level, processName);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in EnterProcess(LogEntryLevel level, string processName): " + x.Message);
            }
            return null;
        }

        /// <summary>
        /// Begins a process.
        /// </summary>
        /// <param name="level">LogEntryLevel to use for logging.</param>
        /// <param name="processNameFormat">Process name is constructed based on this format string and args.</param>
        /// <param name="args">Argument to the process name format string.</param>
        /// <returns>A ProcessScope object. When Disposed, logs the end of a process.</returns>
        public IDisposable EnterProcess(LogEntryLevel level, string processNameFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(level)) return null;
            // The format is applied outside the scope constructor so that a bad format string
            // still produces a scope. The exception message becomes the process name, and the
            // matching leave entry can still be written.
            string processName = null;
            try
            {
                processName = String.Format(processNameFormat, args);
            }
            catch (Exception x)
            {
                processName = "Bad format: " + x.Message;
            }
            return new ProcessScope(this, level, processName);
        }

        /// <summary>
        /// Begins a process with default LogEntryLevel.
        /// </summary>
        /// <param name="processNameFormat">Process name is constructed based on this format string and args.</param>
        /// <param name="args">Argument to the process name format string.</param>
        /// <returns>A ProcessScope object. When Disposed, logs the end of a process.</returns>
        public IDisposable EnterProcess(string processNameFormat, params object[] args)
        {
            return this.EnterProcess(this.defaultLevelValue, processNameFormat, args);
        }

        /// <summary>
        /// Unlike the leave-method path, the leave entry is checked against the current level. If
        /// the level is raised while the scope is open, the matching end entry can be dropped.
        /// </summary>
        internal void LogLeaveProcess(LogEntryLevel level, string processName)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                LogEntry le = new LogEntry(processName, level, LogEntryType.LeaveProcess, LogEntryData.Default);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LeaveProcess(LogEntryLevel level, string processName): " + x.Message);
            }
        }

        /// <summary>
        /// Begins a thread using the default LogEntryLevel.
        /// </summary>
        /// <param name="threadName">Name of the thread to log.</param>
        /// <returns>A ThreadScope object. When Disposed, logs the end of a thread.</returns>
        public IDisposable EnterThread(string threadName)
        {
            return this.EnterThread(this.defaultLevelValue, threadName);
        }

        /// <summary>
        /// Begins a thread with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use for logging.</param>
        /// <param name="threadName">Name of the thread to log.</param>
        /// <returns>A ThreadScope object. When Disposed, logs the end of a thread.</returns>
        public IDisposable EnterThread(LogEntryLevel level, string threadName)
        {
            if (!this.IsLoggingEnabled(level)) return null;
            try
            {
                return new ThreadScope(this, level, threadName);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in EnterThread(LogEntryLevel level, string threadName): " + x.Message);
            }
            return null;
        }

        /// <summary>
        /// Begins a thread with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use for logging.</param>
        /// <param name="threadNameFormat">Thread name that is displayed will be constructed base on the format and arguments.</param>
        /// <param name="args">Argument to the thread name format.</param>
        /// <returns>A ThreadScope object. When Disposed, logs the end of a thread.</returns>
        public IDisposable EnterThread(LogEntryLevel level, string threadNameFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(level)) return null;
            // Same pattern as EnterProcess: a failed format becomes the thread name "Bad format:
            // ...", so a ThreadScope is still returned and the start and end are still paired.
            string threadName = null;
            try
            {
                threadName = String.Format(threadNameFormat, args);
            }
            catch (Exception x)
            {
                threadName = "Bad format: " + x.Message;
            }
            return new ThreadScope(this, level, threadName);
        }

        /// <summary>
        /// Begins a thread with the default LogEntryLevel.
        /// </summary>
        /// <param name="threadNameFormat">Thread name that is displayed will be constructed base on the format and arguments.</param>
        /// <param name="args">Argument to the thread name format.</param>
        /// <returns>A ThreadScope object. When Disposed, logs the end of a thread.</returns>
        public IDisposable EnterThread(string threadNameFormat, params object[] args)
        {
            return this.EnterThread(this.defaultLevelValue, threadNameFormat, args);
        }

        /// <summary>
        /// Like LogLeaveProcess, the end entry is filtered by the level in force when the scope
        /// ends, not the level in force when it began.
        /// </summary>
        internal void LogLeaveThread(LogEntryLevel level, string threadName)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                LogEntry le = new LogEntry(threadName, level, LogEntryType.LeaveThread, LogEntryData.Default);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LeaveThread(LogEntryLevel level, string threadName): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an assert using the Error LogEntryLevel.
        /// </summary>
        /// <param name="condition">The condition to evaluate. If the condition is false an assert is written.</param>
        /// <param name="message">Assert message.</param>
        public void LogAssert(bool condition, string message)
        {
            // A true condition returns before the level check, so a passing assert costs only this
            // test.
            if (condition || !this.IsLoggingEnabled(LogEntryLevel.Error)) return;
            try
            {
                LogEntry le = new LogEntry(message, LogEntryLevel.Error, LogEntryType.Assert, LogEntryData.Default);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogAssert(bool condition, string message): " + x.Message);
            }
        }
        /// <summary>
        /// Logs an assert using the Error LogEntryLevel.
        /// </summary>
        /// <param name="condition">The condition to evaluate. If the condition is false, an assert is written.</param>
        /// <param name="messageFormat">Format string for the message.</param>
        /// <param name="args">Arguments to the message format string.</param>
        public void LogAssert(bool condition, string messageFormat, params object[] args)
        {
            if (condition || !this.IsLoggingEnabled(LogEntryLevel.Error)) return;
            try
            {
                LogEntry le = new LogEntry(String.Format(messageFormat, args), LogEntryLevel.Error, LogEntryType.Assert, LogEntryData.Default);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogAssert(bool condition, string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs whether an object is null or not.
        /// </summary>
        /// <param name="instance">The object to check.</param>
        /// <param name="instanceName">Identifier associated with the object.</param>
        public void LogAssigned(object instance, string instanceName)
        {
            this.LogAssigned(this.defaultLevelValue, instance, instanceName);
        }

        /// <summary>
        /// Logs whether an object is null or not with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="instance">The object to check.</param>
        /// <param name="instanceName">Identifier associated with the object.</param>
        public void LogAssigned(LogEntryLevel level, object instance, string instanceName)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // Only null versus non-null is recorded; the object itself is never converted to a
                // string.
                LogEntry le = new LogEntry(instanceName, level, LogEntryType.Assigned, new BoolEntryData(instance != null));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogAssigned(LogEntryLevel level, object instance, string instanceName): " + x.Message);
            }
        }

        /// <summary>
        /// Logs whether an object is null or not with default LogEntryLevel.
        /// </summary>
        /// <param name="instance">The object to check.</param>
        /// <param name="instanceNameFormat">Instance name format string.</param>
        /// <param name="args">Instance name format arguments.</param>
        public void LogAssigned(object instance, string instanceNameFormat, params object[] args)
        {
            this.LogAssigned(this.defaultLevelValue, instance, instanceNameFormat, args);
        }

        /// <summary>
        /// Logs whether an object is null or not with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="instance">The object to check.</param>
        /// <param name="instanceNameFormat">Instance name format string.</param>
        /// <param name="args">Instance name format arguments.</param>
        public void LogAssigned(LogEntryLevel level, object instance, string instanceNameFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                string instanceName = String.Format(instanceNameFormat, args);
                LogEntry le = new LogEntry(instanceName, level, LogEntryType.Assigned, new BoolEntryData(instance != null));
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogAssigned(LogEntryLevel level, object instance, string instanceNameFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a message for the specified condition using default LogEntryLevel.
        /// </summary>
        /// <param name="condition">If true, the log entry will be written.</param>
        /// <param name="message">The message the log.</param>
        public void LogConditional(bool condition, string message)
        {
            this.LogConditional(this.defaultLevelValue, condition, message);
        }

        /// <summary>
        /// Logs a message for the specified condition using default LogEntryLevel.
        /// </summary>
        /// <param name="condition">If true, the log entry will be written.</param>
        /// <param name="messageFormat">Message format string.</param>
        /// <param name="args">Format string arguments.</param>
        public void LogConditional(bool condition, string messageFormat, params object[] args)
        {
            this.LogConditional(this.defaultLevelValue, condition, messageFormat, args);
        }
        /// <summary>
        /// Logs a message for the specified condition using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="condition">If true, the log entry will be written.</param>
        /// <param name="messageFormat">Message format string.</param>
        /// <param name="args">Format string arguments.</param>
        public void LogConditional(LogEntryLevel level, bool condition, string messageFormat, params object[] args)
        {
            // The message is not formatted unless the condition holds and the level passes, which
            // avoids the String.Format cost for skipped entries.
            if (!condition || !this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogConditional(level, condition, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogConditional(LogEntryLevel level, bool condition, string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a message for the specified condition using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="condition">If true, the log entry will be written.</param>
        /// <param name="message">The message to log.</param>
        public void LogConditional(LogEntryLevel level, bool condition, string message)
        {
            if (!condition || !this.IsLoggingEnabled(level)) return;
            try
            {
                LogEntry le = new LogEntry(message, level, LogEntryType.Conditional, LogEntryData.Default);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogConditional(LogEntryLevel level, bool condition, string message): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an image using default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of image.</param>
        /// <param name="img">Image to log.</param>
        public void LogBitmap(string title, Bitmap img)
        {
            this.LogBitmap(this.defaultLevelValue, title, img);
        }
        /// <summary>
        /// Logs an image using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="title">Title of image.</param>
        /// <param name="img">Image to log.</param>
        public void LogBitmap(LogEntryLevel level, string title, Bitmap img)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                BinaryEntryData bd = null;
                if (img == null)
                {
                    bd = BinaryEntryData.Empty;
                }
                else
                {
                    // The image is written in its own raw format so that the viewer receives the
                    // original encoding. An image built in memory can have a RawFormat with no
                    // encoder, in which case Save throws and an internal error is logged instead.
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, img.RawFormat);
                    bd = new BinaryEntryData(ms);
                }
                LogEntry le = new LogEntry(title, level, LogEntryType.Bitmap, bd);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogBitmap(LogEntryLevel level, string title, Bitmap img): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an image from file with default LogEntryLevel. Image name is the file name.
        /// </summary>
        /// <param name="fileName">File that has the image.</param>
        public void LogBitmapFromFile(string fileName)
        {
            this.LogBitmapFromFile(this.defaultLevelValue, fileName, fileName);
        }

        /// <summary>
        /// Logs an image from file with specified LogEntryLevel. Image name is the file name.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="fileName">File that has the image.</param>
        public void LogBitmapFromFile(LogEntryLevel level, string fileName)
        {
            this.LogBitmapFromFile(level, fileName, fileName);
        }

        /// <summary>
        /// Logs an image from file with default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of image.</param>
        /// <param name="fileName">File that has the image.</param>
        public void LogBitmapFromFile(string name, string fileName)
        {
            this.LogBitmapFromFile(this.defaultLevelValue, name, fileName);
        }
        /// <summary>
        /// Logs an image from file with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of image.</param>
        /// <param name="fileName">File that has the image.</param>
        public void LogBitmapFromFile(LogEntryLevel level, string name, string fileName)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogFileContent(level, name, fileName, LogEntryType.Bitmap);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogBitmapFromFile(LogEntryLevel level, string name, string fileName): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an image from stream with default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of image.</param>
        /// <param name="stream">Stream that has the image.</param>
        public void LogBitmapFromStream(string name, Stream stream)
        {
            this.LogBitmapFromStream(this.defaultLevelValue, name, stream);
        }
        /// <summary>
        /// Logs an image from stream with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of image.</param>
        /// <param name="stream">Stream that has the image.</param>
        public void LogBitmapFromStream(LogEntryLevel level, string name, Stream stream)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogStreamContent(level, name, stream, LogEntryType.Bitmap);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogBitmapFromStream(LogEntryLevel level, string name, Stream stream): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an image using default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of image.</param>
        /// <param name="icon">Image to log.</param>
        public void LogIcon(string title, Icon icon)
        {
            this.LogIcon(this.defaultLevelValue, title, icon);
        }
        /// <summary>
        /// Logs an image using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="title">Title of image.</param>
        /// <param name="icon">Image to log.</param>
        public void LogIcon(LogEntryLevel level, string title, Icon icon)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                BinaryEntryData bd = null;
                if (icon == null)
                {
                    bd = BinaryEntryData.Empty;
                }
                else
                {
                    MemoryStream ms = new MemoryStream();
                    icon.Save(ms);
                    bd = new BinaryEntryData(ms);
                }
                LogEntry le = new LogEntry(title, level, LogEntryType.Icon, bd);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogIcon(LogEntryLevel level, string title, Icon icon): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an icon from file with default LogEntryLevel. Image name is the file name.
        /// </summary>
        /// <param name="fileName">File that has the image.</param>
        public void LogIconFromFile(string fileName)
        {
            this.LogIconFromFile(this.defaultLevelValue, fileName, fileName);
        }

        /// <summary>
        /// Logs an icon from file with specified LogEntryLevel. Image name is the file name.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="fileName">File that has the image.</param>
        public void LogIconFromFile(LogEntryLevel level, string fileName)
        {
            this.LogIconFromFile(level, fileName, fileName);
        }

        /// <summary>
        /// Logs an image from file with default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of icon.</param>
        /// <param name="fileName">File that has the icon.</param>
        public void LogIconFromFile(string name, string fileName)
        {
            this.LogIconFromFile(this.defaultLevelValue, name, fileName);
        }
        /// <summary>
        /// Logs an image from file with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of icon.</param>
        /// <param name="fileName">File that has the icon.</param>
        public void LogIconFromFile(LogEntryLevel level, string name, string fileName)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogFileContent(level, name, fileName, LogEntryType.Icon);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogIconFromFile(LogEntryLevel level, string name, string fileName): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an image from stream with default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of image.</param>
        /// <param name="stream">Stream that has the image.</param>
        public void LogIconFromStream(string name, Stream stream)
        {
            this.LogIconFromStream(this.defaultLevelValue, name, stream);
        }
        /// <summary>
        /// Logs an image from stream with specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel used.</param>
        /// <param name="name">Name of image.</param>
        /// <param name="stream">Stream that has the image.</param>
        public void LogIconFromStream(LogEntryLevel level, string name, Stream stream)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogStreamContent(level, name, stream, LogEntryType.Icon);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogIconFromStream(LogEntryLevel level, string name, Stream stream): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an exception using the Error LogEntryLevel.
        /// </summary>
        /// <param name="ex">Exception to log.</param>
        public void LogException(Exception ex)
        {
            try
            {
                // A null exception still logs an entry, with a null title and the text "Exception:
                // NULL".
                this.LogException(ex == null ? null : ex.Message, ex);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogException(Exception ex): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an exception with specified log title using the Error LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of exception.</param>
        /// <param name="ex">Exception to log.</param>
        public void LogException(string title, Exception ex)
        {
            // Exceptions are always logged at Error level, no matter what the session's default
            // level is.
            if (!this.IsLoggingEnabled(LogEntryLevel.Error)) return;
            try
            {
                StringEntryData sd = new StringEntryData((ex == null) ? "Exception: NULL" : ex.ToString());
                LogEntry le = new LogEntry(title, LogEntryLevel.Error, LogEntryType.Exception, sd);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogException(string title, Exception ex): " + x.Message);
            }
        }

        /// <summary>
        /// Logs debug message using the Debug LogEntryLevel.
        /// </summary>
        /// <param name="message">The log message.</param>
        public void LogDebug(string message)
        {
            this.LogMessage(LogEntryLevel.Debug, message);
        }

        /// <summary>
        /// Logs debug message using the Debug LogEntryLevel.
        /// </summary>
        /// <param name="messageFormat">Format string for the message.</param>
        /// <param name="args">Arguments to the message format string.</param>
        public void LogDebug(string messageFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(LogEntryLevel.Debug)) return;
            try
            {
                this.LogMessage(LogEntryLevel.Debug, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogDebug(string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs detailed message using the Detailed LogEntryLevel.
        /// </summary>
        /// <param name="message">The log message.</param>
        public void LogDetailed(string message)
        {
            this.LogMessage(LogEntryLevel.Detailed, message);
        }

        /// <summary>
        /// Logs detailed message using the Detailed LogEntryLevel.
        /// </summary>
        /// <param name="messageFormat">Format string for the message.</param>
        /// <param name="args">Arguments to the message format string.</param>
        public void LogDetailed(string messageFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(LogEntryLevel.Detailed)) return;
            try
            {
                this.LogMessage(LogEntryLevel.Detailed, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogDetailed(string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs normal message using the Normal LogEntryLevel.
        /// </summary>
        /// <param name="message">The log message.</param>
        public void LogNormal(string message)
        {
            this.LogMessage(LogEntryLevel.Normal, message);
        }

        /// <summary>
        /// Logs normal message using the Normal LogEntryLevel.
        /// </summary>
        /// <param name="messageFormat">Format string for the message.</param>
        /// <param name="args">Arguments to the message format string.</param>
        public void LogNormal(string messageFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(LogEntryLevel.Normal)) return;
            try
            {
                this.LogMessage(LogEntryLevel.Normal, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogNormal(string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs warning message using the Warning LogEntryLevel.
        /// </summary>
        /// <param name="message">The log message.</param>
        public void LogWarning(string message)
        {
            this.LogMessage(LogEntryLevel.Warning, message);
        }

        /// <summary>
        /// Logs warning message using the Warning LogEntryLevel.
        /// </summary>
        /// <param name="messageFormat">Format string for the message.</param>
        /// <param name="args">Arguments to the message format string.</param>
        public void LogWarning(string messageFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(LogEntryLevel.Warning)) return;
            try
            {
                this.LogMessage(LogEntryLevel.Warning, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogWarning(string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs error message using the Error LogEntryLevel.
        /// </summary>
        /// <param name="message">The log message.</param>
        public void LogError(string message)
        {
            this.LogMessage(LogEntryLevel.Error, message);
        }

        /// <summary>
        /// Logs error message using the Error LogEntryLevel.
        /// </summary>
        /// <param name="messageFormat">Format string for the message.</param>
        /// <param name="args">Arguments to the message format string.</param>
        public void LogError(string messageFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(LogEntryLevel.Error)) return;
            try
            {
                this.LogMessage(LogEntryLevel.Error, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogError(string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs fatal message using the Fatal LogEntryLevel.
        /// </summary>
        /// <param name="message">The log message.</param>
        public void LogFatal(string message)
        {
            this.LogMessage(LogEntryLevel.Fatal, message);
        }

        /// <summary>
        /// Logs fatal message using the Fatal LogEntryLevel.
        /// </summary>
        /// <param name="messageFormat">Format string for the message.</param>
        /// <param name="args">Arguments to the message format string.</param>
        public void LogFatal(string messageFormat, params object[] args)
        {
            if (!this.IsLoggingEnabled(LogEntryLevel.Fatal)) return;
            try
            {
                this.LogMessage(LogEntryLevel.Fatal, String.Format(messageFormat, args));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogFatal(string messageFormat, params object[] args): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a separator using default LogEntryLevel.
        /// </summary>
        public void LogSeparator()
        {
            this.LogSeparator(this.defaultLevelValue);
        }

        /// <summary>
        /// Logs a separator using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        public void LogSeparator(LogEntryLevel level)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                LogEntry le = new LogEntry(String.Empty, level, LogEntryType.Separator, EmptyEntryData.Instance);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogSeparator(LogEntryLevel level): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a properties data object using default LogEntryLevel.
        /// </summary>
        /// <param name="name">The name of this properties data object.</param>
        /// <param name="properties">Object containing the properties.</param>
        public void LogPropertiesData(string name, PropertiesData properties)
        {
            this.LogPropertiesData(this.defaultLevelValue, name, properties);
        }

        /// <summary>
        /// Logs a properties data object using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="name">The name of this properties data object.</param>
        /// <param name="properties">Object containing the properties.</param>
        public void LogPropertiesData(LogEntryLevel level, string name, PropertiesData properties)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                LogEntry le = new LogEntry(name, level, LogEntryType.Properties, properties == null ? LogEntryData.Default : properties);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogPropertiesData(LogEntryLevel level, string name, PropertiesData properties): " + x.Message);
            }
        }
        
        /// <summary>
        /// Logs the current process's application domain using default LogEntryLevel.
        /// </summary>
        public void LogCurrentAppDomain()
        {
            this.LogCurrentAppDomain(this.defaultLevelValue);
        }
        /// <summary>
        /// Logs the current process's application domain using default LogEntryLevel.
        /// </summary>
        /// <param name="name">The title of the AppDomain data.</param>
        public void LogCurrentAppDomain(string name)
        {
            this.LogAppDomain(this.defaultLevelValue, name, AppDomain.CurrentDomain);
        }
        /// <summary>
        /// Logs the current process's application domain using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        public void LogCurrentAppDomain(LogEntryLevel level)
        {
            // No level check is made here. LogAppDomain applies the check after FriendlyName has
            // been read.
            try
            {
                AppDomain ad = AppDomain.CurrentDomain;
                this.LogAppDomain(level, ad.FriendlyName, ad);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogCurrentAppDomain(LogEntryLevel level): " + x.Message);
            }
        }
        /// <summary>
        /// Logs the current process's application domain using specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="name">The title of the AppDomain data.</param>
        public void LogCurrentAppDomain(LogEntryLevel level, string name)
        {
            this.LogAppDomain(level, name, AppDomain.CurrentDomain);
        }

        /// <summary>
        /// Logs the specified application domain using default LogEntryLevel.
        /// </summary>
        /// <param name="name">The title of the AppDomain data.</param>
        /// <param name="domain">The AppDomain object to inspect.</param>
        public void LogAppDomain(string name, AppDomain domain)
        {
            this.LogAppDomain(this.defaultLevelValue, name, domain);
        }
        /// <summary>
        /// Logs the specified application domain using specified LogEntryLevel.
        /// </summary>
        /// <param name="name">The title of the AppDomain data.</param>
        /// <param name="domain">The AppDomain object to inspect.</param>
        public void LogAppDomain(LogEntryLevel level, string name, AppDomain domain)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // Every failure here is swallowed and no internal error entry is written, so a
                // failing AppDomain query produces no output at all.
                PropertiesData pd = (domain == null) ? PropertiesData.Instance : new PropertiesData();
                if (domain != null)
                {
                    AppDomainSetup ads = domain.SetupInformation;
                    pd.StartCategory("AppDomain: ");
                    pd.AddProperty("FriendlyName", domain.FriendlyName);
                    pd.AddProperty("BaseDirectory", domain.BaseDirectory);
                    pd.AddProperty("Id", domain.Id.ToString());
                    pd.StartCategory("Setup: ");
                    pd.AddProperty("ApplicationName", ads.ApplicationName);
                    pd.AddProperty("ApplicationBase", ads.ApplicationBase);
                    pd.AddProperty("CachePath", ads.CachePath);
                    pd.AddProperty("ConfigurationFile", ads.ConfigurationFile);
                    pd.AddProperty("PrivateBinPath", ads.PrivateBinPath);
                }
                LogEntry le = new LogEntry(name, level, LogEntryType.Properties, pd);
                this.WriteEntry(le);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs a list object.
        /// </summary>
        /// <param name="name">Name of the list.</param>
        /// <param name="listData">The list object.</param>
        public void LogListData(string name, ListData listData)
        {
            this.LogListData(this.defaultLevelValue, name, listData);
        }

        /// <summary>
        /// Logs a list object using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="name">Name of the list.</param>
        /// <param name="listData">The list object.</param>
        public void LogListData(LogEntryLevel level, string name, ListData listData)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                LogEntry le = new LogEntry(name, level, LogEntryType.List, listData == null ? LogEntryData.Default : listData);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogListData(LogEntryLevel level, string name, ListData listData): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an list using the default LogEntryLevel.
        /// </summary>
        /// <param name="name">Name of the list.</param>
        /// <param name="list">An instance of an object that implements IEnumerable interface.</param>
        public void LogList(string name, IEnumerable list)
        {
            this.LogEnumerable(this.defaultLevelValue, name, list);
        }

        /// <summary>
        /// Logs an list using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">LogEntryLevel to use.</param>
        /// <param name="name">Name of the list.</param>
        /// <param name="list">An instance of an object that implements IEnumerable interface.</param>
        public void LogList(LogEntryLevel level, string name, IEnumerable list)
        {
            this.LogEnumerable(level, name, list);
        }

        internal void WriteEntry(string title, LogEntryLevel level, LogEntryType type, LogEntryData data)
        {
            try
            {
                LogEntry le = new LogEntry(title, level, type, data);
                this.WriteEntry(le);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in Log(string title, LogEntryLevel level, LogEntryType type, LogEntryData LogEntryData): " + x.Message);
            }
        }
        /// <summary>
        /// Every entry is stamped here with the session name, the local time and the managed thread
        /// id just before it goes to the logger, so the time recorded is the time of writing and
        /// not the time the entry was built. Entries must go through this method rather than
        /// straight to the logger, or they arrive without these fields.
        /// </summary>
        internal void WriteEntry(LogEntry le)
        {
            le.sessionName = sessionName;
            le.timeStamp = DateTime.Now;
            le.threadId = Thread.CurrentThread.ManagedThreadId;
            this.targetLogger.WriteEntry(le);
        }

        /// <summary>
        /// Enables or disables the Session for logging.
        /// </summary>
        public bool Enabled
        {
            get { return this.isEnabled; }
            set { this.isEnabled = value; }
        }

        /// <summary>
        /// Determines if logging is enabled.
        /// </summary>
        public bool IsLoggingEnabled()
        {
            return this.IsLoggingEnabled(this.defaultLevelValue);
        }

        /// <summary>
        /// Determines if logging is enabled given the LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to check.</param>
        public bool IsLoggingEnabled(LogEntryLevel level)
        {
            // An entry passes only when both this session and its logger are enabled and the level
            // is at or above both thresholds. With a session Level of Warning and a logger level
            // of Error, a Warning entry is rejected and an Error entry passes. Changing either
            // comparison changes the filtering of every Log method in this class, since they all
            // call this check first.
            if (this.isEnabled && this.targetLogger.isEnabled && level >= levelValue && level >= targetLogger.level)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Logs a stack trace.
        /// </summary>
        /// <param name="title">Title of the stack trace.</param>
        /// <param name="stackTrace">The StackTrace object.</param>
        public void LogStackTrace(string title, StackTrace stackTrace)
        {
            LogStackTrace(this.defaultLevelValue, title, stackTrace);
        }
        /// <summary>
        /// Logs a stack trace.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of the stack trace.</param>
        /// <param name="stackTrace">The StackTrace object.</param>
        public void LogStackTrace(LogEntryLevel level, string title, StackTrace stackTrace)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.WriteEntry(title, level, LogEntryType.Text, new StringEntryData(stackTrace == null ? "Stack Trace: NULL" : stackTrace.ToString()));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogStackTrace(LogEntryLevel level, string title, StackTrace stackTrace): " + x.Message);
            }
        }

        /// <summary>
        /// Logs the current stack trace.
        /// </summary>
        public void LogCurrentStackTrace()
        {
            LogCurrentStackTrace(this.defaultLevelValue, "Current Stack Trace");
        }
        /// <summary>
        /// Logs the current stack trace.
        /// </summary>
        public void LogCurrentStackTrace(string title)
        {
            LogCurrentStackTrace(this.defaultLevelValue, title);
        }
        /// <summary>
        /// Logs the current stack trace.
        /// </summary>
        public void LogCurrentStackTrace(LogEntryLevel level)
        {
            LogCurrentStackTrace(level, "Current Stack Trace");
        }
        /// <summary>
        /// Logs the current stack trace.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        public void LogCurrentStackTrace(LogEntryLevel level, string title)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // Skips one frame, this method's own, and includes file and line information where
                // symbols are available.
                StackTrace st = new StackTrace(1, true);
                this.LogStackTrace(level, title, st);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogCurrentStackTrace(LogEntryLevel level, string title): " + x.Message);
            }
        }

        /// <summary>
        /// Builds "name (id)" or "(id)". For example, a thread named "Worker" with id 7 gives
        /// "Worker (7)".
        /// </summary>
        internal string GetThreadName(Thread thread)
        {
            if (thread == null)
                return "NULL";
            try
            {
                string name = thread.Name;
                string tid = thread.ManagedThreadId.ToString();
                if (String.IsNullOrEmpty(name))
                    name = "(" + tid;
                else
    	            name = name + " (" + tid;
                return name + ")";
            }
            catch
            {
            }
            return "(Unidentified Thread)";
        }

        /// <summary>
        /// Logs a thread using the default LogEntryLevel.
        /// </summary>
        /// <param name="thread">The thread instance to log.</param>
        public void LogThread(Thread thread)
        {
            this.LogThread(this.defaultLevelValue, thread);
        }

        /// <summary>
        /// Logs a thread using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="thread">The thread instance to log.</param>
        public void LogThread(LogEntryLevel level, Thread thread)
        {
            this.LogThread(level, GetThreadName(thread), thread);
        }

        /// <summary>
        /// Logs a thread using the default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of Thread object.</param>
        /// <param name="thread">The thread instance to log.</param>
        public void LogThread(string title, Thread thread)
        {
            this.LogThread(this.defaultLevelValue, title, thread);
        }

        /// <summary>
        /// Logs a thread using the specified LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of Thread object.</param>
        /// <param name="thread">The thread instance to log.</param>
        public void LogThread(LogEntryLevel level, string title, Thread thread)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                PropertiesData pd = (thread == null) ? PropertiesData.Instance : new PropertiesData();
                if (thread != null)
                {
                    pd.StartCategory("Thread:");
                    pd.AddProperty("Name", thread.Name);
                    pd.AddProperty("ThreadState", thread.ThreadState.ToString());
                    pd.AddProperty("IsAlive", thread.IsAlive.ToString());
                    // ApartmentState, Priority and IsBackground are read only for a live thread,
                    // because reading them from a dead thread throws.
                    if (thread.IsAlive)
                    {
                        pd.AddProperty("ApartmentState", thread.ApartmentState.ToString());
                        pd.AddProperty("Priority", thread.Priority.ToString());
                        pd.AddProperty("IsBackground", thread.IsBackground.ToString());
                    }
                    pd.AddProperty("IsThreadPoolThread", thread.IsThreadPoolThread.ToString());
                }
                this.WriteEntry(title, level, LogEntryType.Properties, pd);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogThread(LogEntryLevel level, string title, Thread thread): " + x.Message);
            }
        }

        /// <summary>
        /// Logs the current thread.
        /// </summary>
        public void LogCurrentThread()
        {
            this.LogCurrentThread(this.defaultLevelValue);
        }

        /// <summary>
        /// Logs the current thread.
        /// </summary>
        /// <param name="title">Title of Thread object.</param>
        public void LogCurrentThread(string title)
        {
            this.LogCurrentThread(this.defaultLevelValue, title);
        }

        /// <summary>
        /// Logs the current thread.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        public void LogCurrentThread(LogEntryLevel level)
        {
            Thread ct = Thread.CurrentThread;
            this.LogThread(level, "Current Thread: " + GetThreadName(ct), ct);
        }

        /// <summary>
        /// Logs the current thread.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of Thread object.</param>
        public void LogCurrentThread(LogEntryLevel level, string title)
        {
            this.LogThread(level, title, Thread.CurrentThread);
        }

        /// <summary>
        /// Logs a HashTable.
        /// </summary>
        /// <param name="title">Title of log entry.</param>
        /// <param name="ht">HashTable to insert.</param>
        public void LogHashTable(string title, Hashtable ht)
        {
            this.LogDictionary(this.defaultLevelValue, title, ht);
        }
        /// <summary>
        /// Logs a HashTable.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of log entry.</param>
        /// <param name="ht">HashTable to insert.</param>
        public void LogHashTable(LogEntryLevel level, string title, Hashtable ht)
        {
            this.LogDictionary(level, title, ht);
        }

        /// <summary>
        /// Logs a dictionary using the default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of log entry.</param>
        /// <param name="dictionary">Dictionary to insert.</param>
        public void LogDictionary(string title, IDictionary dictionary)
        {
            this.LogDictionary(this.defaultLevelValue, title, dictionary);
        }
        /// <summary>
        /// Logs a dictionary using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of log entry.</param>
        /// <param name="dictionary">Dictionary to insert.</param>
        public void LogDictionary(LogEntryLevel level, string title, IDictionary dictionary)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // A null key throws on ToString, and the catch below then replaces the whole entry
                // with an internal error.
                PropertiesData pd = (dictionary == null) ? PropertiesData.Instance : new PropertiesData();
                if (dictionary != null)
                {
                    pd.StartCategory("Dictionary:");
                    foreach (DictionaryEntry de in dictionary)
                    {
                        pd.AddProperty(de.Key.ToString(), (de.Value == null) ? null : de.Value.ToString());
                    }
                }
                this.WriteEntry(title, level, LogEntryType.Properties, pd);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in HashTable(LogEntryLevel level, string title, IDictionary dictionary): " + x.Message);
            }
        }

        /// <summary>
        /// Logs an object using reflection using default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="instance">The object to log.</param>
        public void LogObject(string title, object instance)
        {
            this.LogObject(this.defaultLevelValue, title, instance, false);
        }

        /// <summary>
        /// Logs an object using reflection using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="instance">The object to log.</param>
        public void LogObject(LogEntryLevel level, string title, object instance)
        {
            this.LogObject(level, title, instance, false);
        }

        /// <summary>
        /// Logs an object using reflection using default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="instance">The object to log.</param>
        /// <param name="includeNonPublicMembers">If true, internal and private members of the class will be logged.</param>
        public void LogObject(string title, object instance, bool includeNonPublicMembers)
        {
            this.LogObject(this.defaultLevelValue, title, instance, includeNonPublicMembers);
        }
        
        /// <summary>
        /// Logs an object using reflection using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="instance">The object to log.</param>
        /// <param name="includeNonPublicMembers">If true, internal and private members of the class will be logged.</param>
        public void LogObject(LogEntryLevel level, string title, object instance, bool includeNonPublicMembers)
        {
            BindingFlags f = BindingFlags.Public | BindingFlags.Instance;
            if (includeNonPublicMembers)
                f |= BindingFlags.NonPublic;
            this.LogObject(level, title, instance, f);
        }

        /// <summary>
        /// Logs an object using reflection using the default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="instance">The object to log.</param>
        /// <param name="flags">The BindingFlags to pass in to class member enumeration.</param>
        public void LogObject(string title, object instance, BindingFlags flags)
        {
            this.LogObject(this.defaultLevelValue, title, instance, flags);
        }

        private static int Sort(MemberInfo m1, MemberInfo m2)
        {
            return m1.Name.CompareTo(m2.Name);
        }
        /// <summary>
        /// Logs an object using reflection using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="instance">The object to log.</param>
        /// <param name="flags">The BindingFlags to pass in to class member enumeration.</param>
        public void LogObject(LogEntryLevel level, string title, object instance, BindingFlags flags)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                // A null instance logs the shared, empty PropertiesData.Instance instead of a new
                // one.
                PropertiesData pd = (instance == null) ? PropertiesData.Instance : new PropertiesData();
                if (instance != null)
                {
                    // Fields and properties are gathered in separate try blocks, so a failure in
                    // one section still lets the other be logged. A getter that throws is recorded
                    // as an error string for that member only.
                    try
                    {
                        pd.StartCategory("Field:");
                        FieldInfo[] fis = instance.GetType().GetFields(flags);
                        // Members are sorted by name with the ordinal-aware CompareTo, so the
                        // output order stays stable from run to run.
                        Array.Sort<FieldInfo>(fis, new Comparison<FieldInfo>(Sort));
                        foreach (FieldInfo fi in fis)
                        {
                            object o;
                            try
                            {
                                o = fi.GetValue(instance);
                            }
                            catch (Exception x2)
                            {
                                o = "Error: " + x2.GetType().Name + " retrieving value.";
                            }
                            pd.AddProperty(fi.Name, o == null ? null : o.ToString());
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        pd.StartCategory("Property:");
                        PropertyInfo[] pis = instance.GetType().GetProperties(flags);
                        Array.Sort<PropertyInfo>(pis, new Comparison<PropertyInfo>(Sort));
                        foreach (PropertyInfo p in pis)
                        {
                            object o;
                            try
                            {
                                o = p.GetValue(instance, null);
                            }
                            catch (Exception x2)
                            {
                                o = "Error: " + x2.GetType().Name + " retrieving value.";
                            }
                            pd.AddProperty(p.Name, o == null ? null : o.ToString());
                        }
                    }
                    catch
                    {
                    }
                }
                this.WriteEntry(title, level, LogEntryType.Properties, pd);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogObject(LogEntryLevel level, string title, object instance, BindingFlags flags): " + x.Message);
            }
        }

        /// <summary>
        /// Logs the system information using the default LogEntryLevel.
        /// </summary>
        public void LogSystemInformation()
        {
            this.LogSystemInformation(this.defaultLevelValue);
        }

        /// <summary>
        /// Logs the system information using the default LogEntryLevel.
        /// </summary>
        public void LogSystemInformation(string title)
        {
            this.LogSystemInformation(this.defaultLevelValue, title);
        }

        /// <summary>
        /// Logs the system information using the specified LogEntryLevel.
        /// </summary>
        public void LogSystemInformation(LogEntryLevel level)
        {
            this.LogSystemInformation(level, "System Information");
        }

        /// <summary>
        /// Logs the system information using the specified LogEntryLevel.
        /// </summary>
        public void LogSystemInformation(LogEntryLevel level, string title)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                PropertiesData pd = new PropertiesData();
                OperatingSystem os = Environment.OSVersion;
                pd.StartCategory("OperatingSystem:");
                pd.AddProperty("Platform", os.Platform.ToString());
                pd.AddProperty("Version", os.Version.ToString());
                pd.AddProperty("ServicePack", os.ServicePack.ToString());
                pd.AddProperty("SystemDirectory", Environment.SystemDirectory);
                // A pointer size of 8 bytes means the process is running as 64-bit.
                pd.AddProperty("64-bit", System.IntPtr.Size == 8 ? "true" : "false");
                pd.StartCategory("EnvironmentInfo:");
                pd.AddProperty("UserName", Environment.UserName);
                pd.AddProperty("DomainName", Environment.UserDomainName);
                pd.AddProperty("CurrentDirectory", Environment.CurrentDirectory);
                pd.StartCategory("CLRInfo:");
                pd.AddProperty("Version", Environment.Version.ToString());
                this.WriteEntry(title, level, LogEntryType.Properties, pd);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogSystemInformation(LogEntryLevel level): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a text to Crypto Logger Viewer using the default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="text">Log this text to Crypto Logger Viewer.</param>
        public void LogText(string title, string text)
        {
            this.LogText(this.defaultLevelValue, title, text);
        }

        /// <summary>
        /// Logs a text to Crypto Logger Viewer using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="text">Log this text to Crypto Logger Viewer.</param>
        public void LogText(LogEntryLevel level, string title, string text)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.WriteEntry(title, level, LogEntryType.Text, new StringEntryData(text));
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogText(LogEntryLevel level, string title, string text): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a text from file to Crypto Logger Viewer using the default LogEntryLevel.
        /// </summary>
        /// <param name="fileName">File containing the text to log. The title is the same as the file name.</param>
        public void LogTextFromFile(string fileName)
        {
            this.LogTextFromFile(this.defaultLevelValue, fileName, fileName);
        }

        /// <summary>
        /// Logs a text from file to Crypto Logger Viewer using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="fileName">File containing the text to log. The title is the same as the file name.</param>
        public void LogTextFromFile(LogEntryLevel level, string fileName)
        {
            this.LogTextFromFile(level, fileName, fileName);
        }

        /// <summary>
        /// Logs a text from file to Crypto Logger Viewer using the default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="fileName">File containing the text to log.</param>
        public void LogTextFromFile(string title, string fileName)
        {
            this.LogTextFromFile(this.defaultLevelValue, title, fileName);
        }

        /// <summary>
        /// Logs a text from file to Crypto Logger Viewer using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="fileName">File containing the text to log.</param>
        public void LogTextFromFile(LogEntryLevel level, string title, string fileName)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogFileContent(level, title, fileName, LogEntryType.Text);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogTextFromFile(LogEntryLevel level, string title, string fileName): " + x.Message);
            }
        }

        /// <summary>
        /// Logs a text from stream to Crypto Logger Viewer using the default LogEntryLevel.
        /// </summary>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="stream">Stream containing the text to log.</param>
        public void LogTextFromStream(string title, Stream stream)
        {
            this.LogTextFromStream(this.defaultLevelValue, title, stream);
        }

        /// <summary>
        /// Logs a text from stream to Crypto Logger Viewer using the specified LogEntryLevel.
        /// </summary>
        /// <param name="level">The LogEntryLevel to use.</param>
        /// <param name="title">Title of the log entry.</param>
        /// <param name="stream">Stream containing the text to log.</param>
        public void LogTextFromStream(LogEntryLevel level, string title, Stream stream)
        {
            if (!this.IsLoggingEnabled(level)) return;
            try
            {
                this.LogStreamContent(level, title, stream, LogEntryType.Text);
            }
            catch (Exception x)
            {
                this.LogInternalError("Error in LogTextFromStream(LogEntryLevel level, string title, Stream stream): " + x.Message);
            }
        }

        /// <summary>
        /// Changes the logging level while in a using statement. When the Session.ChangeLevel object is disposed, 
        /// the level is restored to what it was before Session.ChangeLevel is called.
        /// </summary>
        /// <param name="level">The new log entry level.</param>
        /// <returns>An object that when disposed, restores the level to what it was before the level was changed.</returns>
        public IDisposable ChangeLevel(LogEntryLevel level)
        {
            // The previous level is restored when the returned scope is disposed. A scope that is
            // never disposed leaves the new level in place.
            return new LevelScope(this, level);
        }

        internal void SaveSettings(XmlNode root)
        {
            // The returned attributes are not used; the calls are made only for their effect on
            // root.
            XmlSettings.SetAttribute(root, "Name", this.sessionName);
            XmlSettings.SetAttribute(root, "Enabled", this.isEnabled);
            XmlSettings.SetAttribute(root, "Level", this.levelValue);
            XmlSettings.SetAttribute(root, "DefaultLevel", this.defaultLevelValue);
        }

        /// <summary>
        /// Each attribute falls back to the current value when it is absent. The name is not loaded
        /// here; it is only saved.
        /// </summary>
        internal void LoadSettings(XmlNode n)
        {
            this.isEnabled = XmlSettings.ReadValue(n, "Enabled", this.isEnabled);
            this.levelValue = XmlSettings.ReadValue<LogEntryLevel>(n, "Level", this.levelValue);
            this.defaultLevelValue = XmlSettings.ReadValue<LogEntryLevel>(n, "DefaultLevel", this.defaultLevelValue);
        }
    }
}
