/*
 * Checks ProcessedCalculationTask.Rescale, which divides the observations by a power of ten and
 * records the scale in the AnalysesDescription attribute. It returns a new series and leaves the
 * input untouched.
 */
using System;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Xunit;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The scale that a data store's series setting asks for, applied by the processed calculation task.
    /// </summary>
    public class ScaleTests
    {
        [Fact]
        public void A_scale_of_minus_three_shows_thousands_and_names_the_scale_after_the_earlier_analyses()
        {
            var meta = new MetaAttributeCollection();
            meta.Add("AnalysesDescription", "Rebased");
            var series = new Series("usgdp", "usgdp", new ObservationValueCollection(new[] { 2500.0, 1000 }, 0),
                new SeriesCalendar(SeriesCalendarFrequency.Quarterly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 2), meta.MakeReadOnly());

            // A scale of -3 divides by 10³: 2500 becomes 2.5 and 1000 becomes 1.
            var scaled = ProcessedCalculationTask.Rescale(series, -3);

            // Compared to 12 decimal places, since the division is in floating point.
            Assert.Equal(2.5, scaled.Observations[0].Value, 12);
            Assert.Equal(1.0, scaled.Observations[1].Value, 12);
            // The scale word is appended after the existing description, separated by a comma.
            Assert.Equal("Rebased, thousand", scaled.MetaAttributes.GetFirstValue<string>("AnalysesDescription"));
            // The input series keeps its original description, so Rescale does not change it in
            // place.
            Assert.Equal("Rebased", series.MetaAttributes.GetFirstValue<string>("AnalysesDescription"));
        }
    }
}
