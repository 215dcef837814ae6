using System;
using System.Collections.Generic;
using System.Collections;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// Enumerates the supported column data types.
    /// </summary>
    public enum MiDbType
    {
        /// <summary>Boolean (true, false) data type.</summary>
        Boolean,
        /// <summary>
        /// The members have no explicit values, so inserting or reordering members shifts the
        /// numeric value of every later one. Boolean is 0 and therefore the default.
        /// </summary>
        UInt32Color,   // RGB Long Unsigned for backwards compatibility only
        DateTime,      // ODBC timestamp
        Date,          // Julian based internal.
        DbaseDecimal,
        Int,
        SmallInt,
        Double,
        Logical,
        String,
        Time,
        Object,
        FeatureGeometry,
    }

    /// <summary>
    /// A column class.
    /// </summary>
    public class Columns : LinkedList<Column>, IColumns
    {
    }

    /// <summary>Defines the interface for a collection of attribute
    /// values</summary>
    public interface IAttributeValues : IEnumerable
    {
        /// <summary>Gets the count of the attribute values</summary>
        int Count { get; }
        /// <summary>Gets a specific attribute value</summary>
        IAttributeValue this[int index] { get; }
    }


    /// <summary>Defines the interface for a single attribute value</summary>
    public interface IAttributeValue
    {
        /// <summary>Gets the value type</summary>
        MiDbType DataType { get; }
        /// <summary>Returns if the value is null</summary>
        bool IsNull { get; }
        /// <summary>Gets the value as a Boolean</summary>
        /// <returns>value</returns>
        bool GetBoolean();

        /// <summary>Gets the value as an integer</summary>
        /// <returns>value</returns>
        int GetInt();

        /// <summary>Gets the value as a short</summary>
        /// <returns>value</returns>
        short GetShort();

        /// <summary>Gets the value as a Double</summary>
        /// <returns>value</returns>
        double GetDouble();

        /// <summary>Gets the value as a string</summary>
        /// <returns>value</returns>
        string GetString();

        /// <summary>Gets the value as a DateTime</summary>
        /// <returns>value</returns>
        DateTime GetDateTime();

        /// <summary>Gets the value as a Date</summary>
        /// <returns>value</returns>
        Date GetDate();

        /// <summary>Gets the value as a Time</summary>
        /// <returns>value</returns>
        Time GetTime();

        /// <summary>Gets the value as a FeatureGeometry</summary>
        /// <returns>value</returns>
        FeatureGeometry GetFeatureGeometry();

        /// <summary>Sets this value to null</summary>
        void SetNull();

        /// <summary>Sets this value to a boolean</summary>
        /// <param name="value">value</param>
        void SetBoolean(bool value);

        /// <summary>Sets this value to an integer</summary>
        /// <param name="value">value</param>
        void SetInt(int value);

        /// <summary>Sets this value to a short</summary>
        /// <param name="value">value</param>
        void SetShort(short value);

        /// <summary>Sets this value to a double</summary>
        /// <param name="value">value</param>
        void SetDouble(double value);

        /// <summary>Sets this value to a String</summary>
        /// <param name="value">value</param>
        void SetString(string value);

        /// <summary>Sets this value to a FeatureGeometry</summary>
        /// <param name="value">value</param>
        void SetFeatureGeometry(FeatureGeometry value);

        /// <summary>Sets this value to a DateTime</summary>
        /// <param name="value">value</param>
        void SetDateTime(DateTime value);

        /// <summary>Sets this value to a Date</summary>
        /// <param name="value">value</param>
        void SetDate(Date value);

        /// <summary>Sets this value to a Time</summary>
        /// <param name="value">value</param>
        void SetTime(Time value);
    }
}
