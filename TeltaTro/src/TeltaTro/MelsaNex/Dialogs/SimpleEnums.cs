namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// How a label is oriented along its feature.
    /// </summary>
    public enum LabelOrientation
    {
        Horizontal = 0,
        Parallel = 1,
        FollowPath = 2,
    }

    /// <summary>
    /// Off is -1, so zero means visibility is set by zoom.
    /// </summary>
    public enum VisibilityMode
    {
        /// <summary>
        /// Off hides the layer, Zoom shows it only within a zoom range, and On always shows it.
        /// </summary>
        Off = -1,
        Zoom = 0,
        On = 1,
    }

    public enum RangeDistributionMethod
    {
        /// <summary> some other method </summary>
        Custom,
        /// <summary>
        /// Ways of splitting values into theme ranges.
        /// </summary>
        EqualDistribution,
        EqualSize,
        Natural,
        StandardDeviation,
        Quantile
    }

    /// <summary>
    /// None is the first member and has the value 0, so a line type that was never set means no
    /// line is drawn.
    /// </summary>
    public enum LineType
    {
        /// <summary> No Line Display </summary>
        None,
        /// <summary> Simple Line </summary>
        Simple,
        /// <summary>  Line With Arrow(s) </summary>
        Arrow
    }

    /// <summary>
    /// Values 0 to 8 cover a 3 by 3 grid, starting at the center and then going row by row from the
    /// top.
    /// </summary>
    public enum LabelPosition
    {
        Center = 0,
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        CenterLeft = 4,
        CenterRight = 5,
        BottomLeft = 6,
        BotomCenter = 7,
        BottomRight = 8,
    }

    /// <summary>
    /// The types of styles described in this control
    /// </summary>
    public enum StyleSwatchType
    {
        /// <summary>  Square object to describe a region</summary>
        RegionSwatch,
        /// <summary>  srpiggly line Swatch </summary>
        LineSwatch,
        /// <summary>  Arrow Swatch </summary>
        SymbolSwatch,
        /// <summary>  A Text "A" Swartch to describe a text style </summary>
        TextSwatch,
        /// <summary/>
        RasterSwatch,
        /// <summary/>
        HorizontalLineSwatch,
        /// <summary>A basic rectangular swatch.</summary>
        RectSwatch
    }

    /// <summary>
    /// Values are stored numbers, so the gap at 99 must stay.
    /// </summary>
    public enum ThemeType
    {
        /// <summary> Give your ranges good names</summary>
        Ranges = 0,

        /// <summary> Have a Bar Graph with your style swatch</summary>
        Bars = 1,

        /// <summary> Have a Pie Chart with your style swatch</summary>
        Pies = 2,

        // 3 is the original VMI_GRADUATED

        /// <summary> Graduate the colors of your swatch</summary>
        Graduated = 3,

        /// <summary> Have Dots with your swatch </summary>
        DotDensity = 4,

        /// <summary> Theme objects by their names options </summary>
        Unique = 5,

        /// <summary> Don't use this</summary>
        Grid = 6,

        /// <summary>
        /// RangesFrom sits apart at 99, away from the run of types from 0 to 6.
        /// </summary>
        RangesFrom = 99,
    }

    /// <summary> Sets  the behavior of the dot for a point object, default is
    /// everytime the circle changes set DotValue when the circle indicates you
    /// should</summary>
    public enum ThemeDotDensityMethod
    {
        /// <summary> Displays a single dot at given circle size</summary>
        Circle,
        /// <summary> Displays a single dot at every square inch</summary>
        Square,
    }

    /// <summary> Used in conjuction with the Pie style theme</summary>
    public enum ThemeObjOrientation
    {
        /// <summary>  Display the Start Cycle and progress from 9 o'clock and around</summary>
        TopLeft = 0,
        /// <summary>  Display the Start Cycle and progress from 12 o'clock and around </summary>
        TopCenter = 1,
        /// <summary>  Display the Start Cycle and progress from 3 o'clock and around</summary>
        TopRight = 2,
        /// <summary>  Display the Start Cycle and progress from 9 o'clock and around</summary>
        CenterLeft = 3,
        /// <summary>  Display the Start Cycle and progress from 9 o'clock and around</summary>
        Center = 4,
        /// <summary>  Display the Start Cycle and progress from 3 o'clock and around</summary>
        CenterRight = 5,
        /// <summary>  Display the Start Cycle and progress from 9 o'clock and around</summary>
        BottomLeft = 6,
        /// <summary>  Display the Start Cycle and progress from 6 o'clock and around</summary>
        BottomCenter = 7,
        /// <summary>  Display the Start Cycle and progress from 3 o'clock and around</summary>
        BottomRight = 8,
    }
}
