/*
 * Previews a label font family: each Execute applies PreviewFontFamily to the working tool list
 * copy and merges it into the live list, after Start has captured the lists.
 */
using GartaTix;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class LcPreviewLayerLabelFontFamily: LcPreviewLayerLabelTools
    {
        private System.Windows.Media.FontFamily _prePreviewFontFamily;

        public LcPreviewLayerLabelFontFamily(ICoreController coreController)
            : base(coreController)
        {
        }

        public void SetStartFontFamily(System.Windows.Media.FontFamily fontFamily)
        {
            _prePreviewFontFamily = fontFamily;
        }

        public override void Execute()
        {
            // The copy exists only after Start.
            if (ToolListCopy != null)
            {
                this.CoreController.SetFontFamily(ToolListCopy, PreviewFontFamily);
                ToolList.Merge(ToolListCopy);
            }
        }

        public System.Windows.Media.FontFamily PreviewFontFamily { get; set; }
    }
}
