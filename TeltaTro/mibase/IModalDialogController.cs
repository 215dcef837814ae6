namespace TeltaTro.MelsaNex.Controllers
{
    /// <summary>
    /// Base of the controllers that the host hands to a modal dialog. It sits in mibase because the
    /// WpfModalDialog constructor takes it.
    /// </summary>
    public interface IModalDialogController
    {
        /// <summary>
        /// Shows the help topic of the dialog.
        /// </summary>
        void ShowDialogHelp();
    }
}
