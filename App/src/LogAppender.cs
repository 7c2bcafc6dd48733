using System;
using System.IO;
using System.Threading;
using System.Xml;

using LogicNP.CryptoLogger;

namespace App
{
	/// <summary>
	/// The common functionality of all log appenders.
	/// </summary>
	public class LogAppender
	{
		#region members

		/// <summary>
		/// In milliseconds, 3,153,600,000,000 ms is 100 years of 365 days. IsTimed uses it so that
		/// timed retries practically never come due.
		/// </summary>
		internal const long MaxInterval = 3153600000000L;
		private const long DefaultFlushInterval = 5000L;              // 5 seconds
		private const string DefaultFormat = "%level% %timestamp% %title%";

		/// <summary>
		/// The severity below which the entries posted to the appender are ignored.
		/// </summary>
		internal LogEntryLevel        minLevel;
		internal LogManager           errorHandler;
		internal bool                 isActive;
		internal bool                 isAsync;
		internal bool                 stopRequested;
		internal bool                 isStarted;

		// logging thread related fields
		private Thread                workerThread;

		internal bool                 isOpen;
		private Toggle                encodingMode;

		private BinaryWriter          binaryWriter;
		private StreamWriter          textWriter;

		internal LogEntryLevel        errorLevel = LogEntryLevel.Error;
		internal BufferQueue          primaryQueue = new BufferQueue();
		internal LogFields            entryFlags = LogFields.All;
		private BufferQueue           secondaryQueue = new BufferQueue();
		internal ManualResetEvent     wakeEvent = new ManualResetEvent(false);

		/// <summary>
		/// Indicates whether the appender is enabled or not.
		/// </summary>
		internal bool                 isEnabled = true;
		internal bool                 isBlocking = true;
		internal bool                 autoFlush = true;
		internal bool                 isTimed = true;

		// buffer logic related fields
		internal long                 activeInterval = DefaultFlushInterval;
		internal DateTime             lastFlushTime = DateTime.MinValue;

		/// <summary>
		/// Holds the amount of time in milliseconds to buffer entries before flushing them.
		/// </summary>
		internal long                 flushInterval = DefaultFlushInterval;

		private string layoutPattern = StringTable.ReadString(5101);
		private MemoryStream buffer = new MemoryStream();
		internal LogFormatter formatter = new LogFormatter();
		#endregion

		#region constructors
		public LogAppender()
		{
			InitializeQueues();
		}
		#endregion

		internal virtual string Describe()
		{
			return GetType().Name + StringTable.ReadString(146);
		}

		#region properties
		/// <summary>
		/// The severity below which the entries posted to the appender are ignored.
		/// </summary>
		public LogEntryLevel MinLevel
		{
			get { return minLevel; }
			set { minLevel = value; }
		}

		public LogManager ErrorHandler
		{
			get { return errorHandler; }
		}

		/// <summary>
		/// Opens the underlying logging medium.
		/// </summary>
		virtual protected internal bool OnInitialize()
		{
			return true;
		}

		/// <summary>
		/// Closes any underlying logging mediums and releases resources if possible.
		/// </summary>
		virtual protected internal void OnFlush()
		{ }

		public bool IsActive
		{
			get { return isActive; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(159)));
					return;
				}
				isActive = value;
			}
		}

		public int PrimaryQueueSize
		{
			get { return primaryQueue.Capacity; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(523)));
					return;
				}
				primaryQueue.Capacity = value;
			}
		}

		public LogEntryLevel ErrorLevel
		{
			get { return errorLevel; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(889)));
					return;
				}
				errorLevel = value;
			}
		}

		public LogFields EntryFlags
		{
			get { return entryFlags; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(1267)));
					return;
				}
				entryFlags = value;
			}
		}
		#endregion

		internal bool HasPrimaryFlag()
		{
			return ((entryFlags & LogFields.Time) != 0);
		}

		internal bool HasSyncFlag()
		{
			return ((entryFlags & LogFields.Level) != 0);
		}

		internal bool HasFlushFlag()
		{
			return ((entryFlags & LogFields.Source) != 0);
		}

		public virtual bool IsAsync
		{
			get { return isAsync; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(1643)));
					return;
				}
				isAsync = value;
			}
		}

		public int SecondaryQueueSize
		{
			get { return secondaryQueue.Capacity; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(1999)));
					return;
				}
				secondaryQueue.Capacity = value;
			}
		}

		/// <summary>
		/// Stops the background thread and releases the buffered entries.
		/// </summary>
		internal void Stop()
		{
			// The worker must see stopRequested before the event is set, or it could go back to
			// waiting. Join ensures no Dispatch runs on the worker while the queues are flushed or
			// reset below.
			stopRequested = true;
			wakeEvent.Set();
			if (workerThread != null)
			{
				workerThread.Join();
				workerThread = null;
			}

			// With the Source flag set, buffered entries are written out at stop. Without it, they
			// are discarded.
			if (HasFlushFlag())
				FlushQueue();
			else
				primaryQueue.Reset();

			secondaryQueue.Reset();
			OnFlush();
			OnStop();
			isOpen = false;
			lastFlushTime = DateTime.MinValue;
		}

		public virtual void OnStop()
		{ }

		/// <summary>
		/// Set/get the enabled mode.
		/// </summary>
		public bool IsEnabled
		{
			get { return isEnabled; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(2375)));
					return;
				}
				isEnabled = value;
			}
		}

		/// <summary>
		/// Thread to be run if background logging is set.
		/// </summary>
		private void WorkerLoop()
		{
			while (true)
			{
				// The event stays signaled until the Reset below. Entries enqueued after the drain
				// ends simply set it again.
				// A stop whose Set that Reset has cleared is seen here without waiting.
				if (!stopRequested) wakeEvent.WaitOne();
				if (stopRequested)
				{
					// On stop, the rest of the queue is drained under one lock. If the appender is
					// disabled, the rest is dropped instead.
					lock (secondaryQueue)
					{
						if (isEnabled)
						{
							LogEntry entry;
							while ((entry = secondaryQueue.Dequeue()) != null)
								Dispatch(entry);
						}
						else
						{
							secondaryQueue.Reset();
						}
					}
					return;
				}

				wakeEvent.Reset();
				while (!stopRequested)
				{
					LogEntry entry;
					// The lock covers only the dequeue, so producers can enqueue while Dispatch
					// writes to the medium.
					lock (secondaryQueue)
					{
						entry = secondaryQueue.Dequeue();
					}
					if (entry == null)
						break;
					Dispatch(entry);
				}
			}
		}

		internal void Log(LogEntry entry)
		{
			if (entry.level < minLevel)
				return;
			// After the first accepted entry, the guarded setters report an error and keep their
			// old value.
			isStarted = true;
			if (isAsync)
				EnqueueAsync(entry);
			else
				Dispatch(entry);
		}

		public bool IsBlocking
		{
			get { return isBlocking; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(2755)));
					return;
				}
				isBlocking = value;
			}
		}

		/// <summary>
		/// Hands the entry to the background thread, creating it if needed.
		/// </summary>
		private void EnqueueAsync(LogEntry entry)
		{
			// The worker is created lazily on the first async entry, and again after Stop clears
			// it.
			if (workerThread == null)
			{
				stopRequested = false;
				wakeEvent.Reset();
				workerThread = new Thread(new ThreadStart(WorkerLoop));
				workerThread.Name = GetType().Name + StringTable.ReadString(3127) + Thread.CurrentThread.Name;
				workerThread.Start();
			}

			// In blocking mode, the caller polls every 50 ms until the worker has brought the
			// queue back within capacity. Entries are never dropped, but the caller can stall.
			if (isBlocking)
			{
				bool isFull = false;
				lock (secondaryQueue)
				{
					secondaryQueue.Enqueue(entry);
					wakeEvent.Set();
					isFull = secondaryQueue.IsOverCapacity();
				}
				while (isFull)
				{
					Thread.Sleep(50);
					lock (secondaryQueue)
					{
						isFull = secondaryQueue.IsOverCapacity();
					}
				}
				return;
			}

			// In non-blocking mode, the queue is trimmed to capacity after each enqueue, so
			// entries may be lost when the worker falls behind.
			lock (secondaryQueue)
			{
				secondaryQueue.Enqueue(entry);
				secondaryQueue.TrimToCapacity();
				wakeEvent.Set();
			}
		}

		/// <summary>
		/// Buffers the entry or writes it directly to the logging medium.
		/// </summary>
		private void Dispatch(LogEntry entry)
		{
			// When buffering is off, each entry goes straight to the medium, skipping the primary
			// queue.
			if (!isActive)
			{
				WriteEntry(entry);
				return;
			}

			primaryQueue.Enqueue(entry);
			// With the Time flag set, an over-full primary queue is written out rather than
			// trimmed.
			if (HasPrimaryFlag() && primaryQueue.IsOverCapacity())
				FlushQueue();

			if (!HasSyncFlag())
				return;

			// With the Level flag set, an entry at or above errorLevel flushes everything buffered
			// before it, along with itself. Otherwise the queue is only trimmed to capacity.
			if (entry.level >= errorLevel)
			{
				FlushQueue();
				return;
			}
			primaryQueue.TrimToCapacity();
		}

		public bool AutoFlush
		{
			get { return autoFlush; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(3154)));
					return;
				}
				autoFlush = value;
			}
		}

		/// <summary>
		/// Writes all buffered entries to the logging medium.
		/// </summary>
		private void FlushQueue()
		{
			LogEntry entry;
			while ((entry = primaryQueue.Dequeue()) != null)
				WriteEntry(entry);

			// The medium is closed after a flush only when autoFlush is false. The next write then
			// reopens it through TryInitialize.
			if (!autoFlush)
			{
				OnFlush();
				isOpen = false;
				lastFlushTime = DateTime.MinValue;
			}
		}

		private void WriteEntry(LogEntry entry)
		{
			Exception error;
			if (TryInitialize(out error))
			{
				try
				{
					Append(entry);
				}
				catch (Exception ex)
				{
					// After a write exception, isOpen takes the value of CanWrite, so an
					// appender whose CanWrite is true stays open.
					SetOpen(CanWrite());
					errorHandler.HandleError(LoggerException.WrapLoggerError(this, ex));
				}
			}
			else if (error != null)
			{
				errorHandler.HandleError(LoggerException.WrapLoggerError(this, error));
			}
		}

		public virtual bool CanWrite()
		{
			return true;
		}

		private void SetOpen(bool value)
		{
			isOpen = value;
		}

		/// <summary>
		/// Writes the entry to the logging medium.
		/// </summary>
		public virtual void Append(LogEntry entry)
		{ }

		internal bool TryInitialize(out Exception error)
		{
			error = null;
			// Once the medium is open, later calls return at once. After a failed open, a new
			// attempt waits until activeInterval has passed since the last attempt.
			if (!isOpen)
			{
				if (!IsFlushDue())
					return isOpen;

				try
				{
					isOpen = OnInitialize();
					if (isOpen)
					{
						// The binary and text writers share one MemoryStream, so Serialize and
						// WriteText both overwrite it from position 0.
						binaryWriter = new BinaryWriter(buffer);
						System.Text.Encoding textEncoding = (encodingMode == Toggle.On)
							? System.Text.Encoding.Unicode
							: System.Text.Encoding.UTF8;
						textWriter = new StreamWriter(buffer, textEncoding);
						formatter.formatTemplate = layoutPattern;
					}
				}
				catch (Exception ex)
				{
					error = ex;
				}
				// Stamped whether the open worked or threw, so the retry interval is counted from
				// this attempt.
				lastFlushTime = DateTime.Now;
			}
			return isOpen;
		}

		public bool IsTimed
		{
			get { return isTimed; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(3548)));
					return;
				}
				isTimed = value;
				// The interval is copied here; LoadFromXml sets isTimed and flushInterval directly
				// and then refreshes activeInterval the same way.
				if (isTimed)
					activeInterval = flushInterval;
				else
					activeInterval = MaxInterval;
			}
		}

		internal bool IsFlushDue()
		{
			// activeInterval is in milliseconds, and one millisecond is 10,000 ticks. For example,
			// 5000 ms becomes 50,000,000 ticks, which is 5 seconds. When lastFlushTime is
			// MinValue, the check is always due.
			return DateTime.Now > lastFlushTime.AddTicks(activeInterval * 10000L);
		}

		/// <summary>
		/// Set/get the amount of time in milliseconds to buffer entries before flushing them.
		/// </summary>
		public long FlushInterval
		{
			get { return flushInterval; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(3912)));
					return;
				}
				flushInterval = value;
				// Applies only while IsTimed is true, so it keeps the MaxInterval set there.
				if (isTimed)
					activeInterval = flushInterval;
			}
		}

		#region IPersistentObject

		/// <summary>
		/// Writes the object data to the supplied XmlNode.
		/// </summary>
		public virtual void SaveToXml(XmlNode node)
		{
			// Types of this assembly are written without the assembly name.
			string typeName = null;

			Type t = GetType();
			// Types from this assembly are stored by full name alone. Others need the
			// assembly-qualified name to be found when loading.
			if (t.Assembly.Equals(typeof(LogFilter2).Assembly))
			{
				typeName = t.FullName;
			}
			else
			{
				typeName = t.AssemblyQualifiedName;
			}

			LogHelper.AppendAttribute(node, StringTable.ReadString(4292), typeName);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4301), isAsync);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4312), SecondaryQueueSize);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4349), isEnabled);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4384), isBlocking);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4411), errorLevel);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4444), entryFlags);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4475), PrimaryQueueSize);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4502), autoFlush);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4551), minLevel);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4562), isTimed);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4581), flushInterval);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4616), isActive);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4635), encodingMode);
			LogHelper.AppendAttribute(node, StringTable.ReadString(4660), layoutPattern);
		}

		/// <summary>
		/// Reads the object data from the supplied XmlNode.
		/// </summary>
		public virtual void LoadFromXml(XmlNode node)
		{
			isAsync = LogHelper.ReadAttribute(node, StringTable.ReadString(4301), isAsync);
			// The queue sizes go through their properties, so after the appender has started they
			// are rejected with an error and left unchanged.
			SecondaryQueueSize = LogHelper.ReadAttribute(node, StringTable.ReadString(4312), SecondaryQueueSize);
			isEnabled = LogHelper.ReadAttribute(node, StringTable.ReadString(4349), isEnabled);
			isBlocking = LogHelper.ReadAttribute(node, StringTable.ReadString(4384), isBlocking);
			errorLevel = LogHelper.ReadAttribute<LogEntryLevel>(node, StringTable.ReadString(4411), errorLevel);
			entryFlags = LogHelper.ReadAttribute<LogFields>(node, StringTable.ReadString(4444), entryFlags);
			PrimaryQueueSize = LogHelper.ReadAttribute(node, StringTable.ReadString(4475), PrimaryQueueSize);
			autoFlush = LogHelper.ReadAttribute(node, StringTable.ReadString(4502), autoFlush);
			minLevel = LogHelper.ReadAttribute<LogEntryLevel>(node, StringTable.ReadString(4551), minLevel);
			isTimed = LogHelper.ReadAttribute(node, StringTable.ReadString(4562), isTimed);
			flushInterval = LogHelper.ReadAttribute(node, StringTable.ReadString(4581), flushInterval);
			activeInterval = isTimed ? flushInterval : MaxInterval;
			isActive = LogHelper.ReadAttribute(node, StringTable.ReadString(4616), isActive);
			encodingMode = LogHelper.ReadAttribute<Toggle>(node, StringTable.ReadString(4635), encodingMode);
			layoutPattern = LogHelper.ReadAttribute(node, StringTable.ReadString(4660), layoutPattern);
		}
		#endregion

		private void InitializeQueues()
		{
			// Queue labels use the runtime type name, so each subclass gets its own labels.
			primaryQueue.Label = GetType().Name + StringTable.ReadString(4683);
			secondaryQueue.Label = GetType().Name + StringTable.ReadString(4708);
		}

		public Toggle Encoding
		{
			get { return encodingMode; }
			set
			{
				if (isStarted)
				{
					errorHandler.HandleError(new Exception(StringTable.ReadString(4731)));
					return;
				}
				encodingMode = value;
			}
		}

		public string LayoutPattern
		{
			get { return layoutPattern; }
			set { layoutPattern = value; }
		}

		/// <summary>
		/// Writes a log entry to the buffer.
		/// </summary>
		/// <returns>A memory stream of buffered data.</returns>
		public MemoryStream Serialize(LogEntry entry)
		{
			// The shared buffer is rewound and reused, so the returned stream is valid only until
			// the next Serialize or WriteText call. Its data length is Position, not Length.
			buffer.Position = 0;
			entry.Serialize(binaryWriter);
			return buffer;
		}

		/// <summary>
		/// Writes a log entry in binary form to the supplied stream.
		/// </summary>
		public void WriteTo(LogEntry entry, Stream stream)
		{
			Serialize(entry);
			// GetBuffer exposes the whole internal array, which can hold older, longer data beyond
			// Position. Only the first Position bytes belong to this entry.
			stream.Write(buffer.GetBuffer(), 0, (int)buffer.Position);
		}

		public string Format(LogEntry entry)
		{
			return formatter.Format(entry);
		}

		/// <summary>
		/// Writes a log entry as a line of text to the supplied stream.
		/// </summary>
		public void WriteText(LogEntry entry, Stream stream)
		{
			buffer.Position = 0;
			string text = Format(entry);
			textWriter.WriteLine(text);
			// The flush moves the encoded text out of the StreamWriter into the buffer, so that
			// Position covers it before the copy.
			textWriter.Flush();
			stream.Write(buffer.GetBuffer(), 0, (int)buffer.Position);
		}
	}
}
