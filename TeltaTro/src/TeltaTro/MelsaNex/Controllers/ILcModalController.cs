/*
 * Joins ILcController and IModalDialogController and adds OnOK and OnCancel handlers.
 */
#region

using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ILcModalController : ILcController, IModalDialogController
    {
        void OnOK();
        void OnCancel();
    }
}
