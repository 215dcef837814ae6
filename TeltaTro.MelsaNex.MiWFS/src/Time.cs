/*
 * A serializable time of day measured in 100-nanosecond units, the same unit as DateTime ticks. It
 * is kept both as a total and as hour, minute, second and sub-second fraction. Each constructor
 * fills both forms so they agree. Comparison and conversion use only the total, and conversion
 * places the time on the first day of the DateTime range.
 */
using System;

namespace TeltaTro.MelsaNex.MiWFS
{
    [Serializable]
    public struct Time
    {
        #region Fields
        private const int _hundredNanosecondsPerMillisec = 10000;
        private const int _hundredNanosecondsPerSec = 10000000;
        private const long _hundredNanosecondsPerMin = 600000000L;
        private const long _hundredNanosecondsPerHour = 36000000000L;
        private const long _hundredNanosecondsPerDay = 864000000000L;
        /// <summary>
        /// One day minus one unit, the largest value a time of day can take.
        /// </summary>
        private const long _maxTimeValue = 863999999999L;

        private readonly int _hour;
        private readonly int _minute;
        private readonly int _second;
        private readonly int _fraction;
        private readonly long _hnanoseconds;
        #endregion

        #region Constructors

        public Time(long hnanosec)
        {
            // Valid totals run from 0 to one day minus one unit; anything else throws
            // ArgumentOutOfRangeException.
            if (hnanosec > _maxTimeValue || hnanosec < 0L)
            {
                throw new ArgumentOutOfRangeException("hnanosec");
            }

            long remainder = hnanosec;
            _hnanoseconds = hnanosec;
            // Splits the total by successive division and remainder. For example, 36610000005
            // gives hour 1 and remainder 610000005, then minute 1 and remainder 10000005, then
            // second 1 and fraction 5.
            _hour = (int)(remainder / _hundredNanosecondsPerHour);
            remainder %= _hundredNanosecondsPerHour;
            _minute = (int)(remainder / _hundredNanosecondsPerMin);
            remainder %= _hundredNanosecondsPerMin;
            _second = (int)(remainder / _hundredNanosecondsPerSec);
            _fraction = (int)(remainder % _hundredNanosecondsPerSec);
        }

        public Time(int hour, int minute, int second, int fraction)
        {
            // A struct constructor must assign every field before calling an instance method such
            // as IsOutRange, hence these zeros.
            _hnanoseconds = 0L;
            _hour = _minute = _second = _fraction = 0;

            if (IsOutRange(hour, minute, second, fraction))
            {
                // Any out-of-range part reports the parameter name "hour".
                throw new ArgumentOutOfRangeException("hour");
            }

            _hour = hour;
            _minute = minute;
            _second = second;
            _fraction = fraction;
            _hnanoseconds = HundredNanoseconds(hour, minute, second, fraction);
        }

        public Time(DateTime datetime)
        {
            // Ticks modulo one day leave the time of day and discard the date.
            _hnanoseconds = datetime.Ticks % _hundredNanosecondsPerDay;
            _hour = datetime.Hour;
            _minute = datetime.Minute;
            _second = datetime.Second;
            // Zeroed first for the same definite-assignment reason. The fraction is then the ticks
            // left after whole seconds, so milliseconds survive in it.
            _fraction = 0;
            _fraction = (int)(_hnanoseconds - HundredNanoseconds(_hour, _minute, _second, 0));
        }

        #endregion

        #region Conversions

        public DateTime DateTime()
        {
            // new DateTime(ticks) counts from the start of the DateTime range, so the result
            // carries that first day as its date.
            return new System.DateTime(_hnanoseconds);
        }

        public static implicit operator DateTime(Time time)
        {
            return new DateTime(time._hnanoseconds);
        }

        public static implicit operator Time(DateTime datetime)
        {
            return new Time(datetime);
        }

        #endregion

        #region Properties

        public int Hour
        {
            get { return _hour; }
        }

        public int Minute
        {
            get { return _minute; }
        }

        public int Second
        {
            get { return _second; }
        }

        public int Fraction
        {
            get { return _fraction; }
        }

        public long TotalHundredNanoseconds
        {
            get { return _hnanoseconds; }
        }

        #endregion

        #region Methods

        private bool IsOutRange(int hour, int minute, int second, int fraction)
        {
            // Fraction is in 100-nanosecond units within one second, hence the 0 to 9999999 range.
            return hour > 23 || hour < 0 || minute > 59 || minute < 0 || second > 59 || second < 0 ||
                   fraction > 9999999 || fraction < 0;
        }

        private long HundredNanoseconds(int hours, int minutes, int seconds, int fraction)
        {
            // The long constant promotes the int hours to long, so 23 hours (828000000000) does
            // not overflow.
            long total = hours * _hundredNanosecondsPerHour;
            total += minutes * _hundredNanosecondsPerMin;
            total += seconds * _hundredNanosecondsPerSec;
            total += fraction;
            return total;
        }

        public int CompareTo(Time time)
        {
            if (TotalHundredNanoseconds > time.TotalHundredNanoseconds)
            {
                return 1;
            }
            if (TotalHundredNanoseconds == time.TotalHundredNanoseconds)
            {
                return 0;
            }
            return -1;
        }

        public override string ToString()
        {
            System.DateTime dateTime = new System.DateTime(_hnanoseconds);
            return dateTime.ToLongTimeString();
        }

        #endregion
    }
}
