/*
 * Keeps a registry of named loggers, a list of appenders, a list of filters and a variable store,
 * and sends every log entry through them. Write stamps an entry with the resolved name, machine
 * name and process id. It then drops the entry if the EntryFiltering event or any filter rejects
 * it, passes it to each appender in turn and finally raises EntryWritten. The whole setup can be
 * loaded from and saved to XML, and a loaded file can be watched and reloaded on change. Shared
 * state is guarded by syncRoot, except the variables, which lock on their own store. Failures are
 * reported through ErrorOccurred instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;

using LogicNP.CryptoLogger;

namespace App {

	/// <summary>
	/// Provides an easy to use framework to perform logging.
	/// </summary>
	public class LogManager : IDisposable {
		private const string DEFAULT_SOURCE_NAME = "Main";

		/// <summary>
		/// Every entry that passes filtering is handed to each appender here in list order; the
		/// constructor seeds it with one StorageItem.
		/// </summary>
		SyncList _appenders;
		/// <summary>
		/// A filter whose Matches returns true drops the entry, so one match is enough to discard
		/// it.
		/// </summary>
		LogEntryCollection _filters;
		/// <summary>
		/// Variable-expanded form of RawName, which Write stamps on each entry as its category.
		/// </summary>
		internal string ResolvedName;
		/// <summary>
		/// Name exactly as set, kept unexpanded so Save writes the variables back rather than their
		/// values.
		/// </summary>
		internal string RawName;
		internal string MachineName;
		internal Logger DefaultLoggerInstance;
		internal int ProcessId;
		internal LogEntryLevel LevelValue;
		/// <summary>
		/// Copied into each newly created logger's MinimumLevelStore by GetLogger; existing loggers
		/// are not updated when it changes.
		/// </summary>
		internal LogEntryLevel DefaultLevelValue;
		internal bool DefaultEnabledValue;
		/// <summary>
		/// Copied into each newly created logger's DefaultLevelStore.
		/// </summary>
		internal LogEntryLevel FallbackLevelValue;
		/// <summary>
		/// Non-null only after a Load with a positive interval; it is replaced on the next watch
		/// and disposed by Dispose.
		/// </summary>
		FileWatcher _setupWatcher;

		/// <summary>
		/// Guards NamedLoggers, iteration over appenders and filters, and the load and save paths.
		/// </summary>
		internal object syncRoot = new object();
		internal Dictionary<string, Logger> NamedLoggers = new Dictionary<string, Logger>();
		internal bool EnabledValue = true;
		/// <summary>
		/// Locked on itself rather than on syncRoot, so expanding variables never contends with
		/// logging.
		/// </summary>
		VariableStore _variables = new VariableStore();

		/// <summary>
		/// Initializes a new instance of the <see cref="LogManager"/> class, with default properties.
		/// </summary>
		public LogManager()
			: this(StringTable.ReadString(22882)) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LogManager"/> class with a name.
		/// </summary>
		/// <param name="name">The name of the log manager; variables in it are expanded.</param>
		public LogManager(string name) {
			// Must run before Name is assigned below, because the Name setter expands variables
			// through this store.
			RegisterDefaultVariables();
			_appenders = new SyncList(this);
			_filters = new LogEntryCollection(this);
			DefaultEnabledValue = true;
			DefaultLevelValue = LogEntryLevel.Debug;
			FallbackLevelValue = LogEntryLevel.Debug;
			Name = name;
			HostName = GetMachineName(null);
			ProcessId = GetProcessId();
			// Runs after the default values are set, so the default logger is created with them.
			RefreshDefaultLogger();
			// Gives the manager one appender before any Load; LoadAppenders clears the list, so a
			// loaded setup replaces it.
			StorageItem wStorage = new StorageItem();
			_appenders.Add(wStorage);
		}

		public string Name {
			get { return RawName; }
			// Null becomes empty. Expansion happens only here, so a later SetVariable does not
			// change ResolvedName until Name is assigned again.
			set {
				if (value == null) {
					value = string.Empty;
				}
				RawName = value;
				ResolvedName = ExpandVariables(RawName);
			}
		}

		public string HostName {
			get { return MachineName; }
			set {
				MachineName = value;
				if (MachineName == null) {
					MachineName = string.Empty;
				}
			}
		}

		public Logger DefaultLogger {
			get { return DefaultLoggerInstance; }
		}

		/// <summary>
		/// Returns the entry assembly's module name without its extension, for example "Tool.exe"
		/// gives "Tool". It returns empty when the entry assembly cannot be read, such as when
		/// GetEntryAssembly returns null.
		/// </summary>
		string GetApplicationName(string value) {
			try {
				string wResult = Assembly.GetEntryAssembly().ManifestModule.Name;
				return Path.GetFileNameWithoutExtension(wResult);
			} catch { }
			return string.Empty;
		}

		int GetProcessId() {
			try {
				return System.Diagnostics.Process.GetCurrentProcess().Id;
			} catch { }
			// Zero stands in whenever the current process cannot be queried.
			return 0;
		}

		void RefreshDefaultLogger() {
			DefaultLoggerInstance = GetLogger(StringTable.ReadString(22338));
		}

		void RegisterDefaultVariables() {
			_variables.SetVariable(StringTable.ReadString(22347), new TextTransform(GetSpecialFolderPath));
			_variables.SetVariable(StringTable.ReadString(1), new TextTransform(GetApplicationName));
			_variables.SetVariable(StringTable.ReadString(16), new TextTransform(GetMachineName));
		}

		string GetMachineName(string value) {
			try {
				return Environment.MachineName;
			} catch { }
			return string.Empty;
		}

		/// <summary>
		/// Parses the argument case-insensitively as a SpecialFolder name, so "desktop" selects
		/// Desktop. A null or unknown name makes Enum.Parse throw, and CommonApplicationData is
		/// used instead.
		/// </summary>
		string GetSpecialFolderPath(string value) {
			Environment.SpecialFolder wFolder = Environment.SpecialFolder.CommonApplicationData;
			try {
				wFolder = (Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), value, true);
			} catch { }
			return Environment.GetFolderPath(wFolder);
		}

		public SyncList Appenders {
			get { return _appenders; }
		}

		public LogEntryCollection Filters {
			get { return _filters; }
		}

		public Logger this[string name] {
			get { return GetLogger(name); }
		}

		public Logger this[Type type] {
			get { return GetLogger(type); }
		}

		public Logger GetLogger(Type type) {
			// Keys the logger by the type's full name, for example "App.Worker", so the same type
			// always maps to the same logger.
			return GetLogger(type.FullName);
		}

		/// <summary>
		/// Returns the same instance for the same name. A missing logger is created under the lock
		/// with the manager's current defaults and then cached. Null is returned only if creation
		/// throws.
		/// </summary>
		public Logger GetLogger(string name) {
			if (name == null) {
				name = string.Empty;
			}
			try {
				lock (syncRoot) {
					Logger wResult;
					bool wHasLogger = NamedLoggers.TryGetValue(name, out wResult);
					if (!wHasLogger) {
						wResult = new Logger(this, name);
						wResult.MinimumLevelStore = DefaultLevelValue;
						wResult.Enabled = DefaultEnabledValue;
						wResult.DefaultLevelStore = FallbackLevelValue;
						NamedLoggers[name] = wResult;
					}
					return wResult;
				}
			} catch { }
			return null;
		}

		public void RemoveLogger(Logger logger) {
			RemoveLogger(logger.NameStore);
		}

		/// <summary>
		/// The default logger's name is refused with InvalidOperationException, which is reported
		/// through ErrorOccurred rather than thrown. Removing an unknown name does nothing.
		/// </summary>
		public void RemoveLogger(string name) {
			try {
				if (name == null) {
					name = string.Empty;
				}
				if (name == StringTable.ReadString(22338)) {
					throw new InvalidOperationException(StringTable.ReadString(22366));
				}
				lock (syncRoot) {
					NamedLoggers.Remove(name);
				}
			} catch (Exception wException) {
				RaiseError(wException);
			}
		}

		/// <summary>
		/// Uses two passes. The first sets stopRequested and signals wakeEvent on every appender,
		/// so all of them are told to stop before the first Stop call runs. The second pass stops
		/// each appender and reports any failure individually.
		/// </summary>
		internal void ShutdownAppenders() {
			lock (syncRoot) {
				foreach (LogAppender wAppender in _appenders) {
					try {
						wAppender.stopRequested = true;
						wAppender.wakeEvent.Set();
					} catch { }
				}
				foreach (LogAppender wAppender in _appenders) {
					try {
						wAppender.Stop();
						wAppender.isStarted = false;
					} catch (Exception wException) {
						RaiseError(wException);
					}
				}
			}
		}

		void Dispose(bool isDisposing) {
			try {
				if (isDisposing) {
					// The watcher is disposed before appenders stop, and both happen under
					// syncRoot, so a reload triggered by the watcher waits for this block to
					// finish.
					lock (syncRoot) {
						if (_setupWatcher != null) {
							_setupWatcher.Dispose();
							_setupWatcher = null;
						}
						ShutdownAppenders();
					}
				}
			} catch (Exception wException) {
				RaiseError(wException);
			}
		}

		public void Dispose() {
			try {
				this.Dispose(true);
				GC.SuppressFinalize(this);
			} catch { } // do not cause an exception when disposing the underlying objects fails
		}

		public bool Enabled {
			get { return EnabledValue; }
			set { EnabledValue = value; }
		}

		public LogEntryLevel Level {
			get { return LevelValue; }
			set { LevelValue = value; }
		}

		/// <summary>
		/// Stamping happens before the lock, and everything after it is serialized. A filter that
		/// throws counts as a non-match. A failing appender is wrapped with its identity and
		/// reported, and the remaining appenders still receive the entry. EntryWritten fires only
		/// for entries that reached the appenders.
		/// </summary>
		internal void Write(LogEntry entry) {
			try {
				entry.category = ResolvedName;
				entry.context = MachineName;
				entry.depth = ProcessId;
				lock (syncRoot) {
					if (IsEntryRejected(entry)) {
						return;
					}
					if (_filters.Count > 0) {
						foreach (LogFilter2 wFilter in _filters) {
							try {
								if (wFilter.Matches(entry)) {
									return;
								}
							} catch { }
						}
					}
					foreach (LogAppender wAppender in _appenders) {
						try {
							wAppender.Log(entry);
						} catch (Exception wException) {
							RaiseError(LoggerException.WrapLoggerError(wAppender, wException));
						}
					}
					OnEntryWritten(entry);
				}
			} catch (Exception wException) {
				RaiseError(wException);
			}
		}

		public LogEntryLevel DefaultLevel {
			get { return DefaultLevelValue; }
			set { DefaultLevelValue = value; }
		}

		public bool DefaultEnabled {
			get { return DefaultEnabledValue; }
			set { DefaultEnabledValue = value; }
		}

		public LogEntryLevel FallbackLevel {
			get { return FallbackLevelValue; }
			set { FallbackLevelValue = value; }
		}

		public event LogEntryHandler EntryWritten;

		internal void OnEntryWritten(LogEntry entry) {
			try {
				if (EntryWritten != null) {
					EntryWritten(entry);
				}
			} catch { } // do not raise exception when log entry handler code fails
		}

		public event ItemPredicate EntryFiltering;

		/// <summary>
		/// A true result drops the entry. With several subscribers, the multicast call returns the
		/// last handler's result. A handler that throws leaves the entry accepted.
		/// </summary>
		internal bool IsEntryRejected(LogEntry entry) {
			try {
				if (EntryFiltering != null) {
					return EntryFiltering(entry);
				}
			} catch { } // do not raise exception when log entry handler code fails
			return false;
		}

		public event ErrorHandler ErrorOccurred;

		/// <summary>
		/// With no subscriber, the exception is simply discarded.
		/// </summary>
		internal void RaiseError(Exception exception) {
			try {
				if (ErrorOccurred != null) {
					ErrorOccurred(exception);
				}
			} catch { } // do not raise exception when error handler code fails
		}

		// The names the loggers, appenders and filters use for these members.
		internal object SyncRoot { get { return syncRoot; } }
		internal bool EnabledStore { get { return EnabledValue; } }
		/// <summary>
		/// Returns the manager's own Level, not DefaultLevel.
		/// </summary>
		internal LogEntryLevel MinimumLevelStore { get { return LevelValue; } }
		internal string DefaultProcessText { get { return ResolvedName; } }
		internal string Category { get { return ResolvedName; } }
		internal void HandleError(Exception exception) { RaiseError(exception); }
		internal static LogFilter2 FilterFactory(XmlNode node) { return CreateFilter(node); }

		/// <summary>
		/// A name without a comma is prefixed with this namespace and a separator string, then
		/// looked up only in the executing assembly. A name with a comma is resolved as an
		/// assembly-qualified name. A null or unresolved name gives null. Activator needs a public
		/// parameterless constructor, and its exceptions propagate to the caller.
		/// </summary>
		internal static object CreateTypeInstance(string value) {
			if (value != null) {
				Type wType = null;
				int wIndex = value.IndexOf(',');
				if (wIndex == -1) {
					value = typeof(LogManager).Namespace + StringTable.ReadString(12691) + value;
					wType = Assembly.GetExecutingAssembly().GetType(value, false);
				} else {
					wType = Type.GetType(value, false);
				}
				if (wType != null) {
					return Activator.CreateInstance(wType);
				}
			}
			return null;
		}

		/// <summary>
		/// Loads the setup of this log manager from an XML file.
		/// </summary>
		/// <param name="absoluteFileName">Path of the setup file.</param>
		public void Load(string absoluteFileName) {
			Load(absoluteFileName, 0);
		}

		/// <summary>
		/// Loads the setup of this log manager from an XML file and, if an interval is given, watches the file for changes.
		/// </summary>
		/// <param name="absoluteFileName">Path of the setup file.</param>
		/// <param name="watchInterval">Interval for watching the file; 0 disables watching.</param>
		public void Load(string absoluteFileName, int watchInterval) {
			try {
				lock (syncRoot) {
					XmlDocument wDoc = new XmlDocument();
					// With no resolver, external DTDs and entities referenced by the file are not
					// fetched.
					wDoc.XmlResolver = null;
					wDoc.Load(absoluteFileName);
					Load(wDoc);
					// Watching starts only after a successful load; if loading throws, no watcher
					// is created.
					if (watchInterval > 0) {
						WatchSetupFile(absoluteFileName, watchInterval);
					}
				}
			} catch (Exception wException) {
				// Wraps the failure with the file name and interval before reporting it.
				RaiseError(PipeException.WrapPipeError(absoluteFileName, watchInterval, wException));
			}
		}

		void WatchSetupFile(string filename, int interval) {
			if (_setupWatcher != null) {
				_setupWatcher.Dispose();
			}
			_setupWatcher = new FileWatcher(new FileNameHandler(setupFile_Changed), filename, interval);
		}

		void setupFile_Changed(string filename) {
			// Uses an interval of 0 so the reload keeps the current watcher instead of creating a
			// new one.
			Load(filename, 0);
		}

		/// <summary>
		/// Each root attribute is read with the current value as its fallback, so a missing
		/// attribute leaves the setting unchanged. Loggers load last because GetLogger copies the
		/// default level, enabled flag and fallback level, which must already be read.
		/// </summary>
		void Load(XmlDocument doc) {
			XmlNode wRoot = doc.DocumentElement;
			Name = LogHelper.ReadAttribute(wRoot, StringTable.ReadString(22429), RawName);
			FallbackLevelValue = LogHelper.ReadAttribute<LogEntryLevel>(wRoot, StringTable.ReadString(22444), FallbackLevelValue);
			DefaultEnabledValue = LogHelper.ReadAttribute(wRoot, StringTable.ReadString(22497), DefaultEnabledValue);
			DefaultLevelValue = LogHelper.ReadAttribute<LogEntryLevel>(wRoot, StringTable.ReadString(22540), DefaultLevelValue);
			LevelValue = LogHelper.ReadAttribute<LogEntryLevel>(wRoot, StringTable.ReadString(4551), LevelValue);
			EnabledValue = LogHelper.ReadAttribute(wRoot, StringTable.ReadString(15811), EnabledValue);
			LoadAppenders(doc);
			LoadFilters(doc);
			LoadLoggers(doc);
		}

		void LoadLoggers(XmlDocument doc) {
			// Drops every registered logger, including the default one. Instances that callers
			// still hold are no longer returned by GetLogger, and RefreshDefaultLogger then
			// recreates the default logger.
			NamedLoggers.Clear();
			foreach (XmlNode v in doc.SelectNodes(StringTable.ReadString(22579))) {
				string wName = LogHelper.ReadAttribute(v, StringTable.ReadString(6829), (string)null);
				if (wName == null) {
					continue;
				}
				// When two nodes share a name, both are read into the same logger and the later
				// node wins.
				Logger wLogger = GetLogger(wName);
				wLogger.ReadXml(v);
			}
			RefreshDefaultLogger();
		}

		void LoadAppenders(XmlDocument doc) {
			Appenders.Clear();
			foreach (XmlNode v in doc.SelectNodes(StringTable.ReadString(22626))) {
				string wTypeName = LogHelper.ReadAttribute(v, StringTable.ReadString(4292), (string)null);
				if (wTypeName == null) {
					continue;
				}
				// Unlike filters, appender types get no namespace prefix. Entries whose type is
				// missing, cannot be resolved or is not an appender are skipped silently.
				Type wType = Type.GetType(wTypeName, false);
				if (wType == null) {
					continue;
				}
				LogAppender wAppender = Activator.CreateInstance(wType) as LogAppender;
				if (wAppender == null) {
					continue;
				}
				wAppender.LoadFromXml(v);
				_appenders.Add(wAppender);
			}
		}

		void LoadFilters(XmlDocument doc) {
			Filters.Clear();
			foreach (XmlNode v in doc.SelectNodes(StringTable.ReadString(22669))) {
				// Goes through CreateFilter, so filter type names without a comma are looked up in
				// this namespace.
				LogFilter2 wFilter = CreateFilter(v);
				if (wFilter == null) {
					continue;
				}
				Filters.Add(wFilter);
			}
		}

		internal static LogFilter2 CreateFilter(XmlNode node) {
			string wTypeName = LogHelper.ReadAttribute(node, StringTable.ReadString(4292), (string)null);
			LogFilter2 wFilter = CreateTypeInstance(wTypeName) as LogFilter2;
			if (wFilter != null) {
				wFilter.LoadFromXml(node);
				return wFilter;
			}
			return null;
		}

		/// <summary>
		/// Saves the setup of this log manager into an XML file.
		/// </summary>
		/// <param name="absoluteFileName">The path to save the file to.</param>
		public void Save(string absoluteFileName) {
			try {
				lock (syncRoot) {
					XmlDocument wDoc = GetSetupXmlFile();
					// FileMode.Create overwrites an existing file. Errors go to ErrorOccurred.
					using (FileStream wStream = new FileStream(absoluteFileName, FileMode.Create, FileAccess.Write)) {
						wDoc.Save(wStream);
					}
				}
			} catch (Exception wException) {
				RaiseError(wException);
			}
		}

		/// <summary>
		/// Writes the same attribute keys that Load(XmlDocument) reads, so saving and reloading
		/// restores the settings. RawName keeps variables unexpanded in the file.
		/// </summary>
		XmlDocument GetSetupXmlFile() {
			XmlDocument wResult = new XmlDocument();
			XmlNode wRootNode = wResult.CreateElement(StringTable.ReadString(22712));
			wResult.AppendChild(wRootNode);
			LogHelper.AppendAttribute(wRootNode, StringTable.ReadString(22429), RawName);
			LogHelper.AppendAttribute(wRootNode, StringTable.ReadString(22444), FallbackLevelValue);
			LogHelper.AppendAttribute(wRootNode, StringTable.ReadString(22497), DefaultEnabledValue);
			LogHelper.AppendAttribute(wRootNode, StringTable.ReadString(22540), DefaultLevelValue);
			LogHelper.AppendAttribute(wRootNode, StringTable.ReadString(4551), LevelValue);
			LogHelper.AppendAttribute(wRootNode, StringTable.ReadString(15811), EnabledValue);
			XmlNode wAppenders = LogHelper.AppendElement(wRootNode, StringTable.ReadString(22725));
			SaveAppenders(wAppenders);
			XmlNode wFilters = LogHelper.AppendElement(wRootNode, StringTable.ReadString(14339));
			SaveFilters(wFilters);
			XmlNode wLoggers = LogHelper.AppendElement(wRootNode, StringTable.ReadString(22740));
			SaveLoggers(wLoggers);
			return wResult;
		}

		void SaveLoggers(XmlNode parent) {
			// Includes every registered logger, including the default one and any created on
			// demand by GetLogger.
			foreach (Logger wLogger in NamedLoggers.Values) {
				XmlNode wNode = LogHelper.AppendElement(parent, StringTable.ReadString(10471));
				wLogger.WriteXml(wNode);
			}
		}

		void SaveAppenders(XmlNode parent) {
			foreach (LogAppender wAppender in _appenders) {
				XmlNode wNode = LogHelper.AppendElement(parent, StringTable.ReadString(22757));
				wAppender.SaveToXml(wNode);
			}
		}

		void SaveFilters(XmlNode parent) {
			foreach (LogFilter2 wFilter in _filters) {
				XmlNode wNode = LogHelper.AppendElement(parent, StringTable.ReadString(22770));
				wFilter.SaveToXml(wNode);
			}
		}

		/// <summary>
		/// Strips '%' from both ends, so "%Dir%" and "Dir" set the same variable. A null or empty
		/// name raises ArgumentException, which is reported, not thrown. Name is not re-expanded
		/// here.
		/// </summary>
		public void SetVariable(string name, string value) {
			try {
				if (string.IsNullOrEmpty(name)) {
					throw new ArgumentException(StringTable.ReadString(22783));
				}
				lock (_variables) {
					name = name.Trim('%');
					_variables.SetVariable(name, value);
				}
			} catch (Exception wException) {
				RaiseError(wException);
			}
		}

		/// <summary>
		/// Returns the input unchanged if expansion throws.
		/// </summary>
		internal string ExpandVariables(string value) {
			try {
				lock (_variables) {
					return _variables.ExpandVariables(value);
				}
			} catch { }
			return value;
		}
	}
}
