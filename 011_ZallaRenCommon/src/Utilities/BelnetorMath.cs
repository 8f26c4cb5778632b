/*
 * Min and Max overloads for TimeSpan and DateTime. The DateTime versions compare raw values, so
 * they throw ArgumentException when the two Kinds differ rather than mix local and UTC times.
 */
using System;

namespace ZallaRen.Common.Utilities
{
    public static class BelnetorMath
    {
        public static TimeSpan Min(TimeSpan val1, TimeSpan val2)
        {
            // On equal values the second argument is returned.
            return val1 < val2 ? val1 : val2;
        }

        public static TimeSpan Max(TimeSpan val1, TimeSpan val2)
        {
            // On equal values the second argument is returned.
            return val1 > val2 ? val1 : val2;
        }

        public static DateTime Min(DateTime val1, DateTime val2)
        {
            if (val1.Kind != val2.Kind)
            {
                throw new ArgumentException("DateTime kind must match");
            }

            return val1 < val2 ? val1 : val2;
        }

        public static DateTime Max(DateTime val1, DateTime val2)
        {
            if (val1.Kind != val2.Kind)
            {
                throw new ArgumentException("DateTime kind must match");
            }

            return val1 > val2 ? val1 : val2;
        }
    }
}
