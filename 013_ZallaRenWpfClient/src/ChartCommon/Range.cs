/*
 * Represents a closed interval between a minimum and a maximum, or an empty range when the struct
 * is default-constructed, since only the constructor sets the data flag. Equality, hashing and
 * text output treat all empty ranges alike and never read their bounds. Union, containment and
 * overlap take their ordering from a comparer struct given as a type argument and used through its
 * default instance, so that comparer must work without any state of its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZallaRen.WpfClient.ChartCommon
{
    public readonly struct Range<T> : IEquatable<Range<T>>
        where T : struct, IComparable
    {
        /// <summary>
        /// Equal bounds are allowed and give a single-value range; this order check uses
        /// Comparer&lt;T&gt;.Default, not a caller-supplied comparer.
        /// </summary>
        public Range(T minimum, T maximum)
        {
            m_hasData = true;
            m_minimum = minimum;
            m_maximum = maximum;
            if (Comparer<T>.Default.Compare(minimum, maximum) == 1)
            {
                throw new
                    InvalidOperationException("The maximum value must be larger than or equal to the minimum value.");
            }
        }

        /// <summary>
        /// False only for default(Range&lt;T&gt;), which bypasses the constructor; reading Minimum
        /// or Maximum then throws.
        /// </summary>
        public bool HasData
        {
            get
            {
                return m_hasData;
            }
        }

        public T Maximum
        {
            get
            {
                if (!HasData)
                {
                    throw new InvalidOperationException("Cannot read the Maximum of an empty range.");
                }
                return m_maximum;
            }
        }

        public T Minimum
        {
            get
            {
                if (!HasData)
                {
                    throw new InvalidOperationException("Cannot read the Minimum of an empty range.");
                }
                return m_minimum;
            }
        }

        /// <summary>
        /// Two empty ranges are equal, an empty and a non-empty one are not, and otherwise both
        /// bounds must match by T.Equals.
        /// </summary>
        public static bool operator ==(Range<T> leftRange, Range<T> rightRange)
        {
            //Returns when the first operand does not contain data.
            if (!leftRange.HasData)
            {
                return !rightRange.HasData;
            }

            //Returns when the second operand does not contain data.
            if (!rightRange.HasData)
            {
                return !leftRange.HasData;
            }

            if (leftRange.Minimum.Equals (rightRange.Minimum))
            {
                return leftRange.Maximum.Equals (rightRange.Maximum);
            }

            return false;
        }

        public static bool operator !=(Range<T> leftRange, Range<T> rightRange)
        {
            return !(leftRange == rightRange);
        }

        /// <summary>
        /// Returns the smallest range covering both, so [1,3] added to [2,5] gives [1,5], and gaps
        /// are filled, so [1,2] with [4,5] also gives [1,5]. An empty operand yields the other
        /// range unchanged.
        /// </summary>
        public Range<T> Add<TComparer>(Range<T> range) where TComparer : struct, IComparer<T>
        {
            //If an empty range is added with another range, it returns that range.
            if (!HasData)
            {
                return range;
            }

            //Returns the object when an empty range is added with it.
            if (!range.HasData)
            {
                return this;
            }

            // Picks the smaller of two values, returning the second when they compare equal.
            T Compare(T s1, T s2, TComparer comparer1) =>
                comparer1.Compare(s1, s2) == -1 ? s1 : s2;

            T minimum1 = Compare(Minimum, range.Minimum, default(TComparer));
            // Keeps the larger maximum; the result passes through the constructor, which checks
            // the bound order again.
            T maximum1 = default(TComparer).Compare(Maximum, range.Maximum) == 1 ? Maximum : range.Maximum;

            return new Range<T>(minimum1, maximum1);
        }

        /// <summary>
        /// Both bounds are inclusive, so with [2,5] the values 2 and 5 are contained; on an empty
        /// range the Minimum getter throws rather than this returning false.
        /// </summary>
        public bool Contains<TComparer>(T value) where TComparer : struct,IComparer<T>
        {
            TComparer comparer;

            return (comparer = default(TComparer)).Compare(Minimum, value) <= 0
                   && comparer.Compare(value, Maximum) <= 0;
        }

        /// <summary>
        /// Touching ranges count as overlapping: [1,3] and [3,5] intersect because 3 lies within
        /// [1,3].
        /// </summary>
        public bool IntersectsWith<TComparer>(Range<T> range) where TComparer : struct, IComparer<T>
        {
            if (!HasData || !range.HasData)
            {
                return false;
            }

            //Executes when the range has data.
            TComparer comparer = default(TComparer);

            //Returns when the range intersect with the current range.
            return CheckContainValue (this, range, comparer) || CheckContainValue (range, this, comparer);
        }

        public bool Equals(Range<T> other)
        {
            return this == other;
        }

        public override bool Equals(object? obj)
        {
            if (obj is Range<T>)
            {
                var left = (Range<T>) obj;
                return this == left;
            }

            return false;
        }

        /// <summary>
        /// Empty ranges hash to 0, which keeps hashing consistent with all empty ranges being
        /// equal; other ranges combine both bounds.
        /// </summary>
        public override int GetHashCode()
        {
            if (!HasData)
            {
                return 0;
            }

            int hashCode = 1400170593;
            hashCode = hashCode*-1521134295 + EqualityComparer<T>.Default.GetHashCode(Minimum);
            return hashCode*-1521134295 + EqualityComparer<T>.Default.GetHashCode(Maximum);
        }

        /// <summary>
        /// Formats with the current culture, so the decimal separators in the bounds vary by
        /// locale.
        /// </summary>
        public override string ToString()
        {
            if (!HasData)
            {
                return "No data.";
            }

            return string.Format(CultureInfo.CurrentCulture, "[{0},{1}]", Minimum, Maximum);
        }

        /// <summary>
        /// True when the start of either range falls inside the other, both ends inclusive; two
        /// closed ranges overlap exactly when one of them starts within the other.
        /// </summary>
        private static bool CheckContainValue<TComparer>(Range<T> leftRange, Range<T> rightRange, TComparer comparer)
            where TComparer : struct, IComparer<T>
        {
            /****
             * Returns when the other range contain any value in the current
             * range  or when the current range contain any value in the other.
             ****/
            return comparer.Compare (rightRange.Minimum, leftRange.Maximum) <= 0 && comparer.Compare (rightRange.Minimum, leftRange.Minimum) >= 0 ||
                   comparer.Compare (leftRange.Minimum, rightRange.Maximum) <= 0 && comparer.Compare (leftRange.Minimum, rightRange.Minimum) >= 0;
        }

        /// <summary>
        /// Defaults to false, which is how an unconstructed range is recognised as empty.
        /// </summary>
        private readonly bool m_hasData;
        private readonly T m_maximum;
        private readonly T m_minimum;
    }
}
