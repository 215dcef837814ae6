/*
 * Declares one member, a parameterless SetFont that returns nothing.
 */
namespace TeltaTro.MelsaNex.Controllers
{
    public interface IMapBasicController
    {
        void SetFont();
    }
}
