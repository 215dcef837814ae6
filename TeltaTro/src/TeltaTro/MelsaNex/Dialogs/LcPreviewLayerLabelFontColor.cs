/*
 * Previews a label font color: Execute applies PreviewFontColor to the working copy captured by
 * Start and merges it into the live tool list, while SetStartFontColor only records the starting
 * color.
 */
using GartaTix;
using ColorExt = TeltaTro.MiSense.Util.ColorExt;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class LcPreviewLayerLabelFontColor: LcPreviewLayerLabelTools
    {
        private System.Windows.Media.Color _prePreviewFontColor;

        public LcPreviewLayerLabelFontColor(ICoreController coreController)
            : base(coreController)
        {
        }

        public void SetStartFontColor(System.Windows.Media.Color fontColor)
        {
            _prePreviewFontColor = fontColor;
        }

        public override void Execute()
        {
            // This is skipped until Start has made the copy.
            if (ToolListCopy != null)
            {
                this.CoreController.SetFontColor(ToolListCopy, this.PreviewFontColor);
                ToolList.Merge(ToolListCopy);
            }
        }

        public System.Windows.Media.Color PreviewFontColor { get; set; }
    }
}
