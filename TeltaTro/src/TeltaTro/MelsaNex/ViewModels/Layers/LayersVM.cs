using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
	public class LayersVM : ILayersVM
	{
		public ObservableCollection<LayersItemMapVM> Maps { get; set; }

		/// <summary>
		/// A new list on every read, taken from the last UpdateSelectionCollection.
		/// </summary>
		public List<ItemId> SelectionCollection => SelectedViewModels.Select(vm => vm.ItemId).ToList();

		public List<LayersItemVM> SelectedViewModels { get; } = new List<LayersItemVM>();

		public LayersVM()
		{
			Maps = new ObservableCollection<LayersItemMapVM>();
		}

		/// <summary>
		/// Static, and shared by every instance. It holds the id passed to the last
		/// RecordStateBeforeAddingLayer.
		/// </summary>
		private static int _lastAddedLayerId = 0;

		public static LayersItemLayerVM CreateLayersItemVm(LayerDefinition ld, ILcView lcView, ISwatchDrawing swatch = null)
		{
			if (ld != null && lcView != null)
			{
				switch (ld.Type)
				{
					case LayerType.Cosmetic:
						return new LayersItemCosmeticVM(ld, lcView);

					case LayerType.Display:
						return new LayersItemDisplayVM(ld, lcView);

					case LayerType.Grid:
						return new LayersItemGridVM(ld, lcView);

					case LayerType.Raster:
					case LayerType.WMS:
					case LayerType.TileServer:
						return new LayersItemRasterVM(ld, lcView);

					case LayerType.Theme:
						return new LayersItemThemeVM(ld, lcView);

					case LayerType.Gridline:
						return new LayersItemGridlineVM(ld, lcView);

					case LayerType.Group:
						return new LayersItemGroupVM(ld, lcView);

					case LayerType.StyleOverride:
						return new LayersItemStyleOverrideVM(ld, lcView);

					case LayerType.LabelOverride:
						return new LayersItemLabelOverrideVM(ld, lcView);

					case LayerType.ThemeCategory:
						return new LayersItemThemeCategoryVM(ld, lcView, swatch);
				}
			}

			return null;
		}

		/// <summary>
		/// Rows that implement IDisposable are disposed; the rest are left as they are.
		/// </summary>
		private static void DisposeRowList(IEnumerable<LegendRowVm> rowList)
		{
			foreach (var legendRowVm in rowList)
			{
				(legendRowVm as IDisposable)?.Dispose();
			}
		}

		public LayersItemMapVM FindMapItem(Func<LayersItemMapVM, bool> fn)
		{
			return Maps?.FirstOrDefault(fn);
		}

		public LayersItemMapVM FindMapItem(MapDefinition mapDef)
		{
			return FindMapItem(m => m != null && m.MapDefinition.Id == mapDef.Id);
		}

		private static bool HasAllOthers(ThemeDefinition themeDefinition)
		{
			return themeDefinition != null && themeDefinition.HasAllOthers;
		}

		public static LayersItemLayerVM GetChildByLayerId(IEnumerable<LayersItemLayerVM> items, int id)
		{
			foreach (var item in items)
			{
				var ld = item.LayerDefinition;
				if (ld != null)
				{
					// Groups are only descended into, never returned, so a group and a layer may
					// share an id.
					if (ld.Type != LayerType.Group && ld.Id == id)
						return item;
					if (ld.Type == LayerType.Group)
					{
						var child = GetChildByLayerId(item.Items, id);
						if (child != null)
							return child;
					}
				}
			}
			return null;
		}

		public static LayersItemLayerVM GetChildByGroupId(IEnumerable<LayersItemLayerVM> items, int groupId)
		{
			// 0 is the map root, which is not a group.
			if (groupId < 1 || items == null)
				return null;

			foreach (var item in items)
			{
				var ld = item.LayerDefinition;
				if (ld != null)
				{
					if (ld.Type == LayerType.Group && ld.Id == groupId)
						return item;
					if (ld.Type == LayerType.Group)
					{
						var child = GetChildByGroupId(item.Items, groupId);
						if (child != null)
							return child;
					}
				}
			}
			return null;
		}

		public static void ExpandAllParentGroups(LayersItemMapVM mapItem, LayersItemLayerVM item)
		{
			if (mapItem == null || item?.LayerDefinition == null)
				return;

			var groupId = item.LayerDefinition.ParentGroup;
			LayersItemVM child = item;

			// start at groupId and work upwards ... all of the ancestors
			for (var id = groupId; id > 0; id--)
			{
				var parent = GetChildByGroupId(mapItem.Items, id);
				if (parent != null && parent.Items.Contains(child))
				{
					parent.IsExpanded = true;
					child = parent;
				}
			}
		}

		/// <summary>
		/// Select members in a group ... 
		/// </summary>
		/// <param name="mapDef"></param>
		/// <param name="groupId"></param>
		/// <param name="indexOfFirstItemToSelect"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		public LayersItemVM SelectGroupMembers(MapDefinition mapDef, int groupId, int indexOfFirstItemToSelect, int num)
		{
			LayersItemVM lastSelectedItem = null;
			// An index of 0 is treated as 1.
			if (indexOfFirstItemToSelect == 0)
				indexOfFirstItemToSelect = 1;

			if (groupId < 0 || indexOfFirstItemToSelect < 1 || num < 1)
				return null;

			// find the map was component ...
			var mapItem = FindMapItem(mapDef);
			if (mapItem == null)
				return null;

			// Note the index we're looking for reflects the position in the map ...
			// so as we recurse down the tree we adjust the sub-parts too
			LayersItemVM parent;
			if (groupId == 0)  // items at the map root level ...
			{
				parent = mapItem;
				mapItem.IsExpanded = true;
			}
			else
			{
				// find the group component ...
				parent = GetChildByGroupId(mapItem.Items, groupId);
				if (parent == null)
					return null;
				parent.IsExpanded = true;
				ExpandAllParentGroups(mapItem, (LayersItemLayerVM)parent);
			}

			// At the map root counting starts at 0, inside a group at 1. With first index 1 and
			// num 2, the root selects Items[1] and Items[2], while a group selects Items[0] and
			// Items[1].
			var index = groupId == 0 ? 0 : 1;
			var nSelected = 0;

			foreach (var item in parent.Items)
			{
				if (index >= indexOfFirstItemToSelect)
				{
					item.IsSelected = true; // select it ...
					lastSelectedItem = item;

					if (++nSelected == num)
						break;
				}

				index++;
			}

			return lastSelectedItem;
		}

		/// <summary>
		/// Rebuilds nesting from the flat layer list. When the layer's ParentGroup differs from the
		/// last group seen, this pops the stack of open parents until it reaches the group with
		/// that id, or the map at level 0. Stack and level are changed in place for the caller.
		/// </summary>
		private static LayersItemVM GetItemParent(IList<LayersItemVM> mostRecentParents, LayerDefinition layerDef, ref int itemLevel, ref int latestGroupNum)
		{
			LayersItemVM itemParent = mostRecentParents[itemLevel];
			if (latestGroupNum != layerDef.ParentGroup)
			{
				while (itemLevel > 0 && mostRecentParents.Count > 1)
				{
					mostRecentParents.RemoveAt(mostRecentParents.Count - 1);
					itemLevel--;
					itemParent = mostRecentParents[itemLevel];

					if (itemLevel > 0)
					{
						var id = (itemParent as LayersItemLayerVM)?.LayerDefinition?.Id;
						if (layerDef.ParentGroup == id)
						{
							latestGroupNum = layerDef.ParentGroup;
							break;
						}
					}
				}
			}
			return itemParent;
		}

		public static LayersItemVM FindFirstLayersItem(IReadOnlyList<LayersItemVM> layersCollection)
		{
			LayersItemVM foundLayersItem = null;
			if (layersCollection != null && layersCollection.Count > 0)
			{
				foreach (var layersItem in layersCollection)
				{
					if (layersItem != null)
					{
						// found the first item ...
						if (!layersItem.Filtered)
						{
							foundLayersItem = layersItem;
							break;
						}
					}
				}
			}
			return foundLayersItem;
		}

		/// <summary>
		/// Descends into an expanded last item, so the result is the bottom visible row.
		/// </summary>
		public static LayersItemVM FindLastLayersItem(IReadOnlyList<LayersItemVM> layersCollection)
		{
			LayersItemVM foundLayersItem = null;
			if (layersCollection != null && layersCollection.Count > 0)
			{
				for (int i = layersCollection.Count - 1; i >= 0; i--)
				{
					var layersItem = layersCollection[i];
					if (layersItem != null)
					{
						// found the last item ...
						if (!layersItem.Filtered)
						{
							foundLayersItem = layersItem;
							break;
						}
					}
				}

				// this layersItem included amongst the collection of layers ...
				if (foundLayersItem != null && (foundLayersItem.HasChildren && foundLayersItem.IsExpanded))
				{
					var childLayersItem = FindLastLayersItem(foundLayersItem.Items);
					if (childLayersItem != null)
						foundLayersItem = childLayersItem;
				}

			}
			return foundLayersItem;
		}

		/// <summary>
		/// Walks unfiltered items depth first, descending only into expanded ones, in the order the
		/// rows show. previousLayersItem carries the last visited item across recursion, so start
		/// it as null. For previous on the first row, its starting value is returned.
		/// </summary>
		public static LayersItemVM FindPreviousNextLayersItem(LayersItemVM neighborToThisItem, bool findPrevious, IReadOnlyList<LayersItemVM> layersCollection, ref LayersItemVM previousLayersItem)
		{
			if (neighborToThisItem != null && layersCollection != null && layersCollection.Count > 0)
			{
				foreach (var layersItem in layersCollection)
				{
					if (!layersItem.Filtered)
					{
						if (findPrevious && ReferenceEquals(layersItem, neighborToThisItem))
						{
							return previousLayersItem;
						}

						if (!findPrevious && ReferenceEquals(previousLayersItem, neighborToThisItem))
						{
							return layersItem;
						}

						previousLayersItem = layersItem;

                        // An expanded target is followed by its own first child.
                        if (layersItem != null && layersItem.IsExpanded)
                        {
                            var prev = FindPreviousNextLayersItem(neighborToThisItem, findPrevious, layersItem.Items, ref previousLayersItem);
                            if (prev != null)
                                return prev;
                        }
                    }
				}
			}
			return null;
		}

		public static LayersItemVM FindImmediateParent(LayersItemVM itemToFind, LayersItemVM parentLayer)
		{
			if (itemToFind != null && parentLayer != null && parentLayer.HasChildren)
			{
				foreach (var child in parentLayer.Items)
				{
					if (child != null)
					{
						if (ReferenceEquals(child, itemToFind))
						{
							return parentLayer;
						}

						var chkItem = FindImmediateParent(itemToFind, child);
						if (chkItem != null)
							return chkItem;
					}
				}
			}
			return null;
		}

		public static bool FilterItems(LayersItemVM layer, IEnumerable<string> searchTerms)
		{
			bool anyMatch = false;

			if (layer != null)
			{
				string[] terms = null;
				if (searchTerms != null)
				{
					terms = searchTerms.ToArray();
				}

				bool anyTerms = false;
				bool anyTermMatch = false;

				if (terms != null)
				{
					anyTerms = terms.Any();
					// Terms are matched against the lower-cased name, so only lower-case terms can
					// match. No terms, or null, match everything.
					anyTermMatch = terms.Any(x => layer.Name.ToLower().Contains(x));
				}

				anyMatch = !anyTerms || anyTermMatch;

				// The parent and all the children are checked, regardless of whether the parent
				// matches the search terms
				if (layer.HasChildren)
				{
					foreach (var child in layer.Items)
					{
						if (child != null)
						{
							if (FilterItems(child, terms))
							{
								anyMatch = true;
							}
						}
					}
				}

				layer.Filtered = !anyMatch;
			}

			return anyMatch;
		}

		public static void ExpandCollapseLayersItem(IReadOnlyList<LayersItemVM> layersCollection, bool expand, bool onlySelectedItems)
		{
			if (layersCollection != null && layersCollection.Count > 0)
			{
				foreach (var layersItem in layersCollection)
				{
					if (layersItem != null)
					{
						// Children are visited whether or not their parent is selected.
						if (onlySelectedItems)
						{
							if (layersItem.IsSelected)
							{
								layersItem.IsExpanded = expand;
							}
						}
						else
						{
							layersItem.IsExpanded = expand;
						}

						if (layersItem.HasChildren)
						{
							ExpandCollapseLayersItem(layersItem.Items, expand, onlySelectedItems);
						}
					}
				}
			}
		}


		/// <summary>
		/// Matches on each container's Tag, so only items that currently have a TreeViewItem can be
		/// found.
		/// </summary>
		public static TreeViewItem FindTreeViewItem(LayersItemVM layersItem, ItemsControl itemsControl)
		{
			if (layersItem != null && itemsControl != null && itemsControl.HasItems)
			{
				var layers = MiVisualTreeHelper.FindVisualChildren<TreeViewItem>(itemsControl);
				if (layers != null)
				{
					foreach (var tvi in layers)
					{
						var tag = tvi?.Tag as LayersItemVM;
						if (tag != null && ReferenceEquals(tag, layersItem))
						{
							return tvi;
						}

						var chkItem = FindTreeViewItem(layersItem, tvi);
						if (chkItem != null)
							return chkItem;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Only theme layers show legend rows and
		/// only a restricted number of theme types show legend rows. 
		/// </summary>
		/// <param name="layerDefinition"></param>
		/// <returns></returns>
		private static bool LayerShowsLegendRows(LayerDefinition layerDefinition)
		{
			var showLegendRows = false;
			if (layerDefinition != null)
			{
				showLegendRows = layerDefinition.Type == LayerType.Theme && layerDefinition.ThemeDefinition != null && ThemeTypeShowsLegendRows(layerDefinition.ThemeDefinition.Type);
			}
			return showLegendRows;
		}

		/// <summary>
		/// Populate the layers tree ...
		/// </summary>
		/// <param name="lcView"></param>
		/// <param name="activeMapId"></param>
		public void Populate(ILcView lcView, UIntPtr activeMapId)
		{
			if (Maps == null || lcView?.LcController?.ViewInfo?.Maps == null)
				return;

			// All map items are rebuilt. ShowInLayerControl is set before each map item is built,
			// and the expansion state is set after its layers exist.
			Maps.Clear();

			foreach (var mapDef in lcView.LcController.ViewInfo.Maps)
			{
				mapDef.ShowInLayerControl.Value = lcView.LcController.ShouldViewShowMap(mapDef.Id);
				var mapItem = new LayersItemMapVM(mapDef, lcView);
				Maps.Add(mapItem);
				PopulateMapItem(mapItem, mapDef);
				mapItem.SetMapExpandedState( lcView.LcLayerContainer.MapDisplayCriteria );
			}
		}

		public void PopulateMapItem(LayersItemMapVM mapItem, MapDefinition mapDef, bool handlingLayerAdded = false)
		{
			if (mapItem?.LcView?.LcController == null || mapDef == null)
				return;

			int itemLevel = 0;
			int latestGroupNum = 0;

			// The stack of open parents starts with the map at level 0.
			var itemParents = new List<LayersItemVM> { mapItem };

			// Rebuilds the map's layer items from scratch on every call.
			mapItem.Items.Clear();

			if (handlingLayerAdded)
			{
				int totalNonGroupCount = 0;
				int totalGroupCount = 0;
				CountLayers(mapDef, ref totalNonGroupCount, ref totalGroupCount);
				// These differences are against the counts taken in RecordStateBeforeAddingLayer.
				// That call must precede a populate with handlingLayerAdded set.
				_groupsAdded = totalGroupCount - _previousTotalGroupCount;
				_layersAdded = totalNonGroupCount - _previousTotalNonGroupCount;

				if (_groupsAdded > 0 || _layersAdded > 0)
				{
					// _addedGroup keeps its old value when nothing new is counted.
					_addedGroup = _groupsAdded > 0;
				}
			}

			foreach (var layerDef in mapDef.Layers)
			{
				var parent = GetItemParent(itemParents, layerDef, ref itemLevel, ref latestGroupNum);
				if (parent != null)
				{
					var layersItem = CreateLayersItemVm(layerDef, mapItem.LcView);
					if ((layerDef.Type == LayerType.Display || layerDef.Type == LayerType.Gridline) &&
						(layerDef.StyleOverrides != null && layerDef.StyleOverrides.Count > 0) || layerDef.LabelOverrides != null && layerDef.LabelOverrides.Count > 0)
					{
						layersItem.RefreshItemOverrides();
					}

					if (LayerShowsLegendRows(layerDef))
					{
						PopulateThemeItems(layersItem);
					}

					// Expanded group ids were recorded before the add, so the lookup below needs
					// the id this group had then.
					var layerIdBeforeThisLayerAdded = GetLayerIdRecordedBeforeAddLayer(layerDef);

					// Restored expansion applies only to expandable non-group layers and only
					// after an add.
					if (handlingLayerAdded && NonGroupLayerIsExpandable(layerDef.Type))
					{
						layersItem.IsExpanded = ItemWasPreviouslyExpanded(layersItem);
					}

					parent.Items.Add(layersItem);

					if (layerDef.Type == LayerType.Group)
					{
						itemLevel++;
						latestGroupNum = layerDef.Id;

						itemParents.Add(layersItem);

						if (handlingLayerAdded)
						{
							// Set after the group is pushed as the new parent, so its children
							// nest under it.
							layersItem.IsExpanded = ExpandedGroupIds.Contains(layerIdBeforeThisLayerAdded);
						}
					}
				}
			}
		}

		public struct ExpandedLayer
		{
			public int Id { get; }
			public string Name { get; }
			public int ChildCount { get; }

			public ExpandedLayer(int id, string name, int childCount)
			{
				Id = id;
				Name = name;
				ChildCount = childCount;
			}
		}

		/// <summary>
		/// Static state carries expansion from RecordStateBeforeAddingLayer to the next
		/// PopulateMapItem. It is shared by every LayersVM.
		/// </summary>
		private static readonly List<ExpandedLayer> ExpandedLayers = new List<ExpandedLayer>();
		private static readonly List<int> ExpandedGroupIds = new List<int>();
		private static bool _addedGroup;
		private static int _previousTotalGroupCount = 0;
		private static int _previousTotalNonGroupCount = 0;
		private static int _layersAdded = 0;
		private static int _groupsAdded = 0;

		private void PopulateThemeItems(LayersItemLayerVM layerItem)
		{
			var layer = layerItem as LayersItemThemeVM;
			if (layer?.LcView?.LcController == null)
				return;

			var ld = layer.LayerDefinition;
			if (ld == null || !LayerShowsLegendRows(ld) || ld.ThemeCategories == null)
				return;

			var rowList = new ObservableCollection<LegendRowVm>();
			if (!layer.LcView.LcController.GetThemeLegendRowList(layer.LayerDefinition, rowList))
			{
				DisposeRowList(rowList);
				return;
			}

			var childViewModelsCount = layer.GetDisplayedItemCount(rowList);

			// if all rows are there (and in the correct order) just update the VMs with new data;
			// otherwise clear the collections and redo them
			var mismatchInCountOfRowsToBeDisplayed = layer.Items.Count != childViewModelsCount;
			var recreateRowsCatVmInsteadOfClearing = false;
			if (mismatchInCountOfRowsToBeDisplayed)
			{
				// A single selected theme or category is lost by the clear below. The theme layer
				// is reselected once the rows are rebuilt.
				if (SelectedViewModels.Count == 1)
				{
					var selectedLayer = SelectedViewModels.First();
					if (selectedLayer is LayersItemThemeVM || selectedLayer is LayersItemThemeCategoryVM)
					{
						recreateRowsCatVmInsteadOfClearing = true;
					}
				}
				layer.Items.Clear();
				// The categories are rebuilt in sorted order below.
				ld.ThemeCategories.Clear();
				(layer.LcView?.LcLayerContainer as LcLayerTreeDataBinding)?.ClearSelection();
			}

			var cvs = new CollectionViewSource
			{
				Source = rowList,
				Culture = System.Threading.Thread.CurrentThread.CurrentUICulture
			};

			if (layer.LcView != null)
			{
				var order = layer.LcView.LcController.GetThemeRowOrder(layer.LayerDefinition);
				LegendSorter.SortLegendRows(cvs, order, HasAllOthers(ld.ThemeDefinition), needToAdjustDisplayIndex: true);
			}

			// The sorted view is enumerated, not rowList, so categories follow the legend order.
			var enumerator = cvs.View.GetEnumerator();

			var itemsToBeAdded = new ObservableCollection<LayersItemLayerVM>();

			int i = 0;

			while (enumerator.MoveNext())
			{
				var legendRowVm = enumerator.Current as LegendRowVm;
				if (legendRowVm != null)
				{
					if (layer.DisplayItem(legendRowVm, rowList.Count))
					{
						// The row's original index becomes the category id, under the theme's
						// layer id. Graduated themes get no visibility checkbox.
						var ldChild = new LayerDefinition(legendRowVm.OriginalIndex, ld.Id, legendRowVm.Label, LayerType.ThemeCategory)
						{
							MapId = ld.MapId,
							Visible = { Value = !legendRowVm.IsHiddenInMap },
							ShowVisibleCheckbox = ld.ThemeDefinition?.Type != ThemeType.Graduated
						};

						LayersItemThemeCategoryVM itemThemeCatVm;
						if (mismatchInCountOfRowsToBeDisplayed)
						{
							// new stuff requires new (and complete) view models ...
							itemThemeCatVm = CreateLayersItemVm(ldChild, layer.LcView, legendRowVm.SwatchDrawing) as LayersItemThemeCategoryVM;

							ld.ThemeCategories.Add(ldChild);
							itemsToBeAdded.Add(itemThemeCatVm);
						}
						else
						{
							// refresh an existing VM ...
							itemThemeCatVm = layer.Items[i] as LayersItemThemeCategoryVM;
							if (itemThemeCatVm != null)
							{

								// we need to ensure the zorders are synchronized with the legend rows ...
								var previousCatLayerDef = ld.ThemeCategories[i];
								// Replacing at the same index keeps ThemeCategories in the same
								// order as the legend rows and the items.
								ld.ThemeCategories.Remove(previousCatLayerDef);

								ld.ThemeCategories.Insert(i, ldChild);
								itemThemeCatVm.LayerDefinition = ldChild;

								itemThemeCatVm.Swatch = legendRowVm.SwatchDrawing;

								itemThemeCatVm.Refresh(true, false);
								// i advances only when an existing category view model was
								// updated.
								i++;
							}
						}
					}
				}
			}

			if (mismatchInCountOfRowsToBeDisplayed)
			{
				if (itemsToBeAdded.Count > 0)
				{
					foreach (var vm in itemsToBeAdded)
					{
						layer.Items.Add(vm);
					}
				}
			}
			// Display ids are assigned once, after every category is in place.
			ld.ThemeCategories?.UpdateDisplayIds();

			var swatchWidth = layer.ChildrenSampleWidth;
			foreach (LayersItemLayerVM item in layer.Items)
			{
				var itemThemeCatVm = item as LayersItemThemeCategoryVM;
				if (itemThemeCatVm != null)
				{
					itemThemeCatVm.ThemeCategorySampleWidth = swatchWidth;
				}
			}

			if (recreateRowsCatVmInsteadOfClearing)
			{
				(layer.LcView?.LcLayerContainer as LcLayerTreeDataBinding)?.SelectOneItem(layer);
			}

			// Rows are disposed on every exit, including the failure path above.
			DisposeRowList(rowList);
		}

		/// <summary>
		/// Refresh specific layer items ...
		/// </summary>
		/// <param name="mapDef"></param>
		/// <param name="refreshThemeItems"></param>
		/// <param name="refreshStyleSample"></param>
		/// <param name="itemId"></param>
		public void Refresh(MapDefinition mapDef, bool refreshThemeItems, bool refreshStyleSample, params int[] itemId)
		{
			if (mapDef == null || itemId.Length == 0)
				return;

			// find the map was component ...
			var mapItem = FindMapItem(mapDef);
			if (mapItem != null)
			{
				// find the child as layers are nested in a child of their parent's 
				// respective groups in the LC tree view ...
				foreach (var id in itemId)
				{
					var child = GetChildByLayerId(mapItem.Items, id);
					if (child != null)
					{
						if (refreshThemeItems)
						{
							PopulateThemeItems(child);
						}

						child.Refresh(refreshThemeItems, refreshStyleSample);
					}
				}
			}
		}

		/// <summary>
		/// Refresh all items that meet the specified criteria, this function is a predicate that takes in an LayerItem
		/// and defines what the properties of the layer should be within the tree.
		/// </summary>
		/// <param name="fn"></param>
		public void Refresh(Func<LayersItemVM, Tuple<bool, bool>> fn)
		{
			foreach (var map in Maps)
			{
				map.Refresh(fn);
			}
		}

		public void ScanSelectedState(LayersItemVM parentVm, bool deselectAll)
		{
			if (parentVm == null)
				return;

			foreach (var vm in parentVm.Items)
			{
				// the SelectedViewModels property on LayersVM stores all the layers that are currently selected
				if (vm.IsSelected)
				{
					// Deselecting only clears the flags; SelectedViewModels is left as it is.
					if (deselectAll)
					{
						vm.IsSelected = false;
					}
					else
						SelectedViewModels.Add(vm);
				}

				if (vm.HasChildren)
				{
					ScanSelectedState(vm, deselectAll);
				}
			}
		}

		public static bool ThemeTypeShowsLegendRows(ThemeType themeType)
		{
			switch (themeType)
			{
				case ThemeType.Ranges:
				case ThemeType.Graduated:
				case ThemeType.Unique:
					return true;
			}
			return false;
		}

		public void UpdateSelectionCollection()
		{
			if (Maps == null)
				return;

			// Rebuilt from scratch, each map before its own descendants.
			SelectedViewModels.Clear();

			foreach (var map in Maps)
			{
				if (map.IsSelected)
				{
					SelectedViewModels.Add(map);
				}
				ScanSelectedState(map, false);
			}
		}



		/// <summary>
		/// Some things we might have to do before we add a layer ... we want to know which groups are expanded -
		/// so that we can restore the same group structure following the addition.
		/// </summary>
		/// <param name="itemMap"></param>
		/// <param name="layerId"></param>
		public static void RecordStateBeforeAddingLayer(LayersItemMapVM itemMap, int layerId)
		{
			// Resets all recorded state, so only the latest call counts.
			_lastAddedLayerId = layerId;
			_previousTotalGroupCount = _previousTotalNonGroupCount = 0;
			_layersAdded = _groupsAdded = 0;
			ExpandedGroupIds.Clear();
			ExpandedLayers.Clear();
			RecordExpandedItems(itemMap, ref _previousTotalNonGroupCount, ref _previousTotalGroupCount);
		}

		public static void RecordExpandedItems(LayersItemVM parentItem, ref int nonGroupCount, ref int groupCount)
		{
			foreach (var item in parentItem.Items)
			{
				var ld = item.LayerDefinition;
				// A child without a layer definition ends the scan of this level, including its
				// later siblings.
				if (ld == null) return;

				if (NonGroupLayerIsExpandable(ld.Type))
				{
					nonGroupCount++;
					if (item.IsExpanded && item.HasChildren)
					{
						// Only expanded layers that have children are recorded. The name and child
						// count are what identify them after ids shift.
						ExpandedLayers.Add(new ExpandedLayer(ld.Id, ld.Name, item.Items.Count));
					}
				}
				else if (ld.Type == LayerType.Group)
				{
					groupCount++;
					if (item.IsExpanded)
					{
						if (!ExpandedGroupIds.Contains(ld.Id))
							ExpandedGroupIds.Add(ld.Id);
					}
					RecordExpandedItems(item, ref nonGroupCount, ref groupCount);
				}
			}
		}

		/// <summary>
		/// Recorded expanded items layer id's': if we have added a layer _before_ an expanded layer or collection group, the layer id of that after items is incremented by one.. making
		/// finding it tricky (if not impossible) ... we'll determine the id this same layer _had_ before we added the most recent item to the map.
		/// </summary>
		/// <param name="layerDef"></param>
		/// <returns></returns>
		private static int GetLayerIdRecordedBeforeAddLayer(LayerDefinition layerDef)
		{
			if (layerDef == null)
				return -1;

			var layerIdBeforeThisLayerAdded = layerDef.Id;

			var isGroupLayerDef = layerDef.Type == LayerType.Group;
			// was the most recently added item a group?
			var isGroupDefAndAddedDef = isGroupLayerDef && _addedGroup;
			// or not a group?
			var isNonGroupDefAndNonAddedDef = !isGroupLayerDef && !_addedGroup;
			// if neither of the cases are true - the layer definition passed in was added after the recorded items,
			// which would result in a layer id greater than the one we're passing in here ...
			if (isGroupDefAndAddedDef || isNonGroupDefAndNonAddedDef)
			{
				// Only ids above the insert point moved. For example, with the layer added at id
				// 5, a layer now at id 7 had id 6 before the add. The shift is applied only when
				// this layer is the same kind, group or non-group, as what was added.
				if (layerIdBeforeThisLayerAdded > _lastAddedLayerId)
				{
					layerIdBeforeThisLayerAdded--;
				}
			}

			return layerIdBeforeThisLayerAdded;
		}

		private static bool NonGroupLayerIsExpandable(LayerType layerType)
		{
			switch (layerType)
			{
				case LayerType.Display:
				case LayerType.Theme:
				case LayerType.Gridline:
					return true;
			}

			return false;
		}

		/// <summary>
		/// This function is basically crosschecking a host of pieces of attributes to determine if a layer
		/// was previously expanded prior to being added ...
		/// </summary>
		/// <param name="newItem"></param>
		/// <returns></returns>
		private static bool ItemWasPreviouslyExpanded(LayersItemLayerVM newItem)
		{
			foreach (var layerInfo in ExpandedLayers)
			{
				// if any new layers were added _before_ this one, and only one
				// layer was added ...
				if (layerInfo.Id < _lastAddedLayerId && _layersAdded == 1)
				{
					if (layerInfo.Id == newItem.LayerDefinition.Id)
						return true;

					continue;
				}

				// Otherwise the id may have grown by up to the number of layers added. For
				// example, recorded id 4 with 2 layers added accepts ids 4 to 6, but only if the
				// name and child count also match.
				var idDiff = newItem.LayerDefinition.Id - layerInfo.Id;
				if (newItem.LayerDefinition.Id >= layerInfo.Id &&    // if the new layer id is less than the previously expanded (recorded) layer it should be ignored
					idDiff <= _layersAdded &&				// if more than 1 serial layer was added we'll have a bigger id number difference
															// and if both that works and the layer names are the same, then we have found
															// the corresponding same layer
					newItem.Name.Equals(layerInfo.Name) &&
					newItem.Items.Count == layerInfo.ChildCount)
				{
					return true;
				}
			}

			return false;
		}

		private static void CountLayers(MapDefinition mapDef, ref int layerCount, ref int groupCount)
		{
			foreach (var layerDef in mapDef.Layers)
			{
				if (layerDef.Type == LayerType.Group)
				{
					groupCount++;
				}
				else
				{
					layerCount++;
				}
			}
		}

		// zero based index
		public static LayersItemLayerVM GetNthChild(ObservableCollection<LayersItemLayerVM> items, int n)
		{
			LayersItemLayerVM child = null;

			if (items != null && items.Count > 0 && n >= 0)
			{
				var currentCount = 0;
				foreach (var item in items)
				{
					if (item != null)
					{
						// found it ...
						if (currentCount == n)
						{
							child = item;
							break;
						}

						// how many child items does the layers item have, if any?
						var numOfChildren = GetNumberOfChildren(item);
						if (currentCount + numOfChildren >= n)
						{
							child = GetNthChild(item.Items, n - (currentCount + 1));
							break;
						}

						// keep a running count ...
						currentCount += numOfChildren;
						currentCount++;
					}
				}
			}

			return child;
		}

		// how many children ... recursive
		public static int GetNumberOfChildren(LayersItemVM layersItem)
		{
			var children = 0;


			if (layersItem != null && layersItem.HasChildren)
			{
				foreach (var layerItemLayerVm in layersItem.Items)
				{
					if (layerItemLayerVm != null)
					{
						children++;
						children += GetNumberOfChildren(layerItemLayerVm);
					}
				}
			}

			return children;
		}

		public static bool IsLastThemeCategory(LayersItemLayerVM categoryVm)
		{
			var categoryDefinition = categoryVm?.LayerDefinition;
			if (categoryDefinition == null || categoryDefinition.Type != LayerType.ThemeCategory)
				return false;

			// find the grand parent of the category ...
			LayersItemThemeVM parentTheme = null;
			// Searches the shared instance, not this one.
			foreach (var map in LayersVMShared.Instance.Maps)
			{
				if (map?.MapDefinition?.Id == categoryDefinition.MapId)
				{
					parentTheme = FindImmediateParent(categoryVm, map) as LayersItemThemeVM;

					// guaranteed to be the only one ...
					if (parentTheme != null)
						break;
				}
			}

			var parentThemeDefinition = parentTheme?.LayerDefinition;
			if (parentThemeDefinition == null || parentThemeDefinition.Type != LayerType.Theme)
				return false;

			var index = parentTheme.Items.IndexOf(categoryVm);
			// Fails when the category is not a direct child of a theme layer.
			return index != -1 && index == parentTheme.Items.Count - 1;
		}

		public static void UngroupLayerItem(LayersItemMapVM mapItem, int groupId)
		{
			var item = GetChildByGroupId(mapItem?.Items, groupId);
			if (item == null || mapItem == null)
				return;

			// immediate parent ...
			var parent = FindImmediateParent(item, mapItem);
			var index = parent?.Items.IndexOf(item) ?? -1;
			if (parent == null || index == -1)
				return;

			// Moved children join the group's own parent, or 0 at the map root.
			var groupIdOfParent = (parent as LayersItemGroupVM)?.LayerDefinition?.Id ?? 0;

			// grab children and reinsert them before the current index ...
			while (item.Items.Count > 0)
			{
				// remove child from the one collection ...
				var child = item.Items[0];
				item.Items.Remove(child);

				// change the child's groupid ...
				if (child.LayerDefinition != null)
					child.LayerDefinition.ParentGroup = groupIdOfParent;

				// insert the child where the item was previously ...
				parent.Items.Insert(index++, child);
			}

			// remove the group ...
			parent.Items.Remove(item);
		}
	}

	public static class LayersVMShared
	{
		private static LayersVM _instance;

		/// <summary>
		/// Created on first access and kept for the process.
		/// </summary>
		public static LayersVM Instance => _instance ?? (_instance = new LayersVM());
	}
}
