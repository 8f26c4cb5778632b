using System.Linq;
using Xunit;
using ZallaRen.Analytics.Analyses.Histogram;
using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // Figures by hand: 1, 2, 2.5, 4 with bin size 1. The uniform kernel centres bins on the
    // multiples of the size, (0.5, 1.5] ... (3.5, 4.5]: counts 1, 2, 0, 1. The uniform cumulative
    // histogram ends bins on them, (0, 1] ... (3, 4]: 1, 2, 3, 4 values, as shares 0.25 ... 1.
    public class HistogramTests
    {
        private static readonly ObservationValue[] Values = new[] { 1.0, 2, 2.5, 4 }.Select(v => new ObservationValue(v)).ToArray();

        [Fact]
        public void TheChannelMethodPicksDensityOrCumulativeCounts()
        {
            var density = HistogramCalculationHelper.GetHistogramCalculator(Values, new ObservationValue(1.0), HistogramChannelCalculationMethod.UniformKernel, HistogramOutputUnit.Count)
                .CreateHistogram(ObservationValue.Missing, ObservationValue.Missing, new ObservationValue(4.0));
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, density.ValuesX.Select(v => v.Value));
            Assert.Equal(new[] { 1.0, 2, 0, 1 }, density.ValuesY.Select(v => v.Value));

            var cumulative = HistogramCalculationHelper.GetHistogramCalculator(Values, new ObservationValue(1.0), HistogramChannelCalculationMethod.Uniform, HistogramOutputUnit.Relative)
                .CreateHistogram(ObservationValue.Missing, ObservationValue.Missing, new ObservationValue(4.0));
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, cumulative.ValuesX.Select(v => v.Value));
            Assert.Equal(new[] { 0.25, 0.5, 0.75, 1 }, cumulative.ValuesY.Select(v => v.Value));
        }

        // A minimum on a bin edge below zero belongs to the bin that edge closes: -1.5 to (-2.5, -1.5]
        // of the kernel, -2 to (-3, -2] of the cumulative histogram.
        [Theory]
        [InlineData(HistogramChannelCalculationMethod.UniformKernel, -1.5, new[] { 1.0, 0, 1 })]
        [InlineData(HistogramChannelCalculationMethod.Uniform, -2.0, new[] { 1.0, 1, 2 })]
        public void AMinimumOnANegativeBinEdgeIsCounted(HistogramChannelCalculationMethod method, double minimum, double[] counts)
        {
            var values = new[] { new ObservationValue(minimum), new ObservationValue(0) };
            var histogram = HistogramCalculationHelper.GetHistogramCalculator(values, new ObservationValue(1.0), method, HistogramOutputUnit.Count)
                .CreateHistogram(ObservationValue.Missing, ObservationValue.Missing, new ObservationValue(2.0));
            Assert.Equal(counts, histogram.ValuesY.Select(v => v.Value));
        }
    }
}
