/*
 * Shows LcHotlinkPropsView over the stub hotlink controller and drives its grid, buttons and boxes
 * as a user would. Each test takes the controller's LcHotlinkPropsInfo before building the view
 * and inspects that same object after the view is disposed, so the edits are checked in it rather
 * than only in the controls.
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
    public class LcHotlinkPropsViewTests
    {
        [Fact]
        public void EditsReachTheControllersDefinitions()
        {
            var controller = new StubLcHotlinkPropsController();  // PhotoPath (objects), DocPath (labels)
            LcHotlinkPropsInfo info = controller.GetHotlinkInfo();
            using (var view = new LcHotlinkPropsView(controller))
            {
                view.Show();
                var grid = Find<ListView>(view, "lvHLGrid");
                var fileName = Find<ComboBox>(view, "cboHLFileName");

                // Add appends a third row, choosing Url fills its expression, Objects sets its
                // mode, and Up moves it to index 1. DocPath ends up at index 2, and that is the
                // row removed, leaving PhotoPath then Url.
                Find<Button>(view, "btnHLAdd").PerformClick();
                fileName.SelectedIndex = fileName.Items.IndexOf("Url");
                Find<RadioButton>(view, "rbtnHLObjects").PerformClick();
                Find<Button>(view, "btnHLUp").PerformClick();
                grid.Items[2].Selected = true;
                Find<Button>(view, "btnHLRemove").PerformClick();
                Find<CheckBox>(view, "chkHLSaveOptions").Checked = true;
                Find<Button>(view, "btnHLOk").PerformClick();

                Assert.Equal(DialogResult.OK, view.DialogResult);
                Assert.Equal(new[] { "PhotoPath", "Url" }, grid.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
            // The info object itself has changed: its definitions match the grid, the save-options
            // box set SaveMetadata, and the added row is enabled and in object mode.
            Assert.True(info.SaveMetadata.Value);
            Assert.Equal(new[] { "PhotoPath", "Url" }, info.Definitions.Select(d => d.Expression.Value));
            Assert.Equal(HotlinkMode.OBJ, info.Definitions[1].Mode.Value);
            Assert.True(info.Definitions[1].Enabled.Value);
        }

        [Fact]
        public void AliasComboLeftWithNoEntryKeepsTheDefinitions()
        {
            var controller = new StubLcHotlinkPropsController();
            LcHotlinkPropsInfo info = controller.GetHotlinkInfo();
            string alias = info.Definitions[0].Alias.Value;
            using (var view = new LcHotlinkPropsView(controller))
            {
                view.Show();

                // Setting SelectedIndex to -1 changes the selection without picking an item, and
                // the first definition's alias must stay as it was.
                Find<ComboBox>(view, "cboHLAliasExpr").SelectedIndex = -1;
            }
            Assert.Equal(alias, info.Definitions[0].Alias.Value);
        }

        [Fact]
        public void RemoveWithNothingSelectedChangesNothing()
        {
            var controller = new StubLcHotlinkPropsController();
            LcHotlinkPropsInfo info = controller.GetHotlinkInfo();
            using (var view = new LcHotlinkPropsView(controller))
            {
                view.Show();
                var grid = Find<ListView>(view, "lvHLGrid");
                grid.SelectedItems.Clear();

                Find<Button>(view, "btnHLRemove").PerformClick();

                Assert.Equal(2, grid.Items.Count);
            }
            // With no row selected, Remove leaves both the grid and the controller's definitions
            // at two entries.
            Assert.Equal(2, info.Definitions.Count);
        }
    }
}
