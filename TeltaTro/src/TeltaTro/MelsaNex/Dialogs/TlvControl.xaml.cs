using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// Interaction logic for TlvControl.xaml
	/// </summary>
	public sealed partial class TlvControl : TlvControlBase
	{
		#region PROPERTIES

		/// <summary>
		/// Type NATIVE's item string.
		/// </summary>
		override public String TableTypeNATIVE
		{ 
			// Each type's display text is stored as the header of its tree node. The getter
			// returns null if the header is not a string.
			set { tviTableTypeNATIVE.Header = value; }
			get { return tviTableTypeNATIVE.Header as String; }
		}
		
		/// <summary>
		/// Type RASTER's item string.
		/// </summary>
		override public String TableTypeRASTER
		{ 
			set { tviTableTypeRASTER.Header = value; }
			get { return tviTableTypeRASTER.Header as String; }
		}

		/// <summary>
		/// Type GRID's item string.
		/// </summary>
		override public String TableTypeGRID
		{ 
			set { tviTableTypeGRID.Header = value; }
			get { return tviTableTypeGRID.Header as String; }
		}

		/// <summary>
		/// Type SEAMLESS's item string.
		/// </summary>
		override public String TableTypeSEAMLESS
		{ 
			set { tviTableTypeSEAMLESS.Header = value; }
			get { return tviTableTypeSEAMLESS.Header as String; }
		}

		/// <summary>
		/// Type QUERIES's item string.
		/// </summary>
		override public String TableTypeQUERIES
		{ 
			set { tviTableTypeQUERIES.Header = value; }
			get { return tviTableTypeQUERIES.Header as String; }
		}

		/// <summary>
		/// Type WFS's item string.
		/// </summary>
		override public String TableTypeWFS
		{ 
			set { tviTableTypeWFS.Header = value; }
			get { return tviTableTypeWFS.Header as String; }
		}

		/// <summary>
		/// Type WMS's item string.
		/// </summary>
		override public String TableTypeWMS
		{ 
			set { tviTableTypeWMS.Header =  value; }
			get { return tviTableTypeWMS.Header as String; }
		}

		/// <summary>
		/// Type VIEWS's item string.
		/// </summary>
		override public String TableTypeVIEWS
		{ 
			set { tviTableTypeVIEWS.Header = value; }
			get { return tviTableTypeVIEWS.Header as String; }
		}

		/// <summary>
		/// Type LINKED's item string.
		/// </summary>
		override public String TableTypeLINKED
		{ 
			set { tviTableTypeLINKED.Header = value; }
			get { return tviTableTypeLINKED.Header as String; }
		}

		/// <summary>
		/// Type SHAPE's item string.
		/// </summary>
		override public String TableTypeSHAPE
		{ 
			set {tviTableTypeSHAPE.Header = value; }
			get { return tviTableTypeSHAPE.Header as String; }
		}

		/// <summary>
		/// Type DBMS's item string.
		/// </summary>
		override public String TableTypeDBMS
		{ 
			set { tviTableTypeDBMS.Header = value; }
			get { return tviTableTypeDBMS.Header as String; }
		}

		/// <summary>
		/// Type FME's item string.
		/// </summary>
		override public String TableTypeFME
		{ 
			set { tviTableTypeFME.Header = value; }
			get { return tviTableTypeFME.Header as String; }
		}

		/// <summary>
		/// Type TILE_SERVER's item string.
		/// </summary>
		override public String TableTypeTILE_SERVER
		{ 
			set { tviTableTypeTILE_SERVER.Header = value; }
			get { return tviTableTypeTILE_SERVER.Header as String; }
		}

		/// <summary>
		/// Type GPKG's item string.
		/// </summary>
		override public String TableTypeGPKG
		{ 
			set { tviTableTypeGPKG.Header = value; }
			get { return tviTableTypeGPKG.Header as String; }
		}

		/// <summary>
		/// Type OGR's item string.
		/// </summary>
		override public String TableTypeOGR
		{ 
			set { tviTableTypeOGR.Header = value; }
			get { return tviTableTypeOGR.Header as String; }
		}

		/// <summary>
		/// TreeViewItem TableTypeNATIVE.
		/// </summary>
		public TreeViewItem TviTableTypeNATIVE { get { return tviTableTypeNATIVE; } }
		
		/// <summary>
		/// TreeViewItem TableTypeRASTER.
		/// </summary>
		public TreeViewItem TviTableTypeRASTER { get { return tviTableTypeRASTER; } }

		/// <summary>
		/// TreeViewItem TableTypeGRID.
		/// </summary>
		public TreeViewItem TviTableTypeGRID { get { return tviTableTypeGRID; } }

		/// <summary>
		/// TreeViewItem TableTypeSEAMLESS.
		/// </summary>
		public TreeViewItem TviTableTypeSEAMLESS { get { return tviTableTypeSEAMLESS; } }

		/// <summary>
		/// TreeViewItem TableTypeQUERIES.
		/// </summary>
		public TreeViewItem TviTableTypeQUERIES { get { return tviTableTypeQUERIES; } }
		
		/// <summary>
		/// TreeViewItem TableTypeWFS.
		/// </summary>
		public TreeViewItem TviTableTypeWFS { get { return tviTableTypeWFS; } }

		/// <summary>
		/// TreeViewItem TableTypeWMS.
		/// </summary>
		public TreeViewItem TviTableTypeWMS { get { return tviTableTypeWMS; } }

		/// <summary>
		/// TreeViewItem TableTypeVIEWS.
		/// </summary>
		public TreeViewItem TviTableTypeVIEWS { get { return tviTableTypeVIEWS; } }

		/// <summary>
		/// TreeViewItem TableTypeLINKED.
		/// </summary>
		public TreeViewItem TviTableTypeLINKED { get { return tviTableTypeLINKED; } }

		/// <summary>
		/// TreeViewItem TableTypeSHAPE.
		/// </summary>
		public TreeViewItem TviTableTypeSHAPE { get { return tviTableTypeSHAPE; } }
		
		/// <summary>
		/// TreeViewItem TableTypeDBMS.
		/// </summary>
		public TreeViewItem TviTableTypeDBMS { get { return tviTableTypeDBMS; } }

		/// <summary>
		/// TreeViewItem TableTypeFME.
		/// </summary>
		public TreeViewItem TviTableTypeFME { get { return tviTableTypeFME; } }

		/// <summary>
		/// TreeViewItem TableTypeTILE_SERVER.
		/// </summary>
		public TreeViewItem TviTableTypeTILE_SERVER { get { return tviTableTypeTILE_SERVER; } }

		/// <summary>
		/// TreeViewItem TableTypeGPKG.
		/// </summary>
		public TreeViewItem TviTableTypeGPKG { get { return tviTableTypeGPKG; } }

		/// <summary>
		/// TreeViewItem TableTypeOGR.
		/// </summary>
		public TreeViewItem TviTableTypeOGR { get { return tviTableTypeOGR; } }

		/// <summary>
		/// Exposes the named XAML tree view to the base class.
		/// </summary>
		override public TlvTreeView TableTreeView { get { return TableTreeViewControl; } }

		override public List<TlvTableDefinition> SelectionCollection
		{
			get
			{
				List<TlvTableDefinition> selectedTablesFiltered = new List<TlvTableDefinition>();

				// Returns an empty list when the selection does not hold tables or holds no
				// tables.
				if (m_TlvSelectedItems.SelectionType == enSelectionType.TAB_SELECTION)
				{
					ListViewItem item;
					TreeViewItem treeViewItem;

					if (m_TlvSelectedItems.SelectedTables.Count > 0)
					{
						foreach (TlvTableDefinition tlvTableDefinition in m_TlvSelectedItems.SelectedTables)
						{
							item = null;

							// A table is looked up first under its type node in the tree. If the
							// tree has no container for it, for example while the flat list is
							// shown, the list view container is used instead.
							treeViewItem	= TableTreeView.GetParentTreeViewItem(tlvTableDefinition).ItemContainerGenerator.ContainerFromItem(tlvTableDefinition) as TreeViewItem;
							if (treeViewItem == null)
							{
								item = TableListView.ItemContainerGenerator.ContainerFromItem(tlvTableDefinition) as ListViewItem;
							}

							// Only selected tables whose container exists and is Visible are
							// returned, so tables hidden by the search filter are left out. A
							// table without a generated container in either view is also left out.
							if ((treeViewItem != null && treeViewItem.Visibility == Visibility.Visible) || (item != null && item.Visibility == Visibility.Visible))
							{
								selectedTablesFiltered.Add(tlvTableDefinition);
							}													
						}
					}
				}

				return selectedTablesFiltered;
			}
		}		
		
		override public Boolean ShowButtons
		{
			// Buttons are always shown by this control, so a set request is ignored.
			set { /*nothing*/ }
			get { return true;}
		}

		private bool _isGroupByTypeChecked;

		private ToggleButton PresentitemChecked;

		override public bool IsGroupByTypeChecked
		{
			get { return _isGroupByTypeChecked; }
			// Raises the change notification even when the value is unchanged.
			set { _isGroupByTypeChecked = value; OnPropertyChanged("IsGroupByTypeChecked");}
		}

		#endregion

		#region INIT
		/// <summary>
		/// Creates a new TlvControl instance.
		/// </summary>
		public TlvControl()
		{
			// Must run before the wiring below, because TableTreeView and TableListView are
			// created by InitializeComponent.
			InitializeComponent();

			// connect the selection handling with the views
			m_TlvSelectedItems.TlvControl					= this;
			TableTreeView.TlvParent							= this;
			TableTreeView.tlvSelectedItems					= m_TlvSelectedItems;						
			TableListView.TlvParent							= this;
			TableListView.tlvSelectedItems					= m_TlvSelectedItems;
			
			// init bitmap sources and images
			m_BitmapGroupByType.BeginInit();
			// Relative URIs are resolved against the application's base location. The off image is
			// shown while grouping is on, and the other image while it is off.
			m_BitmapGroupByType.UriSource = new Uri("images/TLW_Group_By_Type.png", UriKind.Relative);
			m_BitmapGroupByType.EndInit();
			imgGroupByType.Source = m_BitmapGroupByType;			
			m_BitmapUngroupByType.BeginInit();
			m_BitmapUngroupByType.UriSource = new Uri("images/TLW_Group_By_Type off.png", UriKind.Relative);
			m_BitmapUngroupByType.EndInit();

			// Starts in recently-opened order and in grouped (tree) mode.
			SortingType = enSortingType.SORT_TYPE_RECENTLY_OPENED;
			// Only sets the property. btnGroupByType is not checked here, so the tree or list
			// visibility is not changed at this point.
			IsGroupByTypeChecked = true;
		}

		#endregion

		#region EVENT METHODS

		
		/// <summary>
		/// GroupByType was checked
		/// </summary>
		private void btnGroupByType_Checked(object sender, RoutedEventArgs e)
		{
			IsGroupByTypeChecked			= true;
			TableTreeView.Visibility		= Visibility.Visible;
			TableListView.Visibility		= Visibility.Collapsed;
			// The image shows the action the next click will perform, which is ungrouping.
			imgGroupByType.Source			= m_BitmapUngroupByType;
			TableTreeView.Focus();
		}

		/// <summary>
		/// GroupByType was unchecked
		/// </summary>
		private void btnGroupByType_Unchecked(object sender, RoutedEventArgs e)
		{
			IsGroupByTypeChecked			= false;
			TableTreeView.Visibility		= Visibility.Collapsed;
			TableListView.Visibility		= Visibility.Visible;
			imgGroupByType.Source			= m_BitmapGroupByType;
			TableListView.Focus();
		}

		/// <summary>
		/// ClearAllSortingDefinitions
		/// </summary>
		protected override void ClearAllSortingDefinitions()
		{
			TableTreeView.Items.SortDescriptions.Clear();
			// Every top-level tree item is cast to TreeViewItem. This holds because the XAML
			// declares only TreeViewItem children.
			foreach (var item in TableTreeView.Items)
			{
				(item as TreeViewItem).Items.SortDescriptions.Clear();
			}
			TableListView.Items.SortDescriptions.Clear();
		}

		/// <summary>
		/// Add sorting definitions.
		/// </summary>
		protected override void AddSortingDefinitions()
		{
			m_SortDescription.PropertyName = "Header";

			// Define sorting order depending on SortingType
			switch (m_SortingType)
			{
				case enSortingType.SORT_TYPE_ASCENDING:
					m_SortDescription.Direction = ListSortDirection.Ascending;
					// Checking the matching button raises its Checked handler. That handler skips
					// setting SortingType because m_SortingType already equals this value.
					btnSortAsc.IsChecked = true;
					break;

				case enSortingType.SORT_TYPE_DESCENDING:
					m_SortDescription.Direction = ListSortDirection.Descending;
					btnSortDesc.IsChecked = true;
					break;

				case enSortingType.SORT_TYPE_RECENTLY_OPENED:
					// Recently opened sorts the type nodes ascending by header, like
					// SORT_TYPE_ASCENDING.
					m_SortDescription.Direction = ListSortDirection.Ascending;
					btnSortRO.IsChecked = true;
					break;
			}
			
			// Add Sorting Definition to TableTreeView
			// Sort the type items by their header.
			TableTreeView.Items.SortDescriptions.Add(m_SortDescription);

			// In recently-opened mode only the type nodes are sorted by header. The tables inside
			// a type, and the flat list, keep the order of TableCollection.
			if (m_SortingType != enSortingType.SORT_TYPE_RECENTLY_OPENED)
			{
				// The same SortDescription is reused with a new property name, so the tree's type
				// nodes keep sorting by "Header" while tables are sorted by "Name".
				m_SortDescription.PropertyName = "Name";
				foreach (var item in TableTreeView.Items)
				{
					(item as TreeViewItem).Items.SortDescriptions.Add(m_SortDescription);
				}
				
				// Add Sorting Definition to TableListView
				// Sort by name.
				TableListView.Items.SortDescriptions.Add(m_SortDescription);
			}
		}

		/// <summary>
		/// Sorting ascending
		/// </summary>																													
		private void btnSortAsc_Checked(object sender, RoutedEventArgs e)
		{
			ToggleButton item = e.Source as ToggleButton;
			PresentitemChecked = item;
			// Clearing the other two buttons raises their Unchecked handlers. They let the uncheck
			// stand because PresentitemChecked was just set to this button, so the assignment
			// above must come first.
			btnSortDesc.IsChecked = false;
			btnSortRO.IsChecked = false;
			// Setting SortingType only when it changes avoids re-applying the sorting when
			// AddSortingDefinitions checks this button again itself.
			if (m_SortingType != enSortingType.SORT_TYPE_ASCENDING)
			{
				SortingType = enSortingType.SORT_TYPE_ASCENDING;
			}
		}

		/// <summary>
		/// Sorting ascending
		/// </summary>
		private void btnSortAsc_Unchecked(object sender, RoutedEventArgs e)
		{
			// Undoes an uncheck of the button that is still the current sort choice, so clicking
			// the active sort button cannot leave no sort selected. When another sort button is
			// checked, its handler has already set PresentitemChecked to itself, so this uncheck
			// is let through.
			if (PresentitemChecked.Name == btnSortAsc.Name)
			{
				btnSortAsc.IsChecked = true;
			}
		}

		/// <summary>
		/// Sorting descending
		/// </summary>
		private void btnSortDesc_Checked(object sender, RoutedEventArgs e)
		{
			ToggleButton item = e.Source as ToggleButton;
			PresentitemChecked = item;
			btnSortAsc.IsChecked = false;
			btnSortRO.IsChecked = false;
			if (m_SortingType != enSortingType.SORT_TYPE_DESCENDING)
			{
				SortingType = enSortingType.SORT_TYPE_DESCENDING;
			}
		}

		/// <summary>
		/// Sorting descending
		/// </summary>
		private void btnSortDesc_Unchecked(object sender, RoutedEventArgs e)
		{
			if (PresentitemChecked.Name == btnSortDesc.Name)
			{
				btnSortDesc.IsChecked = true;
			}
		}

		/// <summary>
		/// Recently opened menu item checked
		/// </summary>
		private void btnSortRO_Checked(object sender, RoutedEventArgs e)
		{
			ToggleButton item = e.Source as ToggleButton;
			PresentitemChecked = item;
			btnSortAsc.IsChecked = false;
			btnSortDesc.IsChecked = false;
			if (m_SortingType != enSortingType.SORT_TYPE_RECENTLY_OPENED)
			{
				SortingType = enSortingType.SORT_TYPE_RECENTLY_OPENED;				
			}
		}

		/// <summary>
		/// Recently opened menu item unchecked
		/// </summary>																 
		private void btnSortRO_Unchecked(object sender, RoutedEventArgs e)
		{
			if (PresentitemChecked.Name == btnSortRO.Name)
			{
				btnSortRO.IsChecked = true;
			}
		}

		/// <summary>
		/// Button 'close search' click event
		/// </summary>
		protected override void btnCloseSearch_Click(object sender, RoutedEventArgs e)
		{
			// sets the text to empty string and thus triggering the TextChanged event
			tbTableSearch.Text = string.Empty;

			// update the treeview's type items visibility
			TableTreeView.UpdateTableTypesVisibility();
		}

		/// <summary>
		/// TextChanged event of search textbox
		/// </summary>
		protected override void tbTableSearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			// if the tree view has been created (skip when initializing)
			if (TableTreeView != null)
			{
				// update the treeview's type items visibility
				TableTreeView.UpdateTableTypesVisibility();
			}
		}		

		#endregion
	}
}
