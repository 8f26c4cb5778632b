/*
 * Supplies the per-channel parts of a rate-of-change result: a short description text, the display
 * unit and the channel meta attributes. The description is built from the channel's method and
 * length and from a unit text given by ObservationLengthEvaluator. For change-over-period methods
 * it also checks the result's meta attributes, which can switch the wording to a year-to-date
 * label. Meta attributes come from the base class and are then passed to RateOfChangeUtility,
 * which records the settings and may hide some entries.
 */
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Common.Entities;
using System;
using System.Globalization;

namespace ZallaRen.Analytics.Analyses.RateOfChange
{
    public sealed class RateOfChangeCalculationTask : ChannelCalculationTask<RateOfChangeProperties, RateOfChangeChannelProperties>
    {
        /// <summary>
        /// Returns null for None or for any method the switch does not list. Otherwise the text is
        /// the abbreviation, the length and the unit text; for example, ChangeOverPeriodValue with
        /// length 4 gives "c.o.p. val 4" followed by the unit text.
        /// </summary>
        public override String GetChannelAnalysisDescription(RateOfChangeChannelProperties properties, ChannelCalculationResult result)
        {
            if (properties.Method == RateOfChangeMethod.None)
            {
                return null;
            }

            // The unit text is computed once, before the switch, and shared by every labelled
            // case.
            var unitAnalysisPresentationText = Analyses.ObservationLengthEvaluator.GetUnitAnalysisPresentationText(properties.Unit, properties.Length);

            switch (properties.Method)
            {
                case RateOfChangeMethod.ChangeOverPeriodValue:
                    return String.Format(CultureInfo.CurrentCulture, "c.o.p. val {0} {1}", properties.Length, unitAnalysisPresentationText);
                case RateOfChangeMethod.ChangeOverPeriodPercentage:
                    // The year-to-date wording is used only when ContainsAny matches MoveBase with
                    // the value chgytdpy100. A null attribute collection falls through to the
                    // plain c.o.p. label.
                    if (result.MetaAttributes != null && result.MetaAttributes.ContainsAny("MoveBase", (object)"chgytdpy100"))
                    {
                        return String.Format(CultureInfo.CurrentCulture, "c.y.t.d. {0} {1}", properties.Length, unitAnalysisPresentationText);
                    }

                    return String.Format(CultureInfo.CurrentCulture, "c.o.p. {0} {1}", properties.Length, unitAnalysisPresentationText);
                case RateOfChangeMethod.AnnualRateValue:
                    return String.Format(CultureInfo.CurrentCulture, "a.r. val {0} {1}", properties.Length, unitAnalysisPresentationText);
                case RateOfChangeMethod.AnnualRatePercentage:
                    return String.Format(CultureInfo.CurrentCulture, "a.r. {0} {1}", properties.Length, unitAnalysisPresentationText);
                case RateOfChangeMethod.LogChangeOverPeriod:
                    // This is the same year-to-date check as the percentage case, applied to the
                    // logarithmic variant.
                    if (result.MetaAttributes != null && result.MetaAttributes.ContainsAny("MoveBase", (object)"chgytdpy100"))
                    {
                        return String.Format(CultureInfo.CurrentCulture, "log c.y.t.d. {0} {1}", properties.Length, unitAnalysisPresentationText);
                    }

                    return String.Format(CultureInfo.CurrentCulture, "log c.o.p. {0} {1}", properties.Length, unitAnalysisPresentationText);
            }

            // Reached only by a method value that has no case above.
            return null;
        }

        /// <summary>
        /// Both percentage methods and the log change are shown with a percent sign. Value-based
        /// methods keep whatever unit the base class returns.
        /// </summary>
        protected override AnalysisUnits GetChannelAnalysisUnits(RateOfChangeChannelProperties properties, ChannelCalculationResult result)
        {
            if (properties.Method == RateOfChangeMethod.AnnualRatePercentage
                || properties.Method == RateOfChangeMethod.ChangeOverPeriodPercentage
                || properties.Method == RateOfChangeMethod.LogChangeOverPeriod)
            {
                return AnalysisUnits.PercentageSign;
            }

            return base.GetChannelAnalysisUnits(properties, result);
        }

        protected override MetaAttributeCollection CreateChannelMetaAttributes(
            String analysisDescription, 
            AnalysisUnits analysisUnits, 
            RateOfChangeChannelProperties properties, 
            ChannelCalculationResult inputResult)
        {
            MetaAttributeCollection metaAttributes = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
            // A null collection from the base is returned unchanged. AdjustMetaAttributes would
            // also return null here, so this check only skips the call.
            if (metaAttributes == null)
            {
                return metaAttributes;
            }

            return RateOfChangeUtility.AdjustMetaAttributes(metaAttributes, properties);
        }
    }
}
