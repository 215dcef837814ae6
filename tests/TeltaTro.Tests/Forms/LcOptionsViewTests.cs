/*
 * Checks that the layer-control options dialog reads and writes the LcOptionsInfo handed out by
 * the stub controller. One test flips every toggle, picks the collapse map choice, presses Help
 * and OK, and then reads the shared info after the view is disposed. The other sets the two map
 * flags before opening and checks which radio button comes up checked.
 */
using System.Windows.Forms;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.Stubs;
using Xunit;
using static TeltaTro.Tests.Forms.FormsTestHelper;

namespace TeltaTro.Tests.Forms
{
    [Collection("Windows Forms")]
    public class LcOptionsViewTests
    {
        [Fact]
        public void TogglesWriteTheControllersOptionsInfo()
        {
            // The info is taken before the view is built, and the asserts after the using block
            // read it, so they pass only if the view writes into this same instance.
            var controller = new StubLcOptionsController();
            LcOptionsInfo info = controller.GetOptionsInfo();
            using (var view = new LcOptionsView(controller))
            {
                view.Show();
                Find<CheckBox>(view, "checkBoxConfirmLayer").Checked = false;
                Find<CheckBox>(view, "checkBoxToolTips").Checked = false;
                Find<CheckBox>(view, "checkBoxShowIcons").Checked = false;
                Find<CheckBox>(view, "checkBoxShowFriendlyNames").Checked = true;
                Find<CheckBox>(view, "checkBoxReadFriendlyNamesFromTabFile").Checked = true;
                // PerformClick checks the radio as a user click would, and the asserts below
                // expect that to set collapse and clear hide.
                Find<RadioButton>(view, "radioCollapseInactiveMaps").PerformClick();
                // Help is pressed once before OK, so the controller's help counter should end at
                // exactly one.
                Find<Button>(view, "buttonHelp").PerformClick();
                Find<Button>(view, "buttonOK").PerformClick();

                Assert.Equal(DialogResult.OK, view.DialogResult);
            }
            Assert.False(info.ConfirmLayerRemoval.Value);
            Assert.False(info.ShowToolTips.Value);
            Assert.False(info.ShowLayerTypeIcons.Value);
            Assert.True(info.ShowFriendlyNames.Value);
            Assert.True(info.ReadFriendlyNameFromTabFile.Value);
            Assert.True(info.CollapseInactiveMaps.Value);
            Assert.False(info.HideInactiveMaps.Value);
            Assert.Equal(1, controller.HelpCount);
        }

        /// <summary>
        /// The cases map flag pairs to radios: hide wins when both flags are set, collapse alone
        /// picks collapse, and neither flag picks show all.
        /// </summary>
        [Theory]
        [InlineData(true, true, "radioHideInactive")]
        [InlineData(false, true, "radioCollapseInactiveMaps")]
        [InlineData(false, false, "radioShowAllMaps")]
        public void OpeningShowsTheMapChoiceWithoutWritingBack(bool hide, bool collapse, string checkedRadio)
        {
            var controller = new StubLcOptionsController();
            LcOptionsInfo info = controller.GetOptionsInfo();
            info.HideInactiveMaps.Value = hide;
            info.CollapseInactiveMaps.Value = collapse;
            // The view is never shown here, so the checked radio has to come from the constructor
            // alone.
            using (var view = new LcOptionsView(controller))
            {
                Assert.True(Find<RadioButton>(view, checkedRadio).Checked);
            }
            // Hide and collapse both set stay as they were: loading the radios writes nothing.
            Assert.Equal(hide, info.HideInactiveMaps.Value);
            Assert.Equal(collapse, info.CollapseInactiveMaps.Value);
        }
    }
}
