using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Xml;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
  /// <summary>
  /// DesignerCanvas defines the element which draws contained DesignerItems.
  /// DesignerItems are added to the DesignerCanvas Children collection.
  /// DesignerItems can be moved around the canvas by dragging them. Add an EventSetter for
  /// a DesignerItem.MouseDown event that sets the DesignerItem.IsSelected property and 
  /// call DesignerCanvas.OnDesignerItemSelected.  Events can be set in XAML
  /// or in procedural code.
  /// Events raised from the DesignerCanvas due to a move, resize or mouse down operation can be
  /// obtained by attaching a handler for the DesignerCanvas.DesignerCanvasChanged event. This 
  /// is necessary for "closed" controls - such as the default TeltaTro Image control with a
  /// ButtonMenuHost, that the internal ControlMenuHost consumes all mouse events so that we
  /// cannot set the IsSelected property.
  /// </summary>
  public class DesignerCanvas : DrawingCanvas, IDesignerCanvas, IDisposable
  {
    /// <summary>
    /// Identifies the DesignerCanvasChangedEvent.
    /// </summary>
    public static readonly RoutedEvent DesignerCanvasChangedEvent = EventManager.RegisterRoutedEvent("DesignerCanvasChanged", RoutingStrategy.Bubble,
                                                                                    typeof (DesignerCanvasRoutedEventHandler), typeof (DesignerCanvas));
    private bool _mouseDoubleClicked;

    public enum Tool
    {
      Select,
      ZoomIn,
      ZoomOut,
      Pan
    }

    public Tool CurrentTool { get; set; }
    public Cursor ZoomInCursor { get; set; }
    public Cursor ZoomOutCursor { get; set; }
    public Cursor PanCursor { get; set; }

    public bool IsZoomMode
    {
      get { return CurrentTool == Tool.ZoomIn || CurrentTool == Tool.ZoomOut; }
    }

    public Point PanStartPoint { get; private set; }

    public bool IsPanMode
    {
      get { return CurrentTool == Tool.Pan; }
    }

    /// <summary>
    /// Constructor that sets CurrentTool to Select and sets the Canvas AllowDrop property to true.
    /// </summary>
    public DesignerCanvas()
    {
      CurrentTool = Tool.Select;
      AllowDrop = true;
      // Scale zooms through this transform.
      LayoutTransform = new ScaleTransform( 1, 1 );
      // The default template of the DesignerItems placed on this canvas.
      Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/landetia;component/DesignerCanvas/DesignerItem.xaml", UriKind.RelativeOrAbsolute) });
    }

    #region Dispose Pattern

    /// <summary>
    /// Finalizes the <see cref="DesignerCanvas"/> instance and disposes itself.
    /// </summary>
    ~DesignerCanvas()
    {
        this.Dispose(false);
    }

    /// <summary>
    /// Performs tasks associated with freeing, releasing, or resetting managed or unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    private bool _disposed = false;
    /// <summary>
    /// Performs the actual disposal of the DesignerCanvas.
    /// </summary>
    /// <param name="disposing">Wether or not to free other managed resources in addition to unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
        if ( !this._disposed )
      {
        if ( disposing )
        {
            if (_selectedItems != null)
          {
            this._selectedItems.Clear();
            this._selectedItems = null;
          }

          this.SnapEngine = null;

          if ( this.GuidelineSet != null )
          {
            this.GuidelineSet.ClearAllGuidelines();
            this.GuidelineSet = null;
          }


            this._zoomInCommand = null;
            this._zoomOutCommand = null;
            this._removeAllGuideLines = null;
            this._removeGuideLine = null;
            this._addVerticalGuideLine = null;
            this._addHorizontalGuideLine = null;
            this._hideGuideLines = null;

          //  Auto dispose Designer Items
          foreach ( var child in this.Children )
          {
            ( child as IDisposable ) ?. Dispose();
          }

          this.Children.Clear();
        }
      }

        this._disposed = true;
    }

    #endregion Dispose Pattern

    #region Private Member Variables (alphabetical)

    /// <summary>
    /// Constant value used to represent a parameter in calls that add an 
    /// item to the end of the DesignerCanvas Children collection.
    /// </summary>
    public const int InsertAtEnd = -1;
    
    private Point minCanvasCoord = new Point(0, 0);
    
    protected ISnapEngine SnapEngine { get; private set; } = new SnapEngineImpl(20);
    
    
    private Brush _gridLinesBrush = SystemColors.WindowBrush;

    /// <summary>
    /// Gets the set of guidelines placed on the canvas.
    /// </summary>
    public GuidelineAdornerSet GuidelineSet { get; private set; } = new GuidelineAdornerSet();

    private readonly List<GuidelineAdorner> _smartGuideAdorners = new List<GuidelineAdorner>();

    /// <summary>
    /// Gets a value indicating whether snapping to guidelines is enabled.
    /// </summary>
    public bool SnapToGuidelinesEnabled { get; private set; } = true;
    
    private Point? _rubberbandSelectionStartPoint = null;
    
    private ObservableCollectionWithSuspendChanged<ISelectable> _selectedItems;
    
    private bool _inMarqueeSelect;

    private RelayCommand _zoomInCommand;
    private RelayCommand _zoomOutCommand;
    private RelayCommand _removeAllGuideLines;
    private RelayCommand _removeGuideLine;
    private RelayCommand _addVerticalGuideLine;
    private RelayCommand _addHorizontalGuideLine;
    private RelayCommand _hideGuideLines;

    private double _scale = 1.0;

    #endregion Private Member Variables (alphabetical)
    
    #region Properties (alphabetical)

    /// <summary>
    /// Get or sets the minimum canvas coord
    /// </summary>
    public Point MinCanvasCoord
    {
      get { return minCanvasCoord; }
      set { minCanvasCoord = value; }
    }

    /// <summary>
    /// Gets the ObservableCollection of selected objects.
    /// </summary>
    public ObservableCollectionWithSuspendChanged<ISelectable> SelectedItems
    {
      get { return _selectedItems ?? ( _selectedItems = new ObservableCollectionWithSuspendChanged<ISelectable>() ); }
    }

    /// <summary>
    /// Occurs when canvas is dragged to create new MarqueeSelect
    /// </summary>
    public event EventHandler<bool> MarqueeSelectTool;

    /// <summary>
    /// Gets or sets the current scale of the canvas.  Keeps the value positive
    /// and below double.MaxValue.
    /// </summary>
    public double Scale
    {
      get
      {
        return _scale;
      }
      set
      {
        if ( value <= 0 )
        {
          throw ( new ArgumentException( "Scale cannot be zero or negative." ) );
        }
        if ( value >= double.MaxValue )
        {
          throw ( new ArgumentException( "Scale too large." ) );
        }
        if (WpfHelper.DoublesEqual(value, _scale))
        {
            return;
        }
        _scale = value;
        ScaleTransform st = this.LayoutTransform as ScaleTransform;
        if ( st != null )
        {
          st.ScaleX = _scale;
          st.ScaleY = _scale;

          double inversed = CalculateInverseScaleLt100(_scale);
          this.SnapEngine.Scale = inversed;

          ScaleChildFrames(inversed);
          RaiseDesignerCanvasChangedEvent(DesignerCanvasEventType.DesignerCanvasScaleChange, this);
        }
   
      }
    }

    private static double CalculateInverseScaleLt100(double scale)
    {
      if ( WpfHelper.DoublesEqual( scale, 0 ) || WpfHelper.DoublesEqual( scale, 1 ) )
      {
        scale = 1;
      }

      var inversed = 1/scale;

      return inversed > 1 ? inversed : 1;
    }

    private void ScaleChildFrames(double inverseScale)
    {
      foreach ( var item in this.Children.OfType<DesignerItem>() )
      {
        item.FrameDecoratorScale = inverseScale;
      }
    }

    /// <summary>
    /// Gets or sets the Brush of the grid lines.
    /// </summary>
    public Brush GridLinesBrush
    {
      get
      {
        return _gridLinesBrush;
      }
      set
      {
        if ( value == null )
        {
          throw ( new ArgumentNullException( "value", "GridLinesBrush" ) );
        }
        _gridLinesBrush = value;
      }
    }

    /// <summary>
    /// Gets or sets flag to control wether to display the grid or not.
    /// </summary>
    public bool GridDisplay { get; set; }

    /// <summary>
    /// Gets or sets the grid spacing size.
    /// </summary>
    public double GridSize
    {
      get
      {
        return SnapEngine.Increment;
      }
      set
      {
        var drawingbrush = this.Background as DrawingBrush;
        if ( drawingbrush != null )
        {
          drawingbrush.Viewport = new Rect( 0, 0, value, value );
          this.GridLinesBrush = drawingbrush;
        }

        SnapEngine.Increment = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether SmartGuides are enabled
    /// </summary>
    public bool SmartGuidesEnabled { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether Snap To Grid is enabled.
    /// </summary>
    public bool SnapToGridEnabled { get; set; }

    /// <summary>
    /// Sets the grid lines color.
    /// </summary>
    public Color GridlineColor
    {
      set
      {
        var db = (this.Background as DrawingBrush ?? GridLinesBrush as DrawingBrush)?.Drawing;

        if ( !( db is DrawingGroup dg ) ) return;

        foreach ( var drawing in dg.Children.OfType<GeometryDrawing>() )
        {
          drawing.Brush = new SolidColorBrush( value );
        }

      }
    }

    private bool KeyboardSnapActive
    {
      get
      {
        return !Keyboard.IsKeyDown( Key.LeftCtrl ) &&
               !Keyboard.IsKeyDown( Key.RightCtrl ) &&
               SnapToGridEnabled;
      }
    }

    /// <summary>
    /// Gets a bool value indicating whether to snap to grid/guidelines or not.
    /// </summary>
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public bool SnapActive
    {
      get
      {
        return SnapToGridEnabled || this.GuidelineSet != null && !this.GuidelineSet.IsEmpty || this.SmartGuidesEnabled;
      }
    }

    private void AddSmartGuides(List<double> horizontalGuides, List<double> verticalGuides, bool bSort)
    {
      if (horizontalGuides == null)
        horizontalGuides = new List<double>();
      if (verticalGuides == null)
        verticalGuides = new List<double>();
          
          foreach (var child in this.Children.OfType<DesignerItem>())
          {
              if (child.IsSelected)
                  continue;
              
              Rect mbr;
              if (GetDesignerItemMBR(child, out mbr))
              {
                  if (!Double.IsNaN(mbr.Top) && !horizontalGuides.Contains(mbr.Top))
                      horizontalGuides.Add(mbr.Top);
                  if (!Double.IsNaN(mbr.Bottom) && !horizontalGuides.Contains(mbr.Bottom))
                      horizontalGuides.Add(mbr.Bottom);
                  if (!Double.IsNaN(mbr.Left) && !verticalGuides.Contains(mbr.Left))
                      verticalGuides.Add(mbr.Left);
                  if (!Double.IsNaN(mbr.Right) && !verticalGuides.Contains(mbr.Right))
                      verticalGuides.Add(mbr.Right);
              }
          }
      
          // notification that subclasses can override to add their own guidelines that will
          // be part of all snap guidelines for source item.
          AddSmartGuidesHook(horizontalGuides, verticalGuides, false);

          // do the final sort if needed
      if ( bSort )
      {
        horizontalGuides.Sort();
        verticalGuides.Sort();
      }
    }

    /// <summary>
    /// Snaps a series of corners to grid using snap policy taken from both the grid all
    /// guidelines
    /// </summary>
    /// <param name="rectMbr"></param>
    /// <param name="snapAction"></param>
    /// <param name="guidelines"></param>
    /// <returns></returns>
    public bool SnapMbrToGrid(ref Rect rectMbr, SnapAction snapAction, List<Guideline> guidelines, HashSet<SnapEdge> snapEdges = null )
    {
      // if snaping is not active at all just quit
      if ( !SnapActive )
      {
        return false;
      }

      // empty rect is not snapped
      if ( rectMbr.IsEmpty )
      {
        return false;
      }

      // get the aggregate snap guidelines into local list is guides are presented
      var horizontalGuides = new List<double>();
      var verticalGuides = new List<double>();

      if ( this.SnapToGuidelinesEnabled )
      {
        this.GuidelineSet.ToReferencePositions( verticalGuides, horizontalGuides );
      }

      if ( this.SmartGuidesEnabled )
      {
        AddSmartGuides( verticalGuides, horizontalGuides, true );
      }

      if (snapAction == SnapAction.Move)
      {
          return SnapEngine.SnapToGrid(ref rectMbr, SnapToGridEnabled, verticalGuides, horizontalGuides, guidelines);
      }
      else if (snapAction == SnapAction.Resize)
      {
          return SnapEngine.SnapToGrid(ref rectMbr, SnapToGridEnabled, snapEdges, verticalGuides, horizontalGuides, guidelines);
      }

      return false;
    }

    /// <summary>
    /// Shows or hides the grid.
    /// </summary>
    /// <param name="show">True if the grid is to be shown, otherwise false.</param>
    /// <param name="snap">True if Snap to grid is to be shown, otherwise false.</param>
    public virtual void ShowGrid( bool show, bool? snap )
    {
      this.GridDisplay = show;

      //  Check for NULLable bool before we try and make use of it
      if ( snap != null )
      {
        this.SnapToGridEnabled = ( bool ) snap;
      }

      if ( show )
      {
        this.Background = this.GridLinesBrush;
      }
      else
      {
        this.Background = SystemColors.WindowBrush;
      }
    }

    /// <summary>
    /// Gets or sets the color of the guidelines
    /// </summary>
    public Color GuidelineColor
    {
      get;
      set;
    }

    /// <summary>
    /// Indicates if the Guideline rulers is or may also be displayed
    /// </summary>
    public virtual bool ShowGuidelineRuler => true;

    #endregion Properties (alphabetical)

    /// <summary>
    /// Adds a vertical guideline to the canvas.
    /// </summary>
    /// <param name="position">The (X, Y) coordinates relative to the DesignerCanvas.</param>
    protected void AddVerticalGuideline( Point position )
    {
      this.AddGuideline( position, GuidelineOrientation.Vertical );
    }

    /// <summary>
    /// Adds a horizontal guideline to the canvas.
    /// </summary>
    /// <param name="position">The (X, Y) coordinates relative to the DesignerCanvas.</param>
    protected void AddHorizontalGuideline( Point position )
    {
      this.AddGuideline( position, GuidelineOrientation.Horizontal );
    }

    private void AddGuideline( Point position, GuidelineOrientation guidelineOrientation )
    {
      if ( this.GuidelineSet == null )
      {
        return;
      }

      try
      {
        AdornerLayer layer = AdornerLayer.GetAdornerLayer( this );
        if ( layer != null )
        {
          GuidelineAdorner guideAdorner = new GuidelineAdorner( this, position, guidelineOrientation, this.GuidelineColor );

          bool addingFirstOrientationKind = !this.GuidelineSet.IsEmpty && !this.GuidelineSet.HasHorizontalGuidelines &&
                                            guidelineOrientation == GuidelineOrientation.Horizontal ||
                                            !this.GuidelineSet.IsEmpty && !this.GuidelineSet.HasVerticalGuidelines &&
                                            guidelineOrientation == GuidelineOrientation.Vertical ||
                                            this.GuidelineSet.IsEmpty;
          if ( this.GuidelineSet.Add( guideAdorner ) )
          {
            layer.Add( guideAdorner );
            if ( addingFirstOrientationKind && !this.SuppressGuidelineEvents )
            {
              this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerGuideLinesExistStateChange, this );
            }
          }
        }
      }
      catch ( SystemException )
      {
        // We can silently fail... adding a GuideLine is non-essential to designer functionality.
        // ReSharper disable once EmptyGeneralCatchClause
      }
    }


    /// <summary>
    /// Adds a list of smart guidelines at specified positions.
    /// </summary>
    /// <param name="guidelines"></param>
    public void DisplaySmartGuides ( List <Guideline> guidelines )
    {
      if ( !SmartGuidesEnabled )
      {
          return;
      }

      if ( guidelines == null || guidelines.Count == 0 )
      {
        return;
      }

      // remove current guidelines
      RemoveSmartGuides();

      try
      {
        AdornerLayer layer = AdornerLayer.GetAdornerLayer( this );
        if ( layer != null )
        {
          foreach ( var guideline in guidelines )
          {
            if ( guideline.Valid == false )
                continue;

            if (GuidelineSet.Exists(guideline))
                continue;

            var guideAdorner = new GuidelineAdorner( this, guideline, Colors.OrangeRed );

            layer.Add( guideAdorner );
            _smartGuideAdorners.Add( guideAdorner );
          }
        }
      }
      catch ( SystemException )
      {
        // We can silently fail... adding a GuideLine is non-essential to designer functionality.
        // ReSharper disable once EmptyGeneralCatchClause
      }
    }

    /// <summary>
    /// Removes the temporary smart guidelines
    /// </summary>
    public void RemoveSmartGuides ()
    {
      if ( !SmartGuidesEnabled ) return;

      if ( this._smartGuideAdorners == null || this._smartGuideAdorners.Count == 0 )
      {
        return;
      }

      try
      {
        AdornerLayer layer = AdornerLayer.GetAdornerLayer( this );
        if ( layer != null )
        {
          foreach (GuidelineAdorner temp in _smartGuideAdorners)
          {
            layer.Remove(temp);  
          }
          
          _smartGuideAdorners.Clear();
        }
      }
      catch ( SystemException )
      {
        // We can silently fail... removing a GuideLine is non-essential to designer functionality.
        // ReSharper disable once EmptyGeneralCatchClause
      }
    }

    /// <summary>
    /// Sets the initial position of design item without triggering 
    /// events
    /// </summary>
    /// <param name="item"></param>
    /// <param name="pos"></param>
    public void SetInitialPosition( DesignerItem item, Point pos )
    {
      Canvas.SetLeft( item, pos.X );
      Canvas.SetTop( item, pos.Y );
    }

    /// <summary>
    /// Sets the Left position of DesignerItem pointed to by parameter item.
    /// </summary>
    /// <param name="item">The item to be moved.</param>
    /// <param name="xPos">The Left position to position the item at.</param>
    protected void SetItemLeft( DesignerItem item, double xPos )
    {
      if ( xPos >= 0 )
      {
        double currYPos = Canvas.GetTop( item );
        SetItemPosition( item, xPos, currYPos );
      }
    }

    /// <summary>
    /// Sets the Top position of DesignerItem pointed to by parameter item.
    /// </summary>
    /// <param name="item">The item to be moved.</param>
    /// <param name="yPos">The Top position to position the item at.</param>
    protected void SetItemTop( DesignerItem item, double yPos )
    {
      if ( yPos >= 0 )
      {
        double currXPos = Canvas.GetLeft( item );
        SetItemPosition( item, currXPos, yPos );
      }
    }

    /// <summary>
    /// Sets the (X,Y) coordinates of the DesignerItem pointed to by parameter item.
    /// </summary>
    /// <param name="item">The item to be moved.</param>
    /// <param name="xPos">The X position to position the item at.</param>
    /// <param name="yPos">The Y position to position the item at.</param>
    public void SetItemPosition( DesignerItem item, double xPos, double yPos )
    {
      double oldXPos, oldYPos;
      GetItemPosition( item, out oldXPos, out oldYPos );
      Canvas.SetLeft( item, xPos );
      Canvas.SetTop( item, yPos );

      // Needed to ensure that the adorners move together with the item
      this.InvalidateMeasure();

      double currXPos, currYPos;
      GetItemPosition( item, out currXPos, out currYPos );
      if ( Math.Abs( currXPos - oldXPos ) > 0 || Math.Abs( currYPos - oldYPos ) > 0 )
      {
        Point oldPosition = new Point( oldXPos, oldYPos );
        Point newPosition = new Point( currXPos, currYPos );
        this.RaiseDesignerCanvasChangedOnItemMoveEvent( item, oldPosition, newPosition );
      }
    }

    /// <summary>
    /// Gets the (X, Y) coordinates of the parameter item.
    /// </summary>
    /// <param name="item">The DesignerItem whose coordinates are to be retrieved.</param>
    /// <param name="xPos">The X position of the item.</param>
    /// <param name="yPos">The Y position of the item.</param>
    public void GetItemPosition( DesignerItem item, out double xPos, out double yPos )
    {
      xPos = Canvas.GetLeft( item );
      yPos = Canvas.GetTop( item );
    }

    public bool GetDesignerItemMBR( DesignerItem item, out Rect itemMBR )
    {
      if ( item != null )
      {
        double mar = item.BorderMargin;
        if ( WpfHelper.DoublesEqual( item.RotationAngle, 0.0 ) )
        {
          double itemMinX, itemMinY;
          this.GetItemPosition( item, out itemMinX, out itemMinY ); 
          if (WpfHelper.PixelsEqual( item.ActualWidth, 0 ) || WpfHelper.PixelsEqual( item.ActualHeight, 0 ) )
          {
            item.UpdateLayout();
          }

          double actualWidth = item.ActualWidth;
          if ( WpfHelper.PixelsEqual( actualWidth, 0 ) )
            actualWidth = item.Width;

          double actualHeight = item.ActualHeight;
          if ( WpfHelper.PixelsEqual( actualHeight, 0 ) )
            actualHeight = item.Height;

          itemMBR = new Rect( itemMinX + mar, itemMinY + mar, actualWidth - ( 2 * mar ), actualHeight - ( 2 * mar ) );
          return true;
        }
        else
        {
          GeneralTransform gt = item.TransformToVisual( this );
          itemMBR = gt.TransformBounds( new Rect( mar, mar, item.ActualWidth - ( 2 * mar ), item.ActualHeight - ( 2 * mar ) ) );
          return true;
        }
      }
      else
      {
        itemMBR = Rect.Empty;
        return false;
      }
    }

    public void SnapToTopDesignerItem()
    {
      this.AlignSelectedObjects( this.SetItemTop, this.AlignTopItemYPosition, SnapDirection.Top );
    }

    public void SnapToBottomDesignerItem()
    {
      this.AlignSelectedObjects( this.SetItemTop, this.AlignBottomItemYPosition, SnapDirection.Bottom );
    }

    public void SnapToRightDesignerItem()
    {
      this.AlignSelectedObjects( this.SetItemLeft, this.AlignRightItemXPosition, SnapDirection.Right );
    }

    public void SnapToLeftDesignerItem()
    {
      this.AlignSelectedObjects( this.SetItemLeft, this.AlignLeftItemXPosition, SnapDirection.Left );
    }

    public void CenterAlongVertical()
    {
      this.AlignSelectedObjects( this.SetItemLeft, this.AlignCenterItemXPosition, SnapDirection.Center );
    }

    public void CenterAlongMiddle()
    {
      this.AlignSelectedObjects( this.SetItemTop, this.AlignMiddleItemYPosition, SnapDirection.Middle );
    }

    private void AlignSelectedObjects( Action<DesignerItem, double> setItemDirectionFn, Func<DesignerItem, double, double> posFn, SnapDirection direction )
    {
      this.RaisePropertyChangingEventsForSelection( DesignerCanvasPropertyChangingType.Move );
      double alignmentPos = this.FindAlignmentLinePosition( direction );

      foreach ( ISelectable item in this.SelectedItems )
      {
        DesignerItem designerItem = this.FindDesignerItem( item as DependencyObject );
        if ( designerItem != null )
        {
          setItemDirectionFn( designerItem, posFn( designerItem, alignmentPos ) );
        }
      }
    }

    protected double AlignLeftItemXPosition( DesignerItem item, double alignmentPos )
    {
      Rect itemMBR;

      if ( this.GetDesignerItemMBR( item, out itemMBR ) )
      {
        double xPos = Canvas.GetLeft( item );
        return xPos - ( itemMBR.Left - alignmentPos );
      }

      return Canvas.GetLeft( item );
    }

    protected double AlignRightItemXPosition( DesignerItem item, double alignmentPos )
    {
      Rect itemMBR;

      if ( this.GetDesignerItemMBR( item, out itemMBR ) )
      {
        double xPos = Canvas.GetLeft( item );
        return xPos + alignmentPos - itemMBR.Right;
      }

      return Canvas.GetLeft( item );
    }

    protected double AlignTopItemYPosition( DesignerItem item, double alignmentPos )
    {
      Rect itemMBR;

      if ( this.GetDesignerItemMBR( item, out itemMBR ) )
      {
        double yPos = Canvas.GetTop( item );
        return yPos - ( itemMBR.Top - alignmentPos );
      }

      return Canvas.GetTop( item );
    }

    protected double AlignBottomItemYPosition( DesignerItem item, double alignmentPos )
    {
      Rect itemMBR;

      if ( this.GetDesignerItemMBR( item, out itemMBR ) )
      {
        double yPos = Canvas.GetTop( item );
        return yPos + alignmentPos - itemMBR.Bottom;
      }

      return Canvas.GetTop( item );
    }

    protected double AlignCenterItemXPosition( DesignerItem item, double alignmentPos )
    {
      Rect itemMBR;

      if ( this.GetDesignerItemMBR( item, out itemMBR ) )
      {
        double xPos = Canvas.GetLeft( item );
        double margin = itemMBR.Left + ( itemMBR.Width / 2 );

        return alignmentPos + xPos - margin;
      }

      return Canvas.GetLeft( item );
    }

    protected double AlignMiddleItemYPosition( DesignerItem item, double alignmentPos )
    {
      Rect itemMBR;

      if ( this.GetDesignerItemMBR( item, out itemMBR ) )
      {
        double yPos = Canvas.GetTop( item );
        double margin = itemMBR.Top + ( itemMBR.Height / 2 );

        return alignmentPos + yPos - margin;
      }

      return Canvas.GetTop( item );
    }

    public void SnapToLeftGuideline()
    {
      this.RaisePropertyChangingEventsForSelection( DesignerCanvasPropertyChangingType.Move );
      if ( this.GuidelineSet == null || this.GuidelineSet.IsEmpty )
      {
        return;
      }

      // consider all selected items
      foreach ( ISelectable item in this.SelectedItems )
      {
        DesignerItem designerItem = this.FindDesignerItem( item as DependencyObject );
        Rect itemMBR;
        if ( designerItem != null && this.GetDesignerItemMBR( designerItem, out itemMBR ) )
        {
          double pos = itemMBR.Left;
          if ( this.GuidelineSet.FindNearestGuideline( SnapDirection.Left, ref pos ) )
          {
            SetItemLeft( designerItem, Canvas.GetLeft( designerItem ) - ( itemMBR.Left - pos ) );
            continue;
          }

          if ( this.GuidelineSet.FindNearestGuideline( SnapDirection.Right, ref pos ) )
          {
            SetItemLeft( designerItem, Canvas.GetLeft( designerItem ) + ( pos - itemMBR.Left ) );
          }
        }
      }
    }

    public void SnapToTopGuideline()
    {
      this.RaisePropertyChangingEventsForSelection( DesignerCanvasPropertyChangingType.Move );
      if ( this.GuidelineSet == null || this.GuidelineSet.IsEmpty )
      {
        return;
      }

      // consider all selected items
      foreach ( ISelectable item in this.SelectedItems )
      {
        DesignerItem designerItem = this.FindDesignerItem( item as DependencyObject );
        Rect itemMBR;
        if ( designerItem != null && this.GetDesignerItemMBR( designerItem, out itemMBR ) )
        {
          double pos = itemMBR.Top;
          if ( this.GuidelineSet.FindNearestGuideline( SnapDirection.Top, ref pos ) )
          {
            SetItemTop( designerItem, Canvas.GetTop( designerItem ) - ( itemMBR.Top - pos ) );
            continue;
          }

          if ( this.GuidelineSet.FindNearestGuideline( SnapDirection.Bottom, ref pos ) )
          {
            SetItemTop( designerItem, Canvas.GetTop( designerItem ) + ( pos - itemMBR.Top ) );
          }
        }
      }
    }

    public void SnapToRightGuideline()
    {
      this.RaisePropertyChangingEventsForSelection( DesignerCanvasPropertyChangingType.Move );
      if ( this.GuidelineSet == null || this.GuidelineSet.IsEmpty )
      {
        return;
      }

      // consider all selected items
      foreach ( ISelectable item in this.SelectedItems )
      {
        DesignerItem designerItem = this.FindDesignerItem( item as DependencyObject );
        Rect itemMBR;
        if ( designerItem != null && this.GetDesignerItemMBR( designerItem, out itemMBR ) )
        {
          double pos = itemMBR.Right;
          if ( this.GuidelineSet.FindNearestGuideline( SnapDirection.Right, ref pos ) )
          {
            SetItemLeft( designerItem, Canvas.GetLeft( designerItem ) + pos - itemMBR.Right );
            continue;
          }

          if ( GuidelineSet.FindNearestGuideline( SnapDirection.Left, ref pos ) )
          {
            var xPos = itemMBR.Right - pos;
            var result = itemMBR.Left - xPos;
            if ( result >= 0 )
            {
              SetItemLeft( designerItem, Canvas.GetLeft( designerItem ) - xPos );
            }
          }
        }
      }
    }

    public void SnapToBottomGuideline()
    {
      this.RaisePropertyChangingEventsForSelection( DesignerCanvasPropertyChangingType.Move );
      if ( this.GuidelineSet == null || this.GuidelineSet.IsEmpty )
      {
        return;
      }

      // consider all selected items
      foreach ( ISelectable item in this.SelectedItems )
      {
        DesignerItem designerItem = this.FindDesignerItem( item as DependencyObject );
        Rect itemMBR;
        if ( designerItem != null && this.GetDesignerItemMBR( designerItem, out itemMBR ) )
        {
          double pos = itemMBR.Bottom;
          if ( this.GuidelineSet.FindNearestGuideline( SnapDirection.Bottom, ref pos ) )
          {
            SetItemTop( designerItem, Canvas.GetTop( designerItem ) + ( pos - itemMBR.Bottom ) );
            continue;
          }

          if ( GuidelineSet.FindNearestGuideline( SnapDirection.Top, ref pos ) )
          {
            var yPos = itemMBR.Bottom - pos;
            var result = itemMBR.Top - yPos;
            if ( result >= 0 )
            {
              SetItemTop( designerItem, Canvas.GetTop( designerItem ) - yPos );
            }
          }
        }
      }
    }
    public double FindAlignmentLinePosition( SnapDirection direction )
    {
      double alignmentPos = double.NaN;
      Rect? selectionBoundingRect = this.GetSelectionBoundingRect();
      if ( selectionBoundingRect != null )
      {
        switch ( direction )
        {
            case SnapDirection.Bottom:
            alignmentPos = selectionBoundingRect.Value.Bottom;
            break;

          case SnapDirection.Left:
            alignmentPos = selectionBoundingRect.Value.Left;
            break;

          case SnapDirection.Top:
            alignmentPos = selectionBoundingRect.Value.Top;
            break;

          case SnapDirection.Right:
            alignmentPos = selectionBoundingRect.Value.Right;
            break;

          case SnapDirection.Center:
            alignmentPos = selectionBoundingRect.Value.Left + selectionBoundingRect.Value.Width / 2;
            break;

          case SnapDirection.Middle:
            alignmentPos = selectionBoundingRect.Value.Top + selectionBoundingRect.Value.Height / 2;
            break;
        }
      }

      return alignmentPos;
    }

    public Rect? GetSelectionBoundingRect()
    {
      Rect? mbr = null;
      foreach ( ISelectable item in this.SelectedItems )
      {
        DependencyObject dependencyObject = item as DependencyObject;
        if ( dependencyObject != null )
        {
          DesignerItem designerItem = this.FindDesignerItem( dependencyObject );
          Rect designerItemMbr;
          if ( designerItem != null && this.GetDesignerItemMBR( designerItem, out designerItemMbr ) )
          {
            if ( mbr != null )
            {
              Rect r = ( Rect )mbr;
              r.Union( designerItemMbr );
              mbr = r;
            }
            else
            {
              mbr = designerItemMbr;
            }
          }
        }
      }

      return mbr;
    }

    public List<DesignerItem> GetSelectedItems( Func<DesignerItem, bool> p )
    {
      if ( p == null )
      {
        return this.SelectedItems.OfType<DesignerItem>().ToList();
      }

      return this.SelectedItems.OfType<DesignerItem>().Where( p ).ToList();
    }

    public List<DesignerItem> GetItems( Func<DesignerItem, bool> p )
    {
      if ( p == null )
      {
        return this.Children.OfType<DesignerItem>().ToList();
      }

      return this.Children.OfType<DesignerItem>().Where( p ).ToList();
    }

    public bool SuppressGuidelineEvents
    {
      get;
      set;
    }

    /// <summary>
    /// Walks up the element tree to find an element which is a child of the DesignerCanvas.
    /// </summary>
    /// <param name="depObj">The DependencyObject from which to start the search.</param>
    /// <returns>The first child element found, otherwise null if an element is not found.</returns>
    protected UIElement FindCanvasChild( DependencyObject depObj )
    {
      while ( depObj != null )
      {
        UIElement element = depObj as UIElement;
        if ( element != null && this.Children.Contains( element ) )
        {
          break;
        }

        // In the case of 2D, Visuals may also be children of other visuals, usually there is a common parent in the tree - but
        // not always (such as Popup, which is has a different top of tree). So check both trees for a locator.
        if ( depObj is Visual || depObj is Visual3D )
          depObj = VisualTreeHelper.GetParent( depObj );
        else
          depObj = LogicalTreeHelper.GetParent( depObj );
      }

      return depObj as UIElement;
    }

    /// <summary>
    /// Walks up the element tree to find a DesignerItem element.
    /// </summary>
    /// <param name="depObj">The DependencyObject from which to start the search.</param>
    /// <returns>The found DesignerItem element, otherwise null if an element is not found.</returns>
    protected DesignerItem FindDesignerItem( DependencyObject depObj )
    {
      return FindCanvasChild( depObj ) as DesignerItem;
    }

    /// <summary>
    /// Removes the parameter item from the DesignerCanvas.
    /// </summary>
    /// <param name="item">The item to be removed.</param>
    public void RemoveDesignerItem( DesignerItem item )
    {
      if ( item == null )
      {
        throw ( new ArgumentException( "Can't remove a null item." ) );
      }

      if ( !this.Children.Contains( item ) )
      {
        throw ( new ArgumentException( "Can't remove an item that is not in DesignerCanvas." ) );
      }

      // Ensure that we remove DesignerItemChanged event handler so nothing stays attached to 
      // the DesignerItem that would be leaved as memory garbage.
      item.DesignerItemChanged -= this.OnDesignerItemChanged;

      this.RemoveDesignerItemFromSelection( item );

      this.Children.Remove( item );
      this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerCanvasItemRemoved, null );
    }

    /// <summary>
    /// Removes the parameter item from the DesignerCanvas selection.
    /// </summary>
    /// <param name="item">The item to be removed from the selection.</param>
    public void RemoveDesignerItemFromSelection( DesignerItem item )
    {
      if ( item == null )
      {
        throw ( new ArgumentException( "Can't remove a null item from selection." ) );
      }

      if ( !this.Children.Contains( item ) )
      {
        throw ( new ArgumentException( "Can't remove an item from the selection that is not in DesignerCanvas." ) );
      }

      item.IsSelected = false;

      if ( this.SelectedItems.Contains( item ) )
      {
        this.SelectedItems.Remove( item );
      }
    }

    /// <summary>
    /// Adds the parameter item to the DesignerCanvas selection.
    /// </summary>
    /// <param name="item">The item to be added to the selection.</param>
    public void AddDesignerItemToSelection( DesignerItem item )
    {
      if ( item == null )
      {
        throw ( new ArgumentException( "Can't add null item to selection." ) );
      }

      if ( !this.Children.Contains( item ) )
      {
        throw ( new ArgumentException( "Can't select item that is not in DesignerCanvas." ) );
      }

      item.IsSelected = true;
      if ( !this.SelectedItems.Contains( item ) )
      {
        this.SelectedItems.Add( item );
      }
    }

    /// <summary>
    /// Makes the parameter item the only item in the DesignerCanvas selection.
    /// </summary>
    /// <param name="item">The item to be selected.</param>
    public void SetDesignerItemSelection( DesignerItem item )
    {
      if ( item == null )
      {
        throw ( new ArgumentException( "Can't add null item to selection." ) );
      }

      if ( !this.Children.Contains( item ) )
      {
        throw ( new ArgumentException( "Can't select item that is not in DesignerCanvas." ) );
      }

      SelectedItems.SuspendSelectionChanged = true;
      this.ClearDesignerItemSelection();

      item.IsSelected = true;
      if ( !this.SelectedItems.Contains( item ) )
      {
        this.SelectedItems.Add( item );
      }
      SelectedItems.SuspendSelectionChanged = false;
    }

    /// <summary>
    /// Removes selection from selected items.
    /// </summary>
    public virtual void ClearDesignerItemSelection( bool bForceDeselectAll = false )
    {
      if ( this.SelectedItems.Count == 0 )
      {
        return; // performance optimization
      }

      foreach ( ISelectable item in this.SelectedItems )
      {
        item.IsSelected = false;
      }

      this.SelectedItems.Clear();
    }

    /// <summary>
    /// Adds the parameter item to the end of the DesignerCanvas Children collection and sets its position.
    /// </summary>
    /// <param name="newItem">The item to be added to the DesignerCanvas.</param>
    /// <param name="position">A Point containing the (X,Y) coordinates where to position the item.</param>
    /// <param name="itemIndex">Constant defaults to "add to end of collection", otherwise specifies an index into Children.</param>
    public virtual void AddDesignerItem( DesignerItem newItem, Point position, int itemIndex = InsertAtEnd )
    {
      if ( newItem == null )
      {
        throw ( new ArgumentException( "Can't add null item." ) );
      }

      if ( this.Children.Contains( newItem ) )
      {
        throw ( new ArgumentException( "Can't add item that is already in DesignerCanvas." ) );
      }

      if ( !this.ValidItemInsertionIndex( itemIndex ) )
      {
        throw ( new ArgumentException( "Can't add item with bad index." ) );
      }

      Canvas.SetLeft( newItem, position.X );
      Canvas.SetTop( newItem, position.Y );

      newItem.FrameDecoratorScale = CalculateInverseScaleLt100( Scale );

      newItem.DesignerItemChanged += new DesignerCanvasRoutedEventHandler( this.OnDesignerItemChanged );

      if ( itemIndex == InsertAtEnd )
      {
        this.Children.Add( newItem );
      }
      else
      {
        this.Children.Insert (itemIndex, newItem);
      }

      if ( FocusManager.GetFocusedElement( FocusManager.GetFocusScope( this ) ) != newItem )
      {
        FocusManager.SetFocusedElement( this, newItem );
      }

      this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerCanvasItemAdded, newItem );
    }

    // Identify the arrow key pressed by the user.
    private static Key IdentifyKey()
    {
      var keyPressed = Key.None;

      if ( Keyboard.IsKeyDown( Key.Left ) )
      {
        keyPressed = Key.Left;
      }
      else if ( Keyboard.IsKeyDown( Key.Right ) )
      {
        keyPressed = Key.Right;
      }
      else if ( Keyboard.IsKeyDown( Key.Up ) )
      {
        keyPressed = Key.Up;
      }
      else if ( Keyboard.IsKeyDown( Key.Down ) )
      {
        keyPressed = Key.Down;
      }

      return keyPressed;
    }

    // Convert an arrow key to a SnapEngine.SnapEdge.
    private static SnapEdge ArrowKeyToSnapEdge( Key arrowKey )
    {
      var snapEdge = SnapEdge.None;

      switch ( arrowKey )
      {
        case Key.Left:
          snapEdge = SnapEdge.Left;
          break;

        case Key.Right:
          snapEdge = SnapEdge.Right;
          break;

        case Key.Up:
          snapEdge = SnapEdge.Top;
          break;

        case Key.Down:
          snapEdge = SnapEdge.Bottom;
          break;
      }

      return snapEdge;
    }

    private void SnapSelectionToGrid( ref double xOffset, ref double yOffset, Key arrowKey )
    {
      if ( this.KeyboardSnapActive )
      {
        Rect? selectionBoundingBox = this.GetSelectionBoundingRect();
        if ( selectionBoundingBox != null )
        {
          var selBoundRect = ( Rect )selectionBoundingBox;
          selBoundRect.X += xOffset;
          selBoundRect.Y += yOffset;

          if ( this.SnapEngine.SnapToGrid( ref selBoundRect, true, ArrowKeyToSnapEdge( arrowKey ) ) )
          {
            xOffset = selBoundRect.Left - ( ( Rect )selectionBoundingBox ).Left;
            yOffset = selBoundRect.Top - ( ( Rect )selectionBoundingBox ).Top;
          }
        }
      }
    }

    private void CalculateArrowKeyOffsets( ref double xOffset, ref double yOffset, Key arrowKey )
    {
      double increment = 1;
      if ( Keyboard.IsKeyDown( Key.LeftShift ) || Keyboard.IsKeyDown( Key.RightShift ) )
      {
        increment = this.GridSize;
      }

      if ( KeyboardSnapActive )
      {
        increment = Math.Round( this.GridSize / 2 ) + 1;
      }

      switch ( arrowKey )
      {
        case Key.Left:
          xOffset = -1 * increment;
          yOffset = 0;
          break;

        case Key.Right:
          xOffset = increment;
          yOffset = 0;
          break;

        case Key.Up:
          xOffset = 0;
          yOffset = -1 * increment;
          break;

        case Key.Down:
          xOffset = 0;
          yOffset = increment;
          break;
      }
    }

    private void CalculateMovementOffset( out double xOffset, out double yOffset )
    {
      // Default
      xOffset = 0;
      yOffset = 0;

      // Identify the arrow key pressed by the user.
      var keyPressed = IdentifyKey();

      if ( keyPressed == Key.None )
      {
        return;
      }

      this.CalculateArrowKeyOffsets( ref xOffset, ref yOffset, keyPressed );
      this.SnapSelectionToGrid( ref xOffset, ref yOffset, keyPressed );

      return;
    }

    /// <summary>
    /// Determines if the arrow key was pressed, then moves the selection on the canvas by that amount.
    /// </summary>
    public bool MoveSelectedDesignerItems()
    {
      // Get a unit value depending on the current units, and directional movement values for the item's new location.
      double xOffset, yOffset;
      this.CalculateMovementOffset( out xOffset, out yOffset );

      return this.MoveSelectedDesignerItems( xOffset, yOffset );
    }

    /// <summary>
    /// Move selected designer items by offset
    /// </summary>
    /// <param name="xOffset"></param>
    /// <param name="yOffset"></param>
    /// <returns></returns>
    public bool MoveSelectedDesignerItems( double xOffset, double yOffset )
    {
      bool moved = false;
      if ( !this.SelectedItems.OfType<DesignerItem>().Any() )
      {
        return false;
      }

      this.RaisePropertyChangingEventsForSelection( DesignerCanvasPropertyChangingType.Move );

      foreach ( var designerItem in this.SelectedItems.OfType<DesignerItem>() )
      {
        double currXPos, currYPos;
        this.GetItemPosition( designerItem, out currXPos, out currYPos );

        double newXPos = currXPos + xOffset;
        double newYPos = currYPos + yOffset;

        this.SetItemPosition( designerItem, newXPos, newYPos );

        moved = true;
      }

      return moved;
    }

    /// <summary>
    /// Used to raise an event which is to be passed from a child DesignerItem to the DesignerCanvas level,
    /// where it can be examined by owners of the canvas.
    /// </summary>
    public void RaiseResizeEventForSelectedDesignerItems()
    {
      if ( this.HaveResizedSelectedDesignerItems )
      {
        foreach ( var designerItem in this.SelectedItems.OfType<DesignerItem>() )
        {
          designerItem.RaiseResizeEvent();
        }

        this.RaiseSelectionPropertyChangeEndEvent();
      }
      else
      {
        this.RaiseSelectionPropertyChangeCancelEvent();
      }
    }

    protected void RaiseSelectionPropertyChangeBeginEvent( DesignerCanvasPropertyChangingType propertyChangingType )
    {
      this.RaiseDesignerCanvasPropertyChangingEvent( DesignerCanvasEventType.DesignerCanvasSelectionPropertyChangeBegin, propertyChangingType, this );
    }

    public void RaiseSelectionPropertyChangeEndEvent()
    {
      this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerCanvasSelectionPropertyChangeEnd, this );
    }

    protected void RaiseSelectionPropertyChangeCancelEvent()
    {
      this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerCanvasSelectionPropertyChangeCancel, this );
    }

    public void RaisePropertyChangingEventsForSelection( DesignerCanvasPropertyChangingType propertyChangingType, Func<DesignerItem, bool> filter = null, bool endGroup = true )
    {
      this.RaiseSelectionPropertyChangeBeginEvent( propertyChangingType );

      foreach ( var designerItem in this.GetSelectedItems( filter ) )
      {
        this.RaisePropertyChangingEvent( designerItem, propertyChangingType );
      }

      if ( endGroup )
      {
        this.RaiseSelectionPropertyChangeEndEvent();
      }
    }

    protected void RaisePropertyChangingEvent( DesignerItem designerItem, DesignerCanvasPropertyChangingType propertyChangingType )
    {
      designerItem?.RaisePropertyChangingEvent(propertyChangingType );
    }

    #region Private Properties

    private bool HaveResizedSelectedDesignerItems
    {
      get
      {
        return this.SelectedItems.OfType<DesignerItem>().Any( designerItem => designerItem.DidResize );
      }
    }

    #endregion Private Properties

    #region Override Methods

    // Ensure that DesignerCanvas never gets focus since DesignerItems
    // do the actual focus handling for the group of objects on the DesignerCanvas.
    /// <summary>
    /// Override the OnGotFocus event handler to ensure that we don't give focus
    /// away from the child DesignerItems.
    /// </summary>
    /// <param name="e">Event Arguments</param>
    protected override void OnGotFocus( RoutedEventArgs e )
    {
      e.Handled = true;
    }

    /// <summary>
    /// Grasp keyboard focus.
    /// </summary>
    public virtual void GrabKeyboardFocus()
    {
      // Grasp keyboard focus, so we can handle keyboard shortcuts.
      if ( !this.IsKeyboardFocused )
      {
        Keyboard.Focus( this );
      }
    }

    /// <summary>
    /// Override the OnMouseRightButtonDown event handler to display the context menu if we right
    /// mouse click on the designer canvas directly.
    /// </summary>
    /// <param name="e">Event Arguments</param>
    protected override void OnMouseRightButtonDown( MouseButtonEventArgs e )
    {
      base.OnMouseRightButtonDown( e );
      this.GrabKeyboardFocus();

      if ( e.Source == this )
      {
        FrameworkElement frameworkElem = e.Source as FrameworkElement;
        if ( frameworkElem?.ContextMenu != null )
        {
          frameworkElem.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
          frameworkElem.ContextMenu.IsOpen = true;
          e.Handled = true;
        }
      }
    }

    private static bool IsActivatableFrameAltClicked( object obj )
    {
      bool activatableFrameAltClicked = false;

      var item = obj as DesignerItem;
      if ( item != null )
      {
        if ( item.Content is IActivatableFrame )
        {
          activatableFrameAltClicked = true;
        }
      }
      else if ( obj is IActivatableFrame )
      {
        activatableFrameAltClicked = true;
      }

      return activatableFrameAltClicked && ( Keyboard.IsKeyDown( Key.LeftAlt ) || Keyboard.IsKeyDown( Key.RightAlt ) );
    }

    /// <summary>
    /// Override the OnPreviewMouseLeftButtonDown event handler to start performing zooming commands, 
    /// if we are currently in a zoom mode.
    /// </summary>
    /// <param name="e">Event Arguments</param>
    protected override void OnPreviewMouseLeftButtonDown( MouseButtonEventArgs e )
    {
      base.OnPreviewMouseLeftButtonDown( e );

      if ( this.IsZoomMode && !IsActivatableFrameAltClicked( e.Source ) )
      {
        _mouseDoubleClicked = e.ClickCount > 1;
        _rubberbandSelectionStartPoint = e.GetPosition( this );
        e.Handled = true;

      }

      if ( this.IsPanMode && !IsActivatableFrameAltClicked( e.Source ) )
      {
        this.PanStartPoint = e.GetPosition( this );
        if ( !this.IsMouseCaptured )
        {
          this.CaptureMouse();
        }

        e.Handled = true;

      }
    }

    public void OnMarqueeEnd()
    {
      if ( this._inMarqueeSelect )
      {
        this._inMarqueeSelect = false;
        this.MarqueeSelectTool?.Invoke( this, this._inMarqueeSelect );
      }
    }

    /// <summary>
    /// Override the OnMouseLeftButtonDown event handler to start a rubber band selection,
    /// if our source was in fact the designer canvas itself.
    /// </summary>
    /// <param name="e">Event Arguments</param>
    protected override void OnMouseLeftButtonDown( MouseButtonEventArgs e )
    {
      base.OnMouseLeftButtonDown( e );

      if ( e.Handled || this.IsPanMode )
      {
        return;
      }

      this.GrabKeyboardFocus();

      if ( e.Source != this )
      {
        return;
      }

      _inMarqueeSelect = true;
      this.MarqueeSelectTool?.Invoke( this, _inMarqueeSelect );
      _rubberbandSelectionStartPoint = e.GetPosition( this );

      if ( !( InputUtility.IsShiftPressed || InputUtility.IsCtrlPressed ) )
      {
        ClearDesignerItemSelection();
      }

      e.Handled = true;
    }

    /// <summary>
    /// Override the OnMouseLeftButtonUp event handler for MarqueeSelect
    /// </summary>
    /// <param name="e">Event Arguments</param>
    protected override void OnMouseLeftButtonUp( MouseButtonEventArgs e )
    {
      base.OnMouseLeftButtonUp( e );

      if ( _inMarqueeSelect )
      {
        _inMarqueeSelect = false;
        this.MarqueeSelectTool?.Invoke( this, _inMarqueeSelect );
      }
    }

    public void ZoomMarquee( Rect rect )
    {
      this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerCanvasZoomMarquee, rect );
    }

    // 
    // Summary:
    //     Provides class handling for the System.Windows.UIElement.PreviewMouseDown
    //     routed event that occurs when the user presses a mouse button while the pointer
    //     is over the element.
    //
    // Parameters:
    //   e:
    //     The event data.
    protected override void OnPreviewMouseDown( MouseButtonEventArgs e )
    {
      base.OnPreviewMouseDown( e );

      if ( e.ChangedButton == MouseButton.Middle && IsPanMode && !IsActivatableFrameAltClicked( e.Source ) )
      {
        PanStartPoint = e.GetPosition( this );
        if ( !IsMouseCaptured )
        {
          CaptureMouse();
        }

        e.Handled = true;
      }
    }

    //
    // Summary:
    //     Provides class handling for the System.Windows.UIElement.PreviewMouseUp routed
    //     event that occurs when the user releases a mouse button while the pointer is
    //     over the element.
    //
    // Parameters:
    //   e:
    //     The event data.
    protected override void OnPreviewMouseUp( MouseButtonEventArgs e )
    {
      base.OnPreviewMouseUp( e );

      if ( e.ChangedButton == MouseButton.Middle && IsMouseCaptured )
      {
        ReleaseMouseCapture();
      }
    }

    /// <summary>
    /// Override the OnPreviewMouseLeftButtonUp event handler to finish performing zooming commands, 
    /// if we are currently in a zoom mode.
    /// </summary>
    /// <param name="e">Event Arguments</param>
    protected override void OnPreviewMouseLeftButtonUp( MouseButtonEventArgs e )
    {
      base.OnPreviewMouseLeftButtonUp( e );

      // handle situation when left mouse is not down but capture is still active from pan
      if ( this.IsMouseCaptured && this.IsPanMode )
      {
        this.ReleaseMouseCapture();
      }


      if ( this.IsZoomMode && !IsActivatableFrameAltClicked( e.Source ) )
      {
        if ( !_mouseDoubleClicked )
        {
          Point clickedPoint = e.GetPosition( this );
          this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerCanvasZoomClicked, clickedPoint );
        }
        e.Handled = true;
        return;
      }
    }

    /// <summary>
    /// Override the OnMouseMove event handler to perform rubber band selection if the mouse is down,
    /// after an original OnMouseLeftButtonDown on the canvas itself - which would have started a rubber
    /// band selection.
    /// </summary>
    /// <param name="e">Event Arguments</param>
    protected override void OnMouseMove( MouseEventArgs e )
    {
      base.OnMouseMove( e );

      if ( !this.IsPanMode )
      {
        if ( e.LeftButton != MouseButtonState.Pressed )
        {
          _rubberbandSelectionStartPoint = null;
        }

        if ( _rubberbandSelectionStartPoint != null )
        {
          AdornerLayer layer = AdornerLayer.GetAdornerLayer( this );
          if ( layer != null )
          {
            if ( this.IsZoomMode )
            {
              switch ( this.CurrentTool )
              {
                case Tool.ZoomIn:
                  layer.Add( new ZoomMarqueeAdorner( this, _rubberbandSelectionStartPoint, this.ZoomInCursor ) );
                  break;
                case Tool.ZoomOut:
                  layer.Add( new ZoomMarqueeAdorner( this, _rubberbandSelectionStartPoint, this.ZoomOutCursor ) );
                  break;
              }
            }
            else
            {
              layer.Add( new RubberbandAdorner( this, _rubberbandSelectionStartPoint ) );
            }
          }
        }
      }
      else
      {
        if ( this.IsPanMode )
        {
          if ( e.LeftButton == MouseButtonState.Pressed || e.MiddleButton == MouseButtonState.Pressed )
          {
            if ( !IsActivatableFrameAltClicked( e.Source ) )
            {
              if ( !IsMouseCaptured )
              {
                CaptureMouse();
              }

              this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerCanvasPan,
                                                    e.GetPosition( this ) );
            }
          }
        }
      }

      e.Handled = true;
    }

    #endregion Override Methods
    #region DragDrop Event Handlers

    /// <summary>
    /// Handle the drop event when it is not a copy of an existing item.
    /// </summary>
    /// <param name="e">Parameters for the drop event handler</param>
    protected override void OnDrop( DragEventArgs e )
    {
      try
      {
        base.OnDrop( e );
        var xamlString = e.Data.GetData( typeof( DragObject ) ) as DragObject;


        // Check to see if we have a full dragdrop control coming in, or just a control that we need to create a DesignerItem for.
        if ( !string.IsNullOrEmpty( xamlString?.Xaml ) )
        {
          // Deserialize the content we are given.
          var xmlReader = XmlReader.Create( new StringReader( xamlString.Xaml ) );
          var content = XamlReader.Load( xmlReader );



          if ( content != null )
          {
            // Create a new DesignerItem.  All controls added to a DesignerCanvas must be DesignerItems.
            // This is somewhat confusing in the XAML, so we will demonstrate how it can be done this way,
            // and our sample will handle it this way as well.
            var newItem = new DesignerItem
            {
              Content = content
            };

            Point pntDrop = e.GetPosition( this );

            if ( xamlString.DesiredSize != null )
            {
              //  Set the width/height to the desired size
              Size desiredSize = xamlString.DesiredSize.Value;
              newItem.Width = desiredSize.Width;
              newItem.Height = desiredSize.Height;

              //  Adjust it so that we are dropping this in the center (for the control that we are using at least this works well).
              Canvas.SetLeft( newItem, Math.Max( 0, pntDrop.X - newItem.Width / 2 ) );
              Canvas.SetTop( newItem, Math.Max( 0, pntDrop.Y - newItem.Height / 2 ) );
            }
            else
            {
              //  If there is no desired size, then let the size of the content determine the size - don't adjust to center.
              Canvas.SetLeft( newItem, Math.Max( 0, pntDrop.X ) );
              Canvas.SetTop( newItem, Math.Max( 0, pntDrop.Y ) );
            }

            // Add DesignerItem the way every item is added, so it is hooked up and reported
            this.AddDesignerItem( newItem, new Point( Canvas.GetLeft( newItem ), Canvas.GetTop( newItem ) ) );

            // Make sure that the new item is the only thing selected.
            this.SetDesignerItemSelection( newItem );

            if ( FocusManager.GetFocusedElement( FocusManager.GetFocusScope( this ) ) != newItem )
            {
              FocusManager.SetFocusedElement( this, newItem );
            }
          }

          // Mark this event as handled, since we absolutely consume it in this case.
          e.Handled = true;
        }
      }
      catch ( Exception )
      {
        // We just eat any exception when dropping.
        // ReSharper disable once EmptyGeneralCatchClause
      }
    }
    #endregion DragDrop Event Handlers

    protected override Size MeasureOverride( Size constraint )
    {
      Size size = new Size ();

      foreach ( UIElement element in this.Children)
      {
        double left = Canvas.GetLeft(element);
        double top  = Canvas.GetTop( element );
        left = double.IsNaN(left) ? 0 : left;
        top = double.IsNaN(top) ? 0 : top;

        element.Measure( constraint );
        Size desiredSize = element.DesiredSize;
        if (!double.IsNaN(desiredSize.Width) && !double.IsNaN(desiredSize.Height))
        {
          size.Width = Math.Max( size.Width, left + desiredSize.Width );
          size.Height = Math.Max( size.Height, top + desiredSize.Height );
        }
      }

      // add some margin to the bottom and right 
      size.Width += 10;
      size.Height += 10;

      return size;
    }

    #region Command Interfaces
    public ICommand ZoomInCommand
    {
      get
      {
        return _zoomInCommand ?? ( _zoomInCommand = new RelayCommand( ExecuteZoomIn ) );
      }
    }

    public ICommand ZoomOutCommand
    {
      get
      {
        return _zoomOutCommand ?? ( _zoomOutCommand = new RelayCommand( ExecuteZoomOut ) );
      }
    }

    public bool CanSnapToVertGuideline( object o )
    {
      bool bCanDo = false;
      if ( SelectedItems.Count > 0 && GuidelineSet != null && GuidelineSet.HasVerticalGuidelines && GuidelinesAreVisible )
      {
        bCanDo = true;
      }

      return bCanDo;
    }

    public bool CanSnapToHorizGuideline( object o )
    {
      bool bCanDo = false;
      if ( SelectedItems.Count > 0 && GuidelineSet != null && GuidelineSet.HasHorizontalGuidelines && GuidelinesAreVisible )
      {
        bCanDo = true;
      }

      return bCanDo;
    }

    private void ExecuteZoomIn( object o )
    {
      try
      {
        var scale = Scale;
        Scale = scale + ( scale * 0.2 );

      }
      catch ( ArgumentException )
      {
        // ignore this exception
      }
    }

    private void ExecuteZoomOut( object o )
    {
      try
      {
        var scale = Scale;
        Scale = scale - ( scale * 0.2 );
      }
      catch ( ArgumentException )
      {
        // ignore this exception
      }
    }

    public ICommand RemoveAllGuideLinesCommand
    {
      get
      {
        return _removeAllGuideLines ?? ( _removeAllGuideLines = new RelayCommand( this.RemoveAllGuideLines, this.CanRemoveAllGuideLines ) );
      }
    }

    public ICommand RemoveGuideLineCommand
    {
      get
      {
        return _removeGuideLine ?? ( _removeGuideLine = new RelayCommand( this.RemoveGuideLine, this.CanRemoveGuideLine ) );
      }
    }

    public ICommand ShowOrHideGuideLinesCommand
    {
      get
      {
        return _hideGuideLines ?? ( _hideGuideLines = new RelayCommand( this.ShowHideGuideLines, CanShowHideGuideLines ) );
      }
    }

    public ICommand AddVerticalGuideLineCommand
    {
      get
      {
        return _addVerticalGuideLine ?? ( _addVerticalGuideLine = new RelayCommand( this.AddStdVerticalGuideLine, this.CanExecuteVerticalMode ) );
      }
    }

    public ICommand AddHorizontalGuideLineCommand
    {
      get
      {
        return _addHorizontalGuideLine ?? ( _addHorizontalGuideLine = new RelayCommand( this.AddStdHorizontalGuideLine, this.CanExecuteHroizontalMode ) );
      }
    }

    protected Point GetCanvasCenter()
    {
      Point leftTop = new Point();
      Point rightBottom = new Point();
      GetCanvasVisibleArea( ref leftTop, ref rightBottom );

      return new Point((( rightBottom.X - leftTop.X) * 0.5) + leftTop.X , (( rightBottom.Y - leftTop.Y) * 0.5) + leftTop.Y);
    }

    private void AddStdVerticalGuideLine( object o )
    {
      AddVerticalGuideline(GetCanvasCenter());
    }

    private void AddStdHorizontalGuideLine( object o )
    {
      AddHorizontalGuideline( GetCanvasCenter() );
    }

    public void GetCanvasVisibleArea(ref Point leftTopPnt, ref Point rightBottomPnt ) 
    {
      
      double height = this.RenderSize.Height;
      double width = this.RenderSize.Width;
      double top = 0;
      double left = 0;
      
      try
      {
        if ( VisualTreeHelper.GetParent( this ) is ScrollContentPresenter parent )
        {

          parent.UpdateLayout();
          if ( parent.CanVerticallyScroll )
          {
              height = this.RenderSize.Height - ( ( parent.ScrollOwner.ScrollableHeight - parent.ScrollOwner.VerticalOffset ) / Scale );
              top = ( parent.ScrollOwner.ScrollableHeight / Scale ) - ( this.RenderSize.Height - height );
          }

          if ( parent.CanHorizontallyScroll )
          {
              width = this.RenderSize.Width - ( ( parent.ScrollOwner.ScrollableWidth - parent.ScrollOwner.HorizontalOffset ) / Scale );
              left = ( parent.ScrollOwner.ScrollableWidth / Scale ) - ( this.RenderSize.Width - width );
          }
        }

      }
      catch ( Exception )
      {
        height = this.RenderSize.Height;
        width = this.RenderSize.Width;
        top = 0.0;
        left = 0.0;
      }
      finally
      {
        leftTopPnt.X = left;
        leftTopPnt.Y = top;
        rightBottomPnt.X = width;
        rightBottomPnt.Y = height;
      }
    }

    public void ShowHideGuideLines( object o )
    {
      bool bShow = ( bool ) o;
      Visibility enumVis = bShow ? Visibility.Visible : Visibility.Hidden;
      AdornerLayer layer = AdornerLayer.GetAdornerLayer( this );
      Adorner[] adorners = layer?.GetAdorners( this );

      if ( adorners != null )
      {
        foreach ( GuidelineAdorner item in adorners.OfType<GuidelineAdorner>() )
        {
          item.Visibility = enumVis;
        }
      }

      SnapToGuidelinesEnabled = bShow;
    }

    private bool CanExecuteHroizontalMode( object o )
    {
      return this.GuidelinesAreVisible;
    }

    private bool CanExecuteVerticalMode( object o )
    {
      return this.GuidelinesAreVisible;
    }

    private void RemoveGuideLine( object o )
    {
      if ( this.GuidelineSet == null )
      {
        return;
      }

      if ( o is Adorner adorner )
      {
        AdornerLayer layer = AdornerLayer.GetAdornerLayer( this );
        if ( layer != null )
        {
          var hadHorizGuidelines = this.GuidelineSet.HasVerticalGuidelines;
          var hadVertGuidelines = this.GuidelineSet.HasHorizontalGuidelines;

          layer.Remove( adorner );
          this.GuidelineSet.Remove( ( GuidelineAdorner )o );

          if( hadHorizGuidelines != this.GuidelineSet.HasVerticalGuidelines || hadVertGuidelines != this.GuidelineSet.HasHorizontalGuidelines )
          {
            if ( !SuppressGuidelineEvents )
            {
              this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerGuideLinesExistStateChange, this );
            }
          }
        }
      }
    }

    public void RemoveAllGuideLines( object o )
    {
      if ( this.GuidelineSet == null )
      {
        return;
      }

      if ( this.GuidelineSet.HasHorizontalGuidelines || this.GuidelineSet.HasVerticalGuidelines )
      {
        AdornerLayer layer = AdornerLayer.GetAdornerLayer( this );
        if ( layer != null )
        {
          Adorner[] adorners = layer.GetAdorners( this );
          if ( adorners != null )
          {
            foreach ( var adorner in adorners )
            {
              layer.Remove( adorner );
            }
          }

          this.GuidelineSet.ClearAllGuidelines();
          if ( !this.SuppressGuidelineEvents )
          {
            this.RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType.DesignerGuideLinesExistStateChange, this );
          }
        }
      }
    }

    private static bool CanShowHideGuideLines( object o )
    {
      return true;
    }

    private bool CanRemoveAllGuideLines( object o )
    {
      return this.GuideLinesExist( o );
    }

    private bool CanRemoveGuideLine( object o )
    {
      return this.GuideLinesExist( o ) && GuidelinesAreVisible;
    }

    private bool GuideLinesExist( object o )
    {
      return this.GuidelineSet != null && ( this.GuidelineSet.HasHorizontalGuidelines || this.GuidelineSet.HasVerticalGuidelines );
    }

    public bool GuidelinesAreVisible => GuidelineSet != null && SnapToGuidelinesEnabled;

    #endregion Command interfaces

    #region OnDesignerItemChangedEventHandling Methods

    /// <summary>
    /// Event handler that is called when one of the contained DesignerItems has changed.
    /// This event will have been preceded by another event that indicates the type of change.
    /// Currently change events are DesignerItemMoved and DesignerItemResized.
    /// </summary>
    /// <param name="sender">The DesignerItem that has changed.</param>
    /// <param name="e">Arguments for the change event on the DesignerItem.</param>
    protected void OnDesignerItemChanged( object sender, DesignerCanvasEventArgs e )
    {

      DesignerItemMovedEventArgs moveArgs = e as DesignerItemMovedEventArgs;
      if ( moveArgs != null )
      {
        var args = new DesignerItemMovedEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, moveArgs.Item, moveArgs.OldPosition, moveArgs.NewPosition );

        this.RaiseEvent( args );
        return;
      }

      if ( e is DesignerItemResizedEventArgs resizeArgs )
      {
        var args = new DesignerItemResizedEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, resizeArgs.Item,
          resizeArgs.OldSize, resizeArgs.NewSize, resizeArgs.OldPosition, resizeArgs.NewPosition );

        this.RaiseEvent( args );
        return;
      }

      var otherArgs = new DesignerCanvasEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, e.Source, e.EventType );

      this.RaiseEvent( otherArgs );
    }
    #endregion OnDesignerItemChangedEventHandling Methods

    #region Events

    // Provide CLR accessors for the event
    public event DesignerCanvasRoutedEventHandler DesignerCanvasChanged
    {
      add
      {
        this.AddHandler( DesignerCanvasChangedEvent, value );
      }
      remove
      {
        this.RemoveHandler( DesignerCanvasChangedEvent, value );
      }
    }

    #region Event Raisers

    ///<summary>
    /// Notification hook for derived classes to add additional 
    /// smart guides.  The guides will overwrite those added 
    /// by item placement
    /// </summary>
    protected virtual void AddSmartGuidesHook( List<double> horizontalGuides, List<double> verticalGuides, bool bSort )
    {
      // intentionally left empty
    }

    protected virtual void RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType eventType, Rect rect )
    {
      var args = new DesignerCanvasEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, this, eventType, rect );
      this.RaiseEvent( args );
    }

    protected virtual void RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType eventType, Point clickedPoint )
    {
      var args = new DesignerCanvasEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, this, eventType, clickedPoint );
      this.RaiseEvent( args );
    }

    /// <summary>
    /// Raise the DesignerCanvasChanged event.
    /// </summary>
    /// <param name="eventType">The event type.</param>
    /// <param name="source">The source object which is causing the change event to be raised.</param>
    public virtual void RaiseDesignerCanvasChangedEvent( DesignerCanvasEventType eventType, object source )
    {
      var args = new DesignerCanvasEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, source, eventType );
      this.RaiseEvent( args );
    }

    public virtual void RaiseDesignerCanvasPropertyChangingEvent( DesignerCanvasEventType eventType, DesignerCanvasPropertyChangingType propertyChangingType, object source )
    {
      var args = new DesignerCanvasEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, source, eventType )
      {
        PropertyChangingType = propertyChangingType
      };
      this.RaiseEvent( args );
    }

    protected virtual void RaiseDesignerCanvasChangedOnItemMoveEvent( object source, Point oldPosition, Point newPosition )
    {
      var args = new DesignerItemMovedEventArgs( DesignerCanvas.DesignerCanvasChangedEvent, source, oldPosition, newPosition );
      this.RaiseEvent( args );
    }

    public virtual void RaiseDesignerCanvasChangedOnItemResizeEvent( object source, Size oldSize, Size newSize, Point oldPosition, Point newPosition )
    {
      var args = new DesignerItemResizedEventArgs( DesignerCanvasChangedEvent, source, oldSize, newSize, oldPosition, newPosition );
      this.RaiseEvent( args );
    }
    public IEnumerable<UIElement> ChildrenSortedOnZIndex()
    {
      return this.Children.Cast<UIElement>().ToList().OrderBy( Panel.GetZIndex );
    }

    public bool ValidItemInsertionIndex( int index )
    {
        return index >= InsertAtEnd && index <= Children.Count;
    }
    #endregion Event Raisers

    #endregion Events
  }
}
