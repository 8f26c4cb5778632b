/*
 * Wraps a nullable DateTime as a document variable and also exposes it as a double: the number of
 * minutes since DateTime.MinValue. The two views stay in step because any change to Value also
 * raises DoubleValue's change notice. The first time the type is touched, its static constructor
 * registers an apply hook with ManuscriptUtilities.
 */
using System;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class DateTimeVariable : PrimitiveVariable<DateTime?>
    {
        #region DocumentVariable

        public override string TypeName
        {
            get
            {
                return "Date";
            }
        }

        public override string BaseName
        {
            get
            {
                return "date";
            }
        }

        public override VariableType InstanceType
        {
            get
            {
                return VariableType.DateTime;
            }
        }

        /// <summary>
        /// Not serialized, because it is derived from Value. For example, 2 January of year 1 at
        /// midnight reads 1440.0, and a null Value reads 0.0.
        /// </summary>
        [JsonIgnore]
        public double DoubleValue
        {
            get
            {
                if (!Value.HasValue)
                {
                    return 0.0d;
                }

                return (Value.Value - DateTime.MinValue).TotalMinutes;
            }
            set
            {
                // Writes only when the number differs, then rebuilds Value by adding the minutes
                // to DateTime.MinValue. AddMinutes throws ArgumentOutOfRangeException when the
                // result falls outside DateTime's range.
                if (value != DoubleValue)
                {
                    Value = DateTime.MinValue.AddMinutes(value);
                    OnPropertyChanged(nameof(DoubleValue));
                }
            }
        }
        #endregion

        #region Events

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == nameof(Value))
            {
                OnPropertyChanged(nameof(DoubleValue));
            }
        }

        #endregion

        #region IManuscriptPropertiesStore

        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<System.DateTime?>), __store, __variables, __converter);
        }

        static DateTimeVariable()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.DateTimeVariable>(ApplyVariablesGenerated);
        }
        #endregion
    }
}
