namespace TeltaTro.MelsaNex.Controls
{
    // Specifies each different type of DesignerCanvas Event
    public enum DesignerCanvasEventType
    {
        /// <summary>
        /// Any is the first member, so an unset value of this type reads as Any.
        /// </summary>
        Any,
        DesignerItemMoved,
        DesignerItemResized,
        DesignerItemHeightChanging,
        DesignerGuideLinesExistStateChange,
        DesignerItemActivate,
        DesignerCanvasScaleChange,
        DesignerCanvasZoomClicked,
        DesignerCanvasZoomMarquee,
        DesignerCanvasPan,
        DesignerCanvasItemAdded,
        DesignerCanvasItemRemoved,
        DesignerItemContentChanged,
        DesignerItemRotated,
        DesignerItemZOrderChanged,
        DesignerItemActivated,
        DesignerItemDeactivated,
        DesignerItemStylesChanged,
        DesignerItemIsSelectedChanged,
        DesignerItemNameChanged,
        CoreMercuryEvent,
        DesignerItemImageChanged,
        /// <summary>
        /// The four events below mark the start, the steps, the end and the cancel of one user
        /// action.
        /// </summary>
        DesignerCanvasSelectionPropertyChangeBegin,      // triggered when the grid knows a user has begun some type of action, i.e. resize, move, rotate
        DesignerCanvasItemPropertyChanging,              // triggered when the grid knows a user has changed something, i.e. resized a frame
        DesignerCanvasSelectionPropertyChangeEnd,        // triggered when the grid knows a user has finished some type of action
        /// <summary>
        /// The cancel event lets listeners drop a partly recorded action that never reaches its
        /// end.
        /// </summary>
        DesignerCanvasSelectionPropertyChangeCancel,     // triggered when the undo is called before the main mouse up event can happen
        DesignerItemDragDisabled,
        DesignerItemDragEnabled
    }

    /// <summary>
    /// Kinds of frame change that are grouped and reported while a user action is in progress.
    /// </summary>
    public enum DesignerCanvasPropertyChangingType
    {
        Any,
        Move,
        Resize,
        Rotate,
        BringToFront,
        SendToBack,
        TextStyle,
        Typing,
        AddTextFrame,
        RemoveFrameContent,
        AddFrameContent
    }
}
