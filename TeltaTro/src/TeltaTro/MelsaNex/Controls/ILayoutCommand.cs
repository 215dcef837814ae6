/*
 * Declares the command surface that a layout's contextual menu binds to. Each ICommand member
 * stands for one layout action, such as adding frames or guidelines, aligning, snapping, changing
 * z-order, zooming, and undo or redo. The read-only flags describe the item the menu was opened
 * on, so entries can be shown or hidden for that item. Only getters are declared, so a binding can
 * read the command instances but cannot replace them.
 */
using System.Windows.Input;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// The static commands for the contextual menu.
    /// </summary>
    public interface ILayoutCommand
    {
        ICommand AddBrowserFrameCommand { get; }
        ICommand AddHorizontalGuidelineCommand { get; }
        ICommand AddMapFrameCommand { get; }
        ICommand AddShapeCommand { get; }
        ICommand AddVerticalGuidelineCommand { get; }
        ICommand AddLegendsCommand { get; }
        ICommand AlignHorizontalCenterCommand { get; }
        ICommand AlignVerticalCenterCommand { get; }
        /// <summary>
        /// The ContextMenuTargetIsSupportBringToFront and ContextMenuTargetIsSupportSendToBack
        /// flags further down describe the same target item these two commands act on.
        /// </summary>
        ICommand BringToFrontCommand { get; }
        ICommand ChangeFrameStyleCommand { get; }
        ICommand ChangeLineStyleCommand { get; }
        ICommand ChangeShapeStyleCommand { get; }
        ICommand ChangeSymbolStyleCommand { get; }
        ICommand DisableGuidelinesCommand { get; }
        ICommand InsertImageCommand { get; }
        ICommand InsertTextCommand { get; }
        ICommand LineSpacingCommand { get; }
        ICommand PageSetupCommand { get; }
        ICommand PanCommand { get; }
        ICommand RemoveGuidelinesCommand { get; }
        ICommand NewEmptyFrameCommand { get; }
        ICommand RemoveSelectedFramesContentCommand { get; }
        ICommand RemoveSelectedItemsCommand { get; }
        ICommand SelectCommand { get; }
        ICommand SendToBackCommand { get; }
        ICommand SnapToBottomCommand { get; }
        ICommand SnapToGridCommand { get; }
        ICommand SnapToLeftCommand { get; }
        ICommand SnapToRightCommand { get; }
        ICommand SnapToTopCommand { get; }
        ICommand TextJustifyCommand { get; }
        ICommand TextStyleCommand { get; }
        ICommand ToggleGridLinesCommand { get; }
        ICommand ZoomInCommand { get; }
        ICommand ZoomOutCommand { get; }
        ICommand FitLayoutInWindowCommand { get; }
        ICommand ToggleActiveStateCommand { get; }
        ICommand FramePropertiesCommand { get; }
        ICommand ModifyThematicCommand { get; }
        ICommand RefreshLegendsCommand { get; }
        /// <summary>
        /// Undo and redo are plain ICommand members like the other actions, so menu items bound to
        /// them follow each command's CanExecute.
        /// </summary>
        ICommand UndoCommand { get; }
        ICommand RedoCommand { get; }
        ICommand ZoomLayoutToHundredPercentCommand { get; }
        ICommand RotateFrameCommand { get; }
        /// <summary>
        /// This is the DesignerItem the context menu was opened on. The ContextMenuTarget and
        /// ContextMenuShow flags that follow are read-only answers about this item.
        /// </summary>
        DesignerItem ContextMenuTarget { get; }
        bool ContextMenuTargetIsSupportBringToFront { get; }
        bool ContextMenuTargetIsSupportSendToBack { get; }
        bool ContextMenuShowFramePropertiesItem { get; }
        bool ContextMenuTargetIsText { get; }
        bool ContextMenuTargetIsMap { get; }
        bool ContextMenuTargetIsActive { get; }
        ICommand LayoutClipboardCommand { get; }
        ICommand ToggleSmartGuidesCommand { get; }
        ICommand DistributeHorizontallyCommand { get; }
        ICommand DistributeVerticallyCommand { get; }
        ICommand LayoutOptionsCommand { get; }
    }

}
