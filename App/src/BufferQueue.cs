/*
 * Holds log entries in a singly linked first-in, first-out queue and tracks their combined
 * estimated size. Callers can enqueue freely and then drop the oldest entries until the total fits
 * within Capacity. Enqueue and Dequeue keep TotalBytes and Count in step using each entry's
 * EstimateSize. Reset clears everything without walking the nodes.
 */
namespace App {
    internal class QueueNode {
        internal LogEntry payload;
        internal QueueNode next;
        internal QueueNode(LogEntry item) {
            payload = item;
        }
    }

    internal class BufferQueue {
        internal const int KiloByte = 1 * 1024;
        internal const int MegaByte = KiloByte * 1024;
        private QueueNode head = null;
        private QueueNode tail = null;
        /// <summary>
        /// Running sum of EstimateSize over queued entries. It stays correct only if an entry
        /// reports the same estimate when enqueued and dequeued.
        /// </summary>
        internal int TotalBytes = 0;
        internal int Count = 0;
        internal string Label;
        /// <summary>
        /// Defaults to 10 * 1024 = 10240 bytes. The queue counts as over capacity only when the
        /// total is strictly greater.
        /// </summary>
        internal int Capacity = 10 * KiloByte;
        public BufferQueue() {
        }

        internal void Reset() {
            head = tail = null;
            TotalBytes = Count = 0;
        }

        internal void Enqueue(LogEntry item) {
            if (null == tail) {
                tail = new QueueNode(item);
                head = tail;
            }
            else {
                QueueNode node = new QueueNode(item);
                tail.next = node;
                tail = node;
            }
            TotalBytes += item.EstimateSize();
            Count++;
        }

        internal bool IsOverCapacity() {
            return TotalBytes > Capacity;
        }

        internal void TrimToCapacity() {
            // Removes from the head, so the oldest entries go first, and a total exactly equal to
            // Capacity is kept.
            while (TotalBytes > Capacity) {
                Dequeue();
            }
        }

        internal LogEntry Dequeue() {
            if (null == head) {
                return null;
            }
            LogEntry item = head.payload;
            head = head.next;
            // Clearing tail when the last node leaves lets Enqueue's null-tail check start a fresh
            // list.
            if (null == head) {
                tail = null;
            }
            TotalBytes -= item.EstimateSize();
            Count--;
            return item;
        }

        public override string ToString() {
            return Label;
        }
    }
}
