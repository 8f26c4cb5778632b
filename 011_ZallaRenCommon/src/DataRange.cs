using System.Globalization;

namespace ZallaRen.Common
{
    /// <summary>
    /// A closed range [Minimum, Maximum]. A default instance has no data and acts as an empty
    /// range; only the constructor makes a range with data.
    /// </summary>
    public readonly struct DataRange<T> : IEquatable<DataRange<T>>
        where T : struct, IEquatable<T>, IComparable<T>
    {
        private readonly bool m_hasData;
        private readonly T m_minimum;
        private readonly T m_maximum;

        public DataRange(T minimum, T maximum)
        {
            if (minimum.CompareTo(maximum) > 0)
            {
                throw new InvalidOperationException("The maximum value must be larger than or equal to the minimum value.");
            }

            m_hasData = true;
            m_minimum = minimum;
            m_maximum = maximum;
        }

        public bool HasData => m_hasData;

        public T Minimum => m_hasData ? m_minimum : throw new InvalidOperationException("Cannot read the Minimum of an empty range.");

        public T Maximum => m_hasData ? m_maximum : throw new InvalidOperationException("Cannot read the Maximum of an empty range.");

        public void Deconstruct(out T minimum, out T maximum)
        {
            minimum = Minimum;
            maximum = Maximum;
        }

        /// <summary>
        /// The smallest range holding both; an empty range on either side leaves the other unchanged.
        /// </summary>
        public DataRange<T> Union(DataRange<T> range)
        {
            if (!m_hasData)
            {
                return range;
            }

            if (!range.m_hasData)
            {
                return this;
            }

            return new DataRange<T>(
                m_minimum.CompareTo(range.m_minimum) <= 0 ? m_minimum : range.m_minimum,
                m_maximum.CompareTo(range.m_maximum) >= 0 ? m_maximum : range.m_maximum);
        }

        /// <summary>
        /// Both bounds are inclusive. An empty range contains nothing.
        /// </summary>
        public bool Contains(T value) => m_hasData && m_minimum.CompareTo(value) <= 0 && value.CompareTo(m_maximum) <= 0;

        /// <summary>
        /// The minimum is inclusive and the maximum exclusive: [Minimum, Maximum).
        /// </summary>
        public bool ContainsMaximumExclusive(T value) => m_hasData && m_minimum.CompareTo(value) <= 0 && value.CompareTo(m_maximum) < 0;

        public static bool operator ==(DataRange<T> left, DataRange<T> right) => left.Equals(right);

        public static bool operator !=(DataRange<T> left, DataRange<T> right) => !left.Equals(right);

        /// <summary>
        /// Two empty ranges are equal, and an empty range never equals one with data.
        /// </summary>
        public bool Equals(DataRange<T> other)
        {
            if (!m_hasData || !other.m_hasData)
            {
                return m_hasData == other.m_hasData;
            }

            return m_minimum.Equals(other.m_minimum) && m_maximum.Equals(other.m_maximum);
        }

        public override bool Equals(object? obj) => obj is DataRange<T> other && Equals(other);

        public override int GetHashCode() => m_hasData ? HashCode.Combine(m_minimum, m_maximum) : 0;

        public override string ToString() => m_hasData ? string.Format(CultureInfo.CurrentCulture, "[{0},{1}]", m_minimum, m_maximum) : "No data.";
    }
}
