// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Livet
{
    /// <summary>
    /// A list that tells its changes (INotifyCollectionChanged) and may be used from several threads:
    /// every access takes a lock; enumeration walks a copy; the events are raised outside the lock.
    /// </summary>
    /// <typeparam name="T">the item type</typeparam>
    public class ObservableSynchronizedCollection<T> : IList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>The items.</summary>
        private readonly List<T> m_items = new List<T>();

        /// <summary>Lock of m_items.</summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// Raised after an item was added, removed, replaced or the list cleared.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raised after Count or the indexer changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor: an empty list.
        /// </summary>
        public ObservableSynchronizedCollection()
        {
        }

        /// <summary>
        /// Constructor: a list holding the given items.
        /// </summary>
        public ObservableSynchronizedCollection(IEnumerable<T> collection)
        {
            m_items.AddRange(collection);
        }

        /// <summary>
        /// The number of items.
        /// </summary>
        public int Count
        {
            get
            {
                lock (m_lock)
                {
                    return m_items.Count;
                }
            }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The item at an index.
        /// </summary>
        public T this[int index]
        {
            get
            {
                lock (m_lock)
                {
                    return m_items[index];
                }
            }
            set
            {
                T oldItem;
                lock (m_lock)
                {
                    oldItem = m_items[index];
                    m_items[index] = value;
                }
                OnPropertyChanged("Item[]");
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem, index));
            }
        }

        /// <summary>
        /// Adds an item at the end.
        /// </summary>
        public void Add(T item)
        {
            int index;
            lock (m_lock)
            {
                index = m_items.Count;
                m_items.Add(item);
            }
            OnAdded(item, index);
        }

        /// <summary>
        /// Inserts an item at an index.
        /// </summary>
        public void Insert(int index, T item)
        {
            lock (m_lock)
            {
                m_items.Insert(index, item);
            }
            OnAdded(item, index);
        }

        /// <summary>
        /// Removes an item; false when it is not in the list.
        /// </summary>
        public bool Remove(T item)
        {
            int index;
            lock (m_lock)
            {
                index = m_items.IndexOf(item);
                if (index < 0)
                {
                    return false;
                }
                m_items.RemoveAt(index);
            }
            OnRemoved(item, index);
            return true;
        }

        /// <summary>
        /// Removes the item at an index.
        /// </summary>
        public void RemoveAt(int index)
        {
            T item;
            lock (m_lock)
            {
                item = m_items[index];
                m_items.RemoveAt(index);
            }
            OnRemoved(item, index);
        }

        /// <summary>
        /// Removes every item.
        /// </summary>
        public void Clear()
        {
            lock (m_lock)
            {
                m_items.Clear();
            }
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Whether the list holds an item.
        /// </summary>
        public bool Contains(T item)
        {
            lock (m_lock)
            {
                return m_items.Contains(item);
            }
        }

        /// <summary>
        /// The index of an item, -1 when it is not in the list.
        /// </summary>
        public int IndexOf(T item)
        {
            lock (m_lock)
            {
                return m_items.IndexOf(item);
            }
        }

        /// <summary>
        /// Copies the items into an array.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (m_lock)
            {
                m_items.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Enumerates a copy of the items taken under the lock.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            List<T> copy;
            lock (m_lock)
            {
                copy = new List<T>(m_items);
            }
            return copy.GetEnumerator();
        }

        /// <summary>
        /// Enumerates a copy of the items taken under the lock.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Tells that an item was added.
        /// </summary>
        private void OnAdded(T item, int index)
        {
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Tells that an item was removed.
        /// </summary>
        private void OnRemoved(T item, int index)
        {
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        /// <summary>
        /// Raises CollectionChanged.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises PropertyChanged.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
