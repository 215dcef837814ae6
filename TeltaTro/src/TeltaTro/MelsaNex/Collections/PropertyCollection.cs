using System;
using System.Collections;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Collections
{
    /// <summary>
    /// A list of observable items. It turns dirty when an item is added, inserted, replaced or
    /// removed, or when an item turns dirty; Reset resets every item and clears the flag. Dispose
    /// disposes the items it holds.
    /// </summary>
    public class PropertyCollection<T> : Observable, IList<T> where T : IObservable
    {
        private readonly List<T> _items = new List<T>();
        private bool _listChanged;
        private bool _disposed;

        public PropertyCollection()
        {
        }

        /// <summary>
        /// Raised after an item is added, inserted, replaced or removed, with its index; -1 after Clear.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        public int Count
        {
            get
            {
                CheckDispose();
                return _items.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get
            {
                CheckDispose();
                return _items[index];
            }
            set
            {
                CheckDispose();
                Unsubscribe(_items[index]);
                _items[index] = value;
                Subscribe(value);
                OnListChanged(index);
            }
        }

        public void Add(T item)
        {
            CheckDispose();
            _items.Add(item);
            Subscribe(item);
            OnListChanged(_items.Count - 1);
        }

        public void Insert(int index, T item)
        {
            CheckDispose();
            _items.Insert(index, item);
            Subscribe(item);
            OnListChanged(index);
        }

        public bool Remove(T item)
        {
            CheckDispose();
            var index = _items.IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            CheckDispose();
            var item = _items[index];
            _items.RemoveAt(index);
            Unsubscribe(item);
            OnListChanged(index);
        }

        public void Clear()
        {
            CheckDispose();
            foreach (var item in _items)
            {
                Unsubscribe(item);
            }
            _items.Clear();
            OnListChanged(-1);
        }

        public bool Contains(T item)
        {
            CheckDispose();
            return _items.Contains(item);
        }

        public int IndexOf(T item)
        {
            CheckDispose();
            return _items.IndexOf(item);
        }

        /// <summary>
        /// The zero-based position of the item in the list, as it is displayed; -1 if absent.
        /// </summary>
        public int DisplayIndex(T item)
        {
            return IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            CheckDispose();
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            CheckDispose();
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Resets every item and takes the current list as the clean state.
        /// </summary>
        public override void Reset()
        {
            CheckDispose();
            foreach (var item in _items)
            {
                item.Reset();
            }
            _listChanged = false;
            base.Reset();
        }

        /// <summary>
        /// Throw an exception if dispose has been called.
        /// </summary>
        protected void CheckDispose()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("PropertyCollection");
            }
        }

        /// <summary>
        /// Only Dispose() marks the list disposed: a finalizer of a container that still holds the
        /// list may run after the list's own and walk its items.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                try
                {
                    if (disposing)
                    {
                        foreach (var item in _items)
                        {
                            Unsubscribe(item);
                            item.Dispose();
                        }
                        _items.Clear();
                        _disposed = true;
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        private void Subscribe(T item)
        {
            if (item != null)
            {
                item.DirtyChanged += Item_DirtyChanged;
            }
        }

        private void Unsubscribe(T item)
        {
            if (item != null)
            {
                item.DirtyChanged -= Item_DirtyChanged;
            }
        }

        private void OnListChanged(int index)
        {
            _listChanged = true;
            Dirty = true;
            ListChanged?.Invoke(this, new ListChangedEventArg(index));
        }

        /// <summary>
        /// An item turning dirty makes the list dirty; the list turns clean again only when neither
        /// the list itself nor any item has changed.
        /// </summary>
        private void Item_DirtyChanged(object sender, EventArgs e)
        {
            if (sender is IObservable observable && observable.Dirty)
            {
                Dirty = true;
            }
            else if (!_listChanged && !_items.Exists(item => item != null && item.Dirty))
            {
                Dirty = false;
            }
        }
    }
}
