namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// An add-in frame that can also be activated.
    /// </summary>
    public interface IActivatableCustomFrameControl : ICustomFrameControl, IActivatableFrame
    {
    }
}
