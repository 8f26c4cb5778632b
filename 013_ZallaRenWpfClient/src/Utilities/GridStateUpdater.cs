/*
 * Stops either pane of a two-pane grid split from getting narrower than its minimum. It turns both
 * lengths into pixels of the total and writes new star values through the callbacks only when one
 * pane falls short.
 */
using System;
using System.Globalization;

namespace ZallaRen.WpfClient.Utilities
{
    public static class GridStateUpdater
    {
        public static void Update(double total, string firstValue, string secondValue, Action<string> setFirst, Action<string> setSecond, int firstMin = 100, int secondMin = 100)
        {
            // Drops the final unit character and parses the rest, so "2*" gives 2 and "15%" gives
            // 15; a bare "*" fails to parse and counts as 1, and anything else unparsable counts
            // as 0.
            double GridLengthToDouble(string s)
            {
                if (double.TryParse(s.Substring(0, s.Length - 1), NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
                {
                    return result;
                }

                return s == "*" ? 1 : 0;
            }

            if (total == 0)
                return;

            const int splitterSize = 8;
            total -= splitterSize;
            // assume units are proportional, e.g. 1* & 4* are the same as 0.2* and 0.8*, and 100%-15% is the same as 85%-0%
            var firstLength = GridLengthToDouble(firstValue);
            var secondLength = GridLengthToDouble(secondValue);
            var sum = firstLength + secondLength;
            if (sum == 0)
                return;

            // e.g. total = 600, first = 1*, second = 2*, then total = first + second, and (600) / (1 + 2) = 200 = unitLength
            var unitLength = total / sum;

            if (total < firstMin + secondMin)
            {
                setFirst(firstMin + "*");
                setSecond(secondMin + "*");
                return;
            }

            // E.g. total 308 becomes 300 after the splitter; 1* and 9* make unitLength 30, so the
            // first pane would get 30 < 100 and the result is 100* and 200*.
            if (unitLength * firstLength < firstMin)
            {
                setFirst(firstMin + "*");
                setSecond((int)(total - firstMin) + "*");
                return;
            }

            if (unitLength * secondLength < secondMin)
            {
                setFirst((int)(total - secondMin) + "*");
                setSecond(secondMin + "*");
                return;
            }
        }
    }
}
