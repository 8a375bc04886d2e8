/*
 * Wraps a List<TValue> so that each member that reads it takes the read lock of one
 * ReaderWriterLockSlim and each member that changes it takes the write lock, letting many readers
 * run at once while a writer has sole access. Results that would otherwise be evaluated later,
 * such as enumerators and Select or Where queries, are copied into new lists before the lock is
 * released. Each call is atomic on its own, but a sequence such as Count followed by the indexer
 * is not, because another thread may change the list in between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Renlerix.Enterprise.Infrastructure.Objects
{
    /// <summary>
    /// Provides synchronized read, write and iteration access as long as enuemration is
    /// done with the list objects methods.
    /// </summary>
    /// <typeparam name="TValue">Type of values stored in the list</typeparam>
    public class SynchronizedList<TValue> : IEnumerable<TValue>, IDisposable
    {
        /// <summary>
        /// Never returned to callers, so every access after construction goes through the locked
        /// members below.
        /// </summary>
        private readonly List<TValue> innerList;
        /// <summary>
        /// Built with the default constructor, whose policy is NoRecursion: a thread that already
        /// holds the lock and enters it again, for example a ForEach action or Find predicate that
        /// calls Count or Add on this same list, gets a LockRecursionException.
        /// </summary>
        private readonly ReaderWriterLockSlim lockSlim;

        public SynchronizedList()
        {
            this.innerList = new List<TValue>();
            this.lockSlim = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// List&lt;T&gt; copies the elements, so later changes to the source collection do not show
        /// here; a null collection throws ArgumentNullException.
        /// </summary>
        public SynchronizedList(IEnumerable<TValue> collection)
        {
            this.innerList = new List<TValue>(collection);
            this.lockSlim = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// capacity only presizes storage; Count still starts at zero, and a negative value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SynchronizedList(int capacity)
        {
            this.innerList = new List<TValue>(capacity);
            this.lockSlim = new ReaderWriterLockSlim();
        }

        public int Count
        {
            get
            {
                // Entering sits before try, as in every member below, so that if entering throws,
                // finally does not exit a lock this thread never got; the returned count may be
                // stale as soon as the lock is released.
                this.lockSlim.EnterReadLock();
                try
                {
                    return this.innerList.Count;
                }
                finally
                {
                    this.lockSlim.ExitReadLock();
                }
            }
        }

        public TValue this[int index]
        {
            get
            {
                this.lockSlim.EnterReadLock();
                try
                {
                    // An out-of-range index throws ArgumentOutOfRangeException from the inner
                    // list, and finally still releases the lock.
                    return this.innerList[index];
                }
                finally
                {
                    this.lockSlim.ExitReadLock();
                }
            }
            set
            {
                // Replacing an element waits until every current reader has left.
                this.lockSlim.EnterWriteLock();
                try
                {
                    this.innerList[index] = value;
                }
                finally
                {
                    this.lockSlim.ExitWriteLock();
                }
            }
        }

        #region List<TValue> Members
        public void Add(TValue value)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Add(value);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// The check and the add happen under one write lock, so two threads adding the same value
        /// cannot both succeed; Contains uses the default equality comparer, so for a reference
        /// type without an overridden Equals only the same instance counts as a duplicate.
        /// </summary>
        public bool TryAdd(TValue value)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                if (this.innerList.Contains(value))
                    return false;
                
                this.innerList.Add(value);
                return true;
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// values is enumerated while the write lock is held, so passing this list itself, or a
        /// lazy sequence that reads it, makes the same thread enter the read lock again and throws
        /// LockRecursionException.
        /// </summary>
        public void AddRange(IEnumerable<TValue> values)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.AddRange(values);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        public void Clear()
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Clear();
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        public bool Contains(TValue value)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.Contains(value);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// match runs under the read lock and must not call back into this list.
        /// </summary>
        public bool Exists(Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.Exists(match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public TValue Find(Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.Find(match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// The returned list is new, so the caller may change it without affecting this one.
        /// </summary>
        public List<TValue> FindAll(Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindAll(match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Follows List&lt;T&gt;: -1 when nothing matches, ArgumentOutOfRangeException when
        /// startIndex and count reach outside the list.
        /// </summary>
        public int FindIndex(int startIndex, int count, Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindIndex(startIndex, count, match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public int FindIndex(int startIndex, Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindIndex(startIndex, match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public int FindIndex(Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindIndex(match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Scans from the end; like Find it returns default(TValue) when nothing matches, which for
        /// a value type cannot be told apart from a stored default.
        /// </summary>
        public TValue FindLast(Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindLast(match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public int FindLastIndex(int startIndex, int count, Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindLastIndex(startIndex, count, match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public int FindLastIndex(int startIndex, Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindLastIndex(startIndex, match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public int FindLastIndex(Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FindLastIndex(match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public TValue FirstOrDefault()
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FirstOrDefault();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public TValue FirstOrDefault(Func<TValue, bool> predicate)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.FirstOrDefault(predicate);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Disposes only the lock, not the elements; any later call that takes the lock throws
        /// ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            this.lockSlim.Dispose();
        }

        /// <summary>
        /// action runs on each element under the read lock, so other readers may run alongside it
        /// while writers wait until it finishes.
        /// </summary>
        public void ForEach(Action<TValue> action)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                this.innerList.ForEach(action);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Returning an enumerator over a copy means the lock is held only while copying, not for
        /// the whole loop, so a slow foreach does not block writers; the cost is one O(n) copy per
        /// enumeration.
        /// </summary>
        public IEnumerator<TValue> GetEnumerator()
        {
            this.lockSlim.EnterReadLock();
            try
            {
                // A snapshot taken under the lock, so a foreach never walks the list as it changes.
                return this.innerList.ToList().GetEnumerator();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public int IndexOf(TValue item)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.IndexOf(item);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Searches forward from index to the end of the list, returning -1 if absent.
        /// </summary>
        public int IndexOf(TValue item, int index)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.IndexOf(item, index);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public int IndexOf(TValue item, int index, int count)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.IndexOf(item, index, count);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// index may equal Count, which appends; a negative or larger index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, TValue item)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Insert(index, item);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// collection is read under the write lock, so the same recursion rule as AddRange applies.
        /// </summary>
        public void InsertRange(int index, IEnumerable<TValue> collection)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.InsertRange(index, collection);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        public int LastIndexOf(TValue item)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.LastIndexOf(item);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Searches backward, so index is the last position considered rather than the first.
        /// </summary>
        public int LastIndexOf(TValue item, int index)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.LastIndexOf(item, index);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Covers positions index - count + 1 through index; for example index 5 with count 3
        /// checks positions 5, 4 and 3.
        /// </summary>
        public int LastIndexOf(TValue item, int index, int count)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.LastIndexOf(item, index, count);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Removes only the first equal element and returns false when none is found.
        /// </summary>
        public bool Remove(TValue value)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                return this.innerList.Remove(value);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns the number of elements removed; match runs under the write lock.
        /// </summary>
        public int RemoveAll(Predicate<TValue> match)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                return this.innerList.RemoveAll(match);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        public void RemoveAt(int index)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.RemoveAt(index);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// On a list of five, RemoveRange(1, 2) removes positions 1 and 2 and leaves three
        /// elements.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.RemoveRange(index, count);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Binds to the instance method List&lt;T&gt;.Reverse, which reverses in place, rather than
        /// the LINQ extension, which would return a reversed sequence and leave the list unchanged.
        /// </summary>
        public void Reverse()
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Reverse();
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        public void Reverse(int index, int count)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Reverse(index, count);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// ToList runs the selector now, under the read lock; returning the lazy Select would run
        /// it later without the lock, against a list that may be changing.
        /// </summary>
        public IEnumerable<TResult> Select<TResult>(Func<TValue,TResult> selector)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.Select(selector).ToList();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// The int passed to selector is each element's zero-based position at the time of this
        /// call.
        /// </summary>
        public IEnumerable<TResult> Select<TResult>(Func<TValue, int, TResult> selector)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.Select(selector).ToList();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Uses Comparer&lt;TValue&gt;.Default, so TValue must implement IComparable&lt;TValue&gt;
        /// or IComparable or InvalidOperationException is thrown; the sort is unstable, so equal
        /// elements may change order.
        /// </summary>
        public void Sort()
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Sort();
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        public void Sort(Comparison<TValue> comparison)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Sort(comparison);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        public void Sort(IComparer<TValue> comparer)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Sort(comparer);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Sorts only count elements starting at index; a null comparer falls back to the default
        /// comparer.
        /// </summary>
        public void Sort(int index, int count, IComparer<TValue> comparer)
        {
            this.lockSlim.EnterWriteLock();
            try
            {
                this.innerList.Sort(index, count, comparer);
            }
            finally
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// ToArray and ToList both return copies taken under the read lock.
        /// </summary>
        public TValue[] ToArray()
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.ToArray();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public List<TValue> ToList()
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.ToList();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns true for an empty list, since no element fails match.
        /// </summary>
        public bool TrueForAll(Predicate<TValue> match)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.TrueForAll(match);
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Materialized like Select, so the predicate runs under the read lock and the result is a
        /// fixed list.
        /// </summary>
        public IEnumerable<TValue> Where(Func<TValue,bool> predicate)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.Where(predicate).ToList();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }

        public IEnumerable<TValue> Where(Func<TValue, int, bool> predicate)
        {
            this.lockSlim.EnterReadLock();
            try
            {
                return this.innerList.Where(predicate).ToList();
            }
            finally
            {
                this.lockSlim.ExitReadLock();
            }
        }
        #endregion

        /// <summary>
        /// Non-generic callers get the same copied enumerator as the generic one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
