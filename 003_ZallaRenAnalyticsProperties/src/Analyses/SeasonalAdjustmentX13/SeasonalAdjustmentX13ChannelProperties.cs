/*
 * Holds the settings for an X13 seasonal adjustment on a list channel and moves them between
 * instances and manuscript stores. Each property has a backing field and a setter that goes
 * through UpdateProperty, except UseConstantRegression, which raises OnPropertyChanged itself.
 * ApplyTo copies all twenty properties onto another instance of this type, and a filter can skip
 * any of them. LoadRecordFromStoreGenerated fills only the fifteen ManuscriptProperty values. For
 * each one it uses the store value, then a registered default, then a hard-coded fallback. The
 * static constructor registers ApplyVariablesGenerated with ManuscriptUtilities so document
 * variables for this type are routed through it.
 */
using System;
using System.Collections.Generic;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13
{
    /// <summary>
    /// The seasonal adjustment X13 channel properties.
    /// </summary>
    public class SeasonalAdjustmentX13ChannelProperties : ListChannelBase
    {
        /// <summary>
        /// These three start as true, the same values LoadRecordFromStoreGenerated falls back to,
        /// so a new instance and one loaded from an empty store agree on them.
        /// </summary>
        private bool m_useARIMA = true;
        private bool m_useTradingDayDetection = true;
        private bool m_useEasterDetection = true;

        /// <summary>
        /// The constant regression flag starts false and the conditional flag starts true, matching
        /// both the attribute defaults and the loader's final fallbacks.
        /// </summary>
        private bool m_useConstantRegression;
        private bool m_isConditional = true;

        /// <summary>
        /// The default method and the two stock-series flags are PresentationProperty values.
        /// ApplyTo copies them, but LoadRecordFromStoreGenerated never reads them from a store, so
        /// they keep whatever was last assigned.
        /// </summary>
        private SeasonalAdjustmentX13Method m_defaultMethod;
        private bool m_isStockSeries;
        private bool m_isStockSeriesByDefault;

        /// <summary>
        /// Backs HolidayType and starts empty, like the loader's last fallback. A registered
        /// default that is null stores null here, so readers cannot assume the value is non-null.
        /// </summary>
        private string m_holiday = string.Empty;

        /// <summary>
        /// The method and series type hold default(T) until LoadRecordFromStoreGenerated assigns
        /// them. With no store value and no registered default, the loader sets None and Auto.
        /// </summary>
        private SeasonalAdjustmentX13Method m_method;
        private SeasonalAdjustmentSeriesType m_seriesType;

        /// <summary>
        /// Starts true, the same as the UseAutoDetectOutlier fallback in the loader.
        /// </summary>
        private bool m_useAutoDetectOutlier = true;

        /// <summary>
        /// The three output channel ids start as null, and the loader also falls back to null for
        /// them. The three calculate flags start false, matching their fallbacks.
        /// </summary>
        private bool m_calculateTrend;
        private string m_seasonalTrendChannelId;
        private string m_seasonalComponentChannelId;
        private string m_irregularComponentChannelId;
        private bool m_calculateSeasonalComponent;
        private bool m_calculateIrregularComponent;
        /// <summary>
        /// Presentation-only text. It starts empty and is copied by ApplyTo, but it is not loaded
        /// from a manuscript store.
        /// </summary>
        private string m_noAutoCalculationReason = string.Empty;
        /// <summary>
        /// Null until assigned. ApplyTo can also write null here when the source instance has no
        /// holidays set.
        /// </summary>
        private IReadOnlyCollection<HolidayRegressorInformation> m_holidays;

        /// <summary>
        /// Gets or sets the default method.
        /// </summary>
        /// <value>
        /// The default method.
        /// </value>
        [PresentationProperty]
        public SeasonalAdjustmentX13Method DefaultMethod { get => m_defaultMethod; set => UpdateProperty(ref m_defaultMethod, value); }

        /// <summary>
        /// Gets or sets the is stock series.
        /// </summary>
        /// <value>
        /// The is stock series.
        /// </value>
        [PresentationProperty]
        public bool IsStockSeries { get => m_isStockSeries; set => UpdateProperty(ref m_isStockSeries, value); }

        /// <summary>
        /// Gets or sets a value indicating whether a channel is by default a stock series, or a flow series.
        /// </summary>
        /// <value>
        /// <c>true</c> if the channel is by default a stock series, otherwise <c>false</c>.
        /// </value>
        [PresentationProperty]
        public bool IsStockSeriesByDefault { get => m_isStockSeriesByDefault; set => UpdateProperty(ref m_isStockSeriesByDefault, value); }

        /// <summary>
        /// Gets or sets the reason for no automatic calculation.
        /// </summary>
        [PresentationProperty]
        public string ReasonForNoAutoCalculation { get => m_noAutoCalculationReason; set => UpdateProperty(ref m_noAutoCalculationReason, value); }

        /// <summary>
        /// Gets or sets the holidays.
        /// </summary>
        [PresentationProperty]
        public IReadOnlyCollection<HolidayRegressorInformation> Holidays { get => m_holidays; set => UpdateProperty(ref m_holidays, value); }

        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        /// <value>
        /// The method.
        /// </value>
        [ManuscriptProperty("Seasonal adjustment method", Default = SeasonalAdjustmentX13Method.None, DirectsOtherProperties = true)]
        public SeasonalAdjustmentX13Method Method { get => m_method; set => UpdateProperty(ref m_method, value); }

        /// <summary>
        /// Gets or sets the type of the series.
        /// </summary>
        /// <value>
        /// The type of the series.
        /// </value>
        [ManuscriptProperty("Seasonal adjustment series type", Default = SeasonalAdjustmentSeriesType.Auto)]
        public SeasonalAdjustmentSeriesType SeriesType { get => m_seriesType; set => UpdateProperty(ref m_seriesType, value); }

        /// <summary>
        /// Gets or sets the type of the holidays.
        /// </summary>
        [ManuscriptProperty("Seasonal adjustment series type", Default = "")]
        public string HolidayType { get => m_holiday; set => UpdateProperty(ref m_holiday, value); }

        /// <summary>
        /// Gets or sets a value indicating whether to use the ARIMA analysis as part of the seasonal adjustment calculation.
        /// </summary>
        /// <value>
        /// <c>true</c> if ARIMA is to be used; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Use the ARIMA analysis", Default = true)]
        public bool UseARIMA { get => m_useARIMA; set => UpdateProperty(ref m_useARIMA, value); }

        /// <summary>
        /// Gets or sets a value indicating whether to use the automatic trading day effect detection as
        /// part of the seasonal adjustment calculation.
        /// </summary>
        /// <value>
        /// <c>true</c> if automatic trading day effect detection is to be used; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Use the automatic trading day effect detection", Default = true)]
        public bool UseTradingDayDetection { get => m_useTradingDayDetection; set => UpdateProperty(ref m_useTradingDayDetection, value); }

        /// <summary>
        /// Gets or sets a value indicating whether to use the automatic Easter effect detection as
        /// part of the seasonal adjustment calculation.
        /// </summary>
        /// <value>
        /// <c>true</c> if automatic Easter effect detection is to be used; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Use the automatic Easter effect detection", Default = true)]
        public bool UseEasterDetection { get => m_useEasterDetection; set => UpdateProperty(ref m_useEasterDetection, value); }

        /// <summary>
        /// Gets or sets a value indicating whether or not to use constant regression trend.
        /// </summary>
        /// <value>
        /// <c>true</c> if using constant regression; otherwise, false.
        /// </value>
        [ManuscriptProperty("Use constant regression trend", Default = false)]
        public bool UseConstantRegression
        {
            // The getter reads the field directly. The setter below does not use UpdateProperty:
            // it stores the value and then raises the notification.
            get => m_useConstantRegression;
            set
            {
                m_useConstantRegression = value;
                // The notification is raised on every assignment, including one that repeats the
                // current value, so ApplyTo and the loader always notify listeners for this
                // property. nameof keeps the name in step if the property is renamed.
                OnPropertyChanged(nameof(UseConstantRegression));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the conditional operator to detect seasonal adjustment in the original series.
        /// </summary>
        /// <value>
        /// <c>true</c> if seasonal adjustment is to be detected conditionally on the input; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Do no apply seasonal adjustment if the series is already adjusted", Default = true)]
        public bool IsConditional { get => m_isConditional; set => UpdateProperty(ref m_isConditional, value); }

        /// <summary>
        /// Gets or sets a value indicating whether or not to calculate the seasonal adjustment trend.
        /// </summary>
        /// <value>
        /// <c>true</c> if the trend is to be calculated; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Calculate the seasonal adjustment trend", Default = false)]
        public bool CalculateTrend { get => m_calculateTrend; set => UpdateProperty(ref m_calculateTrend, value); }

        /// <summary>
        /// Gets or sets seasonal trend channel ID.
        /// </summary>
        [ManuscriptProperty("Channel Id for seasonal trend output.")]
        public string SeasonalTrendChannelId { get => m_seasonalTrendChannelId; set => UpdateProperty(ref m_seasonalTrendChannelId, value); }

        /// <summary>
        /// Gets or sets seasonal component channel ID.
        /// </summary>
        [ManuscriptProperty("Channel Id for seasonal component output.")]
        public string SeasonalComponentChannelId { get => m_seasonalComponentChannelId; set => UpdateProperty(ref m_seasonalComponentChannelId, value); }

        /// <summary>
        /// Gets or sets irregular component channel ID.
        /// </summary>
        [ManuscriptProperty("Channel Id for irregular component output.")]
        public string IrregularComponentChannelId { get => m_irregularComponentChannelId; set => UpdateProperty(ref m_irregularComponentChannelId, value); }

        /// <summary>
        /// Gets or sets a value indicating whether or not to calculate seasonal component.
        /// </summary>
        /// <value>
        /// <c>true</c> if seasonal component is to be calculated; otherwise, false.
        /// </value>
        [ManuscriptProperty("Calculate the seasonal component", Default = false)]
        public bool CalculateSeasonalComponent { get => m_calculateSeasonalComponent; set => UpdateProperty(ref m_calculateSeasonalComponent, value); }

        /// <summary>
        /// Gets or sets a value indicating whether or not to calculate irregular component.
        /// </summary>
        /// <value>
        /// <c>true</c> if irregular component is to be calculated; otherwise, false.
        /// </value>
        [ManuscriptProperty("Calculate the irregular component", Default = false)]
        public bool CalculateIrregularComponent { get => m_calculateIrregularComponent; set => UpdateProperty(ref m_calculateIrregularComponent, value); }

        /// <summary>
        /// Gets or sets a value indicating whether to perform an automatic search for additive outliers 
        /// in the series being modeled with ARIMA.
        /// </summary>
        /// <value>
        /// <c>true</c> if an automatic search is to be performed; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Use auto detect outlier", Default = true)]
        public bool UseAutoDetectOutlier { get => m_useAutoDetectOutlier; set => UpdateProperty(ref m_useAutoDetectOutlier, value); }

        /// <summary>
        /// The runtime runs this static constructor once, before the type is first used. This
        /// ensures the registration exists before any manuscript variables are applied to an
        /// instance.
        /// </summary>
        static SeasonalAdjustmentX13ChannelProperties()
        {
            // Registers ApplyVariablesGenerated as the routine ManuscriptUtilities calls when it
            // applies document variables to SeasonalAdjustmentX13ChannelProperties.
            ManuscriptUtilities.RegisterApplyVariables<SeasonalAdjustmentX13ChannelProperties>(ApplyVariablesGenerated);
        }

        /// <inheritdoc />
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check runs before the base call, so a null target throws
            // ArgumentNullException and nothing is copied.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The base class copies its own properties first, using the same recordFactory and
            // filter. This happens even when the target turns out not to be an X13 channel.
            base.ApplyTo(target, recordFactory, filter);

            // The pattern match names the cast target `source`, although it receives the values.
            // For any other ListChannelBase subtype the method returns after the base copy and
            // touches no X13 setting.
            if (!(target is SeasonalAdjustmentX13ChannelProperties source))
            {
                return;
            }

            // Every block below follows this rule. A null filter copies the property. Otherwise
            // the filter is called with this instance and the property name, and false leaves the
            // target's value unchanged. For example, a filter that returns true only for "Method"
            // changes just Method here.
            if (filter == null || filter(this, nameof(DefaultMethod)))
            {
                source.DefaultMethod = DefaultMethod;
            }

            if (filter == null || filter(this, nameof(IsStockSeries)))
            {
                source.IsStockSeries = IsStockSeries;
            }

            if (filter == null || filter(this, nameof(IsStockSeriesByDefault)))
            {
                source.IsStockSeriesByDefault = IsStockSeriesByDefault;
            }

            if (filter == null || filter(this, nameof(ReasonForNoAutoCalculation)))
            {
                // Copied through the ordinary setter, so the target's own UpdateProperty handling
                // applies to the incoming value.
                source.ReasonForNoAutoCalculation = ReasonForNoAutoCalculation;
            }

            if (filter == null || filter(this, nameof(Holidays)))
            {
                // The collection is handed to the target's Holidays setter as it is, with no null
                // check, so a null here becomes null on the target.
                source.Holidays = Holidays;
            }

            if (filter == null || filter(this, nameof(Method)))
            {
                // The manuscript properties are copied after the presentation ones, in declaration
                // order. Method is copied together with the rest and gets no special treatment
                // here.
                source.Method = Method;
            }

            if (filter == null || filter(this, nameof(SeriesType)))
            {
                source.SeriesType = SeriesType;
            }

            if (filter == null || filter(this, nameof(HolidayType)))
            {
                // HolidayType may be null or empty on this instance, and either value is passed to
                // the target unchanged.
                source.HolidayType = HolidayType;
            }

            if (filter == null || filter(this, nameof(UseARIMA)))
            {
                source.UseARIMA = UseARIMA;
            }

            if (filter == null || filter(this, nameof(UseTradingDayDetection)))
            {
                source.UseTradingDayDetection = UseTradingDayDetection;
            }

            if (filter == null || filter(this, nameof(UseEasterDetection)))
            {
                source.UseEasterDetection = UseEasterDetection;
            }

            if (filter == null || filter(this, nameof(UseConstantRegression)))
            {
                // This goes through the hand-written setter, so the target raises a change
                // notification for UseConstantRegression whenever this block runs, even if the
                // value already matched.
                source.UseConstantRegression = UseConstantRegression;
            }

            if (filter == null || filter(this, nameof(IsConditional)))
            {
                source.IsConditional = IsConditional;
            }

            if (filter == null || filter(this, nameof(CalculateTrend)))
            {
                source.CalculateTrend = CalculateTrend;
            }

            // Channel ids are copied even when they are null. This clears an id the target already
            // had, unless the filter excludes the property.
            if (filter == null || filter(this, nameof(SeasonalTrendChannelId)))
            {
                source.SeasonalTrendChannelId = SeasonalTrendChannelId;
            }

            if (filter == null || filter(this, nameof(SeasonalComponentChannelId)))
            {
                source.SeasonalComponentChannelId = SeasonalComponentChannelId;
            }

            if (filter == null || filter(this, nameof(IrregularComponentChannelId)))
            {
                // This is the last of the three output channel ids. Each one is gated separately,
                // so a filter can copy some ids and not others.
                source.IrregularComponentChannelId = IrregularComponentChannelId;
            }

            if (filter == null || filter(this, nameof(CalculateSeasonalComponent)))
            {
                source.CalculateSeasonalComponent = CalculateSeasonalComponent;
            }

            if (filter == null || filter(this, nameof(CalculateIrregularComponent)))
            {
                source.CalculateIrregularComponent = CalculateIrregularComponent;
            }

            if (filter == null || filter(this, nameof(UseAutoDetectOutlier)))
            {
                // This is the last property copied. Nothing after it runs any follow-up step, so
                // every target update has happened by the time the method returns.
                source.UseAutoDetectOutlier = UseAutoDetectOutlier;
            }
        }

        /// <summary>
        /// Sets the properties of this instance based on the value of variables specified in a Manuscript. <see cref="ManuscriptUtilities.ApplyVariables(Type, ManuscriptPropertiesBase, System.Collections.Generic.IReadOnlyDictionary{string, DocumentVariable}, IConverter)"/>
        /// </summary>
        /// <param name="__store">The object containing properties that have manuscript properties</param>
        /// <param name="__variables">The existing variables</param>
        /// <param name="__converter">The converter to be used to convert variables to manuscript property friendly variables</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Forwards the store, the variables and the converter to
            // ManuscriptUtilities.ApplyVariables, passing typeof(ListChannelBase) as the type
            // argument.
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        /// <summary>
        /// Sets the properties of this instance based on a manuscript store.
        /// </summary>
        /// <param name="__store"></param>
        /// <param name="__converter"></param>
        /// <param name="__factory"></param>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base properties load before this type's own. Any value a base load sets is
            // therefore in place before the X13 properties are assigned.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // Each property is resolved in three tiers. First comes the store value, used directly
            // if it already has the property's type and passed through __converter otherwise. Next
            // comes a registered default from IPropertyDefault. Last comes a hard-coded fallback.
            // Keys are string literals, not nameof, so renaming a property breaks its loading
            // unless the literal is changed too.
            var method = __store.GetPropertyObject("Method");
            // Only a null result counts as absent. A store entry that holds null is therefore
            // treated the same as a missing one and falls through to the default tiers.
            if (method != null)
            {
                // A boxed SeasonalAdjustmentX13Method is used as it is. Any other object, such as
                // a value read as text, is converted with __converter.ChangeType, and whatever
                // that call does on bad input happens here.
                if (method is SeasonalAdjustmentX13Method castMethod)
                {
                    Method = castMethod;
                }
                else
                {
                    Method = __converter.ChangeType<SeasonalAdjustmentX13Method>(method);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("Method"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("Method");

                if (defaultValue is SeasonalAdjustmentX13Method defaultValueCast)
                {
                    Method = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    Method = __converter.ChangeType<SeasonalAdjustmentX13Method>(defaultValue);
                }
            }
            else
            {
                // With no store value and no registered default, Method becomes None, the same
                // value as the Default in its ManuscriptProperty attribute.
                Method = SeasonalAdjustmentX13Method.None;
            }

            // SeriesType follows the same three tiers as Method, and a registered default of null
            // again leaves the current value untouched.
            var seriestype = __store.GetPropertyObject("SeriesType");
            if (seriestype != null)
            {
                if (seriestype is SeasonalAdjustmentSeriesType castSeriesType)
                {
                    SeriesType = castSeriesType;
                }
                else
                {
                    SeriesType = __converter.ChangeType<SeasonalAdjustmentSeriesType>(seriestype);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("SeriesType"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("SeriesType");

                if (defaultValue is SeasonalAdjustmentSeriesType defaultValueCast)
                {
                    SeriesType = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    // A non-null default of another type, such as a string, is converted. The
                    // converter, not this code, decides whether the conversion succeeds.
                    SeriesType = __converter.ChangeType<SeasonalAdjustmentSeriesType>(defaultValue);
                }
            }
            else
            {
                // Auto matches the attribute Default, so an empty store yields Auto unless a
                // default is registered.
                SeriesType = SeasonalAdjustmentSeriesType.Auto;
            }

            // HolidayType is a string. A stored string is used directly, and any other non-null
            // object is converted to string through __converter.
            var holidayType = __store.GetPropertyObject("HolidayType");
            if (holidayType != null)
            {
                if (holidayType is string castHoliday)
                {
                    HolidayType = castHoliday;
                }
                else
                {
                    HolidayType = __converter.ChangeType<string>(holidayType);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("HolidayType"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("HolidayType");

                if (defaultValue is string defaultValueCast)
                {
                    HolidayType = defaultValueCast;
                }
                else
                {
                    // Unlike the enum and bool properties, a null registered default for a string
                    // is assigned explicitly, so HolidayType becomes null rather than keeping its
                    // old value.
                    if (defaultValue != null)
                    {
                        HolidayType = __converter.ChangeType<string>(defaultValue);
                    }
                    else
                    {
                        HolidayType = null;
                    }
                }
            }
            else
            {
                // An empty string, not null, is the final fallback. That means null appears only
                // when a registered default is null.
                HolidayType = "";
            }

            // Worked cases for UseARIMA. A store holding a boxed false gives false directly. A
            // store holding the text "false" goes through ChangeType<bool>. No store entry and no
            // IPropertyDefault gives true. A registered default of null keeps the previous value.
            var useARIMA = __store.GetPropertyObject("UseARIMA");
            if (useARIMA != null)
            {
                if (useARIMA is bool castUseARIMA)
                {
                    UseARIMA = castUseARIMA;
                }
                else
                {
                    UseARIMA = __converter.ChangeType<bool>(useARIMA);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseARIMA"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("UseARIMA");

                if (defaultValue is bool defaultValueCast)
                {
                    UseARIMA = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    UseARIMA = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                // True matches both the field initializer and the attribute Default.
                UseARIMA = true;
            }

            // Trading day detection uses the same bool pattern as UseARIMA, and its fallback is
            // true.
            var useTradingDayDetection = __store.GetPropertyObject("UseTradingDayDetection");
            if (useTradingDayDetection != null)
            {
                if (useTradingDayDetection is bool castUseTradingDayDetection)
                {
                    UseTradingDayDetection = castUseTradingDayDetection;
                }
                else
                {
                    UseTradingDayDetection = __converter.ChangeType<bool>(useTradingDayDetection);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseTradingDayDetection"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("UseTradingDayDetection");

                if (defaultValue is bool defaultValueCast)
                {
                    UseTradingDayDetection = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    UseTradingDayDetection = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                // The fallback is true, as in the attribute.
                UseTradingDayDetection = true;
            }

            // Easter detection follows the bool pattern with a fallback of true.
            var useEasterDetection = __store.GetPropertyObject("UseEasterDetection");
            if (useEasterDetection != null)
            {
                if (useEasterDetection is bool castUseEasterDetection)
                {
                    UseEasterDetection = castUseEasterDetection;
                }
                else
                {
                    UseEasterDetection = __converter.ChangeType<bool>(useEasterDetection);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseEasterDetection"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("UseEasterDetection");

                if (defaultValue is bool defaultValueCast)
                {
                    UseEasterDetection = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    UseEasterDetection = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                UseEasterDetection = true;
            }

            // Every assignment to UseConstantRegression in this block goes through its
            // hand-written setter. Loading therefore always raises a change notification for it,
            // whichever tier supplies the value.
            var useConstantRegression = __store.GetPropertyObject("UseConstantRegression");
            if (useConstantRegression != null)
            {
                if (useConstantRegression is bool castUseConstantRegression)
                {
                    UseConstantRegression = castUseConstantRegression;
                }
                else
                {
                    UseConstantRegression = __converter.ChangeType<bool>(useConstantRegression);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseConstantRegression"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("UseConstantRegression");

                if (defaultValue is bool defaultValueCast)
                {
                    UseConstantRegression = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    UseConstantRegression = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                // False matches the attribute Default and the uninitialized field.
                UseConstantRegression = false;
            }

            // The conditional flag follows the bool pattern, and its fallback is true.
            var isConditional = __store.GetPropertyObject("IsConditional");
            if (isConditional != null)
            {
                if (isConditional is bool castIsConditional)
                {
                    IsConditional = castIsConditional;
                }
                else
                {
                    IsConditional = __converter.ChangeType<bool>(isConditional);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("IsConditional"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("IsConditional");

                if (defaultValue is bool defaultValueCast)
                {
                    IsConditional = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    IsConditional = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                IsConditional = true;
            }

            // The local is named seasonalAdjustmentTrend, but the key it reads is
            // "CalculateTrend". Change the string literal, not the local name, if the property is
            // renamed.
            var seasonalAdjustmentTrend = __store.GetPropertyObject("CalculateTrend");
            if (seasonalAdjustmentTrend != null)
            {
                if (seasonalAdjustmentTrend is bool castCalculateTrend)
                {
                    CalculateTrend = castCalculateTrend;
                }
                else
                {
                    CalculateTrend = __converter.ChangeType<bool>(seasonalAdjustmentTrend);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("CalculateTrend"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("CalculateTrend");

                if (defaultValue is bool defaultValueCast)
                {
                    CalculateTrend = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    CalculateTrend = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                // False is the fallback, so the trend is not calculated unless the store or a
                // registered default enables it.
                CalculateTrend = false;
            }

            // Output channel ids follow the string pattern. Unlike HolidayType, the final fallback
            // here is null, so an id that is absent everywhere ends up null.
            var seasonalTrendChannelId = __store.GetPropertyObject("SeasonalTrendChannelId");
            if (seasonalTrendChannelId != null)
            {
                if (seasonalTrendChannelId is string castSeasonalTrendChannelId)
                {
                    SeasonalTrendChannelId = castSeasonalTrendChannelId;
                }
                else
                {
                    SeasonalTrendChannelId = __converter.ChangeType<string>(seasonalTrendChannelId);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("SeasonalTrendChannelId"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("SeasonalTrendChannelId");

                if (defaultValue is string defaultValueCast)
                {
                    SeasonalTrendChannelId = defaultValueCast;
                }
                else
                {
                    if (defaultValue != null)
                    {
                        SeasonalTrendChannelId = __converter.ChangeType<string>(defaultValue);
                    }
                    else
                    {
                        // A null registered default assigns null explicitly, the same as the
                        // string handling for HolidayType.
                        SeasonalTrendChannelId = null;
                    }
                }
            }
            else
            {
                // Null, not empty, is the fallback for every channel id.
                SeasonalTrendChannelId = null;
            }

            // The seasonal component channel id is resolved the same way as the trend channel id.
            // Stored strings are used directly, and any other object goes through the converter.
            var seasonalComponentChannelId = __store.GetPropertyObject("SeasonalComponentChannelId");
            if (seasonalComponentChannelId != null)
            {
                if (seasonalComponentChannelId is string castSeasonalComponentChannelId)
                {
                    SeasonalComponentChannelId = castSeasonalComponentChannelId;
                }
                else
                {
                    SeasonalComponentChannelId = __converter.ChangeType<string>(seasonalComponentChannelId);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("SeasonalComponentChannelId"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("SeasonalComponentChannelId");

                if (defaultValue is string defaultValueCast)
                {
                    SeasonalComponentChannelId = defaultValueCast;
                }
                else
                {
                    if (defaultValue != null)
                    {
                        SeasonalComponentChannelId = __converter.ChangeType<string>(defaultValue);
                    }
                    else
                    {
                        SeasonalComponentChannelId = null;
                    }
                }
            }
            else
            {
                // With nothing stored or registered, the seasonal component id is null.
                SeasonalComponentChannelId = null;
            }

            // The irregular component channel id follows the same string pattern, and null is its
            // final fallback.
            var irregularComponentChannelId = __store.GetPropertyObject("IrregularComponentChannelId");
            if (irregularComponentChannelId != null)
            {
                if (irregularComponentChannelId is string castIrregularComponentChannelId)
                {
                    IrregularComponentChannelId = castIrregularComponentChannelId;
                }
                else
                {
                    IrregularComponentChannelId = __converter.ChangeType<string>(irregularComponentChannelId);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("IrregularComponentChannelId"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("IrregularComponentChannelId");

                if (defaultValue is string defaultValueCast)
                {
                    IrregularComponentChannelId = defaultValueCast;
                }
                else
                {
                    if (defaultValue != null)
                    {
                        IrregularComponentChannelId = __converter.ChangeType<string>(defaultValue);
                    }
                    else
                    {
                        IrregularComponentChannelId = null;
                    }
                }
            }
            else
            {
                // With nothing stored or registered, the irregular component id is null.
                IrregularComponentChannelId = null;
            }

            // The local name differs from the key, which is "CalculateSeasonalComponent". This
            // flag is resolved with the bool pattern and falls back to false.
            var seasonalAdjustmentComponent = __store.GetPropertyObject("CalculateSeasonalComponent");
            if (seasonalAdjustmentComponent != null)
            {
                if (seasonalAdjustmentComponent is bool castCalculateSeasonalComponent)
                {
                    CalculateSeasonalComponent = castCalculateSeasonalComponent;
                }
                else
                {
                    CalculateSeasonalComponent = __converter.ChangeType<bool>(seasonalAdjustmentComponent);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("CalculateSeasonalComponent"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("CalculateSeasonalComponent");

                if (defaultValue is bool defaultValueCast)
                {
                    CalculateSeasonalComponent = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    CalculateSeasonalComponent = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                CalculateSeasonalComponent = false;
            }

            // The local name differs from the key, which is "CalculateIrregularComponent". This
            // flag is resolved with the bool pattern and falls back to false.
            var irregularComponentcalculate = __store.GetPropertyObject("CalculateIrregularComponent");
            if (irregularComponentcalculate != null)
            {
                if (irregularComponentcalculate is bool castCalculateIrregularComponent)
                {
                    CalculateIrregularComponent = castCalculateIrregularComponent;
                }
                else
                {
                    CalculateIrregularComponent = __converter.ChangeType<bool>(irregularComponentcalculate);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("CalculateIrregularComponent"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("CalculateIrregularComponent");

                if (defaultValue is bool defaultValueCast)
                {
                    CalculateIrregularComponent = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    CalculateIrregularComponent = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                CalculateIrregularComponent = false;
            }

            // Outlier detection is the last property loaded. Once it is resolved, the method calls
            // DoneSettingPropertiesFromSet, but only if the instance implements
            // IManuscriptPropertiesState, so that call follows every assignment.
            var useAutoDetectOutlier = __store.GetPropertyObject("UseAutoDetectOutlier");
            if (useAutoDetectOutlier != null)
            {
                if (useAutoDetectOutlier is bool castUseAutoDetectOutlier)
                {
                    UseAutoDetectOutlier = castUseAutoDetectOutlier;
                }
                else
                {
                    UseAutoDetectOutlier = __converter.ChangeType<bool>(useAutoDetectOutlier);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseAutoDetectOutlier"))
            {
                var defaultValue = propertyDefault.GetDefaultValue("UseAutoDetectOutlier");

                if (defaultValue is bool defaultValueCast)
                {
                    UseAutoDetectOutlier = defaultValueCast;
                }
                else if (defaultValue != null)
                {
                    UseAutoDetectOutlier = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                // True is the fallback, matching the field initializer, so outlier search stays on
                // unless it is explicitly turned off.
                UseAutoDetectOutlier = true;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
