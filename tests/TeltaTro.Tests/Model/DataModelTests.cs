/*
 * Unit tests for the dialog data model: ViewProperty values, PropertyCollection lists, map and
 * layer definitions, item ids and the label tool-settings wrapper. Many tests follow one pattern:
 * set values, call Reset so the current state counts as clean, make an edit, then check Dirty on
 * the item and on each container above it. The Clone and Merge tests check that copies share no
 * nested objects and start clean, and that merging copies edits back by position. The last test
 * swaps the static cloner and freer hooks and restores them in finally.
 */
using System;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Collections;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.MelsaNex.Interop;
using Xunit;

namespace TeltaTro.Tests.Model
{
    public class DataModelTests
    {
        /// <summary>
        /// Every layer and most item ids use this map handle; its value is below the other handle
        /// in the sort test, which expects this map's ids to come first.
        /// </summary>
        private static readonly UIntPtr Map = new UIntPtr(7);

        /// <summary>
        /// Returns a display layer on Map with the given title, reset so that any later Dirty comes
        /// only from the calling test's own edits.
        /// </summary>
        private static LayerDefinition Layer(int id, string title)
        {
            var ld = new LayerDefinition(id, 0, "layer" + id, LayerType.Display) { MapId = Map };
            ld.Title.Value = title;
            ld.Reset();
            return ld;
        }

        [Fact]
        public void MapDefinition_TurnsDirtyFromItsPropertiesAndLayers_AndResetClearsAll()
        {
            // The host hands the layer control a map; the dialog edits it and the host asks Dirty.
            var map = new MapDefinition(Map, 3);
            // A title set before any Reset already makes the map dirty, so the first Reset is what
            // gives it a clean baseline.
            map.Title.Value = "Before any reset";
            Assert.True(map.Dirty);
            map.Reset();
            Assert.False(map.Dirty);

            map.Title.Value = "World";
            Assert.True(map.Dirty);
            Assert.True(map.Title.Dirty);

            // Reset clears the dirty flags on the map and its title but keeps the value.
            map.Reset();
            Assert.False(map.Dirty);
            Assert.False(map.Title.Dirty);
            Assert.Equal("World", map.Title.Value);

            var layer = Layer(1, "Roads");
            // Adding a layer makes the map dirty through its Layers list.
            map.Layers.Add(layer);
            Assert.True(map.Dirty);
            map.Reset();

            // An edit on a layer after Reset is seen on the layer, then on the list, then on the
            // map.
            layer.Visible.Value = true;
            Assert.True(layer.Dirty);
            Assert.True(map.Layers.Dirty);
            Assert.True(map.Dirty);
        }

        /// <summary>
        /// An equal value neither dirties the property nor raises DirtyChanged; the null-to-empty
        /// case shows that null and an empty string count as different values.
        /// </summary>
        [Theory]
        [InlineData("a", "a", false)]
        [InlineData("a", "b", true)]
        [InlineData(null, "", true)]
        public void ViewProperty_TurnsDirtyOnlyOnAChangedValue(string first, string second, bool dirty)
        {
            var property = new ViewProperty<string> { Value = first };
            property.Reset();
            int raised = 0;
            // The handler is added after Reset, so it counts only the single assignment below.
            property.DirtyChanged += (s, e) => raised++;

            property.Value = second;

            Assert.Equal(dirty, property.Dirty);
            Assert.Equal(dirty ? 1 : 0, raised);
        }

        [Fact]
        public void PropertyCollection_CleanAgainOnlyWhenNoItemAndNoChangeIsLeft()
        {
            var list = new PropertyCollection<ViewProperty<int>>();
            var a = new ViewProperty<int>();
            var b = new ViewProperty<int>();
            list.Add(a);
            list.Add(b);
            // Adding items alone makes the list dirty, even though neither item has changed.
            Assert.True(list.Dirty);

            list.Reset();
            Assert.False(list.Dirty);

            a.Value = 1;
            b.Value = 2;
            Assert.True(list.Dirty);
            // Reset on the list also resets each item in it.
            list.Reset();
            Assert.False(a.Dirty);
            Assert.False(b.Dirty);

            // Removing an item dirties the list again, and the remaining item's display index
            // moves down to zero.
            list.Remove(a);
            Assert.True(list.Dirty);
            Assert.Equal(0, list.DisplayIndex(b));

            // After Dispose, reading Count is expected to throw ObjectDisposedException.
            list.Dispose();
            Assert.Throws<ObjectDisposedException>(() => list.Count);
            Assert.Throws<ObjectDisposedException>(() => b.Value = 3 + list.Count);
        }

        /// <summary>
        /// Exposes the protected Dispose(bool) so the test can run the finalizer path,
        /// Dispose(false), whenever it chooses.
        /// </summary>
        private class FinalizedList : PropertyCollection<ViewProperty<int>>
        {
            public void RunFinalizer()
            {
                Dispose(false);
                // SuppressFinalize stops the runtime from running the real finalizer on this
                // object later.
                GC.SuppressFinalize(this);
            }
        }

        [Fact]
        public void PropertyCollection_StillWalkedAfterItsFinalizer()
        {
            // A container's finalizer may run after its list's own and unsubscribes through the list.
            var list = new FinalizedList { new ViewProperty<int>() };

            list.RunFinalizer();

            // After the finalizer path has run, the list must still enumerate its one item.
            Assert.Single(list);
        }

        [Fact]
        public void ItemIds_SortByMapThenLayerGroupAndOverride()
        {
            var otherMap = new UIntPtr(9);
            var labelOverride = new ItemId(Map, 4, 2, true);
            var styleOverride = new ItemId(Map, 4, 2, false);
            var layer = new ItemId(Map, 4, 0);
            var group = new ItemId(Map, 0, 3);
            var map = new ItemId(Map);
            var laterMap = new ItemId(otherMap);
            var ids = new List<ItemId> { laterMap, labelOverride, layer, styleOverride, group, map };

            ids.Sort(ItemId.Comparer);

            // Traced order: within Map the bare map id comes first, then the id with 0 as its
            // second argument, then 4 with 0, then 4 and 2 with false before true. The id on the
            // other map comes last whatever its other parts are.
            Assert.Equal(new[] { map, group, layer, styleOverride, labelOverride, laterMap }, ids);
            // An id built from the same parts compares equal, and any id compares greater than
            // null.
            Assert.Equal(0, new ItemId(Map, 4, 0).CompareTo(layer));
            Assert.True(layer.CompareTo(null) > 0);
        }

        [Fact]
        public void LayerDefinitionList_CloneIsIndependentAndClean()
        {
            var list = new LayerDefinitionList { Layer(1, "Roads"), Layer(2, "Rivers") };
            list[0].DisplayProps.FilterExpression.Value = "Class = 1";

            // The clone gets its own DisplayProps, so the filter set before cloning is carried
            // over, but a later edit on either side stays on that side.
            var clone = (LayerDefinitionList)list.Clone();
            clone[0].Title.Value = "Streets";

            Assert.Equal(2, clone.Count);
            // Only the layer that was edited in the clone is dirty; Clone leaves the rest clean.
            Assert.False(clone[1].Dirty);
            Assert.Equal("Class = 1", clone[0].DisplayProps.FilterExpression.Value);
            Assert.Equal("Roads", list[0].Title.Value);
            Assert.NotSame(list[0].DisplayProps, clone[0].DisplayProps);
        }

        /// <summary>
        /// The title is copied whatever the flag is, while the filter is copied only when
        /// mergeFilters is true.
        /// </summary>
        [Theory]
        [InlineData(true, "Class = 2")]
        [InlineData(false, "Class = 1")]
        public void LayerDefinitionList_MergeCopiesByPosition_FiltersOnlyWhenAsked(bool mergeFilters, string filter)
        {
            var target = new LayerDefinitionList { Layer(1, "Roads"), Layer(2, "Rivers") };
            target[0].DisplayProps.FilterExpression.Value = "Class = 1";
            // Resetting before the clone means that Dirty on the target afterwards shows only what
            // Merge copied in: the first layer changed and the second did not.
            target.Reset();
            var edited = (LayerDefinitionList)target.Clone();
            edited[0].Title.Value = "Streets";
            edited[0].DisplayProps.FilterExpression.Value = "Class = 2";

            target.Merge(edited, mergeFilters);

            Assert.Equal("Streets", target[0].Title.Value);
            Assert.Equal(filter, target[0].DisplayProps.FilterExpression.Value);
            Assert.True(target[0].Dirty);
            Assert.False(target[1].Dirty);
        }

        [Fact]
        public void LayerDefinitionList_MergeOfAnotherLengthChangesNothing()
        {
            var target = new LayerDefinitionList { Layer(1, "Roads"), Layer(2, "Rivers") };
            var shorter = new LayerDefinitionList { Layer(1, "Streets") };

            // The lengths differ, two against one, so nothing is expected to be copied, not even
            // the first layer.
            target.Merge(shorter);

            Assert.Equal("Roads", target[0].Title.Value);
            Assert.False(target[0].Dirty);
        }

        [Fact]
        public void UpdateDisplayIds_NumbersFromOneInListOrder()
        {
            var a = Layer(5, "A");
            var b = Layer(3, "B");
            var list = new LayerDefinitionList { a, b };
            list.Insert(0, Layer(9, "C"));

            // The layer ids 5, 3 and 9 play no part here: display ids follow list position, so C,
            // inserted at the front, gets 1, then A gets 2 and B gets 3.
            list.UpdateDisplayIds();

            Assert.Equal(new[] { 1, 2, 3 }, new[] { list[0].DisplayId, a.DisplayId, b.DisplayId });
        }

        [Fact]
        public void LabelProps_CloneCopiesTheNativeToolSettingsThroughTheHost_AndDisposeFreesThem()
        {
            var freed = new List<UIntPtr>();
            // This cloner adds 100 to the handle, so cloning handle 1 should yield 101; the freer
            // only records each handle it is given.
            ToolSettingsWrapper.ToolSettingsCloner = h => new UIntPtr(h.ToUInt64() + 100);
            ToolSettingsWrapper.ToolSettingsFreer = h => freed.Add(h);
            try
            {
                var label = new LcLabelPropsInfo();
                label.ToolSettings.FHandle = new UIntPtr(1);

                var clone = (LcLabelPropsInfo)label.Clone();
                var copied = clone.ToolSettings;
                Assert.Equal(new UIntPtr(101), copied.FHandle);
                // The copied handle comes through the cloner hook, and the clone still starts
                // clean.
                Assert.False(clone.Dirty);

                // Disposing the copy should hand its handle to the freer and make FHandle throw
                // afterwards.
                copied.Dispose();
                // Contains, not Equal: the finalizer thread may free other wrappers' handles meanwhile.
                Assert.Contains(new UIntPtr(101), freed);
                Assert.Throws<ObjectDisposedException>(() => copied.FHandle);
                // Keeps label reachable up to this point, so it cannot be collected and finalized
                // before the asserts have run.
                GC.KeepAlive(label);
            }
            finally
            {
                // Both hooks are static, so they are cleared even when an assert fails, keeping
                // them out of other tests.
                ToolSettingsWrapper.ToolSettingsCloner = null;
                ToolSettingsWrapper.ToolSettingsFreer = null;
            }
        }
    }
}
