using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using TeltaTro.MelsaNex.Base;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using TeltaTro.MelsaNex.Controllers;
using System.ComponentModel;
using System.Threading;
using System.Windows.Data;
using TeltaTro.MelsaNex.Controls;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interaction logic for LabelPriorityDialog.xaml
    /// </summary>
    public partial class LabelPriorityDialog : WpfModalDialog, INotifyPropertyChanged
    {
        public ILabelPriorityController Controller { get; set; }
        public ObservableCollection<LabeledLayer> LabeledLayers { get; set; }
        public CollectionViewSource LabeledLayersView { get; set; }
        
        protected bool _bCustomOrderInUse = false;

        public LabelPriorityDialog(ILabelPriorityController controller) : base(controller)
        {
            Controller = controller;
            LabeledLayers = new ObservableCollection<LabeledLayer>();
            LabeledLayersView = new CollectionViewSource() { Source = LabeledLayers, Culture = Thread.CurrentThread.CurrentUICulture };
            this.InitializeComponent();

            this.Background = SystemColors.ControlBrush;

            // InitializeComponent must run first, since PopulateList hides imgDragPointer.
            PopulateList(controller.IsCustomLayerOrder());

            this.DataContext = this;

            listLabels.SelectionChanged += new SelectionChangedEventHandler(ListLabelsSelectionChanged);

            HideDragPointer();

            // OK and Cancel are always enabled, and both close the dialog with DialogResult set.
            this.CommandBindings.Add(new CommandBinding(OkCommand, OkCommandExecuted, OkCommandCanExecute));
            btnOk.Command = LabelPriorityDialog.OkCommand;
            this.CommandBindings.Add(new CommandBinding(CancelCommand, CancelCommandExecuted, CancelCommandCanExecute));
            btnCancel.Command = LabelPriorityDialog.CancelCommand;
        }

        public static RoutedCommand OkCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();

        public ObservableCollection<LabeledLayer> GetCustomLayerOrder()
        {
            // Null means the default order is in use. Otherwise the dialog's own collection is
            // returned.
            if (_bCustomOrderInUse)
                return LabeledLayers;
            else
                return null;
        }

        private void PopulateList(bool useCustomOrder)
        {
            // The flag is set before refilling so CanSortDefault reflects the new state. Restoring
            // the default disables Default Order until the next move.
            _bCustomOrderInUse = useCustomOrder;

            LabeledLayers.Clear();
            HideDragPointer();

            IEnumerable<LabeledLayer> labeledLayers = Controller.GetLabeledLayers(useCustomOrder);
            foreach (LabeledLayer labeledLayer in labeledLayers)
                LabeledLayers.Add(labeledLayer);
        }

        private void ListLabelsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        // These commands correspond to the commands that are wired in the Wpf dialog box mechanism in MelsaNex.  When the UI calls for one of those commands,
        // these are called.
        private void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // F1 and the Help button reach here through the ApplicationCommands.Help binding in
            // the XAML.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Controller.ShowHelp();
            e.Handled = true;
        }

        private static void OkCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }
        // The ok button will execute this command.
        private void OkCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // close with Ok status
            this.DialogResult = true;
            this.Close();
            e.Handled = true;
        }

        private static void CancelCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
            e.Handled = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        // ---------------------- command handling ---------------------

        private RelayCommand _sortDefaultCommand;
        private RelayCommand _moveUpCommand;
        private RelayCommand _moveDownCommand;
        private RelayCommand _moveSelectionToCommand;

        public ICommand SortDefaultCommand
        {
            get
            {
                if (_sortDefaultCommand == null)
                    _sortDefaultCommand = new RelayCommand(ExecuteSortDefault, CanSortDefault);
                return _sortDefaultCommand;
            }
        }

        private void ExecuteSortDefault(object o)
        {
            // restore the list to original layer order
            PopulateList(false);
        }

        private bool CanSortDefault(object o)
        {
            // return true if initial state was not default
            return _bCustomOrderInUse;
        }


        public ICommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                    _moveUpCommand = new RelayCommand(ExecuteMoveUp, CanMoveUp);
                return _moveUpCommand;
            }
        }

        private void ExecuteMoveUp(object o)
        {
            MoveSelectionUp();
        }

        private bool CanMoveUp(object o)
        {
            // can only move up if top layer is not selected, and there is at least one selection
            bool bCanMove = false;

            if (listLabels.Items != null && listLabels.Items.Count > 0)
            {
                if (listLabels.SelectedItems != null && listLabels.SelectedItems.Count > 0)
                {
                    LabeledLayer ll = GetListItemByDisplayIndex(0);
                    if (ll != null)
                        bCanMove = !listLabels.SelectedItems.Contains(ll);
                }
            }

            return bCanMove;
        }
        private void MoveSelectionUp()
        {
            // move the entire block up by one item

            int iPos = 0;
            int iPosSelStart = 0;

            // This stops at the first selected item in display order.
            for (int i = 0; i < LabeledLayers.Count; i++)
            {
                LabeledLayer ll = GetListItemByDisplayIndex(i);

                if (ll != null)
                {
                    // LabelLayer item is in the list.
                    if (listLabels.SelectedItems.Contains(ll) && listLabels.SelectedItems.Contains(ll))
                    {
                        iPosSelStart = iPos;
                        break;
                    }

                    iPos++;
                }
            }

            // Inserting before the item above the first selected one moves the whole block up by
            // one.
            int iTarget = iPosSelStart - 1;

            MoveSelectionTo(iTarget);
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                    _moveDownCommand = new RelayCommand(ExecuteMoveDown, CanMoveDown);
                return _moveDownCommand;
            }
        }

        private void ExecuteMoveDown(object o)
        {
            MoveSelectionDown();
        }
        private void MoveSelectionDown()
        {
            // move the entire block down by one item.

            int iPosSelStart = 0;

            // This ends with the display index of the last selected item. It stays 0 if nothing is
            // selected.
            for (int i = 0; i < LabeledLayers.Count; i++)
            {
                LabeledLayer ll = GetListItemByDisplayIndex(i);

                if (ll != null && listLabels.SelectedItems.Contains(ll))
                {

                    iPosSelStart = i;
                }
            }

            // The insertion goes before the item two past the last selected one, so the item right
            // after the block jumps ahead of it. In A B C D E with B and C selected, the target is
            // E at 4 and the result is A D B C E. When the block ends at Count - 2, the target is
            // Count, and MoveSelectionTo puts the block at the end.
            int iTarget = iPosSelStart + 1 + 1;

            MoveSelectionTo(iTarget);
        }

        private bool CanMoveDown(object o)
        {
            // can only move down if bottom layer is not selected, and there is at least one selection
            bool bCanMove = false;

            if (listLabels.Items != null && listLabels.Items.Count > 0)
            {
                if (listLabels.SelectedItems != null && listLabels.SelectedItems.Count > 0)
                {
                    LabeledLayer ll = GetListItemByDisplayIndex(LabeledLayers.Count - 1);
                    if (ll != null)
                        bCanMove = !listLabels.SelectedItems.Contains(ll);
                }
            }
            return bCanMove;
        }

        public ICommand MoveSelectionToCommand
        {
            get
            {
                if (_moveSelectionToCommand == null)
                    _moveSelectionToCommand = new RelayCommand(ExecuteMoveSelectionTo, CanMoveSelectionTo);
                return _moveSelectionToCommand;
            }
        }

        private void ExecuteMoveSelectionTo(object o)
        {
            int newInsertion = Convert.ToInt32(o);
            MoveSelectionTo(newInsertion);
        }

        private bool CanMoveSelectionTo(object o)
        {
            return true;
        }

        // This is the main contoller of moving the selected LabelLayers.
        // At the end of this procedure, the selected LabelLayers items will start at position
        // newInsertion
        private void MoveSelectionTo(int newInsertion)
        {
            // newInsertion must be 0 or more, and CanMoveUp keeps MoveSelectionUp from passing -1.
            // A value at or past Count means "after the last item". Example: in A B C D E with C
            // and D selected, calling this with 1 gives A C D B E.
            _bCustomOrderInUse = true; // the order is now a custom one

            HideDragPointer();

            bool bSelectionIsLast = false;

            // Clamping keeps the indexer in range. The flag then lets the block pass the last
            // item, which inserting before an item alone cannot do.
            if (newInsertion >= LabeledLayers.Count)
            {
                newInsertion = LabeledLayers.Count - 1; // put it at the end
                bSelectionIsLast = true; // signal that it is at the end
            }

            LabeledLayer llTarget = LabeledLayers[newInsertion];

            // Dropping onto a selected item, or just after the selected block, leaves the order as
            // it is, so these checks return early.
            if (listLabels.SelectedItems.Contains(llTarget))
                return;

            // The view has no sort or filter, so display indexes from listLabels.Items match
            // LabeledLayers indexes.
            int targetPos = GetLabeledLayerIndex(llTarget);

            if (targetPos > 0)
            {
                LabeledLayer llPrev = LabeledLayers[targetPos - 1];
                // This check is skipped when moving to the end. With D selected in A B C D E, the
                // item before the target E is selected, yet the block must still end up after E.
                if (!bSelectionIsLast)
                {
                    if (listLabels.SelectedItems.Contains(llPrev))
                        return; // no-op when dropping after a selection item
                }
            }

            List<LabeledLayer> selected = new List<LabeledLayer>();
            // need the "Items" here so the selection ordering is not messed up,
            // because SelectedItems is in selection order.
            foreach (LabeledLayer ll in listLabels.Items)
            {
                if (this.listLabels.SelectedItems.Contains(ll))
                    selected.Add(ll);
            }

            // Each item is moved to just before llTarget. Indexes are looked up again on every
            // pass because each Move shifts them.
            foreach (LabeledLayer ll in selected)
            {
                int iSel = LabeledLayers.IndexOf(ll);
                int iTarget = LabeledLayers.IndexOf(llTarget);

                // Removing an item above the target shifts the target up by one, so the item is
                // inserted one slot earlier. Example: A selected, target D at 3 in A B C D E,
                // Move(0, 2) gives B C A D E.
                if (iTarget > iSel)
                    iTarget--;

                if (iTarget < (LabeledLayers.Count - 1)) // dont let anything beat top layer
                if (iTarget != iSel)
                LabeledLayers.Move(iSel, iTarget);
            }

            // The loop left the block just before the last item. Moving that item in front of the
            // block leaves the block last. With D selected in A B C D E, Move(4, 3) gives A B C E
            // D.
            if (bSelectionIsLast)
            {
                int iDest = LabeledLayers.Count - 1; // item must stall at end of the list.
                if (listLabels.SelectedItems[0] is LabeledLayer)
                {
                    int iSelectionStart = LabeledLayers.IndexOf(selected[0]);
                    LabeledLayers.Move(iDest, iSelectionStart);
                }
            }

            if (selected != null && selected.Count > 0)
                this.listLabels.ScrollIntoView(selected[0]);

        }
        LabeledLayer _lrMostRecentClick;
        LabeledLayer _lrPendingClick;

        private void ListPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _lrPendingClick = null;

            bool bShiftPressed = InputUtility.IsShiftPressed;
            bool bCtrlPressed = InputUtility.IsCtrlPressed;

            if (bShiftPressed)
                if (_lrMostRecentClick == null)
                    return; // shift clicking doesn't work until an initial click is made.

            // This is recorded for the drag-distance check in ListPreviewMouseMove.
            _startPoint = e.GetPosition(null);

            // Ctrl alone gets no handling here, so the ListBox toggles the item itself.
            if (!bCtrlPressed || bShiftPressed)
            {
                Visual v = e.OriginalSource as Visual;
                if (v != null)
                {
                    ListBoxItem ele = MiVisualTreeHelper.FindParent<ListBoxItem>(v);

                    if (IsChildWithSpecialClickHandling(v) && !bCtrlPressed && !bShiftPressed)  // special controls are set up so that clicking once will handle the whole item, including to begin DnD
                    {
                        _lrMostRecentClick = ele.Content as LabeledLayer;
                        return;
                    }

                    // For a plain press, selection is deferred to mouse up. Pressing on one of
                    // several selected items can then start a drag of all of them, and a drag
                    // starts instead if the mouse moves far enough.
                    if (ele != null)
                        _lrPendingClick = ele.Content as LabeledLayer;

                    // Shift selects from the last plain click (the anchor) to this item. With Ctrl
                    // also held, the range is added to the current selection. The anchor does not
                    // move.
                    if (ele != null && bShiftPressed)
                    {
                        SelectRangeOfItems(!bCtrlPressed, _lrMostRecentClick, _lrPendingClick);
                        ele.Focus();
                        _lrPendingClick = null;
                        e.Handled = true;
                        return;
                    }

                    if (ele != null)
                    {
                        if (ele.IsSelected) // clicking on an item that is already selected, but not adding to selection should not change the selection.
                            e.Handled = true;
                    }
                }
            }
        }

        private void ListPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press that did not become a drag ends here. Only that item stays selected, and it
            // becomes the anchor for later Shift clicks.
            if (_lrPendingClick != null)
            {
                Visual v = e.OriginalSource as Visual;
                ListBoxItem ele = listLabels.ItemContainerGenerator.ContainerFromItem(_lrPendingClick) as ListBoxItem;

                if (v != null && ele != null)
                {
                    listLabels.UnselectAll();
                    ele.IsSelected = true;
                    listLabels.SelectedItem = _lrPendingClick;
                    _lrMostRecentClick = _lrPendingClick;
                    ele.Focus();
                    _lrPendingClick = null;
                }
            }

            HideDragPointer();
        }

        private void ListPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag only starts from a press on an item.
            if (_lrPendingClick == null)
            {
                HideDragPointer();
                return;
            }

            ListBox lbx = sender as ListBox;

            Visual v = e.OriginalSource as Visual;

            if (v != null && lbx != null)
            {
                Point mousePos = e.GetPosition(null);
                Vector diff = _startPoint - mousePos;

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // These checks keep a DnD drag from being started unless the user drags
                    // the mouse a sufficient distance.
                    if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        ListBoxItem lbi = MiVisualTreeHelper.FindParent<ListBoxItem>(v) as ListBoxItem;
                        if (lbi != null)
                        {
                            // Only the format is checked on enter, over and drop; the payload
                            // string is never read.
                            DataObject dragData = new DataObject(_miDragReorderFormat, "dummy object");
                            // DoDragDrop does not return until the drag ends.
                            DragDrop.DoDragDrop(lbi, dragData, DragDropEffects.Move);
                        }
                    }
                }
            }
        }

        // Only data in the MiDragReorderLabelList format can be dropped.
        // This drag is only for Reordering the list, and must not drag to other application or drag elements.
        private const String _miDragReorderFormat = "MiDragReorderLabelList";

        private void ListDragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(_miDragReorderFormat))
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private void ListDrop(object sender, DragEventArgs e)
        {
            HideDragPointer();

            if (e.Data.GetDataPresent(_miDragReorderFormat))
            {
                int iTarget = GetItemIndexAtDragPosition(e);
                if (iTarget >= 0)
                {
                    // _relativePosition is 1 over the lower half of an item, so the block goes
                    // after that item. The lower half of item 3 gives 4, and the lower half of the
                    // last item gives Count, which MoveSelectionTo treats as the end.
                    MoveSelectionTo(iTarget + _relativePosition);

                    // We need to set focus to something else, and then back to the listbox, in order to 
                    // get the selected item(s) to draw in their previous state after this DnD operation.
                    btnOk.Focus();
                    listLabels.Focus();  // If this is not done, the item may disappear from the list

                    for (int i = 0; i < listLabels.Items.Count; i++)
                    {
                        ListBoxItem lb = listLabels.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                        if (lb != null)
                        {
                            if (lb.IsSelected)
                            {
                                lb.Focus();
                                break;
                            }
                        }
                    }
                }
            }
            // Clearing the pending click keeps ListPreviewMouseLeftButtonUp from reducing the
            // moved selection to the single pressed item.
            _lrPendingClick = null;
        }

        private void ListDragOver(object sender, DragEventArgs e)
        {

            if (!e.Data.GetDataPresent(_miDragReorderFormat))
            {
                HideDragPointer();
                return;
            }

            int iTarget = GetItemIndexAtDragPosition(e);

            if (iTarget >= 0)
            {
                Point mousePos = e.GetPosition(listLabels);

                // if the drop is toward the top of the list
                if (mousePos.Y < 100)
                {
                    listLabels.ScrollIntoView(listLabels.Items[iTarget]);
                    if (iTarget > 0)
                        listLabels.ScrollIntoView(listLabels.Items[iTarget - 1]);
                }
                else
                {
                    listLabels.ScrollIntoView(listLabels.Items[iTarget]);
                    if (iTarget < listLabels.Items.Count - 1)
                        listLabels.ScrollIntoView(listLabels.Items[iTarget + 1]);
                }
            }

            Visual v = e.OriginalSource as Visual;

            if (v != null)
            {
                _draggingOverLbi = MiVisualTreeHelper.FindParent<ListBoxItem>(v) as ListBoxItem;

                if (_draggingOverLbi != null)
                {
                    Point p = e.GetPosition(_draggingOverLbi);
                    // The upper half means insert before this item (0) and the lower half means
                    // after it (1). ListDrop and GiveCustomDragFeedback both read this value.
                    _relativePosition = (p.Y < (_draggingOverLbi.ActualHeight / 2)) ? 0 : 1;
                }
            }

            GiveCustomDragFeedback(_draggingOverLbi);
        }
        ListBoxItem _draggingOverLbi = null;

        private void ListDragLeave(object sender, DragEventArgs e)
        {
            // DragLeave also arrives from child elements of the list, so the pointer is hidden
            // only once the mouse is outside the list bounds.
            Point pt = e.GetPosition(listLabels);
            // Hide only when the mouse moves outside the list
            if (pt.X < 0 || pt.X > listLabels.ActualWidth ||
                pt.Y < 2 || pt.Y > listLabels.ActualHeight)
            {
                HideDragPointer();
            }
        }

        private int GetItemIndexAtDragPosition(DragEventArgs e)
        {
            int iTarget = -1;

            // This gives -1 when the pointer is not over an item, such as the empty space below
            // the last one.
            ListBoxItem listBoxItem = MiVisualTreeHelper.FindParent<ListBoxItem>(
                VisualTreeHelper.HitTest(listLabels, e.GetPosition(listLabels)).VisualHit as Visual);

            if (listBoxItem != null)
            {
                iTarget = GetListBoxItemIndex(listBoxItem);
            }
            return iTarget;
        }

        private int GetListBoxItemIndex(ListBoxItem lbi)
        {
            int index = -1;

            if (lbi != null)
            {
                LabeledLayer ll = lbi.Content as LabeledLayer;

                for (int i = 0; i < listLabels.Items.Count; i++)
                {
                    // Items holds LabeledLayer objects, so matching either the container or its
                    // content finds the index.
                    if (listLabels.Items[i] == lbi || listLabels.Items[i] == ll)
                    {
                        index = i;
                        break;
                    }
                }

            }

            return index;
        }

        private int GetLabeledLayerIndex(LabeledLayer labeledLayer)
        {
            int index = -1;

            if (labeledLayer != null)
            {
                for (int i = 0; i < listLabels.Items.Count; i++)
                {
                    if (listLabels.Items[i] == labeledLayer)
                    {
                        index = i;
                        break;
                    }
                }

            }

            return index;
        }

        private void SelectRangeOfItems(bool bClearSelectionFirst, LabeledLayer labeledLayerClicked, LabeledLayer labeledLayerShiftClicked)
        {
            if (bClearSelectionFirst)
                listLabels.UnselectAll();

            Int32 iStart = GetLabeledLayerIndex(labeledLayerClicked);
            Int32 iEnd = GetLabeledLayerIndex(labeledLayerShiftClicked);

            // If either layer is not in the list, nothing is selected. When bClearSelectionFirst
            // is set, the selection has already been cleared by then.
            if (iStart >= 0 && iEnd >= 0)
            {
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.Wait;

                // Selecting each index scrolls unrealized items into view, so the scroll offset is
                // saved here and restored after the loop. "Scroller" is the ScrollViewer named in
                // the list template.
                ScrollViewer sv = listLabels.Template.FindName("Scroller", listLabels) as ScrollViewer;
                Double fVerticalOffset = 0;
                if (sv != null)
                    fVerticalOffset = sv.VerticalOffset;

                if (iStart > iEnd)
                {
                    // swap the start and end so that the items are in ascending order
                    Int32 iTemp = iStart;
                    iStart = iEnd;
                    iEnd = iTemp;
                }

                for (int i = iStart; i <= iEnd; i++)
                {
                    SelectItemByIndex(i);
                }

                if (sv != null)
                {
                    listLabels.UpdateLayout();
                    sv.ScrollToVerticalOffset(fVerticalOffset);
                    listLabels.UpdateLayout();
                }
                this.Cursor = oldCursor;
            }
        }
        // Work Function ListView control optimizes resources by not creating list items until they are about
        // to be displayed.  This means that when we want to select the range of items, we need to use
        // a somewhat more indirect way of making sure the item gets selected.
        private void SelectItemByIndex(Int32 idx)
        {
            if (idx < 0 || idx >= listLabels.Items.Count)
                return;

            ListBoxItem lbi = listLabels.ItemContainerGenerator.ContainerFromIndex(idx) as ListBoxItem;

            if (lbi == null)
            {
                listLabels.ScrollIntoView(listLabels.Items[idx]);
                lbi = listLabels.ItemContainerGenerator.ContainerFromIndex(idx) as ListBoxItem;
            };

            if (lbi != null)
            {
                lbi.IsSelected = true;
            }
        }

        private bool IsChildWithSpecialClickHandling(Visual v)
        {
            // return: true indicates that a handled list item should be force selected if it is not already
            return false;
        }



        public void ShowDragPointer(Point point)
        {
            imgDragPointer.Visibility = Visibility.Visible;
            // The image shares the list's grid cell and is aligned top-left, so a Y relative to
            // the list maps directly to its top margin. The left margin is kept.
            imgDragPointer.Margin = new Thickness(imgDragPointer.Margin.Left, point.Y, 0, 0);
        }
        public void HideDragPointer()
        {
            imgDragPointer.Visibility = Visibility.Hidden;
        }

        protected void GiveCustomDragFeedback(ListBoxItem lbi)
        {
            if (lbi == null)
            {
                HideDragPointer();
                return;
            }

            // This is the item's top edge in list coordinates. Over the lower half, the pointer
            // moves to the item's bottom edge.
            Point relativePoint = lbi.TransformToAncestor(listLabels)
                .Transform(new Point(0, 0));

            if (_relativePosition == 1) // It's dropping past the lbi
            {
                relativePoint.Y += lbi.ActualHeight;
            }

            ShowDragPointer(relativePoint);
        }

        private LabeledLayer GetListItemByDisplayIndex(int idx)
        {
            // This returns null for a negative or out-of-range index.
            LabeledLayer ll = null;

            if (idx >= 0)
            {
                if (listLabels.Items != null && listLabels.Items.Count > idx)
                    ll = listLabels.Items[idx] as LabeledLayer;
            }

            return ll;
        }

        private void LabelMouseMove(object sender, MouseEventArgs e)
        {
            // This method exists to eliminate errors that occur when dragging the mouse into the stat
            // position box from the list.
            HideDragPointer();
        }

        Point _startPoint = new Point();
        int _relativePosition = 0;
    }
}
