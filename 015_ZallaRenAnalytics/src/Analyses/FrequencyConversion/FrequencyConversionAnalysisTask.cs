/*
 * Builds the meta attributes of each converted channel. They are the base class's attributes, or a
 * copy of the input's when the base returns null, plus a Frequency attribute that names the target
 * frequency from the common properties.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
    public class FrequencyConversionAnalysisTask : ChannelCalculationTask<FrequencyConversionProperties,
        FrequencyConversionChannelProperties>
    {
        protected override MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, AnalysisUnits analysisUnits, FrequencyConversionChannelProperties properties, ChannelCalculationResult inputResult)
        {
            var metaAttributes = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
            // Falls back to the input channel's attributes so the Frequency entry always has a
            // collection to go into.
            if (metaAttributes == null)
            {
                metaAttributes = new MetaAttributeCollection(inputResult.MetaAttributes, false);
            }

            // Uses the same frequency text that CopyLists writes into list metadata, so series and
            // lists agree.
            metaAttributes.Add("Frequency", WellKnownAttributeNames.FrequencyToString(this.CommonProperties.Frequency));
            return metaAttributes;
        }
    }
}
