using System;
using System.Collections.Generic;

namespace ZallaRen.Utilities
{
    /// <summary>
    /// Orders strings the way people read them: runs of digits compare by their numeric value
    /// ("Q2" before "Q10"), the other characters one by one, case-insensitively.
    /// </summary>
    public class StringNumericComparer : IComparer<string>
    {
        public static StringNumericComparer Default { get; } = new StringNumericComparer();

        public int Compare(string? x, string? y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i]))
                    {
                        i++;
                    }

                    while (j < y.Length && char.IsDigit(y[j]))
                    {
                        j++;
                    }

                    // Without leading zeros, the longer run is the larger number.
                    var digitsX = x.AsSpan(startX, i - startX).TrimStart('0');
                    var digitsY = y.AsSpan(startY, j - startY).TrimStart('0');
                    var result = digitsX.Length != digitsY.Length ? digitsX.Length.CompareTo(digitsY.Length) : digitsX.SequenceCompareTo(digitsY);
                    if (result != 0)
                    {
                        return result;
                    }

                    continue;
                }

                var compared = CompareNonDigitsChars(x[i], y[j]);
                if (compared != 0)
                {
                    return compared;
                }

                i++;
                j++;
            }

            return (x.Length - i).CompareTo(y.Length - j);
        }

        protected virtual int CompareNonDigitsChars(char firstChar, char secondChar)
        {
            return string.Compare(firstChar.ToString(), secondChar.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
