/*
 * Checks that EViewsFrequencyConverter turns each frequency and weekday mask into its EViews code
 * and reads that code back to the same pair. It also checks which frequencies and codes are
 * refused.
 */
using System;
using System.Runtime.InteropServices;
using Belnetor.EViews.Infrastructure;
using ZallaRen.Common.Entities;
using Xunit;

namespace Belnetor.Tests.EViews
{
    public class EViewsFrequencyConverterTests
    {
        private readonly IEViewsFrequencyConverter m_converter = new EViewsFrequencyConverter();

        /// <summary>
        /// The two daily rows differ only in their mask, so the code ("5" or "7") carries the
        /// weekdays.
        /// </summary>
        [Theory]
        [InlineData(SeriesCalendarFrequency.Ordinal, Weekdays.All, "u")]
        [InlineData(SeriesCalendarFrequency.Annual, Weekdays.All, "a")]
        [InlineData(SeriesCalendarFrequency.SemiAnnual, Weekdays.All, "s")]
        [InlineData(SeriesCalendarFrequency.Quarterly, Weekdays.All, "q")]
        [InlineData(SeriesCalendarFrequency.BiMonthly, Weekdays.All, "bm")]
        [InlineData(SeriesCalendarFrequency.Monthly, Weekdays.All, "m")]
        [InlineData(SeriesCalendarFrequency.Weekly, Weekdays.All, "w")]
        [InlineData(SeriesCalendarFrequency.Daily, Weekdays.MondayToFriday, "5")]
        [InlineData(SeriesCalendarFrequency.Daily, Weekdays.All, "7")]
        public void EachFrequencyHasTheEViewsCodeThatReadsBackToIt(SeriesCalendarFrequency frequency, Weekdays dayMask, string code)
        {
            Assert.Equal(code, m_converter.ConvertToEViewsFormat(frequency, dayMask));

            // Reading takes the code in capitals, so the match ignores case.
            Assert.Equal(frequency, m_converter.ConvertFromEViewsFormat(code.ToUpperInvariant(), out Weekdays readMask));
            Assert.Equal(dayMask, readMask);
        }

        [Fact]
        public void QuadMonthlyAndUnknownCodesAreRefused()
        {
            // Quad-monthly has no code in this converter.
            Assert.Throws<NotSupportedException>(() => m_converter.ConvertToEViewsFormat(SeriesCalendarFrequency.QuadMonthly, Weekdays.All));

            // An unknown code raises a COMException with this exact HResult.
            var error = Assert.Throws<COMException>(() => m_converter.ConvertFromEViewsFormat("h", out _));
            Assert.Equal(-2147219482, error.HResult);
        }
    }
}
