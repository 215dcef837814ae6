/*
 * Observable collection whose change notifications can be held back: while SuspendSelectionChanged
 * is true, each change is only recorded, and switching it off sends one Reset notification if
 * anything changed meanwhile.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace TeltaTro.MelsaNex.Controls
{
    public class ObservableCollectionWithSuspendChanged<T> : ObservableCollection<T>
    {
        protected bool _selectionChangeSuspended;
        protected bool _selectionChanged;

        public bool SuspendSelectionChanged
        {
            get
            {
                return _selectionChangeSuspended;
            }
            // Any set clears the recorded flag; a Reset tells listeners to reread the whole list
            // instead of replaying each held change.
            set
            {
                _selectionChangeSuspended = value;
                if (!value && _selectionChanged)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                _selectionChanged = false;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_selectionChangeSuspended)
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                _selectionChanged = true;
            }
        }
    }
}
