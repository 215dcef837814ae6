/*
 * Layer control tree node that can be refreshed from an ILcItem.
 */
namespace TeltaTro.MelsaNex.Dialogs
{
    internal interface ILayerControlNode : IMultiSelectNode
    {
        void UpdateView(ILcItem item, bool showToolTip, bool showLayerTypeIcons);
    }
}
