namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Fixed is 0, so these values can be OR-ed with GraduatedMethodVaryBy.
    /// </summary>
    public enum GraduatedMethod
    {
        /// <summary> No value </summary>
        Fixed = 0,

        /// <summary>
        /// Convert and use data vales as integers
        /// </summary>
        Graduated = 0x1,

        /// <summary>
        /// Normalize the data values
        /// </summary>
        Normalized = 0x2,
    }

    // These bits of flags can be OR'ed with an index of the GraduatedMethod.
    public enum GraduatedMethodVaryBy
    {
        /// <summary>
        /// Sqrt is 0x00, so graduation by square root is the default whenever no vary-by bits are
        /// set; for example Normalized with Log gives 0x22.
        /// </summary>
        Sqrt = 0x00,
        Constant = 0x10,
        Log = 0x20
    }
}
