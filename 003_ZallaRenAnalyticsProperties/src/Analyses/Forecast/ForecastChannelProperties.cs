/*
 * Forecast channel settings: a missing-value method and a nested SeriesForecast object that is
 * created with the channel and has no setter. ApplyTo copies the method and then merges the nested
 * forecast into the target's own existing instance. Variable application and record loading both
 * treat Forecast as a separate nested store, held under the name "Forecast". The load reads the
 * scalar with the usual default fallback, loads the nested object in place, and then signals
 * completion.
 */
using System;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Forecast
{
    public class ForecastChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Initialised to Auto, which matches both the attribute default and the load's fallback.
        /// </summary>
        private SeriesList.MissingValueMethod m_missingValueMethod = SeriesList.MissingValueMethod.Auto;

        /// <summary>
        /// Get-only, so every update, whether by ApplyTo or by loading, modifies this same instance
        /// instead of replacing it.
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesList.SeriesForecast Forecast { get; } = new SeriesList.SeriesForecast();

        [ManuscriptProperty("Missing value method", Default = SeriesList.MissingValueMethod.Auto)]
        public SeriesList.MissingValueMethod MissingValueMethod
        {
            get { return m_missingValueMethod; }
            set { this.UpdateProperty(ref m_missingValueMethod, value, nameof(MissingValueMethod)); }
        }

        public ForecastChannelProperties()
        {
            // Turns off an inherited flag for every forecast channel at construction.
            LoadPropertiesFromList = false;
        }

        static ForecastChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ForecastChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// A target of another ListChannelBase subtype receives only the base properties.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            var typedTarget = target as ForecastChannelProperties;
            if (typedTarget == null)
            {
                return;
            }

            if (filter == null || filter(this, nameof(MissingValueMethod))) {
                typedTarget.MissingValueMethod = this.MissingValueMethod;
            }

            // Forecast is applied as a whole-object merge rather than an assignment, because the
            // target's property cannot be set. The same filter is passed down, so it also decides
            // which nested properties are copied.
            if (filter == null || filter(this, nameof(Forecast))) {
                var sourceProperties = this.Forecast;
                var targetProperties = typedTarget.Forecast;

                if (sourceProperties == null)
                {
                    throw new ArgumentException("Nested property 'Forecast' in source must not be null.");
                }

                // The target's instance must already exist, because there is no setter through
                // which a new one could be assigned.
                if (targetProperties == null)
                {
                    throw new ArgumentException("Nested target property 'Forecast' must not be null because it does not have a setter.");
                }

                ManuscriptUtilities.ApplyProperties2<SeriesList.SeriesForecast>(sourceProperties, targetProperties, recordFactory, filter);
            }
        }

        /// <summary>
        /// Applies the base type's variables first, then the nested Forecast's variables using the
        /// SeriesForecast type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
            // Skipped when the store has no nested Forecast entry. Otherwise the nested store is
            // written back under the same name after variables are applied to it.
            if (__store.TryGetNestedProperty(nameof(Forecast), out var __nestedProperty))
            {
                __nestedProperty.ApplyVariables(typeof(SeriesList.SeriesForecast), __variables, __converter);
                
                __store.StoreProperty(nameof(Forecast), __nestedProperty.ManuscriptPropertyStore);
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A stored value is assigned directly or converted. With no stored value, an
            // IPropertyDefault default is used, and a null default leaves the property unchanged.
            // Only when no default exists does Auto apply.
            var __MissingValueMethodObject = __store.GetPropertyObject(nameof(MissingValueMethod));
            if (__MissingValueMethodObject != null)
            {
                if (__MissingValueMethodObject is SeriesList.MissingValueMethod __MissingValueMethodValue)
                {
                    this.MissingValueMethod = __MissingValueMethodValue;
                }
                else
                {
                    this.MissingValueMethod = __converter.ChangeType<SeriesList.MissingValueMethod>(__MissingValueMethodObject);
                }
            }
            else
            {
                if (this is IPropertyDefault __MissingValueMethodDefault && __MissingValueMethodDefault.HasDefaultValue(nameof(MissingValueMethod)))
                {
                    var __MissingValueMethodDefaultValue = __MissingValueMethodDefault.GetDefaultValue(nameof(MissingValueMethod));
                    if (__MissingValueMethodDefaultValue is SeriesList.MissingValueMethod TypedMissingValueMethodDefaultValue)
                    {
                        this.MissingValueMethod = TypedMissingValueMethodDefaultValue;
                    }
                    else if (__MissingValueMethodDefaultValue != null)
                    {
                        this.MissingValueMethod = __converter.ChangeType<SeriesList.MissingValueMethod>(__MissingValueMethodDefaultValue);
                    }
                }
                else
                {
                    this.MissingValueMethod = SeriesList.MissingValueMethod.Auto;
                }
                
            }

            // The nested entry is expected as an ImmutableSearchTree; a missing entry, or one of
            // another type, becomes null through the 'as' cast.
            var __ForecastObject = __store.GetPropertyObject(nameof(Forecast)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (this.Forecast != null)
            {
                // Substitutes an empty tree when no usable entry was found, so the existing
                // Forecast is still loaded instead of skipped.
                var __ForecastChannel = new AnalysisChannelProperties(nameof(Forecast), (__ForecastObject ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty));
                __ForecastChannel.LoadRecord<SeriesList.SeriesForecast>(this.Forecast, __converter, __factory);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
