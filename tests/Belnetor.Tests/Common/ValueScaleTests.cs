using System.Linq;
using ZallaRen.Common.Charts;
using ZallaRen.Common.Enums;
using Xunit;

namespace Belnetor.Tests.Common;

public class ValueScaleTests
{
    // Worked by hand: 3..97 spans 94, a fifth is 18.8, which rounds to a step of 10; the bounds snap
    // outward to 0 and 100, giving 11 ticks. On 400 pixels a unit is 4 pixels, measured from the
    // far end when the axis is reversed.
    [Fact]
    public void AValueScaleRoundsItsStepAndBoundsAndMapsValuesToPixels()
    {
        IScaleGenerator scale = new ValueScaleGenerator(-1, ChartScaleMode.None, 3, 97, null);

        Assert.Equal(0, scale.Bottom);
        Assert.Equal(100, scale.Top);
        Assert.Equal(10, scale.StepLength);
        Assert.Equal(Enumerable.Range(0, 11).Select(i => i * 10.0), scale.GetMajorTickMarkValues(false));
        Assert.Equal(0, scale.ScaleFactor);
        Assert.Equal(0, scale.Decimals);
        Assert.Equal(100, scale.GetPlotAreaCoordinate(25, 400, 0, 0, false), 9);
        Assert.Equal(300, scale.GetPlotAreaCoordinate(25, 400, 0, 0, true), 9);
        Assert.Equal(25, scale.GetValueAtPosition(100, 400, 0, 0, false), 9);
    }

    // 0..2,500,000: a fifth is 500,000, kept as the step; automatic scaling shows millions
    // (factor -6), so the step reads 0.5 and needs one decimal.
    [Fact]
    public void AutomaticScalingShowsMillionsWithTheDecimalsTheScaledStepNeeds()
    {
        IScaleGenerator scale = new ValueScaleGenerator(-1, ChartScaleMode.Automatic, 0, 2_500_000, null);

        Assert.Equal(500_000, scale.StepLength);
        Assert.Equal(6, scale.TickMarks);
        Assert.Equal(-6, scale.ScaleFactor);
        Assert.Equal(1, scale.Decimals);
    }
}
