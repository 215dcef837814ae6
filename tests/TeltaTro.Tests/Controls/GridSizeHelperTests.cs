/*
 * Theory cases for GridSizeHelper's three lookups: grid index to pixel size, index to menu label,
 * and pixel size back to the nearest index.
 */
using TeltaTro.MelsaNex.Controls;
using Xunit;
using GridUnit = TeltaTro.MelsaNex.Controls.GridSizeHelper.GridUnit;

namespace TeltaTro.Tests.Controls
{
    // The layout grid sizes per paper unit, in WPF pixels (96 an inch) and as menu strings.
    public class GridSizeHelperTests
    {
        [Theory]
        [InlineData(GridUnit.Inch, 4, 12.0)]             // 1/8 inch
        [InlineData(GridUnit.Point, 0, 8.0)]             // 6 points
        [InlineData(GridUnit.Pica, 2, 16.0)]             // 1 pica = 1/6 inch
        [InlineData(GridUnit.Cm, 7, 96 / 2.54)]          // 1 cm
        [InlineData(GridUnit.Mm, 5, 960 / 25.4)]         // 10 mm
        [InlineData(GridUnit.Inch, -3, 4.0)]             // below the table: the first size
        [InlineData(GridUnit.Mm, 99, 30 * 96 / 25.4)]    // past the table: the last size
        public void GetGridSize_ConvertsTheUnitsSizeToPixelsWithTheIndexClamped(GridUnit unit, int index, double expected)
        {
            // The comparison uses six decimal places because cm and mm sizes come from dividing by
            // 2.54 or 25.4; for example, Cm index 7 gives 96 / 2.54 ≈ 37.795276.
            Assert.Equal(expected, GridSizeHelper.GetGridSize(unit, index), 6);
        }

        [Theory]
        [InlineData(GridUnit.Inch, 4, "1/8 in")]
        [InlineData(GridUnit.Cm, 2, "1/6 in")]
        [InlineData(GridUnit.Point, 8, "72 in")]
        [InlineData(GridUnit.Inch, 10, "")]
        [InlineData(GridUnit.Cm, -1, "")]
        public void GetGridSizeString_NamesTheSizeAndIsEmptyOutOfRange(GridUnit unit, int index, string expected)
        {
            // The label ends with the unit text passed in, whatever the unit, so Cm index 2 reads
            // "1/6 in". Out-of-range indexes give an empty string and are not clamped.
            Assert.Equal(expected, GridSizeHelper.GetGridSizeString(unit, index, "in"));
        }

        [Theory]
        [InlineData(12.5, GridUnit.Inch, 4)]
        [InlineData(1000, GridUnit.Point, 8)]
        [InlineData(0, GridUnit.Pica, 0)]
        public void GetClosestGridSizeIndex_FindsTheNearestSize(double pixels, GridUnit unit, int expected)
        {
            // 12.5 px is nearest Inch index 4 (12 px). 1000 px maps to Point index 8 (72 points,
            // 96 px), and 0 maps to index 0.
            Assert.Equal(expected, GridSizeHelper.GetClosestGridSizeIndex(pixels, unit));
        }
    }
}
