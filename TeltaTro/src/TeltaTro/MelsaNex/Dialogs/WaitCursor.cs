/*
 * Sets the WPF mouse override cursor for the life of a using block, with nested instances sharing
 * one static stack so each Dispose restores the cursor pushed before it, or clears the override
 * when none remain.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class WaitCursor : IDisposable
    {
        #region Members

        /// <summary>
        /// Shared by every instance; its top entry is the cursor that should be showing.
        /// </summary>
        private static Stack<Cursor> s_Stack = new Stack<Cursor>();
        private bool _disposed;

        #endregion Members

        #region Constructors

        public WaitCursor() : this(Cursors.Wait)
        {
        }

        public WaitCursor(Cursor changeToCursor)
        {
            s_Stack.Push(changeToCursor);
            if (Mouse.OverrideCursor != changeToCursor)
            {
                Mouse.OverrideCursor = changeToCursor;
            }
        }

        #endregion Constructors

        ~WaitCursor()
        {
            // Passes false, so finalization leaves the stack and the cursor unchanged.
            Dispose(false);
        }

        /// <summary>
        /// Disposes the wait cursor, effectively turning it off.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the wait cursor, effectively turning it off.
        /// </summary>
        /// <param name="isDisposing">True if disposing is occuring.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Stops a repeated Dispose from popping an entry pushed by another instance.
            if (_disposed)
            {
                return;
            }
            if (isDisposing)
            {
                // Pop removes the top entry whichever instance pushed it, so instances must be
                // disposed in reverse order of creation: after A(Wait) then B(Hand), disposing B
                // pops Hand and Peek gives Wait.
                s_Stack.Pop();
                Cursor curCursor = (s_Stack.Count > 0 ? s_Stack.Peek() : null);
                if (curCursor != Mouse.OverrideCursor)
                {
                    Mouse.OverrideCursor = curCursor;
                }
            }
            _disposed = true;
        }
    }
}
