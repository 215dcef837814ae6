/*
 * Declares a dialog controller that shows under a parent handle and returns options info.
 */
#region

using System;
using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ILcOptionsController
    {
        bool InvokeView(IntPtr hWndParent);
        LcOptionsInfo GetOptionsInfo();
        void ShowHelp();
    }
}
