/*
 * Represents a single theme layer as a node in the layer control tree. It shows the layer's name,
 * visibility and hidden states, an icon for the theme type and an optional tooltip. Renaming and
 * deleting work through the friendly name: the edit box is enabled only when friendly names are
 * on, and a rename or delete goes through LcView.LcController for the single selected item. The
 * constructor fills the visuals from the given item before it stores that item as the layer
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using TeltaTro.MelsaNex.Controls;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class ThemeNode : ZoomLayeredNode, ILayerControlNode, IMultiSelectNode
    {
        LayerDefinition m_layerDef;

        public LayerDefinition LayerDefinition
        {
            get { return m_layerDef; }
            set { m_layerDef = value; }
        }

        public ThemeNode( LayerDefinition item, bool showToolTip, bool showLayerTypeIcons )
        {
            // Moves the label 8 units past the standard label indent.
            Label.Margin = new Thickness( (m_standardLabelIndent + 8), 0, 0, 0 );

            UpdateView( item, showToolTip, showLayerTypeIcons );

            // Adds an empty label 32 units wide to the selectable panel.
            m_blank1 = new System.Windows.Controls.Label();
            m_blank1.Width = 32;
            m_panelSelectable.Children.Add( m_blank1 );

            // Together with IsDeletable, this lets the edit box raise Delete, which clears the
            // friendly name.
            m_textbox.Delete += new RoutedEventHandler(m_textbox_Delete);

            m_textbox.IsDeletable = true;

            // Set after UpdateView, which works only from its argument. Later UpdateView calls do
            // not replace this field.
            m_layerDef = item;
            
            CollapseIconCheckboxes();
        }

        /// <summary>
        /// Acts only when exactly one non-null item is selected. It deletes that item's friendly
        /// name through the controller, ends editing and empties the edit box.
        /// </summary>
        void m_textbox_Delete(object sender, System.Windows.RoutedEventArgs e)
        {
            if (LcView != null)
            {
                List<ItemId> selection = LcView.SelectionCollection;
                if (selection != null && 1 == selection.Count)
                {
                    var i = selection[0];
                    if (null != i)
                    {
                        this.LcView.LcController.DeleteFriendlyName(i.MapId, i.LayerId);
                        EndEdit();
                        m_textbox.Text = "";
                    }
                }
            }
        }


        public override bool AllowsRenaming
        {
            get
            {
                return true;
            }
        }

        public override void BeginEdit()
        {
            // When friendly names are off, no edit is started at all.
            if (this.LcView.LcController.AreFriendlyNamesOn())
            {
                // Tells the edit box whether the layer already has a non-empty friendly name.
                if ( !String.IsNullOrEmpty( m_layerDef.FriendlyName.Value ) )
                    m_textbox.HasFriendlyName = true;
                else
                    m_textbox.HasFriendlyName = false;

                base.BeginEdit();
            }
        }

        public override void ProcessEditedName( bool apply )
        {
            // Doubles each quote character and then trims, so  a"b  becomes a""b.
            string newName = m_textbox.Text.Replace( "\"", "\"\"" );

            newName = newName.Trim();

            // Canceling, or confirming a blank name, ends the edit without applying it.
            if (!apply || String.IsNullOrWhiteSpace(newName))
            {
                base.ProcessEditedName(false);
            }

            // A rename is applied only for a non-blank name with exactly one non-null item
            // selected, and it is reported to the base class as applied after the controller
            // rename.
            if( apply && !String.IsNullOrWhiteSpace(newName) && this.LcView != null )
            {
                List<ItemId> selection = this.LcView.SelectionCollection;
                if( selection != null && 1 == selection.Count )
                {
                    var i = selection[0];
                    if( null != i )
                    {
                        this.LcView.LcController.RenameLayer(i.MapId, i.LayerId, newName);
                        base.ProcessEditedName( true );
                    }
                }
            }
            
        }

        public void UpdateView( ILcItem item, bool showToolTip, bool showLayerTypeIcons )
        {
            // Items that are not a LayerDefinition leave the node unchanged.
            LayerDefinition layerDef = item as LayerDefinition;
        
            if( null != layerDef )
            {
                SetText(layerDef.Name );

                this.IsVisibleChecked = layerDef.Visible.Value;

                this.IsZoomLayerHidden = layerDef.ZoomLayerHidden;

                // A missing expression-hidden value counts as not hidden.
                this.IsVisExprLayerHidden = ( layerDef.VisExpLayerHidden != null ) ? layerDef.VisExpLayerHidden.Value : false;

                // Clearing the panel first stops repeated calls from piling up swatches.
                SwatchesPanel.Children.Clear();

                if( showLayerTypeIcons )
                {
                    string filename = null;

                    // Theme types not listed here get no icon. Both range kinds share one icon.
                    if( ( layerDef.ThemeDefinition.Type == ThemeType.Ranges ) ||
                        ( layerDef.ThemeDefinition.Type == ThemeType.RangesFrom ) )
                        filename = "images/thm_range.PNG";
                    else if( layerDef.ThemeDefinition.Type == ThemeType.Unique )
                        filename = "images/thm_individual.PNG";
                    else if( layerDef.ThemeDefinition.Type == ThemeType.DotDensity )
                        filename = "images/thm_dot.PNG";
                    else if( layerDef.ThemeDefinition.Type == ThemeType.Pies )
                        filename = "images/thm_pie.PNG";
                    else if( layerDef.ThemeDefinition.Type == ThemeType.Bars )
                        filename = "images/thm_bar.PNG";
                    else if( layerDef.ThemeDefinition.Type == ThemeType.Grid )
                        filename = "images/thm_grid.PNG";
                    else if( layerDef.ThemeDefinition.Type == ThemeType.Graduated )
                        filename = "images/thm_grad.PNG";

                    if( null != filename )
                    {
                        UIElement swatch = SimpleCheckedNode.GetSwatchElement( filename, null );
                        // A click on the icon goes to ThemeSwatchMouseDown.
                        swatch.MouseDown += ThemeSwatchMouseDown;
                        this.AddSwatch( swatch, false );
                    }
                }

                if( showToolTip )
                {
                    // The tooltip is set only when requested, and an existing tooltip is not
                    // removed when showToolTip is false.
                    this.ToolTip = new LcToolTip( layerDef.ToolTipText.Value );
                }
            }
        }
    }
}
