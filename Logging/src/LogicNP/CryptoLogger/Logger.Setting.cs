/*
 * Loads and saves the logger's configuration as XML. The root element carries logger-wide
 * attributes, and the Targets, Filters and Sessions children hold one element per item. Loading
 * replaces the current targets, filters and sessions, creating target and filter objects from type
 * names by reflection, and can register a file watcher whose callback reloads the file. Load and
 * save both hold syncRoot and report failures through the Error event instead of throwing.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using Logging;

namespace LogicNP.CryptoLogger
{
    public sealed partial class Logger
    {
        /// <summary>
        /// Load the logger settings from a specified xml file.
        /// </summary>
        /// <param name="filename">The path of the xml file used to load the logger settings.</param>
        public void LoadSettings(string filename)
        {
            // A period of zero loads the file once without watching it.
            LoadSettings(filename, 0);
        }

        /// <summary>
        /// Load the logger settings from a specified xml file with file change watcher..
        /// </summary>
        /// <param name="filename">The path of the xml file used to load the logger settings.</param>
        /// <param name="period">The milli-second period used to watch the file change</param>
        public void LoadSettings(string filename, int period)
        {
			try
			{
				lock(this.syncRoot)
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, the document does not fetch external DTDs or entities
					// referenced by the file.
					doc.XmlResolver = null;
					doc.Load(filename);
					LoadSettings(doc);

					// A watcher is set up only after the load has succeeded. If parsing or
					// applying the settings throws, no watcher is created.
					if(period > 0)
						WatchSettingsFile(filename, period);
				}
			}
			catch(Exception ex)
			{
				// The original exception is passed to Create together with the file name and
				// period, then raised through the Error event.
				OnError(LoadSettingsException.Create(filename, period, ex));
			}
		}

        private void WatchSettingsFile(string filename, int period)
        {
			// Only one watcher is kept at a time. A later call with a period, for example 1000 ms
			// after 5000 ms, disposes the old watcher before creating the new one.
			if(this.settingsWatcher != null)
				this.settingsWatcher.Dispose();
			this.settingsWatcher = new FileWatcher(new FileNameHandler(OnSettingsFileChanged), filename, period);
        }

        private void OnSettingsFileChanged(string filename)
        {
            // The reload passes period 0, so it keeps the current watcher instead of disposing and
            // recreating it from inside its own callback.
            LoadSettings(filename, 0);
        }

        private void LoadSettings(XmlDocument doc)
        {
            XmlNode node = doc.DocumentElement;
            // The current value is passed as the default of each read. AppName is set through its
            // property so that expandedAppName is recomputed.
            AppName = XmlSettings.ReadValue(node, "AppName", this.appName);
            this.defaultSessionDefaultLevel = XmlSettings.ReadValue<LogEntryLevel>(node, "SessionDefaultLevel", this.defaultSessionDefaultLevel);
            this.defaultSessionEnabled = XmlSettings.ReadValue(node, "SessionDefaultEnabled", this.defaultSessionEnabled);
            this.defaultSessionLevel = XmlSettings.ReadValue<LogEntryLevel>(node, "DefaultSessionLevel", this.defaultSessionLevel);
            this.level = XmlSettings.ReadValue<LogEntryLevel>(node, "LoggerLevel", this.level);
            this.isEnabled = XmlSettings.ReadValue(node, "LoggerEnabled", this.isEnabled);

            // Sessions are read after the default session values above, because GetSession applies
            // those defaults to each session it creates during the rebuild.
            ReadTargetSettings(doc);
            ReadFilterSettings(doc);
            ReadSessionSettings(doc);
        }

        private void ReadSessionSettings(XmlDocument doc)
        {
            // Clearing also drops the main session, so InitializeAppSession below recreates it, or
            // reuses a Main session defined in the file.
            sessions.Clear();
            foreach(XmlNode node in doc.SelectNodes("//Sessions/Session"))
            {
                // Session elements without a Name are skipped.
                string sessionName = XmlSettings.ReadValue(node, "Name", (string)null);
                if(sessionName != null)
                {
                    Session session = GetSession(sessionName);
                    session.LoadSettings(node);
                }
            }
            this.InitializeAppSession();
        }

        private void ReadTargetSettings(XmlDocument doc)
        {
            // This empties the same collection as this.targets, including the PipeLogTarget added
            // by the constructor.
            Targets.Clear();
            foreach(XmlNode node in doc.SelectNodes("//Targets/Target"))
            {
                string typeName = XmlSettings.ReadValue(node, "LogTargetType", (string)null);
                if(typeName != null)
                {
                    // With throwOnError set to false, a name that cannot be resolved yields null,
                    // and that entry is skipped.
                    Type type = Type.GetType(typeName, false);
                    if(type != null)
                    {
                        LogTarget target = Activator.CreateInstance(type) as LogTarget;
                        target.LoadSettings(node);
                        this.targets.Add(target);
                    }
                }
            }
        }

        private void ReadFilterSettings(XmlDocument doc)
        {
            Filters.Clear();
            foreach(XmlNode node in doc.SelectNodes("//Filters/Filter"))
            {
                LogFilter filter = CreateFilter(node);
                if(filter != null)
                    Filters.Add(filter);
            }
        }

        internal static LogFilter CreateFilter(XmlNode node)
        {
            string typeName = XmlSettings.ReadValue(node, StringPool.ReadPooledString(4292), (string)null);
            if(typeName != null)
            {
				Type type = null;
				// A name with no comma is treated as a short name in this assembly's
				// namespace. For example, "LevelFilter" becomes
				// "LogicNP.CryptoLogger.LevelFilter". Any other name is resolved as an
				// assembly-qualified type.
				if(typeName.IndexOf(',') == -1)
				{
					typeName = typeof(Logger).Namespace + "." + typeName;
					type = Assembly.GetExecutingAssembly().GetType(typeName, false);
				}
				else
					type = Type.GetType(typeName, false);
                // An unresolved name returns null, which ReadFilterSettings skips.
                if(type != null)
                {
                    LogFilter filter = Activator.CreateInstance(type) as LogFilter;
                    filter.LoadSettings(node);
                    return filter;
                }
            }
            return null;
        }

        /// <summary>
        /// Save the logger setting to a specific file using xml document format.
        /// </summary>
        /// <param name="filename">The path of the file saving the logger settings.</param>
        public void SaveSettings(string filename)
        {
			try
			{
				lock(this.syncRoot)
				{
					XmlDocument doc = SaveSettings();
					// FileMode.Create overwrites an existing file. The lock is held through the
					// write, so a concurrent LoadSettings cannot replace the configuration in the
					// middle of a save.
					using(FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
					{
						doc.Save(stream);
					}
				}
			}
			catch(Exception ex)
			{
				OnError(ex);
			}
		}

        private XmlDocument SaveSettings()
        {
            XmlDocument doc = new XmlDocument();
            // Loading reads attributes from whatever the document element is, and finds children
            // through //Targets/Target style paths anywhere in the document.
            XmlNode node = doc.CreateElement("Logger");
            doc.AppendChild(node);

            XmlSettings.SetAttribute(node, "AppName", this.appName);
            XmlSettings.SetAttribute(node, "SessionDefaultLevel", this.defaultSessionDefaultLevel);
            XmlSettings.SetAttribute(node, "SessionDefaultEnabled", this.defaultSessionEnabled);
            XmlSettings.SetAttribute(node, "DefaultSessionLevel", this.defaultSessionLevel);
            XmlSettings.SetAttribute(node, "LoggerLevel", this.level);
            XmlSettings.SetAttribute(node, "LoggerEnabled", this.isEnabled);

            XmlNode targetNode = XmlSettings.AppendElement(node, "Targets");
            WriteTargetSettings(targetNode);
            XmlNode filterNode = XmlSettings.AppendElement(node, "Filters");
            WriteFilterSettings(filterNode);
            XmlNode sessionNode = XmlSettings.AppendElement(node, "Sessions");
            WriteSessionSettings(sessionNode);

            return doc;
        }

        private void WriteSessionSettings(XmlNode node)
        {
            // Every session is written, including Main and any session created on demand through
            // GetSession or the indexers.
            foreach(Session session in sessions.Values)
            {
                XmlNode sessionNode = XmlSettings.AppendElement(node, "Session");
                session.SaveSettings(sessionNode);
            }
        }

        private void WriteTargetSettings(XmlNode node)
        {
            foreach(LogTarget target in targets)
            {
                XmlNode targetNode = XmlSettings.AppendElement(node, "Target");
                target.SaveSettings(targetNode);
            }
        }

        private void WriteFilterSettings(XmlNode node)
        {
            foreach(LogFilter filter in filters)
            {
                XmlNode filterNode = XmlSettings.AppendElement(node, "Filter");
                filter.SaveSettings(filterNode);
            }
        }
    }
}
