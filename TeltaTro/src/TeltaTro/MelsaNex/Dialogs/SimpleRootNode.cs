/*
 * Builds a root tree-node header whose grid has a left icon column, a name column holding a label
 * or an edit textbox, and a right icon column. Rename works as a cycle: BeginEdit swaps the label
 * for the textbox and subscribes key and focus handlers. Enter or losing focus applies the text
 * through ProcessEditedName, Escape discards it, and EndEdit unsubscribes and restores the label.
 * Both edit methods read LcView, so it must be set first. SetText and GetText escape and unescape
 * underscores so the label shows them literally, and on load the name column is stretched to the
 * tree's viewport.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using landetia.Properties;

namespace TeltaTro.MelsaNex.Dialogs
{
	public class SimpleRootNode : StackPanel
	{
		/// <summary>
		/// The rename textbox accepts at most 89 characters.
		/// </summary>
		private static int LC_MAXWINDOWTITLE = 89;
		protected Label m_label;
		protected TextBox m_textbox;
		protected Grid m_grid = new Grid();
		protected ColumnDefinition m_cdLabel = new ColumnDefinition();
		protected ColumnDefinition m_cdLeftIcon = new ColumnDefinition();
		protected bool m_editing;
		/// <summary>
		/// One effect instance is created lazily and shared by all nodes.
		/// </summary>
		protected static DropShadowEffect _glowEffect;
		protected StackPanel m_panelIcons;
		protected StackPanel m_panelIconsLeft;
		private LcLayerTree m_parentTree;
        private ILcView m_view;

		public SimpleRootNode()
		{
			Init("Here's some text.");
		}

		public SimpleRootNode(string s)
		{
			Init(s);
		}

		/// <summary>
		/// Selected nodes use the active-caption text brush and others use the window text brush.
		/// </summary>
		public virtual void SetSelected(bool isSelected)
		{
			if (isSelected)
			{
				m_label.Foreground = SystemColors.ActiveCaptionTextBrush;
			}
			else
			{
				m_label.Foreground = SystemColors.WindowTextBrush;
			}
		}

		protected void Init(string s)
		{
			Orientation = Orientation.Horizontal;
			m_label = new Label();
			m_label.Content = s;
			m_grid.VerticalAlignment = VerticalAlignment.Top;
			RowDefinition rd = new RowDefinition();
			m_grid.RowDefinitions.Add(rd);

			// The left icon column is added first, so the label and textbox sit in column 1 and
			// the icons in column 2.
			m_grid.ColumnDefinitions.Add(m_cdLeftIcon);

			m_cdLabel.MinWidth = 50;
			m_cdLabel.Width = new GridLength(50);
			m_grid.ColumnDefinitions.Add(m_cdLabel);

			ColumnDefinition cdIcons = new ColumnDefinition();
			m_grid.ColumnDefinitions.Add(cdIcons);

			m_panelIconsLeft = new StackPanel();
			m_panelIconsLeft.Margin = new Thickness(1);
			m_grid.Children.Add(m_panelIconsLeft);
			Grid.SetColumn(m_panelIconsLeft, 0);

			m_grid.Children.Add(m_label);
			Grid.SetColumn(m_label, 1);

			m_textbox = new TextBox();
			m_textbox.MaxLength = LC_MAXWINDOWTITLE;
			m_textbox.Visibility = Visibility.Collapsed;
			m_grid.Children.Add(m_textbox);
			Grid.SetColumn(m_textbox, 1);

			m_panelIcons = new StackPanel();
			m_panelIcons.Margin = new Thickness(1, 3, 3, 1);
			m_grid.Children.Add(m_panelIcons);
			Grid.SetColumn(m_panelIcons, 2);

			this.Children.Add(m_grid);

			Loaded += SimpleRootNodeLoaded;
		}
		
        // Used to style Info Tile nodes
        public bool IsBold
        {
            get { return m_label.FontWeight == FontWeights.Bold; }
            set { m_label.FontWeight = value ? FontWeights.Bold : FontWeights.Normal; }
        }

        public ILcView LcView
        {
            get { return m_view; }
            set { m_view = value; }
        }

		/// <summary>
		/// Requires LcView to be set. Turns off the layer container's navigation-key handling while
		/// the user types; EndEdit turns it back on.
		/// </summary>
		public void BeginEdit()
		{
			LcView.LcLayerContainer.HandleNavigationKeys = false;
			m_editing = true;

			m_label.Visibility = Visibility.Collapsed;
			m_textbox.Visibility = Visibility.Visible;
			m_textbox.LostFocus += m_textbox_LostFocus;
			m_textbox.LostKeyboardFocus += m_textbox_LostKeyboardFocus;
			m_textbox.KeyDown += m_textbox_KeyDown;

			// GetText unescapes underscores, so the user edits the text as it appears on screen.
			m_textbox.Text = GetText();
			m_textbox.Focus();
			m_textbox.SelectAll();
			m_textbox.IsEnabled = true;
			m_textbox.AcceptsReturn = false;
		}

		public void EndEdit()
		{
			// The guard lets EndEdit run only once per edit. Handlers are removed and m_editing is
			// cleared before the textbox collapses, so the focus loss this causes does not
			// re-enter.
			if (m_editing)
			{
				LcView.LcLayerContainer.HandleNavigationKeys = true;
				m_editing = false;
				m_textbox.LostFocus -= m_textbox_LostFocus;
				m_textbox.LostKeyboardFocus -= m_textbox_LostKeyboardFocus;
				m_textbox.KeyDown -= m_textbox_KeyDown;

				m_label.Visibility = Visibility.Visible;
				m_textbox.Visibility = Visibility.Collapsed;

				LcLayerTree tree = VisualTreeHelperEx.FindVisualAncestorByType<LcLayerTree>(this);

				if (tree != null)
				{
					// move focus back to tree.
					Keyboard.Focus(tree.SelectedItem as SimpleRootNode);
				}
			}
		}

		private void m_textbox_LostFocus(object sender, RoutedEventArgs e)
		{
			HandleLostFocusEvents();
		}

		private void m_textbox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			HandleLostFocusEvents();
		}

		/// <summary>
		/// Both focus events lead here, and the m_editing check keeps the second one from applying
		/// the name again. Focus loss while the pointer is still over the textbox is ignored.
		/// </summary>
		private void HandleLostFocusEvents()
		{
			if (m_editing && m_textbox != null && m_textbox.IsMouseOver == false)
			{
				// don't blow away changes because the user clicked another tree node while editing.
				// editing (and renaming) should only end if the user clicks on something else.
				ProcessEditedName(true);
			}
		}

		/// <summary>
		/// Return applies the edit and Escape cancels it, and only for key events raised by a
		/// TextBox while editing is active.
		/// </summary>
		private void m_textbox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Source is TextBox)
			{
				if (e.Key == Key.Return)
				{
					if (m_editing)
					{
						ProcessEditedName(true);
					}
				}
				else if (e.Key == Key.Escape)
				{
					if (m_editing)
					{
						ProcessEditedName(false);
					}
				}
			}
		}

		/// <summary>
		/// Virtual so subclasses can act on the new name; the base class only stores it in the
		/// label and ends editing.
		/// </summary>
		public virtual void ProcessEditedName(bool apply)
		{
			// apply will be true unless the user pressed escape
			if (apply)
			{
				SetText(m_textbox.Text);
			}
			EndEdit();
		}

		/// <summary>
		/// Undoes SetText's escaping, so "a__b" reads as "a_b"; null or non-string content gives
		/// "".
		/// </summary>
		public string GetText()
		{
			if (m_label != null)
			{
				if (m_label.Content != null)
				{
					if (m_label.Content is string)
					{
						return (m_label.Content as string).Replace("__", "_");
					}
				}
			}

			return "";
		}

		/// <summary>
		/// Doubles each underscore so the Label shows it literally instead of treating it as an
		/// access key. Null becomes "", and the stored text is returned.
		/// </summary>
		public string SetText(string s)
		{
			string sLabel = null;
			if (m_label != null)
			{
				if (s != null)
				{
					sLabel = s.Replace("_", "__");
				}
				else
				{
					sLabel = "";
				}

				m_label.Content = sLabel;
			}

			return sLabel;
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
		/// Senders that are not UIElements are ignored; hiding the glow clears the effect entirely.
		/// </summary>
		private void SetGlowVisibility(object sender, bool showEffect)
		{
			UIElement el = sender as UIElement;

            if (el != null) {
                if (showEffect) {
                    if (_glowEffect == null) {
                        _glowEffect = new DropShadowEffect();
                        _glowEffect.ShadowDepth = 1;
                        _glowEffect.BlurRadius = 6;
                    }

                    el.Effect = _glowEffect;
                }
                else {
                    el.Effect = null;
                }
            }

		}

		/// <summary>
		/// Uses the same calculation as the checked node's method: viewport width minus ActualWidth
		/// minus the node's horizontal offset is added to the name column's width unless the sum is
		/// negative. It returns when no tree ancestor exists and does not update child items.
		/// </summary>
		public void SynchWidthWithTreeWidth()
		{
			if (IsVisible)
			{
				LcLayerTree tree = ParentTree;

				if (tree is null)
				{
					return;
				}

				double move = tree.ScrollViewer.ViewportWidth - this.ActualWidth;
				Point transform = this.TransformToAncestor(tree).Transform(new Point(0, 0));
				move -= transform.X;

				// set the label width, label column is the first.
				double newWidth = m_cdLabel.Width.Value + move;
				if (newWidth >= 0)
				{
					m_cdLabel.Width = new GridLength(newWidth);
				}

				this.UpdateLayout();
			}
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

		/// <summary>
		/// Virtual so subclasses can add work on load; the base version only synchronises the
		/// width.
		/// </summary>
		protected virtual void SimpleRootNodeLoaded(object sender, RoutedEventArgs e)
		{
			SynchWidthWithTreeWidth();
		}
	}
}
