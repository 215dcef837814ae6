namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// The axis a frame rotates from.
    /// </summary>
    public enum RotationAxisType
    {
        /// <summary>
        /// Center rotates around the frame middle; TopLeft pivots on its corner.
        /// </summary>
        Center = 0,
        TopLeft = 1,
    }
}
