namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interface so that the control can be checked programmatically
    /// </summary>
    internal interface ICheckableNode
    {
        /// <summary>
        /// Lets code tick or untick the visibility box without a click.
        /// </summary>
        bool IsVisibleChecked
        {
            get;
            set;
        }
    }
}
