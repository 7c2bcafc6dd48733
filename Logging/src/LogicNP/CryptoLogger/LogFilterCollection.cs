namespace LogicNP.CryptoLogger {
    using System;
    using System.Collections.Generic;
    using System.Collections;

    // Summary:
    //     Used to control which log entries are logged.
    public sealed class LogFilterCollection : IEnumerable {
        /// <summary>
        /// Every member locks the logger's syncRoot, so the list shares one lock with the logger.
        /// </summary>
        private Logger _logger;
        private List<LogFilter> _items = new List<LogFilter>();

        internal LogFilterCollection(Logger logger) {
            _logger = logger;
        }

        // Summary:
        //     Returns the LogFilter at the specified index.
        // Parameters:
        //   index:
        //     The zero-based index of the element to get.
        // Returns:
        //     The element at the specified index, or null if index is not valid.
        public LogFilter this[int index] {
            // A bad index is reported through OnError and gives null instead of an exception.
            get {
                try {
                    lock (_logger.syncRoot)
                        return _items[index];
                } catch (Exception ex) {
                    _logger.OnError(ex);
                }
                return null;
            }
        }

        // Summary:
        //     Adds a LogFilter to the end of the LogFilterCollection.
        // Parameters:
        //   item:
        //     The LogFilter to be added.
        public void Add(LogFilter item) {
            try {
                // A null item is reported through OnError rather than thrown to the caller, and
                // the list stays unchanged.
                if (item == null) throw new ArgumentNullException("item");
                lock (_logger.syncRoot)
                    _items.Add(item);
            } catch (Exception ex) {
                _logger.OnError(ex);
            }
        }

        // Summary:
        //     Removes all elements from the LogFilterCollection.
        public void Clear() {
            lock (_logger.syncRoot)
                _items.Clear();
        }

        // Summary:
        //     Returns a value indicating whether a LogFilter is in the LogFilterCollection.
        // Parameters:
        //   item:
        //     The LogFilter to locate in the LogFilterCollection. The value can be null.
        // Returns:
        //     true if item is found in the LogFilterCollection; otherwise, false.
        public bool Contains(LogFilter item) {
            lock (_logger.syncRoot)
                return _items.Contains(item);
        }

        // Summary:
        //     Gets the number of elements actually contained in the LogFilterCollection.
        public int Count {
            get { lock (_logger.syncRoot) return _items.Count; }
        }

        // Summary:
        //     Removes the first occurrence of a specific LogFilter from the LogFilterCollection.
        // Parameters:
        //   item:
        //     The LogFilter to remove from the LogFilterCollection. The value can be null.
        // Returns:
        //     true if item is successfully removed; otherwise, false. This method also returns
        //     false if item was not found in the LogFilterCollection.
        public bool Remove(LogFilter item) {
            // A missing item gives false. Any exception is also turned into false after it is
            // reported through OnError.
            try {
                lock (_logger.syncRoot)
                    return _items.Remove(item);
            } catch (Exception ex) {
                _logger.OnError(ex);
            }
            return false;
        }

        /// <summary>
        /// The lock only covers creating the enumerator. Iteration runs outside it, so an Add or
        /// Remove from another thread during iteration makes the List enumerator throw.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            lock (_logger.syncRoot)
                return _items.GetEnumerator();
        }
}
}
