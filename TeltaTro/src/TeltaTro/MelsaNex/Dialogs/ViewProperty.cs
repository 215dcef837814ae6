using System.Collections.Generic;
using System.ComponentModel;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// One value of a dialog's data model. Setting a different value makes it dirty; Reset takes
    /// the current value as the clean state.
    /// </summary>
    public class ViewProperty<T> : Observable, INotifyPropertyChanged
    {
        private T _value;

        public ViewProperty()
        {
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(_value, value))
                {
                    _value = value;
                    Dirty = true;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            return _value?.ToString() ?? string.Empty;
        }
    }
}
