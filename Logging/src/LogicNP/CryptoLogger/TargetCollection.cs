using System;
using System.Collections;
using System.Collections.Generic;
using Logging;

namespace LogicNP.CryptoLogger
{
	/// <summary>
	/// Provides a thread safe collection which holds LogTarget objects for a Logger component.
	/// </summary>
	public sealed class TargetCollection: System.Collections.IEnumerable
	{
		/// <summary>
		/// Every member locks on the owner's syncRoot, so the owner must be non-null and its lock
		/// also guards the owner's own target work.
		/// </summary>
		private Logger m_owner = null;
		private List<LogTarget> m_targets = new List<LogTarget>();

		internal TargetCollection(Logger owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Provides indexed property for accessing the target items stored in the collection.
		/// </summary>
		public LogTarget this[int index]
		{
			get
			{
				try
				{
					// Errors such as an out-of-range index go to the owner's OnError instead of
					// the caller, and the getter then returns null.
					lock(m_owner.syncRoot)
						return m_targets[index];
				}
				catch(Exception x)
				{
					m_owner.OnError(x);
				}

				return null;
			}
		}

		/// <summary>
		/// Adds a target to the Logger component.
		/// </summary>
		public void Add(LogTarget item)
		{
			try
			{
				if(item == null)
				{
					throw new ArgumentNullException(StringPool.ReadPooledString(8096));
				}

				// OwnerLogger is set under the same lock as the list insert, so no target is seen
				// in the list without its owner.
				lock(m_owner.syncRoot)
				{
					item.OwnerLogger = m_owner;
					m_targets.Add(item);
				}
			}
			catch(Exception x)
			{
				m_owner.OnError(x);
			}
		}

		/// <summary>
		/// Remove all the targets from the Logger component.
		/// </summary>
		public void Clear()
		{
			try
			{
				lock(m_owner.syncRoot)
				{
					// Targets are closed through the owner before IsStarted is cleared and the
					// list is emptied; a failure here is reported and leaves the list intact.
					m_owner.CloseTargets();

					foreach(LogTarget item in m_targets)
					{
						item.IsStarted = false;
					}

					m_targets.Clear();
				}
			}
			catch(Exception x)
			{
				m_owner.OnError(x);
			}
		}

		/// <summary>
		/// Checks if the collection has a particular target in it.
		/// </summary>
		public bool Contains(LogTarget item)
		{
			try
			{
				lock(m_owner.syncRoot)
					return m_targets.Contains(item);
			}
			catch(Exception x)
			{
				m_owner.OnError(x);
			}

			return false;
		}

		/// <summary>
		/// Provides the number of targets in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				int c = 0;

				lock(m_owner.syncRoot)
					c = m_targets.Count;

				return c;
			}
		}

		/// <summary>
		/// Removes a target from the Logger component.
		/// </summary>
		public bool Remove(LogTarget item)
		{
			try
			{
				lock(m_owner.syncRoot)
				{
					int index = m_targets.IndexOf(item);
					if(index >= 0)
					{
						try
						{
							// Shutdown runs before the removal, so a target that throws on
							// shutdown stays in the list and Remove returns false.
							item.Shutdown();
							m_targets.RemoveAt(index);
							item.IsStarted = false;
							return true;
						}
						catch(Exception x)
						{
							m_owner.OnError(x);
						}
					}
				}
			}
			catch(Exception x)
			{
				m_owner.OnError(x);
			}

			return false;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			IEnumerator ie;

			// Only fetching the enumerator is locked; the walk itself runs unlocked, so an Add or
			// Remove during a foreach makes the list enumerator throw.
			lock(m_owner.syncRoot)
				ie = m_targets.GetEnumerator();

			return ie;
		}
	}
}
