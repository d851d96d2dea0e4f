/*
 * Provides enumeration helpers. SafeEnumerable wraps a sequence so that each enumerator holds a
 * Monitor lock from creation until disposal; a foreach over a shared collection therefore excludes
 * other code locking the same object. SmartEnumerable pairs each item with its index and with
 * whether it is first or last. LockTimeoutException carries a fixed timeout message.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;

namespace Pridarix
{
	public class SafeEnumerator<T> : IEnumerator<T>
	{		
		readonly IEnumerator<T> m_Inner;
		readonly object m_Lock;
		
		public SafeEnumerator(IEnumerator<T> inner, object @lock)
		{
			m_Inner = inner;
			m_Lock = @lock;
			// The lock is taken here and released only in Dispose, so an enumerator that is never
			// disposed keeps it held; foreach disposes it automatically.
			Monitor.Enter(m_Lock);
		}
		
		public void Dispose()
		{
			// This must run on the thread that created the enumerator, because Monitor.Exit throws
			// SynchronizationLockException otherwise.
			Monitor.Exit(m_Lock);
		}
		
		public bool MoveNext()
		{
			return m_Inner.MoveNext();
		}
		
		public void Reset()
		{
			m_Inner.Reset();
		}
		
		public T Current
		{
			get
			{
				return m_Inner.Current;
			}
		}
	
		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}
	}
	
	public class SafeEnumerable<T> : IEnumerable<T>
	{
		readonly IEnumerable<T> m_Inner;
		readonly object m_Lock;
		
		public SafeEnumerable(IEnumerable<T> inner, object @lock)
		{
			m_Lock = @lock;
			m_Inner = inner;
		}

		public IEnumerator<T> GetEnumerator()
		{
			// Each call locks the shared object again, so nested enumerations on one thread
			// re-enter the lock while other threads wait.
			return new SafeEnumerator<T>(m_Inner.GetEnumerator(), m_Lock);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
	
	public class SmartEnumerable<T> : IEnumerable<SmartEnumerable<T>.Entry>
	{
		private readonly IEnumerable<T> enumerable;

		public SmartEnumerable(IEnumerable<T> enumerable)
		{
			if (enumerable == null)
			{
				throw new ArgumentNullException("enumerable");
			}
			this.enumerable = enumerable;
		}
		
        public IEnumerator<SmartEnumerable<T>.Entry> GetEnumerator()
        {
            using (IEnumerator<T> enumerator = enumerable.GetEnumerator())
            {
                // An empty source yields nothing. Reading one item ahead tells the loop whether
                // the current item is the last: for [a, b] it yields (a, first, index 0) and then
                // (b, last, index 1).
                if (!enumerator.MoveNext())
                {
                    yield break;
                }
                bool isFirst = true;
                bool isLast = false;
                int index = 0;
                while (!isLast)
                {
                    T current = enumerator.Current;
                    isLast = !enumerator.MoveNext();
                    yield return new Entry(isFirst, isLast, current, index++);
                    isFirst = false;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

		public class Entry
		{
			private readonly bool isFirst;
			private readonly bool isLast;
			private readonly T value;
			private readonly int index;
			
			internal Entry(bool isFirst, bool isLast, T value, int index)
			{
				this.isFirst = isFirst;
				this.isLast = isLast;
				this.value = value;
				this.index = index;
			}

			public T Value
			{
				get { return value; }
			}

			public bool IsFirst
			{
				get { return isFirst; }
			}

			public bool IsLast
			{
				get { return isLast; }
			}

			public int Index
			{
				get { return index; }
			}
		}
	}

	/// <summary> An exception that's thrown when a thread times out waiting for a lock. </summary>
	public class LockTimeoutException : ApplicationException
	{
        public LockTimeoutException() : base("Timeout waiting for lock") { }
	}
}
