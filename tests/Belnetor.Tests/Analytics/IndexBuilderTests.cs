/*
 * Checks the two index calculators against hand-computed values, compared within 1e-9. Each test
 * builds one-series components on the shared monthly calendar and initializes a calculator with
 * them. It then runs Calculate over an index range and reads the index series' observation values.
 * Initialize has to run before Calculate, and IndexSeries is read only after Calculate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.IndexBuilder;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace Belnetor.Tests.Analytics
{
    public class IndexBuilderTests
    {
        /// <summary>
        /// Every component series and every Calculate call use this one calendar, so observation
        /// indexes in the series and in the range refer to the same months.
        /// </summary>
        private static readonly SeriesCalendar Monthly = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2000, 1, 1), 0, 3);

        /// <summary>
        /// Values start at calendar index 0. The weight goes into the channel properties, and the
        /// name "c" plus the weight keeps two components with different weights apart.
        /// </summary>
        private static IndexBuilderComponent Component(double weight, params double[] values) =>
            new(new Series("s", "s", new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 0), Monthly, new MetaAttributeCollection().MakeReadOnly()),
                new IndexBuilderChannelProperties { Weight = weight }, "c" + weight);

        [Fact]
        public void ConstantWeightIndexChainsTheWeightedGrowthRatios()
        {
            // Weights 1 and 3 normalize to 0.25 and 0.75: 0.25*1.02 + 0.75*1.04 = 1.035, then 0.25*1.0 + 0.75*1.1 = 1.075.
            var calculator = new ConstantWeightIndexCalculator(new IndexBuilderProperties { StartValue = 100 });
            calculator.Initialize(new[] { Component(1, 50, 51, 51), Component(3, 10, 10.4, 11.44) }, Array.Empty<IndexBuilderComponent>(), null, new MetaAttributeCollection().MakeReadOnly());

            // CalculateRange returns a pair; its First and Second are passed unchanged as the
            // range to Calculate.
            var range = calculator.CalculateRange(Monthly, true, true);
            calculator.Calculate(Monthly, range.First, range.Second, new TestCoordinator());

            var values = calculator.IndexSeries.Observations.Select(o => o.Value).ToArray();
            // The comparer takes a tolerance because chaining ratios is not exact in floating
            // point: 100 * 1.035 * 1.075 = 111.2625.
            Assert.Equal(new[] { 100, 103.5, 103.5 * 1.075 }, values, (a, b) => Math.Abs(a - b) < 1e-9);
        }

        [Fact]
        public void UserWeightIndexHoldsItsValueOverAGapAndGoesOnAfterIt()
        {
            // 10, missing, 11, 12: no ratio over the gap keeps 100, then 12 / 11 moves it on.
            var calculator = new UserWeightIndexCalculator(new IndexBuilderProperties { StartValue = 100 });
            // The pair gives component 0 the weight list {1}. With a single component of weight 1,
            // each step is that component's own ratio.
            calculator.Initialize(new[] { Component(1, 10, double.NaN, 11, 12) }, Array.Empty<IndexBuilderComponent>(), new[] { Pair.Create(0, new List<double> { 1 }) }, new MetaAttributeCollection().MakeReadOnly());

            // The range 0 to 4 is given directly here rather than taken from CalculateRange.
            calculator.Calculate(Monthly, 0, 4, new TestCoordinator());

            var values = calculator.IndexSeries.Observations.Select(o => o.Value).ToArray();
            // The last value is 100 * 12 / 11, about 109.09. The step to 11 is skipped because its
            // previous value is missing.
            Assert.Equal(new[] { 100, 100, 100, 1200 / 11.0 }, values, (a, b) => Math.Abs(a - b) < 1e-9);
        }
    }
}
