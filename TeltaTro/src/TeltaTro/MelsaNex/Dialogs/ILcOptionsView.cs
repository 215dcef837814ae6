namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The view of the layer control options (ILcOptionsController).
    /// </summary>
    public interface ILcOptionsView
    {
    }
}
