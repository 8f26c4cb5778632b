/*
 * Tests both principal component calculators on the two-series example worked out in the class
 * comment. The series are placed on a five-month calendar from index 0.
 */
using System;
using System.Linq;
using Xunit;
using ZallaRen.Common.Entities;
using ZallaRen.Numerical;

namespace Belnetor.Tests.Analytics
{
    // Figures by hand: x = 1..5 and y = 1, 3, 2, 5, 4 (both mean 3) have deviations -2 -1 0 1 2 and
    // -2 0 -1 2 1, variances 2.5 and 2.5 and covariance 2. The covariance matrix [[2.5, 2], [2, 2.5]]
    // has eigenvalues 4.5 and 0.5 with eigenvectors (1, 1)/√2 and (1, -1)/√2; the first component is
    // (dx + dy)/√2 = (-4, -1, -1, 3, 3)/√2. The correlation matrix [[1, 0.8], [0.8, 1]] has 1.8 and 0.2.
    public class PrincipalComponentTests
    {
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 5);

        private static ObservationValueCollection Values(params double[] values) => new(values.Select(v => new ObservationValue(v)).ToArray(), 0);

        [Fact]
        public void GivesTheEigenvaluesEigenvectorsAndComponentsAsTheAnalysisUsesThem()
        {
            var calculator = new PrincipalComponentAnalysisCalculator(new[] { Values(1, 2, 3, 4, 5), Values(1, 3, 2, 5, 4) }, Monthly, PointInTime.Empty, PointInTime.Empty);

            // Sorting descending puts the largest eigenvalue and its eigenvector first.
            calculator.Solve(usingCorrelation: false, sortDescending: true);

            Assert.Equal(new[] { 4.5, 0.5 }, calculator.Eigenvalues.Select(v => Math.Round(v.Value, 10)));
            double r = Math.Sqrt(0.5);
            // Each column is one eigenvector: column 0 is (r, r) and column 1 is (r, -r). An
            // eigenvector's sign is arbitrary, so these asserts also fix the sign the calculator
            // picks.
            Assert.Equal(r, calculator.Eigenvectors[0, 0], 10);
            Assert.Equal(r, calculator.Eigenvectors[1, 0], 10);
            Assert.Equal(r, calculator.Eigenvectors[0, 1], 10);
            Assert.Equal(-r, calculator.Eigenvectors[1, 1], 10);

            // Asking for one component gives one collection, the scores on the first component,
            // starting at the same index 0 as the input.
            var first = Assert.Single(calculator.ProjectFirstObservationValueCollections(1));
            Assert.Equal(0, first.StartIndex);
            Assert.Equal(new[] { -4, -1, -1, 3, 3 }.Select(v => Math.Round(v * r, 10)), first.Select(v => Math.Round(v.Value, 10)));
            var last = Assert.Single(calculator.ProjectLastObservationValueCollections(1));
            // The last component is (dx - dy)/√2. The deviations -2 -1 0 1 2 and -2 0 -1 2 1
            // differ by 0 -1 1 -1 1.
            Assert.Equal(new[] { 0, -1, 1, -1, 1 }.Select(v => Math.Round(v * r, 10)), last.Select(v => Math.Round(v.Value, 10)));

            // The correlation form standardizes both series first, so the eigenvalues are 1 ± 0.8.
            calculator.Solve(usingCorrelation: true, sortDescending: true);
            Assert.Equal(new[] { 1.8, 0.2 }, calculator.Eigenvalues.Select(v => Math.Round(v.Value, 10)));
        }

        [Fact]
        public void TheRollingFormGivesTheCumulativeProportionPerWindow()
        {
            // The window of all five observations is the one above: 4.5 of 5 is 90 percent.
            var calculator = new RollingPCACalculator(new[] { Values(1, 2, 3, 4, 5), Values(1, 3, 2, 5, 4) }, Monthly, PointInTime.Empty, PointInTime.Empty);

            // This five-point sample gives one result row.
            var result = calculator.RollingPCA(4, 50, usingCorrelation: false, cumulativeProportion: true, default);

            Assert.Equal(1, result.RowCount);
            // The first column is 4.5 / (4.5 + 0.5) = 90 percent. With both components, the
            // cumulative proportion is 100.
            Assert.Equal(90, result[0, 0], 10);
            Assert.Equal(100, result[0, 1], 10);
        }
    }
}
