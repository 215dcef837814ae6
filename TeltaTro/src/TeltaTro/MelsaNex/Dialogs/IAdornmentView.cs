namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// A dialog that creates or edits an adornment through an IAdornmentController.
    /// </summary>
    public interface IAdornmentView
    {
    }
}
