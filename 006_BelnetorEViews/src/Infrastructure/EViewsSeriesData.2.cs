using System;

namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// Implementation of <see cref="IEViewsSeriesData"/>.
    /// </summary>
    public sealed class EViewsSeriesData : IEViewsSeriesData
    {
        private readonly DateTime[] m_dates;

        /// <summary>
        /// Initializes a new instance of the <see cref="EViewsSeriesData"/> class.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="dates">The dates.</param>
        public EViewsSeriesData(object values, object attributes, DateTime[] dates)
        {
            Values = values;
            Attributes = attributes;
            m_dates = dates;
        }

        /// <inheritdoc />
        public object Values { get; }

        /// <inheritdoc />
        public object Attributes { get; }

        /// <inheritdoc />
        public object Ids
        {
            get
            {
                // An empty date array is exposed as null instead of an empty array.
                if (m_dates.Length == 0)
                {
                    return null;
                }

                return m_dates;
            }
        }
    }
}
