/*
 * Declares a modal controller for a list of style passes. Handlers add, remove, reorder and edit
 * passes by index, and GetPassCount reports how many passes exist. GetSwatch and GetSample return
 * System.Drawing bitmaps for display.
 */
#region

using System.Drawing;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.MelsaNex.Interop;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface IMultiPassStyleController : IModalDialogController
    {
        ToolSettingsWrapperList GetToolSettings();
        void ShowHelp();
        void OnOK();
        bool OnStyleButtonClicked(int styleIndex);
        void OnMoveUpClicked();
        void OnMoveDownClicked();
        void OnAddClicked();
        void OnRemoveClicked();
        void SwapStyles(int sourceIdx, int destIdx);
        bool IsSymbolStyle();
        bool IsLineStyle();
        bool IsRegionStyle();
        int GetPassCount();
        Bitmap GetSwatch(int idx);
        Bitmap GetSample();
    }
}
