using System;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics
{
    /// <summary>
    /// Fills the missing observations of a series, all of them or only those from a calendar index
    /// on for a count (the forecast horizon of the forecast analysis). Values outside that range
    /// stay as they are but can still be the neighbours a filled value is taken from. The series
    /// keeps its name, start and meta attributes and takes the output calendar.
    /// </summary>
    public abstract class MissingValueConverter : ISeriesConverter
    {
        private readonly int? m_startIndex;
        private readonly int m_count;

        protected MissingValueConverter()
        {
        }

        protected MissingValueConverter(int startIndex, int count)
        {
            m_startIndex = startIndex;
            m_count = count;
        }

        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            var observations = series.Observations;
            var data = new ObservationValue[observations.Count];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = observations[i + observations.StartIndex];
            }

            int from = m_startIndex.HasValue ? Math.Max(m_startIndex.Value - observations.StartIndex, 0) : 0;
            int to = m_startIndex.HasValue ? Math.Min(m_startIndex.Value + m_count - observations.StartIndex, data.Length) : data.Length;
            for (int i = from; i < to; i++)
            {
                if (data[i].IsMissing)
                {
                    data[i] = Fill(data, i);
                }
            }

            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(data, observations.StartIndex), outputCalendar, series.MetaAttributes);
        }

        /// <summary>
        /// The value for the missing observation at <paramref name="index"/>; earlier slots are
        /// already filled.
        /// </summary>
        protected abstract ObservationValue Fill(ObservationValue[] data, int index);

        protected static int PreviousValid(ObservationValue[] data, int index)
        {
            for (int i = index - 1; i >= 0; i--)
            {
                if (!data[i].IsMissing)
                {
                    return i;
                }
            }

            return -1;
        }

        protected static int NextValid(ObservationValue[] data, int index)
        {
            for (int i = index + 1; i < data.Length; i++)
            {
                if (!data[i].IsMissing)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// A missing value takes the value before it; before the first value it stays missing.
    /// </summary>
    public sealed class MissingToPreviousValueConverter : MissingValueConverter
    {
        public MissingToPreviousValueConverter()
        {
        }

        public MissingToPreviousValueConverter(int startIndex, int count)
            : base(startIndex, count)
        {
        }

        protected override ObservationValue Fill(ObservationValue[] data, int index)
        {
            int previous = PreviousValid(data, index);
            return previous < 0 ? ObservationValue.Missing : new ObservationValue(data[previous].Value);
        }
    }

    /// <summary>
    /// A missing value takes the value after it; after the last value it stays missing.
    /// </summary>
    public sealed class MissingToNextValueConverter : MissingValueConverter
    {
        public MissingToNextValueConverter()
        {
        }

        public MissingToNextValueConverter(int startIndex, int count)
            : base(startIndex, count)
        {
        }

        protected override ObservationValue Fill(ObservationValue[] data, int index)
        {
            int next = NextValid(data, index);
            return next < 0 ? ObservationValue.Missing : new ObservationValue(data[next].Value);
        }
    }

    /// <summary>
    /// A missing value becomes zero.
    /// </summary>
    public sealed class MissingToZeroValueConverter : MissingValueConverter
    {
        public MissingToZeroValueConverter()
        {
        }

        public MissingToZeroValueConverter(int startIndex, int count)
            : base(startIndex, count)
        {
        }

        protected override ObservationValue Fill(ObservationValue[] data, int index) => ObservationValue.Zero;
    }

    /// <summary>
    /// A missing value lies on the straight line between the values around it; without a value on
    /// both sides it stays missing.
    /// </summary>
    public sealed class MissingToLinearInterpolationValueConverter : MissingValueConverter
    {
        public MissingToLinearInterpolationValueConverter()
        {
        }

        public MissingToLinearInterpolationValueConverter(int startIndex, int count)
            : base(startIndex, count)
        {
        }

        protected override ObservationValue Fill(ObservationValue[] data, int index)
        {
            int previous = PreviousValid(data, index);
            int next = NextValid(data, index);
            if (previous < 0 || next < 0)
            {
                return ObservationValue.Missing;
            }

            double start = data[previous].Value;
            double end = data[next].Value;
            return new ObservationValue(start + (end - start) * (index - previous) / (next - previous));
        }
    }
}
