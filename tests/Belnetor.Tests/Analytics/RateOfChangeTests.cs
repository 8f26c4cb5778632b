/*
 * Tests ObservationLengthEvaluator, which turns a length in years, quarters, months or
 * observations into an observation count and into a function that steps an index back. It also
 * tests how RateOfChangeAnalysis chains a moving-base series before computing the rate.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The horizon of a rate of change: how far back "1 year", "2 quarters" or "3 observations" reach.
    public class RateOfChangeTests
    {
        /// <summary>
        /// Index 0 is January 2020, so index 14 is March 2021.
        /// </summary>
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 36);
        private static readonly SeriesCalendar Quarterly = new(SeriesCalendarFrequency.Quarterly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 12);

        [Fact]
        public void LengthsInCalendarUnitsBecomeObservationCounts()
        {
            // A year is 12 months, two quarters are 6 months, and two years are 8 quarters. A
            // length in observations stays the same on any calendar.
            Assert.Equal(12, ObservationLengthEvaluator.GetObservationLength(Monthly, 1, StandardLengthUnit.Year));
            Assert.Equal(6, ObservationLengthEvaluator.GetObservationLength(Monthly, 2, StandardLengthUnit.Quarter));
            Assert.Equal(8, ObservationLengthEvaluator.GetObservationLength(Quarterly, 2, StandardLengthUnit.Year));
            Assert.Equal(3, ObservationLengthEvaluator.GetObservationLength(Quarterly, 3, StandardLengthUnit.Observation));
        }

        [Fact]
        public void CalendarLengthsStepBackInTime()
        {
            // March 2021 (index 14) one year back is March 2020 (index 2); two quarters back, September 2020.
            Assert.Equal(2, ObservationLengthEvaluator.GetObservationLengthFunction(Monthly, 1, StandardLengthUnit.Year)(14));
            // 14 - 6 = 8, which is September 2020.
            Assert.Equal(8, ObservationLengthEvaluator.GetObservationLengthFunction(Monthly, 2, StandardLengthUnit.Quarter)(14));
            // A length in observations subtracts directly: 14 - 3 = 11.
            Assert.Equal(11, ObservationLengthEvaluator.GetObservationLengthFunction(Monthly, 3, StandardLengthUnit.Observation)(14));
            // A count of 3 gives the plural unit text.
            Assert.Equal("months", ObservationLengthEvaluator.GetUnitAnalysisPresentationText(StandardLengthUnit.Month, 3));
        }
    
        [Fact]
        public void MovingBaseSeriesAreChainedBeforeTheRate()
        {
            // pp100: each quarter on the one before as 100. 102, 105, 110 chain to 102, 107.1, 117.81,
            // so the rate from the first to the last is 1.05 * 1.10 - 1 = 15.5 %.
            var meta = new MetaAttributeCollection(new Dictionary<string, object> { ["MoveBase"] = "pp100" });
            var rate = RateOfChangeAnalysis.CalculateRateOfChangeFromMeta(meta, RateOfChangeMethod.AnnualRatePercentage, true, 1d, Quarterly,
                new ObservationValue(102), new ObservationValue(105), new ObservationValue(110));
            // The chained last over first is 117.81 / 102 = 1.155, a 15.5 % rise; it is checked to
            // 9 decimals.
            Assert.Equal(15.5, rate.Value, 9);
        }
    }
}
