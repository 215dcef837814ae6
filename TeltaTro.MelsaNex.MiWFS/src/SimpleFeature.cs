/*
 * Pairs feature metadata with a set of attribute values built from the metadata's columns, and
 * keeps primary-key settings in that metadata. SimpleFeature is built either from columns, which
 * it wraps in new metadata, or from metadata that must not be null. SimpleFeatureMetadata keeps
 * the key type and key column names in step. The key stays Implicit, with no definition, until a
 * non-empty definition is assigned.
 */
namespace TeltaTro.MelsaNex.MiWFS
{



    public class SimpleFeature : IFeature
    {
        #region Fields

        private readonly SimpleFeatureMetadata _featureMetadata;
        private readonly AttributeValues _attributeValues;


        #endregion Fields

        #region Constructors

        public SimpleFeature(IColumns columns)
            : this(new SimpleFeatureMetadata(columns))
        {
        }

        public SimpleFeature(SimpleFeatureMetadata meta)
        {
            if (meta == null)
            {
                throw new System.ArgumentNullException("meta");
            }

            _featureMetadata = meta;
            // Built from the metadata's columns, so features sharing one metadata object also
            // share its column set.
            _attributeValues = new AttributeValues(meta.Columns);
        }

        #endregion Constructors

        #region IFeaure Members

        public SimpleFeatureMetadata Metadata
        {
            get { return _featureMetadata; }
        }
        IFeatureMetadata IFeature.Metadata
        {
            get { return _featureMetadata; }
        }

        public AttributeValues Attributes
        {
            get { return _attributeValues; }
        }
        IAttributeValues IFeature.Attributes
        {
            get { return Attributes; }
        }

        #endregion IFeatureData Members
    }

   
    public class SimpleFeatureMetadata : IFeatureMetadata
    {
        #region Fields

        private readonly IColumns _columns;
        private System.Collections.Specialized.StringCollection _keydefinition;
        private KeyType _keytype;

        #endregion Fields

        #region Constructors

        public SimpleFeatureMetadata(IColumns columns)
        {
            _columns = columns;
            _keytype = KeyType.Implicit;
        }

        #endregion Constructors

        #region IFeatureMetadata Members

        public IColumns Columns
        {
            get { return _columns; }
        }

        public KeyType PrimaryKeyType
        {
            get { return _keytype; }
            // Setting Implicit clears and drops any definition; setting Explicit keeps whatever
            // definition exists, which may be none.
            set
            {
                _keytype = value;

                if (_keytype == KeyType.Implicit)
                {
                    if (_keydefinition != null)
                    {
                        _keydefinition.Clear();
                    }

                    _keydefinition = null;
                }
            }
        }

        public System.Collections.Specialized.StringCollection PrimaryKeyDefinition
        {
            get
            {
                // Returns a fresh copy on every read, empty when no key is defined. Changing the
                // returned collection therefore leaves the metadata unchanged.
                System.Collections.Specialized.StringCollection readonlyDefinition =
                    new System.Collections.Specialized.StringCollection();

                if (_keydefinition != null)
                {
                    foreach (string key in _keydefinition)
                    {
                        readonlyDefinition.Add(key);
                    }
                }

                return readonlyDefinition;
            }
            set
            {

                // Resetting to Implicit first discards the old definition, so a null or empty
                // value leaves the key Implicit with no definition.
                PrimaryKeyType = MiWFS.KeyType.Implicit;

                if (value != null && value.Count > 0)
                {
                    // The names are copied, so later changes to the caller's collection do not
                    // reach this metadata. Assigning {"ID"} gives Explicit with "ID"; assigning an
                    // empty collection afterwards returns to Implicit.
                    _keydefinition =
                        new System.Collections.Specialized.StringCollection();
                    foreach (string key in value)
                    {
                        _keydefinition.Add(key);
                    }

                    _keytype = MiWFS.KeyType.Explicit;
                }
            }
        }

        #endregion IFeatureMetadata Members
    }
}
