/*
 * A WPF content control that must be a direct visual child of a DesignerCanvas. It turns mouse and
 * touch input on itself into canvas selection changes, drag and resize snapshots, and routed
 * change events for that canvas. On mouse down it updates the selection, and when a border or
 * resize thumb is hit it records the size and position of every selected item; the drag thumb and
 * resize handlers later compare against those records to raise moved and resize events. The border
 * pen and background brush are held privately and drawn into the FrameStyles collection, which is
 * rebuilt whenever they, the edge mode or the actual size change. Dependency property changes
 * become typed DesignerItemChanged events that bubble to listeners.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controls;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Template parts found by name at run time, in the Loaded handler and in ScaleFrameDecorator;
    /// if a template lacks one, the lookup returns null and that feature does nothing.
    /// </summary>
    [TemplatePart(Name = "PART_DragThumb", Type = typeof(DragThumb))]
    [TemplatePart(Name = "PART_FrameDecorator", Type = typeof(Control))]
    [TemplatePart(Name = "PART_TempFrameBorder", Type = typeof(Control))]
    [TemplatePart(Name = "PART_ContentPresenter", Type = typeof(ContentPresenter))]
	public class DesignerItem : ContentControl, ISelectable, INotifyPropertyChanged, IDisposable
    {
		/// <summary>
		/// Changes to this property reach OnPropertyChanged, which raises
		/// DesignerItemIsSelectedChanged.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));

		public static readonly DependencyProperty IsDragDisabledProperty = DependencyProperty.Register("IsDragDisabled", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// The default is MouseDownResizeCursorDim (5); touch input raises it to
        /// TouchDownResizeCursorDim (14) so resize handles are easier to hit with a finger.
        /// </summary>
        public static readonly DependencyProperty ResizeCursorDimProperty = DependencyProperty.RegisterAttached("ResizeCursorDim", typeof(int), typeof(DesignerItem), new FrameworkPropertyMetadata(MouseDownResizeCursorDim));
        /// <summary>
        /// Set on the content's root visual, not on the item; DesignerItemLoaded reads it there and
        /// uses it to replace the drag thumb's template.
        /// </summary>
        public static readonly DependencyProperty DragThumbTemplateProperty = DependencyProperty.RegisterAttached("DragThumbTemplate", typeof(ControlTemplate), typeof(DesignerItem), null);
        public static readonly DependencyProperty IsDragHiddenProperty = DependencyProperty.RegisterAttached("IsDragHidden", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Registered without metadata, so it defaults to 0.0; the BorderPen setter sets it to the
        /// negative pen thickness.
        /// </summary>
        public static readonly DependencyProperty BorderMarginProperty = DependencyProperty.RegisterAttached("BorderMargin", typeof(double), typeof(DesignerItem), null);
        public static readonly DependencyProperty ItemNameProperty = DependencyProperty.RegisterAttached("ItemName", typeof(string), typeof(DesignerItem), new FrameworkPropertyMetadata(""));
        public static readonly DependencyProperty HasRotatableContentProperty = DependencyProperty.RegisterAttached("HasRotatableContent", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));
        private bool _disposed;
        private double _rotationAngle;
        /// <summary>
        /// Set by SizeChanged once the item is loaded, and cleared on each mouse down and by
        /// RaiseResizeEvent, so a size change is reported at most once.
        /// </summary>
        public bool DidResize { get; set; }
        /// <summary>
        /// Stored in WPF pixels. SaveCurrentSize reads the size in inches and converts it back to
        /// pixels.
        /// </summary>
        public Size PreResizeSize { get; set; }
        public static readonly DependencyProperty IsTouchOverProperty = DependencyProperty.RegisterAttached("IsTouchOver", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));


        private DragThumb _dragThumb;
        public static readonly RoutedEvent DesignerItemChangedEvent = EventManager.RegisterRoutedEvent("DesignerItemChanged", RoutingStrategy.Bubble, typeof(DesignerCanvasRoutedEventHandler), typeof(DesignerItem));

        /// <summary>
        /// Canvas position recorded when a drag or resize starts; it becomes the old position in
        /// moved and resize events.
        /// </summary>
        private Point _dragStartPosition;
        private bool _enableResizing;
        /// <summary>
        /// Null means no aspect constraint; a value is read as height divided by width by
        /// AdjustMinDimensions.
        /// </summary>
        private double? _aspectRatio;
        /// <summary>
        /// The pen the user chose, kept while the border is hidden; _wpfPen is the pen actually
        /// applied, which may be the transparent pen.
        /// </summary>
        private WpfPen _borderPen;
        /// <summary>
        /// True only while ShowBorder runs, so the BorderPen setter can tell hiding or showing
        /// apart from a real pen change.
        /// </summary>
        private bool _changingBorderVisibility;

        public static readonly DependencyProperty FrameStylesProperty = DependencyProperty.RegisterAttached("FrameStyles", typeof(ObservableCollection<VisualHost>), typeof(DesignerItem));
        /// <summary>
        /// Started with the current Height when a border or resize thumb is pressed, then asked on
        /// each mouse move whether a height-changing event is due.
        /// </summary>
        private HeightChangeTracker _heightChangeTracker = new HeightChangeTracker();
        private WpfPen _wpfPen;
        private WpfBrush _wpfBrush;
        /// <summary>
        /// Uniform scale for the frame decorator; 1 means unscaled.
        /// </summary>
        private double _frameDecoratorScale = 1;

        /// <summary>
        /// Makes the theme look up this control's default style by its own type instead of
        /// ContentControl's.
        /// </summary>
        static DesignerItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignerItem),
                new FrameworkPropertyMetadata(typeof(DesignerItem)));
        }

        /// <summary>
        /// Resizing is enabled and the edge mode is left unspecified until a frame-style edge mode
        /// is pushed in through OnEdgeModeChanged.
        /// </summary>
        public DesignerItem()
        {
            Loaded += DesignerItemLoaded;
            SizeChanged += OnRenderSizeChanged;

            Focusable = false;
            BorderMargin = 0;
            EnableResizing = true;
            FrameStyleEdgeMode = EdgeMode.Unspecified;
        }

        /// <summary>
        /// The finalizer path only marks the item disposed; handlers and content are released only
        /// through Dispose().
        /// </summary>
        ~DesignerItem()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its body once. The managed branch unhooks the load and size handlers and the
        /// content's change event, drops the height tracker, disposes the content if it is
        /// disposable, and clears Content.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Loaded -= DesignerItemLoaded;
                    SizeChanged -= OnRenderSizeChanged;

                    if (Content is INotifyFrameContentChanged contentChanged)
                    {
                        contentChanged.FrameContentChanged -= OnFrameContentChanged;
                    }

                    _heightChangeTracker = null;

                    (Content as IDisposable)?.Dispose();
                    Content = null;
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Disposes the content and then runs the full Dispose path, which also unhooks handlers
        /// and clears Content.
        /// </summary>
        public void Destroy()
        {
            (Content as IDisposable)?.Dispose();
            Dispose();
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The stored angle is kept positive while the transform gets its negation; setting 30
        /// gives RotateTransform.Angle = -30. Changes under 0.1 degrees are ignored, so 0 to 0.05
        /// does nothing. An existing RotateTransform is reused; any other RenderTransform is
        /// replaced by a new one.
        /// </summary>
        public double RotationAngle
        {
            get => _rotationAngle;
            set
            {
                if (Math.Abs(_rotationAngle - value) < 0.1)
                {
                    return;
                }
                _rotationAngle = value;
                var rotateTransform = (RenderTransform as RotateTransform) ?? new RotateTransform(-value);
                rotateTransform.Angle = -value;
                RenderTransform = rotateTransform;
                NotifyPropertyChanged("RotationAngle");
            }
        }

        /// <summary>
        /// Each assignment creates a fresh ScaleTransform, even for an unchanged value.
        /// DesignerItemLoaded applies it again, because the template may not exist yet when this is
        /// set.
        /// </summary>
        public double FrameDecoratorScale
        {
            get => _frameDecoratorScale;
            set
            {
                _frameDecoratorScale = value;

                // I would have expected to be able to bind the the decorator's layout transform to FrameDecoratorScale
                // but for some reason the binding doesn't work. So instead, I find the decorator in the template here and apply the transform
                ScaleFrameDecorator();
            }
        }

        /// <summary>
        /// Only OnContentChanged writes this; Reset reads it to decide whether to zero the
        /// rotation.
        /// </summary>
        public bool HasRotatableContent
        {
            get { return (bool)GetValue(HasRotatableContentProperty); }
            private set { SetValue(HasRotatableContentProperty, value); }
        }

        /// <summary>
        /// Content is rotatable only if it is an IFrame reporting CanRotate. The change event is
        /// moved from the old content to the new, so only the current content can trigger updates.
        /// ShowTempFrameBorder is re-announced because it depends on the content.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            var frameContent = newContent as IFrame;
            HasRotatableContent = frameContent != null && frameContent.CanRotate;

            if (oldContent is INotifyFrameContentChanged oldContentChanged)
            {
                oldContentChanged.FrameContentChanged -= OnFrameContentChanged;
            }

            if (newContent is INotifyFrameContentChanged newContentChanged)
            {
                newContentChanged.FrameContentChanged += OnFrameContentChanged;
            }

            NotifyPropertyChanged("ShowTempFrameBorder");

            base.OnContentChanged(oldContent, newContent);
        }

        /// <summary>
        /// Events from anything other than the current content are ignored. A sender that is not a
        /// ContentControl becomes null, so it matches only when Content is null.
        /// </summary>
        private void OnFrameContentChanged(object sender, FrameContentChangedEventArgs args)
        {
            var contentControl = sender as ContentControl;

            if (Content != contentControl)
            {
                return;
            }

            // Only clearing or redrawing content can change whether the frame counts as empty, so
            // only those two event types refresh the temporary border.
            switch (args.EventType)
            {
                case FrameContentChangedEventType.ContentCleared:
                case FrameContentChangedEventType.InvalidateVisual:
                    NotifyPropertyChanged("ShowTempFrameBorder");
                    break;
            }
        }

        /// <summary>
        /// True when the item would otherwise be invisible: the border pen is absent or
        /// transparent, the background is absent or Brushes.Transparent, and there is no content or
        /// the IFrame content is empty. Non-null content that is not an IFrame always gives false.
        /// </summary>
        public bool ShowTempFrameBorder
        {
            get
            {
                bool borderIsTransparent = PersistedBorderBrush == null ||
                                           PersistedBorderBrush.Equals(WpfPen.TransparentPen);
                bool backgroundIsTransparent =
                    Background == null || Background.Equals(Brushes.Transparent);

                if (!(Content is IFrame frameContent))
                {
                    return (Content == null 
                            && borderIsTransparent
                            && backgroundIsTransparent);
                }

                return (frameContent.IsEmpty
                        && borderIsTransparent
                        && backgroundIsTransparent);
            }
        }

        /// <summary>
        /// FindName with this item as templated parent; before the template is applied Template is
        /// null and nothing happens.
        /// </summary>
        private void ScaleFrameDecorator()
        {
            var framePresenter = Template?.FindName("PART_FrameDecorator", this) as Control;
            if (framePresenter != null)
            {
                framePresenter.LayoutTransform = new ScaleTransform(_frameDecoratorScale, _frameDecoratorScale);
            }
        }

        /// <summary>
        /// Static accessors for the DragThumbTemplate attached property, which content visuals use
        /// to supply their own thumb template.
        /// </summary>
        public static ControlTemplate GetDragThumbTemplate(UIElement element)
        {
            return (ControlTemplate)element.GetValue(DragThumbTemplateProperty);
        }

        public static void SetDragThumbTemplate(UIElement element, ControlTemplate value)
        {
            element.SetValue(DragThumbTemplateProperty, value);
        }

        /// <summary>
        /// A touch switches the item to the larger touch handle size and marks it touch-over until
        /// a mouse press with no touches resets it.
        /// </summary>
        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            base.OnPreviewTouchDown(e);
            ResizeCursorDim = TouchDownResizeCursorDim;
            IsTouchOver = true;
        }

        private const int MouseDownResizeCursorDim = 5;
        private const int TouchDownResizeCursorDim = 14;


        /// <summary>
        /// Records the click count for the drag thumb handlers and clears DidResize before anything
        /// else. With Ctrl or Shift it toggles this item in the selection; without them it selects
        /// only this item, unless it is already selected, so a multi-selection can be dragged as a
        /// group. A press on a border or resize thumb then records sizes and positions for the
        /// whole selection and opens a Resize change group.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            MostRecentClickCount = e.ClickCount;

            var designer = this.GetDesignerCanvas();
            this.DidResize = false;

            // A mouse press with no touch over the item returns to mouse-sized handles.
            if (!AreAnyTouchesOver)
            {
                ResizeCursorDim = MouseDownResizeCursorDim;
                IsTouchOver = false;
            }

            if (designer != null)
            {
                try
                {
                    // Either Ctrl or Shift, alone or together, counts as the toggle modifier.
                    if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != ModifierKeys.None)
                    {
                        if (this.IsSelected)
                        {
                            // While a TextBox has keyboard focus, modifier clicks do not deselect,
                            // so clicks during text editing keep the item selected.
                            TextBox activeTextBox = Keyboard.FocusedElement as TextBox;
                            if (activeTextBox == null)
                            {
                                designer.RemoveDesignerItemFromSelection(this);
                            }
                        }

                        else
                        {
                            designer.AddDesignerItemToSelection(this);
                            designer.GrabKeyboardFocus();
                        }
                    }

                    else
                    {
                        // A plain click on an unselected item replaces the whole selection and
                        // moves keyboard focus to the canvas.
                        if (!this.IsSelected)
                        {
                            designer.SetDesignerItemSelection(this);
                            designer.GrabKeyboardFocus();
                        }
                    }
                }

                catch (ArgumentException)
                {
                }
            }

            // Resize preparation only happens when the left button is down on an already selected
            // item, which the selection code above may have just made it.
            if (e.LeftButton == MouseButtonState.Pressed && this.IsSelected)
            {
                var border = e.OriginalSource as Border;
                var rThumb = e.OriginalSource as ResizeThumb;
                if (border != null || rThumb != null)
                {
                    _heightChangeTracker.Start(Height);
                    this.SetDragStartSizes();
                    this.SetDragStartPositions();
                    // endGroup is false so the change group stays open until the resize ends and
                    // the canvas raises its resize event.
                    this.RaisePropertyChangingEventsForSelection(DesignerCanvasPropertyChangingType.Resize, endGroup: false);
                }
            }

            // Left unhandled so the press still reaches the drag and resize thumbs inside the
            // template.
            e.Handled = false;
        }

        /// <summary>
        /// A value of 2 makes both drag thumb handlers skip their work, so a double click is not
        /// treated as a move.
        /// </summary>
        private int MostRecentClickCount { get; set; }

        /// <summary>
        /// Gates the IsDragDisabled setter, drag thumb hit-testing, Alt-click activation and
        /// double-click activation.
        /// </summary>
        public bool CanDisableDrag { get; set; }

		/// <summary>
		/// The CLR setter ignores writes unless CanDisableDrag is true, and when it accepts one it
		/// also turns the drag thumb's hit-testing on or off.
		/// </summary>
		public bool IsDragDisabled
		{
			get { return (bool)GetValue(IsDragDisabledProperty); }
			set
			{
				if (CanDisableDrag)
				{
					SetValue(IsDragDisabledProperty, value);
					this.SynchronizeDragThumb(value);
				}
			}
		}

		public int ResizeCursorDim
        {
            get { return (int)GetValue(ResizeCursorDimProperty); }
            set { SetValue(ResizeCursorDimProperty, value); }
        }

        public bool IsTouchOver
        {
            get { return (bool)GetValue(IsTouchOverProperty); }
            set { SetValue(IsTouchOverProperty, value); }
        }

        /// <summary>
        /// Modifiers must equal Alt exactly, so Alt with Ctrl does not activate. Marking the event
        /// handled keeps the release from going further.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            if (Keyboard.Modifiers == ModifierKeys.Alt && this.CanDisableDrag)
            {
                RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemActivate);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Activates on double click only when drag can be disabled but currently is not. Zoom and
        /// pan modes on the canvas suppress it. An item with no canvas parent still activates.
        /// </summary>
        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDoubleClick(e);

			if (this.CanDisableDrag && !IsDragDisabled)
			{
				var designer = this.GetDesignerCanvas();
				if (designer != null)
				{
					if (designer.IsZoomMode || designer.IsPanMode)
					{
						return;
					}
				}
	        
	            RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemActivate);	
			}
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            // Touch-driven moves switch to touch handles; the checks avoid redundant SetValue
            // calls on every move.
            if (AreAnyTouchesOver)
            {
                if (ResizeCursorDim != TouchDownResizeCursorDim)
                {
                    ResizeCursorDim = TouchDownResizeCursorDim;
                }

                if (!IsTouchOver)
                {
                    IsTouchOver = true;
                }
            }

            // While a resize started by a border or resize thumb is in progress, the tracker
            // decides from the current Height whether to raise a height-changing event, so
            // listeners need not get one per mouse move.
            if (_heightChangeTracker.Tracking() && e.LeftButton == MouseButtonState.Pressed && IsSelected)
            {
                var border = e.OriginalSource as Border;
                var rThumb = e.OriginalSource as ResizeThumb;
                if (border != null || rThumb != null)
                {
                    if (_heightChangeTracker.RaiseEvent(Height))
                    {
                        RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemHeightChanging);
                    }
                }
            }
        }

        public bool IsDragHidden
        {
            get { return (bool)GetValue(IsDragHiddenProperty); }
            set { SetValue(IsDragHiddenProperty, value); }
        }

        /// <summary>
        /// Releasing on a border or resize thumb of a selected item asks the canvas to raise resize
        /// events for every selected item, not just this one.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);

            if (IsSelected)
            {
                var thumb = e.OriginalSource as ResizeThumb;
                var border = e.OriginalSource as Border;

                if ((thumb != null || border != null) && this.GetDesignerCanvas() != null)
                {
                    this.GetDesignerCanvas().RaiseResizeEventForSelectedDesignerItems();
                }
            }
        }

        /// <summary>
        /// Forces a measure and layout pass so ActualWidth and ActualHeight show the new size, then
        /// reports it with the current canvas position. Does nothing without a parent canvas.
        /// </summary>
        public void RaiseResizeEvent()
        {
            if (this.GetDesignerCanvas() != null)
            {
                InvalidateMeasure();
                UpdateLayout();

                var position = GetItemPosition(this);
                var newSize = new System.Windows.Size(ActualWidth, ActualHeight);

                RaiseResizeEvent(newSize, position);
            }
        }

        /// <summary>
        /// Reports only when DidResize is set, and clears it first, so repeated calls after one
        /// size change give a single event. The old size and position come from PreResizeSize and
        /// _dragStartPosition, recorded at mouse down.
        /// </summary>
        public void RaiseResizeEvent(Size newSize, Point newPosition)
        {
            if (DidResize)
            {
                DidResize = false;
                DesignerItem designer = this;

                this.GetDesignerCanvas()?.RaiseDesignerCanvasChangedOnItemResizeEvent(
                    designer, 
                    designer.PreResizeSize, 
                    newSize, 
                    designer._dragStartPosition, 
                    newPosition);
            }
        }

        /// <summary>
        /// The next three methods raise the begin, end and cancel events of a selection change
        /// group on the parent canvas; without a canvas they do nothing.
        /// </summary>
        public void RaiseSelectionPropertyChangeBeginEvent()
        {
            this.GetDesignerCanvas()?.RaiseDesignerCanvasChangedEvent(DesignerCanvasEventType.DesignerCanvasSelectionPropertyChangeBegin, this);
        }

        public void RaiseSelectionPropertyChangeEndEvent()
        {
            this.GetDesignerCanvas()?.RaiseDesignerCanvasChangedEvent(DesignerCanvasEventType.DesignerCanvasSelectionPropertyChangeEnd, this);
        }

        public void RaiseSelectionPropertyChangeCancelEvent()
        {
            this.GetDesignerCanvas()?.RaiseDesignerCanvasChangedEvent(DesignerCanvasEventType.DesignerCanvasSelectionPropertyChangeCancel, this);
        }

        public void RaisePropertyChangingEvent(DesignerCanvasPropertyChangingType propertyChangingType)
        {
            this.GetDesignerCanvas()?.RaiseDesignerCanvasPropertyChangingEvent(
                DesignerCanvasEventType.DesignerCanvasItemPropertyChanging,
                propertyChangingType,
                this);
        }

        /// <summary>
        /// endGroup defaults to true. The move and resize paths pass false so the group stays open
        /// until a later end or cancel.
        /// </summary>
        public void RaisePropertyChangingEventsForSelection(DesignerCanvasPropertyChangingType propertyChangingType, bool endGroup = true)
        {
            this.GetDesignerCanvas()?.RaisePropertyChangingEventsForSelection(propertyChangingType,
                endGroup: endGroup);
        }

        /// <summary>
        /// If the content presenter is not found, the template is applied once more and the lookup
        /// retried. The presenter's first visual child is taken as the content's root; its
        /// DragThumbTemplate, if set, replaces the thumb's template, and the thumb's hit-testing is
        /// brought in line with IsDragDisabled. Scale and minimum sizes are applied whenever a
        /// template exists.
        /// </summary>
        protected void DesignerItemLoaded(object sender, RoutedEventArgs e)
        {
            if (Template != null)
            {
                var contentPresenter = Template.FindName("PART_ContentPresenter", this) as ContentPresenter;
                if (contentPresenter == null)
                {
                    this.ApplyTemplate();
                    contentPresenter = Template.FindName("PART_ContentPresenter", this) as ContentPresenter;
                }
                if (contentPresenter != null && VisualTreeHelper.GetChildrenCount(contentPresenter) > 0)
                {
                    var contentVisual = VisualTreeHelper.GetChild(contentPresenter, 0) as UIElement;
                    if (contentVisual != null)
                    {
                        _dragThumb = Template.FindName("PART_DragThumb", this) as DragThumb;
                        if (_dragThumb != null)
                        {
                            var template = GetDragThumbTemplate(contentVisual);
                            if (template != null)
                            {
                                _dragThumb.Template = template;
                            }
							SynchronizeDragThumb(IsDragDisabled);
                        }
                    }
                }

                ScaleFrameDecorator();
                AdjustMinDimensions();
            }
        }

	    /// <summary>
	    /// Disabling drag makes the thumb ignore hit-testing, so input passes through to the
	    /// content. When CanDisableDrag is false the thumb is left as it is.
	    /// </summary>
	    private void SynchronizeDragThumb(bool isDragDisabled)
	    {
		    if (_dragThumb != null)
		    {
				if (CanDisableDrag)
				{
					_dragThumb.IsHitTestVisible = !isDragDisabled;
				}
		    }
	    }

        public event DesignerCanvasRoutedEventHandler DesignerItemChanged
        {
            add { AddHandler(DesignerItemChangedEvent, value); }
            remove { RemoveHandler(DesignerItemChangedEvent, value); }
        }

        /// <summary>
        /// Bubbles from this item with the event type, so ancestors such as the canvas can listen
        /// for all item changes through one routed event.
        /// </summary>
        protected virtual void RaiseDesignerItemChangedEvent(DesignerCanvasEventType eventType)
        {
            var designerCanvasEventArgs = new DesignerCanvasEventArgs(DesignerItemChangedEvent, this, eventType);
            RaiseEvent(designerCanvasEventArgs);
        }

        /// <summary>
        /// Uses the same routed event with moved arguments. It is raised from this item even when
        /// the moved item is another selected item, so listeners must read the item from the
        /// arguments.
        /// </summary>
        protected virtual void RaiseDesignerItemMovedEvent(DesignerItem designerItem, Point oldPosition, Point newPosition)
        {
            if (designerItem != null)
            {
                var designerCanvasEventArgs = new DesignerItemMovedEventArgs(DesignerItemChangedEvent, designerItem, oldPosition, newPosition);
                RaiseEvent(designerCanvasEventArgs);
            }
        }

        /// <summary>
        /// Size changes before load are ignored, so the first layout pass is not taken for a user
        /// resize.
        /// </summary>
        protected void OnRenderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!IsLoaded)
            {
                return;
            }

            this.DidResize = true;
        }

        /// <summary>
        /// Skipped for the second press of a double click; otherwise records the position of every
        /// selected item and opens a Move change group that OnDragThumbCompleted ends or cancels.
        /// </summary>
        public void OnDragThumbStarted(object sender, DragStartedEventArgs e)
        {
            if (MostRecentClickCount != 2)    // double click
            {
                this.SetDragStartPositions();
                this.RaisePropertyChangingEventsForSelection(DesignerCanvasPropertyChangingType.Move, endGroup: false);
            }
        }

        /// <summary>
        /// Only DesignerItem entries in the canvas selection are recorded.
        /// </summary>
        private void SetDragStartPositions()
        {
            var designer = this.GetDesignerCanvas();
            if (designer != null)
            {
                var items = designer.SelectedItems.OfType<DesignerItem>();
                foreach (var item in items)
                {
                    SetDragStartPosition(designer, item);
                }
            }
        }

        /// <summary>
        /// Asks each selected item to record its own size before a resize, so a group resize can
        /// report each item's old size.
        /// </summary>
        private void SetDragStartSizes()
        {
            var designer = this.GetDesignerCanvas();
            if (designer != null)
            {
                var items = designer.SelectedItems.OfType<DesignerItem>();
                foreach (var item in items)
                {
                    item.SaveCurrentSize();
                }
            }
        }

        /// <summary>
        /// Layout is updated first so the measured size is current; the size is read in inches and
        /// converted back to WPF pixels for PreResizeSize.
        /// </summary>
        public void SaveCurrentSize()
        {
            this.UpdateLayout();
            double width;
            double height;
            this.GetDesignerItemSize(out width, out height);
            this.PreResizeSize = new Size(WpfHelper.InchesToWpfPixels(width), WpfHelper.InchesToWpfPixels(height));
        }

        public void SaveCurrentPosition()
        {
            var designer = this.GetDesignerCanvas();
            if (designer != null)
            {
                SetDragStartPosition(designer, this);
            }
        }

        /// <summary>
        /// Returns (0,0) when either argument is null; otherwise asks the canvas for the item's
        /// coordinates.
        /// </summary>
        private static Point GetItemPosition(IDesignerCanvas designerCanvas, DesignerItem item)
        {
            if (designerCanvas == null || item == null)
            {
                return new Point();
            }

            double x, y;
            designerCanvas.GetItemPosition(item, out x, out y);
            return new Point(x, y);
        }

        /// <summary>
        /// Returns (0,0) when the item is null or is not a direct child of a DesignerCanvas.
        /// </summary>
        public static Point GetItemPosition(DesignerItem item)
        {
            if (item == null)
            {
                return new Point();
            }

            var designerCanvas = DesignerItem.GetDesignerCanvas(item);
            if (designerCanvas == null)
            {
                return new Point();
            }

            return GetItemPosition(designerCanvas, item);
        }

        /// <summary>
        /// Only the direct visual parent is checked; an item nested deeper under a canvas gets
        /// null.
        /// </summary>
        public static DesignerCanvas GetDesignerCanvas(DesignerItem item)
        {
            if (item == null)
            {
                return null;
            }

            return VisualTreeHelper.GetParent(item) as DesignerCanvas;
        }

        public DesignerCanvas GetDesignerCanvas()
        {
            return DesignerItem.GetDesignerCanvas(this);
        }

        /// <summary>
        /// Pending layout is flushed before the position is read, so the recorded start matches
        /// where the item is drawn.
        /// </summary>
        private static void SetDragStartPosition(IDesignerCanvas designerCanvas, DesignerItem item)
        {
            if (designerCanvas == null || item == null)
            {
                return;
            }

            item.UpdateLayout();

            item._dragStartPosition = DesignerItem.GetItemPosition(designerCanvas, item);
        }

        /// <summary>
        /// Skipped for double clicks. If the thumb moved by more than pixel tolerance, a moved
        /// event is raised for each selected item and the Move group is ended; a drag of 0,0
        /// cancels the group opened in OnDragThumbStarted.
        /// </summary>
        public void OnDragThumbCompleted(object sender, DragCompletedEventArgs e)
        {
            if (MostRecentClickCount != 2)    // double click
            {
                if (!(WpfHelper.PixelsEqual(e.HorizontalChange, 0.0) && WpfHelper.PixelsEqual(e.VerticalChange, 0.0)))
                {
                    var designer = this.GetDesignerCanvas();
                    if (designer != null)
                    {
                        var items = designer.SelectedItems.OfType<DesignerItem>();
                        foreach (var item in items)
                        {
                            FireMovedEvent(designer, item);
                        }
                    }

                    this.RaiseSelectionPropertyChangeEndEvent();
                }
                else
                {
                    this.RaiseSelectionPropertyChangeCancelEvent();
                }
            }
        }

        /// <summary>
        /// Compares the item's recorded start position with its position after layout and raises
        /// the moved event from this item.
        /// </summary>
        private void FireMovedEvent(IDesignerCanvas designerCanvas, DesignerItem item)
        {
            if (designerCanvas == null || item == null)
            {
                return;
            }

            item.UpdateLayout();
            var oldPosition = item._dragStartPosition;
            var newPosition = DesignerItem.GetItemPosition(designerCanvas, item);

            this.RaiseDesignerItemMovedEvent(item, oldPosition, newPosition);
        }

        /// <summary>
        /// Makes the shorter side's minimum DefaultMinSize and scales the other by the ratio. With
        /// 0.5, MinWidth = 5 / 0.5 = 10 and MinHeight = 5; with 2, MinWidth = 5 and MinHeight = 10.
        /// A null ratio leaves both minimums as they are.
        /// </summary>
        private void AdjustMinDimensions()
        {
            if (this.AspectRatio != null)
            {
                if (this.AspectRatio.Value < 1)
                {
                    MinWidth = DefaultMinSize / this.AspectRatio.Value;
                    MinHeight = DefaultMinSize;
                }
                else
                {
                    MinWidth = DefaultMinSize;
                    MinHeight = DefaultMinSize * this.AspectRatio.Value;
                }
            }
        }

        /// <summary>
        /// Plain property with change notification; every assignment notifies, even one with the
        /// same value.
        /// </summary>
        public bool EnableResizing
        {
            get { return _enableResizing; }
            set
            {
                _enableResizing = value;
                NotifyPropertyChanged("EnableResizing");
            }
        }

	    /// <summary>
	    /// In WPF units; the shorter side's minimum in AdjustMinDimensions.
	    /// </summary>
	    public const double DefaultMinSize = 5.0;

		/// <summary>
		/// Each assignment recomputes the minimum sizes before notifying, so listeners see the new
		/// MinWidth and MinHeight.
		/// </summary>
		public double? AspectRatio
        {
            get { return _aspectRatio; }
            set
            {
                _aspectRatio = value;
                this.AdjustMinDimensions();
                NotifyPropertyChanged("AspectRatio");
            }
        }

		public double BorderMargin
        {
            get { return (double) GetValue(BorderMarginProperty); }
            set { SetValue(BorderMarginProperty, value); }
        }

        /// <summary>
        /// Stored edge mode used when frame styles are rebuilt; SetFrameStylesEdgeMode rebuilds
        /// only when it changes.
        /// </summary>
        public EdgeMode FrameStyleEdgeMode { get; set; }

        /// <summary>
        /// Returns the pen the user chose even while ShowBorder has hidden it; if none was
        /// recorded, the current pen.
        /// </summary>
        public WpfPen PersistedBorderBrush
        {
            get { return _borderPen ?? this.BorderPen; }
	    }

        /// <summary>
        /// Null is ignored. Outside ShowBorder every pen also becomes the persisted pen; during
        /// ShowBorder only the applied pen changes, so hiding with the transparent pen keeps the
        /// real one. A new applied pen sets a uniform BorderThickness of its largest thickness and
        /// a matching negative BorderMargin (thickness 3 gives margin -3), then rebuilds the frame
        /// styles.
        /// </summary>
        public WpfPen BorderPen
        {
            get { return _wpfPen; }
            set
            {
                if (value == null)
                {
                    return;
                }

                if (_changingBorderVisibility == false)
                {
                    if (_borderPen == null || _borderPen.Equals(value) == false)
                    {
                        _borderPen = value;
                    }
                }

                if (_wpfPen == null || _wpfPen.Equals(value) == false)
                {
                    _wpfPen = value;
                    double targetBorderThickness = _wpfPen.GetLargestThickness();

                    BorderThickness = new Thickness(targetBorderThickness);
                    BorderMargin = -targetBorderThickness;
                    AddStyleElementsToCanvas();
                    // BorderPen is no dependency property, so OnPropertyChanged never sees it.
                    RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemStylesChanged);
                }

                // Raised even when the pen is unchanged, since a show or hide call may still
                // change whether the temporary border is needed.
                NotifyPropertyChanged("ShowTempFrameBorder");
            }
        }

        /// <summary>
        /// Holds the drawn frame, rebuilt by AddStyleElementsToCanvas; created on first rebuild if
        /// not set.
        /// </summary>
        public ObservableCollection<VisualHost> FrameStyles
        {
            get { return (ObservableCollection<VisualHost>)GetValue(FrameStylesProperty); }
            set { SetValue(FrameStylesProperty, value); }
        }

        /// <summary>
        /// Null is ignored. A different brush sets Background to its system brush, which raises
        /// StylesChanged through OnPropertyChanged, and then rebuilds the frame styles.
        /// </summary>
        public WpfBrush BackgroundBrush
        {
            get { return _wpfBrush; }
            set
            {
                if (value == null)
                {
                    return;
                }

                if ((_wpfBrush == null) || (_wpfBrush.Equals(value) == false))
                {
                    _wpfBrush = value;
                    this.Background = _wpfBrush.SystemBrush;
                    AddStyleElementsToCanvas();
                    NotifyPropertyChanged("ShowTempFrameBorder");
                }
            }
        }

        /// <summary>
        /// Showing restores the persisted pen and hiding applies the transparent pen. If no pen was
        /// ever set, showing passes null, which the setter ignores. The flag is cleared right after
        /// the assignment.
        /// </summary>
        public void ShowBorder(bool show)
        {
            _changingBorderVisibility = true;
            BorderPen = show ? _borderPen : WpfPen.TransparentPen;
            _changingBorderVisibility = false;
        }

        /// <summary>
        /// Null is rejected with ArgumentNullException; the default is an empty string. Changes
        /// raise DesignerItemNameChanged.
        /// </summary>
        public string ItemName
        {
            get {
                return (string) GetValue(ItemNameProperty);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ItemName");
                }
                SetValue(ItemNameProperty,value);
            }
        }

        /// <summary>
        /// Not initialised here, so it is null until a caller assigns a dictionary.
        /// </summary>
        public Dictionary<string, string> Metadata { get; set; }

        /// <summary>
        /// Rotation is kept for content that rotates itself; other items go back to upright.
        /// </summary>
        public void Reset()
        {
            EnableResizing = true;
            AspectRatio = null;

            if (!HasRotatableContent)
            {
                RotationAngle = 0;
            }
        }

        /// <summary>
        /// Maps dependency property changes by name onto DesignerItemChanged event types. ZIndex is
        /// the Panel.ZIndex attached property set on this item, and actual size changes rebuild the
        /// frame styles so the drawn frame matches the new size.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            switch (e.Property.Name)
            {
                case "IsSelected":
                    RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemIsSelectedChanged);
                    break;
                case "Content":
                    RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemContentChanged);
                    break;
                case "ActualWidth":
                case "ActualHeight":
                    AddStyleElementsToCanvas();
                    break;
                case "RenderTransform":
                    if (RenderTransform is RotateTransform)
                    {
                        RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemRotated);
                    }
                    break;
                case "ZIndex":
                    RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemZOrderChanged);
                    break;
                case "IsDragDisabled":
                    RaiseDesignerItemChangedEvent(IsDragDisabled ? DesignerCanvasEventType.DesignerItemDragDisabled : DesignerCanvasEventType.DesignerItemDragEnabled);
                    break;
                case "BorderPen":
                case "Background":
                case "Foreground":
                    RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemStylesChanged);
                    break;
                case "ItemName":
                    RaiseDesignerItemChangedEvent(DesignerCanvasEventType.DesignerItemNameChanged);
                    break;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the CLR properties here that are not dependency properties,
        /// such as RotationAngle and ShowTempFrameBorder.
        /// </summary>
        private void NotifyPropertyChanged(string propName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

        #region Helper methods
        /// <summary>
        /// Forces layout if either actual dimension is about zero, then falls back to Width or
        /// Height for a dimension still at zero. Returns true only if both are positive and not
        /// NaN; for example, ActualWidth 0 with Width NaN gives false.
        /// </summary>
        public bool GetItemPixelSize(out double width, out double height)
        {
            if (WpfHelper.PixelsEqual(this.ActualWidth, 0) || WpfHelper.PixelsEqual(this.ActualHeight, 0))
            {
                this.UpdateLayout();
            }
            width = this.ActualWidth;
            if (WpfHelper.PixelsEqual(width, 0))
            {
                // in this case, we're probably in the middle of a resize operation where the actual width has not yet caught up with the width
                width = this.Width;
            }
            height = this.ActualHeight;
            if (WpfHelper.PixelsEqual(height, 0))
            {
                // in this case, we're probably in the middle of a resize operation where the actual height has not yet caught up with the height
                height = this.Height;
            }

            return (width > 0) && !double.IsNaN(width) && (height > 0) && !double.IsNaN(height);
        }

	    /// <summary>
	    /// Converts both values from WPF pixels to inches only when the pixel query succeeds; on
	    /// failure the out values are left unconverted.
	    /// </summary>
	    public bool GetDesignerItemSize(out double width, out double height)
        {
            var success = GetItemPixelSize(out width, out height);
            if (success)
            {
                width = WpfHelper.WpfPixelsToInches(width);
                height = WpfHelper.WpfPixelsToInches(height);
            }
            return success;
        }

        /// <summary>
        /// A positive height also resets Width to NaN, which makes the width automatic; zero,
        /// negative or NaN heights are ignored.
        /// </summary>
        public void SetContainerHeight(double height)
        {
            if (height > 0)
            {
                this.Height = height;
                this.Width = double.NaN;
            }
        }

        /// <summary>
        /// Non-positive and NaN widths are ignored because the comparison is false for them.
        /// </summary>
        public void SetContainerWidth(double width)
        {
            if (width > 0)
            {
                this.Width = width;
            }
        }

        /// <summary>
        /// Each dimension is applied on its own; one may be set while the other is ignored as
        /// non-positive.
        /// </summary>
        public void SetContainerWidthAndHeight(double width, double height)
        {
            if (width > 0)
            {
                this.Width = width;
            }
            if (height > 0)
            {
                this.Height = height;
            }
        }

        /// <summary>
        /// Returns the persisted pen, so a border hidden with ShowBorder still reports the user's
        /// pen.
        /// </summary>
        public void GetBorderPen(out WpfPen wpfPen)
        {
            wpfPen = this.PersistedBorderBrush;
        }
        #endregion

        #region Frame styles


        /// <summary>
        /// Entry point for edge mode changes from outside; it rebuilds the frame styles only when
        /// the mode differs.
        /// </summary>
        public void OnEdgeModeChanged(EdgeMode edgeMode)
        {
            SetFrameStylesEdgeMode(edgeMode);
        }

        private void SetFrameStylesEdgeMode(EdgeMode edgeMode)
        {
            if (this.FrameStyleEdgeMode == edgeMode)
            {
                return;
            }
            this.FrameStyleEdgeMode = edgeMode;
            AddStyleElementsToCanvas();
        }
        /// <summary>
        /// Always empties or creates FrameStyles first, and leaves it empty until both a border pen
        /// and a background brush are set. Otherwise it draws a single rectangle grown by half the
        /// pen thickness on every side, with pen, brush and edge mode, into one DrawingVisual.
        /// </summary>
        void AddStyleElementsToCanvas()
        {
            if (this.FrameStyles == null)
            {
                this.FrameStyles = new ObservableCollection<VisualHost>();
            }
            else
            {
                this.FrameStyles.Clear();
            }

            if (this.BorderPen == null || this.BackgroundBrush == null)
            {
                return;
            }

            // For a 100x50 item with thickness 4 the half is 2, so the rectangle runs from (-2,-2)
            // with size 104x54.
            double haloThickness = BorderPen.GetLargestThickness();
            double haloHalfThickness = haloThickness/2;

            var rect = new RectangleGeometry(new Rect(
                new Point(-haloHalfThickness, -haloHalfThickness),
                new System.Windows.Size( ActualWidth + haloThickness, ActualHeight + haloThickness)
            ));

            if (rect != null)
            {
                var drawingGroup = WpfPenHelper.BuildDrawingGroupForGeometry(rect, BorderPen, BackgroundBrush, this.FrameStyleEdgeMode, BitmapScalingMode.NearestNeighbor);
                if (this.FrameStyles != null)
                {
                    // keep this as a DrawingVisual to host the DrawingGroup
                    var dv = new DrawingVisual();
                    using (DrawingContext ctx = dv.RenderOpen())
                    {
                        // minus is correct here because in the case where the thickness is an odd number of pixels, we want to move 
                        // to the left or up to preserve the value specified by the developer.
                        double parentLeft = (rect.Bounds.Left - haloHalfThickness);
                        double parentTop = (rect.Bounds.Top - haloHalfThickness);

                        // In that example parentLeft and parentTop are -4, so the drawing moves by
                        // (+4,+4) and its rectangle starts at (2,2) inside the visual.
                        drawingGroup.Transform = new TranslateTransform(-parentLeft, -parentTop);
                        ctx.DrawDrawing(drawingGroup);
                    }

                    // Adds one host to the collection, so it never holds more than one frame
                    // visual after a rebuild.
                    this.FrameStyles.Add(new VisualHost { Visual = dv });
                }
            }
        }

        #endregion
    }
}
