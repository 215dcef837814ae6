namespace mibase
{
    /// <summary>
    /// Switches that the host sets at start-up to choose between code paths.
    /// </summary>
    public static class RunTimeConditionalCodeInfo
    {
        /// <summary>
        /// True when the host runs the new user interface.
        /// </summary>
        public static bool NewUx { get; set; }
    }
}
