/*
 * Extends the designer canvas with page size and margin, item removal, cursor handling and
 * property-change notification.
 */
using System.ComponentModel;
using System.Windows;

namespace TeltaTro.MelsaNex.Controls.Layout
{
    /// <summary>
    /// The interface to the layout canvas
    /// </summary>
    public interface ILayoutCanvas : IDesignerCanvas
    {
        double PageHeight { get; set; }
        Thickness PageMargin { get; set; }
        double PageWidth { get; set; }
        event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The dispose flag lets the caller choose whether the removed item is also disposed.
        /// </summary>
        void RemoveItem(DesignerItem item, bool dispose);
        bool RemoveSelectedItems();
        void ResetDefaultCursor();
        void SaveOverrideCursor();
    }
}
