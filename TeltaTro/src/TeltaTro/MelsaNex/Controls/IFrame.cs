using System.Windows.Input;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Interface to all layout frames
    /// </summary>
    public interface IFrame
    {
        /// <summary>
        /// Gets the unique frame identifier. This is not the same as a frame ID that is in a workspace, but it is 
        /// useful for tracking individual frames in a layout, as it is unique for each frame instance.
        /// </summary>
        string UniqueFrameId { get; }

        /// <summary>
        /// Gets/sets the Z order for this frame.
        /// </summary>
        int NormalZIndex { get; set; }

        /// <summary>
        /// Resizes the frame.
        /// </summary>
        /// <param name="width">The width in WPF points</param>
        /// <param name="height">The height in WPF points</param>
        void Resize(double width, double height);

        /// <summary>
        /// Gets/Sets the height of the frame.
        /// </summary>
        double Height { get; set; }

        /// <summary>
        /// Gets/Sets the width of the frame.
        /// </summary>
        double Width { get; set; }

        /// <summary>
        /// Gets/Sets the instance of a DesignerItem object.
        /// </summary>
        DesignerItem HostingDesignerItem { get; set; }

        /// <summary>
        /// Gets/Sets whether the layout frame content can
        /// be removed by invoking ClearContent
        /// </summary>
        bool CanRemoveContent { get; set; }

        /// <summary>
        /// When implemented, notifies the host (layout) that
        /// the frame content has been removed
        /// </summary>
        void NotifyContentRemoved();

        /// <summary>
        /// Clears the frame content
        /// </summary>
        bool ClearContent();

        /// <summary>
        /// Returns whether this frame can be rotated in-app
        /// </summary>
        bool CanRotate { get; }

        /// <summary>
        /// Returns the rotation axis for this frame
        /// </summary>
        RotationAxisType RotationAxis { get; }


        /// <summary>
        /// Get the MapBasic definition of the object. This is used to support
        /// rotation, so the instance of the IFrame will return a statement such
        /// as 'Create Rectangle'. The rotation angle will be appended to the output
        /// by the layout.
        /// </summary>
        /// <param name="layoutFrameProperties">The properties of the frame</param>
        /// <returns>a MapBasic statement if this frame returns shapes, an empty string
        /// otherwise</returns>
        string GetMbString(LayoutFrameProperties layoutFrameProperties);

        /// <summary>
        /// Called by the underlying frame control when the preview mouse left button down occurs. Frames may choose to
        /// handle this event for their own internal purposes.
        /// </summary>
        void OnFrameControlPreviewMouseLeftButtonDown(MouseButtonEventArgs e);

        /// <summary>
        /// Called by the underlying frame control when the preview mouse wheel occurs. Frames may choose to
        /// handle this event for their own internal purposes.
        /// </summary>
        void OnFrameControlPreviewMouseWheel(MouseWheelEventArgs e);

        /// <summary>
        /// Lets the frame bring its stored properties in line with the workspace version being
        /// written or read.
        /// </summary>
        void UpdateWorkspaceVersion(LayoutFrameProperties layoutFrameProperties);

        /// <summary>
        /// Redraws the frame content; the result reports whether the refresh went through.
        /// </summary>
        bool Refresh();

        /// <summary>
        /// True when the frame holds no content, which is the state ClearContent aims to leave
        /// behind.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Called when the value of Layout.IsEnhanceRenderingOnZoomPan is changed to
        /// give the frame an opportunity to act accordingly
        /// </summary>
        void OnEnhancedRenderingChanged();
    }
}
