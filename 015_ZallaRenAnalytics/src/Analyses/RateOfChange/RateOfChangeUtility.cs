/*
 * Adds a text record of the rate-of-change settings to a channel's meta attributes and, unless the
 * properties set Force, hides the Percent and MoveBase entries. The collection is changed in place
 * and returned, and null passes through untouched.
 */
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.Common.Entities;
using System;
using System.Globalization;

namespace ZallaRen.Analytics.Analyses.RateOfChange
{
    public static class RateOfChangeUtility
    {
        public static MetaAttributeCollection AdjustMetaAttributes(MetaAttributeCollection metaAttributes, RateOfChangeChannelProperties properties)
        {
            if (metaAttributes == null)
            {
                return null;
            }

            // Invariant culture keeps this stored text the same regardless of the user's locale.
            metaAttributes.Add("AnalysisRateOfChange", String.Format(CultureInfo.InvariantCulture, "Method={0}, Unit={1}, Length={2}", properties.Method, properties.Unit, properties.Length));

            if (!properties.Force)
            {
                metaAttributes.Hide("Percent");
                metaAttributes.Hide("MoveBase");
            }

            return metaAttributes;
        }
    }
}
