using System.Collections;
using System.Collections.Generic;
using Belnetor.EViews.Infrastructure;
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    /// <summary>
    /// The series picked in the browser, handed to EViews one at a time through SearchNext: each
    /// series by its primary name with its EViews attributes.
    /// </summary>
    public sealed class SeriesBrowserResult : IEnumerator<IEViewsObjectData>
    {
        private readonly IEViewsSeriesAttributeCreator m_attributeCreator;
        private Series[] m_series = new Series[0];
        private int m_index = -1;

        public SeriesBrowserResult(IEViewsSeriesAttributeCreator attributeCreator)
        {
            m_attributeCreator = attributeCreator;
        }

        public SeriesBrowserResult Initialize(Series[] series)
        {
            m_series = series;
            m_index = -1;
            return this;
        }

        public IEViewsObjectData Current
        {
            get
            {
                Series series = m_series[m_index];
                return new EViewsObjectData(series.PrimaryName, m_attributeCreator.CreateAttributes(series, null, false));
            }
        }

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++m_index < m_series.Length;

        public void Reset() => m_index = -1;

        public void Dispose()
        {
        }
    }
}
