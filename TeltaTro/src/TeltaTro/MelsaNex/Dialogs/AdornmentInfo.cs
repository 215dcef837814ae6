using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Base of the data models of the map adornments (scale bar, table).
    /// </summary>
    public abstract class AdornmentInfo : PropertyContainer
    {
    }
}
