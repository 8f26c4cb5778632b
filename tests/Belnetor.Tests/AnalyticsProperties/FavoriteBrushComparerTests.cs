using System.Collections.Generic;
using Xunit;
using ZallaRen.AnalyticsProperties.Analyses;
using AnalyticsBrushes = ZallaRen.Analytics.Analyses;

namespace Belnetor.Tests.AnalyticsProperties
{
    /// <summary>
    /// Favourite brushes that draw the same gradient count once in a set kept with the comparer,
    /// also when their stops or angle differ only by rounding.
    /// </summary>
    public class FavoriteBrushComparerTests
    {
        [Fact]
        public void GradientsDifferingOnlyByRoundingAreKeptOnce()
        {
            var set = new HashSet<FavoriteBrush>(new FavoriteBrushComparer())
            {
                new FavoriteBrush("#FF0000", "#0000FF", ColorDrawingStyle.Gradient, 45, 0.3, 1, 0, false, 0.5, 0.5, GlyphPattern.None),
                new FavoriteBrush("#FF0000", "#0000FF", ColorDrawingStyle.Gradient, 15 * 3.0000000000000004, 0.1 + 0.2, 1, 3, true, 0.5, 0.5, GlyphPattern.None),
            };
            var analyticsSet = new HashSet<AnalyticsBrushes.FavoriteBrush>(new AnalyticsBrushes.FavoriteBrushComparer())
            {
                new AnalyticsBrushes.FavoriteBrush("#FF0000", "#0000FF", AnalyticsBrushes.ColorDrawingStyle.Radial, 0, 0.3, 1, 0, false, 0.5, 0.5),
                new AnalyticsBrushes.FavoriteBrush("#FF0000", "#0000FF", AnalyticsBrushes.ColorDrawingStyle.Radial, 0, 0.1 + 0.2, 1, 3, true, 0.5, 0.5),
            };

            Assert.Single(set);
            Assert.Single(analyticsSet);
        }
    }
}
