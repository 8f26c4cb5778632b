using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.Common.Entities;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Buffers.Text;
#if NET5_0_OR_GREATER
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
#endif

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public partial class FrequencyVariable : DocumentVariable
    {      
        #region ObservableProperty
        [ObservableProperty]
        [property: ManuscriptProperty("Rate of change unit", Default = StandardLengthUnit.Observation, VariableSource = "FrequencySource")]
        private StandardLengthUnit unit;

        [ObservableProperty]
        [property: ManuscriptProperty("Rate of change length", Default = 1, VariableSource = "FrequencySource")]
        private int length = 1;
        #endregion

        #region DocumentVariable

        public override string TypeName
        {
            get
            {                
                return "Frequency";
            }
        }

        public override string BaseName
        {
            get
            {
                return "frequency";
            }
        }
               
        public override VariableType InstanceType
        {
            get
            {
                return VariableType.Frequency;
            }
        }

        public override void AddUpdateCallback(Action action)
        {
            Observe(nameof(Unit), action);
            Observe(nameof(Length), action);
        }

        public override void UpdateValue(DocumentVariable variable)
        {
            if (variable is FrequencyVariable source)
            {
                Unit = source.Unit;
                Length = source.Length;
            }
        }

        /// <inheritdoc />
        public override object ValueFromField(Type type, string field)
        {
            if (type == typeof(StandardLengthUnit))
            {
                return Unit;
            }
            else if (type == typeof(int))
            {
                return Length;
            }

            // No value
            return null;
        }

        #endregion

        #region IManuscriptPropertiesStore
        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable), __store, __variables, __converter);
        }

        static FrequencyVariable()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable>(ApplyVariablesGenerated);
        }

        /// <inheritdoc />
        public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Apply the base properties
            base.ApplyTo(target, recordFactory, filter);

            // Try to make a source
            if (!(target is FrequencyVariable source))
            {
                return;
            }

            if (filter == null || filter(this, nameof(Unit)))
            {
                source.Unit = Unit;
            }
            if (filter == null || filter(this, nameof(Length)))
            {
                source.Length = Length;
            }
        }
        protected override void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var @rate_of_change_unit = __store.GetPropertyObject("Unit");
            if (@rate_of_change_unit != null)
            {
                if (@rate_of_change_unit is StandardLengthUnit unitValue)
                {
                    Unit = unitValue;
                }
                else
                {
                    Unit = __converter.ChangeType<StandardLengthUnit>(@rate_of_change_unit);
                }
            }
            else
            {
                if (this is IPropertyDefault unitDefaults && unitDefaults.HasDefaultValue("Unit"))
                {
                    var defaultValue = unitDefaults.GetDefaultValue("Unit");
                    if (defaultValue is StandardLengthUnit typedDefault)
                    {
                        Unit = typedDefault;                        
                    }
                    else if (defaultValue != null)
                    {
                        Unit = __converter.ChangeType<StandardLengthUnit>(defaultValue);                        
                    }
                }
                else
                {
                    Unit = StandardLengthUnit.Observation;
                }
            }

            var @rate_of_change_length = __store.GetPropertyObject("Length");
            if (@rate_of_change_length != null)
            {
                if (@rate_of_change_length is int lengthValue)
                {
                    Length = lengthValue;
                }
                else
                {
                    Length = __converter.ChangeType<int>(@rate_of_change_length);
                }
            }
            else
            {
                if (this is IPropertyDefault lengthDefaults && lengthDefaults.HasDefaultValue("Length"))
                {
                    var defaultValue = lengthDefaults.GetDefaultValue("Length");
                    if (defaultValue is int typedDefault)
                    {
                        Length = typedDefault;                        
                    }
                    else if (defaultValue != null)
                    {
                        Length = __converter.ChangeType<int>(defaultValue);                        
                    }
                }
                else
                {
                    Length = 1;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion
    }
}
