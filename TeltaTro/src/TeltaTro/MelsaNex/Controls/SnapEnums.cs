namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// The kind of action that causes a snap.
    /// </summary>
    public enum SnapAction
    {
        /// <summary>
        /// Whether a snap comes from moving a frame or resizing it.
        /// </summary>
        Move = 0,
        Resize = 1,
    }

    /// <summary>
    /// The direction of a snap.
    /// </summary>
    public enum SnapDirection
    {
        /// <summary>
        /// Center and Middle sit apart from the four edges, so code using this enum has to handle
        /// them as separate cases.
        /// </summary>
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
        Center = 4,
        Middle = 5,
    }

    /// <summary>
    /// The edge of a bounding rect that snaps.
    /// </summary>
    public enum SnapEdge
    {
        /// <summary>
        /// None is zero, so a default SnapEdge means no edge is snapped.
        /// </summary>
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
    }
}
