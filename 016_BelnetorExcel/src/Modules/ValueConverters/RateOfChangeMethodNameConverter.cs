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
                { RateOfChangeMethod.ChangeOverPeriodValue, "Change over period value" },
                { RateOfChangeMethod.ChangeOverPeriodPercentage, "Change over period %" },
                { RateOfChangeMethod.AnnualRateValue, "Annual rate value" },
                { RateOfChangeMethod.AnnualRatePercentage, "Annual rate %" },
                { RateOfChangeMethod.LogChangeOverPeriod, "Logarithmic change over period %" },
            })
        {
        }
    }
}
