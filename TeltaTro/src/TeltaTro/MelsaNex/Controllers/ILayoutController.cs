/*
 * Declares what a layout window's canvas calls on its host. The Notify members carry frame,
 * selection and key events outward. The rest let callers run and evaluate command strings, add,
 * fill, clear, reorder and remove frames, read pens, brushes and zoom, open dialogs, group undo
 * steps and check licensing. A frame is named either by an IFrame object or by a frame id, layout
 * page index and unique frame id string, and many operations offer both forms. Window handles are
 * IntPtr while frame spec handles are UIntPtr, so the two are not interchangeable at call sites.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Controls.Layout;
using TeltaTro.MelsaNex.Interop;
using Color = System.Drawing.Color;
using Point = System.Windows.Point;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ILayoutController
    {
        //ILayoutController frame event notifications
        void NotifyWinContentsChanged();
        /// <summary>
        /// Takes the WPF KeyEventArgs with no frame, unlike NotifyFrameKeyDown, which pairs the
        /// event with an IFrame.
        /// </summary>
        void NotifyKeyDown(KeyEventArgs e);
        void NotifyFrameAdded(IFrame frame);
        /// <summary>
        /// The id form lets a caller report a frame by frame id, page index and unique id string
        /// without holding the IFrame object.
        /// </summary>
        void NotifyFrameAdded(int frameId, int layoutPageIndex, string uniqueFrameId);
        /// <summary>
        /// Removal is reported only in the id form; there is no IFrame overload.
        /// </summary>
        void NotifyFrameRemoved(int frameId, int layoutPageIndex, string uniqueFrameId);
        void NotifyFrameChanged(IFrame frame);
        void NotifyFrameChanged(int frameId, int layoutPageIndex, string uniqueFrameId);
        void NotifyTextFrameFontChanged(IFrame frame);
        void NotifyTextFrameFontChanged(int frameId, int layoutPageIndex, string uniqueFrameId);
        void NotifySymbolFramePropertiesChanged(IFrame frame);
        void NotifySymbolFramePropertiesChanged(int frameId, int layoutPageIndex, string uniqueFrameId);
        void NotifySelectionChanged();
        /// <summary>
        /// A single bool switches suspension on or off; there are no separate begin and end
        /// members.
        /// </summary>
        void SuspendWorkspaceDirtyEvents(bool bSuspend);
        void NotifyFrameResized(IFrame frame);
        void NotifyFrameResized(int frameId, int layoutPageIndex, string uniqueFrameId);
        void NotifyFrameMoved(IFrame frame);
        void NotifyFrameMoved(int frameId, int layoutPageIndex, string uniqueFrameId);
        void NotifyFrameMouseUp(IFrame frame);
        void NotifyFrameMouseDown(IFrame frame);
        void NotifyFrameMouseDoubleClicked(IFrame frame);
        void NotifyFrameKeyUp(IFrame frame, KeyEventArgs keyArgs);
        void NotifyFrameKeyDown(IFrame frame, KeyEventArgs keyArgs);
        void NotifyFrameContentsRemove(int frameId, int layoutPageIndex, string uniqueFrameId, bool bRemoved);
        void SuspendSelectionChanged(bool bSuspend);

        //ILayoutController methods to call TeltaTro API's
        bool RunMapBasicCommand(string mbCommand);
        /// <summary>
        /// The shorter overload takes only the command; this one adds flags for reporting errors
        /// and for bNoPost, and both return a bool result.
        /// </summary>
        bool RunMapBasicCommand(string mbCommand, bool bReportErrorsToMapBasic, bool bNoPost);
        /// <summary>
        /// Returns the evaluated result as a string; bClearErrors comes before
        /// reportErrorsToMapBasic, so swapped positional bools still compile.
        /// </summary>
        string EvalMapBasicCommand(string mbCommand, bool bClearErrors, bool reportErrorsToMapBasic);
        string EvalMapBasicCommand(string mbCommand, bool bClearErrors);
        //ILayoutController methods to create/view/update/close frame windows for map and browser windows
        bool AddFrame(IntPtr srcWinId, bool clone, LayoutFrameProperties frameProperties, int frameIndex);
        bool AddFrame(UserControl userControl, LayoutFrameProperties layoutFrameProperties, int frameIndex);
        /// <summary>
        /// Point is aliased to System.Windows.Point, so the vertices are WPF double coordinates,
        /// not System.Drawing points.
        /// </summary>
        bool AddShape(UIntPtr hShapeFrameSpec, List<Point> points);
        WpfPen GetCurrentBorderWpfPen();
        WpfBrush GetCurrentBackgroundBrush();
        WpfPen GetCurrentLineWpfPen();
        double PenWidthToWpfPixels(short penWidth);
        double GetCurrentBorderWidth();
        double GetCurrentLineWidth();
        double SystemDpi { get; }
        //ILayoutController methods to communicate with DesignerCanvas
        string GetUniqueLayoutWinVar();
        int GetMappableTableCount();
        int GetBrowseableTableCount();
        int GetFrameItemNum(IntPtr winFrame, int layoutPageIndex);
        int GetFrameItemNum(IFrame iFrame);
        ITextFrameControl AddTextFrame(UIntPtr hFrameSpec, double x, double y);
        ISymbolFrameControl AddSymbolFrame(UIntPtr hLayoutShapeFrameSpec, LayoutFrameProperties frameProperties);
        ISymbolFrameControl AddCurrentSymbol(double xPox, double yPos, int frameIndex);
        bool IsTextTooLong(ITextFrameControl textFrame);
        bool AddCustomFrame(UIntPtr hFrameSpec);
        void CloseFrameWindow(IntPtr frameWinId);
        IntPtr CreateFrameWindow(IntPtr destHwnd, IntPtr srcWinId, int width, int height, bool show);
        bool CreateFrameForWindow(IntPtr winId, double x, double y, bool bPosition);
        /// <summary>
        /// Returns a System.Drawing.Bitmap, a GDI+ object, for the source window sized by double
        /// width and height.
        /// </summary>
        Bitmap CreateRasterFrameWindow(IntPtr winSrcId, double width, double height);
        IntPtr GetLayoutHwnd();
        IntPtr GetDialogOwner();
        void MakeAllInactive(IActivatableFrame except);
        void ActivateFrame(IntPtr frameWin, bool activate);
        void ResizeFrameWindow(IntPtr frameWin, double width, double height);
        void InvalidateContent(IntPtr frameWin);
        /// <summary>
        /// fireEvent defaults to true; a default declared on an interface applies to calls made
        /// through the interface type, whatever the implementation declares.
        /// </summary>
        void SetFrontWindow(IActivatableFrame frame, bool active, bool fireEvent = true);
        /// <summary>
        /// The result is nullable, so callers must handle null as well as a page number.
        /// </summary>
        int? GetPageNumberForWindow(IntPtr frameWin);
        int GetCurrentPageIndex();
        void MakeLayoutFront();
        /// <summary>
        /// Print and Export share the same parameters: the canvas, a target handle, a
        /// System.Drawing.Rectangle to update and horizontal and vertical resolutions.
        /// </summary>
        bool Print(DesignerCanvas designerCanvas, IntPtr printwin, System.Drawing.Rectangle rectUpdate, int resX, int resY);
        bool Export(DesignerCanvas designerCanvas, IntPtr printwin, System.Drawing.Rectangle rectUpdate, int resX, int resY);

        /// <summary>
        /// Results come back through the two caller-owned string lists of names and ids, so the
        /// caller creates both lists before the call.
        /// </summary>
        void GetFramableWindows(List<string> windowNames, List<string> windowIds, bool bGetFrames, int winType);
        bool MoveFrameToZTop(IFrame iFrame);
        bool MoveFrameToZBottom(IFrame iFrame);
        int GetFrameZPriority(IFrame iFrame);
        void UpdateMenuItems();
        /// <summary>
        /// Color is aliased to System.Drawing.Color, not the WPF color type.
        /// </summary>
        Color GetTransparentBitmapColor();
        void RunMenuCommand(int menuItemId, bool bDeactivateFirst);
        void ShowPrintDialog();
        void ShowPageSetupDialog();
        void ShowTextStyleDialog();
        /// <summary>
        /// Takes zoom by ref and returns a bool, so the variable passed in serves as both input and
        /// possible output.
        /// </summary>
        bool GetZoom(ref double zoom);
        void NotifyZoomChanged();
        /// <summary>
        /// Converts inch sizes to integer pixel sizes returned through out parameters, which the
        /// callee must assign.
        /// </summary>
        void CalculateZoomedPixelSize(double inchWidth, double inchHeight, out int pixelWidth, out int pixelHeight);
        void SetContainerZoom(IntPtr frameWin);
        string GetPartialPathRelativeToWor(string fileName);
        bool ShowFramePropertiesDialog(IFrame iFrame);
        void ShowFrameStyleDialog(List<DesignerItem> designerItems, bool isLineStyle);
        void ShowAddLegendsDialog(IntPtr frameWin);
        bool HasMapLegends(IntPtr mapWin);
        void RefreshLegends(IntPtr mapWin);
        void RemoveLegendFrame(int layoutFrameIndex, int layoutPageIndex);
        void RemoveFrames(List<int> indices, int layoutPageIndex);
        void RemoveSelectedFrames();
        bool AddFrameByDragDrop(double x, double y, LayoutDragSource dragSource, string teltatroWorMb);
        void SetSelectedTextFramesAlignment(TextAlignment alignment);
        void SetSelectedTextFramesLineSpacing(LineSpacing spacing);
        int GetMaxSizeOfEmbeddedWindow();
        int GetMaxPositionOfEmbeddedWindow();

        bool OnCommand(RoutedCommand command);
        IntPtr GetHwnd(IntPtr win);

        void AddPage();
        void UpdateContextMenuItemState();
        void UpdateUndoRedoEnabledState();
        bool UpdateUndoButtons { get; set; }
        /// <summary>
        /// Opens a group tagged with a DesignerCanvasPropertyChangingType; EndFrameChangeGroup
        /// closes it and takes cancel as its only argument.
        /// </summary>
        void BeginFrameChangeGroup(DesignerCanvasPropertyChangingType type);
        void EndFrameChangeGroup(bool cancel);
        void AddTextFrameToUndoGroup(ITextFrameControl textFrameControl, DesignerCanvasPropertyChangingType type);
        bool LayoutIsConvertedFromClassic { get; set; }
        void DeselectAll();
        void SelectAll();
        bool SelectFrame(int frameId, int layoutPageIndex, bool bSelect);
        void SelectLastNItems(int numItemsToSelect, int layoutPageIndex);

        /// <summary>
        /// A frame id plus a page index address the frame; CloneWindowIntoFrame below takes a frame
        /// id with no page index.
        /// </summary>
        bool FillFrameWithWindow(int frameId, int layoutPageIndex, IntPtr srcWinId, double width, double height);
        bool CloneWindowIntoFrame(int frameId, IntPtr winId);
        bool ClearFrame(int frameId, int layoutPageIndex);
        bool ReplaceFrame(int frameId, int layoutPageIndex, UserControl userControl);
        string ConvertNameForWorkspace(string strName);
        /// <summary>
        /// Returns bool and writes the frame id through ref, so the caller's variable must be
        /// assigned before the call.
        /// </summary>
        bool GetSelectedEmptyFrame(ref int emptyFrameId);

        int MapBasicWindowIdFromWindow(IntPtr winId);

        void ExecuteClipboardOperation(ClipboardOperation operation);
        bool CanExecuteClipboardPaste();

        /// <summary>
        /// prop is a ref object, so the dialog can replace the value the caller passed; the
        /// overload below works on a list of designer items instead.
        /// </summary>
        bool ShowSymbolDialog(ref object prop, bool isSymbolFrame);
        bool ShowSymbolDialog(List<DesignerItem> designerItems);
        bool SetSymbolAngle(DesignerItem designerItem, double newAngle);
        SymbolProperties GetCurrentSymbolProperties();
        bool SetCurrentSymbol(SymbolProperties prop);
        /// <summary>
        /// Returns bool and writes the drawing and its pixel width and height through ref
        /// parameters.
        /// </summary>
        bool GetSymbolDrawing(SymbolProperties prop, ref SwatchDrawing drawing, ref int widthPix, ref int heightPix);

        void ReloadPagesAndThumbnails();

        IntPtr LayoutWindow();
        /// <summary>
        /// CreateLayoutFramesBlob fills a caller-supplied wrapper from an item number and page
        /// index; DeserializeLayoutFramesBlob reads one back.
        /// </summary>
        bool CreateLayoutFramesBlob(int itemNum, int pageIndex, LayoutFramesBlobWrapper blob);
        bool DeserializeLayoutFramesBlob(LayoutFramesBlobWrapper blob);
        bool CanUndoFrameRemoval(int itemIndex, int pageIndex);
        bool CanUndoMapOrBrowserFrame(int itemIndex, int pageIndex);

        Point MinPointInches { get; }

        bool GetManagedPrefsEnableSingleClickDeactivation();

        void EnableSmartGuides(bool bEnable);
        string SmartTextUserAliasFile { get; }

        void ClearFrameContext();
        void SetFrameContext(IFrame frame);

        bool WorkspaceLoading { get; }
        bool IsFeatureLicensed(string featureName);
        bool IsCommandLicensed(int commandId);
        bool IsUIControlLicensed(string featureName);

        //for win match, update inactive content for all frames
        void UpdateInactiveContent();

        //for win match, set/cancel inactive content dirty flag so it will refresh content for next print or export (WorkspaceWindowClosed event)
        void SetInactiveContentDirty(IntPtr frameWin, bool bDirty);

        /// <summary>
        /// Turns a pen or brush clause string into the WpfPen and WpfBrush wrapper types.
        /// </summary>
        WpfPen GetWpfPenFromMbPenString(string penClause);
        WpfBrush GetWpfBrushFromMbBrushString(string brushClause);

        BitmapScalingMode GetLayoutBitmapScalingMode();
        EdgeMode GetLayoutEdgeMode();

        IModalDialogController LayoutOptionsDialogController { get; }

        void SetMIMBError(short sErrorLevel, short sId, string msg0, string msg1);
        void ReportErrors(bool immediate);
        void ShowNotification(string message, int timeToShow, bool addToList);
    }
}
