using System;
using ZallaRen.Analytics.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics
{
    /// <summary>
    /// Performs various extension methods for <see cref="MetaAttributeCollection"/>.
    /// </summary>
    public static class MetaAttributeCollectionExtensions
    {
        /// <summary>
        /// A leading '$' marks an attribute that is computed rather than stored.
        /// </summary>
        private const char SpecialCalculationCharacter = '$';

        /// <summary>
        /// Returns an object representing the value of the attribute contained within this metaAttribute collection. 
        /// Some attributes are calculated on the fly and returned as an <see cref="ObservationValue"/>;
        /// This is done by attaching a '$' to the attribute name passed in.
        /// If the attribute does not exist, null will be returned.
        /// </summary>
        /// <param name="meta">The collection of attributes associated with an <see cref="Series"/> object.</param>
        /// <param name="name">The name of the attribute to find.</param>
        /// <returns></returns>
        public static Object GetAttributeValue(this MetaAttributeCollection meta, string name)
        {
            // Calculated names are checked first, so a stored attribute whose name starts with '$'
            // is never returned while both last values exist.
            if (TryCalculate(meta, name, out var observationValueCalculatedOnTheFly))
            {
                return observationValueCalculatedOnTheFly;
            }

            if (meta.TryGetFirstValue(name, out Object storedAttribute))
            {
                return storedAttribute;
            }

            return null;
        }

        private static bool TryCalculate(MetaAttributeCollection meta, string attributeName, out ObservationValue value)
        {
            // An empty name throws here because the first character is read without a length
            // check.
            var calculate = attributeName[0] == SpecialCalculationCharacter;

            if (!calculate)
            {
                value = ObservationValue.Missing;
                return false;
            }

            value = ObservationValue.Missing;

            var method = RateOfChangeMethod.None;

            // Both LastValue and PreviousLastValue must be stored as doubles; otherwise the lookup
            // falls through to stored attributes.
            if (meta.TryGetFirstValue<Double>("LastValue", out Double lastValue) &&
                meta.TryGetFirstValue<Double>("PreviousLastValue", out Double prevLastValue))
            {
                switch (attributeName)
                {
                    case "$CopPercent":
                        // Any other '$' name is still calculated, with RateOfChangeMethod.None.
                        method = RateOfChangeMethod.ChangeOverPeriodPercentage;
                        break;

                    case "$CopValue":
                        method = RateOfChangeMethod.ChangeOverPeriodValue;
                        break;
                }
                value = RateOfChangeAnalysis.CalculateRateOfChangeFromMeta(meta, method, new ObservationValue(prevLastValue), new ObservationValue(lastValue));
                return true;
            }

            return false;
        }
    }
}
