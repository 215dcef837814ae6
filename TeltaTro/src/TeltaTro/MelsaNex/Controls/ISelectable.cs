/*
 * Lets any item expose a read-write selection flag.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
