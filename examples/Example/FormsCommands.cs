/*
 * Registers five console commands that each open one Windows Forms dialog over a stub controller
 * and report what the dialog left behind. Each command builds the controller first and hands it to
 * the view. It then shows the view modally inside a using block, so the form is disposed when it
 * closes, and prints the dialog result. Results are read from the controller only after that
 * block, so they show only what the dialog passed to it. lc-insertstyle also shares one
 * LcDisplayPropsInfo between the dialog and its controller.
 */
using System;
using System.Drawing;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.Stubs;

namespace TeltaTro.Example
{
    /// <summary>The Windows Forms dialogs: each command shows one dialog with its stand-in controller and prints what came back.</summary>
    internal static partial class Program
    {
        static partial void RegisterForms()
        {
            Commands["scalebar"] = ScaleBar;
            Commands["lc-options"] = LcOptions;
            Commands["lc-hotlinks"] = LcHotlinks;
            Commands["lc-addlayer"] = LcAddLayer;
            Commands["lc-insertstyle"] = InsertStyle;
        }

        /// <summary>scalebar: create a scale bar; OnOK prints what reached the controller.</summary>
        private static void ScaleBar(string[] args)
        {
            var controller = new StubScaleBarController();
            using (var view = new ScaleBarView(controller))
            {
                // ShowDialog blocks until the form closes; the printed value is the DialogResult
                // name, such as OK or Cancel.
                Console.WriteLine("Dialog result: " + view.ShowDialog());
            }
        }

        /// <summary>lc-options: the layer control options, as written into the controller's LcOptionsInfo.</summary>
        private static void LcOptions(string[] args)
        {
            var controller = new StubLcOptionsController();
            using (var view = new LcOptionsView(controller))
            {
                Console.WriteLine("Dialog result: " + view.ShowDialog());
            }
            // Read after the form is disposed, so each flag shows what the controller holds rather
            // than the form's own checkboxes.
            LcOptionsInfo info = controller.GetOptionsInfo();
            Console.WriteLine("ConfirmLayerRemoval: " + info.ConfirmLayerRemoval.Value);
            Console.WriteLine("ShowToolTips: " + info.ShowToolTips.Value);
            Console.WriteLine("ShowLayerTypeIcons: " + info.ShowLayerTypeIcons.Value);
            Console.WriteLine("ShowFriendlyNames: " + info.ShowFriendlyNames.Value);
            Console.WriteLine("ReadFriendlyNameFromTabFile: " + info.ReadFriendlyNameFromTabFile.Value);
            Console.WriteLine("HideInactiveMaps: " + info.HideInactiveMaps.Value);
            Console.WriteLine("CollapseInactiveMaps: " + info.CollapseInactiveMaps.Value);
        }

        /// <summary>lc-hotlinks: the hotlink definitions of the controller's LcHotlinkPropsInfo after the dialog.</summary>
        private static void LcHotlinks(string[] args)
        {
            var controller = new StubLcHotlinkPropsController();
            using (var view = new LcHotlinkPropsView(controller))
            {
                Console.WriteLine("Dialog result: " + view.ShowDialog());
            }
            LcHotlinkPropsInfo info = controller.GetHotlinkInfo();
            Console.WriteLine("SaveMetadata: " + info.SaveMetadata.Value);
            // One line per definition; with an empty list only SaveMetadata is printed.
            foreach (HotlinkDefinition definition in info.Definitions)
            {
                Console.WriteLine("Hotlink: expression {0}, alias {1}, mode {2}, relative {3}, enabled {4}",
                    definition.Expression.Value, definition.Alias.Value, definition.Mode.Value, definition.Relative.Value, definition.Enabled.Value);
            }
        }

        /// <summary>lc-addlayer: the controller prints each table handed to AddToSelectedTables.</summary>
        private static void LcAddLayer(string[] args)
        {
            var controller = new StubLcAddLayerController();
            using (var view = new LcAddLayerView(controller))
            {
                Console.WriteLine("Dialog result: " + view.ShowDialog());
            }
            // The stub controller appends each table it is handed, so the count is one per
            // AddToSelectedTables call, and a table passed twice counts twice.
            Console.WriteLine("Selected tables: " + controller.GetSelectedTables().Count);
        }

        /// <summary>lc-insertstyle: a layer with regions and lines; the controller prints each swatch kind asked for.</summary>
        private static void InsertStyle(string[] args)
        {
            // This one info object goes to both the dialog and the controller; the stub's
            // InsertStylePicker replaces its default swatches with red ones that the open dialog
            // can then read.
            var propsInfo = new LcDisplayPropsInfo();
            propsInfo.LayerName.Value = "Parcels";
            propsInfo.HasRegionObj = true;
            propsInfo.HasLineObj = true;
            propsInfo.HasPointObj = false;
            propsInfo.DefRegionSwatch = StubSwatches.Swatch(StyleSwatchType.RegionSwatch, Color.SteelBlue);
            propsInfo.DefLineSwatch = StubSwatches.Swatch(StyleSwatchType.LineSwatch, Color.SteelBlue);
            propsInfo.DefPointSwatch = StubSwatches.Swatch(StyleSwatchType.SymbolSwatch, Color.SteelBlue);
            var controller = new StubLcDisplayPropsController(propsInfo);
            using (var view = new LcInsertStyle(propsInfo, controller))
            {
                Console.WriteLine("Dialog result: " + view.ShowDialog());
            }
            // Picked holds the swatch kinds in the order the dialog asked for them; with none
            // picked the line ends after the colon.
            Console.WriteLine("Styles picked: " + string.Join(", ", controller.Picked));
        }
    }
}
