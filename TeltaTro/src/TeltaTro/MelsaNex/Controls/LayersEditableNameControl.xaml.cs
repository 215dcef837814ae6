using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TeltaTro.MelsaNex.ViewModels.Layers;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Name of a layer list row that turns into a text box for renaming. Its DataContext is the
    /// row's LayersItemVM. When the tree starts an edit (IsEditing) the selected, editable row
    /// shows the text box; Enter or leaving the box applies, Escape cancels, and the tree can ask
    /// to finish (IsFinishingPendingEdit). The end raises LayerNameEditEnd with a
    /// Tuple&lt;LayersItemVM, bool apply, string name&gt; as OriginalSource.
    /// </summary>
    public partial class LayersEditableNameControl : UserControl
    {
        private bool _editing;

        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
            "IsEditing", typeof(bool), typeof(LayersEditableNameControl), new FrameworkPropertyMetadata(false, OnIsEditingChanged));

        public static readonly DependencyProperty IsFinishingPendingEditProperty = DependencyProperty.Register(
            "IsFinishingPendingEdit", typeof(bool), typeof(LayersEditableNameControl), new FrameworkPropertyMetadata(false, OnIsFinishingPendingEditChanged));

        public static readonly RoutedEvent LayerNameEditEndEvent = EventManager.RegisterRoutedEvent(
            "LayerNameEditEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LayersEditableNameControl));

        public LayersEditableNameControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        public bool IsFinishingPendingEdit
        {
            get { return (bool)GetValue(IsFinishingPendingEditProperty); }
            set { SetValue(IsFinishingPendingEditProperty, value); }
        }

        public event RoutedEventHandler LayerNameEditEnd
        {
            add { AddHandler(LayerNameEditEndEvent, value); }
            remove { RemoveHandler(LayerNameEditEndEvent, value); }
        }

        private LayersItemVM ViewModel => DataContext as LayersItemVM;

        /// <summary>
        /// The text follows the view model's NameBinding, or its Name when it has none.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LayersItemVM viewModel = ViewModel;
            if (viewModel?.NameBinding != null)
            {
                textBlockName.SetBinding(TextBlock.TextProperty, viewModel.NameBinding);
            }
            else
            {
                textBlockName.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            }
        }

        private static void OnIsEditingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LayersEditableNameControl control = (LayersEditableNameControl)d;
            LayersItemVM viewModel = control.ViewModel;
            // Only the selected row that allows editing starts; the tree allows one such row.
            if ((bool)e.NewValue && !control._editing && viewModel != null && viewModel.IsSelected && viewModel.CanEdit)
            {
                control.BeginEdit(viewModel);
            }
        }

        private static void OnIsFinishingPendingEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LayersEditableNameControl control = (LayersEditableNameControl)d;
            if ((bool)e.NewValue && control._editing)
            {
                control.EndEdit(true);
            }
        }

        private void BeginEdit(LayersItemVM viewModel)
        {
            _editing = true;
            textBoxName.Text = viewModel.Name;
            textBlockName.Visibility = Visibility.Collapsed;
            textBoxName.Visibility = Visibility.Visible;
            textBoxName.Focus();
            textBoxName.SelectAll();
        }

        private void EndEdit(bool apply)
        {
            if (!_editing)
            {
                return;
            }

            _editing = false;
            textBoxName.Visibility = Visibility.Collapsed;
            textBlockName.Visibility = Visibility.Visible;

            Tuple<LayersItemVM, bool, string> result = Tuple.Create(ViewModel, apply, textBoxName.Text);
            RaiseEvent(new RoutedEventArgs(LayerNameEditEndEvent, result));
        }

        private void TextBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                EndEdit(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                EndEdit(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// As in the element tree, a focus loss while the pointer is over the box does not end the
        /// edit; otherwise the new name is kept.
        /// </summary>
        private void TextBoxName_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!textBoxName.IsMouseOver)
            {
                EndEdit(true);
            }
        }
    }
}
