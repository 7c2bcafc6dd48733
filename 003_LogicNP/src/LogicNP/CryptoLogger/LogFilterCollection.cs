using System;
using System.Collections;
using System.Collections.Generic;

namespace LogicNP.CryptoLogger
{

	/// <summary>
	/// LogFilterCollection is a list of LogFilter objects.
	/// </summary>
	/// <seealso cref="Logger.Filters"/>
	public sealed class LogFilterCollection : IEnumerable {
		private Logger fLogger;
		private List<LogFilter> fList = new List<LogFilter>();

		internal LogFilterCollection(Logger logger) {
			fLogger = logger;
		}

		/// <summary>
		/// Gets the list item at index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <returns>Log filter for index.</returns>
		public LogFilter this[int index] {
			get {
				try {
					// Every member locks on the owning logger's LockObject, so filter changes are
					// serialized with the logger's own use of that lock.
					lock (fLogger.LockObject) {
						return fList[index];
					}
				}
				catch (Exception e) {
					// A bad index is reported to the logger instead of thrown, and the caller gets
					// null.
					fLogger.HandleInternalException(e);
					return null;
				}
			}
		}

		/// <summary>
		/// Adds a new item to the list. The new item is always added at the end of the list.
		/// </summary>
		/// <param name="item">Item to add.</param>
		public void Add (LogFilter item) {
			try {
				// A null item is reported through HandleInternalException and never reaches the
				// list.
				if (item == null)
					throw new ArgumentNullException("item");
				lock (fLogger.LockObject) {
					fList.Add (item);
				}
			}
			catch (Exception e) {
				fLogger.HandleInternalException (e);
			}
		}

		/// <summary>
		/// Removes all items from the list.
		/// </summary>
		public void Clear() {
			lock (fLogger.LockObject) {
				fList.Clear();
			}
		}

		/// <summary>
		/// Returns whether the specified item is in the list.
		/// </summary>
		/// <param name="item">Item to check for.</param>
		/// <returns>True if the item passed in is a part of the list, and False otherwise.</returns>
		public bool Contains(LogFilter item) {
			lock (fLogger.LockObject) {
				return fList.Contains(item);
			}
		}

		/// <summary>
		/// Returns the number of log filters in the collection.
		/// </summary>
		public int Count {
			get {
				lock (fLogger.LockObject) {
					return fList.Count;
				}
			}
		}

		/// <summary>
		/// Removes the specified log filter from the collection.
		/// </summary>
		/// <param name="item">Log filter item to remove.</param>
		/// <returns>True if item was removed.</returns>
		public bool Remove(LogFilter item) {
			try {
				lock (fLogger.LockObject) {
					return fList.Remove(item);
				}
			}
			catch (Exception e) {
				fLogger.HandleInternalException(e);
			}
			return false;
		}

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>An IEnumerator that can be used to iterate through the collection.</returns>
		IEnumerator IEnumerable.GetEnumerator() {
			// The lock covers only the creation of the enumerator. If the list changes during
			// iteration, List<T> throws InvalidOperationException.
			lock (fLogger.LockObject) {
				return fList.GetEnumerator();
			}
		}

		#endregion
	}
}
