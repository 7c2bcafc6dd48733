using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Logging;

namespace LogicNP.CryptoLogger
{
    /// <summary>
    /// Define a Logger to enable logging services.
    /// </summary>
	public sealed partial class Logger : IDisposable
    {
        /// <summary>
        /// Key of the main session. RemoveSession refuses this name, and InitializeAppSession looks
        /// it up again after settings are reloaded.
        /// </summary>
        private const string MainSessionName = "Main";

        internal string expandedAppName;
        internal string appName;
        internal string hostName;
        internal Session mainSession;
        internal int processId;
        private FileWatcher settingsWatcher;

        /// <summary>
        /// Uses a name read from the string pool as the application name.
        /// </summary>
        public Logger() : this(StringPool.ReadPooledString(8077))
        {
        }

        public Logger(string appName)
        {
            // Placeholders must be registered before AppName is assigned, because the AppName
            // setter expands them at once.
            InitializePlaceHolders();
            this.targets = new TargetCollection(this);
            this.filters = new LogFilterCollection(this);
            AppName = appName;
            HostName = GetMachineName(null);
            this.processId = GetProcessId();
            // The main session takes the default session settings in force at this moment.
            this.InitializeAppSession();
            // Every new logger starts with one pipe target. Loading settings clears the target
            // list, so this target disappears unless the file lists it.
            this.targets.Add(new PipeLogTarget());
        }

        /// <summary>
        /// Gets or sets the application name.
        /// </summary>
        public string AppName
        {
            get
            {
                return this.appName;
            }
            set
            {
                // Null is stored as an empty string. The expanded form is cached here, so a
                // placeholder added later has no effect until AppName is assigned again.
                if(value == null)
                    value = string.Empty;
                this.appName = value;
                this.expandedAppName = ExpandPlaceHolders(this.appName);
            }
        }

        /// <summary>
        /// Gets or sets the host name.
        /// </summary>
        public string HostName
        {
            get
            {
                return this.hostName;
            }
            set
            {
                this.hostName = value;
                // Null is stored as an empty string, so entries never carry a null host name.
                if(this.hostName == null)
                    this.hostName = string.Empty;
            }
        }

        /// <summary>
        /// Gets the main session.
        /// </summary>
        public Session MainSession
        {
            get
            {
                return this.mainSession;
            }
        }

        /// <summary>
        /// Placeholder resolver; the argument is ignored. For an entry module named "App.exe" it
        /// returns "App", and it returns empty when there is no entry assembly.
        /// </summary>
        private string GetEntryAssemblyName(string argument)
        {
            try
            {
                string moduleName = Assembly.GetEntryAssembly().ManifestModule.Name;
                return Path.GetFileNameWithoutExtension(moduleName);
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns 0 when the process id cannot be read.
        /// </summary>
        private int GetProcessId()
        {
            try
            {
                return Process.GetCurrentProcess().Id;
            }
            catch
            {
            }
            return 0;
        }

        private void InitializeAppSession()
        {
            this.mainSession = GetSession(MainSessionName);
        }

        private void InitializePlaceHolders()
        {
            // Each resolver is registered under a name read from the string pool.
            this.formatter.SetVariable(StringPool.ReadPooledString(7488), new PlaceholderResolver(GetSpecialFolderPath));
            this.formatter.SetVariable(StringPool.ReadPooledString(1), new PlaceholderResolver(GetEntryAssemblyName));
            this.formatter.SetVariable(StringPool.ReadPooledString(16), new PlaceholderResolver(GetMachineName));
        }

        private string GetMachineName(string argument)
        {
            try
            {
                return Environment.MachineName;
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// The argument must name an Environment.SpecialFolder member exactly, for example
        /// "Personal". A null, unknown or unparsable name falls back to CommonApplicationData.
        /// </summary>
        private string GetSpecialFolderPath(string folderName)
        {
            Environment.SpecialFolder folder = Environment.SpecialFolder.CommonApplicationData;
            try
            {
                folder = (Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), folderName);
            }
            catch
            {
            }
            return Environment.GetFolderPath(folder);
        }

        /// <summary>
        /// Gets the <c>LogTarget</c> objects list.
        /// </summary>
        public TargetCollection Targets
        {
			get
			{
				return targets;
			}
		}

        /// <summary>
        /// Gets the <c>LogFilter</c> objects list.
        /// </summary>
        public LogFilterCollection Filters
        {
			get
			{
				return filters;
			}
		}

        private TargetCollection targets;
        private LogFilterCollection filters;

        /// <summary>
        /// Gets the session object that matches the specified name.
        /// </summary>
        /// <param name="sessionName">The name identify the session.</param>
        /// <returns>The session object related to the specified name.</returns>
        public Session this[string sessionName]
        {
			get
			{
                return GetSession(sessionName);
            }
        }

        /// <summary>
        /// Gets the session object that matches the specified session owner type.
        /// </summary>
        /// <param name="sessionOwner">The owner type of the session.</param>
        /// <returns>The session object related to the specified type.</returns>
        public Session this[Type sessionOwner]
        {
			get
			{
                return GetSession(sessionOwner);
            }
        }

        /// <summary>
        /// Gets the session object that matches the specified session owner type.
        /// </summary>
        /// <param name="sessionOwner">The owner type of the session.</param>
        /// <returns>The session object related to the specified type.</returns>
        public Session GetSession(Type sessionOwner)
        {
            // A null owner type throws here, because this overload does not catch exceptions.
            return GetSession(sessionOwner.FullName);
        }

        /// <summary>
        /// Gets the session object that matches the specified session name.
        /// </summary>
        /// <param name="sessionName">The name identify the session.</param>
        /// <returns>The session object related to the specified name.</returns>
        public Session GetSession(string sessionName)
        {
			// Null and empty names share one session. A session is created once per name under
			// syncRoot and copies the default settings at that moment, so later changes to the
			// defaults leave existing sessions unchanged. Returns null if creation throws.
			if(sessionName == null)
				sessionName = string.Empty;
			try
			{
				Session session;
				lock(this.syncRoot)
				{
					if(!this.sessions.TryGetValue(sessionName, out session))
					{
						session = new Session(this, sessionName);
						session.levelValue = this.defaultSessionLevel;
						session.Enabled = this.defaultSessionEnabled;
						session.defaultLevelValue = this.defaultSessionDefaultLevel;
						this.sessions[sessionName] = session;
					}
				}
				return session;
			}
			catch
			{
			}
			return null;
		}

        /// <summary>
        /// Remove a session from logger object.
        /// </summary>
        /// <param name="session">The session to remove.</param>
        public void RemoveSession(Session session)
        {
            // A null session throws here, outside the try block of the string overload.
            RemoveSession(session.sessionName);
        }

        /// <summary>
        /// Remove a session from logger object.
        /// </summary>
        /// <param name="sessionName">The name of the session to remove.</param>
        public void RemoveSession(string sessionName)
        {
			try
            {
				if(sessionName == null)
					sessionName = string.Empty;
				// The exception is not thrown to the caller; like any failure here, it is passed
				// to the Error event.
				if(sessionName == MainSessionName)
					throw new InvalidOperationException("The main session cannot be removed");
                lock(this.syncRoot)
                {
                    this.sessions.Remove(sessionName);
                }
            }
			catch(Exception ex)
            {
                OnError(ex);
            }
        }

		internal object syncRoot = new object();
        internal Dictionary<string, Session> sessions = new Dictionary<string, Session>();

        /// <summary>
        /// Two passes: every target is told to stop and woken before any Shutdown call runs, so a
        /// slow shutdown does not delay the stop signal to the others. A target that fails to shut
        /// down is reported and the rest still close.
        /// </summary>
        internal void CloseTargets()
        {
            lock(this.syncRoot)
            {
                foreach(LogTarget target in this.targets)
                {
                    try
                    {
                        target.StopRequested = true;
                        target.EntryReady.Set();
                    }
                    catch
                    {
                    }
                }
                foreach(LogTarget target in this.targets)
                {
                    try
                    {
                        target.Shutdown();
                        target.IsStarted = false;
                    }
                    catch(Exception ex)
                    {
                        OnError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// The watcher is disposed first, so a file change cannot reload settings and rebuild
        /// targets while they are being closed.
        /// </summary>
        private void Dispose(bool disposing)
        {
			try
			{
				if(disposing)
				{
					lock(this.syncRoot)
					{
                        if(this.settingsWatcher != null)
                        {
                            this.settingsWatcher.Dispose();
                            this.settingsWatcher = null;
                        }
						CloseTargets();
					}
				}
			}
			catch(Exception ex)
			{
				OnError(ex);
			}
		}

        /// <summary>
        /// Release resources that is associated to this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose never throws; failures inside go to the Error event or are ignored.
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch
            {
            }
        }
    }
}
