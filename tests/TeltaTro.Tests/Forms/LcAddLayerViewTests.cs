/*
 * Shows LcAddLayerView over the stub add-layer controller and checks which tables reach the
 * controller when the dialog closes with OK, whether through the OK button or a double-click on
 * the table list. The controller is read only after the using block has disposed the view.
 */
using System.Linq;
using System.Windows.Forms;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.Stubs;
using Xunit;
using static TeltaTro.Tests.Forms.FormsTestHelper;

namespace TeltaTro.Tests.Forms
{
    [Collection("Windows Forms")]
    public class LcAddLayerViewTests
    {
        [Fact]
        public void OkHandsThePreselectedFirstTable()
        {
            var controller = new StubLcAddLayerController();
            using (var view = new LcAddLayerView(controller))
            {
                view.Show();
                // With the list left untouched, OK hands over the first table, which the view
                // selects when it opens.
                Find<Button>(view, "cmdOK").PerformClick();

                Assert.Equal(DialogResult.OK, view.DialogResult);
            }
            Assert.Equal(new[] { "Cities" }, controller.GetSelectedTables().Select(t => t.Name));
        }

        [Fact]
        public void DoubleClickHandsEachSelectedTableAndCloses()
        {
            var controller = new StubLcAddLayerController();
            using (var view = new LcAddLayerView(controller))
            {
                view.Show();
                var list = Find<ListBox>(view, "lstLayers");
                Assert.Equal("Rivers", list.GetItemText(list.Items[1]));
                // The selection is cleared first so that only rows 1 and 3 are selected; the
                // double-click hands them over in list order and closes the dialog with OK.
                list.ClearSelected();
                list.SetSelected(1, true);
                list.SetSelected(3, true);

                DoubleClick(list);

                Assert.Equal(DialogResult.OK, view.DialogResult);
            }
            Assert.Equal(new[] { "Rivers", "Highways" }, controller.GetSelectedTables().Select(t => t.Name));
        }
    }
}
