using Belnetor.MainApp.Documents;
using Xunit;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The unit root test's channel settings as the analytics view edits them: its check boxes set
    /// the methods that the analysis reads, and the lag range is checked both ways.
    /// </summary>
    public class UnitRootTestChannelViewTests
    {
        [Fact]
        public void CheckBoxesSelectTheTestAndFirstDifferences()
        {
            var channel = new UnitRootTestChannelViewProperties { IsIncluded = true, CalculateDiff = true };

            Assert.Equal(UnitRootTestMethod.AugmentedDickeyFuller, channel.Method);
            Assert.Equal(DifferentialCalculationMethod.FirstOrder, channel.DifferentialMethod);

            channel.IsIncluded = false;
            Assert.Equal(UnitRootTestMethod.None, channel.Method);
        }

        [Fact]
        public void AStartLagAfterTheEndLagFlagsBothLags()
        {
            var channel = new UnitRootTestChannelViewProperties { StartLag = 3, EndLag = 2 };

            Assert.Equal("Start lag must less than or equal to end lag (2)", channel[nameof(channel.StartLag)]);
            Assert.Equal("End lag must be equal or greater than start lag (3)", channel[nameof(channel.EndLag)]);
            Assert.True(string.IsNullOrEmpty(new UnitRootTestChannelViewProperties()[nameof(channel.StartLag)]));
        }
    }
}
