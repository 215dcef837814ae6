using System;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Collections
{
    /// <summary>
    /// Applications that classes would need to maintain events, properties, or collections
    /// instead of deriving from Observable can derive from PropertyContainer and 
    /// add their events, properties, and collections of which they must insure to
    /// call PropertyContainers Reset in their own implementation of Rest and 
    /// Dirty respectively.  This is suggested over repeating the memebers in 
    /// Observable, and PropertyCollection so that the tightly couples code
    /// DirtyHandler, GraphicsMode, IListenable, and LayerList can contiue to be 
    /// in Observable for now
    /// </summary>
    public abstract class PropertyContainer : Observable
    {
        #region Fields

        /// <summary>
        /// Holds every ViewProperty and PropertyCollection created through this container. Their
        /// combined dirty state drives Dirty. This is null after disposal.
        /// </summary>
        private PropertyCollection<IObservable> _propertyList;

        /// <summary>
        /// True while property_DirtyChanged is attached to the items in _propertyList.
        /// </summary>
        private bool _subscribed = false;
        private bool _disposed = false;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the PropertyContainer class.
        /// </summary>
        public PropertyContainer()
        {
            _propertyList = new PropertyCollection<IObservable>();
            SubscribeDirtyChanged(true);
        }

        /// <summary>
        /// Finalizer in case disposed called out of order.
        /// </summary>
        ~PropertyContainer()
        {
            if (_subscribed)
            {
                SubscribeDirtyChanged(false);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Throw an exception if dispose has been called.
        /// </summary>
        protected void CheckDispose()
        {
            if (_disposed)
            {
                throw new System.ObjectDisposedException("PropertyContainer");
            }
        }

        /// <summary>
        /// Override the Dispose method for proper cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // On the first call, the base Dispose runs even if unsubscribing or clearing throws.
            if (!_disposed)
            {
                try
                {
                    if (disposing)
                    {
                        if (_subscribed)
                        {
                            SubscribeDirtyChanged(false);
                        }
                        _propertyList.Clear();
                    }

                    // Set to null to release reference to the container.
                    _propertyList = null;

                    _disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// Create a viewproperty that will register with the PropertyContainer
        /// to keep it Dirty and Reset in sync etc.
        /// </summary>
        protected TeltaTro.MelsaNex.Dialogs.ViewProperty<T> CreateViewProperty<T>()
        {
            var item = new TeltaTro.MelsaNex.Dialogs.ViewProperty<T>();
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Create a PropertyCollection that will register with the PropertyContainer
        /// to keep it Dirty and Reset in sync etc.
        /// </summary>
        protected PropertyCollection<T> CreatePropertyCollection<T>() where T : IObservable
        {
            PropertyCollection<T> coll = new PropertyCollection<T>();
            this.Add(coll);
            return coll;
        }

        /// <summary>
        /// Add an observable item to the item list and mark the container dirty if the item is dirty.
        /// </summary>
        protected void Add(TeltaTro.MelsaNex.Dialogs.IObservable observableItem)
        {
            _propertyList.Add(observableItem);
            if (_subscribed)
            {
                observableItem.DirtyChanged += new EventHandler(property_DirtyChanged);
            }
            // An item that is already dirty makes the container dirty at once. Adding a clean item
            // never clears Dirty.
            if (observableItem.Dirty)
            {
                Dirty = true;
            }
        }

        /// <summary>
        /// Remove an observable item from the item list.
        /// </summary>
        protected void Remove(TeltaTro.MelsaNex.Dialogs.IObservable observableItem)
        {
            _propertyList.Remove(observableItem);
        }

        #endregion

        #region IDirty Members

        /// <summary>
        /// Reset all the observable itmes in the container.
        /// </summary>
        public override void Reset()
        {
            CheckDispose();
            base.Reset();
            // Handlers are detached while the items reset, so their DirtyChanged events during the
            // reset don't change this container's Dirty. They are attached again afterwards. The
            // base reset runs first, and Reset throws after disposal.
            SubscribeDirtyChanged(false);
            foreach (IObservable item in _propertyList)
            {
                item.Reset();
            }
            if (!_subscribed) SubscribeDirtyChanged(true);
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Subscribe to the dirty changed event on all of the observable items.
        /// </summary>
        private void SubscribeDirtyChanged(bool subscribe)
        {
            // A call that matches the current state does nothing, so handlers are never attached
            // twice. Removal uses a new delegate for the same method, which equals the one added.
            if (!_subscribed & subscribe)
            {
                foreach (IObservable item in _propertyList)
                {
                    item.DirtyChanged += new EventHandler(property_DirtyChanged);
                }
                _subscribed = true;
            }
            else if (_subscribed & !subscribe)
            {
                foreach (IObservable item in _propertyList)
                {
                    item.DirtyChanged -= new EventHandler(property_DirtyChanged);
                }
                _subscribed = false;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event handler for the DirtyChanged event on one of the observable items.
        /// When a dirty item is found, the Dirty flag will be set on this overall 
        /// container.
        /// </summary>
        private void property_DirtyChanged(object sender, EventArgs e)
        {
            IObservable observable = sender as IObservable;
            if (observable != null)
            {
                // Any item turning dirty makes the container dirty. Otherwise the container is
                // cleared only when no item is dirty, so it stays dirty while any other item still
                // is.
                if (observable.Dirty & !this.Dirty)
                {
                    this.Dirty = true;
                }
                else
                {
                    bool found = false;
                    foreach (IObservable item in _propertyList)
                    {
                        if (item.Dirty)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found & this.Dirty)
                    {
                        this.Dirty = false;
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// The EventArg for property collection
    /// </summary>
    public class ListChangedEventArg : EventArgs
    {
        private int _index = -1;

        public ListChangedEventArg(int index)
        {
            this._index = index;
        }

        public int Index
        {
            get { return _index; }
        }
    }
}
