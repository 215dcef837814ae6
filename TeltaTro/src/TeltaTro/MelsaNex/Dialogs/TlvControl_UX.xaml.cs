/*
 * Shows the tables of SyncedTableCollection in a ListView through the collection's default
 * ListCollectionView. That view can be grouped by TableTypeString, sorted by Name with live
 * sorting, and filtered by the search box. Selection, mouse and key handlers keep the selection
 * holder m_TlvSelectedItems in step with the ListView. A plain click inside a multi-selection is
 * held back until mouse up so that a vertical drag can carry every selected table. Commands,
 * double clicks and shortcuts are passed to TlvController. Two value converters for the XAML
 * follow the control class.
 */
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.Styles;
using landetia.Controls;
using landetia.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// Interaction logic for TlvControl_UX.xaml
	/// </summary>
	public sealed partial class TlvControl_Ux : TlvControlBase
	{
		/// <summary>
		/// Registered with a default of false and read and written through the IsActive wrapper.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty =
			DependencyProperty.Register("IsActive", typeof(bool), typeof(TlvControl_Ux), new PropertyMetadata(false));

		public TlvControl_Ux()
		{
			this.InitializeComponent();
			// Gives the selection holder a back-reference to this control before any selection
			// event can reach it.
			m_TlvSelectedItems.TlvControl = this;

			// BitmapImage only accepts UriSource between BeginInit and EndInit, and both images
			// load from relative URIs.
			m_BitmapGroupByType.BeginInit();
			m_BitmapGroupByType.UriSource = new Uri("images/TLW_Group_By_Type.png", UriKind.Relative);
			m_BitmapGroupByType.EndInit();

			m_BitmapUngroupByType.BeginInit();
			m_BitmapUngroupByType.UriSource = new Uri("images/TLW_Group_By_Type off.png", UriKind.Relative);
			m_BitmapUngroupByType.EndInit();

			// The SortingType setter only calls the base setter and raises the change notification
			// when the value actually differs.
			this.SortingType = enSortingType.SORT_TYPE_RECENTLY_OPENED;

			// Keeps IsArrangeEnabled tied to whether any table is listed.
			this.SyncedTableCollection.CollectionChanged += TableCollection_CollectionChanged;
			// Must come after InitializeComponent, because TableListView and its ItemsSource come
			// from the XAML. The cast throws if the default view is not a ListCollectionView.
			_defaultView = (ListCollectionView)CollectionViewSource.GetDefaultView(TableListView.ItemsSource);

			// Must follow the assignment of _defaultView, because the setter regroups that view.
			// m_controller?.SaveGroupPreference is skipped while the controller is still null.
			IsGroupByTypeChecked = true;//By default, Group By type is true
		}

		private void TableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// For example, closing the last table gives a count of 0, so IsArrangeEnabled becomes
			// false.
			IsArrangeEnabled = SyncedTableCollection.Count > 0;
		}

		public ObservableCollection<TlvTableDefinition> SyncedTableCollection
		{
			get { return this.m_TlvViewInfo.SyncedTableCollection; }
		}


		public bool IsActive
		{
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}

		#region Selection, Styles

		/// <summary>
		/// Starts as the system highlight brush. The setter raises a change notification on every
		/// assignment, even when the brush is the same.
		/// </summary>
		Brush _selectedItemBackgroundBrush = SystemColors.HighlightBrush;
		public Brush SelectedItemBackgroundBrush
		{
			get { return _selectedItemBackgroundBrush; }
			set
			{
				_selectedItemBackgroundBrush = value;
				OnPropertyChanged("SelectedItemBackgroundBrush");
			}
		}

		Brush _selectedItemInactiveBackgroundBrush = SystemColors.InactiveSelectionHighlightBrush;
		public Brush SelectedItemInactiveBackgroundBrush
		{
			get { return _selectedItemInactiveBackgroundBrush; }
			set
			{
				_selectedItemInactiveBackgroundBrush = value;
				OnPropertyChanged("SelectedItemInactiveBackgroundBrush");
			}
		}

		/// <summary>
		/// Builds a new list on each read, and it is empty unless the selection type is
		/// TAB_SELECTION. A selected table is left out when it has no generated container, for
		/// example when the search filter has removed it, or when its container is not Visible.
		/// </summary>
		public override List<TlvTableDefinition> SelectionCollection
		{
			get
			{
				var result = new List<TlvTableDefinition>();

				if (m_TlvSelectedItems.SelectionType == enSelectionType.TAB_SELECTION)
				{
					if (m_TlvSelectedItems.SelectedTables.Count > 0)
					{
						foreach (var tlvTable in m_TlvSelectedItems.SelectedTables)
						{
							var container = this.TableListView.ItemContainerGenerator.ContainerFromItem(tlvTable) as ListViewItem;
							if (container != null && container.Visibility == Visibility.Visible)
							{
								result.Add(tlvTable);
							}
						}
					}
				}
				return result;
			}
		}
		#endregion

		#region Buttons
		/// <summary>
		/// A false value collapses the panel, so it takes no layout space.
		/// </summary>
		public override bool ShowButtons
		{
			get { return DockPanelButtons.Visibility == Visibility.Visible; }
			set { DockPanelButtons.Visibility = (value ? Visibility.Visible : Visibility.Collapsed); }
		}

		public bool ShowSearch
		{
			get { return SearchControl.Visibility == Visibility.Visible; }
			set { SearchControl.Visibility = (value ? Visibility.Visible : Visibility.Collapsed); }
		}

		bool _isGroupByTypeChecked = false;
		/// <summary>
		/// Has no equality check, so assigning the current value still regroups, re-sorts, notifies
		/// and saves the preference again.
		/// </summary>
		public override bool IsGroupByTypeChecked
		{
			get { return _isGroupByTypeChecked; }
			set
			{
				_isGroupByTypeChecked = value;
				GroupByTypeChecked(value);
				OnPropertyChanged("IsGroupByTypeChecked");
				m_controller?.SaveGroupPreference();
			}
		}

		bool _isArrangeEnabled = false;
		public bool IsArrangeEnabled
		{
			get { return _isArrangeEnabled; }
			private set
			{
				_isArrangeEnabled = value;
				OnPropertyChanged("IsArrangeEnabled");
			}
		}

		/// <summary>
		/// Also sets m_SortDescription.Direction. RECENTLY_OPENED gets Ascending here, although
		/// AddSortingDefinitions gave it Descending just before.
		/// </summary>
		private void UpdateButtonText()
		{
			// Used as the order label when m_SortingType matches none of the cases.
			var sortingType = landetia.Properties.Resources.TLV_Arrange_In_Ascending_Order;
			switch (m_SortingType)
			{
				case enSortingType.SORT_TYPE_ASCENDING:
					m_SortDescription.Direction = ListSortDirection.Ascending;
					sortingType = landetia.Properties.Resources.TLV_Arrange_In_Ascending_Order;
					break;
				case enSortingType.SORT_TYPE_DESCENDING:
					m_SortDescription.Direction = ListSortDirection.Descending;
					sortingType = landetia.Properties.Resources.TLV_Arrange_In_Descending_Order;
					break;
				case enSortingType.SORT_TYPE_RECENTLY_OPENED:
					m_SortDescription.Direction = ListSortDirection.Ascending;
					sortingType = landetia.Properties.Resources.TLV_Arrange_Recently_Opened_First;
					break;
			}
			// Produces "<grouped or list label> : <order label>", and the first label depends on
			// IsGroupByTypeChecked.
			this.TlvSortDropdownText.Text = String.Format("{0} : {1}",
																										(IsGroupByTypeChecked) ? landetia.Properties.Resources.TLV_Sort_Grouped : landetia.Properties.Resources.TLV_Sort_List,
																									 sortingType);
		}
		/// <summary>
		/// Checking adds the single TableTypeString grouping and rebuilds the sorting. Unchecking
		/// removes every group description and rebuilds the sorting.
		/// </summary>
		private void GroupByTypeChecked(bool check)
		{
			if (check)
			{
				var property = new PropertyGroupDescription("TableTypeString");
				if (_defaultView.GroupDescriptions != null)
				{
					// All is true on an empty collection, so the first check adds the grouping.
					// The cast throws if a group description of another kind is present.
					if (_defaultView.GroupDescriptions.All((x) => ((PropertyGroupDescription)x).PropertyName != "TableTypeString")) //Check already added
					{
						_defaultView.GroupDescriptions.Add(property);
					}
				}
				ClearAllSortingDefinitions();
				AddSortingDefinitions();
			}
			else
			{
				if (_defaultView.GroupDescriptions != null)
				{
					_defaultView.GroupDescriptions.Clear();
				}
				if (_defaultView.SortDescriptions != null)
				{
					ClearAllSortingDefinitions();
					AddSortingDefinitions();
				}
			}
			UpdateButtonText();
		}
		#endregion //Buttons

		#region Sorting
		protected override void ClearAllSortingDefinitions()
		{
			// Live sorting properties are cleared together with the sort descriptions, so a stale
			// live "Name" entry cannot remain.
			this.TableListView.Items.SortDescriptions.Clear();
			this.TableListView.Items.LiveSortingProperties.Clear();
		}
		/// <summary>
		/// Ascending and descending sort by Name with live sorting, so a renamed table moves to its
		/// new place. RECENTLY_OPENED adds no sort description, so the collection's own order is
		/// shown.
		/// </summary>
		protected override void AddSortingDefinitions()
		{
			m_SortDescription.PropertyName = "Header";
			switch (m_SortingType)
			{
				case enSortingType.SORT_TYPE_ASCENDING:
					m_SortDescription.Direction = ListSortDirection.Ascending;
					break;
				case enSortingType.SORT_TYPE_DESCENDING:
					m_SortDescription.Direction = ListSortDirection.Descending;
					break;
				case enSortingType.SORT_TYPE_RECENTLY_OPENED:
					this.m_SortDescription.Direction = ListSortDirection.Descending;
					break;
			}

			if (m_SortingType != enSortingType.SORT_TYPE_RECENTLY_OPENED)
			{
				// Replaces the "Header" set above, so any sort that is added is always by Name.
				this.m_SortDescription.PropertyName = "Name";
				this.TableListView.Items.SortDescriptions.Add(this.m_SortDescription);
				this.TableListView.Items.IsLiveSorting = true;
				this.TableListView.Items.LiveSortingProperties.Add("Name");
			}
		 

			// Refresh re-applies grouping and the filter at once.
			_defaultView?.Refresh();
			UpdateButtonText();
		}

		public override enSortingType SortingType
		{
			get
			{
				return m_SortingType;
			}
			set
			{
				if (m_SortingType != value)
				{
					// The base setter holds the value. This override only adds the change check
					// and the notification.
					base.SortingType = value;
					OnPropertyChanged("SortingType");
				}
			}
		}
		#endregion //Sorting

		#region Generic controls
		protected override void btnCloseSearch_Click(object sender, RoutedEventArgs e)
		{
			// Emptying the text raises TextChanged, which removes the filter. Keyboard focus then
			// raises GotFocus, which leaves the empty text as it is.
			tbTableSearch.Text = string.Empty;
			Keyboard.Focus(tbTableSearch);
		}

		/// <summary>
		/// Lists only the tables whose name holds the search text (any case); the hint text and an
		/// empty field list them all. Runs once from InitializeComponent, before the view exists.
		/// </summary>
		protected override void tbTableSearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (_defaultView == null)
				return;
			var searchText = tbTableSearch.Text == landetia.Properties.Resources.TLV_Search_Text ? "" : tbTableSearch.Text;
			// A null Filter shows every item. The predicate casts each item to TlvTableDefinition
			// and captures the current text, so a new predicate is built on each change.
			_defaultView.Filter = string.IsNullOrEmpty(searchText) ? null : (Predicate<object>)(item => TlvTreeView.MatchesSearch((TlvTableDefinition)item, searchText));
		}

		private void TlvSortDropdown_Click(object sender, RoutedEventArgs e)
		{
			// Anchors the sort menu to the clicked button. A sender that is not a Button leaves
			// PlacementTarget null.
			TlvSortDropdown_ContextMenu.PlacementTarget = sender as Button;
			TlvSortDropdown_ContextMenu.IsOpen = true;
		}

		/// <summary>
		/// Assigned only in the constructor.
		/// </summary>
		private readonly ListCollectionView _defaultView;

		//Search textbox got focus. Need to change everything back to normal
		private void tbTableSearch_GotFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Clears the placeholder text and its grey italic look. Text typed by the user is
			// kept.
			if (this.tbTableSearch.Text == landetia.Properties.Resources.TLV_Search_Text)
			{
				this.tbTableSearch.Text = "";
				this.tbTableSearch.Foreground = Brushes.Black;
				this.tbTableSearch.FontStyle = FontStyles.Normal;
			}
		}

		private void tbTableSearch_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Puts the placeholder back only when the field was left empty.
			// tbTableSearch_TextChanged treats the placeholder as an empty search.
			if (this.tbTableSearch.Text == "")
			{
				this.tbTableSearch.Text = landetia.Properties.Resources.TLV_Search_Text;
				this.tbTableSearch.Foreground = Brushes.DimGray;
				this.tbTableSearch.FontStyle = FontStyles.Italic;
			}
		}
		#endregion //Generic controls

		#region Command Events
		/// <summary>
		/// Static, so every instance of the control shares one command object. CanExecute is always
		/// true.
		/// </summary>
		public static RoutedCommand RefreshTableCommand = new RoutedCommand();

		private void RefreshTable_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.Handled = true;
		}

		private void TableListView_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The context menu opens only while at least one table is selected.
			if (m_TlvSelectedItems.Count > 0)
			{
				TlvController.ShowContextMenus(new Point(0, 0));
			}
		}

		private void RefreshTable_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// A parameter that is not a TlvTableDefinition, including null, does nothing.
			var parameters = e.Parameter as TlvTableDefinition;
			if (parameters != null)
			{
				TlvController.RefreshTable(parameters);
			}
		}

		public static RoutedCommand TableInfoCommand = new RoutedCommand();

		private void TableInfo_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.Handled = true;
		}

		private void TableInfo_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var parameter = e.Parameter as TlvTableDefinition;
			if (parameter != null)
			{
				TlvController.ModifyTableProperties(parameter);
			}
		}
		#endregion
		#region Mouse Events
		private void TableListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Any change to the list selection drops a type-level selection, so type and table
			// selections never mix.
			if (m_TlvSelectedItems.SelectionType == enSelectionType.TAB_TYPE_SELECTION)
				m_TlvSelectedItems.RemoveAll();

			// A plain left press inside a multi-selection makes the ListView deselect the others,
			// which arrives as removals only. For example, with three tables selected, pressing
			// one removes two, and both are re-added to the holder so a drag carries all three. If
			// the mouse is released without a drag, ListViewItem_MouseUp reduces the selection to
			// the clicked item.
			if (_bCanStartDragDrop && !InputUtility.IsCtrlPressed && !InputUtility.IsShiftPressed
					&& System.Windows.Input.Mouse.LeftButton == MouseButtonState.Pressed && e.AddedItems.Count == 0)
			{
				_bProcessSelectionInListViewItemMouseUp = true;
				for (var i = 0; i < e.RemovedItems.Count; i++)
					m_TlvSelectedItems.Add(e.RemovedItems[i] as TlvTableDefinition);
				return;
			}
			else if (InputUtility.IsShiftPressed && e.AddedItems.Count != 0 && e.RemovedItems.Count != 0)
			{
				if (e.RemovedItems.Contains(_shiftSelectPivot))
				{
					for (var i = 0; i < e.AddedItems.Count; i++)
						m_TlvSelectedItems.Add(e.AddedItems[i] as TlvTableDefinition);
					for (var i = 0; i < e.RemovedItems.Count; i++)
						m_TlvSelectedItems.Add(e.RemovedItems[i] as TlvTableDefinition);
					return;
				}
			}

			for (var i = 0; i < e.AddedItems.Count; i++)
				m_TlvSelectedItems.Add(e.AddedItems[i] as TlvTableDefinition);
			for (var i = 0; i < e.RemovedItems.Count; i++)
				m_TlvSelectedItems.Remove(e.RemovedItems[i] as TlvTableDefinition);

			// The pivot is recorded only after a click without modifiers that leaves exactly one
			// table selected.
			if (!InputUtility.IsShiftPressed && !InputUtility.IsCtrlPressed && m_TlvSelectedItems.SelectionType == enSelectionType.TAB_SELECTION && m_TlvSelectedItems.Count == 1)
			{
				_shiftSelectPivot = m_TlvSelectedItems.SelectedTables[0];
			}

			// m_controller is used here without a null check.
			m_controller.EnableMenuItems();
		}

		/// <summary>
		/// Set by a left press on an item and cleared by mouse up or after a drag. It links
		/// MouseDown, MouseMove, MouseUp and SelectionChanged.
		/// </summary>
		bool _bCanStartDragDrop = false;
		System.Windows.Point _dragStartPoint;
		bool _bProcessSelectionInListViewItemMouseUp = false;
		TlvTableDefinition _shiftSelectPivot;

		public void ListViewItem_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				_bCanStartDragDrop = true;
				// Measured relative to the whole control, as in TableListView_OnMouseMove.
				_dragStartPoint = e.GetPosition(this);
			}
		}

		public void ListViewItem_MouseUp(object sender, MouseButtonEventArgs e)
		{
			var item = sender as ListViewItem;
			if (item != null)
			{
				// Acts only when the press began on an item. Setting IsSelected raises
				// SelectionChanged again, this time with an empty holder.
				if (this._bCanStartDragDrop)
				{
					_bCanStartDragDrop = false;
					//User clicked inside listview item, remove all existing selection if any and select this item
					if (_bProcessSelectionInListViewItemMouseUp)
					{
						_bProcessSelectionInListViewItemMouseUp = false;
						this.tlvSelectedItems.RemoveAll();
						item.IsSelected = true;
					}
				}
			}
		}

		public void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (m_TlvSelectedItems.Count == 0)
			{
				return;
			}

			// Only the first selected table decides the action. WFS and WMS tables open their
			// properties, and every other type opens the table structure.
			var tableDef = m_TlvSelectedItems.SelectedTables[0];
			if (tableDef != null)
			{
				if (tableDef.Type == enTableType.TL_TAB_TYPE_WFS || tableDef.Type == enTableType.TL_TAB_TYPE_WMS)
				{
					TlvController.ModifyTableProperties(tableDef);
				}
				else
				{
					TlvController.ExecuteTableListCommand(TableListCommandId.TlvTableStructure);    //call TableStructure
				}
			}
		}

		private void TableListView_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// A press without Ctrl or Shift empties the holder, so the selection built afterwards
			// starts fresh.
			if (!InputUtility.IsCtrlPressed && !InputUtility.IsShiftPressed)
				m_TlvSelectedItems.RemoveAll(); // no selection, start fresh
		}

		private void TableListView_OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_bCanStartDragDrop && e.LeftButton == MouseButtonState.Pressed && m_TlvSelectedItems.SelectionType == enSelectionType.TAB_SELECTION)
			{
				System.Windows.Point mousePosition = e.GetPosition(this);
				// A drag starts after more than 1 device-independent unit of vertical movement,
				// and horizontal movement is ignored. For example, a press at Y=100 and a move to
				// Y=101.5 starts it.
				if (Math.Abs(mousePosition.Y - this._dragStartPoint.Y) > 1) //register vertical move
				{
					StartDragDrop();

					// Blocks until the drop ends and passes the control itself as the drag data.
					System.Windows.DragDrop.DoDragDrop(this, this, System.Windows.DragDropEffects.Copy);

					EndDragDrop();
					_bCanStartDragDrop = false;
					// Clearing both flags keeps the mouse up after a drop from reducing the
					// selection.
					_bProcessSelectionInListViewItemMouseUp = false;
				}
			}
		}
		#endregion

		private void TableListView_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Ignoring key repeats keeps a held key from running a command again and again.
			if (e.IsRepeat) return;

			// The shortcuts require Shift alone. Delete works with any modifiers, and Ctrl+A
			// excludes Shift and Alt.
			var isShiftPressed = InputUtility.IsShiftOnlyPressed;

			switch (e.Key)
			{
				case Key.M when isShiftPressed: //open new map window
					TlvController.ExecuteTableListCommand(TableListCommandId.TlvOpenNewMap);
					e.Handled = true;
					break;

				case Key.B when isShiftPressed: // browse table
					TlvController.ExecuteTableListCommand(TableListCommandId.TlvBrowseTable);
					e.Handled = true;
					break;

				case Key.C when isShiftPressed: // add a new layer
					// A layer is added only when at least one mapper exists, but the key is
					// handled either way.
					if (TlvController.GetNumberOfMappers() > 0)
					{
						TlvController.AddNewLayer();
					}
					e.Handled = true;
					break;

				case Key.Delete:
					TlvController.ExecuteTableListCommand(TableListCommandId.TlvCloseTable); // Close table
					e.Handled = true;
					break;

				case Key.S when isShiftPressed: // Save table as
					TlvController.ExecuteTableListCommand(TableListCommandId.TlvSaveCopyAs);
					e.Handled = true;
					break;

				case Key.E when isShiftPressed: // Export
					TlvController.ExecuteTableListCommand(TableListCommandId.TlvExportTable);
					e.Handled = true;
					break;

				// WPF reports Shift+F10 as Key.System with SystemKey F10. The menu opens at the
				// top-left of the container at SelectedIndex, and nothing opens when no container
				// has been generated.
				case Key.System when isShiftPressed && e.SystemKey == Key.F10:
					if (m_TlvSelectedItems.Count >= 1)
					{
						var element = (UIElement)TableListView.ItemContainerGenerator.ContainerFromIndex(TableListView.SelectedIndex);
						if (element != null)
						{
							var position = element.PointToScreen(new System.Windows.Point(0, 0));
							TlvController.ShowContextMenus(position);
						}
					}
					e.Handled = true;
					break;
				case Key.A when !InputUtility.IsShiftPressed && InputUtility.IsCtrlPressed && !InputUtility.IsAltPressed:
					TableListView.SelectAll();
					e.Handled = true;
					break;
				default:
					break;
			}
		}
	}

	#region Value Converters
	public class EnumToBoolConverter : IValueConverter
	{
		/// <summary>
		/// The converter parameter is the enum value that means true. A null or non-enum value
		/// returns UnsetValue, which makes the binding use its fallback.
		/// </summary>
		public object Convert(object value, Type targetType, object trueValue, CultureInfo culture)
		{
			if (value != null && value.GetType().IsEnum)
			{
				return object.Equals(value, trueValue);
			}
			return DependencyProperty.UnsetValue;
		}
		public object ConvertBack(object value, Type targetType, object trueValue, CultureInfo culture)
		{
			// Only true writes the parameter back. False returns UnsetValue, so clearing one
			// option never overwrites the source.
			if (value is bool && (bool)value == true)
			{
				return trueValue;
			}
			return DependencyProperty.UnsetValue;
		}
	}

	public class BooleanToVisibilityMultiConverter : IMultiValueConverter
	{
		/// <summary>
		/// Visible only when both of the first two values convert to true. A null value counts as
		/// false, and fewer than two values throws.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			bool _Value1 = System.Convert.ToBoolean(values[0]);
			bool _Value2 = System.Convert.ToBoolean(values[1]);

			if ((_Value1 == true) && (_Value2 == true))
				return Visibility.Visible;

			return Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// One-way only: converting back always throws.
			throw new NotSupportedException();
		}
	}
	#endregion
}
