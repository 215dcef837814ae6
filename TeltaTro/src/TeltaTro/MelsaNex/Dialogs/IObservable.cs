using System;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// An object that needs to be refreshed if something changes
    /// </summary>
    public interface IObservable : IDisposable
    {
        /// <summary>
        /// Either call init or set dirty to false.
        /// </summary>
        bool Dirty { get; }

        /// <summary>
        /// Supports indicating whether the underlying element has been
        /// changed so a new one must be passed into the Init method
        /// </summary>
        event EventHandler DirtyChanged;

        /// <summary>
        /// Indicate that the last DirtyChanged event has been processed
        /// </summary>
        void Reset();
    }
}
