using System.Windows;

namespace TeltaTro.MelsaNex.CursorType
{
    /// <summary>
    /// Interface for cursor types.
    /// </summary>
    public interface ICursorType
    {
        /// <summary>
        /// Reports whether the true-colour cursor is turned on.
        /// </summary>
        bool GetTrueColorCursorVal();
    }
}
