/*
 * Bundles values, attribute text and observation dates in the shape the EViews side reads.
 */
using System;

namespace Belnetor.EViews.Infrastructure
{
    /// <inheritdoc/>  
    public sealed class EViewsSeriesData : IEViewsSeriesData
    {
        private readonly DateTime[] m_dates;

        public EViewsSeriesData(object values, object attributes, DateTime[] dates)
        {
            Values = values;
            Attributes = attributes;
            m_dates = dates;
        }

        public object Values { get; }
        public object Attributes { get; }
        /// <summary>
        /// With no dates, Ids is null rather than an empty array.
        /// </summary>
        public object Ids => m_dates.Length == 0 ? null : m_dates;
    }
}
