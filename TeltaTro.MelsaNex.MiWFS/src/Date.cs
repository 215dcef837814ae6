/*
 * A serializable calendar date that wraps a DateTime cut to midnight, with implicit conversions
 * both ways, culture-dependent short-date text and ordering by ticks.
 */
using System;

namespace TeltaTro.MelsaNex.MiWFS
{
    [Serializable]
    public struct Date
    {
        #region Fields
        private System.DateTime _dateTime;
        #endregion

        #region Constructors

        public Date(System.DateTime datetime)
        {
            // Rebuilding from Year, Month and Day drops the time of day and the Kind, so a value
            // at 14:30 becomes midnight of the same day.
            _dateTime = new System.DateTime(datetime.Year, datetime.Month, datetime.Day);
        }

        public Date(int year, int month, int day)
        {
            _dateTime = new System.DateTime(year, month, day);
        }

        #endregion

        #region Conversions

        public System.DateTime DateTime()
        {
            return _dateTime;
        }

        /// <summary>
        /// Converting back always yields midnight, never the original time of day.
        /// </summary>
        public static implicit operator System.DateTime(Date date)
        {
            return date._dateTime;
        }

        public static implicit operator Date(System.DateTime datetime)
        {
            return new Date(datetime);
        }

        #endregion

        public override string ToString()
        {
            // Format "d" with a null provider uses the current culture's short date pattern.
            return _dateTime.ToString("d", null);
        }

        #region Properties

        public int Year
        {
            get { return _dateTime.Year; }
        }

        public int Month
        {
            get { return _dateTime.Month; }
        }

        public int Day
        {
            get { return _dateTime.Day; }
        }

        #endregion

        public int CompareTo(Date date)
        {
            // Both values sit at midnight, so comparing ticks compares whole days.
            if (_dateTime.Ticks > date._dateTime.Ticks)
            {
                return 1;
            }
            if (_dateTime.Ticks == date._dateTime.Ticks)
            {
                return 0;
            }
            return -1;
        }
    }
}
