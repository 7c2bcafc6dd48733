using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Threading;
using Logging;

namespace LogicNP.CryptoLogger
{
	public class LogTarget
	{
		/// <summary>
		/// Used as the reconnect interval when Reconnect is false: 3,153,600,000,000 ms is
		/// 3,153,600,000 s, or 100 years of 365 days, so a failed open is effectively never
		/// retried.
		/// </summary>
		internal const long InfiniteReconnectInterval = 3153600000000L;
		private const long DefaultReconnectInterval = 5000L;
		private const string DefaultTextPattern = "%level% %timestamp% %title%";

		internal LogEntryLevel MinLevel;
		internal Logger OwnerLogger;
		internal bool UseBufferEnabled;
		internal bool AsyncEnabled;
		internal bool StopRequested;
		// Properties can't be changed after this is set
		internal bool IsStarted;
		private Thread asyncThread;
		internal bool OpenSucceeded;

		private TextEncoding entryEncoding;
		private BinaryWriter binaryWriter;
		private StreamWriter textWriter;

		internal LogEntryLevel BufferFlushThreshold = LogEntryLevel.Error;
		internal LogEntryBuffer SyncBuffer = new LogEntryBuffer();
		internal BufferFlushMode FlushMode = BufferFlushMode.All;
		private LogEntryBuffer AsyncBuffer = new LogEntryBuffer();
		internal ManualResetEvent EntryReady = new ManualResetEvent( false );
		internal bool FlushOnCloseEnabled = true;
		internal bool ThrottleEnabled = true;
		internal bool KeepOpenAfterFlush = true;
		internal bool ReconnectEnabled = true;
		internal long CurrentReconnectInterval = DefaultReconnectInterval;
		internal DateTime LastOpenAttempt = DateTime.MinValue;  // Time of last open attempt
		internal long ReconnectIntervalValue = DefaultReconnectInterval;
		private string entryPattern = DefaultTextPattern;
		private MemoryStream formatStream = new MemoryStream();
		internal LogEntryRenderer TextFormatter = new LogEntryRenderer();

		public LogTarget()
		{
			InitializeBufferLabels();
		}

		internal virtual string GetDisplayName()
		{
			return this.GetType().Name + StringPool.ReadPooledString( 146 );
		}

		/// <summary>
		/// - Level: Log entries below this level are not written to this log target.
		/// </summary>
		public LogEntryLevel Level
		{
			get { return MinLevel; }
			set { MinLevel = value; }
		}

		public Logger Logger
		{
			get { return OwnerLogger; }
		}

		/// <summary>
		/// Opens log target. Returns false if log target could not be opened
		/// </summary>
		/// <returns>
		/// true = success
		/// false = failure
		/// </returns>
		protected internal virtual bool Open()
		{
			return true;
		}

		/// <summary>
		/// - UseBuffer: Whether or not to buffer log entries. Default is false.
		/// </summary>
		public bool UseBuffer
		{
			get { return UseBufferEnabled; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				UseBufferEnabled = value;
			}
		}

		/// <summary>
		/// - MaxBufferSize: Maximum size of the log entry buffer.
		/// </summary>
		public int MaxBufferSize
		{
			get { return SyncBuffer.MaxBytes; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				SyncBuffer.MaxBytes = value;
			}
		}

		/// <summary>
		/// - BufferFlushLevel: If UseBuffer is true and a log entry has an equal or higher log entry level than BufferFlushLevel then the buffer is written out. Default = Error.
		/// </summary>
		public LogEntryLevel BufferFlushLevel
		{
			get { return BufferFlushThreshold; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				BufferFlushThreshold = value;
			}
		}

		public BufferFlushMode BufferFlushMode
		{
			get { return FlushMode; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				FlushMode = value;
			}
		}

		internal bool ShouldFlushOnSize()
		{
			return ( ( FlushMode & BufferFlushMode.OnSizeCrossed ) != 0 );
		}

		internal bool ShouldFlushOnLevel()
		{
			return ( ( FlushMode & BufferFlushMode.OnLevelCrossed ) != 0 );
		}

		internal bool ShouldFlushOnClose()
		{
			return ( ( FlushMode & BufferFlushMode.OnTargetClosed ) != 0 );
		}

		/// <summary>
		/// - Async: Whether or not to write log entries asynchronously. Default is false.
		/// </summary>
		public virtual bool Async
		{
			get { return AsyncEnabled; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				AsyncEnabled = value;
			}
		}

		/// <summary>
		/// - AsyncMaxBufferSize: Maximum size of the buffer holding log entries waiting to be written asynchronously.
		/// </summary>
		public int AsyncMaxBufferSize
		{
			get { return AsyncBuffer.MaxBytes; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				AsyncBuffer.MaxBytes = value;
			}
		}

		internal void Shutdown()
		{
			StopRequested = true; // Stop running the async task
			// Setting the event wakes the writer thread even when no entry is waiting, so it can
			// see StopRequested and leave its loop before Join.
			EntryReady.Set(); // Release task

			// Wait for task to complete

			if ( asyncThread != null )
			{
				// Join must finish before the buffers are flushed and Close runs, so the writer
				// thread never writes to a closed destination.
				asyncThread.Join();
				asyncThread = null;
			}

			// The sync buffer is only written on close when OnTargetClosed is in the flush mode;
			// otherwise the held entries are dropped.
			if ( ShouldFlushOnClose() )
			{
				FlushBuffer();
			}
			else
			{
				SyncBuffer.Clear();
			}
			AsyncBuffer.Clear();
			Close(); // log target level close
			FinalClose(); // log target base level close

			// The open state and last attempt time are reset so that a later write opens the
			// destination again without waiting for the reconnect interval.
			OpenSucceeded = false;
			LastOpenAttempt = DateTime.MinValue;
		}

		/// <summary>
		/// This is a function LogTargets that wish to perform finalization actions so that settings
		/// could be saved after all log buffers have been flushed and LogTarget's Close function
		/// called 
		/// </summary>
		public virtual void FinalClose()
		{
		}

		/// <summary>
		/// - AsyncFlushOnClose: Whether or not to write pending asynchronous log entries when the log target is closed. Default is true.
		/// </summary>
		public bool AsyncFlushOnClose
		{
			get { return FlushOnCloseEnabled; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				FlushOnCloseEnabled = value;
			}
		}

		private void RunAsyncWriter() // Async task
		{
			while ( true )
			{
				// A stop whose Set the drain's Reset below has cleared is seen here without waiting.
				if ( !StopRequested ) EntryReady.WaitOne();
				// On stop, the remaining entries are written or dropped under the lock, depending
				// on AsyncFlushOnClose, and then the thread ends.
				if ( StopRequested )
				{
					LogEntry le = null;

					lock ( AsyncBuffer )
					{
						if ( FlushOnCloseEnabled )
						{
							while ( ( le = AsyncBuffer.Dequeue() ) != null )
							{
								ProcessEntry( le );
							}
						}
						else
						{
							AsyncBuffer.Clear();
						}
					}

					break;
				}
				else
				{
					// The event is reset before draining, so an entry queued during the drain sets
					// it again and the next WaitOne returns at once instead of missing it.
					EntryReady.Reset();

					// Dequeue happens under the lock, but ProcessEntry runs outside it so
					// producers can keep enqueuing while an entry is written.
					while ( !StopRequested )
					{
						LogEntry le = null;

						lock ( AsyncBuffer )
						{
							le = AsyncBuffer.Dequeue();
						}

						if ( le == null )
						{
							break;
						}

						ProcessEntry( le );
					}
				}
			}
		}

		internal void Write( LogEntry le )
		{
			// Entries below MinLevel are dropped before IsStarted is set, so ignored entries do
			// not lock the properties.
			if ( le.level < MinLevel )
			{
				return;
			}

			// After the first accepted entry, the guarded property setters report an error through
			// Logger.OnError and leave the value unchanged.
			IsStarted = true;
			if ( AsyncEnabled )
			{
				EnqueueAsync( le );
			}
			else
			{
				ProcessEntry( le );
			}
		}

		/// <summary>
		/// - AsyncThrottle: Whether or not to throttle incoming asynchronous log entries that exceed the buffer limit.
		/// Throttling causes the caller to sleep in steps of 50 ms until asynchronous writing of log entries has caught up.
		/// If throttle is false then the buffer is trimmed to its limit. Default is true.
		/// </summary>
		public bool AsyncThrottle
		{
			get { return ThrottleEnabled; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				ThrottleEnabled = value;
			}
		}

		private void EnqueueAsync( LogEntry le )
		{
			// The writer thread is created lazily on the first async entry, and again after
			// Shutdown has cleared it.
			if ( asyncThread == null )
			{
				// Start async write
				StopRequested = false;
				EntryReady.Reset();

				asyncThread = new Thread( new ThreadStart( RunAsyncWriter ) );
				asyncThread.Name = this.GetType().Name + "::" + Thread.CurrentThread.Name;
				asyncThread.Start();
			}


			if ( ThrottleEnabled )
			{
				// Check buffer size and throttle if necessary
				bool overLimit = false;
				lock ( AsyncBuffer )
				{
					AsyncBuffer.Enqueue( le );
					EntryReady.Set(); // Start task running
					overLimit = AsyncBuffer.IsOverLimit();
				}
				// With throttling the caller itself blocks in 50 ms steps until the writer thread
				// has drained the buffer under its limit; the entry is already queued and is never
				// dropped here.
				while ( overLimit )
				{
					Thread.Sleep( 50 );
					lock ( AsyncBuffer )
					{
						overLimit = AsyncBuffer.IsOverLimit();
					}
				}
			}
			else
			{
				lock ( AsyncBuffer )
				{
					AsyncBuffer.Enqueue( le );
					// Without throttling the buffer is trimmed right after the enqueue, so a burst
					// can lose entries instead of blocking the caller.
					AsyncBuffer.TrimToLimit();
					EntryReady.Set();
				}
			}
		}

		private void ProcessEntry( LogEntry le )
		{
			if ( UseBufferEnabled )
			{
				SyncBuffer.Enqueue( le );

				// Size and level checks are independent flags of BufferFlushMode; both may apply
				// to one entry, and the second check then sees an already emptied buffer.
				if ( ShouldFlushOnSize() )
				{
					if ( SyncBuffer.IsOverLimit() ) // Buffer full?
					{
						FlushBuffer(); // Flush buffer
					} // End of buffer is full
				}

				if ( ShouldFlushOnLevel() )
				{
					if ( le.level >= BufferFlushThreshold )
					{
						FlushBuffer(); // Flush buffer
					}
					else
					{
						// Keep buffer around to catch high level errors
						SyncBuffer.TrimToLimit();
					}
				}
			}
			else
			{
				WriteToTarget( le );
			}
		}


		/// <summary>
		/// - KeepOpenAfterBufferFlush: Whether or not to keep file open after it has been flushed. 
		/// If set to false, the LogTarget close function will be called after buffer flush.
		/// This is useful when you only want to create the log file if something goes wrong. Default value = true.
		/// </summary>
		public bool KeepOpenAfterBufferFlush
		{
			get { return KeepOpenAfterFlush; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				KeepOpenAfterFlush = value;
			}
		}

		private void FlushBuffer()
		{
			LogEntry le = null;

			while ( ( le = SyncBuffer.Dequeue() ) != null )
			{
				WriteToTarget( le );
			}

			// With KeepOpenAfterBufferFlush false the destination is closed after each flush, and
			// the reset open state makes the next write reopen it at once.
			if ( !KeepOpenAfterFlush )
			{
				Close();
				
				OpenSucceeded = false;
				LastOpenAttempt = DateTime.MinValue;
			}			
		}

		private void WriteToTarget( LogEntry le )
		{
			System.Exception exception;

			if ( TryOpen( out exception ) )
			{
				try
				{
					WriteLogEntry( le );
				}
				catch ( Exception ex )
				{			
					// After a write failure the open state follows IsOpen, so a target that
					// reports itself closed is reopened on a later write once the interval has
					// passed.
					SetOpenSucceeded( IsOpen );
					// Errors go to the owning logger instead of being thrown, so a failing
					// destination does not break the code that logs.
					OwnerLogger.OnError( LogTargetException.Create( this, ex ) ); // Don't throw since LogTarget error	
				}
			}
			else if ( exception != null )
			{
				OwnerLogger.OnError( LogTargetException.Create( this, exception ) ); // Don't throw since LogTarget error	
			}
		}

		/// <summary>
		/// - IsOpen: Returns true if is currently open
		/// </summary>
		public virtual bool IsOpen
		{
			get { return true; }
		}

		private void SetOpenSucceeded( bool val )
		{
			OpenSucceeded = val;
		}

		/// <summary>
		/// Close log target. 
		/// </summary>
		protected internal virtual void Close()
		{
		}
	
		virtual public void WriteLogEntry( LogEntry le )
		{
		}

		internal bool TryOpen( out System.Exception ex )
		{
			ex = null;
			// An open is only attempted when the last one did not succeed and the reconnect
			// interval has passed, so a failing destination is not reopened on every entry.
			if ( !OpenSucceeded && IsReconnectDue() )
			{
				try
				{
					OpenSucceeded = Open();
					if ( OpenSucceeded )
					{
						// Both writers share formatStream, so binary and text formatting write
						// into the same buffer; each format call rewinds it to position 0 first.
						binaryWriter = new BinaryWriter( formatStream );
						textWriter = new StreamWriter( formatStream, entryEncoding == TextEncoding.Unicode ? Encoding.Unicode : Encoding.UTF8 );
						TextFormatter.template = entryPattern;
					}
				}
				catch ( System.Exception e )
				{
					ex = e;
				}
				// The attempt time is recorded whether Open returned false, returned true or
				// threw, so the next retry waits a full interval from now.
				LastOpenAttempt = DateTime.Now; // Time of last open attempt
			}
			return OpenSucceeded;
		}

		/// <summary>
		/// - Reconnect: Whether or not to try reopening the log target after it could not be opened or was closed. Default = true.
		/// </summary>
		public bool Reconnect
		{
			get { return ReconnectEnabled; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				ReconnectEnabled = value;
				// The effective interval is kept apart from the configured one, so switching
				// Reconnect back on restores ReconnectInterval.
				if ( ReconnectEnabled )
				{
					CurrentReconnectInterval = ReconnectIntervalValue;
				}
				else
				{
					CurrentReconnectInterval = InfiniteReconnectInterval;
				}
			}
		}

		/// <summary>
		/// Checks whether the reconnect interval has elapsed since the last open attempt
		/// </summary>
		internal bool IsReconnectDue()
		{
			// The interval is in milliseconds and AddTicks takes 100 ns ticks, so it is multiplied
			// by 10000; the default 5000 ms becomes 50,000,000 ticks. LastOpenAttempt starts at
			// DateTime.MinValue, so the first attempt is always due.
			return ( DateTime.Now > LastOpenAttempt.AddTicks( CurrentReconnectInterval * TimeSpan.TicksPerMillisecond ) );
		}

		/// <summary>
		/// - ReconnectInterval: Time in msecs before trying to reopen the log target. Default = 5000.
		/// </summary>
		public long ReconnectInterval
		{
			get { return ReconnectIntervalValue; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				ReconnectIntervalValue = value;
				// The interval takes effect at once only while Reconnect is on; otherwise the Reconnect
				// setter applies it when it switches reconnecting back on.
				if ( ReconnectEnabled )
					CurrentReconnectInterval = ReconnectIntervalValue;
			}
		}

		/// <summary>
		/// Save settings of LogTarget to targetNode of XML configuration file
		/// </summary>
		public virtual void SaveSettings( XmlNode targetNode )
		{
			// Attribute names here must match those read in LoadSettings; LogTargetType stores the
			// assembly qualified type name.
			XmlSettings.SetAttribute(
				targetNode,
				"LogTargetType",
				this.GetType().AssemblyQualifiedName
				);
			XmlSettings.SetAttribute(
				targetNode,
				"Async",
				AsyncEnabled
				);
			XmlSettings.SetAttribute(
				targetNode,
				"AsyncMaxBufferSize",
				AsyncMaxBufferSize
				);
			XmlSettings.SetAttribute(
				targetNode,
				"AsyncFlushOnClose",
				FlushOnCloseEnabled
				);
			XmlSettings.SetAttribute(
				targetNode,
				"AsyncThrottle",
				ThrottleEnabled
				);
			XmlSettings.SetAttribute(
				targetNode,
				"BufferFlushLevel",
				BufferFlushThreshold
				);
			XmlSettings.SetAttribute(
				targetNode,
				"BufferFlushMode",
				FlushMode
				);
			XmlSettings.SetAttribute(
				targetNode,
				"MaxBufferSize",
				MaxBufferSize
				);
			XmlSettings.SetAttribute(
				targetNode,
				"KeepOpenAfterBufferFlush",
				KeepOpenAfterFlush
				);

			XmlSettings.SetAttribute(
				targetNode,
				"LogLevel",
				MinLevel
				);
			XmlSettings.SetAttribute(
				targetNode,
				"Reconnect",
				ReconnectEnabled
				);
			XmlSettings.SetAttribute(
				targetNode,
				"ReconnectInterval",
				ReconnectIntervalValue
				);
			XmlSettings.SetAttribute(
				targetNode,
				"UseBuffer",
				UseBufferEnabled
				);
			XmlSettings.SetAttribute(
				targetNode,
				"TextEncoding",
				entryEncoding
				);
			XmlSettings.SetAttribute(
				targetNode,
				"TextPattern",
				entryPattern
				);
		}

		/// <summary>
		/// Load settings of LogTarget from XML configuration file
		/// </summary>
		public virtual void LoadSettings( XmlNode targetNode )
		{
			AsyncEnabled = XmlSettings.ReadValue(
				targetNode,
				"Async",
				AsyncEnabled );
			// These two go through the property setters, so they are ignored with an error once
			// the target has started.
			AsyncMaxBufferSize = XmlSettings.ReadValue(
				targetNode,
				"AsyncMaxBufferSize",
				AsyncMaxBufferSize );
			FlushOnCloseEnabled = XmlSettings.ReadValue(
				targetNode,
				"AsyncFlushOnClose",
				FlushOnCloseEnabled );
			ThrottleEnabled = XmlSettings.ReadValue(
				targetNode,
				"AsyncThrottle",
				ThrottleEnabled );
			BufferFlushThreshold = XmlSettings.ReadValue<LogEntryLevel>(
				targetNode,
				"BufferFlushLevel",
				BufferFlushThreshold );
			FlushMode = XmlSettings.ReadValue<BufferFlushMode>(
				targetNode,
				"BufferFlushMode",
				FlushMode );
			MaxBufferSize = XmlSettings.ReadValue(
				targetNode,
				"MaxBufferSize",
				MaxBufferSize );
			KeepOpenAfterFlush = XmlSettings.ReadValue(
				targetNode,
				"KeepOpenAfterBufferFlush",
				KeepOpenAfterFlush );
			MinLevel = XmlSettings.ReadValue<LogEntryLevel>(
				targetNode,
				"LogLevel",
				MinLevel );
			ReconnectEnabled = XmlSettings.ReadValue(
				targetNode,
				"Reconnect",
				ReconnectEnabled );
			ReconnectIntervalValue = XmlSettings.ReadValue(
				targetNode,
				"ReconnectInterval",
				ReconnectIntervalValue );
			// LoadSettings assigns the fields directly, so the effective interval has to be
			// derived here as the Reconnect setter would do.
			CurrentReconnectInterval = ReconnectEnabled ? ReconnectIntervalValue : InfiniteReconnectInterval;
			UseBufferEnabled = XmlSettings.ReadValue(
				targetNode,
				"UseBuffer",
				UseBufferEnabled );
			entryEncoding = XmlSettings.ReadValue<TextEncoding>(
				targetNode,
				"TextEncoding",
				entryEncoding );
			entryPattern = XmlSettings.ReadValue(
				targetNode,
				"TextPattern",
				entryPattern );
		}

		private void InitializeBufferLabels()
		{
			SyncBuffer.Label = GetType().Name + StringPool.ReadPooledString( 4683 );
			AsyncBuffer.Label = GetType().Name + StringPool.ReadPooledString( 4708 );
		}

		public TextEncoding TextEncoding
		{
			get { return entryEncoding; }
			set
			{
				if ( IsStarted )
				{
					Logger.OnError( new Exception( "Cannot change property after attaching LogTarget to logger" ) );
					return;
				}
				entryEncoding = value;
			}
		}

		public string TextPattern
		{
			get { return entryPattern; }
			// Unlike the other settings, the pattern may change after start, but it is only
			// applied to the formatter on the next successful open.
			set { entryPattern = value; }
		}

		public MemoryStream FormatLogEntryAsBinary( LogEntry le )
		{
			formatStream.Position = 0;
			le.WriteBinary( binaryWriter );
			return formatStream;
		}

		public void WriteLogEntryAsBinary( LogEntry le, Stream s )
		{
			FormatLogEntryAsBinary( le );
			// GetBuffer returns the whole backing array, so only the bytes up to Position, which
			// is what this entry wrote, are copied out.
			s.Write( formatStream.GetBuffer(), 0, (int)formatStream.Position );
		}

		public string FormatLogEntryAsText( LogEntry le )
		{
			return TextFormatter.FormatEntry( le ); 
		}

		public void WriteLogEntryAsText( LogEntry le, Stream s )
		{
			formatStream.Position = 0;

			String sLogEntry = FormatLogEntryAsText( le );
			textWriter.WriteLine( sLogEntry );
			// The StreamWriter holds text internally until flushed, so Flush is needed before
			// Position reflects the encoded bytes of this entry.
			textWriter.Flush();

			s.Write( formatStream.GetBuffer(), 0, (int)formatStream.Position );
		}
	} // End of class
} //End of namespace
