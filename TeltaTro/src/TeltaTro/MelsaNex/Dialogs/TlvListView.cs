/*
 * Keeps the shared selection in step with the list's rows and opens the controller's context menu
 * on a right-click. TlvParent and tlvSelectedItems must both be set before the first selection
 * change or click, because both are used without a null check.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The flat list of TlvControl (shown while grouping by type is off). It writes its selection
    /// into tlvSelectedItems.
    /// </summary>
    public class TlvListView : ListView
    {
        public TlvControl TlvParent { get; set; }

        public TlvSelectedItems tlvSelectedItems { get; set; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Removals run before additions. A non-table item casts to null, and Add ignores null.
            foreach (var removed in e.RemovedItems)
            {
                tlvSelectedItems.Remove(removed as TlvTableDefinition);
            }
            foreach (var added in e.AddedItems)
            {
                tlvSelectedItems.Add(added as TlvTableDefinition);
            }
            TlvParent.TlvController?.EnableMenuItems();
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (tlvSelectedItems.Count > 0)
            {
                TlvParent.TlvController.ShowContextMenus(new Point(0, 0));
            }
        }
    }
}
