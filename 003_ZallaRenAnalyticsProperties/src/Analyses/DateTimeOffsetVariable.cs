/*
 * Defines a variable that holds a nullable DateTimeOffset. It also exposes that value as a double:
 * the count of minutes since DateTimeOffset.MinValue. The override of OnPropertyChanged keeps the
 * two views in step, so a change to Value also signals DoubleValue. The static constructor
 * registers a callback that forwards application to the handler for
 * PrimitiveVariable<DateTimeOffset?>.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class DateTimeOffsetVariable : PrimitiveVariable<DateTimeOffset?>
    {
        public override string TypeName
        {
            get { return "Date and time"; }
        }
        public override string BaseName
        {
            get
            {
                return "dateTime";
            }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.DateTimeOffset; }
        }

        /// <summary>
        /// Left out of System.Text.Json output because it is derived entirely from Value.
        /// </summary>
        [JsonIgnore]
        public double DoubleValue
        {
            get
            {
                if (!Value.HasValue) return 0;
                // Subtraction compares UTC instants. A value one day after MinValue gives 1440,
                // and a null value gives 0.
                return (Value.Value-DateTimeOffset.MinValue).TotalMinutes;
            }
            set
            {
                // The comparison is exact. Setting 0 while Value is null matches the getter's 0,
                // so Value stays null.
                if (value != DoubleValue)
                {
                    var minValue = DateTimeOffset.MinValue;
                    // MinValue has a zero offset, so the stored result always has offset zero. A
                    // value entered with another offset comes back as the same instant at offset
                    // zero. AddMinutes throws if the result falls outside the DateTimeOffset
                    // range.
                    Value = minValue.AddMinutes(value);
                    OnPropertyChanged("DoubleValue");
                }
            }
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Raises DoubleValue whenever Value changes, so bindings to either property refresh.
            if (e.PropertyName == "Value")
            {
                OnPropertyChanged("DoubleValue");
            }
        }

        static DateTimeOffsetVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<DateTimeOffsetVariable>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(PrimitiveVariable<DateTimeOffset?>), __store, __variables, __converter);
        }


    }

}
