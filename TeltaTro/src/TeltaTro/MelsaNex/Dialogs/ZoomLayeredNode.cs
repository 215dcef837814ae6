/*
 * A shared base for layer-list nodes that have a visibility checkbox and can be hidden by zoom
 * range or by a visibility expression. These three states together decide the label's text color
 * and the checkbox tooltip. Clicks on the checkbox and the swatches go through the view, so they
 * act on every selected layer. Code that sets the checkbox state uses SetVisibleChecked, which
 * keeps the change from being sent back as a command. In-place renaming swaps the label for a text
 * box between BeginEdit and EndEdit, and ProcessEditedName is what subclasses override to apply
 * the new name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

using System.Windows.Input;

using TeltaTro.MelsaNex.Interop;
using TeltaTro.MelsaNex.Controls;

using TeltaTro.Tools.Linq;
using TeltaTro.Styles;
using TeltaTro.Styles.UI;
using mibase;
using landetia.Properties;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary> 
    /// Provides some common functionality for nodes which support IZoomLayered
	/// </summary>
	public class ZoomLayeredNode : SimpleCheckedNode, IEditableNode
	{
        #region Private member data

        /// <summary>
        /// Set when the layer is outside its zoom range. Together with the checkbox and the
        /// visibility-expression flag, it grays the label.
        /// </summary>
        private bool m_isZoomLayerHidden = false;
		protected Label m_blank1 = new Label();
		protected Label m_blank2 = new Label();
        protected Label m_blank3 = new Label();
        protected Label m_blank4 = new Label();
        private bool m_isVisExprLayerHidden = false;
        /// <summary>
        /// When set, the out-of-zoom tooltip uses the override wording instead of the layer
        /// wording.
        /// </summary>
        protected bool m_isOverride = false;
        /// <summary>
        /// While set, the Checked and Unchecked handlers do nothing. SetVisibleChecked relies on
        /// this.
        /// </summary>
        protected bool m_bIgnoreVisibleCheckedEvent = false;
        private static string VISIBLE = landetia.Properties.Resources.LC_Tooltip_Visible;
        protected static string PROP_ON = landetia.Properties.Resources.LC_Tooltip_PropertyStateOn;
        protected static string PROP_OFF = landetia.Properties.Resources.LC_Tooltip_PropertyStateOff;
        private static string VISIBLE_ON = VISIBLE + PROP_ON;
        private static string VISIBLE_OFF = VISIBLE + PROP_OFF;
        private static string LAYER_OUT_OF_ZOOM_TOOLTIP = landetia.Properties.Resources.LC_Tooltip_LayerOutOfZoom;
        private static string LAYER_VIS_EXPR_HIDDEN_TOOLTIP = landetia.Properties.Resources.LC_Tooltip_LayerVisExprHidden;
        private static string OVERRIDE_OUT_OF_ZOOM_TOOLTIP = landetia.Properties.Resources.LC_Tooltip_OverrideOutOfZoom;

        /// <summary>
        /// One effect instance is created on first hover and shared by every node, and only one
        /// element shows it at a time.
        /// </summary>
        protected static DropShadowEffect _glowEffect;
        private ILcView m_view = null;
        public bool IsZoomLayerHidden
        {
            get { return m_isZoomLayerHidden; }
            // Hidden is used instead of Collapsed, so the marker keeps its layout space and the
            // row does not shift when the state changes.
            set
            { 
                m_isZoomLayerHidden = value;

                if (value == true)
                {
                    m_lblZoomLayerHidden.Visibility = Visibility.Visible;
                }
                else
                {
                    m_lblZoomLayerHidden.Visibility = Visibility.Hidden;
                }
 
                UpdateLabelColor();
            	UpdateVisibleCheckboxTooltip();
            }
        }

        public bool IsVisExprLayerHidden
        {
            get { return m_isVisExprLayerHidden; }
            set
            {
                // This follows the same pattern as IsZoomLayerHidden, but for a visibility
                // expression.
                m_isVisExprLayerHidden = value;

                if (value == true)
                {
                    m_lblVisExprLayerHidden.Visibility = Visibility.Visible;
                }
                else
                {
                    m_lblVisExprLayerHidden.Visibility = Visibility.Hidden;
                }

                UpdateLabelColor();
                UpdateVisibleCheckboxTooltip();
            }
        }
    
        public ILcView LcView
        {
            // The double-click handler is moved from the old view to the new one. Setting the same
            // view again changes nothing, and if Label is null at that moment, no handler is
            // attached.
            set 
            {
                if (m_view != value)
                {
                    if (m_view != null && Label != null)
                    {
                        Label.MouseDoubleClick -= Label_MouseDoubleClick;
                    }

                    m_view = value;

                    if (m_view != null && Label != null)
                    {
                        Label.MouseDoubleClick += Label_MouseDoubleClick;
                    }
                }
            }

            get { return m_view; }
        }

        /// <summary>
        /// Marking the event handled when the node does not expand on double click stops it from
        /// bubbling further. Leaving it unhandled lets the double click reach whatever expands or
        /// collapses the node.
        /// </summary>
        private void Label_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (LcView != null && LcView.LcController != null)
            {
                LcView.LcController.OnDoubleClick();

                if (DoubleClickToExpandCollapse == false)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

    #region Styling

        /// <summary>
        /// Text is grayed when the checkbox is not checked (including an indeterminate null state)
        /// or when either hidden flag is set. Selected rows use the caption brushes instead, and
        /// both hidden markers take the same color as the label.
        /// </summary>
        protected override void UpdateLabelColor()
        {
            // if checkbox is off or we're out of zoom, gray the text            
            if (m_checkBox.IsChecked != true ||
                m_isZoomLayerHidden == true ||
                m_isVisExprLayerHidden == true)
            {
                if (m_bIsSelected == true)
                    m_label.Foreground = SystemColors.InactiveCaptionTextBrush;
                else
                    m_label.Foreground = SystemColors.GrayTextBrush;
            }
            else // make text black
            {
                if (m_bIsSelected == true)
                    m_label.Foreground = SystemColors.ActiveCaptionTextBrush;
                else
                    m_label.Foreground = SystemColors.WindowTextBrush;
            }

            m_lblZoomLayerHidden.Foreground = m_label.Foreground;
            m_lblVisExprLayerHidden.Foreground = m_label.Foreground;
        }

        /// <summary>
        /// In WPF, setting IsChecked raises Checked or Unchecked immediately, so the flag must be
        /// set before the assignment. The previous value is restored afterwards, so nested calls
        /// still work.
        /// </summary>
        public void SetVisibleChecked(bool b)
        {
            bool oldState = m_bIgnoreVisibleCheckedEvent;

            m_bIgnoreVisibleCheckedEvent = true;

            // check it, but don't trigger the event
            m_checkBox.IsChecked = b;

            m_bIgnoreVisibleCheckedEvent = oldState;
        }

        /// <summary>
        /// Both handlers send the checkbox's current state to the view, so the change applies to
        /// all selected layers and not just this one.
        /// </summary>
        public override void CheckBox_Unchecked(object sender, RoutedEventArgs e)   
        {
            if (m_bIgnoreVisibleCheckedEvent == false)
            {
                if (LcView != null)
                {
                    LcView.SetSelectedLayersVisibility( (m_checkBox.IsChecked == true) );
                }
            }
        }

        public override void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (m_bIgnoreVisibleCheckedEvent == false)
            {
                if (LcView != null)
                {
                    LcView.SetSelectedLayersVisibility((m_checkBox.IsChecked == true));
                }
            }
        }
    #endregion

        /// <summary>
        /// A pending name edit is committed first. Then a middle click is swallowed, Ctrl toggles
        /// this node, and Shift extends the selection. A plain click selects only this node, but
        /// only if it is not already selected, so clicking a swatch on one of several selected
        /// layers keeps the group.
        /// </summary>
        public override void SubControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            LcView.LcLayerContainer.FinishPendingNameEdit(true);

            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }


            if (InputUtility.IsCtrlPressed)
            {
                LcView.LcLayerContainer.ToggleItemSelectedState(this);
                e.Handled = true;
                return;
            }

            if (InputUtility.IsShiftPressed)
            {
                LcView.LcLayerContainer.ShiftClickItem(this);
                e.Handled = true;
                return;
            }

            if (!LcView.LcLayerContainer.IsItemSelected(this))
            {
                LcView.LcLayerContainer.ClearSelection();
                LcView.LcLayerContainer.ToggleItemSelectedState(this);
                LcView.LcLayerContainer.OnSelectionChanged();
            }
        }

        protected void IconMouseEnter(object sender, MouseEventArgs e)
        {
            SetGlowVisibility(sender, true);
        }

        protected void IconMouseLeave(object sender, MouseEventArgs e)
        {
            SetGlowVisibility(sender, false);
        }

        /// <summary>
        /// Style override swatches glow only when the view opens dialogs from swatches, so the glow
        /// never suggests a click that does nothing.
        /// </summary>
        protected void StyleSwatchMouseEnter(object sender, MouseEventArgs e)
        {
            if (LcView != null && LcView.LaunchDialogsFromSwatch)
                SetGlowVisibility(sender, true);
        }

        protected void StyleSwatchMouseLeave(object sender, MouseEventArgs e)
        {
            if (LcView != null && LcView.LaunchDialogsFromSwatch)
                SetGlowVisibility(sender, false);
        }

        /// <summary>
        /// Any sender that is not a UIElement is ignored. Removing the glow sets the effect to
        /// null, which also clears any other effect on the element.
        /// </summary>
        private void SetGlowVisibility(object sender, bool showEffect)
        {
            UIElement uie = sender as UIElement;

            if (uie != null)
            {
                if (showEffect)
                {                    
                    if (_glowEffect == null)
                        _glowEffect = new DropShadowEffect { ShadowDepth = 1, BlurRadius = 6 };

                    uie.Effect = _glowEffect;
                }
                else
                    uie.Effect = null;
            }
        }

        #region IEditableNode implementation
        /// <summary>
        /// Turning off the container's navigation-key handling lets arrow keys move the caret in
        /// the text box. Handlers attached here are detached in EndEdit, and the text is selected
        /// so typing replaces it.
        /// </summary>
        public virtual void BeginEdit()
        {
            LcView.LcLayerContainer.HandleNavigationKeys = false;

            m_editing = true;
            m_label.Visibility = Visibility.Collapsed;
            m_textbox.Visibility = Visibility.Visible;
            m_textbox.LostFocus += m_textbox_LostFocus;
            m_textbox.KeyDown += m_textbox_KeyDown;
            m_textbox.Text = GetText();
            m_textbox.IsEnabled = true;
            m_textbox.AcceptsReturn = false;
            m_textbox.Focus();
            m_textbox.SelectAll();
        }

        /// <summary>
        /// This does nothing unless an edit is in progress, so calling it a second time after a
        /// Return and the following focus loss is harmless.
        /// </summary>
        public void EndEdit()
        {
            if (IsEditing == true)
            {
                LcView.LcLayerContainer.HandleNavigationKeys = true;

                m_editing = false;
                m_textbox.LostFocus -= m_textbox_LostFocus;
                m_textbox.KeyDown -= m_textbox_KeyDown;
                m_label.Visibility = Visibility.Visible;
                m_textbox.Visibility = Visibility.Collapsed;

                // grab focus - after editing done - so node receives focus events - such as key events
                LcLayerTree treeView = VisualTreeHelperEx.FindVisualAncestorByType<LcLayerTree>(this);

                if (treeView != null)
                {
                    Keyboard.Focus(treeView.SelectedItem as ZoomLayeredNode);
                }
            }
        }

        /// <summary>
        /// Leaving the text box counts as accepting the edit.
        /// </summary>
        private void m_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (m_editing == true)
            {
                ProcessEditedName(true);
            }
        }

        /// <summary>
        /// Return applies the edit and Escape discards it. Other keys, and events whose source is
        /// not a TextBox, are ignored.
        /// </summary>
        private void m_textbox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = e.Source as TextBox;

            if (tb != null)
            {
                if (e.Key == Key.Return || e.Key == Key.Escape)
                {
                    if (IsEditing == true)
                    {
                        if (e.Key == Key.Return)
                        {
                            ProcessEditedName(true);
                        }
                        else
                        {
                            ProcessEditedName(false);
                        }
                    }
                }
            }
        }

        public bool IsEditing
        {
            get { return m_editing; }
        }

        /// <summary>
        /// Subclasses extend this to send the rename on. Here the label is updated only when the
        /// edit is applied, and the edit always ends.
        /// </summary>
        public virtual void ProcessEditedName(bool apply)
        {
            if (apply == true)
            {
                SetText(m_textbox.Text);
            }

            EndEdit();
        }
        #endregion


        /// <summary>
        /// Each pair of underscores is replaced by one, working left to right without overlap, so
        /// "a__b" becomes "a_b" and "a___b" becomes "a__b". Any content that is not a string gives
        /// an empty result.
        /// </summary>
        public string GetText()
        {
            if (m_label != null && m_label.Content != null
                && (m_label.Content as String != null))
                return (m_label.Content as String).Replace("__", "_");

            return "";
        }

        /// <summary>
        /// When tooltips are off, the current tooltip is left unchanged. Out-of-zoom takes priority
        /// over a visibility expression. The unchecked state uses a plain string rather than an
        /// LcToolTip.
        /// </summary>
        protected void UpdateVisibleCheckboxTooltip()
        {
            if (m_bShowToolTips == true)
            {
                if (IsVisibleChecked == true)
                {
                    if (this.IsZoomLayerHidden == true)
                        m_checkBox.ToolTip = new LcToolTip(VISIBLE_ON, m_isOverride ? OVERRIDE_OUT_OF_ZOOM_TOOLTIP : LAYER_OUT_OF_ZOOM_TOOLTIP);
                    else
                        if (this.IsVisExprLayerHidden == true)
                            m_checkBox.ToolTip = new LcToolTip(VISIBLE_ON, LAYER_VIS_EXPR_HIDDEN_TOOLTIP);
                        else
                            m_checkBox.ToolTip = new LcToolTip(VISIBLE_ON);
                }
                else
                {
                    m_checkBox.ToolTip = VISIBLE_OFF;
                }
            }
        }

        /// <summary>
        /// Each swatch takes part in selection. Override swatches get the conditional glow, and all
        /// other swatches always glow on hover.
        /// </summary>
        protected void AddSwatch(UIElement uie, bool bStyleOverrideSwatch)
        {
            SwatchesPanel.Children.Add(uie);
            uie.PreviewMouseDown += new MouseButtonEventHandler(SubControl_PreviewMouseDown);

            if (bStyleOverrideSwatch == true)
            {
                uie.MouseEnter += new MouseEventHandler(StyleSwatchMouseEnter);
                uie.MouseLeave += new MouseEventHandler(StyleSwatchMouseLeave);
            }
            else
            {
                uie.MouseEnter += new MouseEventHandler(IconMouseEnter);
                uie.MouseLeave += new MouseEventHandler(IconMouseLeave);
            }
        }

        /// <summary>
        /// Both kinds of hover handler are removed. Removing one that was never attached has no
        /// effect, so the same call works for either kind of swatch.
        /// </summary>
        protected void RemoveSwatchSubscriptions(UIElement uie)
        {
            uie.PreviewMouseDown -= new MouseButtonEventHandler(SubControl_PreviewMouseDown);

            uie.MouseEnter -= new MouseEventHandler(StyleSwatchMouseEnter);
            uie.MouseLeave -= new MouseEventHandler(StyleSwatchMouseLeave);

            uie.MouseEnter -= new MouseEventHandler(IconMouseEnter);
            uie.MouseLeave -= new MouseEventHandler(IconMouseLeave);
        }

        /// <summary>
        /// A left click opens the theme options view. A middle click is swallowed, and other
        /// buttons pass through.
        /// </summary>
        protected void ThemeSwatchMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (LcView != null && (e.ChangedButton == MouseButton.Left))
            {
                LcView.LcController.InvokeThemeOptionsView();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each panel is hidden only if it exists, so nodes that lack some panels are unaffected.
        /// </summary>
        protected void CollapseIconCheckboxes()
        {
            if (m_panelAutolabel != null)
            {
                m_panelAutolabel.Visibility = Visibility.Collapsed;
            }

            if (m_panelEditable != null)
            {
                m_panelEditable.Visibility = Visibility.Collapsed;
            }

            if (m_panelSelectable != null)
            {
                m_panelSelectable.Visibility = Visibility.Collapsed;
            }

            if (m_panelFilter != null)
            {
                m_panelFilter.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This hands the current view and layer to the raster swatch converter to build the
        /// gradient.
        /// </summary>
        protected LinearGradientBrush GetColorSpreadBrush(LayerDefinition ld)
        {
            return RasterStyleSwatchToBrushConverter.GetColorSpreadBrush(LcView, ld);
        }
    }
}
