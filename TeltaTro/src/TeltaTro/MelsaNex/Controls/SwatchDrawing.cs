using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// This is a shorthand class wrapper of the power of System.Windows.Media's DrawingGroup.
    /// It allows for easy adding of different shapes and symbols.
    /// Once a collection of drawing objects (via the Add... methods) have been made the resulting
    /// InternalDrawing can then be used for output to any rendering system.
    /// </summary>
    public class SwatchDrawing : ISwatchDrawing
    {
        /// <summary>
        /// Replaced by a frozen clone in SetBitmapScalingMode, so callers holding InternalDrawing
        /// may keep the old instance.
        /// </summary>
        private DrawingGroup _drawingGroup = new DrawingGroup();
        /// <summary>
        /// Centre of the first symbol or image added; later symbols and images are placed against
        /// it, so it stays fixed once the drawing is not empty.
        /// </summary>
        private Point _center;
        /// <summary>
        /// Line endpoints fixed by the first AddLine on an empty drawing and reused by later calls.
        /// </summary>
        private Point _lineBeg;
        private Point _lineEnd;
        /// <summary>
        /// Rect fixed by the first AddRect on an empty drawing and reused by later calls, whatever
        /// sizes those pass.
        /// </summary>
        private Rect _rect;
        /// <summary>
        /// Shadow offset as a fraction of font size: 20 pt gives a 1 px offset right and down.
        /// </summary>
        private const double _shadowAdjustment = 0.05; // 1/20th of font size
        /// <summary>
        /// Halo pen width as a fraction of font size: 50 pt gives a 3 px halo stroke.
        /// </summary>
        private const double _haloAdjustment = 0.06; // 3/50th of font size

        /// <summary>
        /// Returns the Internal WPF Drawing portion of this class built by adding drawings via
        /// the Add... methods.
        /// </summary>
        public Drawing InternalDrawing => _drawingGroup;

        /// <summary>
        /// Returns whether the drawing is empty or not.
        /// </summary>
        public bool IsEmpty => _drawingGroup.Bounds.IsEmpty;

        /// <summary>
        /// Tests the drawnings to see if includes an image or not.
        /// </summary>
        public bool IsImage
        {
            // Scans the top-level children only; an image nested in a sub-group added with
            // AddDrawing is not found.
            get
            {
                var hasImage = false;

                if (_drawingGroup?.Children != null)
                {
                    var i = 0;
                    while (!hasImage && i < _drawingGroup?.Children.Count)
                    {
                        hasImage = _drawingGroup?.Children[i] is ImageDrawing;
                        i++;
                    }
                }
                return hasImage;
            }
        }

        /// <summary>
        /// Freezes the completion of the drawing once the Add... methods have been called building
        /// the drawing.
        /// </summary>
        public void Freeze()
        {
            // A group holding an unfreezable part cannot freeze and stays mutable; no error is
            // raised.
            if (_drawingGroup.CanFreeze)
                _drawingGroup.Freeze();
        }

        /// <summary>
        /// Returns the width of the current drawing group.
        /// </summary>
        public double Width => _drawingGroup.Bounds.Width;

        /// <summary>
        /// Returns the Height of the current drawing group.
        /// </summary>
        public double Height => _drawingGroup.Bounds.Height;

        /// <summary>
        /// Left edge that centres an item of the given width on _center.X, e.g. centre 10 and width
        /// 8 gives 6.
        /// </summary>
        private double HorizontalOffset(double width)
        {
            return _center.X - width / 2;
        }

        private double VerticalOffset(VerticalAlignment verticalAlignment, double height)
        {
            double vertOffset;

            switch (verticalAlignment)
            {
                case VerticalAlignment.Center:
                    vertOffset = _center.Y - height / 2;
                    break;
                case VerticalAlignment.Bottom:
                    // Bottom stacks the item 3 px below the current content, e.g. bounds height 20
                    // places its top at 23.
                    vertOffset = IsEmpty ? 0 : _drawingGroup.Bounds.Height + 3;
                    break;
                default:
                    // Top and Stretch are not supported and throw.
                    throw new NotImplementedException("Only center and bottom vertical alignment is implemented.");
            }
            return vertOffset;
        }

        /// <summary>
        /// Adds a rectangle to the current drawing.
        /// </summary>
        /// <param name="width">Desired width of the rectangle.</param>
        /// <param name="height">Desired height of the rectangle.</param>
        /// <param name="brush">Internal fill color.</param>
        /// <param name="borderPen">Border formatting</param>
        /// <param name="edgeMode">WPF edge mode setting.</param>
        /// <param name="bitmapScalingMode">WPF bitmap scaling mode.</param>
        /// <returns>True if a rectangle is added to the current drawing.</returns>
        public bool AddRect(double width, double height, WpfBrush brush, WpfPen borderPen,
            EdgeMode edgeMode = EdgeMode.Aliased, BitmapScalingMode bitmapScalingMode = BitmapScalingMode.NearestNeighbor)
        {
            // Returns false without drawing for a null brush or pen or a non-positive size.
            if (brush == null || borderPen == null || width <= 0 || height <= 0)
                return false;

            var previousChildrenCount = _drawingGroup.Children.Count;

            // Insets the rect by half the pen thickness so the stroke stays inside width x height:
            // 20 x 10 with a 2 px pen gives (1,1,18,8); if the pen is too thick the full size is
            // kept.
            if (IsEmpty)
            {
                var maxPenThickness = borderPen.GetLargestThickness();
                _rect.X = maxPenThickness / 2;
                _rect.Y = maxPenThickness / 2;
                _rect.Width = width - maxPenThickness > 0 ? width - maxPenThickness : width;
                _rect.Height = height - maxPenThickness > 0 ? height - maxPenThickness : height;
            }

            var drawingGroup = WpfPenHelper.BuildDrawingGroupForGeometry(new RectangleGeometry(_rect), borderPen, brush,
                edgeMode, bitmapScalingMode);

            if (drawingGroup != null)
                _drawingGroup.Children.Add(drawingGroup);

            // Success means a child was appended; a null group from the helper returns false.
            return _drawingGroup.Children.Count > previousChildrenCount;
        }

        /// <summary>
        /// Adds a clipped rect or ellipse to the current drawing. Originally used for cartouche drawing.
        /// </summary>
        /// <param name="x">X location relative to 0.</param>
        /// <param name="y">Y location relative to 0.</param>
        /// <param name="width">Width of the rect or ellipse in pixels.</param>
        /// <param name="height">Height of the rect or ellipse in pixels</param>
        /// <param name="isEllipse">If false it will be a rect, otherwise it will be an ellipse.</param>
        /// <param name="clipRect">Rect describing the clip boundry region.</param>
        /// <param name="brush">Internal fill color.</param>
        /// <param name="borderPen">Line formatting.</param>
        /// <param name="edgeMode">WPF edge mode setting.</param>
        /// <param name="bitmapScalingMode">WPF bitmap scaling mode.</param>
        /// <returns>True if a rect or ellipse is added to the current drawing.</returns>
        public bool AddClippedRectOrEllipse(double x, double y, double width, double height, bool isEllipse, Rect clipRect,
                                            WpfBrush brush, WpfPen borderPen,
                                            EdgeMode edgeMode = EdgeMode.Aliased, BitmapScalingMode bitmapScalingMode = BitmapScalingMode.NearestNeighbor)
        {
            if (brush == null || borderPen == null || width <= 0 || height <= 0)
                return false;

            var previousChildrenCount = _drawingGroup.Children.Count;

            // The x, y, width and height are used as given, with no pen inset, unlike AddRect.
            var drawingGroup = CreateRectOrEllipseDrawingGroup(x, y, width, height, isEllipse, brush, borderPen, edgeMode,
                bitmapScalingMode);

            if (drawingGroup != null)
            {
                var clipRectangle = new RectangleGeometry(clipRect);
                // The clip is in the drawing's own coordinates and hides any part of the shape or
                // stroke outside clipRect.
                drawingGroup.ClipGeometry = clipRectangle;
                _drawingGroup.Children.Add(drawingGroup);
            }

            return _drawingGroup.Children.Count > previousChildrenCount;
        }

        [SuppressMessage("ReSharper", "ParameterTypeCanBeEnumerable.Local")]
        DrawingGroup CreateRectOrEllipseDrawingGroup(double x, double y, double width, double height, bool isEllipse,
            WpfBrush brush, WpfPen borderPen, EdgeMode edgeMode = EdgeMode.Aliased, BitmapScalingMode bitmapScalingMode = BitmapScalingMode.NearestNeighbor)
        {
            var rect = new Rect(x,y,width,height);
            Geometry geometry;

            if (isEllipse)
                geometry = new EllipseGeometry(rect);
            else
                geometry = new RectangleGeometry(rect);

            return WpfPenHelper.BuildDrawingGroupForGeometry(geometry, borderPen, brush, edgeMode, bitmapScalingMode);
        }
        
        /// <summary>
        /// Adds a simple line to the current drawing. The line will always pass through the center of drawing.
        /// </summary>
        /// <param name="width">The width in pixels of the current drawing.</param>
        /// <param name="height">The height in pixels of the current drawing.</param>
        /// <param name="linePen">Line formatting.</param>
        /// <param name="edgeMode">WPF edge mode setting.</param>
        /// <returns>True if a line is added to the current drawing.</returns>
        public bool AddLine(double width, double height, WpfPen linePen, EdgeMode edgeMode = EdgeMode.Aliased)
        {
            if (linePen == null || width <= 0 || height <= 0)
                return false;

            var previousChildrenCount = _drawingGroup.Children.Count;

            if (IsEmpty)
            {
                // Horizontal line through mid-height, inset by half the pen so the caps stay
                // within the width: width 20 with a 4 px pen runs from x 2 to 18 at y height/2.
                var maxPenThicknessDiv2 = linePen.GetLargestThickness()/2;
                _lineBeg.X = maxPenThicknessDiv2;
                _lineBeg.Y = height / 2;
                _lineEnd.X = width - maxPenThicknessDiv2 > 0 ? width - maxPenThicknessDiv2 : width;
                _lineEnd.Y = height / 2;
            }

            var drawingGroup = WpfPenHelper.BuildDrawingGroupForGeometry(new LineGeometry(_lineBeg, _lineEnd), linePen,
                null, edgeMode, BitmapScalingMode.NearestNeighbor);

            if (drawingGroup != null)
                _drawingGroup.Children.Add(drawingGroup);

            return _drawingGroup.Children.Count > previousChildrenCount;
        }

        /// <summary>
        /// Adds a simple line to the current drawing from a beginning point to an ending point.
        /// </summary>
        /// <param name="x1">Beginning x location reltive to 0.</param>
        /// <param name="y1">Beginning y location relative to 0.</param>
        /// <param name="x2">Ending x location relative to 0.</param>
        /// <param name="y2">Ending y location relative to 0.</param>
        /// <param name="linePen">Line formatting.</param>
        /// <param name="edgeMode">WPF edge mode setting.</param>
        /// <returns>True if a line is added to the current drawing.</returns>
        public bool AddLine(double x1, double y1, double x2, double y2, WpfPen linePen,
            EdgeMode edgeMode = EdgeMode.Aliased)
        {
            // Endpoints are used as given, with no size check or pen inset.
            if (linePen == null)
                return false;

            var previousChildrenCount = _drawingGroup.Children.Count;

            var lineBeg = new Point(x1, y1);
            var lineEnd = new Point(x2, y2);

            var drawingGroup = WpfPenHelper.BuildDrawingGroupForGeometry(new LineGeometry(lineBeg, lineEnd), linePen, null,
                edgeMode, BitmapScalingMode.NearestNeighbor);

            if (drawingGroup != null)
                _drawingGroup.Children.Add(drawingGroup);

            return _drawingGroup.Children.Count > previousChildrenCount;
        }

        /// <summary>
        /// Adds a partial circle for use in creation of pie symbology. Utilized an approach suggested in this WPF 
        /// code project: http://www.codeproject.com/Tips/239901/Draw-a-Pie-in-WPF
        /// </summary>
        /// <param name="rect">Boundaries of the pie handle.</param>
        /// <param name="startPoint">The beginning point where the ellipse wedge will start drawing. This revolves around the
        /// center point of the rect parameter.</param>
        /// <param name="endPoint">The beginning point where the ellipse wedge will stop drawing.</param>
        /// <param name="brush">Internal fill color.</param>
        /// <param name="borderPen">Line formatting.</param>
        /// <param name="edgeMode">WPF edge mode setting.</param>
        /// <param name="bitmapScalingMode">WPF bitmap scaling mode.</param>
        /// <returns>True if a pie wedge is added to the current drawing.</returns>
        public bool AddPieWedge(Rect rect, Point startPoint, Point endPoint,
            WpfBrush brush, WpfPen borderPen, EdgeMode edgeMode = EdgeMode.Aliased, BitmapScalingMode bitmapScalingMode = BitmapScalingMode.NearestNeighbor)
        {
            // Returns false for a null brush or pen or an empty rect.
            if (brush == null || borderPen == null || rect.Width <= 0 || rect.Height <= 0)
                return false;

            var previousChildrenCount = _drawingGroup.Children.Count;
            var drawingGroup = new DrawingGroup();
            var pathGeometry = CreatePieWedgeGeometry(rect, startPoint, endPoint);
            
            // The path from CreatePieWedgeGeometry is never null, so a valid brush, pen and rect
            // always append a group.
            if (pathGeometry != null)
            {
                WpfPenHelper.AddGeometryToDrawingGroup(drawingGroup, pathGeometry, true, false, borderPen, brush, edgeMode,
                    bitmapScalingMode);
                _drawingGroup.Children.Add(drawingGroup);
            }

            return _drawingGroup.Children.Count > previousChildrenCount;
        }

        /// <summary>
        /// This method calculates the pie wedge for a pie symbol. It is based upon MIF/MID where the
        /// points outside of the pie wedge in the rect determine which quadrant the wedge appears in.
        /// </summary>
        /// <param name="rect">Boundaries of the pie handle.</param>
        /// <param name="startPoint">The beginning point where the ellipse wedge will start drawing. This revolves around the
        /// center point of the rect parameter.</param>
        /// <param name="endPoint">The beginning point where the ellipse wedge will stop drawing.</param>
        /// <returns>Path geometry of the pie wedge.</returns>
        PathGeometry CreatePieWedgeGeometry(Rect rect, Point startPoint, Point endPoint)
        {
            // Closed figure from the centre to startPoint, a counter-clockwise small arc to
            // endPoint, then back to the centre; IsLargeArc false means a wedge can never pass 180
            // degrees.
            PathGeometry g = new PathGeometry();
            // Centre of the rect, e.g. (0,0,40,20) gives (20,10); the arc radii are half the width
            // and height.
            Point center = new Point((rect.Left + (rect.Right - rect.Left) / 2), (rect.Top + (rect.Bottom - rect.Top) / 2));

            var lineSegment1 = new LineSegment(startPoint, true);

            // Create the ArcSegment.
            ArcSegment arcSegment = new ArcSegment
            {
                IsLargeArc = false,
                Point = endPoint,
                Size = new Size(rect.Width / 2, rect.Height / 2),
                SweepDirection = SweepDirection.Counterclockwise
            };

            var lineSegment2 = new LineSegment(center, true);

            PathFigure pathFigure = new PathFigure
            {
                StartPoint = center,
                IsClosed = true
            };

            // Add the arc segment to the path figure.
            pathFigure.Segments.Add(lineSegment1);
            pathFigure.Segments.Add(arcSegment);
            pathFigure.Segments.Add(lineSegment2);

            g.Figures.Add(pathFigure);

            return g;
        }

        /// <summary>
        /// Add a font symbol to the current drawing.
        /// </summary>
        /// <param name="charString">String character representation of a character.</param>
        /// <param name="fontFamily">Font family of the glyph.</param>
        /// <param name="size">font size.</param>
        /// <param name="color">Color of the resulting font glyph.</param>
        /// <param name="angle">The angle in degrees of the resulting font glyph from 0 to 359.</param>
        /// <param name="halo">Surround giving the symbol a border lined with the halo color.</param>
        /// <param name="haloColor">The Internal coloring of the halo border.</param> 
        /// <param name="italic">Italic formating for the symbol., as True to italicize.</param>
        /// <param name="bold">Bold format for the symbol., true to bold. </param>
        /// <param name="shadow">True to add a shadow. if false, all values below this parameter are ignored.</param>
        /// <param name="shadowColor">The color of the shadow, if addShadow is false, this value is ignored.</param>
        /// <param name="verticalAlignment">Center or Bottom are the two options.</param>
        /// <returns>True if the font glyph is added to the current drawing.</returns>
        public bool AddSymbol(string charString, string fontFamily, double size, Color color, double angle, bool halo,
            Color haloColor, bool italic, bool bold, bool shadow, Color shadowColor, VerticalAlignment verticalAlignment)
        {
            // Counted before the argument checks, so an early return still compares against the
            // original count.
            var previousChildrenCount = _drawingGroup.Children.Count;

            if (charString == null || fontFamily == null)
                return false;

            if (charString.Length <= 0 || size <= 0)
                return false;

            // Append adds one DrawingGroup child when the context is closed at the end of the
            // using block, even if the geometry is null.
            using (var dc = _drawingGroup.Append())
            {
                var formattedText = new FormattedText(charString,
                                                        Thread.CurrentThread.CurrentCulture,
                                                        FlowDirection.LeftToRight,
                                                        new Typeface(fontFamily),
                                                        size,
                                                        Brushes.Black,
                                                        WpfHelper.PixelsPerDensityIndependentPixel);

                if (italic)
                    formattedText.SetFontStyle(FontStyles.Italic);

                if (bold)
                    formattedText.SetFontWeight(FontWeights.Bold);

                var offSet = new Point(0, 0);

                // The first glyph on an empty drawing sits at the origin and sets _center to its
                // middle; later glyphs and images centre on it.
                if (IsEmpty)
                {
                    // If drawing is empty just center the glyph
                    _center.X = formattedText.Width / 2;
                    _center.Y = formattedText.Height / 2;
                }
                else
                {
                    // Get the correct offset for the passed in location
                    offSet.X = HorizontalOffset(formattedText.Width);
                    // Throws for alignments other than Center or Bottom, but only when the drawing
                    // already has content.
                    offSet.Y = VerticalOffset(verticalAlignment, formattedText.Height);
                }

                var geometry = formattedText.BuildGeometry(offSet);

                if (geometry == null)
                {
                    dc.Close();
                    return false;
                }

                // Rotation is about the drawing origin (0,0), not the glyph centre, with the same
                // angle for shadow and glyph.
                var rotated = !WpfHelper.DoublesEqual(angle, 0);

                // The shadow is drawn first so the halo and glyph paint over it; the rotation is
                // applied before the shift so the offset stays down and right on screen.
                if (shadow) // Draw shadow first
                {
                    var transforms = new TransformGroup();

                    if (rotated)
                        transforms.Children.Add(new RotateTransform(angle));
                    
                    var shadowOffset = size * _shadowAdjustment;

                    transforms.Children.Add(new TranslateTransform(shadowOffset, shadowOffset));

                    dc.PushTransform(transforms);

                    var shadowBrush = new SolidColorBrush(shadowColor);
                    dc.DrawGeometry(shadowBrush, null, geometry);

                    // Pop removes only the shadow transform; the glyph's rotation pushed next
                    // stays until the context closes.
                    dc.Pop();
                }

                // draw retated symbol

                if(rotated)
                    dc.PushTransform(new RotateTransform(angle));

                // The halo stroke is drawn before the fill so the fill covers the inner half of
                // the stroke and only the outer half shows as a border.
                if (halo)
                {
                    var markerHaloPen = new Pen(new SolidColorBrush(haloColor), size * _haloAdjustment)
                    {
                        LineJoin = PenLineJoin.Round
                    };
                    
                    dc.DrawGeometry(null, markerHaloPen, geometry);
                }

                var brush = new SolidColorBrush(color);
                dc.DrawGeometry(brush, null, geometry);

            }

            return _drawingGroup.Children.Count > previousChildrenCount;
        }

        /// <summary>
        /// Adds a text string to the current drawing; usually this will be used instead of a symbol when
        /// creating umlimited content for a ValueStyle ar RangeStyle.
        /// </summary>
        /// <param name="x">X location relative to 0.</param>
        /// <param name="y">Y location relative to 0.</param>
        /// <param name="charString">The text string to use, with the "\n" character interpretted as the carriage return.</param>
        /// <param name="fontFamily">Font family of the string.</param>
        /// <param name="size">FOnt size.</param>
        /// <param name="color">Color for the string.</param>
        /// <param name="italic">Italic formating.</param>
        /// <param name="bold">Bold format</param>
        /// <returns>True if glyphs are added to the current drawing.</returns>
        public bool AddText(double x, double y, string charString, string fontFamily, double size,
            Color color, bool italic, bool bold)
        {
            if (charString == null || fontFamily == null)
                return false;

            if (charString.Length <= 0 || size <= 0)
                return false;

            var previousChildrenCount = _drawingGroup.Children.Count;

            var formattedText = new FormattedText(charString,
                                                    Thread.CurrentThread.CurrentCulture,
                                                    FlowDirection.LeftToRight,
                                                    new Typeface(fontFamily),
                                                    size,
                                                    Brushes.Black,
                                                    WpfHelper.PixelsPerDensityIndependentPixel);

            if (italic)
                formattedText.SetFontStyle(FontStyles.Italic);

            if (bold)
                formattedText.SetFontWeight(FontWeights.Bold);

            var location = new Point(x, y);

            var geometry = formattedText.BuildGeometry(location);

            if (geometry == null)
                return false;

            // Text is filled through WpfBrush with no pen; the glyphs are drawn at (x, y) as given
            // and _center is neither set nor used.
            var styles = new WpfBrush(2, color, System.Windows.Media.Colors.Transparent, true);

            var drawingGroup = WpfPenHelper.BuildDrawingGroupForGeometry(geometry, null, styles, EdgeMode.Unspecified,
                BitmapScalingMode.HighQuality);

            if (drawingGroup != null)
                _drawingGroup.Children.Add(drawingGroup);

            return _drawingGroup.Children.Count > previousChildrenCount;
        }

        /// <summary>
        /// Returns a System.Drawing Bitmap generated by reading the path parameter. Note: This method
        /// will only utilize *.bmp files and doesn't include support for other image extensions.
        /// </summary>
        /// <param name="imageFilename">The full directory path and image filename with extension. Note: This
        /// method will only utilize *.bmp files and doesn't include support for other image extensions.</param>
        /// <param name="applyColor">True if the bitmap were going to manipulate the color.</param>
        /// <param name="color">The color to apply to the Bitmap.</param>
        /// <param name="showBackground">Flag indicating whether the background color should be shown (true) or made
        /// transparent (false).</param>
        /// <returns>A System.Drawing Bitmap, it can be null it not found or in error.</returns>
        [SuppressMessage("ReSharper", "ConvertIfStatementToReturnStatement")]
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public static Bitmap CreateBitmap(string imageFilename, bool applyColor, System.Windows.Media.Color color, bool showBackground)
        {
            // Any failure while loading or recolouring yields null, as a missing file does.
            try
            {
                if (!File.Exists(imageFilename))
                    return null;

                // Image.FromFile keeps the file locked while the image lives; as returns null for
                // a non-Bitmap image, which gives null here too.
                var orgBitmap = Image.FromFile(imageFilename) as Bitmap;

                var newBitmap = GetBitmapWithColorAndBackground(applyColor, color, showBackground, orgBitmap);
                return newBitmap;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Takes ownership of orgBitmap: disposes it when a recoloured copy is returned, otherwise
        /// returns it.
        /// </summary>
        private static Bitmap GetBitmapWithColorAndBackground(bool applyColor, Color color, bool showBackground, Bitmap orgBitmap)
        {
            if (orgBitmap != null)
            {
                if (applyColor) //Bitmap with Color swatch (either transparent or opaque)
                {
                    var monoBitmap = SwatchHelper.ToMonochromeBitmap(orgBitmap);
                    if (monoBitmap != null)
                    {
                        var colorPalette = monoBitmap.Palette;

                        // Every palette entry equal to opaque black becomes the requested colour
                        // at full alpha, ignoring its alpha.
                        for (var i = 0; i < monoBitmap.Palette.Entries.Length; i++)
                        {
                            //black color has all zeros.
                            if (colorPalette.Entries[i].A == System.Drawing.Color.Black.A 
                                && colorPalette.Entries[i].R == System.Drawing.Color.Black.R
                                && colorPalette.Entries[i].G == System.Drawing.Color.Black.G
                                && colorPalette.Entries[i].B == System.Drawing.Color.Black.B)
                                colorPalette.Entries[i] = System.Drawing.Color.FromArgb(255, color.R, color.G, color.B);
                        }
                        // Reassigned because Bitmap.Palette hands out a copy; edits to its entries
                        // only take effect when it is set back.
                        monoBitmap.Palette = colorPalette;
                        
                        // Without background, white pixels become transparent after recolouring,
                        // so a white colour would also become transparent.
                        if (!showBackground)
                            monoBitmap.MakeTransparent(System.Drawing.Color.White);

                        orgBitmap.Dispose();
                        return monoBitmap;
                    }
                }
                else //Bitmap with no Color swatch but transparent or opaque
                {
                    if (!showBackground)
                        orgBitmap.MakeTransparent(System.Drawing.Color.White);

                    return orgBitmap;
                }
            }
            return null;
        }

        /// <summary>
        /// Add a bitmap as an image on the current drawing; usually utilized by utiilizing CreateBitmap method
        /// to obtain a System.Drawing Bitmap. This method will center it's placement. If using in an DrawingGroup context
        /// it is recommended to use the AddDrawing method to manage scaling and placement.
        /// </summary>
        /// <param name="bmp">System.Drawing Bitmap.</param>
        /// <param name="bitmapScalingMode">WPF bitmap scaling mode.</param>
        /// <returns>True if an image is added to the current drawing.</returns>
        public bool AddBitmap(Bitmap bmp, System.Windows.Media.BitmapScalingMode bitmapScalingMode = BitmapScalingMode.LowQuality)
        {
            if (bmp == null)
                return false;

            return AddBitmap(bmp, VerticalAlignment.Center, bitmapScalingMode);
        }

        /// <summary>
        /// Add a bitmap as an image on the current drawing; usually utilized by utiilizing CreateBitmap method
        /// to obtain a System.Drawing Bitmap. This method will center it's placement. If using in an DrawingGroup context
        /// it is recommended to use the AddDrawing method to manage scaling and placement.
        /// </summary>
        /// <param name="bmp">System.Drawing Bitmap.</param>
        /// <param name="verticalAlignment">Indicates which vertical alignment is used.</param>
        /// <param name="bitmapScalingMode">WPF bitmap scaling mode.</param>
        /// <returns></returns>
        public bool AddBitmap(Bitmap bmp, VerticalAlignment verticalAlignment, System.Windows.Media.BitmapScalingMode bitmapScalingMode = BitmapScalingMode.LowQuality)
        {
            if (bmp == null)
                return false;

            // ToBitmapImage is expected to return non-null here; its Width and Height in DIPs set
            // the drawn size.
            var bitmapImage = SwatchHelper.ToBitmapImage(bmp);
            return AddImageSource(bitmapImage, bitmapImage.Width, bitmapImage.Height, verticalAlignment, bitmapScalingMode);
        }

        public bool AddImageSource(ImageSource imageSource, double bitmapWidth, double bitmapHeight, VerticalAlignment verticalAlignment, BitmapScalingMode bitmapScalingMode = BitmapScalingMode.LowQuality)
        {
            if (imageSource != null && _drawingGroup != null && bitmapWidth > 0 && bitmapHeight > 0)
            {
                var numChildren = _drawingGroup.Children.Count;

                // The mode is set on the whole group, not only this image, so the last
                // AddImageSource call wins.
                RenderOptions.SetBitmapScalingMode(_drawingGroup, bitmapScalingMode);

                var offSet = new Point(0, 0);

                // The first image on an empty drawing sits at the origin and sets _center; later
                // ones centre on it horizontally and follow the alignment vertically.
                if (IsEmpty)
                {
                    _center.X = bitmapWidth / 2;
                    _center.Y = bitmapHeight / 2;
                }
                else
                {
                    offSet.X = HorizontalOffset(bitmapWidth);
                    offSet.Y = VerticalOffset(verticalAlignment, bitmapHeight);
                }

                var rect = new Rect(offSet.X, offSet.Y, bitmapWidth, bitmapHeight);

                _drawingGroup.Children.Add(new ImageDrawing(imageSource, rect));


                return _drawingGroup.Children.Count > numChildren;
            }
            return false;
        }

        /// <summary>
        /// Changes the scaling mode of the current drawing. Method will automatically test and unfreeze if needed, otherwaise it will
        /// clone before changing the freeze mode and then reload the clone as the current drawing again. Without this feature
        /// WPF wasn't allowing for the bitmap scaling mode to be changed once a drawing has been created. This is imporant
        /// so that images go from crisp (nearest neighbor) to smoothed(high quality) proper as sizing occurs.
        /// </summary>
        /// <param name="bitmapScalingMode">New bitmap scaling mode.</param>
        /// <returns>True if the change to bitmap scaling was made.</returns>
        public bool SetBitmapScalingMode(BitmapScalingMode bitmapScalingMode)
        {
            if (_drawingGroup == null)
                return false;

            if (!IsImage)
                return false;

            // Returns false when the mode is unchanged, so true always means a new mode was
            // applied.
            if (RenderOptions.GetBitmapScalingMode(_drawingGroup) == bitmapScalingMode)
                return false; // No change

            // A frozen group cannot be changed, so a clone is changed and frozen again; the old
            // InternalDrawing instance keeps the old mode.
            if (_drawingGroup.IsFrozen)
            {
                var drawingGroup = _drawingGroup.Clone();

                RenderOptions.SetBitmapScalingMode(drawingGroup, bitmapScalingMode);
                _drawingGroup = drawingGroup;
                _drawingGroup.Freeze();
            }
            else // Just change the mode
                RenderOptions.SetBitmapScalingMode(_drawingGroup, bitmapScalingMode);

            return true;
        }

        /// <summary>
        /// Add an seperate drawing to the current drawing. The passed in drawings transform will be set
        /// by the x and y location parameters.
        /// </summary>
        /// <param name="drawing">The drawingGroup object to use.</param>
        /// <param name="x">The x location relative to 0.</param>
        /// <param name="y">The y location relative to 0.</param>
        /// <returns>True if a new sub drawing is added to the current drawing.</returns>
        public bool AddDrawing(SwatchDrawing drawing, double x, double y)
        {
            if (drawing == null)
                return false;

            if (_drawingGroup == null)
                return false;

            var previousChildrenCount = _drawingGroup.Children.Count;

            // The sub-drawing's own group is added directly, not copied, and its Transform is
            // overwritten; a frozen group throws here.
            if (drawing.InternalDrawing is DrawingGroup drawingGroup)
            {
                var translateTransform = new TranslateTransform(x, y);

                drawingGroup.Transform = translateTransform;
                _drawingGroup.Children.Add(drawingGroup);
            }

            // True only when exactly one child was appended.
            return _drawingGroup.Children.Count == previousChildrenCount + 1;
        }
    }
}
