/*
 * Builds a layer-tree node header as a horizontal panel with three parts: a row holding two
 * hidden-state labels and a visibility checkbox, a vertical swatch panel, and a grid. The grid
 * holds the name label (or a rename textbox) plus four icon panels. Init assembles everything and
 * wires the checkbox events to empty virtual hooks that subclasses override. When the node loads,
 * SynchWidthWithTreeWidth stretches the label column to reach the tree's viewport edge, then
 * repeats for the headers of its parent item's children. Static GetSwatchElement helpers turn
 * bitmaps, cropped bitmaps or image URIs into swatch elements for the swatch panel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using mibase;
using landetia;
using TeltaTro.MelsaNex.Base;
using landetia.Properties;

namespace TeltaTro.MelsaNex.Dialogs
{
    [SuppressMessage("Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This class inherits from a tree view item it is not intended to be used outside of the hierarchy of tree view items.")]
	public class SimpleCheckedNode : StackPanel, ICheckableNode
	{
		/// <summary>
		/// Resource strings are read once, when the type initializes, and become the content of the
		/// two hidden-state labels.
		/// </summary>
		private static string LAYER_OUT_OF_ZOOM = landetia.Properties.Resources.LC_Label_LayerOutOfZoom;
		private static string LAYER_VIS_EXPR_HIDDEN = landetia.Properties.Resources.LC_Label_LayerHiddenVisExp;
		/// <summary>
		/// Caps the rename textbox at 255 characters.
		/// </summary>
		private static int MAX_GROUPLAYER_NAME = 255;
		protected Label m_label = new Label();
		protected CheckBox m_checkBox;
		protected DeleteTextControl m_textbox;
		protected StackPanel m_spSwatches;
		protected StackPanel m_panelEditable;
		protected StackPanel m_panelSelectable;
		protected StackPanel m_panelFilter;
		protected Grid m_panelAutolabel;
		protected ColumnDefinition m_cdLabel = new ColumnDefinition();
		protected Grid m_grid = new Grid();
        /// <summary>
        /// Static, so it applies to every swatch built by GetSwatchElement: true wraps the image in
        /// a button, false wraps it in a stack panel.
        /// </summary>
        private static bool m_showSwatchAsButton = false;
		/// <summary>
		/// Used as the left margin of both the label and the textbox so they line up when one
		/// replaces the other in column 0.
		/// </summary>
		protected int m_standardLabelIndent = 2;
		protected bool m_bIsSelected;
		protected bool m_editing;
		protected Label m_lblZoomLayerHidden = new Label();
		protected Label m_lblVisExprLayerHidden = new Label();
		/// <summary>
		/// Filled on first use by ParentTree and then reused.
		/// </summary>
		private LcLayerTree m_parentTree;
		protected bool m_bShowToolTips = true;

		public SimpleCheckedNode()
		{
			Init("");
		}

		public SimpleCheckedNode(string s)
		{
			Init(s);
		}


		/// <summary>
		/// Both constructors call this; every child control is created and added here before any
		/// event can fire.
		/// </summary>
		protected void Init(string s)
		{
			Orientation = Orientation.Horizontal;
			this.VerticalAlignment = VerticalAlignment.Top;

			m_checkBox = new CheckBox();
			m_checkBox.VerticalAlignment = VerticalAlignment.Top;
			m_checkBox.Margin = new Thickness(1, 5, 1, 1);
			m_checkBox.Focusable = false;

			m_lblZoomLayerHidden.Content = LAYER_OUT_OF_ZOOM;
			m_lblZoomLayerHidden.FontSize = 13;
			m_lblZoomLayerHidden.Margin = new Thickness(0);
			m_lblZoomLayerHidden.Padding = new Thickness(0, 3, 0, 0);
			m_lblVisExprLayerHidden.Content = LAYER_VIS_EXPR_HIDDEN;
			m_lblVisExprLayerHidden.FontSize = 13;
			m_lblVisExprLayerHidden.Margin = new Thickness(0);
			m_lblVisExprLayerHidden.Padding = new Thickness(0, 3, 0, 0);

			// swatch panel
			m_spSwatches = new StackPanel();
			m_spSwatches.Margin = new Thickness(3, 1, 0, 0);
			m_spSwatches.Orientation = Orientation.Vertical;

			// textpanel
			m_label.Content = s;
			m_label.Margin = new Thickness(m_standardLabelIndent, 0, 0, 0);

			m_textbox = new DeleteTextControl();
			m_textbox.Margin = new Thickness(m_standardLabelIndent, 2, 0, 2);
			m_textbox.MaxLength = MAX_GROUPLAYER_NAME;
			m_textbox.Visibility = Visibility.Collapsed;

			m_grid.VerticalAlignment = VerticalAlignment.Top;
			RowDefinition rd = new RowDefinition();
			m_grid.RowDefinitions.Add(rd);

			// Starts at 50 pixels; SynchWidthWithTreeWidth later changes Width, while MinWidth
			// keeps the rendered column at 50 or wider.
			m_cdLabel.MinWidth = 50;
			m_cdLabel.Width = new GridLength(50);
			m_grid.ColumnDefinitions.Add(m_cdLabel);

			// Columns are addressed by index below: 0 label/textbox, 1 editable panel, 2
			// selectable panel, 3 autolabel panel, 4 filter panel.
			ColumnDefinition cdSelectedIcons = new ColumnDefinition();
			m_grid.ColumnDefinitions.Add(cdSelectedIcons);

			ColumnDefinition cdEditIcons = new ColumnDefinition();
			m_grid.ColumnDefinitions.Add(cdEditIcons);

			ColumnDefinition cdAutoLabel = new ColumnDefinition();
			m_grid.ColumnDefinitions.Add(cdAutoLabel);

			ColumnDefinition cdFilter = new ColumnDefinition();
			m_grid.ColumnDefinitions.Add(cdFilter);

			m_grid.Children.Add(m_label);
			Grid.SetColumn(m_label, 0);

			// This virtual call runs during the base constructor, so an override sees the derived
			// class's field initializers but not anything set in its constructor body.
			if (AllowsRenaming)
			{
				m_grid.Children.Add(m_textbox);
				Grid.SetColumn(m_textbox, 0);
			}

			m_panelEditable = new StackPanel();
			m_panelEditable.Margin = new Thickness(1, 3, 3, 1);
			m_grid.Children.Add(m_panelEditable);
			Grid.SetColumn(m_panelEditable, 1);

			// Create a panel for the "selectable" icons
			m_panelSelectable = new StackPanel();
			m_panelSelectable.Margin = new Thickness(1, 3, 3, 1);
			m_grid.Children.Add(m_panelSelectable);
			Grid.SetColumn(m_panelSelectable, 2);

			// Create a panel for the "autolabel" icons
			m_panelAutolabel = new Grid();
			m_panelAutolabel.VerticalAlignment = VerticalAlignment.Top;
			m_panelAutolabel.Margin = new Thickness(1, 3, 3, 1);
			m_grid.Children.Add(m_panelAutolabel);
			Grid.SetColumn(m_panelAutolabel, 3);

			// Create a panel for the "filter" icons
			m_panelFilter = new StackPanel();
			m_panelFilter.VerticalAlignment = VerticalAlignment.Top;
			m_panelFilter.Margin = new Thickness(1, 3, 3, 1);
			m_grid.Children.Add(m_panelFilter);
			Grid.SetColumn(m_panelFilter, 4);

			// Child order sets the left-to-right layout: the labels and checkbox, then the
			// swatches, then the name grid.
			StackPanel sp = new StackPanel();
			sp.Orientation = Orientation.Horizontal;
			sp.Children.Add(m_lblZoomLayerHidden);
			sp.Children.Add(m_lblVisExprLayerHidden);
			sp.Children.Add(m_checkBox);
			this.Children.Add(sp);
			this.Children.Add(m_spSwatches);
			this.Children.Add(m_grid);

			// Events
			m_checkBox.Checked += CheckBox_Checked;
			m_checkBox.Unchecked += CheckBox_Unchecked;
			// A tunnelling preview handler, so a subclass sees the click before the checkbox
			// toggles.
			m_checkBox.PreviewMouseDown += SubControl_PreviewMouseDown;
			Loaded += SimpleCheckedNode_Loaded;
		}

		/// <summary>
		/// False keeps the textbox out of the grid entirely.
		/// </summary>
		public virtual bool AllowsRenaming
		{
			get { return false; }
		}

		public virtual bool DoubleClickToExpandCollapse
		{
			get { return false; }
		}

		public virtual void SubControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		public virtual void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
		}

		public virtual void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
		}

		void SimpleCheckedNode_Loaded(object sender, RoutedEventArgs e)
		{
			SynchWidthWithTreeWidth();
		}

		/// <summary>
		/// Widens or narrows column 0 so the node ends at the tree's viewport edge. With a viewport
		/// of 300, an ActualWidth of 250 and the node starting 40 pixels into the tree, move is
		/// 300-250-40 = 10, and a 50-pixel column becomes 60. A negative result leaves the width
		/// unchanged.
		/// </summary>
		public void SynchWidthWithTreeWidth()
		{
			
			// A hidden node has no usable layout, and TransformToAncestor needs the node to be in
			// the tree's visual subtree.
			if (IsVisible == false)
				return;

            TreeViewItem parentTreeViewItem = this.Parent as TreeViewItem;
			LcLayerTree tree = ParentTree;

			double move = tree.ScrollViewer.ViewportWidth - this.ActualWidth;
			Point transform = this.TransformToAncestor(tree).Transform(new Point(0, 0));
			move -= transform.X;

			// set the label width, label column is the first.
			double newWidth = m_cdLabel.Width.Value + move;
			if (newWidth >= 0)
			{
				m_cdLabel.Width = new GridLength(newWidth);
			}

			// Forces measure and arrange now, so that ActualWidth and offsets are current before
			// the child nodes below compute their own widths.
			this.UpdateLayout();

			// The node is a TreeViewItem header, so its Parent is that item; every entry in Items
			// must be a TreeViewItem, or the cast throws.
			if (parentTreeViewItem != null)
			{
				if (parentTreeViewItem.HasItems)
				{
					foreach (object o in parentTreeViewItem.Items)
					{
						SimpleCheckedNode checkBox = ((TreeViewItem)o).Header as SimpleCheckedNode;
						if (checkBox != null)
						{
							checkBox.SynchWidthWithTreeWidth();
						}
					}
				}
			}
		}

		public Label Label
		{
			get { return m_label; }
		}

        // Used to style Info Tile nodes
        public bool IsBold
        {
            get { return m_label.FontWeight == FontWeights.Bold; }
            set { m_label.FontWeight = value ? FontWeights.Bold : FontWeights.Normal; }
        }

		/// <summary>
		/// WPF Label treats an underscore as an access-key marker, so "a_b" is stored as "a__b" to
		/// show literally; null becomes "". Returns the stored, escaped text.
		/// </summary>
		public string SetText(string s)
		{
			string sLabel = null;
			m_label.Content = null;
			if (m_label != null)
			{
				if (s != null)
				{
					sLabel = s.Replace("_", "__"); // can't have just a single "_", so we replace it with double to make the control work.
				}
				else
				{
					sLabel = "";
				}

				m_label.Content = sLabel;
			}
			return sLabel;
		}

		public void SetSelected(bool isSelected)
		{
			m_bIsSelected = isSelected;
			UpdateLabelColor();
		}

		/// <summary>
		/// A null (indeterminate) checkbox state reads as false.
		/// </summary>
		public bool IsVisibleChecked
		{
			get
			{
				if (m_checkBox.IsChecked != null)
				{
					return (bool)m_checkBox.IsChecked;
				}

				return false;
			}

			set { m_checkBox.IsChecked = value; }
		}

		public bool IsCheckBoxEnabled
		{
			get { return m_checkBox.IsEnabled; }
			set { m_checkBox.IsEnabled = value; }
		}

        public StackPanel SwatchesPanel
        {
            get { return m_spSwatches; }
        }

		/// <summary>
		/// Selected nodes use the active-caption text brush and others use the window text brush;
		/// subclasses can override.
		/// </summary>
		protected virtual void UpdateLabelColor()
		{
			if (m_bIsSelected)
			{
				m_label.Foreground = SystemColors.ActiveCaptionTextBrush;
			}
			else
			{
				m_label.Foreground = SystemColors.WindowTextBrush;
			}
		}

		/// <summary>
		/// A null bitmap gives null; otherwise the bitmap is converted to a BitmapSource and
		/// wrapped without an automation id.
		/// </summary>
		protected static UIElement GetSwatchElement(System.Drawing.Bitmap bitmap)
		{
			if (bitmap != null)
			{
				return GetSwatchElement(WpfMedia.BitmapToBitmapSource(bitmap), null);
			}

			return null;
		}

        /// <summary>
        /// Returns null when the bitmap is null or when cropping yields no BitmapSource.
        /// </summary>
        protected static UIElement GetCroppedSwatchElement(System.Drawing.Bitmap bitmap, int width, int height)
        {
            if (bitmap != null)
            {
                BitmapSource bitmapSource = WpfMedia.GetCroppedBitmap(bitmap, width, height);
                if(bitmapSource  != null ) {
                    return GetSwatchElement(bitmapSource);
                }
            }

            return null;
        }

        /// <summary>
        /// The URI can be relative or absolute; UriSource must be set between BeginInit and EndInit
        /// for the image to load.
        /// </summary>
        public static UIElement GetSwatchElement(string imageURI, string automationId = null)
        {
		    BitmapImage bitmapImage = new BitmapImage();
		    bitmapImage.BeginInit();
		    bitmapImage.UriSource = new Uri(imageURI, UriKind.RelativeOrAbsolute);
		    bitmapImage.EndInit();
		    return GetSwatchElement(bitmapImage, automationId);
		}

		/// <summary>
		/// Gets a wrapped (or at least that's what we call it) UIElement that contains the swatch
		/// In the old UX this was just the content image source. In the new UX it is a UIElement that contains
		/// the image and provides automation support.
		/// </summary>
		/// <param name="bs"></param>
		/// <param name="automationId"></param>
		/// <returns></returns>
        protected static UIElement GetSwatchElement(BitmapSource bs, string automationId = null)
		{
			Image image = new Image();
            image.Source = bs;

            UIElement wrapper = null;

            // The button form has a fixed 36x24 size, a transparent border and no automation
            // binding.
            if (m_showSwatchAsButton) {
				wrapper = new Button();
				((Button)wrapper).BorderBrush = Brushes.Transparent;
                ((Button)wrapper).Width = 36;
				((Button)wrapper).Height = 24;
				((Button)wrapper).Margin = new Thickness(1);
				((Button)wrapper).Content = image;
            }
            else {
                wrapper = new StackPanel();
                ((StackPanel)wrapper).Children.Add(image);

				// The binding looks up the nearest StackPanel ancestor, which is the wrapper
				// itself, so the helper text follows whatever Tag the wrapper later gets. The
				// empty catch still returns the wrapper if setting up automation fails.
				if (RunTimeConditionalCodeInfo.NewUx)
				{
					try
					{
						// Bind the swatch to the panel's tag so that we always have something for screen readers and control spy to say about it.
						image.SetBinding(AutomationProperties.HelpTextProperty,
							new Binding("Tag") {RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(StackPanel), 1)});

						if (automationId != null)
						{
							image.SetValue(AutomationProperties.AutomationIdProperty, automationId);
						}
					}
					catch
					{
					}
				}
			}

			return wrapper;
		}

		/// <summary>
		/// Searches the visual ancestors only while the cache is null; once a tree is found it is
		/// not looked up again.
		/// </summary>
		private LcLayerTree ParentTree
		{
			get
			{
				if (m_parentTree == null)
				{
					m_parentTree = VisualTreeHelperEx.FindVisualAncestorByType<LcLayerTree>(this);
				}

				return m_parentTree;
			}
		}
	}
}
