/*
 * Adds multi-selection to a WPF TreeView by keeping its own list of selected items and painting
 * their colors itself, while clearing the built-in IsSelected after each click. A mouse press
 * records the range anchor and the drag start point. The TreeView's selection-change event maps
 * the data item to its container and applies plain, Ctrl or Shift rules to the list, or defers the
 * click to the button release when the item is already selected. Ranges, drop neighbours and
 * Select All use a depth-first flat index over all descendants. Dragging starts after the system
 * drag distance. Virtual hooks let subclasses veto, colour and react, and GetTreeViewItem must be
 * overridden for any item to be found.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using TeltaTro.MelsaNex.Controls;
using mibase;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class MultiTreeView : TreeView
    {
        /// <summary>
        /// Last item passed to ToggleSelectedState, whether it was then selected or deselected; it
        /// is the drag payload, and dragging cannot start while it is null.
        /// </summary>
        protected TreeViewItem m_tviMostRecentClick = null;
        /// <summary>
        /// Anchor for Shift ranges, set on a plain click without modifiers and when a branch
        /// collapses.
        /// </summary>
        protected TreeViewItem m_tviShiftClickRoot = null;
        /// <summary>
        /// An already-selected item whose click is deferred to OnMouseUp, so pressing inside a
        /// selection does not change it before a drag can start.
        /// </summary>
        protected TreeViewItem m_pendingMouseUpTVI = null;
        /// <summary>
        /// Drop target, updated only in the DragEnter handler, so HandleDragOver works with the
        /// item most recently entered.
        /// </summary>
        protected TreeViewItem m_draggingOverTVI = null;
        protected bool m_bIsDragging = false;
        /// <summary>
        /// Position of the last left press; cleared on release, after a drag and on double-click,
        /// so a drag needs a fresh press.
        /// </summary>
        protected Point? m_pointStartDrag = null;
        private bool _selectedItemChanging = false;
        /// <summary>
        /// Where the pointer sits on the drop target: -1 upper part, 0 middle, 1 lower part.
        /// </summary>
        protected int m_relativePosition = 0;
        /// <summary>
        /// The selection this control keeps; it is separate from TreeView.SelectedItem, which is
        /// cleared after each click.
        /// </summary>
        protected List<TreeViewItem> m_selectedItems = new List<TreeViewItem>();
        /// <summary>
        /// Set on every left press and cleared when a non-null selection change follows; if still
        /// set at release, OnMouseUp calls HandleClickingSelectedItemAgain.
        /// </summary>
        protected bool _clickedSameItemAgain = false;
        protected bool _ignoreHandleClickEvent = false;

        private bool m_bHandleNavigationKeys = true;
        private bool m_showToolTips = false;
        private bool _isTreeBranchCollapsing = false;

        protected bool _processingNavigationKey = false;
        /// <summary>
        /// True from the preview mouse press until MouseUp, including presses that return early on
        /// an expander toggle.
        /// </summary>
        protected bool ProcessingMouseClick = false;  

        public MultiTreeView()
        {
            SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(multiTreeView_SelectedItemChanged);
            this.PreviewMouseDown += new MouseButtonEventHandler(multiTreeView_PreviewMouseDown);
            this.MouseDoubleClick += new MouseButtonEventHandler(MultiTreeView_MouseDoubleClick);
            this.PreviewKeyDown += new KeyEventHandler(MultiTreeView_Preview_KeyDown);
            this.MouseUp += new MouseButtonEventHandler(MultiTreeView_MouseUp);
            this.MouseMove += new MouseEventHandler(MultiTreeView_MouseMove);
            this.PreviewMouseLeftButtonDown += MultiTreeView_PreviewMouseLeftButtonDown;
            this.PreviewMouseLeftButtonUp += MultiTreeView_PreviewMouseLeftButtonUp;
            this.Drop += new DragEventHandler(MultiTreeView_Drop);
            this.DragOver += new DragEventHandler(MultiTreeView_DragOver);
            this.QueryContinueDrag += new QueryContinueDragEventHandler(MultiTreeView_QueryContinueDrag);
            this.DragEnter += new DragEventHandler(MultiTreeView_DragEnter);
            this.DragLeave += new DragEventHandler(MultiTreeView_DragLeave);
        }

        void MultiTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_pointStartDrag = e.GetPosition(this);
            _clickedSameItemAgain = true;
        }

        void MultiTreeView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_pointStartDrag = null;
        }

        private void MultiTreeView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Ends the drag loop once m_bIsDragging has been cleared, for example by OnMouseUp or
            // a new press.
            if (!m_bIsDragging)
            {
                e.Action = DragAction.Cancel;
            }
        }

        private void MultiTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            // Without a clicked item there is no payload, so no drag can start.
            if (m_tviMostRecentClick == null)
            {
                return;
            }

            if (e.OriginalSource is Thumb)
            {
                //We are over the scroll bar, so do not want to start dragging
                return;
            }

            if (!AllowSelectionToDrag())
            {
                return;
            }

            if (!m_bIsDragging && e.LeftButton == MouseButtonState.Pressed)
            {
                if (m_pointStartDrag != null)
                {
                    Point position = e.GetPosition(this);
                    // Compares each axis separately with the system minimum drag distances, so a
                    // small jitter during a click does not start a drag.
                    if (Math.Abs(position.X - m_pointStartDrag.Value.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(position.Y - m_pointStartDrag.Value.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        m_bIsDragging = true;
                        BeginningDragDrop();
                        // DoDragDrop blocks until the drop ends; the payload is only
                        // m_tviMostRecentClick, not the whole selection list, and it matches the
                        // TreeViewItem check in HandleDragOver.
                        DragDrop.DoDragDrop(this, m_tviMostRecentClick, DragDropEffects.Copy | DragDropEffects.Move);
                        m_pointStartDrag = null;
                    }
                }
            }
        }

        protected virtual void BeginningDragDrop()
        {
        }

        private static void MultiTreeView_DragLeave(object sender, DragEventArgs e)
        {
        }

        private void MultiTreeView_DragEnter(object sender, DragEventArgs e)
        {
            // Same lookup as the mouse press: the routed Source first, then its nearest
            // TreeViewItem ancestor, then that of the original hit element.
            m_draggingOverTVI = e.Source as TreeViewItem;
            if (m_draggingOverTVI == null)
            {
                m_draggingOverTVI = GetContainingTVI(e.Source);
                if (m_draggingOverTVI == null)
                {
                    m_draggingOverTVI = GetContainingTVI(e.OriginalSource);
                }
            }
        }

        private void MultiTreeView_DragOver(object sender, DragEventArgs e)
        {
            HandleDragOver(sender, e);
        }

        /// <summary>
        /// Acts only when the dragged data holds a TreeViewItem; other data leaves the event
        /// unhandled and its effects unchanged.
        /// </summary>
        protected virtual void HandleDragOver(object sender, DragEventArgs e)
        {
            // Verify that this is a valid drop and then store the drop target
            if (e.Data.GetDataPresent(typeof(TreeViewItem)))
            {
                TreeViewItem draggingOverTVI;
                if (m_draggingOverTVI != null)
                {
                    if (m_bIsDragging)
                    {
                        // Recomputed only for drags started here, so for other drags the previous
                        // value stays.
                        m_relativePosition = 0;
                        //First, we will get the position of the dragging over operation, relative to the item.
                        Point relative = e.GetPosition(m_draggingOverTVI);

                        //Than, we will get the virtual area (ActualHeight) of the dragging over item.
                        double virtHeight = m_draggingOverTVI.ActualHeight;
                        // Uses the header's height rather than the whole item's height, which
                        // includes expanded children. With a 20-pixel header, Y above 14 gives 1,
                        // Y below 6 gives -1, and 6 to 14 gives 0.
                        if (m_draggingOverTVI.Header is FrameworkElement header)
                            virtHeight = header.ActualHeight;
                        //Determine whether the mouse cursor is in the lower or upper part of the dragging over Item.
                        if (relative.Y > virtHeight * 0.7)
                            m_relativePosition = 1;
                        else if (relative.Y < virtHeight * 0.3)
                            m_relativePosition = -1;
                    }

                    // Scrolls the target and, below, its nearest visible neighbours into view so
                    // the tree scrolls while the pointer nears an edge.
                    m_draggingOverTVI.BringIntoView();

                    //Find the TreeViewItem above the item (if there is one)
                    int treeViewItemIndex = GetTreeViewItemIndex(m_draggingOverTVI);
                    TreeViewItem nextTreeViewItem = null;
                    // Walks up the flat index from the target, skipping items that are not
                    // visible, and scrolls the first visible one into view.
                    if (treeViewItemIndex > 0)
                    {
                        int previousIndex = treeViewItemIndex - 1;
                        nextTreeViewItem = GetTreeViewItemByIndex(previousIndex);
                        while (previousIndex >= 0 && nextTreeViewItem != null)
                        {
                            if (nextTreeViewItem.IsVisible)
                            {
                                nextTreeViewItem.BringIntoView();
                                break;
                            }

                            previousIndex--;
                            nextTreeViewItem = GetTreeViewItemByIndex(previousIndex);
                        }
                    }

                    //Find the TreeViewItem below the item (if there is one)
                    if (m_relativePosition >= 0)
                    {
                        // Run unless the pointer is in the upper part; the item may count when its
                        // logical parent is among the tree's own Items even while it is not
                        // visible.
                        int nextIndex = treeViewItemIndex + 1;
                        nextTreeViewItem = GetTreeViewItemByIndex(nextIndex);
                        while (nextTreeViewItem != null)
                        {
                            TreeViewItem parent = nextTreeViewItem.Parent as TreeViewItem;
                            if (nextTreeViewItem.IsVisible || (parent != null && Items.Contains (parent)))
                            {
                                nextTreeViewItem.BringIntoView();
                                break;
                            }
                            nextIndex++;
                            nextTreeViewItem = GetTreeViewItemByIndex(nextIndex);
                        }
                    }
                }

                if(m_bIsDragging)
                {
                    if (m_draggingOverTVI != null)
                    {
                        GiveCustomDragFeedback(m_draggingOverTVI);
                    }
                }

                draggingOverTVI = m_draggingOverTVI;

                // Copy is tested first, so AllowCopyTo must return false for Move to be chosen;
                // with both base versions the effect is always Copy.
                if(AllowCopyTo(e, draggingOverTVI))
                {
                    e.Effects = DragDropEffects.Copy;
                    e.Handled = true;
                    return;
                }
                if(AllowMoveTo(e, draggingOverTVI))
                {
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                    return;
                }
                
                // Neither is allowed, so the drop is refused and the event still marked handled.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        public virtual bool AllowMoveTo(DragEventArgs e, TreeViewItem tvi)
        {
            return true;
        }

        public virtual bool AllowCopyTo(DragEventArgs e, TreeViewItem tvi)
        {
            return true;
        }

        private void MultiTreeView_Drop(object sender, DragEventArgs e)
        {
            OnDrop();
        }

        private void MultiTreeView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // OnMouseUp runs only for the left button, but the drag point and click flag are reset
            // for every button.
            if (e.ChangedButton == MouseButton.Left)
            {
                OnMouseUp();
            }
            m_pointStartDrag = null;
            ProcessingMouseClick = false;

            // Source is the tree itself rather than an element inside it, which is treated as a
            // click on empty space.
            if(e.Source is MultiTreeView)
            {
                OnClickEmptySpace();
            }
        }

        protected virtual void GiveCustomDragFeedback(TreeViewItem tvi)
        { }

        public bool IsItemSelected(TreeViewItem tvi)
        {
            return m_selectedItems.Contains(tvi);
        }

        public bool HandleNavigationKeys
        {
            get { return m_bHandleNavigationKeys; }
            set { m_bHandleNavigationKeys = value; }
        }

        public virtual void SelectItem(TreeViewItem tvi)
        {
            if (tvi != null)
            {
                //We only want to select it, if it is not already selected.
                if (!m_selectedItems.Contains(tvi))
                {
                    ToggleSelectedState(tvi);
                }
            }
        }

        public virtual void DeselectItem(TreeViewItem treeViewItem)
        {
            // Restores the window colors, calls the hook, removes the item from the list and
            // clears the built-in selection; it also runs on items that were not selected.
            treeViewItem.Background = SystemColors.WindowBrush;
            treeViewItem.Foreground = SystemColors.WindowTextBrush;

            SetSelected(treeViewItem, false);
            m_selectedItems.Remove(treeViewItem);

            treeViewItem.IsSelected = false;
        }

        protected virtual void DeselectAll()
        {
            // DeselectItem removes from m_selectedItems, so the loop goes over a copy; changing a
            // List while it is being enumerated throws.
            List<TreeViewItem> copySelectedItems = new List<TreeViewItem>();

            foreach (TreeViewItem treeViewItem in m_selectedItems)
            {
                copySelectedItems.Add(treeViewItem);
            }

            foreach (TreeViewItem treeViewItem in copySelectedItems)
            {
                DeselectItem(treeViewItem);
            }
        }

        protected virtual void DeselectTreeViewSelection()
        {
        }

        protected virtual bool HasSelectedChild(TreeViewItem tvi)
        {
            bool bHasSelectedChild = false;
            // The foreach casts each child to TreeViewItem, so children must be containers, not
            // data items; the search is depth-first and stops at the first selected descendant.
            foreach (TreeViewItem treeViewItem in tvi.Items)
            {
                if (m_selectedItems.Contains(treeViewItem) || HasSelectedChild(treeViewItem))
                {
                    bHasSelectedChild = true;
                    break;
                }
            }
            return bHasSelectedChild;
        }

        protected virtual void ToggleSelectedState(TreeViewItem treeViewItem)
        {
            if (!m_selectedItems.Contains(treeViewItem))
            {
                // The old look always uses ActiveCaptionBrush; the new look takes the configured
                // brushes, active or inactive according to the enclosing LcControl_Ux.
                if (!RunTimeConditionalCodeInfo.NewUx)
                {
                    treeViewItem.Background = SystemColors.ActiveCaptionBrush;
                }
                else
                {
                    var ux = MiVisualTreeHelper.FindParent<LcControl_Ux>(treeViewItem);
                    var styleValue = GetValueFromStyleConfiguration("InactiveSelectedItemBackground") as SolidColorBrush;
                    var activeStyleValue = GetValueFromStyleConfiguration("SelectedItemBackground") as SolidColorBrush;

                    // Both brushes must resolve, otherwise the system caption brush is used; with
                    // no LcControl_Ux ancestor the active brush is used.
                    if (activeStyleValue != null && styleValue != null)
                    {
                        if (ux != null)
                        {
                            treeViewItem.Background = ux.IsActive
                                ? activeStyleValue
                                : styleValue;
                        }
                        else
                        {
                            treeViewItem.Background = activeStyleValue; 
                        }
                    }
                    else
                    {
                        treeViewItem.Background = SystemColors.ActiveCaptionBrush;
                    }
                }
                treeViewItem.Foreground = SystemColors.ActiveCaptionTextBrush;
                SetSelected(treeViewItem, true);
                m_selectedItems.Add(treeViewItem);
            }
            else
            {
                DeselectItem(treeViewItem);
            }
            // Set in both branches, so an item just deselected still becomes the drag payload.
            m_tviMostRecentClick = treeViewItem;
        }

        protected virtual void SetSelected(TreeViewItem treeViewItem, bool isSelected)
        { }

        /// <summary>
        /// Repaints one item for an active or inactive state, only in the new look and only when
        /// both brushes resolve; it does not check that the item is selected.
        /// </summary>
        public void SetTreeViewItemBackground(bool isActive, TreeViewItem item)
        {
            if (!RunTimeConditionalCodeInfo.NewUx)
            {
                return;
            }

            var styleValue = GetValueFromStyleConfiguration("SelectedItemBackground") as SolidColorBrush;
            var inActiveStyleValue = GetValueFromStyleConfiguration("InactiveSelectedItemBackground") as SolidColorBrush;
            if (styleValue != null && inActiveStyleValue != null)
            {
                item.Background = isActive
                    ? styleValue
                    : inActiveStyleValue;
            }
        }

        /// <summary>
        /// Returns a brush from the configured color string, or null when the key has no value or
        /// the color is not valid; callers cast with "as", so a brush that is not a SolidColorBrush
        /// also becomes null.
        /// </summary>
        static object GetValueFromStyleConfiguration(String key)
        {
            var valueString = TeltaTro.StyleResources.StyleProvider.GetStyleValue(key);
            if (valueString != null && TeltaTro.StyleResources.Converters.ColorValidator.IsValidColor(valueString))
                return new BrushConverter().ConvertFrom(valueString);
            return null;
        }
        protected virtual bool AllowSelectionExtension(object treeItem)
        {
            return true;
        }

        protected virtual bool AllowSelectionToDrag()
        {
            return true;
        }

        public virtual void OnSelectionChanged()
        { }

        public virtual void OnClickEmptySpace()
        { }

        public virtual void OnMouseUp()
        {
            // Performs the click deferred by the selection-change handler, clearing the built-in
            // selection first, before the drag state is reset.
            if (m_pendingMouseUpTVI != null)
            {
                m_pendingMouseUpTVI.IsSelected = false;
                HandleClickEvent (m_pendingMouseUpTVI);
                m_pendingMouseUpTVI = null;
            }

            m_bIsDragging = false;

            // The flag is cleared before the hook runs, so each press calls the hook at most once.
            if (_clickedSameItemAgain)
            {
                _clickedSameItemAgain = false;
                HandleClickingSelectedItemAgain();
            }
        }

        public virtual void HandleClickingSelectedItemAgain()
        { }

        public virtual void OnDrop()
        { }

        public virtual void OnDoubleClick(MouseButtonEventArgs e)
        {
            m_pointStartDrag = null;
            // Only the built-in IsSelected is cleared; m_selectedItems and the colors stay as they
            // are.
            if (m_tviMostRecentClick != null && m_tviMostRecentClick.IsSelected)
            {
                m_tviMostRecentClick.IsSelected = false;
            }
        }

        public virtual void OnPreviewKeyPressed(KeyEventArgs e)
        { }

        public virtual void OnKeyPressed(KeyEventArgs e)
        { }

        public virtual void EditItemName()
        { }

        private void MultiTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // MouseDoubleClick comes on the second press, before its release, so dropping the
            // pending item stops a deferred click from running after a double-click.
            m_pendingMouseUpTVI = null;
            OnDoubleClick(e);
        }

        private void MultiTreeView_Preview_KeyDown(object sender, KeyEventArgs e)
        {
            OnPreviewKeyPressed(e);
        }

        protected virtual void OnSelectAll()
        {
            // Grows the current selection rather than selecting the whole tree. Items are
            // collected into lists before SelectItem adds to m_selectedItems, so no list changes
            // while it is enumerated. First pass: every descendant of each selected item with
            // children is selected, using flat indexes within its Items.
            List<TreeViewItem> lstExpanded = new List<TreeViewItem>();

            foreach (TreeViewItem tvi in m_selectedItems)
            {
                if (GetNumberOfChildren(tvi) > 0)
                {
                    lstExpanded.Add(tvi);
                }
            }

            foreach (TreeViewItem tvi in lstExpanded)
            {
                for (int i = 0; i < GetNumberOfChildren(tvi); i++)
                {
                    SelectItem(GetNthChild(tvi.Items, i));
                }
            }

            // Second pass, over the selection grown above: a selected leaf adds its parent, whose
            // descendants are all selected. For example, selecting leaf B1 under B selects every
            // item below B; SelectItem ignores duplicates.
            List<TreeViewItem> lstCollapsedParents = new List<TreeViewItem>();
            foreach (TreeViewItem tvi in m_selectedItems)
            {
                if (GetNumberOfChildren(tvi) == 0 && tvi.Parent is TreeViewItem)
                {
                    lstCollapsedParents.Add((TreeViewItem)(tvi.Parent));
                }
            }
            
            foreach (TreeViewItem tvi in lstCollapsedParents)
            {
                for (int i = 0; i < GetNumberOfChildren(tvi); i++)
                {
                    SelectItem(GetNthChild(tvi.Items, i));
                }
            }
            Focus();
        }

        private void multiTreeView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The modifiers are read from the keyboard state at the press, not from the event.
            bool bCtrl = InputUtility.IsCtrlPressed;
            bool bShift = InputUtility.IsShiftPressed;

            bool isCheckBoxClick = e.Source is CheckBox;

            m_bIsDragging = false;
            ProcessingMouseClick = true;

            _processingNavigationKey = false;

            FrameworkElement clickOnToggle = e.OriginalSource as FrameworkElement;

            //We will return early if we are clicking on the expander toggle, unless the click is on a check box
            if (!isCheckBoxClick && clickOnToggle != null && clickOnToggle.TemplatedParent is ToggleButton)
            {
                return;
            }

            TreeViewItem tvi = e.Source as TreeViewItem;
            if (tvi == null)
            {
                tvi = GetContainingTVI(e.Source);
                if (tvi == null)
                {
                    tvi = GetContainingTVI(e.OriginalSource);
                }
            }


            if (tvi != null)
            {
                // A Ctrl or Shift press that would add an unselected item is vetoed by
                // AllowSelectionExtension; handling the event stops the TreeView from selecting
                // it.
                if ((bCtrl || bShift) && m_selectedItems.Count > 0 && !m_selectedItems.Contains(tvi))
                {
                    if (!AllowSelectionExtension(tvi))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if (!bCtrl && !bShift)
                {
                    // A plain press moves the Shift anchor; a press with modifiers keeps the old
                    // one.
                    m_tviShiftClickRoot = tvi;
                }
            }

            // Runs for every press that is not on an expander toggle, including presses outside
            // any item.
            DeselectTreeViewSelection();
        }

        /// <summary>
        /// Get a container of any data control which is hosted within a tree view item
        /// </summary>
        /// <param name="obj">This should contain any dependency object, which is contained within a TreeViewItem</param>
        TreeViewItem GetContainingTVI(object obj)
        {
            // Walks up from the object, excluding the object itself: Controls by logical parent
            // only, other FrameworkElements by logical parent or else visual parent. A Control
            // with no logical parent, or anything that is not a FrameworkElement, ends the walk
            // with null.
            TreeViewItem tvi = null;

            while (obj != null && tvi == null)
            {
                Control control = obj as Control;
                if (control != null)
                {
                    obj = control.Parent;
                }
                else
                {
                    FrameworkElement fe = obj as FrameworkElement;
                    if (fe != null)
                    {
                        obj = fe.Parent;
                        if (obj == null)
                        {
                            obj = VisualTreeHelper.GetParent(fe);
                        }
                    }
                    else
                    {
                        obj = null;
                    }
                }

                tvi = obj as TreeViewItem;
            }

            return tvi;
        }

        void multiTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Clearing IsSelected on a container raises this event with a null item, which is
            // ignored.
            if (SelectedItem == null)
            {
                return;
            }

            _clickedSameItemAgain = false;

            // Guards against handling a second change raised while HandleClickEvent runs for this
            // one.
            if (!_selectedItemChanging)
            {
                // A subclass can return true to skip handling this change.
                if (SelectedItemChanging(SelectedItem))
                {
                    return;
                }
                
                TreeViewItem tvType = GetTreeViewItem(SelectedItem);

                // Only a press on an unselected item is handled now; a press on a selected one
                // waits for the release.
                if (!m_selectedItems.Contains(tvType))
                {
                    _selectedItemChanging = true;
                    HandleClickEvent(tvType);
                    _selectedItemChanging = false;
                }
                else
                {
                    m_pendingMouseUpTVI = tvType;
                }
            }
        }

        protected virtual bool SelectedItemChanging(object treeItem)
        {
            return false;
        }

        protected virtual void HandleClickEvent(object treeItem)
        {
            TreeViewItem tvType = GetTreeViewItem(treeItem);
            if (tvType == null)
            {
                return;
            }
            
            // Clears the built-in selection and focuses the item; this class draws the selection
            // itself.
            tvType.IsSelected = false;
            tvType.Focus();

            bool bCtrl = InputUtility.IsCtrlPressed;
            bool bShift = InputUtility.IsShiftPressed;
            // Plain click replaces the selection, Ctrl alone toggles one item, and any Shift
            // click, also with Ctrl, selects a range.
            if (!bCtrl && !bShift)
            {
                DeselectAll();

                ToggleSelectedState(tvType);
            }
            else if (bCtrl && !bShift)
            {
                ToggleSelectedState(tvType);
            }
            else if(bShift)
            {
                HandleShiftClick(tvType);
            }
            OnSelectionChanged();
        }

        protected void HandleShiftClick(TreeViewItem treeViewItem)
        {
            bool bCtrl = InputUtility.IsCtrlPressed;

            {
                // Without an anchor a Shift click changes nothing.
                if (m_tviShiftClickRoot != null)
                {
                    int iIndexOfShiftRoot = GetTreeViewItemIndex(m_tviShiftClickRoot);
                    int iIndexOfItem = GetTreeViewItemIndex(treeViewItem);
                    // Orders the two flat indexes; anchor 5 and clicked item 2 become the range 2
                    // to 5.
                    if (iIndexOfItem < iIndexOfShiftRoot)
                    {
                        int iTemp = iIndexOfItem;
                        iIndexOfItem = iIndexOfShiftRoot;
                        iIndexOfShiftRoot = iTemp;
                    }

                    TreeViewItem tvi = null;
                    int n = 0;
                    while ((tvi = GetTreeViewItemByIndex(n)) != null)
                    {
                        // Without Ctrl every item outside the range is deselected; with Ctrl the
                        // existing selection outside it is kept. In the range, items are added
                        // only if allowed, not yet selected and visible.
                        if (!bCtrl && (n < iIndexOfShiftRoot || n > iIndexOfItem))
                        {
                            DeselectItem(tvi);
                        }
                        else if (n >= iIndexOfShiftRoot && n <= iIndexOfItem && 
                            AllowSelectionExtension(tvi) &&
                            !IsItemSelected (tvi) && !IsItemHidden (tvi))
                        {
                            SelectItem(tvi);
                        }
                        n++;
                    }
                }
            }
        }

        protected void UpdateSelectionOnCollapse(TreeViewItem tvi)
        {
            // Only when the collapsing item is unselected and hides a selected descendant: the
            // selection becomes that item alone, and IsTreeBranchCollapsing stays true while
            // OnSelectionChanged runs.
            if (!m_selectedItems.Contains(tvi) && HasSelectedChild(tvi))
            {
                //Subbranch is being collapsed. Select the collapsed item instead,
                //with IsTreeBranchCollapsing set while the selection changes.
                IsTreeBranchCollapsing = true;
                DeselectAll();

                SelectItem(tvi);

                m_tviMostRecentClick = tvi;
                m_tviShiftClickRoot = tvi;

                OnSelectionChanged();

                IsTreeBranchCollapsing = false;
            }
        }

        protected bool IsItemHidden(TreeViewItem tvi)
        {
            return !tvi.IsVisible;
        }

        /// <summary>
        /// Linear search over the flat index, calling GetTreeViewItemByIndex for each position;
        /// returns -1 when the item is not found.
        /// </summary>
        protected int GetTreeViewItemIndex(TreeViewItem tvi)
        {
            int iIndex = -1;
            int iCurr = 0;

            while (iIndex == -1)
            {
                TreeViewItem item = GetTreeViewItemByIndex(iCurr);
                if (item == tvi)
                {
                    iIndex = iCurr;
                    break;
                }
                else if (item == null)
                {
                    break;
                }
                iCurr++;
            }
            return iIndex;
        }

        protected TreeViewItem GetTreeViewItemByIndex(int i)
        {
            return GetNthChild(this.Items, i);
        }

        /// <summary>
        /// Depth-first pre-order index in which each item counts itself and all its descendants.
        /// For A with children A1 and A2, followed by B: 0 is A, 1 is A1, 2 is A2, 3 is B. Entries
        /// without a container are skipped; an index past the end gives null.
        /// </summary>
        protected TreeViewItem GetNthChild(ItemCollection items, int n)
        {
            TreeViewItem output = null;

            if (items != null && items.Count > 0)
            {
                int count = 0;
                foreach (object o in items)
                {
                    TreeViewItem tvi = GetTreeViewItem(o);
                    if (tvi != null)
                    {
                        if (count == n)
                        {
                            output = tvi;
                            break;
                        }

                        int iChildren = GetNumberOfChildren(tvi);
                        // The target lies among this item's descendants. For n = 2 at A (count 0,
                        // two descendants), the search continues in A's Items with 2 - 1 = 1,
                        // which gives A2.
                        if (count + iChildren >= n)
                        {
                            output = GetNthChild(tvi.Items, n - (count + 1));
                            break;
                        }

                        count = count + iChildren;
                        count++;
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Counts all descendants, not just direct children, and ignores whether branches are
        /// expanded.
        /// </summary>
        protected int GetNumberOfChildren(TreeViewItem tvi)
        {
            int iChildren = 0;
            if (tvi.Items != null && tvi.Items.Count > 0)
            {
                foreach (object o in tvi.Items)
                {
                    TreeViewItem tviChild = GetTreeViewItem(o);
                    if (tviChild != null)
                    {
                        iChildren++;
                        iChildren = iChildren + GetNumberOfChildren(tviChild);
                    }
                }
            }
            return iChildren;
        }

        public bool ShowToolTips
        {
            get
            {
                return m_showToolTips;
            }
            set
            {
                m_showToolTips = value;
            }
        }

        public bool IsTreeBranchCollapsing
        {
            get
            {
                return _isTreeBranchCollapsing;
            }
            set
            {
                _isTreeBranchCollapsing = value;
            }
        }

        public bool ProcessingNavigationKey
        {
            // This class only clears the flag, on each mouse press.
            get { return _processingNavigationKey; }
        }

        public bool ProcessingClick
        {
            get { return ProcessingMouseClick; }
        }

        protected virtual TreeViewItem GetTreeViewItem(object o)
        {
            // Maps a data item or container to its TreeViewItem; with this null result nothing is
            // ever selected or indexed.
            return null;
        }
    }
}
