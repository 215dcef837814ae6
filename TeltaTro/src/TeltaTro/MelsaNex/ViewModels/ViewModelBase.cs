using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TeltaTro.MelsaNex.ViewModels
{
    /// <summary>
    /// Base class for view models.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Property changed event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null )
        {
            // Does nothing when no handler is attached. CallerMemberName supplies the calling
            // property's name when none is passed.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
