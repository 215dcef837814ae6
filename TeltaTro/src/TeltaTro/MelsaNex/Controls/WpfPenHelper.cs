using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
    public class WpfPenHelper
    {
        /// <summary>
        /// Get a colored set of decorations from a list of input decorations. Color all decorations that are flagged as UserColor.
        /// </summary>
        /// <param name="inputDecorations">The decorations ot copy</param>
        /// <param name="userColor"></param>
        /// <returns></returns>
        public static List<PenPassDecoration> GetColoredDecorations(List<PenPassDecoration> inputDecorations, Color userColor, short userPenWidth)
        {
            // Null or empty input is returned as the same instance, not a new list, so callers
            // must not assume they own the result.
            if (inputDecorations == null || inputDecorations.Count == 0)
                return inputDecorations;

            var result = new List<PenPassDecoration>();

            foreach (var inputDecoration in inputDecorations)
            {
                var sourceDecoration = inputDecoration.Decoration;
                // Children are recolored on a clone so the shared source decoration keeps its
                // colors for other pens.
                var outputDecoration = sourceDecoration.Clone();

                foreach (var child in outputDecoration.Children)
                {
                    switch (child)
                    {
                        case GeometryDrawing geometryDrawing:
                        {
                            // Filled children and pen strokes get the user color only when
                            // IsUserColor is set.
                            if (inputDecoration.IsUserColor && geometryDrawing.Brush != null)
                                geometryDrawing.Brush = new SolidColorBrush(userColor);
                            if (geometryDrawing.Pen != null)
                            {
                                // The pen is cloned before editing because it may be shared with,
                                // or frozen in, the source decoration.
                                var pen = geometryDrawing.Pen.Clone();
                                if (inputDecoration.IsUserColor)
                                    pen.Brush = new SolidColorBrush(userColor);
                                // A WidthAdjustment of zero marks a hairline pass.
                                if (WpfHelper.DoublesEqual(inputDecoration.WidthAdjustment, 0.0d, double.Epsilon))
                                {
                                    // hairline width should be 1 pixel, but because the decoration is scaled
                                    // if you use a width of 1 it's 1 adjusted pixel wide. To get around
                                    // this we need to take the current scale width and increase or decrease
                                    // it enough to get it to 1 pixel wide.
                                    // Note: we don't just set the width to 1.0, because if the scale is greater (e.g. in inspector) then we need to increase the width even more to show up properly.
                                    var currentWidth = WpfPenPass.GetPenPassThickness(inputDecoration.WidthAdjustment, userPenWidth);
                                    // With allowHairline false a zero adjustment counts as 1.0, so
                                    // this is the pen's full width; dividing the hairline width by
                                    // it cancels the scale later applied to the decoration.
                                    var oneWidth = WpfPenPass.GetPenPassThickness(inputDecoration.WidthAdjustment, userPenWidth, false);
                                    // For example, a hairline width of 1 over a scaled width of 4
                                    // gives 0.25, which the decoration's scale of 4 turns back
                                    // into 1.
                                    pen.Thickness = currentWidth / oneWidth;
                                }
                                
                                geometryDrawing.Pen = pen;
                            }

                            break;
                        }
                    }
                }
                // The decoration is rebuilt with every setting copied except the recolored
                // drawing.
                var newPenPassDecoration = new PenPassDecoration(outputDecoration, inputDecoration.SpacingSize, inputDecoration.Skip, inputDecoration.RepeatSpacing, inputDecoration.InitialOffset, inputDecoration.IsUserColor, inputDecoration.WidthAdjustment, inputDecoration.Placement, inputDecoration.AlmostToEndLength, inputDecoration.UseBisectedClipping);
                result.Add(newPenPassDecoration);
            }

            return result;
        }
        /// <summary>
        /// Take the input lineGeometryDrawing, and stroke it onto the drawing group in the position as set by the decorationStartDistance... Currently always adds
        /// to the drawing group in the positive X axis onto the same drawing line
        /// </summary>
        public static bool AddStyleDecorations(DrawingGroup drawingGroup, GeometryDrawing lineGeometryDrawing, bool isClosed,
             List<PenPassDecoration> penPassDecorations, double lineWidthScaleFactor, WpfPen strokePen)
        {
            // False means nothing was added to the drawing group.
            if (drawingGroup == null || lineGeometryDrawing == null || penPassDecorations == null || penPassDecorations.Count < 1 || strokePen == null)
                return false;

            var pathNodes = WpfLineHelper.GetPathNodes(lineGeometryDrawing.Geometry, out var polylineLength);
             
            var startSegmentOffset = 0.0;
            var distanceAtStartOfSegment = 0.0;
            var accumulatedLength = 0.0;
            // The thickest scaled decoration sets the width of every segment clip, so no
            // decoration on the line is cut across its thickness.
            var thickestDecoration = GetThickestDecoration(penPassDecorations, strokePen.PenWidth);

            // Bisected clipping only makes sense with at least one interior joint, so lines of one
            // segment always use the per-segment widened clip.
            var useBisectedClipping = pathNodes.Count > 2 && WpfLineHelper.DecorationsRequireBisectedClipping(penPassDecorations);
            var currentSegmentIndex = 0;
            List<PathGeometry> bisectedSegmentGeometries = null;

             // for each node in the line, add a style decoration to the points where all style decorations need to go
            for (var nextNodeInLine = 1; nextNodeInLine < pathNodes.Count; nextNodeInLine++)
            {
                var segmentStart = pathNodes[nextNodeInLine - 1];
                var segmentEnd = pathNodes[nextNodeInLine];
                var isFirstSegment = WpfHelper.DoublesEqual(distanceAtStartOfSegment, 0.0d, double.Epsilon);
                accumulatedLength += Length(segmentStart, segmentEnd);
                // The last segment is found by comparing running length against the total length,
                // not by its index.
                var isLast = accumulatedLength >= polylineLength;
                    
                Geometry clipGeometry;
                if (useBisectedClipping)
                {
                    // The outline polygons are built once per line, on the first segment that
                    // needs them, and then indexed one per segment in order.
                    if (bisectedSegmentGeometries == null)
                        bisectedSegmentGeometries = WpfLineHelper.GetBisectedSegmentOutlinePolygons(pathNodes, isClosed, thickestDecoration);
                    var scratchGeometry =  bisectedSegmentGeometries[currentSegmentIndex++];
                    clipGeometry = scratchGeometry;
                }
                else
                {
                    var segmentGeometry = new LineGeometry(segmentStart, segmentEnd);
                    // Square caps let decorations spill past the segment ends into the joint. The
                    // final end is flat so nothing is drawn past the end of the line.
                    var segmentPen = new Pen(new SolidColorBrush(Colors.Transparent), thickestDecoration)
                    {
                        StartLineCap = PenLineCap.Square,
                        EndLineCap = isLast ? PenLineCap.Flat : PenLineCap.Square
                    };

                    clipGeometry = segmentGeometry.GetWidenedPathGeometry(segmentPen);
                }
                // The two ref values carry the repeat offset and the walked distance from one
                // segment to the next, so segments must be processed in order.
                AddStyleDecorationsForLineSegment(drawingGroup, penPassDecorations, segmentStart, segmentEnd,
                    isFirstSegment,
                    isLast,
                    lineWidthScaleFactor, ref startSegmentOffset, strokePen,
                    ref distanceAtStartOfSegment, polylineLength, clipGeometry);
            }
            return true;
        }
        /// <summary>
        /// Get the pen thickness using the current values
        /// </summary>
        /// <param name="strokeThickness"></param>
        /// <param name="widthAdjustment"></param>
        /// <returns></returns>
        public static double PenThickness(double strokeThickness, double widthAdjustment)
        {
            // A negative stroke thickness falls back to a 1.0 width.
            double penWidth = 1.0d;
            if (strokeThickness >= 0.0d)
            {
                if (widthAdjustment < 0.0d)
                {
                    // A negative adjustment scales the stroke: -0.5 on a width of 8 gives 4.
                    penWidth = strokeThickness * Math.Abs(widthAdjustment);
                }
                else if (WpfHelper.DoublesEqual(widthAdjustment, 1.0d, double.Epsilon))
                {
                    // An adjustment of exactly 1.0 keeps the stroke width as it is.
                    penWidth = strokeThickness;
                }
                else if (widthAdjustment > 0.0d)
                {
                    // Any other positive adjustment is added: 2 on a width of 8 gives 10. An
                    // adjustment of zero keeps the 1.0 default.
                    penWidth = strokeThickness + widthAdjustment;
                }
            }
            return penWidth;
        }
        /// <summary>
        /// Returns 0 for a null list or a negative pen width, which gives a zero-width clip.
        /// </summary>
        public static double GetThickestDecoration(List<PenPassDecoration> penPassDecorations, short penWidth)
        {
            var result = 0.0d;
            if (penPassDecorations != null && penWidth >= 0)
            {
                foreach (var penPassDecoration in penPassDecorations)
                {
                    var decorationWidth = GetDecorationThickness(penPassDecoration);
                    var penThickness = WpfPenPass.GetPenPassThickness(penPassDecoration.WidthAdjustment, penWidth, false);
                    // The decoration is drawn at decorationScaleFactor, so its scaled height is
                    // what the clip has to hold.
                    var scaledDecorationWidth = decorationWidth * penThickness;
                    result = Math.Max(result, scaledDecorationWidth);
                }
            }
            return result;
        }
        private static double GetDecorationThickness(PenPassDecoration penPassDecoration)
        {
            var result = 0.0d; ;
            if (penPassDecoration != null)
            {
                // The decoration is centered on the line, so twice the farther of top or bottom
                // from zero is the full band it needs: bounds from -3 to 5 give 10.
                result = Math.Max(result, Math.Abs(penPassDecoration.Decoration.Bounds.Top) * 2);
                result = Math.Max(result, Math.Abs(penPassDecoration.Decoration.Bounds.Bottom) * 2);
            }
            return result;
        }
        // surround the segment with bookends and clip the style decorations to be inside that so the outside doesn't
        // overlap the decoration
        private static void SetClipGeometry(DrawingGroup drawingGroup,
            GeometryDrawing lineGeometryDrawing,
            List<PenPassDecoration> penPassDecorations, bool isFirstSegment, bool isLast,
            short penWidth, Geometry clipGeometry)
        {
            var thickestDecoration = GetThickestDecoration(penPassDecorations, penWidth);
            // The caps chosen here are overwritten with flat ones on the clone below, so the clip
            // geometry passed in is what actually limits the drawing.
            var clipSegmentPen = new Pen(new SolidColorBrush(Colors.Transparent),
                thickestDecoration)
            {
                StartLineCap = isFirstSegment ? PenLineCap.Round : PenLineCap.Square,
                EndLineCap = isLast ? PenLineCap.Flat : PenLineCap.Square,
                LineJoin = PenLineJoin.Round
            };

            var lineDrawing = lineGeometryDrawing.Clone();
            var clippingPen = clipSegmentPen.Clone();            
            clippingPen.StartLineCap = PenLineCap.Flat;
            clippingPen.EndLineCap = PenLineCap.Flat;
            // A transparent line is added so the group's bounds cover the whole segment even where
            // no decoration lands.
            if (clippingPen.Brush is SolidColorBrush brush)
            {
                brush.Color = Colors.Transparent;
                lineDrawing.Pen = clippingPen;
                lineDrawing.Brush = null;
                drawingGroup.Children.Add(lineDrawing);
            }

            drawingGroup.ClipGeometry = clipGeometry;            
        }
        public static void AddStyleDecorationsForLineSegment(DrawingGroup drawingGroup, List<PenPassDecoration> penPassDecorations, Point segmentStart, Point segmentEnd,
            bool isFirstSegment, bool isLastSegment,
            double lineWidthScaleFactor, ref double startSegmentOffset, WpfPen strokePen,
            ref double distanceAtStartOfSegment, double totalPolylineLen, Geometry clipGeometry)
        {
            var angleOfSegment = WpfHelper.GetAngle(segmentStart, segmentEnd);
            // Every decoration in this segment starts from the same carried offset, and each then
            // moves its own copy.
            var segmentOffset = startSegmentOffset;
            double nextOffset = double.MaxValue;
            var segmentLength = Length(segmentStart, segmentEnd);
            
            var decorationGroup = new DrawingGroup();

            var segmentLine = new LineGeometry(segmentStart, segmentEnd);
            var decorationLineGeometry = new GeometryDrawing { Geometry = segmentLine };
            // The clip and the transparent bounds line are set up before any decoration is added.
            SetClipGeometry(decorationGroup, decorationLineGeometry, penPassDecorations, isFirstSegment, isLastSegment, strokePen.PenWidth, clipGeometry);

            foreach (var penPassDecoration in penPassDecorations)
            {
                var penPassPenWidthAdjustment = segmentOffset;

                var decorationScaleFactor = WpfPenPass.GetPenPassThickness(penPassDecoration.WidthAdjustment, strokePen.PenWidth, false);
                var scaledSpacing = penPassDecoration.RepeatSpacing * decorationScaleFactor;
                var scaledInitialOffset = (penPassDecoration.InitialOffset * decorationScaleFactor);
                var decoration = penPassDecoration.Decoration;
                var scaledDecorationWidth = (decoration.Bounds.Width * decorationScaleFactor);
                var decorationLeft = (decoration.Bounds.Left * decorationScaleFactor);

                switch (penPassDecoration.Placement)
                {
                    case DecorationPlacement.Repeat:
                    {
                        var points = FindAllPointsOnLine(segmentStart, segmentEnd,
                            decorationLeft,
                            scaledDecorationWidth,
                            scaledInitialOffset,
                            scaledSpacing, lineWidthScaleFactor,
                            penPassDecoration.ClipAcrossSegments, ref penPassPenWidthAdjustment);
                        foreach (var point in points)
                        {
                            AddStyleDecoration(decorationGroup, penPassDecoration.Decoration, point, angleOfSegment, decorationScaleFactor);
                        }
                            
                        break;
                    }
                    case DecorationPlacement.Start:
                    {
                        // A start decoration is only drawn on segments that begin inside its own
                        // scaled width from the start of the line.
                        if (distanceAtStartOfSegment > scaledDecorationWidth)                                
                            break;
                        var newPoint = GetStyleDecorationPointAtOffset(segmentStart, segmentEnd, distanceAtStartOfSegment, 0.0,
                            scaledDecorationWidth);
                        AddStyleDecoration(decorationGroup, penPassDecoration.Decoration, newPoint, angleOfSegment, decorationScaleFactor);
                        break;
                    }
                    case DecorationPlacement.End:
                    {
                        // The end decoration is anchored AlmostToEndLength, in scaled units,
                        // before the end of the whole polyline.
                        var almostToEndLength = totalPolylineLen - penPassDecoration.AlmostToEndLength * decorationScaleFactor;                            
                        //  We don't want to draw an end decoration if it's outside of the lines start and end points
                        var distanceAtEndOfSegment = distanceAtStartOfSegment + segmentLength;
                        // Only a segment with an endpoint inside that final stretch can hold the
                        // end decoration.
                        if (!InBetween(distanceAtStartOfSegment, almostToEndLength, totalPolylineLen) &&
                            !InBetween(distanceAtEndOfSegment, almostToEndLength, totalPolylineLen))
                            break;
                        var newPoint = GetStyleDecorationPointAtOffset(segmentStart, segmentEnd, distanceAtStartOfSegment, almostToEndLength,
                            scaledDecorationWidth);
                        AddStyleDecoration(decorationGroup, penPassDecoration.Decoration, newPoint, angleOfSegment, decorationScaleFactor);
                        break;
                    }
                }

                // THIS IS WHY WE NEED AN ARRAY OF OFFSETS
                // We want to bank the smallest of these as we continue to make drawings so that we "next time" pick up
                // the smallest value. We obviously can only remember one offset at a time all the way down the chain, so we
                // do it here. Feels a little hacky but it works in the original Miro stroker.
                nextOffset = Math.Min(nextOffset, penPassPenWidthAdjustment); 
            }

            // reset the offset at this instant. This will be read the next time around to start drawing the next line segment
            // with because each point moves along down the polyLine the offsets need to be updated to have the 
            // corresponding start decoration 
            startSegmentOffset = nextOffset;           
            // The distance walked is kept for the Start and End placements on later segments.
            distanceAtStartOfSegment += segmentLength;
            drawingGroup.Children.Add(decorationGroup);
        }
        private static Point GetStyleDecorationPointAtOffset(Point segmentStart, Point segmentEnd, double distanceAtStartOfSegment, double decorationStartDistance, double decorationWidth)
        {
            var decorationPoint = segmentStart;
            var lineLength = Length(segmentStart, segmentEnd);
            var distanceAtEndOfSegment = distanceAtStartOfSegment + lineLength;
            var decorationEnd = decorationStartDistance + decorationWidth;

            var startWhileDrawingSegmentBegin = InBetween(distanceAtStartOfSegment, decorationStartDistance, decorationEnd);
            var startWhileDrawingSegmentEnd = InBetween(distanceAtEndOfSegment, decorationStartDistance, decorationEnd);
            // If neither segment end lies within the decoration, the segment start point is
            // returned.
            if (startWhileDrawingSegmentBegin || startWhileDrawingSegmentEnd)
            {
                // This is how far the decoration runs past the segment end; the remainder of its
                // width is taken back from the end of the segment.
                var amountUsedOfDrawableSegment = (decorationEnd - distanceAtEndOfSegment);
                var lengthToInterpolateAlongDrawableLine = decorationWidth - amountUsedOfDrawableSegment;
                // A zero-length segment divides by zero here.
                var percentageAlongCurrentPolyLine = (lineLength - lengthToInterpolateAlongDrawableLine) / lineLength;
                decorationPoint = InterpolateAlongLine(segmentStart, segmentEnd, percentageAlongCurrentPolyLine);
            }

            return decorationPoint;
        }
        private static bool InBetween(double value, double compare1, double compare2)
        {
            var min = Math.Min(compare1, compare2);
            var max = Math.Max(compare1, compare2);
            // Ends within 0.000001 count as inside, so touching boundaries are included.
            const double epsilon = 0.000001;
            return WpfHelper.DoublesGtEq(value, min, epsilon) && WpfHelper.DoublesLtEq(value, max, epsilon);
        }

        /// <summary>
        /// Calculates the length of a line between two points. Pythagorean theorem. 
        /// </summary>
        public static double Length(Point start, Point end)
        {
            return Math.Sqrt(Math.Pow(end.Y - start.Y, 2) + Math.Pow(end.X - start.X, 2));
        }
        /// <summary>
        /// Returns the offset from the origin where the decoration is expected to start being drawn.
        /// This function assumes that it's dealing with a longer line (long enough to have more than 
        /// just one of these decorations on it; otherwise there would be this much offset.
        /// </summary>
        public static double StartDistanceOfDecorationAtThisDistance(double drawableDistance, double initialOffset,
            double decorationWidth, double decorationRepeatSpacing)
        {
            var processDrawableDistance = drawableDistance - initialOffset;

            // a partial decoration counts as a whole one
            var numDecorationsPast = NumDecorationsInThisLengthInt(decorationRepeatSpacing, processDrawableDistance);

            // With spacing 10 and offset 2, distance 25 gives 23 to process, 3 repeats and 30;
            // since 23 is not on a repeat, stepping back gives 22.
            var lengthToDecorationsPast = decorationRepeatSpacing * numDecorationsPast;
            var isExactlyOnDecoration = WpfHelper.DoublesEqual(processDrawableDistance, lengthToDecorationsPast, double.Epsilon);

            var startDecorationAtThisOffset = lengthToDecorationsPast + initialOffset;

            // unless the distance falls exactly on a decoration, step back to the decoration that started before it
            if (!isExactlyOnDecoration)
                startDecorationAtThisOffset -= decorationRepeatSpacing;

            return startDecorationAtThisOffset;
        }
        /// <summary>
        /// Takes the point and interpolates to find all the positions along the line that new starts of decorations
        /// should start. This is kind of a reverse function from StartDistanceOfDecorationAtThisDistance
        /// </summary>
        /// <returns></returns>
        public static List<Point> FindAllPointsOnLine(Point start, Point end, double decorationLeft,
            double decorationWidth, double decorationInitialOffset, double decorationRepeatSpacing,
            double lineWidthScaleFactor, bool clipDecorationAcrossSegments, ref double  accumulatedPolylineOffset)
        {
            var result = new List<Point>();
            var segmentLength = Length(start, end);
            var drawableDistance = accumulatedPolylineOffset;
            var distanceAtEndOfSegment = drawableDistance + segmentLength;
            // this is the valid first start decoration after the initial offset is accounted for instead
            // of just using 0
            var firstAcceptableStartDecoration = StartDistanceOfDecorationAtThisDistance(drawableDistance,
                decorationInitialOffset, decorationWidth, decorationRepeatSpacing);
            // A positive left bound moves the decoration start by how far the drawing begins right
            // of its own origin.
            var correctedStartingDecorationDistance = firstAcceptableStartDecoration;
            if (decorationLeft > 0.0d)
                correctedStartingDecorationDistance += decorationLeft;
            // find the first valid start decoration along the current segment
            var firstDecorationStartIndex = 0;
            Point pointAlongSegmentToStartFrom = start;

            // True when the decoration before this segment ends before the segment starts, so none
            // of it shows here.
            var shouldSkipEndCheck = WpfHelper.DoublesLtEq(correctedStartingDecorationDistance + decorationWidth, drawableDistance, 0.000001);

            // in the case where the line needs to start partially outside  the left. NOT The first segment in a polyline
            if (WpfHelper.DoublesLt(firstAcceptableStartDecoration, drawableDistance, 0.000001))
            {
                // because the decoration is partially outside then we need to instead use the first drawable section from the segment
                // once this works we need to go "back" to to an index based from the start point, rather than the end point. For whatever
                // reason start isn't properly recorded at first, and end ends up at the start
                var offsetAlongSegment = (firstAcceptableStartDecoration - drawableDistance) / segmentLength;
                 
                pointAlongSegmentToStartFrom = InterpolateAlongLine(start, end, offsetAlongSegment);
                // check if we should force the points to go down one point e.g. there's a completely drawn line that's not been drawn to because 
                // of a partially completed line
                if (WpfHelper.DoublesLt(correctedStartingDecorationDistance, drawableDistance, 0.000001))
                {
                    // Without clipping across segments the partly shown decoration is skipped;
                    // with clipping it is skipped only if none of it shows.
                    if (!clipDecorationAcrossSegments)
                    {
                        firstDecorationStartIndex += 1;
                    }
                    else
                    {
                        if (shouldSkipEndCheck)
                        {
                            firstDecorationStartIndex += 1;
                        }
                            
                    }
                            
                }

            }

            var angleOfSegment = WpfHelper.GetAngle(start, end);

            // first check that we are looking at a segment that will begin to draw a decoration at
            // least once.
            var updatedStart = WpfHelper.GetPointOnLine(pointAlongSegmentToStartFrom, 0.0d, angleOfSegment);

            // NB: this is an operation on the pointAlongSegmentToStartFrom, NOT start                
            var updatedDrawableSegmentLength = Length(updatedStart, end);
            // WPF DECORATORS DIDNT WORK WITH WHOLE NUMBERS
            var numDecorationsInThisDrawableSegment =
                NumDecorationsInThisLengthInt(decorationRepeatSpacing, updatedDrawableSegmentLength);

            // The end is put on a whole number of repeat spacings from the start point so the
            // decorations interpolated between them keep exact spacing.
            var updatedEnd =
                WpfHelper.GetPointOnLine(pointAlongSegmentToStartFrom, numDecorationsInThisDrawableSegment * decorationRepeatSpacing,
                    angleOfSegment);

            // Zero when the spacing is zero or less, and then the loop below never runs.
            var totalDecorationSpacingInUpdatedDrawableSegment = numDecorationsInThisDrawableSegment * decorationRepeatSpacing;
            // 1. Check that this decoration start point is inside the valid segment space
            for (var i = firstDecorationStartIndex; i < numDecorationsInThisDrawableSegment; i++)
            {
                var decorationOffset = i * decorationRepeatSpacing;
                var decorationStart = StartDistanceOfDecorationAtThisDistance(drawableDistance + decorationOffset,
                    decorationInitialOffset,
                    decorationWidth, decorationRepeatSpacing);
                
                if (decorationLeft > 0.0d)
                    decorationStart += decorationLeft;


                // this means skip over a decoration        
                if (decorationStart + decorationWidth < drawableDistance)
                    continue;

                if (decorationStart > distanceAtEndOfSegment)
                    break;

                var percentageAlongInDrawableSegment = decorationOffset / totalDecorationSpacingInUpdatedDrawableSegment;
                
                // we've found a point to add (maybe, see further down)
                // because we might have interpolated such that we've removed a decoration from the end.
                
                if (percentageAlongInDrawableSegment <= 1.0d)
                    result.Add(InterpolateAlongLine(updatedStart, updatedEnd, percentageAlongInDrawableSegment));
            }
            // The offset is advanced by the full segment length whether or not any point was
            // added.
            accumulatedPolylineOffset += segmentLength;

            return result;
        }
        public static double NumDecorationsInThisLengthDouble(double decorationSizeAndSpacing, double length)
        {
            // Zero or negative spacing or length means no decorations, which also avoids dividing
            // by zero.
            if (decorationSizeAndSpacing <= 0 || length <= 0)
            {
                return 0.0;
            }

            return length / decorationSizeAndSpacing;
        }
        public static int NumDecorationsInThisLengthInt(double decorationSizeAndSpacing, double length)
        {
            var numDecor = NumDecorationsInThisLengthDouble(decorationSizeAndSpacing, length);
            return (int) Math.Ceiling(numDecor);
        }

        /// <summary>
        /// Calculates the position along the line (very similar to using algebra to find a position along a line)... Only cares about 0 -> 1.0 
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="percentageAlongLine"></param>
        /// <returns></returns>
        public static Point InterpolateAlongLine(Point start, Point end, double percentageAlongLine)
        {
            // Values outside 0 to 1 extrapolate beyond the ends, which the leading-partial case
            // above relies on.
            var targetMultiplier = 1.0d - percentageAlongLine;
            var x = start.X * targetMultiplier + end.X * percentageAlongLine;
            var y = start.Y * targetMultiplier + end.Y * percentageAlongLine;
            return new Point(x, y);
        }

        /// <summary>
        /// Add a transformed decoration onto the base drawing at point 
        /// </summary>
        /// <param name="drawingGroup">Base drawing group with the line drawn on</param>
        /// <param name="decoration">The style decoration to draw. This will locked to the point requested, angled etc.</param>
        /// <param name="decorationPoint">The collection of points where the decorations will be drawn onto the line</param>
        private static void AddStyleDecoration(DrawingGroup drawingGroup, DrawingGroup decoration, Point decorationPoint, double angle, double decorationScaleFactor)
        {
            if (drawingGroup == null || decoration == null)
                return;

            var clonedDecoration = decoration.Clone();
            var transformGroup = new TransformGroup();
            // Transforms apply in order: the decoration is rotated about its own origin, scaled,
            // then moved to the point.
            transformGroup.Children.Add(new RotateTransform(angle));
            transformGroup.Children.Add(new ScaleTransform(decorationScaleFactor, decorationScaleFactor, 0.0, 0.0));
            transformGroup.Children.Add(new TranslateTransform(decorationPoint.X, decorationPoint.Y));
            clonedDecoration.Transform = transformGroup;
            drawingGroup.Children.Add(clonedDecoration);
        }
        /// <summary>
        /// Stroke can't handle dash arrays with an initial zero, but dust can.
        /// </summary>
        public static void PostProcessDashes(DoubleCollection strokeDashArray, ref double dashOffset)
        {
            if (strokeDashArray != null && strokeDashArray.Count > 0)
            {
                // A single entry is given the dash offset as its gap so the array has a dash and a
                // gap.
                if (strokeDashArray.Count == 1)   // put something after a single element to make it a complete dash
                    strokeDashArray.Add(dashOffset);
                // A leading zero-length dash is turned into an offset or merged gap, and then
                // removed.
                if (WpfHelper.DoublesEqual(strokeDashArray[0], 0.0d, double.Epsilon) && strokeDashArray.Count >= 2)
                {
                    var secondElement = strokeDashArray[1];  // gap width, e.g. 20, 50, 20 -> GAP is second entry
                    if (strokeDashArray.Count <= 2)
                        dashOffset += secondElement;        // make an initial dash gap a dash offset
                    if (strokeDashArray.Count >= 4)  // >= 4 means there are a whole string of dashes, %2 is the gaps
                    {
                        var gapWidth = strokeDashArray[1];
                        // Like [0, 20, 30, 40] becoming [30, 60]: the leading gap is added onto
                        // the later gap so the pattern length stays the same.
                        strokeDashArray[3] += gapWidth;        // modify the proceeding gap with the width of the dash gap, collapsing the two
                    }
                    if (strokeDashArray.Count % 2 != 0)  // must have an even number of elements to be a dash-> gap -> dash -> ....
                    {
                        // An odd count is padded with the leading gap so dash and gap entries keep
                        // alternating once the first two are removed.
                        strokeDashArray.Add(secondElement);  // add a fake dash gap to the end
                        if (WpfHelper.DoublesEqual(dashOffset, 0.0d, double.Epsilon))
                            dashOffset += secondElement;  // it isn't really dash offset so adjust the actual offset
                    }
                    // now remove the first dash gap
                    if (strokeDashArray.Count >= 2)
                    {
                        strokeDashArray.RemoveAt(0);  // remove initial zero width element
                        strokeDashArray.RemoveAt(0);  // remove the dash gap, we've incorporated it into the other gaps
                    }
                }
            }
        }

        private static PathGeometry ConvertBorderToPolyline(Geometry geometry)
        {
            PathGeometry pathGeometry = null;
            var areClosed = false;
            if (geometry != null)
            {
                // RectangleGeometry can't be modified; 
                // areClosed doesn't work because for anything other than the closed LineStringLinearRing, there's an extra tail segment to get
                // to the closed "two nodes at the same position" 
                // GetFlattenedPathGeometry might be faster than GetAsFlattenedPathGeometry, but neither may be needed any more.
                if (!(geometry is LineGeometry))
                {
                    // The geometry is flattened and cloned so the figures can be opened without
                    // changing the caller's geometry.
                    pathGeometry = geometry.GetFlattenedPathGeometry().Clone();
                    foreach (var figure in pathGeometry.Figures)
                    {
                        if (figure.IsClosed)
                        {
                            figure.IsClosed = false;
                            areClosed = true;
                        }
                    }
                }
            }
            // Null means the geometry had no closed figure or was a line, so the caller draws it
            // as it is.
            return areClosed ? pathGeometry : null;
        }

        /// <summary>
        /// Can not pass a WpfPen in because the pens may be EILeader pens
        /// </summary>
        public static DrawingGroup BuildDrawingGroupForGeometry(Geometry geometry, WpfPen strokePen,
            WpfBrush backgroundBrush, EdgeMode edgeMode = EdgeMode.Aliased,
            BitmapScalingMode bitmapScalingMode = BitmapScalingMode.NearestNeighbor)
        {
            var result = new DrawingGroup();
            var geometryIsRectangle = geometry is RectangleGeometry;
            var borderPolyline = ConvertBorderToPolyline(geometry);
            var borderWasConverted = borderPolyline != null;
            // A closed border is drawn twice: first its fill with no pen, then the opened outline
            // with the pen passes on top.
            if (borderWasConverted)
            {
                // The pen passes are now out of order: the fill is under the border.
                AddGeometryToDrawingGroup(result, geometry, false, geometryIsRectangle, null, backgroundBrush, edgeMode, bitmapScalingMode);
                AddGeometryToDrawingGroup(result, borderPolyline, true, geometryIsRectangle, strokePen, null, edgeMode, bitmapScalingMode);
            }
            else
            {
                // Put the background fill under the first pen pass, and subsequent pen passes after that.
                AddGeometryToDrawingGroup(result, geometry, false, geometryIsRectangle, strokePen, backgroundBrush, edgeMode, bitmapScalingMode);
            }
            return result;
        }
        public static void AddGeometryToDrawingGroup(DrawingGroup drawingGroup, Geometry geometry, bool isClosed, bool isRectangle, WpfPen strokePen, WpfBrush backgroundBrush, EdgeMode edgeMode, BitmapScalingMode bitmapScalingMode)
        {
            if (drawingGroup == null || geometry == null)
                return;
            RenderOptions.SetEdgeMode(drawingGroup, edgeMode);
            RenderOptions.SetBitmapScalingMode(drawingGroup, bitmapScalingMode);

            // The loop runs once for each pen pass, or once for the fill alone when there is a
            // brush but no passes.
            for (int i = 0; i < strokePen?.WpfPenPasses?.Count || (i == 0 && backgroundBrush != null); i++)
            {
                var penPass = i < (strokePen?.WpfPenPasses?.Count ?? 0) ? strokePen.WpfPenPasses[i] : null;
                // this is a weird but correct case: we can bake a background brush into the configured geometry as an FYI, so
                // we don't want to bake it for every pen pass below, hence the if not the for.
                var backgroundBrushToUse = i == 0 ? backgroundBrush?.SystemBrush : null;
                var wpfPen = GetPenForThisPass(strokePen, i);
                var decoratedLine = new GeometryDrawing(backgroundBrushToUse, wpfPen, geometry);
                // Rectangles get mitred joins and square end caps so their corners stay sharp.
                if (isRectangle && wpfPen != null)
                {
                    decoratedLine.Pen.LineJoin = PenLineJoin.Miter;
                    decoratedLine.Pen.EndLineCap = PenLineCap.Square;
                }
                drawingGroup.Children.Add(decoratedLine);

                // no need to make lines for decorations..
                if (penPass != null && penPass.HasPenDecoration)
                {
                    // make every decoration that is used as a "UserColor" as the current Pen colour
                    var colouredPenPassDecorations = GetColoredDecorations(penPass.PenPassDecorations, strokePen.PenColor, strokePen.PenWidth);
                    // The pass thickness here allows a hairline width, unlike the decoration scale
                    // worked out inside.
                    var penPassThicknessForPenPassDecorations = WpfPenPass.GetPenPassThickness(penPass.WidthAdjustment, strokePen.PenWidth, true);
                    AddStyleDecorations(drawingGroup, decoratedLine, isClosed, colouredPenPassDecorations, penPassThicknessForPenPassDecorations, strokePen);
                }
            }
        }

        /// <summary>
        /// Returns true if both pens are the same. Note that this compares the refs directly firstly, which currently is how we use them too...
        /// </summary>
        public static bool PensEqual(Pen pen1, Pen pen2)
        {
            // Two pens are equal when both their solid colors and their thickness match; other
            // brush types compare only on whether each is solid.
            if (ReferenceEquals(pen1, pen2))
                return true;
            if (pen1 == null && pen2 == null)
                return true;
            if (pen1 == null)
                return false;
            if (pen2 == null)
                return false;

            bool result;

            var pen1Colour = (pen1.Brush as SolidColorBrush)?.Color;
            var pen2Colour = (pen2.Brush as SolidColorBrush)?.Color;
            // Both pens without a solid color count as the same color.
            var areColorsSame =  pen1Colour.HasValue == pen2Colour.HasValue ? pen1Colour.HasValue ? pen1Colour.GetValueOrDefault() == pen2Colour.GetValueOrDefault() : true : false;
            result = WpfHelper.DoublesEqual(pen1.Thickness, pen2.Thickness, double.Epsilon);

            return areColorsSame && result;
        }
       public static Pen CreateNewPen(Color penColor, double penThickness = 1.0d, DoubleCollection strokeDashArray = null, double dashOffset = 0.0d, PenLineCap dashLineCap = PenLineCap.Round, PenLineCap startLineCap = PenLineCap.Round, PenLineCap endLineCap = PenLineCap.Round, PenLineJoin lineJoin = PenLineJoin.Round)
        {
            return CreateNewPen(new SolidColorBrush(penColor), penThickness, strokeDashArray, dashOffset, dashLineCap, startLineCap, endLineCap, lineJoin);
        }

        private static Pen CreateNewPen(Brush penBrush, double penThickness = 1.0d, DoubleCollection strokeDashArray = null, double dashOffset = 0.0d, PenLineCap dashLineCap = PenLineCap.Round, PenLineCap startLineCap = PenLineCap.Round, PenLineCap endLineCap = PenLineCap.Round, PenLineJoin lineJoin = PenLineJoin.Round)
        {
            return new Pen(penBrush, penThickness)
            {
                DashStyle = new DashStyle() { Dashes = strokeDashArray, Offset = dashOffset },
                DashCap = dashLineCap,
                StartLineCap = startLineCap,
                EndLineCap = endLineCap,
                LineJoin = lineJoin
            };
        }
        // This isn't the full width, e.g. the full width of a Pen with Dash Decorations; ignore the dash decorations unless you want that too.
        private static Pen GetPenForThisPass(WpfPen wpfPen, int penpass)
        {
            if (wpfPen?.WpfPenPasses == null || penpass < 0 || penpass >= wpfPen.WpfPenPasses.Count)
                return null;
            var wpfPenPass = wpfPen.WpfPenPasses[penpass];
            if (wpfPenPass == null)
                return null;
            // The thickness allows a hairline width, but the dashes below are worked out
            // separately.
            var thickness = WpfPenPass.GetPenPassThickness(wpfPenPass.WidthAdjustment, wpfPen.PenWidth, true);
            Brush brush = CanvasShape.GetColoredBrush(wpfPen, penpass, false);

            DoubleCollection strokeDashArray = null;
            var offset = 0.0d;

            var dashCap = wpfPenPass.Pen.DashCap;
            var startLineCap = wpfPenPass.Pen.StartLineCap;
            var endLineCap = wpfPenPass.Pen.EndLineCap;
            var lineJoin = wpfPenPass.Pen.LineJoin;

            if (wpfPenPass.Pen.DashStyle != null)
            {
                // The dash array is cloned so the scaling below does not change the pass's own
                // pen.
                strokeDashArray = wpfPenPass.Pen.DashStyle.Dashes?.Clone();
                offset = wpfPenPass.Pen.DashStyle.Offset;

                // If "hairline", use device pixels for the dashes and gaps, i.e. the pen-width of 1 is in desktop screen device-independent pixels
                if (WpfHelper.DoublesEqual(wpfPenPass.WidthAdjustment, 0.0d, double.Epsilon))
                {
                    var currentWidth = WpfPenPass.GetPenPassThickness(wpfPenPass.WidthAdjustment, wpfPen.PenWidth);
                    var oneWidth = WpfPenPass.GetPenPassThickness(wpfPenPass.WidthAdjustment, wpfPen.PenWidth, false);
                    // WPF dashes are in multiples of pen thickness, so multiplying by the full
                    // width over the hairline width keeps the dashes at their full-width length.
                    var penMultiplier = oneWidth / currentWidth;

                    if (strokeDashArray != null)
                    {
                        for (var dashPass = 0; dashPass < strokeDashArray.Count; dashPass++)
                        {
                            strokeDashArray[dashPass] *= penMultiplier;
                        }
                    }
                    offset *= penMultiplier;
                }

                // do we need to decrease to get down to the pen width? e.g. the actual pen was boosted higher to account for scaling like in Pro Inspector
                else if (wpfPenPass.WidthAdjustment > 1.0d)
                {
                    var currentWidth = WpfPenPass.GetPenPassThickness(1.0d, wpfPen.PenWidth);
                    var oneWidth = WpfPenPass.GetPenPassThickness(wpfPenPass.WidthAdjustment, wpfPen.PenWidth);
                    // If the adjusted width is zero, the dashes are left unscaled to avoid
                    // dividing by zero.
                    var penMultipler = oneWidth > 0.0d ? currentWidth / oneWidth : 1.0d;
                    if (strokeDashArray != null)
                    {
                        for (var dashPass = 0; dashPass < strokeDashArray.Count; dashPass++)
                        {
                            strokeDashArray[dashPass] *= penMultipler;
                        }
                    }
                    offset *= penMultipler;
                }
            }

            // The offset is passed negated into the new pen.
            return CreateNewPen(brush, thickness, strokeDashArray, -offset, dashCap, startLineCap, endLineCap, lineJoin);
        }
    }
}
