/*
 * Declares the designer canvas surface: adding, removing, positioning and selecting DesignerItem
 * objects, grid and guideline display, smart guides, and snapping of items or bounding rectangles.
 * It also raises DesignerCanvasChanged with DesignerCanvasEventArgs to report changes.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TeltaTro.MelsaNex.Controls.Layout;

#endregion

namespace TeltaTro.MelsaNex.Controls
{
    public interface IDesignerCanvas
    {
        /// <summary>
        /// index is optional and defaults to -1.
        /// </summary>
        void AddDesignerItem(DesignerItem newItem, Point position, int index = -1);
        void AddDesignerItemToSelection(DesignerItem item);
        void CenterAlongMiddle();
        void CenterAlongVertical();
        IEnumerable<UIElement> ChildrenSortedOnZIndex();
        void ClearDesignerItemSelection(bool bForceDeselectAll = false);
        event DesignerCanvasRoutedEventHandler DesignerCanvasChanged;
        void DisplaySmartGuides(List<Guideline> guidelines);
        /// <summary>
        /// Both corners are ref Points, so callers pass assigned variables that receive the visible
        /// area.
        /// </summary>
        void GetCanvasVisibleArea(ref Point leftTopPnt, ref Point rightBottomPnt);
        /// <summary>
        /// Returns bool, and itemMBR is assigned through out on every normal return, as out
        /// requires.
        /// </summary>
        bool GetDesignerItemMBR(DesignerItem item, out Rect itemMBR);
        void GetItemPosition(DesignerItem item, out double xPos, out double yPos);
        /// <summary>
        /// GetItems and GetSelectedItems take a predicate and return a List of DesignerItem objects
        /// matching it.
        /// </summary>
        List<DesignerItem> GetItems(Func<DesignerItem,bool> p);
        /// <summary>
        /// The Rect is nullable, so callers must check for null before using the bounds.
        /// </summary>
        Rect? GetSelectionBoundingRect();
        List<DesignerItem> GetSelectedItems(Func<DesignerItem, bool> p);
        bool GridDisplay { get; set; }
        /// <summary>
        /// GridlineColor is set-only, while GridLinesBrush can be read and written.
        /// </summary>
        System.Windows.Media.Color GridlineColor { set; }
        System.Windows.Media.Brush GridLinesBrush { get; set; }
        double GridSize { get; set; }
        System.Windows.Media.Color GuidelineColor { get; set; }
        bool GuidelinesAreVisible { get; }
        GuidelineAdornerSet GuidelineSet { get; }
        bool IsZoomMode { get; }
        bool IsPanMode { get; }
        bool MoveSelectedDesignerItems();
        bool MoveSelectedDesignerItems(double xOffset, double yOffset);
        void RemoveAllGuideLines(object o);
        void RemoveDesignerItem(DesignerItem item);
        void RemoveDesignerItemFromSelection(DesignerItem item);
        void RemoveSmartGuides();
        double Scale { get; set; }
        ObservableCollectionWithSuspendChanged<ISelectable> SelectedItems { get; }
        void SetDesignerItemSelection(DesignerItem item);
        void SetItemPosition(DesignerItem item, double xPos, double yPos);
        void ShowGrid(bool show, bool? snap);
        void ShowHideGuideLines(object o);
        bool SmartGuidesEnabled { get; set; }
        bool SnapActive { get; }
        /// <summary>
        /// rectMbr is ref, so it may be changed in place; snapEdges is optional and defaults to
        /// null.
        /// </summary>
        bool SnapMbrToGrid(ref Rect rectMbr, SnapAction snapAction, List<Guideline> guidelines,
            HashSet<SnapEdge> snapEdges = null);

        void SnapToBottomDesignerItem();
        void SnapToLeftDesignerItem();
        void SnapToRightDesignerItem();
        void SnapToTopDesignerItem();
        bool SnapToGuidelinesEnabled { get; }
        bool SnapToGridEnabled { get; set; }
        void SnapToBottomGuideline();
        void SnapToLeftGuideline();
        void SnapToRightGuideline();
        void SnapToTopGuideline();
    }
}
