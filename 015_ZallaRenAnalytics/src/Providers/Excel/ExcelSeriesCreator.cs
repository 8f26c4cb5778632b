using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// Makes a <see cref="Series"/> of the values read from an Excel range: either values in
    /// consecutive periods from the definition's <c>StartDate</c>, or dated values, each put in the
    /// period of its date (periods without a value are missing).
    /// </summary>
    public sealed class ExcelSeriesCreator
    {
        private readonly string m_name;
        private readonly MetaAttributeCollection m_metaAttributes;
        private readonly SeriesCalendarFrequency m_frequency;
        private readonly Weekdays m_dayMask;

        public ExcelSeriesCreator(string name, MetaAttributeCollection metaAttributes, SeriesCalendarFrequency frequency, Weekdays dayMask)
        {
            m_name = name;
            // A series keeps immutable meta attributes; a definition being edited still has its
            // own collection open.
            m_metaAttributes = metaAttributes.IsImmutable ? metaAttributes : metaAttributes.Clone().MakeReadOnly();
            m_frequency = frequency;
            m_dayMask = dayMask;
        }

        public Series CreateSeries(IReadOnlyList<ObservationValue> values)
        {
            if (!m_metaAttributes.TryGetFirstValue("StartDate", out DateTime startDate))
            {
                throw new InvalidOperationException("The Excel series " + m_name + " has neither dates nor a start date.");
            }

            var calendar = new SeriesCalendar(m_frequency, m_dayMask, startDate, 0, values.Count);
            return new Series(m_name, m_name, new ObservationValueCollection(values.ToArray(), 0), calendar, m_metaAttributes);
        }

        public Series CreateSeries(IReadOnlyList<(DateTime date, ObservationValue value)> values)
        {
            // A range without any value gives an empty series from its start date.
            if (values.Count == 0)
            {
                return CreateSeries(Array.Empty<ObservationValue>());
            }

            return new Series(m_name, m_name, values, m_frequency, m_dayMask, m_metaAttributes, true);
        }
    }
}
