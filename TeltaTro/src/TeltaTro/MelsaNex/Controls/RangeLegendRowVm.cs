/*
 * Splits a legend label such as "10 to 20" into a lower bound, a joining word and an upper bound,
 * and splits each bound into an integer part and a decimal part for display. Setting Label clears
 * both bounds and parses the new text again. Setting RangeFrom or RangeTo recomputes that bound's
 * integer and decimal parts. Text first splits on whitespace into at most three tokens, and bounds
 * then split on the current culture's decimal separator. ValidRangeString uses the same token
 * split as a static check.
 */
using System;
using System.Globalization;

namespace TeltaTro.MelsaNex.Controls
{
    public class RangeLegendRowVm : LegendRowVm
    {
        private string _rangeFrom;
        private string _toColumn;
        private string _rangeTo;
        private string _rangeToInteger;
        /// <summary>
        /// Read once from resources when the type is first used, so a culture change after that is
        /// not reflected.
        /// </summary>
        private static readonly string ToColumnLocalized = landetia.Properties.Resources.LG_RANGED_THEME_TO;
        private string _rangeFromInteger;
        private string _rangeFromDecimal;
        private string _rangeToDecimal;
        private bool _disposed;

        public RangeLegendRowVm(int origIndex, string rangeFrom, string rangeTo, string rangeLabel, long? count, bool isVisible, bool isHiddenInMap)
            : base(origIndex, rangeLabel, isVisible, isHiddenInMap)
        {
            RangeFrom = rangeFrom;
            // The joining word is set only when an upper bound exists; a row with only a lower
            // bound gets null.
            ToColumn = (rangeTo == null) ? null : ToColumnLocalized;
            RangeTo = rangeTo;
            Count = count;
        }

        /// <summary>
        /// The lower bound is passed as the row label, and RangeFrom is not set directly here.
        /// </summary>
        public RangeLegendRowVm(int origIndex, string rangeFrom, long? count, bool isVisible, bool isHiddenInMap)
            : base(origIndex, rangeFrom, isVisible, isHiddenInMap)
        {
            Count = count;
        }
        #region LegendRowVm Members
        public override string Label
        {
            get { return base.Label; }
            set
            {
                base.Label = value;
                // Clearing first means a label that splits into no tokens, such as an
                // all-whitespace string, leaves both bounds empty instead of keeping old values.
                RangeFrom = String.Empty;
                RangeTo = String.Empty;
                SplitRangeString(value);
            }
        }
        #endregion

        #region Public Properties

        public string RangeFrom
        {
            get { return _rangeFrom; }
            set
            {
                _rangeFrom = value;
                NotifyPropertyChanged(nameof(RangeFrom));
                // Recomputed on every assignment, so the integer and decimal parts always match
                // the bound that was set last.
                RangeFromInteger = GetIntegerPortion(_rangeFrom);
                RangeFromDecimal = GetDecimalPortion(_rangeFrom);
            }
        }

        public string RangeFromInteger
        {
            get { return _rangeFromInteger; }
            set
            {
                _rangeFromInteger = value;
                NotifyPropertyChanged(nameof(RangeFromInteger));
            }
        }

        public string RangeFromDecimal
        {
            get { return _rangeFromDecimal; }
            set
            {
                _rangeFromDecimal = value;
                NotifyPropertyChanged(nameof(RangeFromDecimal));
            }
        }

        public string ToColumn
        {
            get { return _toColumn; }
            set
            {
                _toColumn = value;
                NotifyPropertyChanged(nameof(ToColumn));
            }
        }

        public string RangeTo
        {
            get { return _rangeTo; }
            set
            {
                _rangeTo = value;
                NotifyPropertyChanged(nameof(RangeTo));
                RangeToInteger = GetIntegerPortion(_rangeTo);
                RangeToDecimal = GetDecimalPortion(_rangeTo);
            }
        }

        public string RangeToInteger
        {
            get { return _rangeToInteger; }
            set
            {
                _rangeToInteger = value;
                NotifyPropertyChanged(nameof(RangeToInteger));
            }
        }

        public string RangeToDecimal
        {
            get { return _rangeToDecimal; }
            set
            {
                _rangeToDecimal = value;
                NotifyPropertyChanged(nameof(RangeToDecimal));
            }
        }

        #endregion

        #region Internal Helper Methods

        /// <summary>
        /// With "." as the separator, "12.5" gives "12" and "1.2.3" gives "1"; null gives null.
        /// </summary>
        protected static string GetIntegerPortion(string numericString)
        {
            if (numericString == null)
            {
                return null;
            }

            string[] parts;
            BreakApartNumericString(numericString, out parts);
            if (parts.Length == 0)
            {
                return "";
            }
            return parts[0];
        }

        /// <summary>
        /// With "." as the separator, "12.5" gives ".5", while "12." and "12" give "" because there
        /// is no non-empty part after the separator; only the second piece is used, so "1.2.3"
        /// gives ".2".
        /// </summary>
        protected string GetDecimalPortion(string numericString)
        {
            if (numericString == null)
            {
                return null;
            }

            string[] parts;
            string decSep = BreakApartNumericString(numericString, out parts);
            if (parts.Length > 1 && parts[1].Length > 0)
            {
                return decSep + parts[1];
            }
            return "";
        }

        private static string BreakApartNumericString(string numericString, out string[] parts)
        {
            // Uses the current culture, so "12,5" is split only where the comma is the decimal
            // separator; the separator is returned so the caller can put it back in front of the
            // decimal part.
            string decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            parts = numericString.Split(new[] { decimalSeparator }, StringSplitOptions.None);
            return decimalSeparator;
        }

        private static void BreakStringIntoParts(string inString, out string[] parts, int numParts)
        {
            double d;
            // A string that parses whole as a number stays as one token, so a separator or group
            // mark inside a number is never split.
            if (Double.TryParse(inString, out d))
            {
                parts = new[] { inString };
            }
            else
            {
                int numPartsToUse = numParts > 0 ? numParts : 1;
                // A null separator array splits on whitespace, empty entries are dropped, and the
                // last token keeps whatever text is left: "1 to 2 extra" gives ["1", "to", "2
                // extra"].
                parts = inString.Split((string[])null, numPartsToUse, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        #endregion

        #region Range Parsing Code

        public static bool ValidRangeString(string rangeString)
        {
            if (rangeString == null)
            {
                return false;
            }
            string[] parts;
            BreakStringIntoParts(rangeString, out parts, 3);
            // No tokens, from empty or whitespace-only text, falls to default and is invalid.
            switch (parts.Length)
            {
                default:
                    return false;
                // The middle token is not checked, so any joining word is accepted; "1 to 2 extra"
                // fails because its third token "2 extra" is not a number.
                case 3:
                    double unused;
                    if (!Double.TryParse(parts[0], out unused)) { return false; }
                    if (!Double.TryParse(parts[2], out unused)) { return false; }
                    return true;
                case 2:
                    if (!Double.TryParse(parts[0], out unused)) { return false; }
                    if (!Double.TryParse(parts[1], out unused)) { return false; }
                    return true;
                case 1:
                    if (!Double.TryParse(parts[0], out unused)) { return false; }
                    return true;
            }
        }

        private void SplitRangeString(string rangeString)
        {
            if (rangeString == null)
            {
                return;
            }
            string[] parts;
            BreakStringIntoParts(rangeString, out parts, 3);
            switch (parts.Length)
            {
                default:
                    return;
                case 3:
                    // The middle token from the text is used as the joining word exactly as
                    // written, in place of the localized word.
                    RangeFrom = parts[0];
                    ToColumn = parts[1];
                    RangeTo = parts[2];
                    break;
                case 2:
                    RangeFrom = parts[0];
                    RangeTo = parts[1];
                    double unused;
                    // RangeFrom and RangeTo are assigned before these checks because the checks
                    // read back the assigned values.
                    bool validFirst = Double.TryParse(RangeFrom, out unused);
                    bool validSecond = Double.TryParse(RangeTo, out unused);
                    if (!(validFirst && validSecond))
                    {
                        // For "Over 100" the bounds become "Over" and "100" with no joining word,
                        // because only two numbers get the localized word between them.
                        ToColumn = String.Empty;
                    }
                    else
                    {
                        ToColumn = ToColumnLocalized;
                    }
                    break;
                case 1:
                    // RangeTo keeps the empty value set by the Label setter, so a single number
                    // shows as a lower bound only.
                    RangeFrom = parts[0];
                    ToColumn = String.Empty;
                    break;
            }
        }
        #endregion
        /// <summary>
        /// This type holds nothing of its own to release; its flag only records the first call
        /// before the base releases the style wrapper.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
