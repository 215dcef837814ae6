/*
 * Reads one WFS feature type element lazily: every property runs a fresh XPath query against the
 * stored element through the shared namespace manager, so nothing is cached between reads. The
 * constructor passes both the element and its Name child to GetNamespaces before any property is
 * queried. Text properties fall back to an empty string when their element is absent, while the
 * bounding box throws a capabilities read exception when a corner is missing or has fewer than two
 * values.
 */
namespace TeltaTro.MelsaNex.MiWFS
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Xml.Linq;
	using System.Xml.XPath;

	using TeltaTro.MelsaNex.MiGeometry;

	public class FeatureType
	{
		private readonly XElement _featureType;
		private readonly WfsNamespaceManager _nsManager;

		public FeatureType(XElement featureType, WfsNamespaceManager nsManager)
		{
			this._featureType = featureType;
			this._nsManager = nsManager;
			this._nsManager.GetNamespaces(_featureType);

			XElement nameElement = _featureType.XPathSelectElement(this._nsManager.NamespaceManager.XPathWithNamespace("wfs", "./Name"), this._nsManager.NamespaceManager);
			this._nsManager.GetNamespaces(nameElement);
		}

		public string Name
		{
			get { return this.GetElementValue("./Name"); }
		}

		public string Title
		{
			get { return this.GetElementValue("./Title"); }
		}

		public string Abstract
		{
			get { return this.GetElementValue("./Abstract"); }
		}

		public string DefaultSrs
		{
			get { return this.GetElementValue("./DefaultSRS"); }
		}

		public DRect Wgs84Bounds
		{
			get
			{
				DPoint lowerCorner = this.BoundsCorner("LowerCorner");
				DPoint upperCorner = this.BoundsCorner("UpperCorner");

				return new DRect(lowerCorner, upperCorner);
			}
		}

		public bool SupportsTransactions
		{
			get
			{
				return this.SupportsOperation("Insert") || this.SupportsOperation("Update") || this.SupportsOperation("Delete");
			}
		}

		public string Namespace
		{
			// Uses the local name of the first namespace declaration on the element, so xmlns:topp
			// gives "topp". Without any declaration the prefix is taken from Name instead.
			get { return _featureType.Attributes().Where(attribute => attribute.IsNamespaceDeclaration).Select(attribute => attribute.Name.LocalName).FirstOrDefault() ?? _namePrefix; }
		}

		public string NamespaceUrl
		{
			get
			{
				string prefix = this.Namespace;

				return this._nsManager.NamespaceManager.LookupNamespace(prefix);
			}
		}

		private string _namePrefix
		{
			get
			{
				// "topp:states" gives "topp", "states" has no colon and gives an empty string, and
				// "a:b:c" keeps only "a".
				string[] nameTokens = Name.Split(':');
				if (nameTokens.Length <= 1)
				{
					return string.Empty;
				}

				return nameTokens[0];
			}
		}

		private DPoint BoundsCorner(string corner)
		{
			var cornerElement = _featureType.XPathSelectElement(_nsManager.NamespaceManager.XPathWithNamespace("ows", "./WGS84BoundingBox/" + corner), _nsManager.NamespaceManager);
			if (cornerElement == null)
			{
				throw new WfsCapabilitiesReader.WfsCapabilitiesReadException(string.Format("Unable to get {0} of WGS84BoundingBox.", corner));
			}

			// The corner text holds space-separated numbers. "-10.5 40.25" gives DPoint(-10.5,
			// 40.25), and any tokens after the second are ignored.
			var latLng = cornerElement.Value.Split(' ');
			if (latLng.Length < 2)
			{
				throw new WfsCapabilitiesReader.WfsCapabilitiesReadException(string.Format("Unable to get {0} of WGS84BoundingBox.", corner));
			}

			// InvariantCulture makes '.' the decimal separator whatever the current culture is.
			// Text that is not a number makes double.Parse throw instead of raising the read
			// exception.
			return new DPoint(double.Parse(latLng[0], CultureInfo.InvariantCulture), double.Parse(latLng[1], CultureInfo.InvariantCulture));
		}

		private string GetElementValue(string elementPath)
		{
			XElement element = _featureType.XPathSelectElement(_nsManager.NamespaceManager.XPathWithNamespace("wfs", elementPath), _nsManager.NamespaceManager);
			if (element == null)
			{
				return string.Empty;
			}
			return element.Value;
		}

		public bool SupportsOperation(string operationName)
		{
			// Matches an Operations element that has an Operation child whose text equals
			// operationName exactly.
			XElement operationsElement = _featureType.XPathSelectElement(_nsManager.NamespaceManager.XPathWithNamespace("wfs", "./Operations[wfs:Operation = '" + operationName + "']"), _nsManager.NamespaceManager);
			return (null != operationsElement);
		}
	}
}
