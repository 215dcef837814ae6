/*
 * Exercises the scale bar dialog against a stub controller and the ScaleBarInfo model it edits.
 * The first two tests type into the form and press OK. They check that valid input reaches the
 * controller's info in a single call, and that a width which is not a number leaves the dialog
 * open and the info untouched. The third checks ScaleBarInfo cloning, dirty tracking and disposal
 * without any form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.Stubs;
using Xunit;
using static TeltaTro.Tests.Forms.FormsTestHelper;

namespace TeltaTro.Tests.Forms
{
    [Collection("Windows Forms")]
    public class ScaleBarViewTests
    {
        [Fact]
        public void OkHandsTypedWidthUnitsAndTypeToController()
        {
            var controller = new StubScaleBarController();
            using (var view = new ScaleBarView(controller))
            {
                view.Show();
                Assert.Equal("Create Scale Bar", view.Text);
                // The combo boxes are set by index, and the asserts after OK expect those same
                // index numbers back as short values in the info.
                Find<ComboBox>(view, "paperUnitComboBox").SelectedIndex = 1;  // cm
                Find<ComboBox>(view, "groundUnitCmboBox").SelectedIndex = 1;  // km
                Find<ComboBox>(view, "typeComboBox").SelectedIndex = 2;
                // The width is typed after both units are picked, so the ground width check does
                // not depend on the dialog recomputing when a unit changes.
                Find<TextBox>(view, "paperWidthTextBox").Text = "4";

                // 4 cm at 1:50,000 is 2 km, computed by the controller as the width is typed.
                Assert.Equal(2.0, Convert.ToDouble(Find<TextBox>(view, "groundWidthTextBox").Text), 6);

                // OK should close with an OK result and call the controller exactly once, with the
                // typed text parsed into PaperWidth.
                Find<Button>(view, "okButton").PerformClick();

                Assert.Equal(DialogResult.OK, view.DialogResult);
                Assert.Equal(1, controller.OkCount);
                ScaleBarInfo info = controller.GetScaleBarInfo();
                Assert.Equal(4.0, info.PaperWidth.Value);
                Assert.Equal((short)1, info.PaperUnit.Value);
                Assert.Equal((short)1, info.GroundUnit.Value);
                Assert.Equal((short)2, info.Type.Value);
            }
        }

        [Fact]
        public void WidthThatIsNotANumberIsRefusedAndDialogStaysOpen()
        {
            var controller = new StubScaleBarController();
            using (var view = new ScaleBarView(controller))
            {
                view.Show();
                // abc does not parse as a number. OK is therefore expected to leave DialogResult
                // at None, skip the controller, and keep the paper width at its starting value of
                // 1.
                Find<TextBox>(view, "paperWidthTextBox").Text = "abc";

                Find<Button>(view, "okButton").PerformClick();

                Assert.Equal(DialogResult.None, view.DialogResult);
                Assert.Equal(0, controller.OkCount);
                Assert.Equal(1.0, controller.GetScaleBarInfo().PaperWidth.Value);
            }
        }

        [Fact]
        public void CloneCopiesValuesAndSwatchesAndStartsClean()
        {
            // All four swatches are set so that the clone has a bitmap of each kind to copy; the
            // region swatch is the one checked for a new object.
            var info = new ScaleBarInfo(new CommonAdornmentInfo())
            {
                RegionSwatch = new Bitmap(4, 4), LineSwatch = new Bitmap(4, 4),
                TextSwatch = new Bitmap(4, 4), BackgroundRegionSwatch = new Bitmap(4, 4)
            };
            info.PaperWidth.Value = 3.5;
            info.Type.Value = 2;
            info.IsTransparent.Value = true;

            // Clone returns object, hence the cast.
            var copy = (ScaleBarInfo)info.Clone();

            Assert.Equal(3.5, copy.PaperWidth.Value);
            Assert.Equal((short)2, copy.Type.Value);
            Assert.True(copy.IsTransparent.Value);
            Assert.NotSame(info.RegionSwatch, copy.RegionSwatch);
            // The nested adornment information is copied as well, not shared with the source.
            Assert.NotSame(info.AdornmentInformation.Value, copy.AdornmentInformation.Value);
            // Clone ends with Reset: the copy starts clean and from then on follows its edits.
            Assert.False(copy.Dirty);
            copy.GroundUnit.Value = 2;
            Assert.True(copy.Dirty);

            // Once the info is disposed, cloning it is expected to throw ObjectDisposedException.
            info.Dispose();
            Assert.Throws<ObjectDisposedException>(() => info.Clone());
        }
    }
}
