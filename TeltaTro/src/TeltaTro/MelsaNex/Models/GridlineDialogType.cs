namespace TeltaTro.MelsaNex.Models
{
    /// <summary>
    /// Which gridline dialog asks for help: adding a new gridline or editing one.
    /// </summary>
    public enum GridlineDialogType
    {
        New = 0,
        Edit = 1,
    }
}
