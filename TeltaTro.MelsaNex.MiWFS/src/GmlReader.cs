/*
 * Reads GML geometry from an XmlReader and builds MelsaNex geometry objects, such as points,
 * curves, rings, envelopes and multi-geometries, all in a CoordSys supplied by the caller. Each
 * public Parse method consumes a whole element, from start tag to end tag, and leaves the reader
 * on the content after it, so callers can chain them while walking a feature document. Nearly
 * every coordinate passes through ParseCoordinatesTypeContainer. It accepts the coordinates,
 * posList, pos or coord encodings inside a container element and returns a DPoint array. Private
 * overloads that take an IList append parsed parts to a shared list so that nested collections are
 * flattened; the public overloads copy that list into an array, build one aggregate geometry and
 * dispose the intermediate parts. ParseGeometry dispatches on the element's local name and also
 * reads the end tag of the property element that encloses the geometry.
 */
using System;
using System.Xml;
using System.Collections;
using System.Globalization;
using TeltaTro.MelsaNex.Data;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// Parses an XML document containing GML encoding into MelsaNex objects.
    /// </summary>
    public static class GmlReader
    {
        /// <summary>
        /// Parses the srsName attribute of the the current GML element.
        /// </summary>
        public static CoordSys ParseSrsName(XmlReader xmlReader, CoordSys csys)
        {
            // MoveToContent skips whitespace, comments and processing instructions, so
            // GetAttribute reads from the element itself rather than from a non-element node.
            xmlReader.MoveToContent();
            CoordSys result = null;
            // The attribute is read without moving the reader, so the element can still be parsed
            // afterwards by another method.
            string id = xmlReader.GetAttribute("srsName");
            if (id != null)
            {
                // A srsName that is present yields a new CoordSys built from its text. Example:
                // srsName="EPSG:4326" gives new CoordSys("EPSG:4326"), whatever csys was passed
                // in.
                result = new CoordSys(id);
            }
            // result can be null here only when the attribute was missing, so the caller's csys is
            // the fallback and is returned as the same reference.
            if (result == null)
            {
                result = csys;
            }
            return result;
        }

        /// <summary>
        /// Parses a DPoint from the gml CoordType. Z is being ignored.
        /// </summary>
        public static DPoint ParseCoord(XmlReader xmlReader)
        {
            xmlReader.MoveToContent();
            // Consumes the gml:coord start tag and throws XmlException if the reader is on any
            // other element.
            xmlReader.ReadStartElement(GmlConstants.Coord, GmlConstants.Gml);

            xmlReader.MoveToContent();
            double x = XmlConvert.ToDouble(xmlReader.ReadElementString("X", GmlConstants.Gml));
            xmlReader.MoveToContent();
            double y = XmlConvert.ToDouble(xmlReader.ReadElementString("Y", GmlConstants.Gml));
            xmlReader.MoveToContent();
            // Z is optional inside coord; when present it is skipped so that the coord end tag
            // comes next. Example: <coord><X>1</X><Y>2</Y><Z>3</Z></coord> gives DPoint(1, 2).
            if (xmlReader.IsStartElement("Z", GmlConstants.Gml))
            {
                xmlReader.Skip();
            }

            xmlReader.MoveToContent();
            // Consumes the coord end tag, leaving the reader on whatever follows coord; this lets
            // the pos/coord loop in ParseCoordinatesTypeContainer make progress.
            xmlReader.ReadEndElement();

            return new DPoint(x, y);
        }

        /// <summary>
        /// Parses the DPoint of the current Pos GML element.
        /// </summary>
        public static DPoint ParsePos(XmlReader xmlReader, CoordSys csys)
        {
            xmlReader.MoveToContent();
            if (xmlReader.IsStartElement(GmlConstants.pos, GmlConstants.Gml))
            {
                // Use a fixed number format to always parse numbers in US format independently of the regional settings of the machine.
                string posText = xmlReader.ReadElementString(GmlConstants.pos, GmlConstants.Gml);
                // An invariant culture with user overrides turned off, so settings on the machine
                // cannot change how the numbers below are read.
                CultureInfo ci = new CultureInfo("", false);
                // The decimal separator comes from Constants.decimalPoint, not from the current
                // culture.
                ci.NumberFormat.NumberDecimalSeparator = new string(Constants.decimalPoint, 1);
                // double.Parse allows thousands separators by default, so the group separator is
                // set to a letter that cannot appear in a coordinate, and no comma or point is
                // read as grouping.
                ci.NumberFormat.NumberGroupSeparator = "M";

                // Splitting on spaces, tabs and line breaks with empty entries removed tolerates
                // any run of whitespace, including leading and trailing whitespace, between the
                // values.
                string[] positions = posText.Split(new char[] { Constants.spaceChar, '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                // When csys.Flip is set, x is taken from the second value and y from the first.
                // Example: "52.1 4.3" with Flip gives DPoint(4.3, 52.1); without Flip it gives
                // DPoint(52.1, 4.3).
                int firstPosition = csys.Flip ? 1 : 0;
                int secondPosition = csys.Flip ? 0 : 1;

                // The GML specification considers it valid to only contain 2 dimensions, so Z in the third 
                // position is being ignored.
                return new DPoint(double.Parse(positions[firstPosition], ci), double.Parse(positions[secondPosition], ci));
            }
            else
            {
                // Any element other than gml:pos is rejected with its namespace and local name in
                // the message, and the reader is not advanced.
                throw new XmlException("Expected gml:pos but found " + xmlReader.NamespaceURI + ":" + xmlReader.LocalName);
            }

        }

        /// <summary>
        /// Parses a DPoint from the gml CoordinatesType.
        /// </summary>
		private static DPoint[] ParseCoordinatesTypeContainer(XmlReader xmlReader, int min, int max, CoordSys csys)
        {
            // points stays null when the pos/coord branch finds no point; every caller tests for
            // that null rather than for an empty array.
            DPoint[] points = null;

            xmlReader.MoveToContent();
            
            // Remember the depth of the current element in the xml tree (so we can skip back to it)
            int depth = xmlReader.Depth;
            // Enters the container element, such as Point, LineString, LinearRing, Envelope or
            // Box, without checking its name. The depth saved just before this is what the
            // pos/coord branch compares against to find the container's end tag.
            xmlReader.ReadStartElement();

            xmlReader.MoveToContent();
            // The coordinates encoding is a single text whose decimal, value and tuple separators
            // can each be set by an attribute.
            if (xmlReader.IsStartElement("coordinates", GmlConstants.Gml))
            {
                // These are the defaults when an attribute is absent: '.' for decimals, ','
                // between the values of a tuple, and the space constant between tuples.
                char decimalCharacter = '.';
                char coordinateSeparator = ',';
                char tupleSeparator = Constants.spaceChar;

                string attribute = xmlReader.GetAttribute("decimal");
                if (attribute != null)
                {
                    // Only the first character of each attribute is used, so a multi-character
                    // value such as ", " acts as ','.
                    decimalCharacter = attribute[0];
                }
                
				attribute = xmlReader.GetAttribute("cs");
				if (attribute != null)
				{
					coordinateSeparator = attribute[0];
				}

				attribute = xmlReader.GetAttribute("ts");
				if (attribute != null)
				{
					tupleSeparator = attribute[0];
				}

				// ReadElementString returns the text and moves past the coordinates end tag, so
				// the container's end tag is next.
				string coordinatesText = xmlReader.ReadElementString("coordinates", GmlConstants.Gml);
                // The string is split on the tuple separator and on line breaks and tabs, and empty
                // entries are dropped, so runs of spaces and line breaks between tuples are allowed.
                string[] tuples = coordinatesText.Split(new char[] { tupleSeparator, '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                // Use a fixed number format to always parse numbers independently of the regional settings of the machine.
                CultureInfo ci = new CultureInfo("", false);
                // Here the decimal separator comes from the decimal attribute. Example:
                // decimal="," with cs=";" reads "1,5;2,5" as the point (1.5, 2.5).
                ci.NumberFormat.NumberDecimalSeparator = new string(decimalCharacter, 1);
                ci.NumberFormat.NumberGroupSeparator = "M";

                // Tuples beyond max are ignored. Example: "0,0 10,20 30,40" with max 2 gives two
                // points, (0,0) and (10,20).
                points = new DPoint[Math.Min(tuples.Length, max)];
                for (int i = 0; i < points.Length; i++)
                {
                    // Splitting on the coordinate separator gives x first and y second. Unlike the
                    // posList branch, csys.Flip is not consulted here, and any third value is
                    // ignored.
                    string[] positions = tuples[i].Split(coordinateSeparator);

                    // The GML specification considers it valid to only contain 2 dimensions, so Z in the third 
                    // position is being ignored.
                    points[i] = new DPoint(double.Parse(positions[0], ci), double.Parse(positions[1], ci));
                }
            }
			else if (xmlReader.IsStartElement("posList", GmlConstants.Gml))
			{
                string strSrsDimension = xmlReader.GetAttribute("srsDimension");
                // srsDimension gives how many values make up one position. When the attribute is
                // missing or empty, 2 is assumed; a value that is not a number throws
                // FormatException from Convert.ToInt32.
                int dim = !string.IsNullOrEmpty(strSrsDimension) ? System.Convert.ToInt32(strSrsDimension, 10) : 2;
				const char tupleSeparator = Constants.spaceChar; 

				string posListText = xmlReader.ReadElementString("posList", GmlConstants.Gml);
                // Trim removes leading and trailing space constants; the split below also drops
                // empty entries, so line breaks and tabs are tolerated as well.
                string trimmed = posListText.Trim(Constants.spaceChar);
				string[] tuples = trimmed.Split(new char[] { tupleSeparator, '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

				// This is the count of complete positions. Example: srsDimension="3" with "1 2 5 3
				// 4 6" gives six values and a cardinality of 2.
				int cardinality= tuples.Length / dim;

                CultureInfo ci = new CultureInfo("", false);
                // posList has no decimal attribute, so the decimal separator is fixed to
                // Constants.decimalPoint here, as in ParsePos.
                ci.NumberFormat.NumberDecimalSeparator = new string(Constants.decimalPoint, 1);
                ci.NumberFormat.NumberGroupSeparator = "M";

				points = new DPoint[Math.Min(cardinality, max)];

                // i counts output points, while n walks the flat value array one position at a
                // time.
                int i = -1;
                // Stepping by dim reads the first two values of each position and passes over the
                // rest. Tracing the example above: n=0 reads 1 and 2, n=3 reads 3 and 4, and 5 and
                // 6 are never parsed.
                for (int n = 0; n < tuples.Length; n += dim)
                {
                    string latitude = tuples[n];
                    string longitude = tuples[n + 1];
                    i++;

                    // With csys.Flip set, x takes the second value of the position and y the
                    // first, matching ParsePos.
                    double x = csys.Flip ? double.Parse(longitude, ci) : double.Parse(latitude, ci);
                    double y = csys.Flip ? double.Parse(latitude, ci) : double.Parse(longitude, ci);

                    points[i] = new DPoint(x, y);
                }
			}
            else if (xmlReader.IsStartElement(GmlConstants.pos, GmlConstants.Gml) || xmlReader.IsStartElement(GmlConstants.Coord, GmlConstants.Gml))
            {
                // This branch handles a sequence of separate pos or coord child elements. They are
                // read one at a time until the reader climbs back to the container's depth, which
                // happens only on the container's end tag.
                ArrayList dPoints = new ArrayList();
                while (xmlReader.Depth > depth)
                {
                    // Up to max points are kept and children with other names are skipped. Once
                    // max is reached, every remaining child is skipped, so the loop still ends on
                    // the container's end tag. Example: a Point with two pos children and max 1
                    // keeps the first pos.
                    if (dPoints.Count < max)
                    {
                        if (xmlReader.IsStartElement(GmlConstants.pos, GmlConstants.Gml))
                        {
                            // ParsePos and ParseCoord each consume one whole child element, so
                            // each pass of the loop moves the reader forward.
                            dPoints.Add(ParsePos(xmlReader, csys));
                        }
                        else if (xmlReader.IsStartElement(GmlConstants.Coord, GmlConstants.Gml))
                        {
                            dPoints.Add(ParseCoord(xmlReader));
                        }
                        else
                        {
                            xmlReader.Skip();
                        }
                    }
                    else // We have parsed more than we should, so simply skip anything else in the list
                    {
                        xmlReader.Skip();
                    }
                    xmlReader.MoveToContent();
                }

                // With no point found, points stays null instead of becoming an empty array.
                if (dPoints.Count > 0)
                {
                    points = new DPoint[dPoints.Count];
                    dPoints.CopyTo(points);
                }
            }
            else
            {
                // Reached when the first child is none of the four encodings; the reader is left
                // on that child.
                throw new XmlException("Expected gml:coordinates or gml:coord but found " + xmlReader.NamespaceURI + ":" + xmlReader.LocalName);
            }

            xmlReader.MoveToContent();
            // Consumes the container's end tag, so on return the reader is past the whole geometry
            // element.
            xmlReader.ReadEndElement();

            // now we should have the closing tag, endPoint
            return points;
        }

        /// <summary>
        /// Parses a DPoint from the gml CoordinatesType.
        /// </summary>
        private static DPoint ParseCoordinatesTypeContainer(XmlReader xmlReader, CoordSys csys)
        {
            // A max of 1 keeps only the first point, so a container with extra positions still
            // yields a single DPoint.
            DPoint[] points = ParseCoordinatesTypeContainer(xmlReader, 1, 1, csys);

            if (points == null)
            {
                // A container without any pos or coord child is reported as an exception, so
                // callers never receive a point that was not read from the document.
                throw new NullReferenceException("points");
            }

            return points[0];
        }

        /// <summary>
        /// Parses a DRect from the gml CoordinatesType.
        /// </summary>
        private static DRect ParseCoordinatesTypeContainerAsRect(XmlReader xmlReader, CoordSys csys)
        {
            // The first two points are read as opposite corners. Example: a Box with coordinates
            // "0,0 10,20" yields a DRect with corners (0,0) and (10,20).
            DPoint[] corners = ParseCoordinatesTypeContainer(xmlReader, 2, 2, csys);

            if (corners == null)
            {
                throw new NullReferenceException("corners");
            }

            // The corners are passed in document order, first point first.
            return new DRect(corners[0], corners[1]);
        }

        /// <summary>
        /// Parses the DPoint element at the the current position of the xmlReader.
        /// </summary>
        public static DPoint ParsePointTypeAsDPoint(XmlReader xmlReader, CoordSys csys)
        {
            // Reads a point container the same way as the private single-point overload. It is
            // used where only the coordinate is wanted and not a Point object, as in
            // ParsePointMember and ParseMultiGeometry.
            DPoint[] pts = ParseCoordinatesTypeContainer(xmlReader, 1, 1, csys);

            if (pts == null)
            {
                throw new NullReferenceException("pts");
            }

            return pts[0];
        }

        /// <summary>
        /// Parses the Point element at the the current position of the xmlReader.
        /// </summary>
        public static Point ParsePointType(XmlReader xmlReader, CoordSys csys)
        {
            xmlReader.MoveToContent();

            xmlReader.MoveToContent();
            // The Point element itself is the container, so its start and end tags are both
            // consumed inside ParseCoordinatesTypeContainer.
            DPoint point = ParseCoordinatesTypeContainer(xmlReader, csys);

            // The Point carries the caller's csys; a srsName on the element is not read here.
            return new Point(csys, point);
        }

        /// <summary>
        /// Parses the Curve element at the the current position of the xmlReader.
        /// </summary>
        public static Curve ParseLineString(XmlReader xmlReader, CoordSys csys)
        {
            // It is not really correct to consider only LineStrings in here, but as he GML 2.1 spec 
            // doesn't support Curves, we'll go with this.
            xmlReader.MoveToContent();
            // int.MaxValue as max keeps every point of the line, however long.
            DPoint[] pts = ParseCoordinatesTypeContainer(xmlReader, 2, int.MaxValue, csys);

            if (pts == null)
            {
                // A LineString made of pos/coord children with none present comes back as null,
                // and callers check for this before adding to a list.
                return null;
            }

            // Builds a Curve of one LineString segment from all the points in document order.
            return new Curve(csys, CurveSegmentType.LineString, pts);
        }

        /// <summary>
        /// Parses a DRect from the Envelope element at the the current position of the xmlReader.
        /// </summary>
        public static DRect ParseEnvelopeAsDRect(XmlReader xmlReader, CoordSys csys)
        {
            // The element name is not checked, so any container whose first two points are the
            // corners is accepted as an envelope.
            return ParseCoordinatesTypeContainerAsRect(xmlReader, csys);
        }

        /// <summary>
        /// Parses an Envelope from the Element at the position of the xmlReader.
        /// </summary>
        public static Envelope ParseEnvelope(XmlReader xmlReader, CoordSys csys)
        {
            xmlReader.MoveToContent();
            // Wraps the corner rectangle in an Envelope tagged with the caller's csys.
            return new Envelope(csys, ParseCoordinatesTypeContainerAsRect(xmlReader, csys));
        }

        /// <summary>
        /// Parses a DRect from the Box element at the the current position of the xmlReader.
        /// </summary>
        public static DRect ParseBoxAsDRect(XmlReader xmlReader, CoordSys csys)
        {
            // A Box is read exactly like an Envelope: its first two points become the corners.
            return ParseCoordinatesTypeContainerAsRect(xmlReader, csys);
        }

        /// <summary>
        /// Parses an Envelope from the Element at the position of the xmlReader.
        /// </summary>
        public static Envelope ParseBox(XmlReader xmlReader, CoordSys csys)
        {
            xmlReader.MoveToContent();
            return new Envelope(csys, ParseCoordinatesTypeContainerAsRect(xmlReader, csys));
        }

        /// <summary>
        /// Reads a whole boundedBy element and returns the Envelope inside it as a DRect.
        /// </summary>
        public static DRect ParseBoundedByAsDRect(XmlReader xmlReader, CoordSys csys)
        {
            // This is returned unchanged when boundedBy holds something other than an Envelope.
            DRect result = new DRect(0, 0, 0, 0);

            xmlReader.MoveToContent();
            // The reader must be on a boundedBy start tag; any other element throws XmlException.
            xmlReader.ReadStartElement(GmlConstants.boundedBy, GmlConstants.Gml);

            xmlReader.MoveToContent();
            if (xmlReader.IsStartElement(GmlConstants.Envelope, GmlConstants.Gml))
            {
                result = ParseEnvelopeAsDRect(xmlReader, csys);
            }
            else
            {
                // A child that is not an Envelope, such as a Box, is skipped whole, so the
                // boundedBy end tag comes next.
                xmlReader.Skip();
            }

            xmlReader.MoveToContent();
            // Consumes the boundedBy end tag, leaving the reader after the whole boundedBy
            // element.
            xmlReader.ReadEndElement();

            return result;
        }

        /// <summary>
        /// Returns the text of the current element as a double in XML Schema format; attributes on
        /// the element are not read.
        /// </summary>
        public static double ParseLengthTypeAsValue(XmlReader xmlReader)
        {
            xmlReader.MoveToContent();

            // ReadElementString throws if the element has child elements. On success it moves past
            // the end tag.
            return XmlConvert.ToDouble(xmlReader.ReadElementString());
        }

        /// <summary>
        /// Reads one member wrapper and appends every point geometry inside it to dPointList, so a
        /// single member may add several points.
        /// </summary>
        private static void ParsePointMember(XmlReader xmlReader, IList dPointList, CoordSys csys)
        {
            xmlReader.MoveToContent();
            // This is the depth of the wrapper. Its children are one level deeper, so the loop
            // stops once the reader is back on the wrapper's end tag.
            int depth = xmlReader.Depth;
            xmlReader.ReadStartElement();
            xmlReader.MoveToContent();

            // Parse DPoints until we get to the end of the element
            while (xmlReader.Depth > depth)
            {
                // Each child is read as a point container. A child without pos or coord throws
                // NullReferenceException from ParsePointTypeAsDPoint.
                DPoint dPoint = ParsePointTypeAsDPoint(xmlReader, csys);
                dPointList.Add(dPoint);

                xmlReader.MoveToContent();
            }

            xmlReader.MoveToContent();
            // Consumes the wrapper's end tag.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Parses a multi point and fills out a dPointList.
        /// </summary>
        private static void ParseMultiPoint(XmlReader xmlReader, IList dPointList, CoordSys csys)
        {
            // The list is required because points are appended to it rather than returned.
            if (dPointList == null)
            {
                throw new ArgumentNullException("dPointList");
            }

            xmlReader.MoveToContent();
            
            // Remember the depth of the current element in the xml tree (so we can skip back to it)
            int depth = xmlReader.Depth;
            // If the reader is not on MultiPoint, that element is skipped first. The
            // ReadStartElement below then expects MultiPoint as the next element and throws
            // XmlException otherwise.
            if (!xmlReader.IsStartElement(GmlConstants.MultiPoint, GmlConstants.Gml))
            {
                xmlReader.Skip();
            }

            xmlReader.ReadStartElement(GmlConstants.MultiPoint, GmlConstants.Gml);

            xmlReader.MoveToContent();

            // Parse points in the MultiPoint until we get to the end of the MultiPoint element
            while (xmlReader.Depth > depth)
            {
                // Every child of MultiPoint is read as a point member whatever its name, and each
                // member may add several points.
                ParsePointMember(xmlReader, dPointList, csys);

                xmlReader.MoveToContent();
            }

            xmlReader.MoveToContent();
            // Consumes the MultiPoint end tag.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Reads a multi point and returns it as a MultiPoint.
        /// </summary>
        public static MultiPoint ParseMultiPoint(XmlReader xmlReader, CoordSys csys)
        {
            // Points from all members are collected in one list before a single MultiPoint is
            // built.
            ArrayList dPoints = new ArrayList();
            
            xmlReader.MoveToContent();
            ParseMultiPoint(xmlReader, dPoints, csys);

            MultiPoint multiPoint = null;
            // A MultiPoint with no points gives null rather than an empty geometry.
            if (dPoints.Count > 0)
            {
                DPoint[] dPointArray = new DPoint[dPoints.Count];
                // Only DPoints are added to the list, so the copy into the typed array succeeds.
                dPoints.CopyTo(dPointArray);

                multiPoint = new MultiPoint(csys, dPointArray);
            }

            return multiPoint;
        }

        /// <summary>
        /// Parses the current xml element as a linestring segment.
        /// </summary>
        public static LineString ParseLineStringSegment(XmlReader xmlReader, CoordSys csys)
        {
            
            // Skips whitespace so the coordinate container check starts on an element.
            xmlReader.MoveToContent();

            // Parse the coordinates to the pointlist
            DPoint[] pts = ParseCoordinatesTypeContainer(xmlReader, 2, int.MaxValue, csys);

            // Any element holding coordinates is accepted, not only LineString, so segment
            // elements inside Curve segments are read the same way. null comes back when no point
            // was found.
            if (pts != null)
            {
                return new LineString(csys, pts);
            }
            return null;
        }

        /// <summary>
        /// Parses a the current xml element and if it ain't a curve, it skips it.
        /// Adds the segments of the curve to the list.
        /// </summary>
        private static void ParseCurve(XmlReader xmlReader, IList lineStringsList, CoordSys csys)
        {
            // The list is required because segments are appended to it.
            if (lineStringsList == null)
            {
                throw new ArgumentNullException("lineStringsList");
            }
            
            xmlReader.MoveToContent();
            // A non-Curve element is skipped whole and nothing is added, so callers can pass any
            // element here.
            if (!xmlReader.IsStartElement(GmlConstants.Curve, GmlConstants.Gml))
            {
                xmlReader.Skip();
                return;
            }
            // Enters Curve; the content that follows is expected to be the segments element.
            xmlReader.ReadStartElement(GmlConstants.Curve, GmlConstants.Gml);
            xmlReader.MoveToContent();

            // Remember the depth of the current element in the xml tree (so we can skip back to it)
            int depth = xmlReader.Depth;  
            // The depth is taken at the segments element, so the loop below runs until the reader
            // is back at the segments end tag.
            if (!xmlReader.IsStartElement(GmlConstants.segments, GmlConstants.Gml))
            {
                xmlReader.Skip();
                return;
            }
            
            // Enters segments; each of its children is one segment.
            xmlReader.ReadStartElement(GmlConstants.segments, GmlConstants.Gml);

            xmlReader.MoveToContent();

            // Parse segments until we get to the end of the segments element
            while (xmlReader.Depth > depth)
            {
                // Each segment child is read as a line string whatever its name. Segments with no
                // points are dropped.
                LineString lineString = ParseLineStringSegment(xmlReader, csys);
                if (lineString != null)
                {
                    lineStringsList.Add(lineString);
                }

                xmlReader.MoveToContent();
            }

            xmlReader.MoveToContent();
            // Consumes the segments end tag.
            xmlReader.ReadEndElement();

            // We are now in the Curve element, so we need to move outside of this
            xmlReader.MoveToContent();
            // Consumes the Curve end tag. Two end tags are read here because both segments and
            // Curve were entered.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Reads a curve and gets the points.
        /// </summary>
        public static Curve ParseCurve(XmlReader xmlReader, CoordSys csys)
        {
            Curve curve = null;
            ArrayList curveSegmentList = new ArrayList();
            
            xmlReader.MoveToContent();
            
            // The private overload appends one LineString per segment.
            ParseCurve(xmlReader, curveSegmentList, csys);

            // A Curve with no usable segment gives null.
            if (curveSegmentList.Count > 0)
            {
                CurveSegment[] csArray = new CurveSegment[curveSegmentList.Count];
                curveSegmentList.CopyTo(csArray);

                // Builds one Curve from all segments in document order. Example: segments holding
                // two LineStringSegments of 3 and 2 points give a Curve with two segments.
                curve = new Curve(csys, csArray);
            }

            return curve;
        }

        private static void ParseMultiCurve(XmlReader xmlReader, IList curveList, CoordSys csys)
        {
            // The list is required because curves are appended to it.
            if (curveList == null)
            {
                throw new ArgumentNullException("curveList");
            }

            xmlReader.MoveToContent();
            // A reader that is not on MultiCurve skips that element and adds nothing.
            if (!xmlReader.IsStartElement(GmlConstants.MultiCurve, GmlConstants.Gml))
            {
                xmlReader.Skip();
                return;
            }

            // This is the depth of MultiCurve; the loop below ends on its end tag.
            int depth = xmlReader.Depth;
            xmlReader.ReadStartElement(GmlConstants.MultiCurve, GmlConstants.Gml);

            xmlReader.MoveToContent();
            while (xmlReader.Depth > depth)
            {
                // Children other than curveMember are skipped whole, and the loop continues with
                // the next child.
                if (!xmlReader.IsStartElement(GmlConstants.curveMember, GmlConstants.Gml))
                {
                    xmlReader.Skip();
                    xmlReader.MoveToContent();
                    continue;
                }

                xmlReader.ReadStartElement(GmlConstants.curveMember, GmlConstants.Gml);
                xmlReader.MoveToContent();

                Curve curve = null;
                // A curveMember may hold a Curve with segments or a LineString; anything else is
                // skipped and adds nothing.
                if (xmlReader.IsStartElement(GmlConstants.Curve, GmlConstants.Gml))
                {
                    curve = ParseCurve(xmlReader, csys);
                }
                else if (xmlReader.IsStartElement(GmlConstants.LineString, GmlConstants.Gml))
                {
                    curve = ParseLineString(xmlReader, csys);
                }
                else
                {
                    xmlReader.Skip();
                }

                // ParseCurve and ParseLineString both return null for members without points, and
                // those members are not added.
                if (curve != null)
                {
                    curveList.Add(curve);
                }

                xmlReader.MoveToContent();
                // Consumes the curveMember end tag after its single child.
                xmlReader.ReadEndElement();
            }

            xmlReader.MoveToContent();
            // Consumes the MultiCurve end tag.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Parses a multi curve into a MelsaNex.MultiCurve.
        /// </summary>
        public static MultiCurve ParseMultiCurve(XmlReader xmlReader, CoordSys csys)
        {
            MultiCurve multiCurve = null;
            ArrayList gmlSegmentList = new ArrayList();
            
            // The private overload moves to content itself, so no MoveToContent is needed first.
            ParseMultiCurve(xmlReader, gmlSegmentList, csys);
            
            // Zero curves give null.
            if (gmlSegmentList.Count > 0)
            {
                Curve[] curveArray = new Curve[gmlSegmentList.Count];
                gmlSegmentList.CopyTo(curveArray);

                // All curves are passed as one array in document order.
                multiCurve = new MultiCurve(csys, curveArray);

                // Once the MultiCurve is built, each intermediate Curve is disposed from last to
                // first, and only the MultiCurve is returned to the caller.
                for (int i = curveArray.Length - 1; i >= 0; --i)
                {
                    Curve curve = curveArray[i];
                    curve.Dispose();
                }
            }
            return multiCurve;
        }

        private static void ParseMultiLineString(XmlReader xmlReader, IList curveList, CoordSys csys)
        {
            if (curveList == null)
            {
                throw new ArgumentNullException("curveList");
            }

            xmlReader.MoveToContent();

            // Remember the depth of the current element in the xml tree (so we can skip back to it)
            int depth = xmlReader.Depth;
            // If the reader is not on MultiLineString, that element is skipped and the method
            // returns with nothing added.
            if (!xmlReader.IsStartElement(GmlConstants.MultiLineString, GmlConstants.Gml))
            {
                // This is to improve robustness - if the MultiLineString element isn't here, we can still go on.
                xmlReader.Skip();
                return;
            }

            xmlReader.ReadStartElement(GmlConstants.MultiLineString, GmlConstants.Gml);

            xmlReader.MoveToContent();
            // endTagFound records that at least one lineStringMember was read; the MultiLineString
            // end tag is consumed at the end only in that case.
            bool endTagFound = false;
            while (xmlReader.Depth > depth)
            {
                // IsEmptyElement is read before ReadStartElement because reading the start tag
                // moves the reader on. An empty <lineStringMember/> has no end tag to consume.
                bool emptyTag = xmlReader.IsEmptyElement;
                if (!xmlReader.IsStartElement(GmlConstants.lineStringMember, GmlConstants.Gml))
                {
                    // This is to improve robustness - if the lineStringMember element isn't here, we can still go on.
                    xmlReader.Skip();
                    xmlReader.MoveToContent();
                }
                else
                {
                    // Enters the member; its single child is the LineString.
                    xmlReader.ReadStartElement(GmlConstants.lineStringMember, GmlConstants.Gml);
                    xmlReader.MoveToContent();

                    // ParseLineString consumes the whole LineString, and a member with no points
                    // adds nothing.
                    Curve curve = ParseLineString(xmlReader, csys);
                    if (curve != null)
                    {
                        curveList.Add(curve);
                    }

                    if (!emptyTag)
                    {
                        xmlReader.MoveToContent();
                        xmlReader.ReadEndElement();
                    }

                    xmlReader.MoveToContent();
                    endTagFound = true;
                }
            }

            xmlReader.MoveToContent();
            if (endTagFound)
            {
                // Consumes the MultiLineString end tag.
                xmlReader.ReadEndElement();
            }
        }

        /// <summary>
        /// Parses a multi line string into a MelsaNex.MultiCurve.
        /// </summary>
        public static MultiCurve ParseMultiLineString(XmlReader xmlReader, CoordSys csys)
        {
            MultiCurve multiCurve = null;
            ArrayList gmlSegmentList = new ArrayList();
            ParseMultiLineString(xmlReader, gmlSegmentList, csys);
            // Zero line strings give null. Otherwise every line string becomes a curve of one
            // MultiCurve, and the intermediate Curves are disposed afterwards.
            if (gmlSegmentList.Count > 0)
            {
                Curve[] curveArray = new Curve[gmlSegmentList.Count];
                gmlSegmentList.CopyTo(curveArray);

                multiCurve = new MultiCurve(csys, curveArray);

                for (int i = curveArray.Length - 1; i >= 0; --i)
                {
                    Curve curve = curveArray[i];
                    curve.Dispose();
                }
            }

            return multiCurve;
        }

        /// <summary>
        /// Parses a GML LinearRing and returns it as a MelsaNex.Ring.
        /// </summary>
        public static Ring ParseLinearRing(XmlReader xmlReader, CoordSys csys, bool isInterior)
        {
            // The LinearRing element is the container and every point is kept. The points are used
            // as read, and no closing point is added here.
            DPoint[] pts = ParseCoordinatesTypeContainer(xmlReader, 4, int.MaxValue, csys);

            if (pts != null)
            {
                // isInterior is stored with the ring, so the MultiPolygon built later can tell
                // holes from outer boundaries.
                return new Ring(csys, CurveSegmentType.LineString, pts, isInterior);
            }

            // A ring without points gives null, and the polygon parsers leave it out of their ring
            // lists.
            return null;
        }

        /// <summary>
        /// Parses a GML Ring into a MelsaNex.Ring.
        /// </summary>
        public static Ring ParseRing(XmlReader xmlReader, CoordSys csys, bool isInterior)
        {
            xmlReader.MoveToContent();
            // The reader must be on a Ring start tag, or XmlException is thrown.
            xmlReader.ReadStartElement(GmlConstants.Ring, GmlConstants.Gml);

            xmlReader.MoveToContent();
            ArrayList curveList = new ArrayList();
            // The loop runs while the current node's local name is curveMember. The namespace is
            // not compared here, but ReadStartElement below does check it.
            while (xmlReader.LocalName.Equals(GmlConstants.curveMember))
            {
                // This is captured before reading the start tag because ReadStartElement moves
                // past an empty element that has no end tag.
                bool emptyTag = xmlReader.IsEmptyElement;
                xmlReader.ReadStartElement(GmlConstants.curveMember, GmlConstants.Gml);

                xmlReader.MoveToContent();
                // A Curve adds all of its segments to curveList, and a LineString adds one
                // segment.
                if (xmlReader.IsStartElement(GmlConstants.Curve, GmlConstants.Gml))
                {
                    ParseCurve(xmlReader, curveList, csys);
                }
                else if (xmlReader.IsStartElement(GmlConstants.LineString, GmlConstants.Gml))
                {
                    LineString curveSegment = ParseLineStringSegment(xmlReader, csys);
                    if (curveSegment != null)
                    {
                        curveList.Add(curveSegment);
                    }
                }

                if (!emptyTag)
                {
                    xmlReader.MoveToContent();
                    xmlReader.ReadEndElement();
                }
                xmlReader.MoveToContent();
            }

            xmlReader.MoveToContent();
            // Consumes the Ring end tag.
            xmlReader.ReadEndElement();

            Ring ring = null;
            // A Ring with no segments gives null.
            if (curveList.Count > 0)
            {
                CurveSegment[] curveSegmentArray = new CurveSegment[curveList.Count];
                curveList.CopyTo(curveSegmentArray);

                // The segments form the ring in document order, and each intermediate segment is
                // disposed afterwards.
                ring = new Ring(csys, curveSegmentArray, isInterior);

                for (int i = curveSegmentArray.Length - 1; i >= 0; --i)
                {
                    CurveSegment curveSegment = curveSegmentArray[i];
                    curveSegment.Dispose();
                }
            }
            return ring;
        }

        /// <summary>
        /// Parses a CompositeCurveType into its line segments.
        /// </summary>
        public static void ParseCompositeCurve(XmlReader xmlReader, IList segmentList, CoordSys csys)
        {
            xmlReader.MoveToContent();
            // The reader must be on a CompositeCurve start tag.
            xmlReader.ReadStartElement(GmlConstants.CompositeCurve, GmlConstants.Gml);

            xmlReader.MoveToContent();
            while (xmlReader.LocalName.Equals(GmlConstants.curveMember))
            {
                bool emptyTag = xmlReader.IsEmptyElement;
                xmlReader.ReadStartElement(GmlConstants.curveMember, GmlConstants.Gml);

                xmlReader.MoveToContent();
                // Curve and LineString members add segments directly, and a nested CompositeCurve
                // recurses into the same list, so nesting is flattened. Example: a CompositeCurve
                // holding one LineString and an inner CompositeCurve of two LineStrings fills the
                // list with three segments.
                if (xmlReader.IsStartElement(GmlConstants.Curve, GmlConstants.Gml))
                {
                    ParseCurve(xmlReader, segmentList, csys);
                }
                else if (xmlReader.IsStartElement(GmlConstants.LineString, GmlConstants.Gml))
                {
                    LineString curveSegment = ParseLineStringSegment(xmlReader, csys);
                    if (curveSegment != null)
                    {
                        segmentList.Add(curveSegment);
                    }
                }
                else if (xmlReader.IsStartElement(GmlConstants.CompositeCurve, GmlConstants.Gml))
                {
                    ParseCompositeCurve(xmlReader, segmentList, csys);
                }

                // An empty curveMember was fully consumed by ReadStartElement, so there is no end
                // tag to read.
                if (!emptyTag)
                {
                    xmlReader.MoveToContent();
                    xmlReader.ReadEndElement();
                }

                xmlReader.MoveToContent();
            }

            xmlReader.MoveToContent();
            // Consumes the CompositeCurve end tag.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Parses a GML CompositeCurve into a MelsaNex.MultiCurve.
        /// </summary>
        public static MultiCurve ParseCompositeCurve(XmlReader xmlReader, CoordSys csys)
        {
            xmlReader.MoveToContent();

            ArrayList curveList = new ArrayList();
            ParseCompositeCurve(xmlReader, curveList, csys);

            MultiCurve multiCurve = null;
            if (curveList.Count > 0)
            {
                Curve[] curveArray = new Curve[curveList.Count];
                // Each segment becomes its own one-segment Curve, so a composite of three segments
                // gives a MultiCurve of three Curves rather than one Curve of three segments.
                for (int i = 0; i < curveList.Count; i++)
                {
                    CurveSegment[] curveSegmentArray = new CurveSegment[1];
                    // This overload of CopyTo copies only element i into the one-element array.
                    curveList.CopyTo(i, curveSegmentArray, 0, 1);
                    curveArray[i] = new Curve(csys, curveSegmentArray);
                    CurveSegment curveSegment = curveSegmentArray[0];
                    // The segment is disposed once its Curve has been built.
                    curveSegment.Dispose();
                }

                multiCurve = new MultiCurve(csys, curveArray);

                // The per-segment Curves are disposed after the MultiCurve is built, from last to
                // first.
                for (int i = curveArray.Length - 1; i >= 0; --i)
                {
                    Curve curve = curveArray[i];
                    curve.Dispose();
                }
            }
            return multiCurve;
        }

        private static void ParsePolygon(XmlReader xmlReader, IList ringList, CoordSys csys)
        {
            if (ringList == null)
            {
                throw new ArgumentNullException("ringList");
            }

            xmlReader.MoveToContent();

            // Remember the depth of the current element in the xml tree (so we can skip back to it)
            int depth = xmlReader.Depth;
            // This is captured on the Polygon itself; an empty <Polygon/> has no end tag to read
            // at the end.
            bool emptyTag = xmlReader.IsEmptyElement;
            // If the reader is not on Polygon, that element is skipped, and the ReadStartElement
            // below then expects Polygon as the next element.
            if (!xmlReader.IsStartElement(GmlConstants.Polygon, GmlConstants.Gml))
            {
                xmlReader.Skip();
            }

            xmlReader.ReadStartElement(GmlConstants.Polygon, GmlConstants.Gml);

            xmlReader.MoveToContent();
            // Each child of Polygon is treated as a boundary element that wraps one ring.
            while (xmlReader.Depth > depth)
            {
                // A boundary element is treated as interior only when it is gml:interior or
                // gml:innerBoundaryIs. Every other boundary element, such as exterior or
                // outerBoundaryIs, counts as exterior.
                bool isInterior = xmlReader.IsStartElement(GmlConstants.interior, GmlConstants.Gml) || xmlReader.IsStartElement(GmlElements.InnerBoundaryIs, GmlConstants.Gml);

                // Enters the boundary element without checking its name.
                xmlReader.ReadStartElement();
                xmlReader.MoveToContent();
                
                // A boundary child other than LinearRing or Ring is skipped, and the element that
                // follows it is then read as a ring.
                if (!xmlReader.IsStartElement(GmlConstants.LinearRing, GmlConstants.Gml) && !xmlReader.IsStartElement(GmlConstants.Ring, GmlConstants.Gml))
                {
                    xmlReader.Skip();
                }

                // A LinearRing is read directly as a coordinates container; a Ring is read as a
                // chain of curve members.
                Ring ring = xmlReader.IsStartElement(GmlConstants.LinearRing, GmlConstants.Gml) ?
                    ParseLinearRing(xmlReader, csys, isInterior) :
                    ParseRing(xmlReader, csys, isInterior);

                if (ring != null)
                {
                    ringList.Add(ring);
                }

                xmlReader.MoveToContent();
                // Consumes the boundary element's end tag.
                xmlReader.ReadEndElement();
                xmlReader.MoveToContent();
            }

            if (!emptyTag)
            {
                xmlReader.MoveToContent();
                // Consumes the Polygon end tag.
                xmlReader.ReadEndElement();
            }
        }

        /// <summary>
        /// Reads a polygon and gets the points.
        /// </summary>
        public static MultiPolygon ParsePolygon(XmlReader xmlReader, CoordSys csys)
        {
            // Returns a MultiPolygon that holds all rings of one polygon, with the exterior and
            // interior flag carried by each Ring. No rings gives null.
            ArrayList ringList = new ArrayList();
            MultiPolygon multiPolygon = null;
            ParsePolygon(xmlReader, ringList, csys);

            if (ringList.Count > 0)
            {
                Ring[] ringArray = new Ring[ringList.Count];
                ringList.CopyTo(ringArray);

                multiPolygon = new MultiPolygon(csys, ringArray);

                for (int i = ringArray.Length - 1; i >= 0; --i)
                {
                    Ring ring = ringArray[i];
                    ring.Dispose();
                }
            }

            return multiPolygon;
        }

        private static void ParseMultiSurface(XmlReader xmlReader, IList ringList, CoordSys csys)
        {
            if (ringList == null)
            {
                throw new ArgumentNullException("ringList");
            }

            xmlReader.MoveToContent();
            // If the reader is not on MultiSurface, that element is skipped, and the
            // ReadStartElement below then expects MultiSurface next.
            if (!xmlReader.IsStartElement(GmlConstants.MultiSurface, GmlConstants.Gml))
            {
                xmlReader.Skip();
            }

            xmlReader.ReadStartElement(GmlConstants.MultiSurface, GmlConstants.Gml);

            xmlReader.MoveToContent();
            // Two layouts are accepted: repeated surfaceMember elements that each wrap polygons,
            // or one surfaceMembers element that holds all the polygons.
            if (xmlReader.IsStartElement(GmlConstants.surfaceMember, GmlConstants.Gml))
            {
                // Gml 3.2
                while (xmlReader.IsStartElement(GmlConstants.surfaceMember, GmlConstants.Gml))
                {
                    // This is the depth of this surfaceMember; the inner loop reads polygons until
                    // its end tag.
                    int depth = xmlReader.Depth;
                    xmlReader.ReadStartElement(GmlConstants.surfaceMember, GmlConstants.Gml);
                    xmlReader.MoveToContent();

                    while (xmlReader.Depth > depth)
                    {
                        // All polygons append to the same ringList, so the rings of separate
                        // polygons end up in one flat list in document order.
                        ParsePolygon(xmlReader, ringList, csys);
                        xmlReader.MoveToContent();
                    }
                    // Consumes the surfaceMember end tag.
                    xmlReader.ReadEndElement();
                    xmlReader.MoveToContent();
                }
            }
            else if (xmlReader.IsStartElement(GmlConstants.surfaceMembers, GmlConstants.Gml))
            {
                // Gml 2.1.2
                int depth = xmlReader.Depth;
                // Enters the single surfaceMembers container and records its depth for the loop
                // below.
                xmlReader.ReadStartElement(GmlConstants.surfaceMembers, GmlConstants.Gml);
                xmlReader.MoveToContent();

                while (xmlReader.Depth > depth)
                {
                    ParsePolygon(xmlReader, ringList, csys);
                    xmlReader.MoveToContent();
                }
                // Consumes the surfaceMembers end tag.
                xmlReader.ReadEndElement();
                xmlReader.MoveToContent();
            }

            xmlReader.MoveToContent();
            // Consumes the MultiSurface end tag. If neither layout matched, nothing was read
            // between the start tag and this end tag.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Reads a MultiSurface and gets the points.
        /// </summary>
        public static MultiPolygon ParseMultiSurface(XmlReader xmlReader, CoordSys csys)
        {
            ArrayList ringList = new ArrayList();
            ParseMultiSurface(xmlReader, ringList, csys);

            MultiPolygon multiPolygon = null;
            // Zero rings give null. Otherwise the rings of every member polygon go into one
            // MultiPolygon, and the Ring objects are disposed afterwards.
            if (ringList.Count > 0)
            {
                Ring[] ringArray = new Ring[ringList.Count];
                ringList.CopyTo(ringArray);

                multiPolygon = new MultiPolygon(csys, ringArray);

                for (int i = ringArray.Length - 1; i >= 0; --i)
                {
                    Ring ring = ringArray[i];
                    ring.Dispose();
                }
            }
            return multiPolygon;
        }

        private static void ParseMultiPolygon(XmlReader xmlReader, IList ringList, CoordSys csys)
        {
            if (ringList == null)
            {
                throw new ArgumentNullException("ringList");
            }

            xmlReader.MoveToContent();

            // Remember the depth of the current element in the xml tree (so we can skip back to it)
            int depth = xmlReader.Depth;
            // If the reader is not on MultiPolygon, that element is skipped, and the
            // ReadStartElement below then expects MultiPolygon next.
            if (!xmlReader.IsStartElement(GmlConstants.MultiPolygon, GmlConstants.Gml))
            {
                xmlReader.Skip();
            }

            xmlReader.ReadStartElement(GmlConstants.MultiPolygon, GmlConstants.Gml);

            xmlReader.MoveToContent();
            while (xmlReader.Depth > depth)
            {
                // This is captured before the start tag is read, because an empty polygonMember
                // has no end tag.
                bool emptyTag = xmlReader.IsEmptyElement;
                // A polygonMember wraps one Polygon, and ParsePolygon appends its rings to the
                // shared ringList.
                if (xmlReader.IsStartElement(GmlConstants.polygonMember, GmlConstants.Gml))
                {
                    xmlReader.ReadStartElement(GmlConstants.polygonMember, GmlConstants.Gml);
                    xmlReader.MoveToContent();

                    ParsePolygon(xmlReader, ringList, csys);

                    if (!emptyTag)
                    {
                        xmlReader.MoveToContent();
                        xmlReader.ReadEndElement();
                    }
                }
                xmlReader.MoveToContent();
            }

            xmlReader.MoveToContent();
            // Consumes the MultiPolygon end tag.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Reads a MultiPolygon and returns it as a MelsaNex.Feature.Multipolygon.
        /// </summary>
        public static MultiPolygon ParseMultiPolygon(XmlReader xmlReader, CoordSys csys)
        {
            ArrayList ringList = new ArrayList();
            ParseMultiPolygon(xmlReader, ringList, csys);

            MultiPolygon multiPolygon = null;
            // Zero rings give null. Otherwise every polygon's rings form one MultiPolygon, and the
            // Ring objects are disposed afterwards.
            if (ringList.Count > 0)
            {
                Ring[] ringArray = new Ring[ringList.Count];
                ringList.CopyTo(ringArray);

                multiPolygon = new MultiPolygon(csys, ringArray);

                for (int i = ringArray.Length - 1; i >= 0; --i)
                {
                    Ring ring = ringArray[i];
                    ring.Dispose();
                }
            }
            return multiPolygon;
        }

        public static MultiPolygon ParseSurface(XmlReader xmlReader, CoordSys csys)
        {
            ArrayList ringList = new ArrayList();
            // Rings from all polygon patches of the surface are collected in one list.
            ParseSurface(xmlReader, ringList, csys);

            // Zero rings give null. Otherwise the rings become one MultiPolygon, and the Ring
            // objects are disposed afterwards.
            MultiPolygon multiPolygon = null;
            if (ringList.Count > 0)
            {
                Ring[] ringArray = new Ring[ringList.Count];
                ringList.CopyTo(ringArray);

                multiPolygon = new MultiPolygon(csys, ringArray);

                for (int i = ringArray.Length - 1; i >= 0; --i)
                {
                    Ring ring = ringArray[i];
                    ring.Dispose();
                }
            }
            return multiPolygon;
        }


        private static void ParseSurface(XmlReader xmlReader, IList ringList, CoordSys csys)
        {
            if (ringList == null)
            {
                throw new ArgumentNullException("ringList");
            }

            xmlReader.MoveToContent();
            // If the reader is not on Surface, that element is skipped, and the ReadStartElement
            // below then expects Surface next.
            if (!xmlReader.IsStartElement(GmlConstants.Surface, GmlConstants.Gml))
            {
                xmlReader.Skip();
            }

            xmlReader.ReadStartElement(GmlConstants.Surface, GmlConstants.Gml);

            xmlReader.MoveToContent();
            // In the patches layout, each PolygonPatch holds its boundary elements directly, with
            // no Polygon element around them.
            if (xmlReader.IsStartElement(GmlConstants.patches, GmlConstants.Gml))
            {
                // Gml 3.2
                xmlReader.ReadStartElement(GmlConstants.patches, GmlConstants.Gml);
                xmlReader.MoveToContent();

                while (xmlReader.IsStartElement(GmlConstants.PolygonPatch, GmlConstants.Gml))
                {
                    // This is the depth of PolygonPatch; the inner loop runs over its boundary
                    // children.
                    int depth = xmlReader.Depth;
                    xmlReader.ReadStartElement(GmlConstants.PolygonPatch, GmlConstants.Gml);
                    xmlReader.MoveToContent();

                    while (xmlReader.Depth > depth)
                    {
                        // Only gml:interior marks a hole here; unlike ParsePolygon,
                        // innerBoundaryIs is not checked.
                        bool isInterior = xmlReader.IsStartElement(GmlConstants.interior, GmlConstants.Gml);

                        xmlReader.ReadStartElement();
                        xmlReader.MoveToContent();
                        
                        if (!xmlReader.IsStartElement(GmlConstants.LinearRing, GmlConstants.Gml) && !xmlReader.IsStartElement(GmlConstants.Ring, GmlConstants.Gml))
                        {
                            xmlReader.Skip();
                        }

                        // A LinearRing is read as a coordinates container, and anything else is
                        // read as a Ring, as in ParsePolygon.
                        Ring ring = xmlReader.IsStartElement(GmlConstants.LinearRing, GmlConstants.Gml) ? 
                            ParseLinearRing(xmlReader, csys, isInterior) : 
                            ParseRing(xmlReader, csys, isInterior);

                        if (ring != null)
                        {
                            ringList.Add(ring);
                        }

                        xmlReader.MoveToContent();
                        // Consumes the boundary element's end tag.
                        xmlReader.ReadEndElement();
                        xmlReader.MoveToContent();
                        xmlReader.MoveToContent();
                    }

                    // Consumes the PolygonPatch end tag.
                    xmlReader.ReadEndElement();
                    xmlReader.MoveToContent();
                }

                xmlReader.MoveToContent();
                // Consumes the patches end tag.
                xmlReader.ReadEndElement();
            }

            // Consumes the Surface end tag. Without a patches element, the reader must already be
            // on that end tag.
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Parses the MultiGeometry element at the the current position of the xmlReader.
        /// </summary>
        private static void ParseMultiGeometry(XmlReader xmlReader, IList dPointList, IList curveList, IList ringList, CoordSys csys)
        {
            // All three lists are required because a member of any kind can appear among the
            // geometry members.
            if(dPointList == null)
            {
                throw new ArgumentNullException("dPointList");
            }

            if(curveList == null)
            {
                throw new ArgumentNullException("curveList");
            }

            if(ringList == null)
            {
                throw new ArgumentNullException("ringList");
            }

            xmlReader.MoveToContent();
            // The reader must be on a MultiGeometry start tag, or XmlException is thrown.
            xmlReader.ReadStartElement(GmlConstants.MultiGeometry, GmlConstants.Gml);
            
            xmlReader.MoveToContent();
            // The loop runs while the next element is a geometryMember. The first other node ends
            // the loop and is read as the MultiGeometry end tag.
            while (xmlReader.IsStartElement(GmlConstants.geometryMember, GmlConstants.Gml))
            {
                bool emptyTag = xmlReader.IsEmptyElement;
                xmlReader.ReadStartElement(GmlConstants.geometryMember, GmlConstants.Gml);
                xmlReader.MoveToContent();

                // Dispatch is on the local name only. Point kinds add DPoints, line and curve
                // kinds add Curves, and surface kinds add Rings.
                switch (xmlReader.LocalName)
                {
                    case GmlConstants.Point:
                        // A Point member is added as a bare DPoint so that it can join the single
                        // MultiPoint built by the public overload.
                        dPointList.Add(ParsePointTypeAsDPoint(xmlReader, csys));
                        break;
                    case GmlConstants.MultiPoint:
                        ParseMultiPoint(xmlReader, dPointList, csys);
                        break;
                    case GmlConstants.LineString:
                        Curve lineString = ParseLineString(xmlReader, csys);
                        if (lineString != null)
                        {
                            curveList.Add(lineString);
                        }
                        break;
                    case GmlConstants.MultiLineString:
                        ParseMultiLineString(xmlReader, curveList, csys);
                        break;
                    case GmlConstants.Curve:
                        Curve curve = ParseCurve(xmlReader, csys);
                        if (curve != null)
                        {
                            curveList.Add(curve);
                        }
                        break;
                    case GmlConstants.MultiCurve:
                        ParseMultiCurve(xmlReader, curveList, csys);
                        break;
                    case GmlConstants.Polygon:
                        ParsePolygon(xmlReader, ringList, csys);
                        break;
                    case GmlConstants.MultiSurface:
                        ParseMultiSurface(xmlReader, ringList, csys);
                        break;
                    case GmlConstants.MultiPolygon:
                        ParseMultiPolygon(xmlReader, ringList, csys);
                        break;
                    case GmlConstants.Surface:
                        ParseSurface(xmlReader, ringList, csys);
                        break;
                    case GmlConstants.GeometryCollection:
                        ParseMultiGeometry(xmlReader, dPointList, curveList, ringList, csys);
                        break;
                    default:
                        // Unknown member geometries are skipped whole, so the member's end tag
                        // comes next.
                        xmlReader.Skip();
                        break;
                }
                
                // An empty geometryMember was fully consumed by ReadStartElement, so there is no
                // end tag to read.
                if (!emptyTag)
                {
                    xmlReader.MoveToContent();
                    xmlReader.ReadEndElement();
                }
            }

            xmlReader.MoveToContent();
            // Consumes the MultiGeometry end tag.
            xmlReader.ReadEndElement();            
        }

        public static FeatureGeometryCollection ParseMultiGeometry(XmlReader xmlReader, CoordSys csys)
        {
            // There is one bucket per geometry family, so any mix of members is reduced to at most
            // three geometries.
            ArrayList dPointList = new ArrayList();
            ArrayList curveList = new ArrayList();
            ArrayList ringList = new ArrayList();
            ArrayList geometriesList = new ArrayList();

            ParseMultiGeometry(xmlReader, dPointList, curveList, ringList, csys);

            // Example: members Point, Point, LineString and Polygon give a MultiPoint of two
            // points, a MultiCurve of one curve and a MultiPolygon of the polygon's rings, in that
            // order.
            if (dPointList.Count > 0)
            {
                DPoint[] dPointArray = new DPoint[dPointList.Count];
                dPointList.CopyTo(dPointArray);

                geometriesList.Add(new MultiPoint(csys, dPointArray));
            }

            if (curveList.Count > 0)
            {
                Curve[] curveArray = new Curve[curveList.Count];
                curveList.CopyTo(curveArray);

                geometriesList.Add(new MultiCurve(csys, curveArray));

                // The intermediate Curves are disposed from last to first once the MultiCurve
                // exists.
                for (int i = curveArray.Length - 1; i >= 0; --i)
                {
                    Curve curve = curveArray[i];
                    curve.Dispose();
                }
            }

            if (ringList.Count > 0)
            {
                Ring[] ringArray = new Ring[ringList.Count];
                ringList.CopyTo(ringArray);

                geometriesList.Add(new MultiPolygon(csys, ringArray));

                // The intermediate Rings are disposed from last to first once the MultiPolygon
                // exists.
                for (int i = ringArray.Length - 1; i >= 0; --i)
                {
                    Ring ring = ringArray[i];
                    ring.Dispose();
                }
            }

            FeatureGeometryCollection geometryCollection = null;
            // No member of a known kind gives null.
            if (geometriesList.Count > 0)
            {
                FeatureGeometry[] geometryArray = new FeatureGeometry[geometriesList.Count];
                geometriesList.CopyTo(geometryArray);

                geometryCollection = new FeatureGeometryCollection(csys, geometryArray);

                // The aggregate geometries are disposed after the collection has been built from
                // them, and only the collection is returned.
                for (int i = geometryArray.Length - 1; i >= 0; --i)
                {
                    FeatureGeometry geometry = geometryArray[i];
                    geometry.Dispose();
                }            
            }
            return geometryCollection;
        }

        /// <summary>
        /// Determines whether the specified named element is a geometry element.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// True if the named element is a geometry elment, otherwise false.
        /// </returns>
        public static bool IsGeometryType(string name)
        {
            // The name is compared exactly and case-sensitively with the same twelve constants
            // that ParseGeometry has cases for. Any other name returns false.
            switch (name)
            {
                case GmlConstants.Point:
                    return true;
                case GmlConstants.MultiPoint:
                    return true;
                case GmlConstants.MultiLineString:
                    return true;
                case GmlConstants.LineString:
                    return true;
                case GmlConstants.Curve:
                    return true;
                case GmlConstants.CompositeCurve:
                    return true;
                case GmlConstants.MultiCurve:
                    return true;
                case GmlConstants.Polygon:
                    return true;
                case GmlConstants.Surface:
                    return true;
                case GmlConstants.MultiSurface:
                    return true;
                case GmlConstants.MultiPolygon:
                    return true;
                case GmlConstants.MultiGeometry:
                    return true;
                default:
                    return false;
            }
        }

        public static FeatureGeometry ParseGeometry(XmlReader reader, string geometryQualifiedName, CoordSys coordSys)
        {
            // Reads the start tag of the property element that wraps the geometry. The overload
            // below consumes that wrapper's end tag after the geometry, so together the two calls
            // read the whole property. Example: <geom><gml:Point>…</gml:Point></geom> is consumed
            // completely.
            reader.ReadStartElement(geometryQualifiedName);
            reader.MoveToContent();
            return ParseGeometry(reader, coordSys);
        }

        /// <summary>
        /// The reader must be on a geometry element inside a wrapper, because the end tag read at
        /// the end belongs to that wrapper.
        /// </summary>
        public static FeatureGeometry ParseGeometry(XmlReader reader, CoordSys coordSys)
        {
            FeatureGeometry geometry = null;
            // Dispatch is on the local name; the namespace is not checked.
            switch (reader.LocalName)
            {
                case GmlConstants.Point:
                    geometry = ParsePointType(reader, coordSys);
                    break;
                case GmlConstants.MultiLineString:
                    geometry = ParseMultiLineString(reader, coordSys);
                    break;
                case GmlConstants.LineString:
                    // A single LineString or Curve is returned as a MultiCurve holding one curve,
                    // and the parsed Curve is disposed after wrapping.
                    Curve lineString = ParseLineString(reader, coordSys);
                    if (lineString != null)
                    {
                        geometry = CreateMultiCurve(lineString, coordSys);
                        lineString.Dispose();
                    }
                    break;
                case GmlConstants.Curve:
                    Curve curve = ParseCurve(reader, coordSys);
                    if (curve != null)
                    {
                        geometry = CreateMultiCurve(curve, coordSys);
                        curve.Dispose();
                    }
                    break;
                case GmlConstants.CompositeCurve:
                    geometry = ParseCompositeCurve(reader, coordSys);
                    break;
                case GmlConstants.MultiCurve:
                    geometry = ParseMultiCurve(reader, coordSys);
                    break;
                case GmlConstants.Polygon:
                    geometry = ParsePolygon(reader, coordSys);
                    break;
                case GmlConstants.MultiSurface:
                    geometry = ParseMultiSurface(reader, coordSys);
                    break;
                case GmlConstants.MultiPolygon:
                    geometry = ParseMultiPolygon(reader, coordSys);
                    break;
                case GmlConstants.Surface:
                    geometry = ParseSurface(reader, coordSys);
                    break;
                case GmlConstants.MultiPoint:
                    geometry = ParseMultiPoint(reader, coordSys);
                    break;
                case GmlConstants.MultiGeometry:
                    geometry = ParseMultiGeometry(reader, coordSys);
                    break;
                default:
                    // Unknown elements are skipped and null is returned, but the wrapper's end tag
                    // is still consumed below.
                    reader.Skip();
                    break;
            }
            reader.MoveToContent();
            // Consumes the wrapper's end tag, leaving the reader after the whole property element.
            reader.ReadEndElement();
            return geometry;
        }

	    /// <summary>
	    /// Wraps one Curve in a one-element array for the MultiCurve constructor. The Curve itself
	    /// is not disposed here; both callers dispose it after this returns.
	    /// </summary>
	    private static MultiCurve CreateMultiCurve(Curve curve, CoordSys coordSys)
	    {
		    Curve[] curveArray = new Curve[1];
		    curveArray[0] = curve;

		    MultiCurve multiCurve = new MultiCurve(coordSys, curveArray);

		    return multiCurve;
	    }
    }
}
