/*
 * LayerNode draws one layer row in the layer control tree. UpdateView reads a LayerDefinition,
 * resets and recomputes show and check flags for four toggle icons (editable, selectable,
 * autolabel, filter), builds a swatch strip that depends on the layer type, and sets tooltips.
 * SetIcons then rebuilds the four icon panels from those flags. Clicks on icons and swatches go to
 * LcView methods that act on the current selection, while the Set*Checked methods let outside code
 * change a check state with the matching ignore flag raised. Renaming runs through BeginEdit and
 * ProcessEditedName, which pass the edited friendly name to LcController.
 */
using TeltaTro.MelsaNex.Controls;
using mibase;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using landetia.Properties;


namespace TeltaTro.MelsaNex.Dialogs
{
    public class LayerNode : ZoomLayeredNode, ILayerControlNode, IMultiSelectNode
    {

        /// <summary>
        /// Resource strings are read once per type; the autolabel label and tooltip use them when
        /// labels fall outside their zoom range.
        /// </summary>
        private static String LABELS_OUT_OF_ZOOM = landetia.Properties.Resources.LC_Label_LabelsOutOfZoom;
        private static String LABELS_OUT_OF_ZOOM_TOOLTIP = landetia.Properties.Resources.LC_Tooltip_LabelsOutOfZoom;

        private static String STYLE_OVERRIDE = landetia.Properties.Resources.LC_Tooltip_StyleOverride;
        /// <summary>
        /// PROP_ON and PROP_OFF are appended to each base tooltip text, so one resource string
        /// yields the On and Off variant that SetIcons chooses by check state.
        /// </summary>
        private static String STYLE_OVERRIDE_ON = STYLE_OVERRIDE + PROP_ON;
        private static String STYLE_OVERRIDE_OFF = STYLE_OVERRIDE + PROP_OFF;
        private static String EDITABLE = landetia.Properties.Resources.LC_Tooltip_Editable;
        private static String EDITABLE_ON = EDITABLE + PROP_ON;
        private static String EDITABLE_OFF = EDITABLE + PROP_OFF;
        private static String SELECTABLE = landetia.Properties.Resources.LC_Tooltip_Selectable;
        private static String SELECTABLE_ON = SELECTABLE + PROP_ON;
        private static String SELECTABLE_OFF = SELECTABLE + PROP_OFF;
        private static String AUTOLABELS = landetia.Properties.Resources.LC_Tooltip_AutoLabels;
        private static String AUTOLABELS_ON = AUTOLABELS + PROP_ON;
        private static String AUTOLABELS_OFF = AUTOLABELS + PROP_OFF;

        /// <summary>
        /// Filter tooltips are built straight from the resource rather than through a separate base
        /// field, but they follow the same On/Off suffix rule.
        /// </summary>
        private static String FILTER_ON = landetia.Properties.Resources.LC_Tooltip_Filter + PROP_ON;
        private static String FILTER_OFF = landetia.Properties.Resources.LC_Tooltip_Filter + PROP_OFF;

        /// <summary>
        /// Used as tooltip titles for LabelOverride and StyleOverride rows in UpdateView; the zoom
        /// range string is passed as the second argument.
        /// </summary>
        protected static String TT_StyleOverride = landetia.Properties.Resources.LC_Tooltip_ZoomLayeredStyleOverride;
        protected static String TT_LabelOverride = landetia.Properties.Resources.LC_Tooltip_ZoomLayeredLabelOverride;


        /// <summary>
        /// These initializers build old-UX icons for every instance; under NewUx the constructor
        /// replaces them before attaching any handler, so the handlers always bind to the elements
        /// that stay.
        /// </summary>
        private UIElement m_uieAutolabelOn = GetSwatchElement("images/autolabel_on.PNG");
        private UIElement m_uieAutolabelOff = GetSwatchElement("images/autolabel_off.PNG");

        private UIElement m_uieEditableOn = GetSwatchElement("images/editable_on.PNG");
        private UIElement m_uieEditableOff = GetSwatchElement("images/editable_off.PNG");

        private UIElement m_uieSelectableOn = GetSwatchElement("images/selectable_on.PNG");
        private UIElement m_uieSelectableOff = GetSwatchElement("images/selectable_off.PNG");

        private UIElement m_uieFilterOn = GetSwatchElement("images/filter_16x16.PNG");
        private UIElement m_uieFilterOff = GetSwatchElement("images/filter_disabled_16x16.PNG");

        /// <summary>
        /// Label placed ahead of the autolabel icon in its panel; the IsZoomLabelHidden setter
        /// toggles it between Visible and Hidden, and Hidden keeps its layout space.
        /// </summary>
        private Label m_lblZoomLabelHidden = new Label();
        private bool m_isZoomLabelHidden = false;

        /// <summary>
        /// Click handlers test these ignore flags; the Set*Checked methods hold them true while
        /// SetIcons runs and then restore the earlier value.
        /// </summary>
        private bool m_bIgnoreEditableCheckedEvent;
        private bool m_bIgnoreSelectableCheckedEvent = false;
        private bool m_bIgnoreAutolabelCheckedEvent = false;
        private bool m_bIgnoreFilterCheckedEvent = false;

        /// <summary>
        /// Show flags choose between an icon and a blank placeholder in SetIcons; UpdateView clears
        /// all of them before deciding again from the layer.
        /// </summary>
        private bool m_bShowEditable = false;
        private bool m_bShowSelectable = false;
        private bool m_bShowAutolabel = false;
        private bool m_bShowFilter = false;

        /// <summary>
        /// Check flags choose the On or Off element of each pair; only one element of a pair sits
        /// in its panel at a time.
        /// </summary>
        private bool m_bCheckEditable = false;
        private bool m_bCheckSelectable = false;
        private bool m_bCheckAutolabel = false;
        private bool m_bCheckFilter = false;

        /// <summary>
        /// Kept for SetSelectedLayerEditable, for the label zoom range in the autolabel tooltip and
        /// for the friendly-name test in BeginEdit.
        /// </summary>
        private LayerDefinition m_layerDef;

        public LayerNode(LayerDefinition item, bool showToolTip, bool showLayerTypeIcons)
        {
            // NewUx icons get a second argument made of a prefix and the layer Id, so each row's
            // elements carry distinct values; their Off icons drop to 0.4 or 0.5 opacity instead
            // of the old 0.75, which dims them more.
            if (RunTimeConditionalCodeInfo.NewUx)
            {
                m_uieAutolabelOn = GetSwatchElement("images/autoLabel_16x16.png", "AutoLabelOn_" + item.Id);
                m_uieAutolabelOff = GetSwatchElement("images/autoLabel_16x16.png", "AutoLabelOff_" + item.Id);

                m_uieEditableOn = GetSwatchElement("images/layerEditable_16x16.png", "EditableOn_" + item.Id);
                m_uieEditableOff = GetSwatchElement("images/layerEditableOff_16x16.png", "EditableOff_" + item.Id);

                m_uieSelectableOn = GetSwatchElement("images/select_16x16.png", "SelectableOn_" + item.Id);
                m_uieSelectableOff = GetSwatchElement("images/selectOff_16x16.png", "SelectableOff_" + item.Id);

                m_uieFilterOn = GetSwatchElement("images/filter_16x16.png", "FilterOn_" + item.Id);
                m_uieFilterOff = GetSwatchElement("images/filter_disabled_16x16.png", "FilterOff_" + item.Id);
                m_uieAutolabelOff.Opacity = .5;
                m_uieEditableOff.Opacity = .40;
                m_uieSelectableOff.Opacity = .40;
                m_uieFilterOff.Opacity = .50;
            }
            else
            {
                m_uieAutolabelOff.Opacity = .75;
                m_uieEditableOff.Opacity = .75;
                m_uieSelectableOff.Opacity = .75;
                m_uieFilterOff.Opacity = .75;
            }

            // All eight icon elements share one PreviewMouseDown handler; as a tunneling event it
            // runs before the MouseDown handlers attached below.
            m_uieAutolabelOn.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);
            m_uieAutolabelOff.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);

            m_uieEditableOn.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);
            m_uieEditableOff.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);

            m_uieSelectableOn.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);
            m_uieSelectableOff.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);

            m_uieFilterOn.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);
            m_uieFilterOff.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);

            m_lblZoomLabelHidden.Content = LABELS_OUT_OF_ZOOM;
            m_lblZoomLabelHidden.FontSize = 13;
            m_lblZoomLabelHidden.Margin = new Thickness(0);
            m_lblZoomLabelHidden.Padding = new Thickness(0);

            ((FrameworkElement)m_uieAutolabelOn).Margin = new Thickness(3, 0, 0, 0);
            ((FrameworkElement)m_uieAutolabelOff).Margin = new Thickness(3, 0, 0, 0);

            // The On element unchecks and the Off element checks, so a click on whichever element
            // is visible acts as a toggle; SetIcons later swaps in the other element.
            m_uieAutolabelOn.MouseDown += new MouseButtonEventHandler(Autolabel_Uncheck);
            m_uieAutolabelOff.MouseDown += new MouseButtonEventHandler(Autolabel_Check);

            m_uieEditableOn.MouseDown += new MouseButtonEventHandler(Editable_Uncheck);
            m_uieEditableOff.MouseDown += new MouseButtonEventHandler(Editable_Check);

            m_uieSelectableOn.MouseDown += new MouseButtonEventHandler(Selectable_Uncheck);
            m_uieSelectableOff.MouseDown += new MouseButtonEventHandler(Selectable_Check);

            m_uieFilterOn.MouseDown += new MouseButtonEventHandler(Filter_Uncheck);
            m_uieFilterOff.MouseDown += new MouseButtonEventHandler(Filter_Check);

            // Every icon, On or Off, gets the same enter and leave handlers, so hover behaviour
            // does not depend on the check state.
            m_uieAutolabelOn.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieAutolabelOn.MouseLeave += new MouseEventHandler(IconMouseLeave);
            m_uieAutolabelOff.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieAutolabelOff.MouseLeave += new MouseEventHandler(IconMouseLeave);

            m_uieEditableOn.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieEditableOn.MouseLeave += new MouseEventHandler(IconMouseLeave);
            m_uieEditableOff.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieEditableOff.MouseLeave += new MouseEventHandler(IconMouseLeave);

            m_uieSelectableOn.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieSelectableOn.MouseLeave += new MouseEventHandler(IconMouseLeave);
            m_uieSelectableOff.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieSelectableOff.MouseLeave += new MouseEventHandler(IconMouseLeave);

            m_uieFilterOn.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieFilterOn.MouseLeave += new MouseEventHandler(IconMouseLeave);
            m_uieFilterOff.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieFilterOff.MouseLeave += new MouseEventHandler(IconMouseLeave);

            // Enabling delete on the name textbox routes its Delete event to m_textbox_Delete,
            // which removes the friendly name.
            m_textbox.IsDeletable = true;
            m_textbox.Delete += new RoutedEventHandler(m_textbox_Delete);

            // m_layerDef must be set before UpdateView, because UpdateView sets IsZoomLabelHidden,
            // whose setter calls UpdateAutolabelCheckboxTooltip, and that reads
            // m_layerDef.LabelProps when autolabel is checked and the labels are hidden.
            m_layerDef = item;

            UpdateView(item, showToolTip, showLayerTypeIcons);
        }

        /// <summary>
        /// Acts only when exactly one item is selected; an empty, null or multi-item selection, or
        /// a null first item, leaves everything unchanged. It deletes through the map and layer ids
        /// of the selection, then ends editing and empties the textbox.
        /// </summary>
        private void m_textbox_Delete(object sender, RoutedEventArgs e)
        {
            if (LcView != null)
            {
                List<ItemId> selectedItems = LcView.SelectionCollection;
                if (selectedItems != null && selectedItems.Count == 1)
                {
                    ItemId itemId = selectedItems[0];
                    if (itemId != null)
                    {
                        LcView.LcController.DeleteFriendlyName(itemId.MapId, itemId.LayerId);
                        this.EndEdit();
                        m_textbox.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Setting this replaces the stored layer without calling UpdateView, so the icons and
        /// tooltips keep showing the previous layer's state until UpdateView runs.
        /// </summary>
        public LayerDefinition LayerDefinition
        {
            get { return m_layerDef; }
            set { m_layerDef = value; }
        }

        /// <summary>
        /// The flag drives the label's visibility, its colour in UpdateLabelColor and the
        /// out-of-zoom text in the autolabel tooltip, so the setter refreshes all three after
        /// storing it.
        /// </summary>
        public bool IsZoomLabelHidden
        {
            get
            {
                return this.m_isZoomLabelHidden;
            }

            set
            {
                m_isZoomLabelHidden = value;
                if (value)
                {
                    m_lblZoomLabelHidden.Visibility = Visibility.Visible;
                }
                else
                {
                    m_lblZoomLabelHidden.Visibility = Visibility.Hidden;
                }

                UpdateLabelColor();
                UpdateAutolabelCheckboxTooltip();
            }
        }

        /// <summary>
        /// Shared pattern for the toggle handlers: a middle click is marked handled and dropped,
        /// and a left click, when not ignored and LcView is set, applies the new value to all
        /// selected layers and marks the event handled. Other buttons pass through unhandled.
        /// </summary>
        private void Selectable_Check(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.m_bIgnoreSelectableCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.LcView.SetSelectedLayersSelectable(true);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mirror of Selectable_Check, sending false; it fires from the On element, so clicking a
        /// checked icon clears the setting on the selected layers.
        /// </summary>
        private void Selectable_Uncheck(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.m_bIgnoreSelectableCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == MouseButton.Left)
                {
                    this.LcView.SetSelectedLayersSelectable(false);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Sends true for the filter state of the selected layers; the filter icon only appears
        /// when UpdateView found a non-blank filter expression.
        /// </summary>
        private void Filter_Check(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.m_bIgnoreFilterCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.LcView.SetSelectedLayersFilterState(true);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Clears the filter state on the selected layers; it is reached from the On element of the
        /// filter pair.
        /// </summary>
        private void Filter_Uncheck(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.m_bIgnoreFilterCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == MouseButton.Left)
                {
                    this.LcView.SetSelectedLayersFilterState(false);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Unlike the other toggles, the editable call also passes this row's layer definition
        /// together with the new value.
        /// </summary>
        private void Editable_Check(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.m_bIgnoreEditableCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.LcView.SetSelectedLayerEditable(true, m_layerDef);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Passes false and this row's layer definition, following the same middle-click and
        /// ignore-flag rules as the other handlers.
        /// </summary>
        private void Editable_Uncheck(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.m_bIgnoreEditableCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == MouseButton.Left)
                {
                    this.LcView.SetSelectedLayerEditable(false, m_layerDef);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Turns autolabel on for the selected layers; the icon only shows for Display, Gridline
        /// and seamless non-raster layers.
        /// </summary>
        private void Autolabel_Check(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }
            if (this.m_bIgnoreAutolabelCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.LcView.SetSelectedLayersAutolabel(true);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Turns autolabel off for the selected layers, with the same button and ignore-flag rules.
        /// </summary>
        private void Autolabel_Uncheck(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }
            if (this.m_bIgnoreAutolabelCheckedEvent == false)
            {
                if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.LcView.SetSelectedLayersAutolabel(false);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole row for an item. Only a LayerDefinition goes past the resets; any
        /// other ILcItem leaves just the cleared flags and tooltip. The flags are decided first,
        /// then SetIcons reads them, then the swatch strip and tooltips are built.
        /// </summary>
        public virtual void UpdateView(ILcItem item, bool showToolTip, bool showLayerTypeIcons)
        {
            // Clears the swatch tooltip so a value from an earlier layer cannot remain when the
            // new layer sets none.
            m_spSwatches.ToolTip = null;

            m_bShowToolTips = showToolTip;

            m_bShowEditable = false;
            m_bShowSelectable = false;
            m_bShowAutolabel = false;
            m_bShowFilter = false;

            m_bCheckEditable = false;
            m_bCheckSelectable = false;
            m_bCheckAutolabel = false;
            m_bCheckFilter = false;

            // The ignore flags are cleared too, so a row reused for another layer starts with its
            // click handlers active.
            m_bIgnoreVisibleCheckedEvent = false;
            m_bIgnoreEditableCheckedEvent = false;
            m_bIgnoreSelectableCheckedEvent = false;
            m_bIgnoreAutolabelCheckedEvent = false;
            m_bIgnoreFilterCheckedEvent = false;
            // Written to the field, not the property, so the label visibility and tooltip are not
            // refreshed here; the property assignment further down does that.
            m_isZoomLabelHidden = false;

            LayerDefinition layer = item as LayerDefinition;

            if (layer != null)
            {
                // Selectable applies to Normal, Display and Grid layers, and to seamless layers
                // except Raster. Editable also leaves out Grid, Gridline and seamless layers: a
                // Grid layer gets selectable only, a non-seamless Normal layer gets both.
                if (layer.Type == LayerType.Normal ||
                    layer.Type == LayerType.Display ||
                    layer.Type == LayerType.Grid ||
                    (layer.IsSeamless && layer.Type != LayerType.Raster))
                {
                    m_bShowSelectable = true;
                    if (layer.Selectable.Value)
                    {
                        m_bCheckSelectable = true;
                    }
                    if (layer.Type != LayerType.Grid &&
                        layer.Type != LayerType.Gridline &&
                        !layer.IsSeamless)
                    {
                        m_bShowEditable = true;
                        if (layer.Editable.Value)
                        {
                            m_bCheckEditable = true;
                        }
                    }
                }
                else if (layer.Type == LayerType.ThemeCategory)
                {
                    m_bShowAutolabel = false;
                }

                // Autolabel depends on a separate type test: Display and Gridline layers, and
                // seamless non-raster layers, show it; a non-seamless Normal layer shows
                // selectable and editable but no autolabel.
                if (layer.Type == LayerType.Display ||
                    layer.Type == LayerType.Gridline ||
                    (layer.IsSeamless && layer.Type != LayerType.Raster))
                {
                    m_bShowAutolabel = true;
                    if (layer.Autolabel.Value)
                    {
                        m_bCheckAutolabel = true;
                    }
                }

                // The filter icon needs filtering allowed and a filter expression that is not
                // null, empty or whitespace; FilterEnabled only picks On or Off.
                if (layer.FilterAllowed.Value &&
                    layer.DisplayProps != null &&
                    layer.DisplayProps.FilterExpression != null &&
                    !String.IsNullOrWhiteSpace(layer.DisplayProps.FilterExpression.Value))
                {
                    m_bShowFilter = true;
                    if (layer.FilterEnabled.Value)
                    {
                        m_bCheckFilter = true;
                    }
                }

                // m_isOverride is true for both override kinds of row.
                this.m_isOverride = (layer.Type == LayerType.LabelOverride || layer.Type == LayerType.StyleOverride);

                // SetIcons must follow the flag decisions above because it rebuilds the four
                // panels from those flags alone.
                SetText(layer.Name);
                SetVisibleChecked(layer.Visible.Value);
                SetIcons();

                // Old swatches lose their subscriptions before the panel is cleared, so the
                // discarded elements do not keep handlers pointing at this node.
                foreach (UIElement uie in SwatchesPanel.Children)
                {
                    RemoveSwatchSubscriptions(uie);
                }

                SwatchesPanel.Children.Clear();

                if (showLayerTypeIcons)
                {
                    // A layer with Id 0 gets an empty 30 by 20 canvas instead of a swatch, which
                    // keeps the column width without offering a click target.
                    if (layer.Id == 0)
                    {
                        Canvas can = new Canvas();
                        can.Width = 30;
                        can.Height = 20;
                        SwatchesPanel.Children.Add(can);
                    }
                    else if (layer.Type == LayerType.Grid)
                    {
                        UIElement uie = GetSwatchElement("images/thm_grid.PNG");
                        uie.MouseDown += new System.Windows.Input.MouseButtonEventHandler(ThemeSwatchMouseDown);
                        AddSwatch(uie, false);
                    }
                    else if (layer.Type == LayerType.Raster ||
                        layer.Type == LayerType.WMS ||
                        layer.Type == LayerType.TileServer)
                    {
                        // Image-type layers prefer a colour gradient as the panel background; the
                        // result is stored in HasColorSample. With no brush, a raster icon is
                        // shown and the panel size returns to automatic (NaN) instead of the fixed
                        // 15 height.
                        LinearGradientBrush br = GetColorSpreadBrush(layer);
                        layer.HasColorSample = (br != null);
                        if (br != null)
                        {
                            SwatchesPanel.Background = br;
                            SwatchesPanel.Margin = new Thickness(3, 0, 0, 0);
                            SwatchesPanel.Width = double.NaN;
                            SwatchesPanel.Height = 15;
                        }
                        else
                        {
                            SwatchesPanel.Background = null;
                            SwatchesPanel.Children.Add(GetSwatchElement("images/layer_raster.PNG"));
                            SwatchesPanel.Margin = new Thickness(3, 3, 0, 0);
                            SwatchesPanel.Width = double.NaN;
                            SwatchesPanel.Height = double.NaN;
                        }
                    }
                    else if (layer.Type == LayerType.Group)
                    {
                        // Group layers show an open or closed folder icon depending on IsExpanded,
                        // so UpdateView must run again after expanding or collapsing for the icon
                        // to follow.
                        if (item.IsExpanded)
                        {
                            SwatchesPanel.Children.Add(GetSwatchElement("images/group_open.PNG"));
                        }
                        else
                        {
                            SwatchesPanel.Children.Add(GetSwatchElement("images/group_closed.PNG"));
                        }

                        SwatchesPanel.Margin = new Thickness(12, 4, 5, 2);
                    }
                    else if (layer.Type == LayerType.LabelOverride)
                    {
                        // LabelOverride rows show their font swatch cropped to 30 by 20; if no
                        // element is returned, the empty-panel check below adds the placeholder
                        // canvas.
                        UIElement uie = GetCroppedSwatchElement(layer.LabelProps.LblFontSwatch, 30, 20);
                        if (uie != null)
                        {
                            AddSwatch(uie, true);

                            uie.MouseDown += new MouseButtonEventHandler(TextSwatch_MouseDown);
                        }
                    }
                    else if (layer.DisplayProps.StyleOverride.Value)
                    {
                        // With a style override active, each geometry kind present on the layer
                        // adds its real swatch, and each swatch opens the matching style dialog; a
                        // layer with points and regions gets two swatches.
                        UIElement uie = null;

                        if (showToolTip) { m_spSwatches.ToolTip = new LcToolTip(STYLE_OVERRIDE_ON); }

                        if (layer.DisplayProps.HasPointObj)
                        {
                            uie = GetSwatchElement(layer.DisplayProps.SymbolSwatch);
                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(SymbolSwatch_MouseDown);
                            }
                        }

                        if (layer.DisplayProps.HasLineObj)
                        {
                            uie = GetSwatchElement(layer.DisplayProps.LineSwatch);
                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(LineSwatch_MouseDown);
                            }
                        }

                        if (layer.DisplayProps.HasRegionObj)
                        {
                            uie = GetSwatchElement(layer.DisplayProps.RegionSwatch);
                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(RegionSwatch_MouseDown);
                            }
                        }

                        if (layer.DisplayProps.HasMiscObj)
                        {
                            uie = GetSwatchElement(layer.DisplayProps.TextSwatch);
                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(TextSwatch_MouseDown);
                            }
                        }
                    }
                    else
                    {
                        // Without an active style override, generic images are shown, except on
                        // StyleOverride rows whose style for that kind is set and whose
                        // Display_Mode is 2, which show the real swatch. The text case checks only
                        // the type and IsSetMiscStyle, not Display_Mode.
                        UIElement uie = null;

                        if (showToolTip)
                        {
                            // Display_Mode 2 on a StyleOverride row gives the On tooltip; every
                            // other case, including a StyleOverride row in another mode, gives
                            // Off.
                            if (layer.Type == LayerType.StyleOverride && layer.DisplayProps.Display_Mode.Value == 2)
                            {
                                m_spSwatches.ToolTip = new LcToolTip(STYLE_OVERRIDE_ON);
                            }
                            else
                            {
                                m_spSwatches.ToolTip = new LcToolTip(STYLE_OVERRIDE_OFF);
                            }
                        }

                        if (layer.DisplayProps.HasPointObj)
                        {
                            if (layer.Type == LayerType.StyleOverride && 
                                layer.DisplayProps.IsSetPointStyle && 
                                layer.DisplayProps.Display_Mode.Value == 2)
                            {
                                uie = GetSwatchElement(layer.DisplayProps.SymbolSwatch);
                            }
                            else
                            {
                                uie = GetSwatchElement("images/style_point.PNG");
                            }

                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(SymbolSwatch_MouseDown);
                            }
                        }
                            
                        if (layer.DisplayProps.HasLineObj)
                        {
                            if (layer.Type == LayerType.StyleOverride && 
                                layer.DisplayProps.IsSetLineStyle && 
                                layer.DisplayProps.Display_Mode.Value == 2)
                            {
                                uie = GetSwatchElement(layer.DisplayProps.LineSwatch);
                            }
                            else
                            {
                                uie = GetSwatchElement("images/style_line.PNG");
                            }

                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(LineSwatch_MouseDown);
                            }
                        }
                            
                        if (layer.DisplayProps.HasRegionObj)
                        {
                            if (layer.Type == LayerType.StyleOverride && 
                                layer.DisplayProps.IsSetRegionStyle && 
                                layer.DisplayProps.Display_Mode.Value == 2)
                            {
                                uie = GetSwatchElement(layer.DisplayProps.RegionSwatch);
                            }
                            else
                            {
                                uie = GetSwatchElement("images/style_region.PNG");
                            }

                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(RegionSwatch_MouseDown);
                            }
                        }
                            
                        if (layer.DisplayProps.HasMiscObj)
                        {
                            if (layer.Type == LayerType.StyleOverride && 
                                layer.DisplayProps.IsSetMiscStyle)
                            {
                                uie = GetSwatchElement(layer.DisplayProps.TextSwatch);
                            }
                            else
                            {
                                uie = GetSwatchElement("images/style_text.PNG");
                            }

                            if (uie != null)
                            {
                                AddSwatch(uie, true);

                                uie.MouseDown += new MouseButtonEventHandler(TextSwatch_MouseDown);
                            }
                        }
                    }

                    // When nothing was added, for example a LabelOverride with no font swatch or a
                    // layer with no geometry kinds, a 30 by 20 canvas holds the column width.
                    if (this.SwatchesPanel.Children.Count == 0)
                    {
                        Canvas can = new Canvas();
                        can.Width = 30;
                        can.Height = 20;
                        SwatchesPanel.Children.Add(can);
                    }
                }

                // A null VisExpLayerHidden counts as not hidden.
                this.IsZoomLayerHidden = layer.ZoomLayerHidden;
                this.IsVisExprLayerHidden = layer.VisExpLayerHidden != null ? layer.VisExpLayerHidden.Value : false;

                if (layer.LabelProps != null)
                {
                    // Assigned through the property so the label visibility, label colour and
                    // autolabel tooltip follow the layer; with null LabelProps the earlier label
                    // state stays.
                    this.IsZoomLabelHidden = layer.LabelProps.ZoomLabelHidden.Value;
                }

                // Override rows show their zoom range as "min - max unit": LabelMinZoom 0 and
                // LabelMaxZoom 500 give "0 - 500 " followed by the unit value.
                if (showToolTip)
                {
                    if (layer.Type == LayerType.LabelOverride)
                    {
                        if (layer.LabelProps != null)
                        {
                            String val = String.Format("{0} - {1} {2}",
                            layer.LabelProps.LabelMinZoom.Value,
                            layer.LabelProps.LabelMaxZoom.Value, layer.LabelProps.ZoomUnit.Value);

                            this.ToolTip = new LcToolTip(TT_LabelOverride, val);
                        }
                        else
                        {
                            // A single-space tooltip is used when the needed properties are
                            // missing.
                            this.ToolTip = " ";
                        }
                    }
                    else if (layer.Type == LayerType.StyleOverride)
                    {
                        if (layer.DisplayProps != null)
                        {
                            String val = String.Format("{0} - {1} {2}",
                            layer.DisplayProps.DisplayMinZoom.Value,
                            layer.DisplayProps.DisplayMaxZoom.Value, layer.DisplayProps.ZoomUnit.Value);

                            this.ToolTip = new LcToolTip(TT_StyleOverride, val);
                        }
                        else
                        {
                            this.ToolTip = " ";
                        }
                    }
                    else if (layer.DisplayProps != null && 
                        layer.DisplayProps.DisplayZoomRange.Value)
                        {
                        String val = String.Format("{0} - {1} {2}",
                            layer.DisplayProps.DisplayMinZoom.Value,
                            layer.DisplayProps.DisplayMaxZoom.Value, layer.DisplayProps.ZoomUnit.Value);

                        this.ToolTip = new LcToolTip(layer.ToolTipText.Value, val);
                    }
                    else
                    {
                        this.ToolTip = new LcToolTip(layer.ToolTipText.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the earlier ignore flag and restores it afterwards instead of setting false, so a
        /// nested call does not clear an outer caller's flag. SetIcons rebuilds all four panels,
        /// not only the editable one.
        /// </summary>
        public void SetEditableChecked(Boolean b)
        {
            Boolean oldState = this.m_bIgnoreEditableCheckedEvent;

            this.m_bIgnoreEditableCheckedEvent = true;

            m_bCheckEditable = b;
            SetIcons();

            this.m_bIgnoreEditableCheckedEvent = oldState;
        }

        /// <summary>
        /// Same save-set-restore pattern as SetEditableChecked, for the selectable state.
        /// </summary>
        public void SetSelectableChecked(Boolean b)
        {

            Boolean oldState = this.m_bIgnoreSelectableCheckedEvent;

            this.m_bIgnoreSelectableCheckedEvent = true;

            m_bCheckSelectable = b;
            SetIcons();

            this.m_bIgnoreSelectableCheckedEvent = oldState;
        }


        /// <summary>
        /// Same save-set-restore pattern, for the filter state.
        /// </summary>
        public void SetFilterChecked(Boolean b)
        {
            Boolean oldState = this.m_bIgnoreFilterCheckedEvent;
            this.m_bIgnoreFilterCheckedEvent = true;

            m_bCheckFilter = b;
            SetIcons();

            this.m_bIgnoreFilterCheckedEvent = oldState;
        }

        /// <summary>
        /// Same save-set-restore pattern, for the autolabel state.
        /// </summary>
        public void SetAutolabelChecked(Boolean b)
        {
            Boolean oldState = this.m_bIgnoreAutolabelCheckedEvent;
            this.m_bIgnoreAutolabelCheckedEvent = true;

            m_bCheckAutolabel = b;
            SetIcons();

            this.m_bIgnoreAutolabelCheckedEvent = oldState;
        }

        /// <summary>
        /// Clears the row and panel tooltips but not m_spSwatches; SetIcons and UpdateView set them
        /// again only while m_bShowToolTips is true.
        /// </summary>
        public void ClearToolTips()
        {
            this.ToolTip = null;

            if (base.m_panelAutolabel != null) { base.m_panelAutolabel.ToolTip = null; }
            if (m_panelEditable != null) { m_panelEditable.ToolTip = null; }

            if (m_panelSelectable != null) { m_panelSelectable.ToolTip = null; }

            if (m_panelFilter != null) { m_panelFilter.ToolTip = null; }
        }

        /// <summary>
        /// Rebuilds the editable, selectable, autolabel and filter panels from the show and check
        /// flags. A hidden feature gets a blank of fixed width (16, or 19 for filter) so the
        /// columns line up across rows. Tooltips are written only when m_bShowToolTips is true;
        /// otherwise the old value stays.
        /// </summary>
        private void SetIcons()
        {
            UpdateVisibleCheckboxTooltip();
            m_panelEditable.Children.Clear();
            if (m_bShowEditable)
            {
                if (m_bCheckEditable)
                {
                    m_panelEditable.Children.Add(m_uieEditableOn);
                }
                else
                {
                    m_panelEditable.Children.Add(m_uieEditableOff);
                }

                if (m_bShowToolTips)
                {
                    m_panelEditable.ToolTip = (m_bCheckEditable) ? EDITABLE_ON : EDITABLE_OFF;
                }
            }
            else
            {
                m_blank1.Width = 16d;
                m_panelEditable.Children.Add(m_blank1);
            }

            m_panelSelectable.Children.Clear();
            if (m_bShowSelectable)
            {
                if (m_bCheckSelectable)
                {
                    m_panelSelectable.Children.Add(m_uieSelectableOn);
                }
                else
                {
                    m_panelSelectable.Children.Add(m_uieSelectableOff);
                }
                if (m_bShowToolTips)
                {
                    m_panelSelectable.ToolTip = (m_bCheckSelectable) ? SELECTABLE_ON : SELECTABLE_OFF;
                }
            }
            else
            {
                m_blank2.Width = 16d;
                m_panelSelectable.Children.Add(m_blank2);
            }

            // The label is added before the icon, so the icon is always child index 1;
            // UpdateAutolabelCheckboxTooltip relies on that position when it writes the Tag.
            m_panelAutolabel.Children.Clear();
            if (m_bShowAutolabel)
            {
                // Runs after the panel was cleared, so its Tag step, which needs two children,
                // does nothing here; the Tag is written when the method runs again from the
                // IsZoomLabelHidden setter.
                UpdateAutolabelCheckboxTooltip();

                m_panelAutolabel.Children.Add(m_lblZoomLabelHidden);

                if (m_bCheckAutolabel)
                {
                    m_panelAutolabel.Children.Add(m_uieAutolabelOn);
                }
                else
                {
                    m_panelAutolabel.Children.Add(m_uieAutolabelOff);
                }
            }
            else
            {
                m_blank3.Width = 16d;
                m_panelAutolabel.Children.Add(m_blank3);
            }

            m_panelFilter.Children.Clear();
            if (m_bShowFilter)
            {
                if (m_bCheckFilter)
                {
                    m_panelFilter.Children.Add(m_uieFilterOn);
                }
                else
                {
                    m_panelFilter.Children.Add(m_uieFilterOff);
                }
                if (m_bShowToolTips)
                {
                    m_panelFilter.ToolTip = (m_bCheckFilter) ? FILTER_ON : FILTER_OFF;
                }
            }
            else
            {
                m_blank4.Width = 19d;
                m_panelFilter.Children.Add(m_blank4);
            }
            // Under NewUx each panel's tooltip is copied into its first child's Tag; exceptions
            // are swallowed so a failed copy leaves the icons in place. The autolabel Tag is
            // handled in UpdateAutolabelCheckboxTooltip.
            if (RunTimeConditionalCodeInfo.NewUx)
            {
                try
                {
                    if (m_panelEditable.Children.Count > 0 && m_panelEditable.Children[0] is FrameworkElement)
                    {
                        (m_panelEditable.Children[0] as FrameworkElement).Tag = m_panelEditable.ToolTip;
                    }
                    if (m_panelSelectable.Children.Count > 0 && m_panelSelectable.Children[0] is FrameworkElement)
                    {
                        (m_panelSelectable.Children[0] as FrameworkElement).Tag = m_panelSelectable.ToolTip;
                    }
                    if (m_panelFilter.Children.Count > 0 && m_panelFilter.Children[0] is FrameworkElement)
                    {
                        (m_panelFilter.Children[0] as FrameworkElement).Tag = m_panelFilter.ToolTip;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Swatch handlers share one rule: middle click is swallowed, and a left click with LcView
        /// set opens the matching style dialog and marks the event handled.
        /// </summary>
        private void SymbolSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.LcView.ShowSymbolStyleDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the line style dialog; attached to line swatches from both swatch branches in
        /// UpdateView.
        /// </summary>
        private void LineSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.LcView.ShowLineStyleDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the region style dialog for region swatches.
        /// </summary>
        private void RegionSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.LcView.ShowRegionStyleDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the text style dialog; LabelOverride font swatches and misc swatches both use it.
        /// </summary>
        private void TextSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (this.LcView != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.LcView.ShowTextStyleDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The base colour is applied first; the out-of-zoom label is recoloured only when hidden.
        /// Selected and checked gives ActiveCaptionText, selected and unchecked gives
        /// InactiveCaptionText, unselected and checked gives WindowText, and unselected and
        /// unchecked gives GrayText.
        /// </summary>
        protected override void UpdateLabelColor()
        {
            base.UpdateLabelColor();

            if (m_isZoomLabelHidden)
            {
                if (m_bCheckAutolabel)
                {
                    if (m_bIsSelected == true)
                    {
                        m_lblZoomLabelHidden.Foreground = System.Windows.SystemColors.ActiveCaptionTextBrush;
                    }
                    else
                    {
                        m_lblZoomLabelHidden.Foreground = System.Windows.SystemColors.WindowTextBrush;
                    }
                }
                else
                {
                    if (m_bIsSelected == true)
                    {
                        m_lblZoomLabelHidden.Foreground = System.Windows.SystemColors.InactiveCaptionTextBrush;
                    }
                    else
                    {
                        m_lblZoomLabelHidden.Foreground = System.Windows.SystemColors.GrayTextBrush;
                    }
                }
            }
        }

        /// <summary>
        /// Checked and hidden gives a rich tooltip with the label zoom range and, on a new line,
        /// the out-of-zoom note; checked alone gives the title only; unchecked gives a plain
        /// string. The hidden case needs m_layerDef and its LabelProps set.
        /// </summary>
        private void UpdateAutolabelCheckboxTooltip()
        {
            if (m_bShowToolTips && m_bShowAutolabel)
            {
                if (m_bCheckAutolabel)
                {
                    if (IsZoomLabelHidden)
                    {
                        String zoomRange = String.Format("{0} - {1} {2}",
                        m_layerDef.LabelProps.LabelMinZoom.Value, m_layerDef.LabelProps.LabelMaxZoom.Value,
                        m_layerDef.LabelProps.ZoomUnit.Value);

                        zoomRange += "\n" + LABELS_OUT_OF_ZOOM_TOOLTIP;

                        m_panelAutolabel.ToolTip = new LcToolTip(AUTOLABELS_ON,
                            zoomRange);
                    }
                    else
                    {
                        m_panelAutolabel.ToolTip = new LcToolTip(AUTOLABELS_ON);
                    }
                }
                else
                {
                    m_panelAutolabel.ToolTip = AUTOLABELS_OFF;
                }
            }

            // Flattens the tooltip to text for the icon's Tag: an LcToolTip becomes name, space
            // and description, another object its ToString, and null an empty string.
            if (RunTimeConditionalCodeInfo.NewUx && m_panelAutolabel.Children.Count > 1 && m_panelAutolabel.Children[1] is FrameworkElement)
            {
                String tt;
                if(m_panelAutolabel.ToolTip is LcToolTip)
                {
                    tt = (m_panelAutolabel.ToolTip as LcToolTip).ToolTipName + " " + (m_panelAutolabel.ToolTip as LcToolTip).ToolTipDescription;
                }
                else
                {
                    tt = m_panelAutolabel.ToolTip != null ? m_panelAutolabel.ToolTip.ToString() : String.Empty;
                }
                (m_panelAutolabel.Children[1] as FrameworkElement).Tag = tt;
            }
        }

        /// <summary>
        /// Always true, so BeginEdit only checks whether friendly names are on.
        /// </summary>
        public override bool AllowsRenaming
        {
            get { return true; }
        }

        /// <summary>
        /// With handled true the base edit starts directly, skipping the friendly-name check in the
        /// override below; with false the override runs.
        /// </summary>
        public void BeginEdit(bool handled)
        {
            if (handled)
            {
                base.BeginEdit();
            }
            else
            {
                this.BeginEdit();
            }
        }

        /// <summary>
        /// Editing starts only when friendly names are on; LcView is dereferenced without a null
        /// test, so it must be set. HasFriendlyName records whether the layer already has a
        /// non-empty friendly name.
        /// </summary>
        public override void BeginEdit()
        {
            if (this.AllowsRenaming && LcView.LcController.AreFriendlyNamesOn())
            {
                if (!String.IsNullOrEmpty(m_layerDef.FriendlyName.Value))
                {
                    m_textbox.HasFriendlyName = true;
                }
                else
                {
                    m_textbox.HasFriendlyName = false;
                }
                base.BeginEdit();
            }
        }

        /// <summary>
        /// Same dispatch as BeginEdit(bool): handled true calls the base directly, otherwise the
        /// override with its rename step runs.
        /// </summary>
        public void ProcessEditedName(bool apply, bool handled)
        {
            if (handled)
            {
                base.ProcessEditedName(apply);
            }
            else
            {
                ProcessEditedName(apply);
            }
        }

        /// <summary>
        /// Double quotes are doubled before trimming, so ab"c becomes ab""c. Cancel or blank text
        /// ends the edit without applying. Applied text renames through the controller only for a
        /// single selected item and then ends the edit applied; with LcView null or another
        /// selection count, neither base call runs.
        /// </summary>
        public override void ProcessEditedName(bool apply)
        {
            String newFriendlyName = m_textbox.Text.Replace("\"", "\"\"");
            newFriendlyName = newFriendlyName.Trim();

            if (apply == false || String.IsNullOrWhiteSpace(newFriendlyName))
            {
                base.ProcessEditedName(false);
            }

            if (apply == true && !String.IsNullOrWhiteSpace(newFriendlyName) && this.LcView != null)
            {
                List<ItemId> selectedItems = LcView.SelectionCollection;
                if (selectedItems != null && selectedItems.Count == 1)
                {
                    ItemId itemId = selectedItems[0];
                    if (itemId != null)
                    {
                        LcView.LcController.RenameLayer(itemId.MapId, itemId.LayerId, newFriendlyName);
                        base.ProcessEditedName(true);
                    }

                }
            }
        }
    }
}
