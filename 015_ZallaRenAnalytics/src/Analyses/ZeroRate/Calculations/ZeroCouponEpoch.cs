/*
 * Immutable pairing of an epoch's start point with the ordered segment generators that build its
 * curve.
 */
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    public sealed class ZeroCouponEpoch
    {
        public ZeroCouponEpoch(IList<ICurveSegmentGenerator> generators, PointInTime start)
        {
            SegmentGenerators = generators;
            Start = start;
        }

        public IList<ICurveSegmentGenerator> SegmentGenerators { get; }

        public PointInTime Start { get; }
    }
}
