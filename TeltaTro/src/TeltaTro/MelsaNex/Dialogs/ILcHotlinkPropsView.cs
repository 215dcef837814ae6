namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The view of a layer's hotlink options (ILcHotlinkPropsController).
    /// </summary>
    public interface ILcHotlinkPropsView
    {
    }
}
