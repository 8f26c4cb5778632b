using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZallaRen.Analytics.Analyses.CrossSection;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The cross-section analysis: one value per date over all input series.
    public class CrossSectionTests
    {
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 3);

        private static Series Make(params double[] values) =>
            new("s", "s", new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 0), Monthly, new MetaAttributeCollection().MakeReadOnly());

        private static double?[] Calculate(CrossSectionFunction function, bool onlyCommon)
        {
            var inputs = new List<Series> { Make(1, 2, double.NaN), Make(3, 4, 6), Make(8, 6, 10) };
            var result = new CrossSectionSeriesCalculator(inputs, Monthly, null)
                .CalculateCrossSectionSeries(new CrossSectionOperation { Function = function }, new MetaAttributeCollection().MakeReadOnly(), onlyCommon, null);
            Assert.Null(result.ErrorMessage);
            var observations = result.Series.Observations;
            return Enumerable.Range(observations.StartIndex, observations.Count).Select(i => observations[i].IsMissing ? (double?)null : observations[i].Value).ToArray();
        }

        [Fact]
        public void EachDateCombinesTheSeriesValues()
        {
            Assert.Equal(new double?[] { 4, 4, 8 }, Calculate(CrossSectionFunction.Mean, false));
            Assert.Equal(new double?[] { 3, 4, 8 }, Calculate(CrossSectionFunction.Median, false));
            // Only dates where every series has a value: the third date drops out.
            Assert.Equal(new double?[] { 12, 12 }, Calculate(CrossSectionFunction.Sum, true));
        }
    }
}
