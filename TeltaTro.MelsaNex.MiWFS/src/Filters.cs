/*
 * Exposes the filter capabilities found under the given element as sequences of Operator values
 * plus one flag. Each property builds its result from an ogc-prefixed XPath query. The sequences
 * are deferred LINQ queries, so the XML is searched again each time a result is enumerated. A null
 * element is rejected in the constructor.
 */
namespace TeltaTro.MelsaNex.MiWFS
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Xml.XPath;

	public class Filters
	{
		private readonly XElement _featureType;
		private readonly XmlNamespaceManager _nsManager;

		public Filters(XElement featureType, XmlNamespaceManager nsManager)
		{
			if (featureType == null)
			{
				throw new System.ArgumentNullException();
			}
			this._featureType = featureType;
			this._nsManager = nsManager;
		}

		public IEnumerable<Operator> SpatialOperators
		{
			get
			{
				// The "[@name]" predicate is added after the prefixed path, so only
				// SpatialOperator elements that carry a name attribute are selected. Each Operator
				// is built from that attribute, while the other two properties use element text.
				var operators = from element in _featureType.XPathSelectElements(_nsManager.XPathWithNamespace("ogc", "./Spatial_Capabilities/SpatialOperators/SpatialOperator") + "[@name]", _nsManager)
				                select element.Attribute("name") into attribute
				                where attribute != null
				                select new Operator(attribute.Value);

				return operators;
			}
		}

		public IEnumerable<Operator> GeometryOperands
		{
			get
			{
				var operators = from element in _featureType.XPathSelectElements(_nsManager.XPathWithNamespace("ogc", "./Spatial_Capabilities/GeometryOperands/GeometryOperand"), _nsManager)
				                select new Operator(element.Value);

				return operators;
			}
		}

		public IEnumerable<Operator> ScalerOperators
		{
			get
			{
				var operators = from element in _featureType.XPathSelectElements(_nsManager.XPathWithNamespace("ogc", "./Scalar_Capabilities/ComparisonOperators/ComparisonOperator"), _nsManager)
				                select new Operator(element.Value);

				return operators;
			}
		}

		public bool LogicalOperators
		{
			get
			{
				var logical = _featureType.XPathSelectElement(_nsManager.XPathWithNamespace("ogc", "./Scalar_Capabilities/LogicalOperators"), _nsManager);
				// True whenever a LogicalOperators element exists, even if it is empty.
				return logical != null;
			}
		}
	}
}
