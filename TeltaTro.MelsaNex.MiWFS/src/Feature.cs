using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// A column: its alias (the element path, e.g. "info/width") and its data type.
    /// </summary>
    public class Column
    {
        public Column(string alias, MiDbType dataType)
        {
            Alias = alias;
            DataType = dataType;
        }

        public string Alias { get; private set; }
        public MiDbType DataType { get; private set; }
    }

    /// <summary>A collection of columns.</summary>
    public interface IColumns : IEnumerable
    {
    }

    /// <summary>
    /// One feature read from a feature collection: its attribute values by column alias and its
    /// geometry.
    /// </summary>
    public class Feature
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Feature(Columns columns)
        {
            Columns = columns;
        }

        public Columns Columns { get; private set; }

        /// <summary>A column that was not read gives null.</summary>
        public object this[string alias]
        {
            get
            {
                object value;
                return _values.TryGetValue(alias, out value) ? value : null;
            }
            set { _values[alias] = value; }
        }

        public FeatureGeometry Geometry { get; set; }
    }

    public enum KeyType
    {
        Implicit,
        Explicit,
    }

    public interface IFeature
    {
        IFeatureMetadata Metadata { get; }
        IAttributeValues Attributes { get; }
    }

    public interface IFeatureMetadata
    {
        IColumns Columns { get; }
        KeyType PrimaryKeyType { get; set; }
        StringCollection PrimaryKeyDefinition { get; set; }
    }

    /// <summary>
    /// The attribute values of a feature, one null value of its column's type for each column.
    /// </summary>
    public class AttributeValues : IAttributeValues
    {
        private readonly List<IAttributeValue> _values = new List<IAttributeValue>();

        public AttributeValues(IColumns columns)
        {
            foreach (Column column in columns)
            {
                _values.Add(new AttributeValue(column.DataType));
            }
        }

        public int Count
        {
            get { return _values.Count; }
        }

        public IAttributeValue this[int index]
        {
            get { return _values[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    /// <summary>
    /// A value of one data type; a getter of another type throws InvalidCastException.
    /// </summary>
    public class AttributeValue : IAttributeValue
    {
        private object _value;

        public AttributeValue(MiDbType dataType)
        {
            DataType = dataType;
        }

        public MiDbType DataType { get; private set; }
        public bool IsNull { get { return _value == null; } }

        public bool GetBoolean() { return (bool)_value; }
        public int GetInt() { return (int)_value; }
        public short GetShort() { return (short)_value; }
        public double GetDouble() { return (double)_value; }
        public string GetString() { return (string)_value; }
        public DateTime GetDateTime() { return (DateTime)_value; }
        public Date GetDate() { return (Date)_value; }
        public Time GetTime() { return (Time)_value; }
        public FeatureGeometry GetFeatureGeometry() { return (FeatureGeometry)_value; }

        public void SetNull() { _value = null; }
        public void SetBoolean(bool value) { _value = value; }
        public void SetInt(int value) { _value = value; }
        public void SetShort(short value) { _value = value; }
        public void SetDouble(double value) { _value = value; }
        public void SetString(string value) { _value = value; }
        public void SetFeatureGeometry(FeatureGeometry value) { _value = value; }
        public void SetDateTime(DateTime value) { _value = value; }
        public void SetDate(Date value) { _value = value; }
        public void SetTime(Time value) { _value = value; }
    }
}
