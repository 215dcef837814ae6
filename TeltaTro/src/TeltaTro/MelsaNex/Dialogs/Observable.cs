/*
 * Tracks a dirty flag and raises DirtyChanged when it changes. Between StartUpdate and EndUpdate
 * changes are silent, and at the end one event is raised only if the flag differs from its value
 * at StartUpdate. EndUpdate(true) instead resets the flag without raising the event. Calls don't
 * nest: a second StartUpdate overwrites the saved value. Dispose detaches every handler that was
 * added through the event.
 */
using System;
using System.Collections.Generic;

namespace TeltaTro.MelsaNex.Dialogs
{
    public abstract class Observable : IObservable, IDisposable
    {
        private bool _dirty;
        private bool _savedDirty;
        private bool _updating;

        protected Observable() { }

        #region IObservable

        public bool Dirty
        {
            get { return _dirty; }
            protected set
            {
                // Setting the same value raises nothing; while updating, the change is only
                // stored.
                if (_dirty != value)
                {
                    _dirty = value;
                    if (!_updating)
                    {
                        RaiseDirtyChangedEvent();
                    }
                }
            }
        }

        public bool Updating
        {
            get { return _updating; }
        }

        private EventHandler _dirtyChanged;
        /// <summary>
        /// Keeps each added handler so Dispose can remove them; after Dispose it is null, and add
        /// and remove then change only the delegate.
        /// </summary>
        private List<EventHandler> _handlers = new List<EventHandler>();
        public event EventHandler DirtyChanged
        {
            add
            {
                _dirtyChanged += value;
                _handlers?.Add(value);
            }
            remove
            {
                _dirtyChanged -= value;
                _handlers?.Remove(value);
            }
        }

        #endregion IObservable

        #region API

        public virtual void Reset()
        {
            // Sets the field directly, so no event is raised.
            _dirty = false;
        }

        public void StartUpdate()
        {
            _savedDirty = _dirty;
            _updating = true;
        }

        public void EndUpdate(bool reset)
        {
            _updating = false;
            if (reset)
            {
                Reset();
            }
            else
            {
                // For example, false at StartUpdate, then true and false again during the update,
                // raises nothing.
                if (_dirty != _savedDirty)
                {
                    RaiseDirtyChangedEvent();
                }
            }
        }

        public void EndUpdate()
        {
            EndUpdate(false);
        }

        protected void RaiseDirtyChangedEvent()
        {
            _dirtyChanged?.Invoke(this, new EventArgs());
        }

        #endregion API

        #region IDisposable

        private bool _disposed;

        /// <summary>
        /// Disposes of resources in use.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deconstructs (Finalizes) this object.
        /// </summary>
        ~Observable()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes of resources in use.
        /// </summary>
        /// <param name="disposing">True means this is user code; if it is not, this is being Finalized.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only on an explicit Dispose; the finalizer just marks the object as
                    // disposed.
                    foreach (EventHandler handler in _handlers)
                    {
                        _dirtyChanged -= handler;
                    }
                    _handlers.Clear();
                    _handlers = null;
                }
                _disposed = true;
            }
        }

        #endregion IDisposable
    }
}
