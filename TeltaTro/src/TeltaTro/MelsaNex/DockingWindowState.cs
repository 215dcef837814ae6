namespace TeltaTro.MelsaNex
{
    /// <summary>
    /// The docked or floating state of a window that the host hands to a control it creates. It appears only in the signatures
    /// of the host's controller interfaces; the host fills it.
    /// </summary>
    public class DockingWindowState
    {
    }
}
