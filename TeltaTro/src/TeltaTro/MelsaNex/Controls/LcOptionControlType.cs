/*
 * Lists per-layer option kinds with explicit values from 0 to 5.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public enum LcOptionControlType
    {
        None = 0,
        Editable = 1,
        Selectable = 2,
        AutomaticLabels = 3,
        SelectableLabels = 4,
        FilterLayer = 5,
    }
}
