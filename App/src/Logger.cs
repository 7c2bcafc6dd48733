/*
 * Turns calls for many kinds of values into LogEntry objects and passes each one to the owning
 * LogManager. Most public methods take one path. The short overload fills in DefaultLevelStore,
 * and the full overload asks IsEnabled to check this logger's and the repository's switches and
 * minimum levels. It then wraps the value in a typed data object and calls Emit, which stamps
 * source, time and thread id before calling the repository's Write. Failures while building or
 * sending an entry are caught and turned into a LoggerError entry by LogInternalError instead of
 * reaching the caller. The Enter methods return disposable scope objects, and WriteXml and ReadXml
 * save and restore the enable and level settings.
 */
using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using LogicNP.CryptoLogger;

namespace App {
	/// <summary>
	/// Each instance has its own enable switch and minimum level on top of those held by its
	/// LogManager, and both sets must pass before an entry is built.
	/// </summary>
	public class Logger {
		/// <summary>
		/// Shared repository. IsEnabled reads its EnabledStore and MinimumLevelStore directly,
		/// EnterProcess reads its DefaultProcessText, and every entry ends in its Write.
		/// </summary>
		internal LogManager RepositoryStore;
		/// <summary>
		/// Emit copies this into each entry's source field, so renaming the logger only affects
		/// entries written afterwards.
		/// </summary>
		internal string NameStore;
		/// <summary>
		/// Level used by every overload that takes no explicit level. It holds the enum's zero
		/// value until it is set or read from XML.
		/// </summary>
		internal LogEntryLevel DefaultLevelStore;
		/// <summary>
		/// First lower bound checked by IsEnabled, before the repository's own bound. Levels below
		/// it are dropped before any entry or data object is built.
		/// </summary>
		internal LogEntryLevel MinimumLevelStore;
		/// <summary>
		/// Starts true, so a new logger writes as soon as the repository allows it.
		/// </summary>
		internal bool EnabledStore = true;

		/// <summary>
		/// Only code in the same assembly can create loggers. Both level fields keep their zero
		/// defaults here.
		/// </summary>
		internal Logger(LogManager repository, string name) {
			this.NameStore = name;
			this.RepositoryStore = repository;
		}

		// Properties

		public LogManager Repository {
			get { return RepositoryStore; }
		}

		public LogEntryLevel DefaultLevel {
			get { return DefaultLevelStore; }
			set { DefaultLevelStore = value; }
		}

		public LogEntryLevel MinimumLevel {
			get { return MinimumLevelStore; }
			set { MinimumLevelStore = value; }
		}

		/// <summary>
		/// Same effect as the MinimumLevel setter.
		/// </summary>
		public void SetMinimumLevel(LogEntryLevel level) {
			MinimumLevelStore = level;
		}

		public string Name {
			get { return NameStore; }
			set { NameStore = value; }
		}

		public bool Enabled {
			get { return EnabledStore; }
			set { EnabledStore = value; }
		}

		// Methods

		public void Log(string s, RecordField exception) {
			// Uses the default level, so whether anything is written depends on DefaultLevel
			// passing IsEnabled.
			Log(DefaultLevelStore, s, exception);
		}
		
		public void Log(LogEntryLevel level, string s, RecordField exception) {
			// Here the IsEnabled check sits inside the try, so an exception from the check itself
			// is also reported as an internal error rather than reaching the caller.
			try {
				if (!IsEnabled(level)) {
					return;
				}
				// The caller's RecordField becomes the entry data unchanged. The entry type is
				// Exception whatever the field holds.
				LogEntry entry = new LogEntry(s, level, LogEntryType.Exception, exception);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Reports a failure inside the logger at Error level with type LoggerError. It skips
		/// IsEnabled, so it writes even when the logger's levels would filter Error. It has no try
		/// of its own, so an exception thrown by Emit here leaves the catch block that called it.
		/// </summary>
		internal void LogInternalError(string s) {			
			LogEntry entry = new LogEntry(s, LogEntryLevel.Error, LogEntryType.LoggerError, null);
			Emit(entry);
		}

		public void LogMessage(string s) {
			LogMessage(DefaultLevelStore, s);
		}

		/// <summary>
		/// The default-level form of the formatting overload; formatting happens only if that level
		/// passes.
		/// </summary>
		public void LogMessage(string s, params object[] list) {
			LogMessage(DefaultLevelStore, s, list);
		}

		public void LogMessage(LogEntryLevel level, string s, params object[] list) {
			// Checking before formatting means a filtered level never pays for String.Format.
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// String.Format throws on a null format string or on a placeholder index past the
				// argument count, such as "{1}" with one argument; that case ends as an internal
				// error instead of the message. The inner overload repeats the level check, which
				// passes here.
				LogMessage(level, String.Format(s, list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging message: " + ex.Message);
			}
		}

		public void LogMessage(LogEntryLevel level, string s) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Message entries carry no data object; the text is the whole payload.
				LogEntry entry = new LogEntry(s, level, LogEntryType.Message, null);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging message: " + ex.Message);
			}
		}

		public void LogArray(string s, params object[] list) {
			// The cast binds the call to the IEnumerable overload. With no extra arguments, params
			// supplies an empty array, so an empty list is logged rather than null data.
			LogEnumerable(DefaultLevelStore, s, (IEnumerable)list);
		}
		
		public void LogArray(LogEntryLevel level, string s, params object[] list) {
			LogEnumerable(level, s, (IEnumerable)list);
		}

		public void LogArray(string s, Array list) {
			LogEnumerable(DefaultLevelStore, s, (IEnumerable) list);
		}
		
		public void LogArray(LogEntryLevel level, string s, Array list) {
			LogEnumerable(level, s, (IEnumerable) list);
		}
		
		public void LogCollection(string s, ICollection list) {
			LogEnumerable(DefaultLevelStore, s, (IEnumerable) list);
		}
		
		public void LogCollection(LogEntryLevel level, string s, ICollection list) {
			LogEnumerable(level, s, (IEnumerable) list);
		}
		
		public void LogEnumerable(string s, IEnumerable list) {
			LogEnumerable(DefaultLevelStore, s, list);
		}

		public void LogEnumerable(LogEntryLevel level, string s, IEnumerable list) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// A null list yields an entry with null data, which differs from an empty list
				// that yields an empty field.
				PlainTextField items = null;
				if (list != null) {
					items = new PlainTextField();
					// Each item becomes one line through ToString, and null items stay null. For
					// example {1, null, "a"} appends "1", null and "a" in that order. An exception
					// from an item's ToString or from the enumerator drops the whole entry and
					// logs an internal error instead.
					foreach (Object obj in list) {
						items.Append((obj == null) ? null : obj.ToString());
					}
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.List, items);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging message: " + ex.Message);
			}			
		}
		
		public IDisposable EnterMethod(string s) {
			return EnterMethod(DefaultLevelStore, s);
		}
		
		public IDisposable EnterMethod(LogEntryLevel level, string s) {
			if (!IsEnabled(level)) {
				// Returns null when the level is filtered. A using statement accepts a null
				// resource and then skips Dispose, so callers can wrap the result either way.
				return null;
			}
			try {
				// MethodScope receives this logger, the level and the label. LeaveMethod is the
				// internal counterpart that writes a LeaveMethod entry.
				return new MethodScope(this, level, s);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging message: " + ex.Message);
			}
			// Reached only when constructing the scope threw, after the internal error has been
			// logged.
			return null;
		}
		
		public IDisposable EnterMethod(string s, params object[] list) {
			return EnterMethod(DefaultLevelStore, s, list);
		}
		
		public IDisposable EnterMethod(LogEntryLevel level, string s, params object[] list) {
			if (!IsEnabled(level)) {
				return null;
			}
			try {
				// Formats before the scope is built, so the label is fixed at entry time.
				return new MethodScope(this, level, String.Format(s, list));
			}
			catch (Exception ex) {
				// Unlike the overload without arguments, a formatting failure still yields a
				// scope, labelled with the error text, so an object comes back whenever the level
				// passes.
				return new MethodScope(this, level, "Exception logging message: " + ex.Message);
			}
		}

		public IDisposable EnterMethod(Object o, string category) {
			return EnterMethod(DefaultLevelStore, o, category);
		}

		public IDisposable EnterMethod(LogEntryLevel level, Object o, string category) {
			if (!IsEnabled(level)) {
				return null;
			}
			try {
				// Prefixes the category with the object's runtime type name. For example, the
				// string "x" with category "Parse" gives "System.String:Parse", and a null object
				// gives "(null):Parse".
				category = ((o == null) ? "(null)" : o.GetType().FullName) + ":" + category;
				return new MethodScope(this, level, category);
			}
			catch (Exception ex) {
				return new MethodScope(this, level, "Exception logging message: " + ex.Message);
			}
		}

		public IDisposable EnterMethod(Type t, string category) {
			return EnterMethod(DefaultLevelStore, t, category);
		}

		public IDisposable EnterMethod(LogEntryLevel level, Type t, string category) {
			if (!IsEnabled(level)) {
				return null;
			}
			try {
				// Same labelling from a Type. A null type gives "(null):" followed by the
				// category.
				category = ((t == null) ? "(null)" : t.FullName) + ":" + category;
				return new MethodScope(this, level, category);
			}
			catch (Exception ex) {
				return new MethodScope(this, level, "Exception logging message: " + ex.Message);
			}
		}
				
		/// <summary>
		/// Has no IsEnabled check, so a LeaveMethod entry is written whenever this is called,
		/// whatever the current enable state and levels. EmitEntry catches on its own, so the outer
		/// catch only sees failures outside it.
		/// </summary>
		internal void LeaveMethod(string s, LogEntryLevel level) {
			try {
				EmitEntry(s, level, LogEntryType.LeaveMethod, null);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging method exit: " + ex.Message);
			}
		}

		public void ResetConsole() {
			// Uses Fatal level and an empty text; only the LogEntryType marks what this entry asks
			// for.
			if (!IsEnabled(LogEntryLevel.Fatal)) {
				return;
			}
			try {
				LogEntry entry = new LogEntry(String.Empty, LogEntryLevel.Fatal, LogEntryType.ResetConsole, null);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging console reset: " + ex.Message);
			}
		}

		public void LogInt(string s, int value) {
			LogInt(DefaultLevelStore, s, value);
		}

		public void LogInt(LogEntryLevel level, string s, int value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Null captions become empty strings here and in the other typed value methods and
				// LogString, so these entries never carry a null text. LogBytes, the file and
				// stream methods, and the message methods pass the caption through as given.
				if (s == null) {
					s = String.Empty;
				}
				// The value is boxed into a type-specific data object, and the entry type names
				// the same kind, Int here.
				LogEntry entry = new LogEntry(s, level, LogEntryType.Int, new IntData(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging int: " + ex.Message);
			}
		}

		public void LogUInt(string s, uint value) {
			LogUInt(DefaultLevelStore, s, value);
		}

		public void LogUInt(LogEntryLevel level, string s, uint value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.UInt, new UInt32Field(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging uint: " + ex.Message);
			}
		}

		public void LogUShort(string s, ushort value) {
			LogUShort(DefaultLevelStore, s, value);
		}

		public void LogUShort(LogEntryLevel level, string s, ushort value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.UShort, new UInt16Field(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging ushort: " + ex.Message);
			}
		}

		public void LogShort(string s, short value) {
			LogShort(DefaultLevelStore, s, value);
		}

		public void LogShort(LogEntryLevel level, string s, short value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Short, new ShortData(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging short: " + ex.Message);
			}
		}

		public void LogULong(string s, ulong value) {
			LogULong(DefaultLevelStore, s, value);
		}

		public void LogULong(LogEntryLevel level, string s, ulong value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.ULong, new UInt64Field(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging ulong: " + ex.Message);
			}
		}

		public void LogLong(string s, long value) {
			LogLong(DefaultLevelStore, s, value);
		}

		public void LogLong(LogEntryLevel level, string s, long value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Long, new Int64Field(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging long: " + ex.Message);
			}
		}

		public void LogBool(string s, bool value) {
			LogBool(DefaultLevelStore, s, value);
		}
		public void LogBool(LogEntryLevel level, string s, bool value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Bool, new BoolData(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging bool: " + ex.Message);
			}
		}

		public void LogChar(string s, char value) {
			LogChar(DefaultLevelStore, s, value);
		}

		public void LogChar(LogEntryLevel level, string s, char value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Char, new CharData(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging char: " + ex.Message);
			}
		}

		public void LogByte(string s, byte value) {
			LogByte(DefaultLevelStore, s, value);
		}

		public void LogByte(LogEntryLevel level, string s, byte value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Byte, new ByteData(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging byte: " + ex.Message);
			}
		}

		public void LogFloat(string s, float value) {
			LogFloat(DefaultLevelStore, s, value);
		}

		public void LogFloat(LogEntryLevel level, string s, float value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Float, new SingleField(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging float: " + ex.Message);
			}
		}

		public void LogDouble(string s, double value) {
			LogDouble(DefaultLevelStore, s, value);
		}

		public void LogDouble(LogEntryLevel level, string s, double value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Double, new DoubleField(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging double: " + ex.Message);
			}
		}

		public void LogDateTime(string s, DateTime value) {
			LogDateTime(DefaultLevelStore, s, value);
		}

		public void LogDateTime(LogEntryLevel level, string s, DateTime value)	{
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Datetime, new DateTimeField(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging datetime: " + ex.Message);
			}
		}

		public void LogBytes(string s, byte[] buffer) {
			LogBytes(DefaultLevelStore, s, buffer);
		}
		
		public void LogBytes(LogEntryLevel level, string s, byte[] buffer) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// The caption is passed as given, null included. The buffer goes to BytesField
				// directly, null included.
				LogEntry entry = new LogEntry(s, level, LogEntryType.Buffer, new BytesField(buffer));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging buffer: " + ex.Message);
			}
		}

		public void LogBufferFile(string filename) {
			// The file name doubles as the caption.
			LogBufferFile(DefaultLevelStore, filename, filename);
		}

		public void LogBufferFile(LogEntryLevel level, string filename) {
			LogBufferFile(level, filename, filename);
		}

		public void LogBufferFile(String s, String filename) {
			LogBufferFile(DefaultLevelStore, s, filename);
		}

		public void LogBufferFile(LogEntryLevel level, string s, string filename) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Errors from opening the file, such as a missing path or denied access, come back
				// from LogFile and become an internal error here.
				LogFile(level, s, filename, LogEntryType.Buffer);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging buffer: " + ex.Message);
			}
		}

		public void LogBufferStream(string s, Stream stream) {
			LogBufferStream(DefaultLevelStore, s, stream);
		}

		public void LogBufferStream(LogEntryLevel level, string s, Stream stream) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Null streams are handled inside WriteStream by sending null data.
				WriteStream(level, s, stream, LogEntryType.Buffer);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging buffer: " + ex.Message);
			}
		}

		/// <summary>
		/// Shared by the buffer, bitmap, icon and text file methods; only the type argument differs
		/// between them, and the file's bytes are sent without decoding.
		/// </summary>
		internal void LogFile(LogEntryLevel level, string s, string filename, LogEntryType type) {
			// A null or empty name logs the caption with null data instead of throwing from
			// FileStream.
			if (String.IsNullOrEmpty(filename)) {
				LogEntry entry = new LogEntry(s, level, type, null);
				Emit(entry);
			}
			else {
				// Opened read-only. FileMode.Open throws if the file does not exist, and the
				// calling method's catch reports it.
				FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				try {
					BytesField obj = new BytesField(fs);
					LogEntry entry = new LogEntry(s, level, type, obj);
					Emit(entry);
				}
				finally {
					if (fs != null) {
						fs.Close();
					}
				}
			}
		}

		internal void WriteStream(LogEntryLevel level, string s, Stream stream, LogEntryType type) {
			// The stream is wrapped but not closed or disposed here, so the caller keeps
			// ownership. A null stream gives null data.
			BytesField obj = (stream == null) ? null : new BytesField(stream);
			LogEntry entry = new LogEntry(s, level, type, obj);
			Emit(entry);
		}

		public void LogString(string s, string value) {
			LogString(DefaultLevelStore, s, value);
		}

		public void LogString(LogEntryLevel level, string s, string value) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				if (s == null) {
					s = String.Empty;
				}
				// Only the caption is normalized; a null value is handed to StringData as is.
				LogEntry entry = new LogEntry(s, level, LogEntryType.String, new StringData(value));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging string: " + ex.Message);
			}
		}

		public IDisposable EnterProcess() {
			// The caption is the repository's DefaultProcessText, read at call time.
			return EnterProcess(DefaultLevelStore, RepositoryStore.DefaultProcessText);
		}

		public IDisposable EnterProcess(string s) {
			return EnterProcess(DefaultLevelStore, s);
		}

		public IDisposable EnterProcess(LogEntryLevel level) {
			return EnterProcess(level, RepositoryStore.DefaultProcessText);
		}

		public IDisposable EnterProcess(LogEntryLevel level, string s) {
			if (!IsEnabled(level)) {
				return null;
			}
			try {
				// ProcessScope receives this logger, the level and the label. LeaveProcess is the
				// internal method that writes a LeaveProcess entry.
				return new ProcessScope(this, level, s);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging process enter: " + ex.Message);
			}
			return null;
		}

		public IDisposable EnterProcess(LogEntryLevel level, string s, params object[] list) {
			if (!IsEnabled(level)) {
				return null;
			}
			string message = null;
			try {
				// A formatting error becomes the scope label instead of aborting, so a scope is
				// returned whenever the level passes.
				message = String.Format(s, list);
			}
			catch (Exception ex) {
				message = "Exception logging process enter: " + ex.Message;
			}
			// Construction sits outside any try here, so an exception from ProcessScope reaches
			// the caller.
			return new ProcessScope(this, level, message);
		}

		public IDisposable EnterProcess(string s, params object[] list) {
			return EnterProcess(DefaultLevelStore, s, list);
		}

		internal void LeaveProcess(LogEntryLevel level, string s) {
			// Rechecks the level at exit, so if the logger was disabled or its minimum raised in
			// between, no LeaveProcess entry is written.
			if (!IsEnabled(level)) {
				return;
			}
			try {
				LogEntry entry = new LogEntry(s, level, LogEntryType.LeaveProcess, null);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging process exit: " + ex.Message);
			}
		}

		public IDisposable EnterThread(string s) {
			return EnterThread(DefaultLevelStore, s);
		}

		public IDisposable EnterThread(LogEntryLevel level, string s) {
			if (!IsEnabled(level)) {
				return null;
			}
			try {
				// Same pattern as EnterProcess, with ThreadScope and the matching LeaveThread
				// entry type.
				return new ThreadScope(this, level, s);
			}
			catch (Exception ex) {
				LogInternalError(StringTable.ReadString(31867) + ex.Message);
			}
			return null;
		}

		public IDisposable EnterThread(LogEntryLevel level, string s, params object[] list) {
			if (!IsEnabled(level)) {
				return null;
			}
			string message = null;
			try {
				message = String.Format(s, list);
			}
			catch (Exception ex) {
				message = StringTable.ReadString(31914) + ex.Message;
			}
			// As in the process form, a formatting error becomes the label and construction is
			// outside the try.
			return new ThreadScope(this, level, message);
		}

		public IDisposable EnterThread(string s, params object[] list) {
			return EnterThread(DefaultLevelStore, s, list);
		}

		internal void LeaveThread(LogEntryLevel level, string s) {
			// Like LeaveProcess, this exit entry obeys the current enable state and levels.
			if (!IsEnabled(level)) {
				return;
			}
			try {
				LogEntry entry = new LogEntry(s, level, LogEntryType.LeaveThread, null);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging thread exit: "  + ex.Message);
			}
		}

		public void Assert(bool assertValue, string s) {
			// Writes nothing when the assertion holds or Error is filtered. A failed assertion
			// logs at Error, not at DefaultLevel.
			if (assertValue || !IsEnabled(LogEntryLevel.Error)) {
				return;
			}
			try {
				LogEntry entry = new LogEntry(s, LogEntryLevel.Error, LogEntryType.Assert, null);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging assert: " + ex.Message);
			}
		}

		public void Assert(bool assertValue, string s, params object[] list) {
			if (assertValue || !IsEnabled(LogEntryLevel.Error)) {
				return;
			}
			try {
				// Formatting happens only after an assertion fails, so passing assertions cost no
				// formatting.
				LogEntry entry = new LogEntry(String.Format(s, list), LogEntryLevel.Error, LogEntryType.Assert, null);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging assert: " + ex.Message);
			}
		}

		public void LogObject(Object o, string s) {
			LogObject(DefaultLevelStore, o, s);
		}

		public void LogObject(LogEntryLevel level, Object o, string s) {
			if (!IsEnabled(level)) {
				return;
			}
			try {															// a bool value tells null and not null apart
				// Only whether o is null is recorded; the object's type and contents are not.
				LogEntry entry = new LogEntry(s, level, LogEntryType.Assigned, new BoolData(o != null));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging null: " + ex.Message);
			}
		}

		public void LogObject(Object o, string s, params object[] list) {
			LogObject(DefaultLevelStore, o, s, list);
		}

		public void LogObject(LogEntryLevel level, Object o, string s, params object[] list) {
			if (!IsEnabled(level)) {
				return;
			}
			try {															// a bool value tells null and not null apart
				// Here formatting sits inside the try, so a bad format string becomes an internal
				// error.
				LogEntry entry = new LogEntry(String.Format(s, list), level, LogEntryType.Assigned, new BoolData(o != null));
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging null: " + ex.Message);
			}
		}
		
		public void LogConditional(bool condition, string s) {
			LogConditional(DefaultLevelStore, condition, s);
		}

		public void LogConditional(bool condition, string s, params object[] list) {
			LogConditional(DefaultLevelStore, condition, s, list);
		}

		public void LogConditional(LogEntryLevel level, bool condition, string s, params object[] list) {
			// A false condition returns before any formatting.
			if (!condition || !IsEnabled(level)) {
				return;
			}
			try {
				// Calls the plain overload with condition still true, which repeats the level
				// check before emitting.
				LogConditional(level, condition, String.Format(s,list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging conditional: " + ex.Message);
			}
		}
		
		public void LogConditional(LogEntryLevel level, bool condition, string s) {
			if (!condition || !IsEnabled(level)) {
				return;
			}
			try {
				LogEntry entry = new LogEntry(s, level, LogEntryType.Conditional, null);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging conditional: " + ex.Message);
			}
		}

		public void LogBitmap(string s, Bitmap bitmap) {
			LogBitmap(DefaultLevelStore, s, bitmap);
		}

		public void LogBitmap(LogEntryLevel level, string s, Bitmap bitmap) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				BytesField obj = null;
				// A null bitmap logs the caption with null data.
				if (bitmap != null) {
					MemoryStream stream = new MemoryStream();
					// RawFormat reports the format the image was loaded in.
					System.Drawing.Imaging.ImageFormat imageFormat = bitmap.RawFormat;
					
					bool imageFormatFound = true;
					// Searches the installed encoders for one whose FormatID equals that format's
					// Guid; imageFormatFound is left true only when no encoder matched.
					System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
					for (int i = 0; i < codecs.Length; i++) {
						System.Drawing.Imaging.ImageCodecInfo codec = codecs[i];
						if (!codec.FormatID.Equals(imageFormat.Guid)) {
							continue;
						}
						imageFormatFound = false;
						break;
					}
					if (imageFormatFound) {
						// With no matching encoder, as for a bitmap built in memory rather than
						// loaded from a file, the image is saved as BMP instead.
						imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
					}	
				
					// The whole encoded image is held in memory before it is wrapped.
					bitmap.Save(stream, imageFormat);	
					obj = new BytesField(stream);
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Bitmap, obj); 
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging bitmap: " + ex.Message);
			}
		}

		public void LogBitmapFile(String filename) {
			LogBitmapFile(DefaultLevelStore, filename, filename);
		}

		public void LogBitmapFile(LogEntryLevel level, String filename) {
			LogBitmapFile(level, filename, filename);
		}

		public void LogBitmapFile(string s, string filename) {
			LogBitmapFile(DefaultLevelStore, s, filename);
		}

		public void LogBitmapFile(LogEntryLevel level, string s, string filename) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Bitmap files are sent as their raw bytes, with no decoding or re-encoding.
				LogFile(level, s, filename, LogEntryType.Bitmap);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging bitmap: " + ex.Message);
			}
		}

		public void LogBitmapStream(string s, Stream stream) {
			LogBitmapStream(DefaultLevelStore, s, stream);
		}

		public void LogBitmapStream(LogEntryLevel level, string s, Stream stream) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				WriteStream(level, s, stream, LogEntryType.Bitmap);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging bitmap: " + ex.Message);
			}
		}

		public void LogIcon(string s, Icon icon) {
			LogIcon(DefaultLevelStore, s, icon);
		}

		public void LogIcon(LogEntryLevel level, string s, Icon icon) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				BytesField obj = null;
				if (icon != null) {
					MemoryStream stream = new MemoryStream();
					// Icon.Save writes the icon in .ico form into the memory stream.
					icon.Save(stream);
					obj = new BytesField(stream);
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Icon, obj); 
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging icon: " + ex.Message);
			}
		}

		public void LogIconFile(String filename) {
			LogIconFile(DefaultLevelStore, filename, filename);
		}

		public void LogIconFile(LogEntryLevel level, String filename) {
			LogIconFile(level, filename, filename);
		}

		public void LogIconFile(string s, string filename) {
			LogIconFile(DefaultLevelStore, s, filename);
		}

		public void LogIconFile(LogEntryLevel level, string s, string filename) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// The file's bytes are tagged as Icon without checking that they hold an icon.
				LogFile(level, s, filename, LogEntryType.Icon);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging icon: " + ex.Message);
			}
		}

		public void LogIconStream(string s, Stream stream) {
			LogIconStream(DefaultLevelStore, s, stream);
		}

		public void LogIconStream(LogEntryLevel level, string s, Stream stream) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				WriteStream(level, s, stream, LogEntryType.Icon);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging icon: " + ex.Message);
			}
		}

		public void LogException(Exception ex) {
			try {
				// Uses the exception's own message as caption. A null exception gives a null
				// caption here and "(null)" data in the next overload.
				LogException(((ex == null) ? null : ex.Message), ex);
			}
			catch (Exception ex2) {
				LogInternalError("Exception logging exception: " + ex2.Message);
			}
		}
		
		public void LogException(string message, Exception ex) {
			// Level is always Error for exceptions, regardless of DefaultLevel.
			if (!IsEnabled(LogEntryLevel.Error)) {
				return;
			}
			try {
				// Exception.ToString includes type, message, inner exceptions and stack trace, so
				// the full detail goes into the data while the caption holds only the message.
				string s = ((ex == null) ? "(null)" : ex.ToString());
				TextData obj = new TextData(s);
				LogEntry entry = new LogEntry(message, LogEntryLevel.Error, LogEntryType.Exception, obj); 
				Emit(entry);
			}
			catch (Exception ex2) {
				LogInternalError("Exception logging exception: " + ex2.Message);
			}
		}

		public void LogError(string s) {
			// The single-string level methods skip formatting and rely on LogMessage for the level
			// check.
			LogMessage(LogEntryLevel.Error, s);
		}

		public void LogError(string s, params object[] list) {
			// Checked before formatting, so a filtered Error skips String.Format.
			if (!IsEnabled(LogEntryLevel.Error)) {
				return;
			}
			try {
				LogMessage(LogEntryLevel.Error, String.Format(s, list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging error: " + ex.Message);
			}
		}

		public void LogDebug(string s) {
			LogMessage(LogEntryLevel.Debug, s);
		}

		public void LogDebug(string s, params object[] list) {
			if (!IsEnabled(LogEntryLevel.Debug)) {
				return;
			}
			try {
				LogMessage(LogEntryLevel.Debug, String.Format(s, list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging debug: " + ex.Message);
			}
		}		

		public void LogDetailed(string s) {
			LogMessage(LogEntryLevel.Detailed, s);
		}

		public void LogDetailed(string s, params object[] list) {
			if (!IsEnabled(LogEntryLevel.Detailed)) {
				return;
			}
			try {
				LogMessage(LogEntryLevel.Detailed, String.Format(s, list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging detailed: " + ex.Message);
			}
		}

		public void LogNormal(string s) {
			LogMessage(LogEntryLevel.Normal, s);
		}

		public void LogNormal(string s, params object[] list) {
			if (!IsEnabled(LogEntryLevel.Normal)) {
				return;
			}
			try {
				LogMessage(LogEntryLevel.Normal, String.Format(s, list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging normal: " + ex.Message);
			}
		}

		public void LogWarning(string s) {
			LogMessage(LogEntryLevel.Warning, s);
		}

		public void LogWarning(string s, params object[] list) {
			if (!IsEnabled(LogEntryLevel.Warning)) {
				return;
			}
			try {
				LogMessage(LogEntryLevel.Warning, String.Format(s, list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging warning: " + ex.Message);
			}
		}

		public void LogFatal(string s) {
			LogMessage(LogEntryLevel.Fatal, s);
		}

		public void LogFatal(string s, params object[] list) {
			if (!IsEnabled(LogEntryLevel.Fatal)) {
				return;
			}
			try {
				LogMessage(LogEntryLevel.Fatal, String.Format(s, list));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging fatal: " + ex.Message);
			}
		}

		public void LogSeparator() {
			LogSeparator(DefaultLevelStore);
		}

		public void LogSeparator(LogEntryLevel level) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Caption is empty, and every separator shares SeparatorData.Instance as its data.
				LogEntry entry = new LogEntry(String.Empty, level, LogEntryType.Separator, SeparatorData.Instance);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging separator: " + ex.Message);
			}
		}

		public void LogProperties(string s, DelimitedTextField props) {
			LogProperties(DefaultLevelStore, s, props);
		}
		
		public void LogProperties(LogEntryLevel level, string s, DelimitedTextField props) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// The caller's field is passed on as built; null gives an entry with null data.
				LogEntry entry = new LogEntry(s, level, LogEntryType.Properties, props);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging properties: " + ex.Message);
			}
		}

		public void LogAppDomain() {
			LogAppDomain(DefaultLevelStore);
		}
		
		public void LogAppDomain(string s) {
			LogAppDomain(DefaultLevelStore, s, AppDomain.CurrentDomain);
		}

		public void LogAppDomain(LogEntryLevel level) {
			try {
				// Uses the current domain's friendly name as caption. Reading it is wrapped here
				// because it happens before the full overload's own try.
				AppDomain appDomain = AppDomain.CurrentDomain;
				LogAppDomain(level, appDomain.FriendlyName, appDomain);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging app domain: " + ex.Message);
			}
		}

		public void LogAppDomain(LogEntryLevel level, string s) {
			LogAppDomain(level, s, AppDomain.CurrentDomain);
		}

		public void LogAppDomain(string s, AppDomain appDomain) {
			LogAppDomain(DefaultLevelStore, s, appDomain);
		}

		public void LogAppDomain(LogEntryLevel level, string s, AppDomain appDomain) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				DelimitedTextField obj = null;
				// A null domain logs the caption with null data.
				if (appDomain != null) {
					obj = new DelimitedTextField();
					// Two sections follow. The first holds identity values, and the second holds
					// values from SetupInformation, some of which may be null when not configured.
					obj.AppendField(StringTable.ReadString(15069));
					obj.AppendPair("Friendly Name", appDomain.FriendlyName);
					obj.AppendPair("Base Directory", appDomain.BaseDirectory);
					obj.AppendPair("ID", appDomain.Id.ToString());
					obj.AppendField(StringTable.ReadString(33104));
					AppDomainSetup setup = appDomain.SetupInformation;
					obj.AppendPair("Application Name", setup.ApplicationName);
					obj.AppendPair("Application Directory", setup.ApplicationBase);
					obj.AppendPair("Cache Path", setup.CachePath);
					obj.AppendPair("Configuration File", setup.ConfigurationFile);
					obj.AppendPair("Private Bin Path", setup.PrivateBinPath);
				}
				LogEntry entry = new LogEntry(s, level, LogEntryType.Properties, obj);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging app domain: " + ex.Message);
			}
		}

		public void LogListData(string s, PlainTextField list) {
			LogListData(DefaultLevelStore, s, list);
		}

		public void LogListData(LogEntryLevel level, string s, PlainTextField list) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Same entry type as LogEnumerable, but the list is taken already built.
				LogEntry entry = new LogEntry(s, level, LogEntryType.List, list);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging list: " + ex.Message);
			}
		}

		public void LogList(string s, IEnumerable list) {
			LogEnumerable(DefaultLevelStore, s, list);
		}

		public void LogList(LogEntryLevel level, string s, IEnumerable list) {
			LogEnumerable(level, s, list);
		}

		internal void EmitEntry(string s, LogEntryLevel level, LogEntryType type, LogEntryData data) {
			// Builds and emits with its own catch. Every caller except LeaveMethod has already
			// checked IsEnabled.
			try {
				LogEntry entry = new LogEntry(s, level, type, data);
				Emit(entry);
			}
			catch (Exception ex) {
				LogInternalError(StringTable.ReadString(33339) + ex.Message);
			}
		}

		/// <summary>
		/// Single exit point for every entry. It does not check IsEnabled, so callers must, and it
		/// overwrites any source, time or sequence already set.
		/// </summary>
		internal void Emit(LogEntry entry) {
			entry.source = NameStore;
			// DateTime.Now gives local time, so entries carry the local clock rather than UTC.
			entry.timestamp = DateTime.Now;
			// The sequence field holds the managed id of the calling thread, not a running
			// counter.
			entry.sequence = Thread.CurrentThread.ManagedThreadId;
			RepositoryStore.Write(entry);
		}

		public bool IsEnabled() {
			return IsEnabled(DefaultLevelStore);
		}

		public bool IsEnabled(LogEntryLevel level) {
			// Both switches must be on and the level must reach both minimums, so in effect the
			// higher of the two minimums applies. If this logger's minimum is above the
			// repository's, this line decides; otherwise the next one does.
			if (!EnabledStore || !RepositoryStore.EnabledStore || level < MinimumLevelStore) {
				return false;
			}
			return level >= RepositoryStore.MinimumLevelStore;
		}

		public void LogStackTrace(string s, StackTrace trace) {
			LogStackTrace(DefaultLevelStore, s, trace);
		}

		public void LogStackTrace(LogEntryLevel level, string s, StackTrace trace) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// A null trace is replaced by a fixed string-table text, so the entry always
				// carries text.
				string text = (trace == null) ? StringTable.ReadString(33390) : trace.ToString();
				EmitEntry(s, level, LogEntryType.Text, new TextData(text));
			}
			catch (Exception ex) {
				LogInternalError(StringTable.ReadString(33491) + ex.Message);
			}
		}

		public void LogCallStack() {
			LogCallStack(DefaultLevelStore, StringTable.ReadString(33522));
		}

		public void LogCallStack(string s) {
			LogCallStack(DefaultLevelStore, s);
		}

		public void LogCallStack(LogEntryLevel level) {
			LogCallStack(level, StringTable.ReadString(33522));
		}

		public void LogCallStack(LogEntryLevel level, string s) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// Skipping one frame drops this method. When a shorter LogCallStack overload was
				// used, its frame can still appear at the top. The true argument requests file and
				// line data where symbols allow.
				StackTrace trace = new StackTrace(1, true);
				LogStackTrace(level, s, trace);
			}
			catch (Exception ex) {
				LogInternalError(StringTable.ReadString(33561) + ex.Message);
			}
		}

		public void LogObjectMembers(string s, object o) {
			LogObjectMembers(DefaultLevelStore, s, o, false);
		}

		public void LogObjectMembers(LogEntryLevel level, string s, object o) {			
			LogObjectMembers(level, s, o, false);
		}

		public void LogObjectMembers(string s, object o, bool includeNonPublicMembers) {
			LogObjectMembers(DefaultLevelStore, s, o, includeNonPublicMembers);
		}

		public void LogObjectMembers(LogEntryLevel level, string s, object o, bool includeNonPublicMembers) {
			// Instance is always set, so static members are never listed. NonPublic adds private,
			// protected and internal members.
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
			if (includeNonPublicMembers) {
				bindingFlags = bindingFlags | BindingFlags.NonPublic;
			}
			LogObjectMembers(level, s, o, bindingFlags);
		}

		public void LogObjectMembers(string s, object o, BindingFlags bindingFlags) {
			LogObjectMembers(DefaultLevelStore, s, o, bindingFlags);
		}

		private static int MemberInfoCompare(MemberInfo x, MemberInfo y) {
			// Orders by Name with String.CompareTo, which compares by the current culture.
			return x.Name.CompareTo(y.Name);
		}

		public void LogObjectMembers(LogEntryLevel level, string s, object o, BindingFlags bindingFlags) {			
			if (!IsEnabled(level)) {
				return;
			}
			try {
				DelimitedTextField obj = null;
				// A null object logs the caption with null data.
				if (o != null) {
					obj = new DelimitedTextField();
					
					// Fields and properties sit in separate try blocks with empty catches, so a
					// failure while listing fields still lets properties be listed, and the entry
					// is emitted with whatever was appended.
					try {
						obj.AppendField(StringTable.ReadString(34029));
						FieldInfo[] fields = o.GetType().GetFields(bindingFlags);
						Array.Sort<FieldInfo>(fields, MemberInfoCompare);
						foreach (FieldInfo field in fields) {
							object data;
							try {
								data = field.GetValue(o);
							}
							catch (Exception ex) {
								// A failing read records the exception's type name as the value
								// instead of stopping the listing.
								data = "Exception of Type [" + ex.GetType().Name + "] getting value";
							}
							// Null values are appended as null rather than as text.
							obj.AppendPair(field.Name, ((data == null) ? null : data.ToString()));
						}
					}
					catch {}

					try {
						obj.AppendField(StringTable.ReadString(34045));
						PropertyInfo[] properties = o.GetType().GetProperties(bindingFlags);
						Array.Sort<PropertyInfo>(properties, MemberInfoCompare);
						foreach (PropertyInfo property in properties) {
							object data;
							try {
								// Passing null index arguments throws for indexed properties, so
								// an indexer shows up as a TargetParameterCountException text.
								// Exceptions thrown inside a getter arrive wrapped, so
								// TargetInvocationException is the name recorded.
								data = property.GetValue(o, null);
							}
							catch (Exception ex) {
								data = "Exception of Type [" + ex.GetType().Name + "] getting value";
							}
							obj.AppendPair(property.Name, ((data == null) ? null : data.ToString()));
						}
					}
					catch {}
				}
				EmitEntry(s, level, LogEntryType.Properties, obj);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging object: " + ex.Message);
			}
		}

		public void LogSystemInfo() {
			LogSystemInfo(DefaultLevelStore);
		}

		public void LogSystemInfo(string s) {
			LogSystemInfo(DefaultLevelStore, s);
		}

		public void LogSystemInfo(LogEntryLevel level) {
			LogSystemInfo(level, "Operating System");
		}

		public void LogSystemInfo(LogEntryLevel level, string s) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				DelimitedTextField obj = new DelimitedTextField();								
				System.OperatingSystem osVersion = Environment.OSVersion;
				obj.AppendField(StringTable.ReadString(34146));
				obj.AppendPair("Platform", osVersion.Platform.ToString());
				obj.AppendPair("Version", osVersion.Version.ToString());
				// Based on the process pointer size. Eight bytes gives the 64-bit text, so a
				// 32-bit process reports the 32-bit text whatever the operating system is.
				obj.AppendPair("Platform denomination", ((IntPtr.Size == 8) ? "64-bit operating system" : "32-bit operating system"));
				// WorkingSet is the number of bytes of physical memory mapped to this process.
				obj.AppendPair("Working Set", Environment.WorkingSet.ToString());
				obj.AppendPair("Service Pack", osVersion.ServicePack.ToString());
				obj.AppendPair("System Directory", Environment.SystemDirectory);
				obj.AppendField(StringTable.ReadString(34307));
				obj.AppendPair("Name", Environment.UserName);
				obj.AppendPair("Domain Name", Environment.UserDomainName);
				obj.AppendField(StringTable.ReadString(34339));
				// Environment.Version is the version of the common language runtime running the
				// process.
				obj.AppendPair("Version", Environment.Version.ToString());
				EmitEntry(s, level, LogEntryType.Properties, obj);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging object: " + ex.Message);
			}
		}

		public void LogText(string s, string text) {
			LogText(DefaultLevelStore, s, text);
		}

		public void LogText(LogEntryLevel level, string s, string text) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// The text is passed as given, null included.
				EmitEntry(s, level, LogEntryType.Text, new TextData(text));
			}
			catch (Exception ex) {
				LogInternalError("Exception logging text: " + ex.Message);
			}
		}

		public void LogTextValue(String filename) {
			LogTextValue(DefaultLevelStore, filename, filename);
		}

		public void LogTextValue(LogEntryLevel level, String filename) {
			LogTextValue(level, filename, filename);
		}

		public void LogTextValue(string s, string filename) {
			LogTextValue(DefaultLevelStore, s, filename);
		}

		public void LogTextValue(LogEntryLevel level, string s, string filename) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				// The file's bytes are sent with type Text; no character decoding happens here.
				LogFile(level, s, filename, LogEntryType.Text);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging text file: " + ex.Message);
			}
		}

		public void LogTextStream(string s, Stream stream) {
			LogTextStream(DefaultLevelStore, s, stream);
		}

		public void LogTextStream(LogEntryLevel level, string s, Stream stream) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				WriteStream(level, s, stream, LogEntryType.Text);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging text stream: " + ex.Message);
			}
		}

		public IDisposable EnterIndent(LogEntryLevel level) {
			// Has no IsEnabled check, so unlike the other Enter methods it always returns a scope,
			// even when the level is filtered.
			return new LevelScope(this, level);
		}

		public void LogHashtable(string s, Hashtable props) {
			LogDictionary(DefaultLevelStore, s, (IDictionary)props);
		}

		public void LogHashtable(LogEntryLevel level, string s, Hashtable props) {
			LogDictionary(level, s, (IDictionary)props);
		}

		public void LogDictionary(string s, IDictionary props) {
			LogDictionary(DefaultLevelStore, s, props);
		}

		public void LogDictionary(LogEntryLevel level, string s, IDictionary props) {
			if (!IsEnabled(level)) {
				return;
			}
			try {
				DelimitedTextField obj = null;
				// A null dictionary logs the caption with null data.
				if (props != null) {
					obj = new DelimitedTextField();
					obj.AppendField(StringTable.ReadString(33963));
					// Entries appear in the dictionary's own enumeration order, which for a
					// Hashtable is not insertion order. Keys become names through ToString, and
					// null values stay null.
					foreach (DictionaryEntry entry in props) {
						string data = ((entry.Value == null) ? null : entry.Value.ToString());
						obj.AppendPair(entry.Key.ToString(), data);
					}
				}
				EmitEntry(s, level, LogEntryType.Properties, obj);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging properties: " + ex.Message);
			}					
		}

		internal string ThreadLabel(Thread t) {
			// Returns fixed string-table texts for a null thread and for any failure. Otherwise
			// the label is a prefix plus the id when the name is null or empty, or the name, a
			// separator and the id.
			if (t == null) {
				return StringTable.ReadString(33626);
			}
			try {
				string name = t.Name;
				string id = t.ManagedThreadId.ToString();
				if (String.IsNullOrEmpty(name)) {
					name = StringTable.ReadString(33655) + id;
				}
				else {
					name = name + StringTable.ReadString(33662) + id;
				}
				return name;
			}
			catch {
				return StringTable.ReadString(33673);
			}
		}

		public void LogThread(Thread t) {
			LogThread(DefaultLevelStore, t);
		}

		public void LogThread(string s, Thread t) {
			LogThread(DefaultLevelStore, s, t);			
		}

		public void LogThread(LogEntryLevel level, Thread t) {			
			// The thread label doubles as the caption.
			LogThread(level, ThreadLabel(t), t);
		}
		
		public void LogThread(LogEntryLevel level, string s, Thread t) {
			if (!IsEnabled(level)) {
				return;
			}
			try {			
				// A null thread logs the caption with null data.
				DelimitedTextField obj = (t == null) ? null : new DelimitedTextField();
				if (t != null) {
					obj.AppendField(StringTable.ReadString(33728));
					obj.AppendPair("Name", t.Name);
					obj.AppendPair("ThreadState", t.ThreadState.ToString());
					obj.AppendPair("IsAlive", t.IsAlive.ToString());
					// ApartmentState, Priority and IsBackground are read only for a live thread,
					// because reading them on a thread that has ended throws.
					if (t.IsAlive) {
						obj.AppendPair("ApartmentState", t.ApartmentState.ToString());
						obj.AppendPair("Priority", t.Priority.ToString());
						obj.AppendPair("IsBackground", t.IsBackground.ToString());
					}
					obj.AppendPair("IsThreadPoolThread", t.IsThreadPoolThread.ToString());
				}
				EmitEntry(s, level, LogEntryType.Properties, obj);
			}
			catch (Exception ex) {
				LogInternalError("Exception logging thread: " + ex.Message);
			}
		}

		public void LogCurrentThread() {
			LogCurrentThread(DefaultLevelStore);
		}

		public void LogCurrentThread(LogEntryLevel level) {
			Thread thread = Thread.CurrentThread;
			// The caption is "Thread " followed by the thread label.
			LogThread(level, "Thread " + ThreadLabel(thread), thread);
		}

		public void LogCurrentThread(string s) {
			LogCurrentThread(DefaultLevelStore, s);
		}

		public void LogCurrentThread(LogEntryLevel level, string s) {
			// Uses the caller's caption in place of the generated label.
			LogThread(level, s, Thread.CurrentThread);
		}

		internal void WriteXml(XmlNode node) {
			// Writes the name, enable switch, minimum level and default level. The three attribute
			// keys other than Name come from the string table and must match those ReadXml uses.
			LogHelper.AppendAttribute(node, "Name", NameStore);
			LogHelper.AppendAttribute(node, StringTable.ReadString(15811), EnabledStore);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4551), MinimumLevelStore);
			LogHelper.AppendAttribute(node, StringTable.ReadString(34566), DefaultLevelStore);
		}

		internal void ReadXml(XmlNode node) {
			// Reads back three of the four written values with the same keys, passing each current
			// value alongside its key. Name is not read, so the name from construction or the
			// setter stays.
			EnabledStore = LogHelper.ReadAttribute(node, StringTable.ReadString(15811), EnabledStore);
			MinimumLevelStore = LogHelper.ReadAttribute<LogEntryLevel>(node, StringTable.ReadString(4551), MinimumLevelStore);
			DefaultLevelStore = LogHelper.ReadAttribute<LogEntryLevel>(node, StringTable.ReadString(34566), DefaultLevelStore);
		}
	}
}
