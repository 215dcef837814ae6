using System.Collections.Generic;
using System.Windows;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Public interface for the guidelines/snap to engine
    /// </summary>
    public interface ISnapEngine
    {
        /// <summary>
        /// Gets/sets the increment in layout point units. This indicates the sensitivity to snap to grid for objects.
        /// This also indicates the nearest "gridline" to where objects will snap.
        /// </summary>
        double Increment { get; set; }

        /// <summary>
        /// Gets/sets the point of reference.
        /// </summary>
        Point Origin { get; set; }
        /// <summary>
        /// Write-only scale; the engine uses it to turn layout units into screen distances.
        /// </summary>
        double Scale { set; }

        /// <summary>
        /// Gets the current threshold. This value indicates how close something will need to be aligned for it to snap.
        /// </summary>
        double Threshold { get; }

        /// <summary>
        /// Snaps the MBR to the grid.
        /// </summary>
        /// <param name="mbr">The supplied bounding rect. The instance will snap the object if it is close to the
        /// grid. It will modify the MBR if it changed it.</param>
        /// <param name="snapToGridEnabled">Indicates whether snap to is actually enabled or not.</param>
        /// <param name="horizontalGuides">Horizontal guides.</param>
        /// <param name="verticalGuides">Vertical guides.</param>
        /// <param name="guidelines">Collection of guidelines (used to support the new smart guidelines behavior).</param>
        /// <returns>True if the MBR was changed/snapped to the grid.</returns>
        bool SnapToGrid(ref Rect mbr, bool snapToGridEnabled,
            List<double> horizontalGuides, List<double> verticalGuides, List<Guideline> guidelines);

        /// <summary>
        /// Snaps the MBR to the grid.
        /// </summary>
        /// <param name="mbr">The supplied bounding rect. The instance will snap the object if it is close to the
        /// grid. It will modify the MBR if it changed it.</param>
        /// <param name="snapToGridEnabled">Indicates whether snap to is actually enabled or not.</param>
        /// <param name="snapEdges">The edges we want to snap to. None of the instance will occur.</param>
        /// <param name="horizontalGuides">Horizontal guides.</param>
        /// <param name="verticalGuides">Vertical guides.</param>
        /// <param name="guidelines">Collection of guidelines (used to support the new smart guidelines behavior).</param>
        /// <returns>True if the MBR was changed/snapped to the grid.</returns>
        bool SnapToGrid(ref Rect mbr, bool snapToGridEnabled, HashSet<SnapEdge> snapEdges,
            List<double> horizontalGuides, List<double> verticalGuides, List<Guideline> guidelines);

        /// <summary>
        /// Supports keyboard actions, so it lets the instance know what edge wants to snap.
        /// </summary>
        /// <param name="mbr">The bounding rect.</param>
        /// <param name="snapToGridEnabled">Whether snap to grid is supported or not.</param>
        /// <param name="snapEdge">The edge that should be snapped.</param>
        /// <returns>True if the MBR was changed during the snap behavior.</returns>
        bool SnapToGrid(ref Rect mbr, bool snapToGridEnabled, SnapEdge snapEdge);
    }

}
