using System;
using System.Collections.Generic;
using System.Windows.Data;

using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;

namespace Belnetor.Excel.Modules.ValueConverters
{
    /// <summary>
    /// Converter for converting a <see cref="RateOfChangeMethod">RateOfChangeMethod</see> value into a string description.
    /// </summary>
    [ValueConversion(typeof(RateOfChangeMethod), typeof(String))]
    public sealed class RateOfChangeMethodNameConverter : ValueToDescriptionConverter<RateOfChangeMethod>
    {
        /// <summary>
        /// Default constructor for setting up the method descriptions.
        /// </summary>
        public RateOfChangeMethodNameConverter()
            : base(new Dictionary<RateOfChangeMethod, object>
            {
                { RateOfChangeMethod.None, "None" },
                { RateOfChangeMethod.ChangeOverPeriodLevel, "Change over period value" },
                { RateOfChangeMethod.ChangeOverPeriodPercent, "Change over period %" },
                { RateOfChangeMethod.AnnualRateLevel, "Annual rate value" },
                { RateOfChangeMethod.AnnualRatePercent, "Annual rate %" },
                { RateOfChangeMethod.LogarithmicChangeOverPeriod, "Logarithmic change over period %" },
            })
        {
        }
    }
}
