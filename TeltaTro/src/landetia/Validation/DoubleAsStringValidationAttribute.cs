/*
 * Validation attribute that accepts a value only when it is a string that parses to a double
 * inside an inclusive range. The range comes from the constructor, and MinValue and MaxValue can
 * also be set afterwards.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace landetia.Validation
{
    /// <summary>
    /// Ensures that a string can be parsed as a double value and is contained within a specificrange.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property,
    AllowMultiple = false)]
    public class DoubleAsStringValidationAttribute : ValidationAttribute
    {
        /// <summary>
        /// Null, non-string values and unparsable text all return false, and parsing follows the
        /// current culture. With bounds 0 and 10, "10" passes but "10.5" fails.
        /// </summary>
        public override bool IsValid(Object value)
        {
            var val = value as String;
            double db;

            if (val != null)
            {
                if (double.TryParse(val, out db))
                {
                    // "NaN" parses but fails both comparisons, so it is rejected.
                    if (db >= MinValue && db <= MaxValue)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public double MinValue
        {
            get;
            set;
        }

        public double MaxValue
        {
            get;
            set;
        }

        public DoubleAsStringValidationAttribute(double minimumValue, double maximumValue)
        {
            MinValue = minimumValue;
            MaxValue = maximumValue;
        }
    }
}
