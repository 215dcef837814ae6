/*
 * Checks the table list view's selection: how SelectionType moves between no selection, a table
 * selection and a table-type selection, and that Add keeps each table once and in order.
 */
using TeltaTro.MelsaNex.Dialogs;
using Xunit;

namespace TeltaTro.Tests.Tables
{
    public class TlvSelectedItemsTests
    {
        [Fact]
        public void SelectionType_FollowsTablesTypeNodeAndNothing()
        {
            var selection = new TlvSelectedItems();
            var table = new TlvTableDefinition { Name = "World", Type = enTableType.TL_TAB_TYPE_NATIVE };
            Assert.Equal(enSelectionType.NO_SELECTION, selection.SelectionType);

            selection.Add(table);
            Assert.Equal(enSelectionType.TAB_SELECTION, selection.SelectionType);

            // Selecting the table type drops the selected tables, so Count reads zero.
            selection.SelectTableType();
            Assert.Equal(enSelectionType.TAB_TYPE_SELECTION, selection.SelectionType);
            Assert.Equal(0, selection.Count);

            // Adding a table again switches the selection back to a table selection.
            selection.Add(table);
            Assert.Equal(enSelectionType.TAB_SELECTION, selection.SelectionType);

            selection.RemoveAll();
            Assert.Equal(enSelectionType.NO_SELECTION, selection.SelectionType);
        }

        [Fact]
        public void Add_KeepsEachTableOnceInOrderAndIgnoresNull()
        {
            // TlvControl_Ux puts rows back that the list view has just dropped, while they are
            // still in the selection: they must not count twice.
            var selection = new TlvSelectedItems();
            var a = new TlvTableDefinition { Name = "A" };
            var b = new TlvTableDefinition { Name = "B" };

            selection.Add(b);
            selection.Add(a);
            // Adding b a second time keeps it in its first place, and null is dropped, so the list
            // stays b then a.
            selection.Add(b);
            selection.Add(null);
            Assert.Equal(new[] { b, a }, selection.SelectedTables);

            // Remove takes the table out, and Count follows.
            selection.Remove(b);
            Assert.Equal(new[] { a }, selection.SelectedTables);
            Assert.Equal(1, selection.Count);
        }
    }
}
