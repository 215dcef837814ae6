/*
 * Declares how add-in custom frames become canvas controls, plain or activatable, and maps an
 * IFrame to an item number, with its page index returned through out.
 */
#region
using TeltaTro.MelsaNex.Controls.Layout;
#endregion

namespace TeltaTro.MelsaNex.Controls
{
    public interface IDesignerControl
    {
        ICustomFrameControl AddCustomFrameControl(IInternalAddInCustomFrame customFrame);

        IActivatableCustomFrameControl AddActivatableCustomFrameControl(IInternalAddInCustomFrame customFrame);

        int GetItemNumAndPageIndex(IFrame iFrame, out int layoutPageIndex);
    }
}
