/*
 * Extends the modal dialog contract with help and a settable WorkspaceErrorDialog.WorkspaceAction
 * choice.
 */
#region

using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface IWorkspaceErrorController : IModalDialogController
    {
        void ShowHelp();
        WorkspaceErrorDialog.WorkspaceAction Action { get; set; }
    }
}
