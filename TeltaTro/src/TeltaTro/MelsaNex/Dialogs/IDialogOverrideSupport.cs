namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interface to support context-menu commands from the Layer Control
    /// </summary>
    public interface IDialogOverrideSupport
    {
        /// <summary>
        /// Each flag hides the matching layer control context-menu command when it is true.
        /// </summary>
        bool DlgOverHideUp { get; set; }
        bool DlgOverHideDown { get; set; }
        bool DlgOverHideAdd { get; set; }
        bool DlgOverHideRemove { get; set; }
        bool DlgOverHideDisplay { get; set; }
        bool DlgOverHideLabel { get; set; }
        bool DlgOverHideTheme { get; set; }
        bool DlgOverHideHotlink { get; set; }
        bool DlgOverHideHelp { get; set; }
    }
}
