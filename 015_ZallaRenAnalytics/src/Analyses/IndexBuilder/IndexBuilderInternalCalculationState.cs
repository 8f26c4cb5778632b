/*
 * Holds the state of one index build: the calculator, channel properties keyed by string, the
 * index-builder properties, and whether calculation is still needed. A new state always starts out
 * needing calculation. CalculationsAreDone clears that flag and records the frequency that was
 * used.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public class IndexBuilderInternalCalculationState {
        public Dictionary<string, IndexBuilderChannelProperties> ChannelProperties
            { get; } = new ();

        public IndexBuilderInternalCalculationState( IndexCalculator calculator ) {
            Calculator = calculator;
            CalculationNeeded = true;
        }

        public IndexCalculator Calculator { get; }

        public IndexBuilderProperties Properties { get; set; }

        public bool CalculationNeeded { get; private set; }

        public SeriesCalendarFrequency CalculationFrequency { get; private set; }

        /// <summary>
        /// Because the setters are private, only this method and the constructor change the flag
        /// and the frequency.
        /// </summary>
        public void CalculationsAreDone( SeriesCalendarFrequency frequency ) {
            CalculationFrequency = frequency;
            CalculationNeeded = false;
        }
    }
}
