using System;
using System.Collections.Generic;
using System.Windows.Data;

using ZallaRen.AnalyticsProperties.Analyses;

namespace Belnetor.Excel.Modules.ValueConverters
{
    /// <summary>
    /// Converter for converting a <see cref="StandardLengthUnit">StandardLengthUnit</see> value into a string description.
    /// </summary>
    [ValueConversion(typeof(StandardLengthUnit), typeof(String))]
    public sealed class RateOfChangeUnitNameConverter : ValueToDescriptionConverter<StandardLengthUnit>
    {
        /// <summary>
        /// Default constructor for setting up the unit descriptions.
        /// </summary>
        public RateOfChangeUnitNameConverter()
            : base(new Dictionary<StandardLengthUnit, object>
            {
                { StandardLengthUnit.Observation, "Obs" },
                { StandardLengthUnit.Year, "Year" },
                { StandardLengthUnit.Quarter, "Quarter" },
                { StandardLengthUnit.Month, "Month" },
                { StandardLengthUnit.Week, "Week" }
            })
        {
        }
    }
}
