/*
 * Keeps log entries in a singly linked first-in, first-out queue and tracks their count and summed
 * estimated size. Enqueue appends at the tail, Dequeue removes from the head, and TrimToLimit
 * drops the oldest entries until the size total is at most MaxBytes. TotalBytes stays correct only
 * if EstimateSize returns the same value when an entry is added and when it is removed.
 */
using System;
using LogicNP.CryptoLogger;

namespace Logging
{
    /// <summary>
    /// Holds queued log entries, limited by their estimated total size.
    /// </summary>
	internal sealed class LogEntryBuffer
	{
        #region Constants
        internal const int OneKilobyte = 1024;
        internal const int OneMegabyte = 1048576;
        #endregion

        #region Fields
        private LogEntryNode head = null;
        private LogEntryNode tail = null;
        internal int TotalBytes = 0;
        internal int Count = 0;
        internal string Label = null;
        /// <summary>
        /// The default limit is 10 KB, or 10240 bytes. A total above it counts as over the limit,
        /// while exactly 10240 does not.
        /// </summary>
        internal int MaxBytes = 10 * OneKilobyte;
        #endregion

        #region Internal Method
        internal void Clear()
        {
            head = tail = null;
            TotalBytes = Count = 0;
        }

        internal void Enqueue(LogEntry le)
        {
            // An empty queue has both head and tail null, so the first node becomes both ends.
            if (tail == null)
            {
                tail = new LogEntryNode(le);
                head = tail;
            }
            else
            {
                LogEntryNode node = new LogEntryNode(le);
                tail.Next = node;
                tail = node;
            }
            
            TotalBytes += le.EstimateSize();
            Count++;
        }
    
        internal bool IsOverLimit()
        {
            return (TotalBytes > MaxBytes);
        }

        internal void TrimToLimit()
        {
            // Removes the oldest entries first. For example, with MaxBytes 10240 and three entries
            // of 4000 each (12000 in total), one dequeue leaves 8000.
            while (TotalBytes > MaxBytes)
            {
                Dequeue();
            }
        }

        internal LogEntry Dequeue()
        {
            if (head == null)
                return null;

            LogEntry le = head.Entry;
            head = head.Next;
            // Clearing tail when the last node leaves keeps the empty-queue check in Enqueue
            // valid.
            if (head == null)
                tail = null;

            TotalBytes -= le.EstimateSize();
            Count--;
            return le;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Returns the label of the buffer.
        /// </summary>
        /// <returns>The buffer's label.</returns>
        public override string ToString()
        {
            return Label;
        }
        #endregion
    }

    /// <summary>
    /// Represents a node of the <see cref="LogEntryBuffer"/>.
    /// </summary>
    internal sealed class LogEntryNode
    {
        #region Fields
        internal LogEntry Entry;
        internal LogEntryNode Next;
        #endregion

        #region Type Constructor
        internal LogEntryNode(LogEntry logEntry)
        {
            this.Entry = logEntry;
        }
        #endregion
    }
}
