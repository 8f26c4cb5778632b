using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    /// <summary>
    /// A series in a multiple series editor, listed in the group of its frequency. The primary name
    /// is shown without the editor's provider prefix; <see cref="ToActualSeries"/> makes the series
    /// again under the name that the caller forms from it.
    /// </summary>
    public sealed class GroupedSeriesViewModel : ZallaRen.AnalyticsProperties.PropertyChangedBase
    {
        private readonly Series? m_series;
        private string m_primaryName;

        /// <param name="series">The edited series; null for a new series with no observations.</param>
        public GroupedSeriesViewModel(Series? series, string primaryName)
        {
            m_series = series;
            m_primaryName = primaryName;
        }

        public string PrimaryName
        {
            get => m_primaryName;
            set => SetProperty(ref m_primaryName, value);
        }

        /// <summary>
        /// Makes the series as edited: named <paramref name="createPrimaryName"/>(PrimaryName), with
        /// the observations, calendar and labels of the loaded series and its attributes with
        /// <paramref name="attributes"/> set over them.
        /// </summary>
        /// <param name="name">The series name; null gives the primary name.</param>
        /// <param name="allowCalculatedAttributes">Whether the attributes may hold calculated attributes.</param>
        public Series ToActualSeries(Func<string, string> createPrimaryName, string? name,
            IEnumerable<Tuple<string, object>> attributes, bool allowCalculatedAttributes)
        {
            var primaryName = createPrimaryName(PrimaryName);
            var metaAttributes = m_series == null
                ? new MetaAttributeCollection(allowCalculatedAttributes)
                : new MetaAttributeCollection(m_series.MetaAttributes, allowCalculatedAttributes);
            foreach (var (attribute, value) in attributes)
            {
                metaAttributes.SetValue(attribute, value);
            }

            return new Series(name ?? primaryName, primaryName,
                m_series?.Observations ?? new ObservationValueCollection(Array.Empty<ObservationValue>(), 0),
                m_series?.Calendar ?? new SeriesCalendar(0, 0),
                metaAttributes.MakeImmutable(), m_series?.Labels);
        }
    }
}
