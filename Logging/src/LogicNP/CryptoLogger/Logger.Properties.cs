using System;
using System.IO;

namespace LogicNP.CryptoLogger
{
    public sealed partial class Logger
    {
        /// <summary>
        /// Gets or sets the log event enabled flag of the logger.
        /// </summary>
        public bool Enabled
        {
			get
			{
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the log filter level.
        /// </summary>
        public LogEntryLevel Level
        {
			get
			{
                return this.level;
            }
            set
            {
                this.level = value;
            }
        }

        /// <summary>
        /// Stamps the entry with application, host and process details before filtering, so
        /// filters, targets and handlers all see them.
        /// </summary>
        internal void WriteEntry(LogEntry log)
        {
			try
			{
				log.appName = this.expandedAppName;
				log.hostName = this.hostName;
				log.processId = this.processId;
				// Holding the lock makes entries reach the targets one at a time and in call
				// order, and keeps them from racing a settings reload.
				lock(this.syncRoot)
				{
					// Order: FilterLogEntry event, then each filter, then every target, then the
					// WriteLogEntry event. The entry is dropped when the event returns true or any
					// filter's Rejects returns true.
					if(!ShouldFilter(log))
					{
						if(this.filters.Count > 0)
						{
							foreach(LogFilter filter in this.filters)
							{
								// A filter that throws is skipped and does not drop the entry.
								try
								{
									if(filter.Rejects(log))
										return;
								}
								catch
								{
								}
							}
						}
						foreach(LogTarget target in this.targets)
						{
							try
							{
								target.Write(log);
							}
							catch(Exception ex)
							{
								// A failing target is reported with the target attached, and the
								// other targets still receive the entry.
								OnError(LogTargetException.Create(target, ex));
							}
						}
						OnWriteLogEntry(log);
					}
				}
			}
			catch(Exception ex)
			{
				OnError(ex);
			}
        }

        /// <summary>
        /// Gets or sets the default session level.
        /// </summary>
        public LogEntryLevel DefaultSessionLevel
        {
			get
			{
                return this.defaultSessionLevel;
            }
			set
			{
                this.defaultSessionLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the default session enabled flag.
        /// </summary>
        public bool DefaultSessionEnabled
        {
			get
			{
                return this.defaultSessionEnabled;
            }
			set
			{
                this.defaultSessionEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the default session level when log entry is not specified on WriteLog method.
        /// </summary>
        public LogEntryLevel DefaultSessionDefaultLevel
        {
			get
			{
                return this.defaultSessionDefaultLevel;
            }
			set
			{
                this.defaultSessionDefaultLevel = value;
            }
        }

        /// <summary>
        /// Defaults: the logger is enabled, and new sessions are enabled at Debug level.
        /// </summary>
        internal bool isEnabled = true;
        internal LogEntryLevel level;
        internal LogEntryLevel defaultSessionLevel = LogEntryLevel.Debug; 
        internal bool defaultSessionEnabled = true; 
        internal LogEntryLevel defaultSessionDefaultLevel = LogEntryLevel.Debug;
    }
}
