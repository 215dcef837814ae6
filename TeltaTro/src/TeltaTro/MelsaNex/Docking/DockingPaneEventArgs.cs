/*
 * Event data that carries an integer pane id, set once when the object is constructed.
 */
using System;

namespace TeltaTro.MelsaNex.Docking
{
    public class DockingPaneEventArgs : EventArgs
    {
        public int Id { get; private set; }

        public DockingPaneEventArgs(int id)
        {
            Id = id;
        }
    }
}
