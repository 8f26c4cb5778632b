using System;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics
{
    /// <summary>
    /// Cuts a series to the data range of a series list: the observations before the start and
    /// after the end (inclusive bounds; an empty bound cuts nothing) are dropped, and the calendar
    /// takes the same extent, so the later converters index observations and calendar alike.
    /// </summary>
    public sealed class DataRangeConverter : ISeriesConverter
    {
        private readonly PointInTime m_start;
        private readonly PointInTime m_end;

        public DataRangeConverter(PointInTime start, PointInTime end)
        {
            m_start = start;
            m_end = end;
        }

        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            ObservationValueCollection observations = series.Observations;
            int first = observations.StartIndex;
            int end = observations.StartIndex + observations.Count;
            if (m_start is { IsEmpty: false })
            {
                first = Math.Max(first, m_start.GetCalendarIndex(outputCalendar, false));
            }

            if (m_end is { IsEmpty: false })
            {
                end = Math.Min(end, m_end.GetCalendarIndex(outputCalendar, true) + 1);
            }

            if (end <= first)
            {
                return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(Array.Empty<ObservationValue>(), observations.StartIndex), outputCalendar, series.MetaAttributes, series.Labels);
            }

            var calendar = new SeriesCalendar(outputCalendar, first - outputCalendar.StartIndex, end - (outputCalendar.StartIndex + outputCalendar.Count));
            ObservationValue[] values = Enumerable.Range(first, end - first).Select(i => observations[i]).ToArray();
            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(values, first), calendar, series.MetaAttributes, series.Labels);
        }
    }

    /// <summary>
    /// Marks the observations of a series after its ForecastCutoffDate as forecasts.
    /// </summary>
    public sealed class ForecastCutoffConverter : ISeriesConverter
    {
        private readonly DateTime m_cutoff;

        public ForecastCutoffConverter(DateTime cutoff)
        {
            m_cutoff = cutoff;
        }

        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            ObservationValueCollection observations = series.Observations;
            ObservationValue[] values = Enumerable.Range(observations.StartIndex, observations.Count)
                .Select(i => outputCalendar.GetTimeFromIndex(i) > m_cutoff ? new ObservationValue(observations[i].Value, observations[i].Properties | ObservationProperties.Forecast) : observations[i])
                .ToArray();
            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(values, observations.StartIndex), outputCalendar, series.MetaAttributes, series.Labels);
        }
    }
}
