/*
 * Previews a label font size: each Execute writes FontSize, not the value from SetStartFontSize,
 * into the working copy and merges it into the live tool list.
 */
using GartaTix;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class LcPreviewLayerLabelFontSize: LcPreviewLayerLabelTools
    {
        private int _prePreviewFontSize;

        public LcPreviewLayerLabelFontSize(ICoreController coreController)
            : base(coreController)
        {
        }

        public void SetStartFontSize(int fontSize)
        {
            _prePreviewFontSize = fontSize;
        }

        public override void Execute()
        {
            // The copy is null before Start.
            if(ToolListCopy != null)
            {
                this.CoreController.SetFontSize(ToolListCopy, FontSize);
                ToolList.Merge(ToolListCopy);
            }
        }

        public int FontSize { get; set; }
    }
}
