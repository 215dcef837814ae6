/*
 * Drives GridlinePropertiesViewModel against a fake controller that returns fixed data and records
 * which controller method ran and with what arguments. The view model is built either for a new
 * gridline, taking the map projection and default spacing from the controller, or for an existing
 * one from a projection and two spacings. OnDialogApplyOk then calls CreateGridline,
 * CreateAutoSpacedGridline or UpdateGridline. Tests set the text properties as the dialog's boxes
 * would and read HasErrors and GetErrors. Latitude/longitude maps that do not use decimal degrees
 * have degree, minute and second boxes, and their values are sent combined as decimal degrees.
 */
using System.Collections.Generic;
using System.Linq;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Models;
using TeltaTro.MelsaNex.ViewModels;
using Xunit;

namespace TeltaTro.Tests.Dialogs
{
    /// <summary>
    /// The view model that GridlineProperties builds from its controller; OK and Preview call OnDialogApplyOk.
    /// </summary>
    public class GridlinePropertiesViewModelTests
    {
        /// <summary>
        /// This string is sent unchanged as the coordSys argument, so tests compare it by string
        /// equality.
        /// </summary>
        private const string MapCoordSys = "CoordSys Earth Projection 8, 104, \"m\", 3, 0, 0.9996, 500000, 0";

        /// <summary>Answers with plain data and records the calls the view model makes.</summary>
        private class FakeGridlineController : IGridlineController
        {
            /// <summary>
            /// GetCoordinateSystemForMap returns this field, and the view model's default
            /// projection comes from it.
            /// </summary>
            public CoordinateSystem MapSystem;
            public bool DecimalDegrees;
            /// <summary>
            /// SelectProjection returns this field; it is left null in the first half of the
            /// choose-another test, where the view model falls back to the map projection.
            /// </summary>
            public CoordinateSystem Picked;
            public readonly List<string> Calls = new List<string>();
            public object[] LastArgs;

            public void OpenNewGridlineDialog() { }
            public void OpenGridlinePropertiesDialog(System.IntPtr windowId, int selectedLayerNumber) { }
            public CoordinateSystem SelectProjection() { Calls.Add("SelectProjection"); return Picked; }

            public void CreateGridline(int winId, double horizontalSpacing, double verticalSpacing, double horizontalMinSpacing, string horizontalMinSpacingUnits,
                double verticalMinSpacing, string verticalMinSpacingUnits, string coordSys)
            {
                Calls.Add("CreateGridline");
                LastArgs = new object[] { winId, horizontalSpacing, verticalSpacing, horizontalMinSpacing, horizontalMinSpacingUnits, verticalMinSpacing, verticalMinSpacingUnits, coordSys };
            }

            public void CreateAutoSpacedGridline(int winId, string coordSys, double horizontalSpacing, double verticalSpacing, string horizontalSpacingUnits, string verticalSpacingUnits)
            {
                Calls.Add("CreateAutoSpacedGridline");
                LastArgs = new object[] { winId, coordSys, horizontalSpacing, verticalSpacing, horizontalSpacingUnits, verticalSpacingUnits };
            }

            public bool UpdateGridline(int windId, int layerId, double horizontalSpacing, double verticalSpacing, double horizontalMinSpacing, string horizontalMinSpacingUnits,
                double verticalMinSpacing, string verticalMinSpacingUnits, bool useAutoSpacing)
            {
                Calls.Add("UpdateGridline");
                LastArgs = new object[] { windId, layerId, horizontalSpacing, verticalSpacing, horizontalMinSpacing, horizontalMinSpacingUnits, verticalMinSpacing, verticalMinSpacingUnits, useAutoSpacing };
                return true;
            }

            /// <summary>
            /// The fixed defaults 1000 and 500 become a new gridline's initial spacing text, "1000"
            /// and "500".
            /// </summary>
            public bool GetDefaultSpacing(int winId, string coordSys, out double horizontalSpacing, out double verticalSpacing)
            {
                horizontalSpacing = 1000;
                verticalSpacing = 500;
                return true;
            }

            /// <summary>
            /// Any call throws, so these tests pass only while the view model takes an existing
            /// gridline's values from its constructor and never asks the controller for them.
            /// </summary>
            public Gridline GetGridline(int winId, int layerId) => throw new System.NotSupportedException();
            public CoordinateSystem GetCoordinateSystemForMap(int winId) => MapSystem;
            public bool IsMapUsingDecimalDegrees(int winId) => DecimalDegrees;
            public void OpenGridlineDialogHelp(int helpArticle) { Calls.Add("Help " + helpArticle); }
            /// <summary>
            /// Millimetres is the paper unit preference, and it shows up as the default unit for
            /// minimum spacing and auto spacing.
            /// </summary>
            public OnScreenUnit GetPaperUnitPreference() => OnScreenUnit.PaperUnitList.Find(u => u.UnitType == PaperUnits.Millimeters);
        }

        private static FakeGridlineController Projected() =>
            new FakeGridlineController { MapSystem = new CoordinateSystem("UTM 31", MapCoordSys, false, "m") };

        /// <summary>
        /// decimalDegrees feeds IsMapUsingDecimalDegrees, which decides between the
        /// degree/minute/second boxes and the plain spacing boxes.
        /// </summary>
        private static FakeGridlineController LatLong(bool decimalDegrees = false) =>
            new FakeGridlineController { MapSystem = new CoordinateSystem("Longitude / Latitude", "CoordSys Earth Projection 1, 104", true, "degrees"), DecimalDegrees = decimalDegrees };

        /// <summary>
        /// MbString is the unit text the controller receives, compared here against the recorded
        /// arguments.
        /// </summary>
        private static string Millimeters => OnScreenUnit.PaperUnitList.Find(u => u.UnitType == PaperUnits.Millimeters).MbString;

        [Fact]
        public void NewGridlineWithTypedSpacingReachesCreateGridline()
        {
            var controller = Projected();
            var vm = new GridlinePropertiesViewModel(controller);
            Assert.Equal(new[] { "1000", "500" }, new[] { vm.HorizontalSpacingAsString, vm.VerticalSpacingAsString });

            vm.HorizontalSpacingAsString = "250";
            vm.VerticalSpacingAsString = "125.5";
            vm.OnDialogApplyOk();

            Assert.Equal(new[] { "CreateGridline" }, controller.Calls);
            // A view model built without a window sends -1 as the window id; the 0.25 minimum
            // spacings in millimetres are defaults the test never sets.
            Assert.Equal(new object[] { -1, 250.0, 125.5, 0.25, Millimeters, 0.25, Millimeters, MapCoordSys }, controller.LastArgs);
            Assert.False(vm.HasErrors);
        }

        /// <summary>
        /// The expected value is degrees + minutes/60 + seconds/3600: 10 + 30/60 = 10.5, 0 + 0 +
        /// 36/3600 = 0.01, and 2 + 15/60 = 2.25.
        /// </summary>
        [Theory]
        [InlineData("10", "30", "0", 10.5)]
        [InlineData("0", "0", "36", 0.01)]
        [InlineData("2", "15", "0", 2.25)]
        public void LatLongSpacingInDegreesMinutesSecondsIsSentAsDecimalDegrees(string degrees, string minutes, string seconds, double expected)
        {
            var controller = LatLong();
            var vm = new GridlinePropertiesViewModel(controller);
            Assert.True(vm.UseDegreeMinutesSecondsFormat);

            vm.HorizontalDegreesAsString = degrees;
            vm.HorizontalMinutesAsString = minutes;
            vm.HorizontalSecondsAsString = seconds;
            vm.OnDialogApplyOk();

            Assert.Equal("CreateGridline", controller.Calls.Single());
            // The comparison is to six decimal places because the divisions can leave rounding
            // error; the untouched vertical spacing is sent as 10 degrees, not the controller's
            // 500.
            Assert.Equal(expected, (double)controller.LastArgs[1], 6);
            Assert.Equal(10.0, (double)controller.LastArgs[2], 6);
        }

        [Fact]
        public void ExistingLatLongGridlineIsSplitIntoDegreesMinutesSecondsAndUpdated()
        {
            var controller = LatLong();
            var projection = new CoordinateSystem("Longitude / Latitude", "CoordSys Earth Projection 1, 104", true, "degrees");
            // For an existing gridline, 2.5 degrees splits into 2, 30 and 0, and 0.75 splits into
            // 0, 45 and 0.
            var vm = new GridlinePropertiesViewModel(controller, projection, 2.5, 0.75);

            Assert.Equal(new[] { "2", "30", "0" }, new[] { vm.HorizontalDegreesAsString, vm.HorizontalMinutesAsString, vm.HorizontalSecondsAsString });
            Assert.Equal(new[] { "0", "45", "0" }, new[] { vm.VerticalDegreesAsString, vm.VerticalMinutesAsString, vm.VerticalSecondsAsString });

            vm.OnDialogApplyOk();

            Assert.Equal("UpdateGridline", controller.Calls.Single());
            // UpdateGridline gets the same decimal degrees back, -1 for both the window and layer
            // ids, and false for useAutoSpacing in the ninth argument.
            Assert.Equal(new object[] { -1, -1, 2.5, 0.75 }, controller.LastArgs.Take(4));
            Assert.False((bool)controller.LastArgs[8]);
        }

        [Fact]
        public void DecimalDegreeMapUsesTheLinearSpacingBoxes()
        {
            var controller = LatLong(decimalDegrees: true);
            var vm = new GridlinePropertiesViewModel(controller);
            Assert.False(vm.UseDegreeMinutesSecondsFormat);

            // On a decimal-degree map the 40 typed in the degree box has no effect, and the 0.5
            // from the linear box is sent.
            vm.HorizontalDegreesAsString = "40";
            vm.HorizontalSpacingAsString = "0.5";
            vm.OnDialogApplyOk();

            Assert.Equal(0.5, (double)controller.LastArgs[1], 6);
        }

        /// <summary>
        /// Each case breaks one rule: non-numeric, empty or negative spacing; a vertical spacing of
        /// 40075001; 361 horizontal or 181 vertical degrees; 61 minutes; unparsable seconds; and an
        /// auto spacing of 0.4, where 1 passes.
        /// </summary>
        [Theory]
        [InlineData("HorizontalSpacingAsString", "abc")]
        [InlineData("HorizontalSpacingAsString", "")]
        [InlineData("HorizontalSpacingAsString", "-1")]
        [InlineData("VerticalSpacingAsString", "40075001")]
        [InlineData("HorizontalDegreesAsString", "361")]
        [InlineData("VerticalDegreesAsString", "181")]
        [InlineData("HorizontalMinutesAsString", "61")]
        [InlineData("VerticalSecondsAsString", "x")]
        [InlineData("HorizontalAutoSpacingAsString", "0.4")]
        public void BadSpacingTextIsRefusedByItsValidation(string property, string text)
        {
            var vm = new GridlinePropertiesViewModel(Projected());

            // Reflection runs the named property's setter, which validates the text the way a
            // binding would.
            typeof(GridlinePropertiesViewModel).GetProperty(property).SetValue(vm, text);

            Assert.True(vm.HasErrors);
            Assert.NotNull(vm.GetErrors(property));
        }

        [Fact]
        public void UnparsableSpacingKeepsTheLastGoodNumber()
        {
            var controller = Projected();
            var vm = new GridlinePropertiesViewModel(controller);

            vm.HorizontalSpacingAsString = "300";
            // Text that fails to parse gets an error but keeps the number from the last good text,
            // 300, which is what gets sent.
            vm.HorizontalSpacingAsString = "3x0";
            vm.OnDialogApplyOk();

            Assert.Equal(300.0, controller.LastArgs[1]);
        }

        [Fact]
        public void AutoSpacingIsCheckedInMillimetersWhenTheUnitChanges()
        {
            var controller = Projected();
            var vm = new GridlinePropertiesViewModel(controller);
            vm.UseAutoSpacing = true;
            // The same text is refused once the unit becomes points and accepted again in
            // millimetres, so changing the unit re-checks the existing text: 1 point is about 0.35
            // mm, below the 0.4 that the theory above already refuses.
            vm.HorizontalAutoSpacingAsString = "1";
            Assert.False(vm.HasErrors);

            vm.HorizontalAutoSpacingPaperUnits = vm.UnitList.Find(u => u.UnitType == PaperUnits.Points);
            Assert.NotNull(vm.GetErrors("HorizontalAutoSpacingAsString"));

            vm.HorizontalAutoSpacingPaperUnits = vm.UnitList.Find(u => u.UnitType == PaperUnits.Millimeters);
            Assert.False(vm.HasErrors);

            vm.OnDialogApplyOk();
            Assert.Equal("CreateAutoSpacedGridline", controller.Calls.Single());
            // Both auto spacings are sent, the horizontal 1 typed here and the vertical left at
            // its default of 1, each in millimetres.
            Assert.Equal(new object[] { -1, MapCoordSys, 1.0, 1.0, Millimeters, Millimeters }, controller.LastArgs);
        }

        [Fact]
        public void ChooseAnotherAsksTheControllerAndFallsBackToTheMapProjection()
        {
            var controller = Projected();
            var vm = new GridlinePropertiesViewModel(controller);
            var chooseAnother = vm.CoordSystems.Last();

            // While Picked is null, the selection falls back to CoordSystems[1], the map's own
            // projection.
            vm.ChooseCoordSystem(chooseAnother, vm.SelectedCoordinateSystem);
            Assert.Same(vm.CoordSystems[1], vm.SelectedCoordinateSystem);

            controller.Picked = new CoordinateSystem("Picked", "CoordSys Earth Projection 3, 33", false, "m");
            vm.ChooseCoordSystem(chooseAnother, vm.SelectedCoordinateSystem);

            Assert.Equal(new[] { "SelectProjection", "SelectProjection" }, controller.Calls);
            Assert.Same(controller.Picked, vm.SelectedCoordinateSystem);
            // The picked system goes in just before "choose another", which stays last.
            Assert.Equal(2, vm.CoordSystems.IndexOf(controller.Picked));
            Assert.Same(chooseAnother, vm.CoordSystems[3]);
            Assert.Equal("1000", vm.HorizontalSpacingAsString);
        }

        [Fact]
        public void HelpNamesTheNewOrEditArticle()
        {
            var controller = LatLong();
            // The constructor that takes a projection and spacings makes an edit dialog, and the
            // one without makes a new-gridline dialog; OpenHelp passes the matching
            // GridlineDialogType value as the article number.
            new GridlinePropertiesViewModel(controller).OpenHelp();
            new GridlinePropertiesViewModel(controller, controller.MapSystem, 1, 1).OpenHelp();

            Assert.Equal(new[] { "Help " + (int)GridlineDialogType.New, "Help " + (int)GridlineDialogType.Edit }, controller.Calls);
        }
    }
}
