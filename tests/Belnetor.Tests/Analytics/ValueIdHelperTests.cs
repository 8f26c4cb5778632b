/*
 * Checks how ValueIdHelper.UpdateCalendarIndex reconciles saved chart points with a series' value
 * labels. The helper is found by reflection in the assembly of IChartPresentation and made generic
 * over the test's Point type. It receives the chart, the calendar, the series and the points
 * collection, and it changes that collection in place. The test expects two things. A point whose
 * id is no longer among the labels is dropped. The point for b moves to b's current index, and the
 * chart is not flagged to save all its properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The bar and pie charts' points pinned to a series value by its "ValueId" label.
    public class ValueIdHelperTests
    {
        /// <summary>
        /// Carries both an index and the ValueId saved with it. The helper is expected to rewrite
        /// Index from the ValueId.
        /// </summary>
        private sealed class Point : ICalendarIndexItem
        {
            public int Index { get; set; }
            public string ValueId { get; set; }
            public PointInTime PointInTime { get; set; }
        }

        private sealed class Chart : IChartPresentation
        {
            public NestedItems<ActivatableVariable> ActivatedVariableIds => null;
            public bool SaveAllProperties { get; set; }
            public IReadOnlyDictionary<string, DocumentVariable> VariableLookup { get; set; }
        }

        [Fact]
        public void APointWhoseValueIsGoneLeavesItsOldPlaceToTheValueNowThere()
        {
            var calendar = new SeriesCalendar(0, 3);
            // The ids a, b and c come from the second label array, which is the one the points'
            // ValueId is matched against. b sits at index 1.
            var series = new Series("s", "s", new ObservationValueCollection(new[] { 1.0, 2, 3 }, 0), calendar,
                new MetaAttributeCollection().MakeReadOnly(), new ValueLabels(0, new[] { "A", "B", "C" }, new[] { "a", "b", "c" }));
            // "x" stood at index 1 when it was saved; "b" stands there now.
            var points = new ObservableCollection<Point> { new Point { Index = 1, ValueId = "x" }, new Point { Index = 2, ValueId = "b" } };
            var chart = new Chart();

            typeof(IChartPresentation).Assembly.GetType("ZallaRen.Analytics.Analyses.ValueIdHelper")!
                .GetMethod("UpdateCalendarIndex")!.MakeGenericMethod(typeof(Point))
                .Invoke(null, new object[] { 0, 2, chart, calendar, new[] { series }, points });

            // x matched no label and was removed, and b moved from index 2 to index 1.
            Assert.Equal(new[] { ("b", 1) }, points.Select(p => (p.ValueId, p.Index)));
            Assert.False(chart.SaveAllProperties);
        }
    }
}
