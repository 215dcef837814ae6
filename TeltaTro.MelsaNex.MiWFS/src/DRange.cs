/*
 * A mutable pair of double bounds with value equality; the int constructor widens its arguments to
 * double, and nothing checks that Min is at most Max.
 */
namespace TeltaTro.MelsaNex.MiWFS
{
    public struct DRange
    {
        public double Min;
        public double Max;

        public DRange(int minValue, int maxValue)
        {
            Min = minValue;
            Max = maxValue;
        }

        public DRange(double minValue, double maxValue)
        {
            Min = minValue;
            Max = maxValue;
        }

        public override string ToString()
        {
            return "{Min=" + Min.ToString() + ",Max=" + Max.ToString() + "}";
        }

        public override int GetHashCode()
        {
            // XOR of the two hashes gives equal ranges equal hashes, but swapped bounds such as
            // {1,2} and {2,1} also collide even though they compare unequal.
            return Min.GetHashCode() ^ Max.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is DRange)
            {
                DRange other = (DRange)obj;
                return Min == other.Min && Max == other.Max;
            }
            return false;
        }

        public static bool operator ==(DRange lhs, DRange rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(DRange lhs, DRange rhs)
        {
            return !lhs.Equals(rhs);
        }
    }
}
