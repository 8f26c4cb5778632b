using System;
using Xunit;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The horizon of a rate of change: how far back "1 year", "2 quarters" or "3 observations" reach.
    public class RateOfChangeTests
    {
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 36);
        private static readonly SeriesCalendar Quarterly = new(SeriesCalendarFrequency.Quarterly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 12);

        [Fact]
        public void LengthsInCalendarUnitsBecomeObservationCounts()
        {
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
            Assert.Equal(8, ObservationLengthEvaluator.GetObservationLengthFunction(Monthly, 2, StandardLengthUnit.Quarter)(14));
            Assert.Equal(11, ObservationLengthEvaluator.GetObservationLengthFunction(Monthly, 3, StandardLengthUnit.Observation)(14));
            Assert.Equal("months", ObservationLengthEvaluator.GetUnitAnalysisPresentationText(StandardLengthUnit.Month, 3));
        }
    }
}
