/*
 * Keeps a fixed table that pairs each smoothing method with its display label, and exposes it
 * through SmoothingMethods, which passes the private array through the Wrap extension instead of
 * handing the array out directly.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Documents
{
    public static class SmoothingChannelViewProperties
    {
        /// <summary>
        /// Holds one entry per method, None included; a SmoothingMethod value with no entry here
        /// never appears in SmoothingMethods.
        /// </summary>
        private static readonly ValueDescription<SmoothingMethod>[] Methods =
        {
            new ValueDescription<SmoothingMethod>(SmoothingMethod.None, "None"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.MovingAverage, "Moving average"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.CenteredMovingAverage, "Moving average, centered"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.Exponential, "Moving average, exponential"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.HodrickPrescottFilter, "HP filter"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.OneSidedHodrickPrescottFilter, "HP filter, one-sided"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.ChristianoFitzgeralStationary, "CF filter, stationary"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.ChristianoFitzgeraldRandomWalk, "CF filter, random walk"),
            new ValueDescription<SmoothingMethod>(SmoothingMethod.BaxterKingFilter, "BK filter"),
        };

        public static IEnumerable<ValueDescription<SmoothingMethod>> SmoothingMethods
        {
            get { return Methods.Wrap(); }
        }
    }
}
