/*
 * Drives the insert-style dialog as a shown form with a stub display-props controller. One test
 * checks which style buttons appear for a layer's object kinds; the other checks how a click and
 * then Cancel change a button's swatch. Both tests build their input through PropsInfo, so every
 * swatch they compare is a bitmap made for that test.
 */
using System.Drawing;
using System.Windows.Forms;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.Stubs;
using Xunit;
using static TeltaTro.Tests.Forms.FormsTestHelper;

namespace TeltaTro.Tests.Forms
{
    /// <summary>
    /// Tests that share this collection name are run one after another by xUnit rather than in
    /// parallel.
    /// </summary>
    [Collection("Windows Forms")]
    public class LcInsertStyleTests
    {
        /// <summary>
        /// Builds props for a layer named Parcels, with its three object-kind flags taken from the
        /// arguments. Each default swatch is its own bitmap, so the tests can tell them apart with
        /// Assert.Same.
        /// </summary>
        private static LcDisplayPropsInfo PropsInfo(bool regions, bool lines, bool points)
        {
            var propsInfo = new LcDisplayPropsInfo();
            propsInfo.LayerName.Value = "Parcels";
            propsInfo.HasRegionObj = regions;
            propsInfo.HasLineObj = lines;
            propsInfo.HasPointObj = points;
            propsInfo.DefRegionSwatch = new Bitmap(8, 8);
            propsInfo.DefLineSwatch = new Bitmap(8, 8);
            propsInfo.DefPointSwatch = new Bitmap(8, 8);
            return propsInfo;
        }

        /// <summary>
        /// The two cases are a region-only layer and a layer with lines and points but no regions,
        /// so each button is checked both shown and hidden.
        /// </summary>
        [Theory]
        [InlineData(true, false, false)]
        [InlineData(false, true, true)]
        public void ShowsOnlyTheButtonsOfTheLayersObjectKinds(bool regions, bool lines, bool points)
        {
            LcDisplayPropsInfo propsInfo = PropsInfo(regions, lines, points);
            using (var view = new LcInsertStyle(propsInfo, new StubLcDisplayPropsController(propsInfo)))
            {
                // Show comes before reading Visible, since a control reports Visible as false
                // while its form is not shown.
                view.Show();
                Assert.Equal(regions, Find<Button>(view, "cmdRegionStyle").Visible);
                Assert.Equal(lines, Find<Button>(view, "cmdLineStyle").Visible);
                Assert.Equal(points, Find<Button>(view, "cmdPointStyle").Visible);
            }
        }

        [Fact]
        public void ClickAsksThePickerForItsKindAndCancelRestoresTheSwatch()
        {
            LcDisplayPropsInfo propsInfo = PropsInfo(true, true, true);
            var controller = new StubLcDisplayPropsController(propsInfo);
            using (var view = new LcInsertStyle(propsInfo, controller))
            {
                view.Show();
                var line = Find<Button>(view, "cmdLineStyle");
                Image original = line.BackgroundImage;

                // The click should ask the stub picker exactly once, for the line kind, and put
                // the layer's default line swatch on the button in place of the image it showed at
                // first.
                line.PerformClick();

                Assert.Equal(StyleSwatchType.LineSwatch, Assert.Single(controller.Picked));
                Assert.Same(propsInfo.DefLineSwatch, line.BackgroundImage);
                Assert.NotSame(original, line.BackgroundImage);

                // Cancel should put that first image back and leave the dialog with a Cancel
                // result.
                Find<Button>(view, "cmdCancel").PerformClick();

                Assert.Same(original, line.BackgroundImage);
                Assert.Equal(DialogResult.Cancel, view.DialogResult);
            }
        }
    }
}
