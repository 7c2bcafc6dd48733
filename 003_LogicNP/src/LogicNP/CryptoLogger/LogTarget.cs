using System;
using System.Threading;
using System.IO;
using App.Logging;

namespace LogicNP.CryptoLogger
{
    /// <summary>
    /// Base class for log targets. Descendant classes override Open, Close and WriteLogEntry.
    /// </summary>
    public class LogTarget
    {
        /// <summary>
        /// Value used for CurrentReconnectInterval when Reconnect is false. Multiplied by 10000 in
        /// IsReconnectDue, it is 31,536,000,000,000,000 ticks, about 100 years, so a failed or
        /// closed target is not reopened within any realistic run time.
        /// </summary>
        internal const long DisabledReconnectInterval = 3153600000000;

        private const String DefaultTextPattern = "%level% %timestamp% %title%";

        // User settable properties.
        internal LogEntryLevel MinimumLevel;

        internal Logger OwningLogger;

        internal bool BufferingEnabled;
        internal bool AsyncEnabled;
        internal LogEntryLevel FlushLevel = LogEntryLevel.Error;
        internal LogBuffer SyncBuffer = new LogBuffer();
        internal BufferFlushMode FlushMode = BufferFlushMode.All;
        internal bool FlushOnClose = true;
        private LogBuffer asyncBuffer = new LogBuffer();
        internal ManualResetEvent WakeEvent = new ManualResetEvent(false);
        internal bool ThrottleEnabled = true;
        internal bool KeepOpen = true;
        internal bool ReconnectEnabled = true;
        /// <summary>
        /// Milliseconds between open attempts. It tracks ConfiguredReconnectInterval while
        /// ReconnectEnabled is true and DisabledReconnectInterval otherwise. Reconnect,
        /// ReconnectInterval and LoadSettings all keep it in step.
        /// </summary>
        internal long CurrentReconnectInterval = DefaultReconnectInterval;

        // Internal state.
        internal bool IsStarted;
        internal bool StopRequested;

        /// <summary>
        /// MinValue makes IsReconnectDue true at once, so the first write, or the first write after
        /// Shutdown or a non-keep-open flush, tries Open without waiting.
        /// </summary>
        internal DateTime LastOpenAttempt = DateTime.MinValue;

        internal long ConfiguredReconnectInterval = DefaultReconnectInterval;

        private const long DefaultReconnectInterval = 5000;

        /// <summary>
        /// Shared by binaryWriter and streamWriter. The formatting methods rewind it to 0 before
        /// each entry and copy out only bytes up to Position, so output from earlier, longer
        /// entries left in the buffer is never sent.
        /// </summary>
        private String textPattern = StringTable.ReadString(5092);

        private MemoryStream memoryStream = new MemoryStream();

        private Thread workerThread;

        internal bool IsConnected;
        private TextEncoding textEncoding;
        private BinaryWriter binaryWriter;
        private StreamWriter streamWriter;
        internal LogRecordFormatter Formatter = new LogRecordFormatter();

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogTarget()
        {
            setBufferNames();
        }

        internal virtual String GetTargetName()
        {
            return GetType().Name + StringTable.ReadString(146);
        }

        /// <summary>
        /// Gets or sets the verbosity level of this LogTarget. LogEntrys with a level greater than or equal
        /// to this level will be written to the LogTarget. 
        /// </summary>
        public LogEntryLevel Level
        {
            get { return MinimumLevel; }
            set { MinimumLevel = value; }
        }

        /// <summary>
        /// Gets the attached Logger.
        /// </summary>
        public Logger Logger
        {
            get { return OwningLogger; }
        }

        /// <summary>
        /// Opens the LogTarget for subsequent calls to WriteLogEntry. For example,
        /// a file-logging type would open the file here. Return true if the open succeeded.
        /// </summary>
        /// <returns></returns>
        protected internal virtual bool Open()
        {
            return true;
        }

        /// <summary>
        /// Closes the LogTarget.
        /// </summary>
        protected internal virtual void Close()
        {
        }

        /// <summary>
        /// If True, LogEntry's are kept in a buffer and written to the LogTarget when the buffer
        /// is flushed. If false, they are written directly to the LogTarget.
        /// </summary>
        public bool UseBuffer
        {
            get
            {
                return BufferingEnabled;
            }
            set
            {
                // Every setter guarded this way refuses changes once the first entry has passed
                // the level filter in ProcessEntry. Settings that decide how the buffers and
                // worker thread behave stay fixed while they are in use. A refused change is
                // reported through OwningLogger and the old value is kept.
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.UseBuffer cannot be changed once logging has completed."));
                    return;
                }
                BufferingEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum buffer size.
        /// </summary>
        public int MaxBufferSize
        {
            get { return SyncBuffer.MaxSize; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.MaxBufferSize cannot be changed once logging has completed."));
                    return;
                }
                SyncBuffer.MaxSize = value;
            }
        }

        /// <summary>
        /// Sets/gets the verbosity level at or above which a LogEntry triggers a write of the whole buffer to the
        /// LogTarget, when BufferFlushMode includes OnLevelCrossed.
        /// </summary>
        public LogEntryLevel BufferFlushLevel
        {
            get { return FlushLevel; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.BufferFlushLevel cannot be changed once logging has completed."));
                    return;
                }
                FlushLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the buffer flush mode. 
        /// </summary>
        public BufferFlushMode BufferFlushMode
        {
            get { return FlushMode; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.BufferFlushMode cannot be changed once logging has completed."));
                    return;
                }
                FlushMode = value;
            }
        }

        internal bool IsSizeFlushEnabled()
        {
            return (FlushMode & BufferFlushMode.OnSizeCrossed) != 0;
        }

        internal bool IsLevelFlushEnabled()
        {
            return (FlushMode & BufferFlushMode.OnLevelCrossed) != 0;
        }

        internal bool IsCloseFlushEnabled()
        {
            return (FlushMode & BufferFlushMode.OnTargetClosed) != 0;
        }

        /// <summary>
        /// Writes log entries to the LogTarget asynchronously rather than blocking the caller's thread. 
        /// In doing so, LogEntry's will be queued to an async buffer and written to the LogTarget
        /// by a background thread.
        /// </summary>
        public virtual bool Async
        {
            get { return AsyncEnabled; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.Async cannot be changed once logging has completed."));
                    return;
                }
                AsyncEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the async buffer size. If AsyncThrottle is true and the async buffer is full, 
        /// the caller's thread waits until the async buffer is no longer full.
        /// </summary>
        public int AsyncMaxBufferSize
        {
            get { return asyncBuffer.MaxSize; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.AsyncMaxBufferSize cannot be changed once logging has completed."));
                    return;
                }
                asyncBuffer.MaxSize = value;
            }
        }

        /// <summary>
        /// Order matters. The worker is signalled and joined first, so it can drain or clear the
        /// async buffer through writeSynchronously into the sync buffer. Only then is the sync
        /// buffer flushed or dropped and the target closed, so no entry is written after Close.
        /// </summary>
        internal void Shutdown()
        {
            StopRequested = true;
            WakeEvent.Set();
            if (workerThread != null)
            {
                // Blocks until asyncWorker returns. With AsyncFlushOnClose true, that can include
                // writing every queued entry.
                workerThread.Join();
                workerThread = null;
            }
            if (IsCloseFlushEnabled())
                flushSyncBuffer();
            else
                SyncBuffer.Clear();
            asyncBuffer.Clear();
            Close();
            FinalClose();
            IsConnected = false;
            // Resets connection state so a later ProcessEntry reopens immediately instead of
            // waiting out the reconnect interval.
            LastOpenAttempt = DateTime.MinValue;
        }

        /// <summary>
        /// Called after Close when this LogTarget is shut down.
        /// </summary>
        public virtual void FinalClose()
        {
        }

        /// <summary>
        /// If Async is true, gets or sets whether or not the async buffer is written entirely when
        /// the LogTarget is shut down.
        /// </summary>
        public bool AsyncFlushOnClose
        {
            get { return FlushOnClose; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.AsyncFlushOnClose cannot be changed once logging has completed."));
                    return;
                }
                FlushOnClose = value;
            }
        }

        /// <summary>
        /// Runs on the background thread started by addToAsyncBuffer. It sleeps on WakeEvent, then
        /// drains the queue one entry at a time, holding the lock only for Dequeue. Producers are
        /// therefore not blocked while a slow target is written.
        /// </summary>
        private void asyncWorker()
        {
            while (true)
            {
                WakeEvent.WaitOne();
                // Checked right after waking. On stop, the lock is held for the whole drain so no
                // producer can enqueue in between, and then the thread exits.
                if (StopRequested)
                {
                    lock (asyncBuffer)
                    {
                        if (FlushOnClose)
                        {
                            LogEntry le = null;
                            while ((le = asyncBuffer.Dequeue()) != null)
                                writeSynchronously(le);
                        }
                        else
                            asyncBuffer.Clear();
                    }
                    return;
                }
                // Reset comes before draining. An Enqueue+Set that lands during the drain leaves
                // the event signalled, and the next WaitOne returns at once instead of stranding
                // that entry.
                WakeEvent.Reset();
                while (!StopRequested)
                {
                    LogEntry le = null;
                    lock (asyncBuffer)
                    {
                        le = asyncBuffer.Dequeue();
                    }
                    if (le == null)
                        break;
                    writeSynchronously(le);
                }
            }
        }

        internal void ProcessEntry(LogEntry le)
        {
            // Entries below MinimumLevel are dropped here. Only an accepted entry marks the target
            // started, which locks the property setters.
            if (le.level >= MinimumLevel)
            {
                IsStarted = true;
                if (AsyncEnabled)
                    addToAsyncBuffer(le);
                else
                    writeSynchronously(le);
            }
        }

        /// <summary>
        /// Gets or sets whether the caller's thread waits while the async buffer is full.
        /// If false, the async buffer is trimmed to its maximum size instead.
        /// </summary>
        public bool AsyncThrottle
        {
            get { return ThrottleEnabled; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.AsyncThrottle cannot be changed once logging has completed."));
                    return;
                }
                ThrottleEnabled = value;
            }
        }

        private void addToAsyncBuffer(LogEntry le)
        {
            // The worker is created lazily on the first async entry. StopRequested and WakeEvent
            // are reset so a target that was shut down can start again. The thread name combines
            // the target type with the calling thread's name.
            if (workerThread == null)
            {
                StopRequested = false;
                WakeEvent.Reset();
                workerThread = new Thread(new ThreadStart(asyncWorker));
                workerThread.Name = GetType().Name + "::" + Thread.CurrentThread.Name;
                workerThread.Start();
            }
            // Throttled path: the caller enqueues, then polls every 50 ms until the worker has
            // drained the buffer below its maximum. A full buffer therefore slows producers down
            // instead of dropping entries.
            if (ThrottleEnabled)
            {
                bool full = false;
                lock (asyncBuffer)
                {
                    asyncBuffer.Enqueue(le);
                    WakeEvent.Set();
                    full = asyncBuffer.IsFull();
                }
                //sleep until the buffer is no longer full.
                while (full)
                {
                    Thread.Sleep(50);
                    lock (asyncBuffer)
                    {
                        full = asyncBuffer.IsFull();
                    }
                }
                return;
            }
            else
            {
                lock (asyncBuffer)
                {
                    asyncBuffer.Enqueue(le);
                    // Unthrottled path: the entry is always enqueued, and overflow is removed
                    // right after, so the buffer never stays above AsyncMaxBufferSize.
                    asyncBuffer.RemoveOverflow();
                    WakeEvent.Set();
                }
            }
        }

        /// <summary>
        /// Without buffering, each entry goes straight to writeToTarget. With buffering, entries
        /// collect in SyncBuffer and are written by flushSyncBuffer when the size or level flush
        /// modes call for it.
        /// </summary>
        private void writeSynchronously(LogEntry le)
        {
            if (BufferingEnabled)
            {
                SyncBuffer.Enqueue(le);
                bool flush = false;
                if (IsSizeFlushEnabled())
                    flush = SyncBuffer.IsFull();
                if (flush)
                {
                    flushSyncBuffer();
                }
                // If level flushing is off, the method returns here without calling
                // RemoveOverflow, so trimming happens only when level flushing is enabled.
                if (IsLevelFlushEnabled() == false)
                    return;
                //Flush the buffer if the buffer flush level prescribes it.
                if (le.level >= FlushLevel)
                {
                    flushSyncBuffer();
                    return;
                }
                SyncBuffer.RemoveOverflow();
                return;
            }
            writeToTarget(le);
        }

        /// <summary>
        /// Gets/sets whether or not the LogTarget is left open after a buffer flush.
        /// </summary>
        public bool KeepOpenAfterBufferFlush
        {
            get
            {
                return KeepOpen;
            }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.KeepOpenAfterBufferFlush cannot be changed once logging has completed."));
                    return;
                }
                KeepOpen = value;
            }
        }

        private void flushSyncBuffer()
        {
            LogEntry le = null;
            while ((le = SyncBuffer.Dequeue()) != null)
                writeToTarget(le);
            // When KeepOpenAfterBufferFlush is false, the target is closed after each flush. The
            // next write reopens it at once, because LastOpenAttempt is reset.
            if (KeepOpen == false)
            {
                Close();
                IsConnected = false;
                LastOpenAttempt = DateTime.MinValue;
            }
        }

        private void writeToTarget(LogEntry le)
        {
            Exception openException;
            if (TryOpen(out openException))
            {
                try
                {
                    WriteLogEntry(le);
                }
                catch (Exception e)
                {
                    // After a failed write, the derived class reports through IsOpen whether the
                    // target is still usable. If it reports false, TryOpen reopens it before the
                    // next write, subject to the reconnect interval.
                    setOpen(IsOpen);
                    OwningLogger.HandleException(LogTargetException.Create(this, e));
                }
            }
            else if (openException != null)
                OwningLogger.HandleException(LogTargetException.Create(this, openException));
        }

        /// <summary>
        /// Overridden by descendant classes. Reports whether the target is still open after a failed write;
        /// if False, the target is opened again before the next write.
        /// </summary>
        public virtual bool IsOpen
        {
            get
            {
                return true;
            }
        }

        private void setOpen(bool v)
        {
            IsConnected = v;
        }

        /// <summary>
        /// Performs the actual logging work. Usually used in conjunction with FormatLogEntryAsText or FormatLogEntryAsBinary.
        /// You should throw an exception if the write is not successful.
        /// </summary>
        /// <param name="le">LogEntry to write.</param>
        public virtual void WriteLogEntry(LogEntry le)
        {
        }

        /// <summary>
        /// Opens only when disconnected and the reconnect interval has passed since the last
        /// attempt. The writers and formatter pattern are rebuilt on each successful open, so
        /// TextEncoding and TextPattern are applied then. LastOpenAttempt is updated even when Open
        /// throws or returns false.
        /// </summary>
        internal bool TryOpen(out Exception exception)
        {
            exception = null;
            if (IsConnected == false)
            {
                if (IsReconnectDue())
                {
                    try
                    {
                        IsConnected = Open();
                        if (IsConnected)
                        {
                            binaryWriter = new BinaryWriter(memoryStream);
                            streamWriter = new StreamWriter(memoryStream, textEncoding == TextEncoding.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                            Formatter.encodedText = textPattern;
                        }
                    }
                    catch (Exception e1)
                    {
                        exception = e1;
                    }
                    LastOpenAttempt = DateTime.Now;
                }
            }
            return IsConnected;
        }

        /// <summary>
        /// Attempts to reconnect to the target if it is closed. Default is true.
        /// </summary>
        public bool Reconnect
        {
            get { return ReconnectEnabled; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.Reconnect cannot be changed once logging has completed."));
                    return;
                }
                ReconnectEnabled = value;
                if (ReconnectEnabled)
                    CurrentReconnectInterval = ConfiguredReconnectInterval;
                else
                    CurrentReconnectInterval = DisabledReconnectInterval;
            }
        }

        internal bool IsReconnectDue()
        {
            // The interval is in milliseconds. One millisecond is 10,000 ticks, so the default of
            // 5000 ms gives 50,000,000 ticks.
            return (DateTime.Now > LastOpenAttempt.AddTicks(CurrentReconnectInterval * 10000));
        }

        /// <summary>
        /// Sets the number of milliseconds to wait between attempts to reconnect to the target if it is closed, when LogTarget.Reconnect is true. 
        /// </summary>
        public long ReconnectInterval
        {
            get { return ConfiguredReconnectInterval; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.ReconnectInterval cannot be changed once logging has completed."));
                    return;
                }
                ConfiguredReconnectInterval = value;
                CurrentReconnectInterval = ConfiguredReconnectInterval;
            }
        }

        /// <summary>
        /// Loads settings from an XmlNode.
        /// </summary>
        /// <param name="targetNode"></param>
        public virtual void LoadSettings(XmlNode targetNode)
        {
            // Each setting falls back to its current value. Some assignments go through the public
            // setters, which refuse changes once started. The rest set the fields directly and are
            // not guarded.
            AsyncEnabled = targetNode.GetSetting(StringTable.ReadString(4292), AsyncEnabled);
            AsyncMaxBufferSize = targetNode.GetSetting(StringTable.ReadString(4303), AsyncMaxBufferSize);
            FlushOnClose = targetNode.GetSetting(StringTable.ReadString(4340), FlushOnClose);
            ThrottleEnabled = targetNode.GetSetting(StringTable.ReadString(4375), ThrottleEnabled);
            FlushLevel = targetNode.GetSetting<LogEntryLevel>(StringTable.ReadString(4402), FlushLevel);
            FlushMode = targetNode.GetSetting<BufferFlushMode>(StringTable.ReadString(4435), FlushMode);
            MaxBufferSize = targetNode.GetSetting(StringTable.ReadString(4466), MaxBufferSize);
            KeepOpen = targetNode.GetSetting(StringTable.ReadString(4493), KeepOpen);
            MinimumLevel = targetNode.GetSetting<LogEntryLevel>(StringTable.ReadString(4542), MinimumLevel);
            ReconnectEnabled = targetNode.GetSetting(StringTable.ReadString(4553), ReconnectEnabled);
            ConfiguredReconnectInterval = targetNode.GetSetting(StringTable.ReadString(4572), ConfiguredReconnectInterval);
            BufferingEnabled = targetNode.GetSetting(StringTable.ReadString(4607), BufferingEnabled);
            textEncoding = targetNode.GetSetting<TextEncoding>(StringTable.ReadString(4626), textEncoding);
            textPattern = targetNode.GetSetting(StringTable.ReadString(4651), textPattern);
            // Recomputed last because Reconnect and ReconnectInterval were loaded into the fields
            // without their setters, which normally keep this value in step.
            CurrentReconnectInterval = ReconnectEnabled ? ConfiguredReconnectInterval : DisabledReconnectInterval;
        }

        private void setBufferNames()
        {
            SyncBuffer.Name = GetType().Name + "::cbuffer";
            asyncBuffer.Name = GetType().Name + "::casyncBuffer";
        }

        /// <summary>
        /// Specifies the encoding of text written by WriteLogEntryAsText.
        /// </summary>
        public TextEncoding TextEncoding
        {
            get { return textEncoding; }
            set
            {
                if (IsStarted)
                {
                    OwningLogger.HandleException(new Exception("LogTarget.TextEncoding cannot be changed once logging has completed."));
                    return;
                }
                textEncoding = value;
            }
        }

        /// <summary>
        /// Gets/sets the pattern used with FormatLogEntryAsText.
        /// </summary>
        public String TextPattern
        {
            get { return textPattern; }
            set { textPattern = value; }
        }

        /// <summary>
        /// <MinorGroup>Formatting</MinorGroup>
        /// <MajorGroup>Creating Custom LogTargets</MajorGroup>Formats a LogEntry as binary data 
        /// for use with a logging type that accepts binary data.
        /// </summary>
        /// <param name="le"></param>
        /// <returns></returns>
        public MemoryStream FormatLogEntryAsBinary(LogEntry le)
        {
            memoryStream.Position = 0;
            // binaryWriter exists only after a successful TryOpen. The returned stream's Position
            // marks where this entry's data ends.
            le.Save(binaryWriter);
            return memoryStream;
        }

        /// <summary>
        /// <MinorGroup>Formatting</MinorGroup>
        /// <MajorGroup>Creating Custom LogTargets</MajorGroup>Writes a LogEntry as binary data
        /// to a stream.
        /// </summary>
        /// <param name="le"></param>
        public void WriteLogEntryAsBinary(LogEntry le, Stream s)
        {
            MemoryStream ms = FormatLogEntryAsBinary(le);
            // Copies only the bytes up to Position. Bytes after that point are left over from
            // earlier entries.
            s.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Position);
        }

        /// <summary>
        /// <MinorGroup>Formatting</MinorGroup>
        /// <MajorGroup>Creating Custom LogTargets</MajorGroup>Formats a LogEntry based on TextPattern for use
        /// with a logging type that accepts text.
        /// </summary>
        /// <param name="le"></param>
        public string FormatLogEntryAsText(LogEntry le)
        {
            return Formatter.FormatEntry(le);
        }

        /// <summary>
        /// <MinorGroup>Formatting</MinorGroup>
        /// <MajorGroup>Creating Custom LogTargets</MajorGroup>Writes a LogEntry formatted based on TextPattern and TextEncoding
        /// as a line of text to a stream.
        /// </summary>
        /// <param name="le"></param>
        public void WriteLogEntryAsText(LogEntry le, Stream s)
        {
            memoryStream.Position = 0;
            String l = FormatLogEntryAsText(le);

            // Flush pushes the encoded line into memoryStream so that Position covers it before
            // the copy.
            streamWriter.WriteLine(l);
            streamWriter.Flush();

            s.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Position);
        }
    }
}
