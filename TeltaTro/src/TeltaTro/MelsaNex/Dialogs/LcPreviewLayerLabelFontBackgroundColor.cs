/*
 * Previews a label font background color on the selected layers. Once Start has captured the tool
 * lists, Execute writes PreviewFontBackgroundColor into the working copy through the core
 * controller and merges that copy into the live list.
 */
using GartaTix;
using ColorExt = TeltaTro.MiSense.Util.ColorExt;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class LcPreviewLayerLabelFontBackgroundColor: LcPreviewLayerLabelTools
    {
        private System.Windows.Media.Color _prePreviewFontColor;

        public LcPreviewLayerLabelFontBackgroundColor(ICoreController coreController)
            : base(coreController)
        {
        }

        public void SetStartFontBackgroundColor(System.Windows.Media.Color fontColor)
        {
            _prePreviewFontColor = fontColor;
        }

        public override void Execute()
        {
            // The copy is null until Start runs, so Execute before Start does nothing.
            if (ToolListCopy != null)
            {
                this.CoreController.SetFontBackgroundColor(ToolListCopy, this.PreviewFontBackgroundColor);
                ToolList.Merge(ToolListCopy);
            }
        }

        public System.Windows.Media.Color PreviewFontBackgroundColor { get; set; }
    }
}
