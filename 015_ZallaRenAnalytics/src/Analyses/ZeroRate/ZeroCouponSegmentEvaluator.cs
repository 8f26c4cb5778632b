namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using System;
    using ZallaRen.AnalyticsProperties.Analyses.ZeroRate;
    using ZallaRen.Common.Entities;
    using System.Collections.Generic;

    public static class ZeroCouponSegmentEvaluator
    {
        public static ZeroCouponSegmentType GetAutomaticSegmentType(MetaAttributeCollection meta)
        {
            // A missing attribute collection is treated like an unrecognised tag, so the channel
            // is left out rather than failing.
            if (meta == null)
            {
                return ZeroCouponSegmentType.None;
            }

            if (meta.TryGetFirstValue("RateType", out string rateType))
            {
                if (string.Equals(rateType, "swap", StringComparison.Ordinal))
                {
                    return ZeroCouponSegmentType.Swap;
                }

                // "fras" tagged series are placed in the FRA (IMM) segment.
                if (string.Equals(rateType, "fras", StringComparison.Ordinal))
                {
                    return ZeroCouponSegmentType.FraImm;
                }

                // Both "ibrs" and "gobe" map to the interest rate segment. All tag matches are ordinal, so
                // case must match exactly; any other tag falls through to NotSet.
                if (string.Equals(rateType, "ibrs", StringComparison.Ordinal) || string.Equals(rateType, "gobe", StringComparison.Ordinal))
                {
                    return ZeroCouponSegmentType.Interest;
                }
            }

            return ZeroCouponSegmentType.None;
        }

        public static ZeroCouponEpochSetting GetAutomaticZeroCouponEpochSetting(IEnumerable<ChannelCalculationResult> channels)
        {
            var newEpoch = new ZeroCouponEpochSetting();

            var oisSegment = new ZeroCouponSegment { SegmentType = ZeroCouponSegmentType.Interest, PreferBeforePrevious = false };
            // The FRA segment is the only one created with PreferBeforePrevious set to true; interest rate and
            // swap segments leave it false.
            var depositsSegment = new ZeroCouponSegment { SegmentType = ZeroCouponSegmentType.FraImm, PreferBeforePrevious = true };
            var swapsSegment = new ZeroCouponSegment { SegmentType = ZeroCouponSegmentType.Swap, PreferBeforePrevious = false };

            foreach (var result in channels)
            {
                // Any channel carrying an error message is skipped, so it never appears in any
                // segment.
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    continue;
                }

                var resultSegmentType = GetAutomaticSegmentType(result.MetaAttributes);
               
                switch (resultSegmentType)
                {
                    case ZeroCouponSegmentType.None:
                        break;
                    case ZeroCouponSegmentType.Interest:
                        oisSegment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition{ ChannelId = result.Id, IsIncluded = true });
                        break;
                    case ZeroCouponSegmentType.FraImm:
                        depositsSegment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition { ChannelId = result.Id, IsIncluded = true });
                        break;
                    case ZeroCouponSegmentType.Swap:
                        swapsSegment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition { ChannelId = result.Id, IsIncluded = true });
                        break;
                    default:
                        // Only reachable if GetAutomaticSegmentType starts returning a segment
                        // type this switch has no case for.
                        throw new ArgumentOutOfRangeException(nameof(channels), resultSegmentType, "Unknown segment type");
                }
            }

            // Segments are always added in interest rate, FRA, swap order, even when a segment ends up
            // with no series.
            newEpoch.Segments.Add(oisSegment);
            newEpoch.Segments.Add(depositsSegment);
            newEpoch.Segments.Add(swapsSegment);

            return newEpoch;
        }
    }
}
