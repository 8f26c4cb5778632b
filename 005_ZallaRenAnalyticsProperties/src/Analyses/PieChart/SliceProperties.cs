/*
 * Holds the settings of one slice and moves them between a keyed property store, document
 * variables and other SliceProperties objects. LoadRecordFromStoreGenerated fills properties from
 * the store. For each one it falls back to an IPropertyDefault value and then to a fixed default.
 * ApplyVariablesGenerated is registered by the static constructor and replaces store entries whose
 * companion *Source string names a variable. ApplyTo copies everything, or a filtered subset, onto
 * a target. Presentation values such as Index, Value and LegendText travel only through ApplyTo.
 * Label and InsideLabel are nested records handled recursively, while the two gradient colors are
 * rebuilt as fresh objects.
 */
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Collections;

#pragma warning disable SA1503
#pragma warning disable CS1591
#pragma warning disable SA1649 // File name should match first type name
#pragma warning disable SA1402 // File may only contain a single type

namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
#region SliceProperties

    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class SliceProperties : ChannelPropertiesBase, IOrderedChannelProperties, IChannelItem, ISliceTemplate, ICalendarIndexItem, IGeneratedApplyProperties<SliceProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Starts at PointInTime.Empty, so the getter returns a non-null value until something
        /// assigns the property. LoadRecordFromStoreGenerated can still assign null when an
        /// IPropertyDefault default is null.
        /// </summary>
        PointInTime m_pointInTime = PointInTime.Empty;
        /// <summary>
        /// Index, Value and the two flags that follow are presentation state. No store key or
        /// variable source exists for them, so they keep whatever a caller or ApplyTo last set.
        /// </summary>
        int m_index;
        double m_value;
        bool m_isForecast;
        /// <summary>
        /// Legend text and its fallback are presentation values set from outside; CustomLegendText
        /// and LegendMode are the legend values that are loaded from the store.
        /// </summary>
        string m_legendText;
        string m_falllbackLegendText;
        TextMode m_legendMode;
        /// <summary>
        /// Initialised to empty, the same value the load falls back to when neither the store nor
        /// an IPropertyDefault supplies one.
        /// </summary>
        string m_customLegendText = string.Empty;
        LabelProperties m_label;
        LabelProperties m_insideLabel;
        /// <summary>
        /// Expression context is runtime data. It is excluded from JSON and never read from the
        /// store, so it only arrives through the setter or through ApplyTo.
        /// </summary>
        IExpressionContextData m_expressionContext;
        GraphStyleSource m_graphStyleSource;
        /// <summary>
        /// Starts from a default-constructed Color, unlike the two DarkRed colors below. Nothing in
        /// this class loads it, so it keeps that value until it is set or copied in by ApplyTo.
        /// </summary>
        GradientColor m_actualGradientColor = new GradientColor(new System.Windows.Media.Color());
        /// <summary>
        /// The DarkRed initial values match the Default text on the GradientColor and
        /// ForecastGradientColor attributes. They also matter at load time: when the store and the
        /// defaults yield no color object, the load skips the assignment and these initial objects
        /// remain.
        /// </summary>
        GradientColor m_gradientColor = new GradientColor(System.Windows.Media.Colors.DarkRed);
        GradientColor m_forecastGradientColor = new GradientColor(System.Windows.Media.Colors.DarkRed);
        /// <summary>
        /// Each border setting is a pair: a UseCustom flag and the value it goes with, plus a
        /// separate set of pairs for forecast slices. Both halves are stored, variable-bound and
        /// copied independently, and nothing in this class makes the value depend on the flag.
        /// </summary>
        bool m_useCustomBorderColor;
        /// <summary>
        /// Holds the struct default until a load runs. The Black default named on the property
        /// attribute is applied only by LoadRecordFromStoreGenerated.
        /// </summary>
        System.Windows.Media.Color m_borderColor;
        bool m_useCustomBorderWidth;
        /// <summary>
        /// Zero until loaded; the 2.0 named in the attribute is applied as the last fallback in
        /// LoadRecordFromStoreGenerated.
        /// </summary>
        double m_borderWidth;
        bool m_useCustomBorderDashStyle;
        LineDashStyle m_borderDashStyle;
        bool m_useCustomForecastBorderColor;
        System.Windows.Media.Color m_forecastBorderColor;
        bool m_useCustomForecastBorderWidth;
        double m_forecastBorderWidth;
        bool m_useCustomForecastBorderDashStyle;
        LineDashStyle m_forecastBorderDashStyle;
        /// <summary>
        /// IsNew is presentation state like IsForecast and has no store key.
        /// </summary>
        bool m_isNew;
        /// <summary>
        /// Starts empty, matching the load fallback for ValueId.
        /// </summary>
        string m_valueId = string.Empty;
        /// <summary>
        /// Backing field for UseCustomOffset; the lower-case o appears only in the field name,
        /// while the property and its store key are spelled UseCustomOffset.
        /// </summary>
        bool m_useCustomoffset;
        /// <summary>
        /// Zero here until a load runs; the load falls back to 30.0.
        /// </summary>
        double m_offset;
        bool m_isOffset;
        /// <summary>
        /// Link to another slice template, excluded from JSON and from the store. ApplyTo passes
        /// this value to the target's setter.
        /// </summary>
        ISliceTemplate m_sliceTemplate;

        /// <summary>
        /// Point in time loaded from the store; a variable named in PointInTimeSource can replace
        /// its stored value. The getter returns the field, and the setter routes through
        /// UpdateProperty with the property name, as every property in this block does.
        /// </summary>
        [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
        public PointInTime PointInTime
        {
            get { return this.m_pointInTime; }
            set
            {
                this.UpdateProperty(ref this.m_pointInTime, value, nameof(this.PointInTime));
            }
        }

        /// <summary>
        /// Value id is loaded as a string. A stored string is used as is, and any other stored type
        /// is passed through the converter.
        /// </summary>
        [ManuscriptProperty("Value id", Default = "", PersistOnlyWhenOtherChanges = true)]
        public string ValueId
        {
            get { return this.m_valueId; }
            set
            {
                this.UpdateProperty(ref this.m_valueId, value, nameof(this.ValueId));
            }
        }

        /// <summary>
        /// Index is presentation-only. It is absent from the store, from variables and from the
        /// load, and reaches another instance only through ApplyTo.
        /// </summary>
        [PresentationProperty]
        public int Index
        {
            get { return this.m_index; }
            set
            {
                this.UpdateProperty(ref this.m_index, value, nameof(this.Index));
            }
        }

        /// <summary>
        /// Numeric value of the slice, set by callers. The load leaves it untouched, so reloading a
        /// slice from its store keeps the current Value.
        /// </summary>
        [PresentationProperty]
        public double Value
        {
            get { return this.m_value; }
            set
            {
                this.UpdateProperty(ref this.m_value, value, nameof(this.Value));
            }
        }

        /// <summary>
        /// Forecast flag, presentation-only. This class stores both the plain and the Forecast
        /// border and gradient settings and never chooses between them itself.
        /// </summary>
        [PresentationProperty]
        public bool IsForecast
        {
            get { return this.m_isForecast; }
            set
            {
                this.UpdateProperty(ref this.m_isForecast, value, nameof(this.IsForecast));
            }
        }

        /// <summary>
        /// Presentation flag with no store key; ApplyTo copies it like the other presentation
        /// values.
        /// </summary>
        [PresentationProperty]
        public bool IsNew
        {
            get { return this.m_isNew; }
            set
            {
                this.UpdateProperty(ref this.m_isNew, value, nameof(this.IsNew));
            }
        }

        /// <summary>
        /// Legend mode defaults to TextMode.Default both in the attribute and in the load fallback.
        /// Because TextMode is a value type, a null IPropertyDefault value leaves the current mode
        /// unchanged instead of clearing it.
        /// </summary>
        [ManuscriptProperty("Legend mode", Default = TextMode.Default)]
        public TextMode LegendMode
        {
            get { return this.m_legendMode; }
            set
            {
                this.UpdateProperty(ref this.m_legendMode, value, nameof(this.LegendMode));
            }
        }

        /// <summary>
        /// Legend text is set from outside and is neither loaded nor variable-bound; only ApplyTo
        /// moves it between instances.
        /// </summary>
        [PresentationProperty]
        public string LegendText
        {
            get { return this.m_legendText; }
            set
            {
                this.UpdateProperty(ref this.m_legendText, value, nameof(this.LegendText));
            }
        }

        /// <summary>
        /// Backed by m_falllbackLegendText; like LegendText, it is presentation-only.
        /// </summary>
        [PresentationProperty]
        public string FallbackLegendText
        {
            get { return this.m_falllbackLegendText; }
            set
            {
                this.UpdateProperty(ref this.m_falllbackLegendText, value, nameof(this.FallbackLegendText));
            }
        }

        /// <summary>
        /// Custom legend text is loaded from the store and can be bound through
        /// CustomLegendTextSource. A null IPropertyDefault value sets it to null, whereas having no
        /// default at all makes it empty.
        /// </summary>
        [ManuscriptProperty("Custom legend text", Default = "")]
        public string CustomLegendText
        {
            get { return this.m_customLegendText; }
            set
            {
                this.UpdateProperty(ref this.m_customLegendText, value, nameof(this.CustomLegendText));
            }
        }

        /// <summary>
        /// Nested label record. The load fills an existing Label in place and only asks the factory
        /// for a new one when it is null. ApplyTo throws if the source's Label is null, so a source
        /// needs both labels set before it can be copied without a filter.
        /// </summary>
        [ManuscriptNestedProperty]
        public LabelProperties Label
        {
            get { return this.m_label; }
            set
            {
                this.UpdateProperty(ref this.m_label, value, nameof(this.Label));
            }
        }

        /// <summary>
        /// Second nested label, handled like Label in loading, variable application and ApplyTo,
        /// but under the key InsideLabel.
        /// </summary>
        [ManuscriptNestedProperty]
        public LabelProperties InsideLabel
        {
            get { return this.m_insideLabel; }
            set
            {
                this.UpdateProperty(ref this.m_insideLabel, value, nameof(this.InsideLabel));
            }
        }

        /// <summary>
        /// Excluded from JSON and never stored, yet ApplyTo still copies it whenever the filter
        /// allows.
        /// </summary>
        [PresentationProperty, JsonIgnore]
        public IExpressionContextData ExpressionContext
        {
            get { return this.m_expressionContext; }
            set
            {
                this.UpdateProperty(ref this.m_expressionContext, value, nameof(this.ExpressionContext));
            }
        }

        /// <summary>
        /// Chooses the style source, with Automatic as the default. Its own variable binding lives
        /// in GraphStyleSourceSource; the doubled suffix comes from appending Source to the
        /// property name.
        /// </summary>
        [ManuscriptProperty("Slice style source", Default = GraphStyleSource.Automatic)]
        public GraphStyleSource GraphStyleSource
        {
            get
            {
                return this.m_graphStyleSource;
            }
            set
            {
                this.UpdateProperty(ref this.m_graphStyleSource, value, nameof(this.GraphStyleSource));
            }
        }

        /// <summary>
        /// Presentation color with no store key and no variable source. ApplyTo assigns it
        /// directly, unlike GradientColor and ForecastGradientColor, which are rebuilt.
        /// </summary>
        [PresentationProperty]
        public GradientColor ActualGradientColor
        {
            get { return this.m_actualGradientColor; }
            set
            {
                this.UpdateProperty(ref this.m_actualGradientColor, value, nameof(this.ActualGradientColor));
            }
        }

        /// <summary>
        /// A nested property treated as a value type. The load builds it from a nested store tree,
        /// and variables write into that nested tree. ApplyTo assigns a freshly built instance
        /// instead of editing the target's object.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        public GradientColor GradientColor
        {
            get { return this.m_gradientColor; }
            set
            {
                this.UpdateProperty(ref this.m_gradientColor, value, nameof(this.GradientColor));
            }
        }

        /// <summary>
        /// Forecast twin of GradientColor, with the same DarkRed default and the same nested-store
        /// handling, keyed ForecastGradientColor.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        public GradientColor ForecastGradientColor
        {
            get { return this.m_forecastGradientColor; }
            set
            {
                this.UpdateProperty(ref this.m_forecastGradientColor, value, nameof(this.ForecastGradientColor));
            }
        }

        /// <summary>
        /// Flag stored under its own name, which nameof also supplies as the attribute text; it
        /// defaults to false.
        /// </summary>
        [ManuscriptProperty(nameof(UseCustomBorderColor), Default = false)]
        public bool UseCustomBorderColor
        {
            get { return this.m_useCustomBorderColor; }
            set
            {
                this.UpdateProperty(ref this.m_useCustomBorderColor, value, nameof(this.UseCustomBorderColor));
            }
        }

        /// <summary>
        /// Border color, default Black. The load builds that fallback by passing the text Black to
        /// the converter, so the converter has to understand color names.
        /// </summary>
        [ManuscriptProperty("Graph border color", Default = "Black", IsStyle = true)]
        public System.Windows.Media.Color BorderColor
        {
            get { return this.m_borderColor; }
            set
            {
                this.UpdateProperty(ref this.m_borderColor, value, nameof(this.BorderColor));
            }
        }

        /// <summary>
        /// Flag paired with BorderWidth; false by default, and loaded, bound and copied separately
        /// from the width.
        /// </summary>
        [ManuscriptProperty(nameof(UseCustomBorderWidth), Default = false)]
        public bool UseCustomBorderWidth
        {
            get { return this.m_useCustomBorderWidth; }
            set
            {
                this.UpdateProperty(ref this.m_useCustomBorderWidth, value, nameof(this.UseCustomBorderWidth));
            }
        }

        /// <summary>
        /// Border width with a 2.0 default. A stored value that is not a double goes through the
        /// converter.
        /// </summary>
        [ManuscriptProperty("Border width", Default = 2.0, IsStyle = true)]
        public double BorderWidth
        {
            get { return this.m_borderWidth; }
            set
            {
                this.UpdateProperty(ref this.m_borderWidth, value, nameof(this.BorderWidth));
            }
        }

        /// <summary>
        /// Flag paired with BorderDashStyle, false by default.
        /// </summary>
        [ManuscriptProperty(nameof(UseCustomBorderDashStyle), Default = false)]
        public bool UseCustomBorderDashStyle
        {
            get { return this.m_useCustomBorderDashStyle; }
            set
            {
                this.UpdateProperty(ref this.m_useCustomBorderDashStyle, value, nameof(this.UseCustomBorderDashStyle));
            }
        }

        /// <summary>
        /// Dash style of the border, Solid by default.
        /// </summary>
        [ManuscriptProperty("Border style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle BorderDashStyle
        {
            get { return this.m_borderDashStyle; }
            set
            {
                this.UpdateProperty(ref this.m_borderDashStyle, value, nameof(this.BorderDashStyle));
            }
        }

        /// <summary>
        /// Forecast counterpart of UseCustomBorderColor, false by default.
        /// </summary>
        [ManuscriptProperty(nameof(UseCustomForecastBorderColor), Default = false)]
        public bool UseCustomForecastBorderColor
        {
            get { return this.m_useCustomForecastBorderColor; }
            set
            {
                this.UpdateProperty(ref this.m_useCustomForecastBorderColor, value, nameof(this.UseCustomForecastBorderColor));
            }
        }

        /// <summary>
        /// Forecast border color. As with BorderColor, its fallback is the text Black passed
        /// through the converter.
        /// </summary>
        [ManuscriptProperty("Graph forecast border color", Default = "Black", IsStyle = true)]
        public System.Windows.Media.Color ForecastBorderColor
        {
            get { return this.m_forecastBorderColor; }
            set
            {
                this.UpdateProperty(ref this.m_forecastBorderColor, value, nameof(this.ForecastBorderColor));
            }
        }

        /// <summary>
        /// Forecast counterpart of UseCustomBorderWidth.
        /// </summary>
        [ManuscriptProperty(nameof(UseCustomForecastBorderWidth), Default = false)]
        public bool UseCustomForecastBorderWidth
        {
            get { return this.m_useCustomForecastBorderWidth; }
            set
            {
                this.UpdateProperty(ref this.m_useCustomForecastBorderWidth, value, nameof(this.UseCustomForecastBorderWidth));
            }
        }

        /// <summary>
        /// Forecast border width, 2.0 by default.
        /// </summary>
        [ManuscriptProperty("Forecast border width", Default = 2.0, IsStyle = true)]
        public double ForecastBorderWidth
        {
            get { return this.m_forecastBorderWidth; }
            set
            {
                this.UpdateProperty(ref this.m_forecastBorderWidth, value, nameof(this.ForecastBorderWidth));
            }
        }

        /// <summary>
        /// Forecast counterpart of UseCustomBorderDashStyle.
        /// </summary>
        [ManuscriptProperty(nameof(UseCustomForecastBorderDashStyle), Default = false)]
        public bool UseCustomForecastBorderDashStyle
        {
            get { return this.m_useCustomForecastBorderDashStyle; }
            set
            {
                this.UpdateProperty(ref this.m_useCustomForecastBorderDashStyle, value, nameof(this.UseCustomForecastBorderDashStyle));
            }
        }

        /// <summary>
        /// Forecast dash style, Solid by default.
        /// </summary>
        [ManuscriptProperty("Forecast border style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle ForecastBorderDashStyle
        {
            get { return this.m_forecastBorderDashStyle; }
            set
            {
                this.UpdateProperty(ref this.m_forecastBorderDashStyle, value, nameof(this.ForecastBorderDashStyle));
            }
        }

        /// <summary>
        /// Offset flag stored under the key UseCustomOffset, false by default.
        /// </summary>
        [ManuscriptProperty("Use custom offset", Default = false)]
        public bool UseCustomOffset
        {
            get { return this.m_useCustomoffset; }
            set
            {
                this.UpdateProperty(ref this.m_useCustomoffset, value, nameof(this.UseCustomOffset));
            }
        }

        /// <summary>
        /// Offset amount with a 30.0 default that is applied at load time; the field itself starts
        /// at zero.
        /// </summary>
        [ManuscriptProperty("Offset", Default = 30.0)]
        public double Offset
        {
            get { return this.m_offset; }
            set
            {
                this.UpdateProperty(ref this.m_offset, value, nameof(this.Offset));
            }
        }

        /// <summary>
        /// IsOffset is a stored flag separate from UseCustomOffset and Offset. All three are
        /// loaded, bound and copied independently.
        /// </summary>
        [ManuscriptProperty("Is offset", Default = false)]
        public bool IsOffset
        {
            get { return this.m_isOffset; }
            set
            {
                this.UpdateProperty(ref this.m_isOffset, value, nameof(this.IsOffset));
            }
        }

        /// <summary>
        /// Runtime link to a slice template, excluded from JSON and from the store.
        /// </summary>
        [PresentationProperty, JsonIgnore]
        public ISliceTemplate SliceTemplate
        {
            get { return this.m_sliceTemplate; }
            set
            {
                this.UpdateProperty(ref this.m_sliceTemplate, value, nameof(this.SliceTemplate));
            }
        }

        /// <summary>
        /// Registers ApplyVariablesGenerated with ManuscriptUtilities under the SliceProperties
        /// type. Because this runs in the static constructor, the registration exists before any
        /// SliceProperties instance is created.
        /// </summary>
        static SliceProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SliceProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Non-generic entry point. It casts target to SliceProperties, so passing any other type
        /// throws InvalidCastException, and then forwards to ApplyTo with the same factory and
        /// filter.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) =>
            ApplyTo((SliceProperties)target, recordFactory, filter);

        /// <summary>
        /// Copies values onto target in three stages: scalar and presentation properties, then the
        /// *Source binding strings, then the four nested records. A null filter copies everything;
        /// otherwise a property is copied only when filter(this, name) returns true. recordFactory
        /// is called when a nested label target is missing and on every gradient-color copy the
        /// filter allows, so it must be non-null in those cases.
        /// </summary>
        public virtual void ApplyTo(SliceProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before anything is written.
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // The filter receives this source object and the property name. For example, a filter
            // returning true only for "Value" leaves every other target property untouched,
            // including the nested labels and colors.
            if (filter == null || filter(this, "PointInTime"))
                target.PointInTime = this.PointInTime;
            if (filter == null || filter(this, "ValueId"))
                target.ValueId = this.ValueId;
            if (filter == null || filter(this, "Index"))
                target.Index = this.Index;
            if (filter == null || filter(this, "Value"))
                target.Value = this.Value;
            if (filter == null || filter(this, "IsForecast"))
                target.IsForecast = this.IsForecast;
            if (filter == null || filter(this, "IsNew"))
                target.IsNew = this.IsNew;
            if (filter == null || filter(this, "LegendMode"))
                target.LegendMode = this.LegendMode;
            if (filter == null || filter(this, "LegendText"))
                target.LegendText = this.LegendText;
            if (filter == null || filter(this, "FallbackLegendText"))
                target.FallbackLegendText = this.FallbackLegendText;
            if (filter == null || filter(this, "CustomLegendText"))
                target.CustomLegendText = this.CustomLegendText;
            // Copied even though ExpressionContext is excluded from JSON; the filter is the only
            // way to skip it.
            if (filter == null || filter(this, "ExpressionContext"))
                target.ExpressionContext = this.ExpressionContext;
            // From here the names come from nameof, which yields the same plain property names as
            // the string literals above, so one filter serves both.
            if (filter == null || filter(this, nameof(GraphStyleSource)))
                target.GraphStyleSource = this.GraphStyleSource;
            // ActualGradientColor is assigned directly, not rebuilt like the gradient colors
            // further down.
            if (filter == null || filter(this, nameof(ActualGradientColor)))
                target.ActualGradientColor = this.ActualGradientColor;
            if (filter == null || filter(this, nameof(UseCustomBorderColor)))
                target.UseCustomBorderColor = this.UseCustomBorderColor;
            if (filter == null || filter(this, nameof(BorderColor)))
                target.BorderColor = this.BorderColor;
            if (filter == null || filter(this, nameof(UseCustomBorderWidth)))
                target.UseCustomBorderWidth = this.UseCustomBorderWidth;
            if (filter == null || filter(this, nameof(BorderWidth)))
                target.BorderWidth = this.BorderWidth;
            if (filter == null || filter(this, nameof(UseCustomBorderDashStyle)))
                target.UseCustomBorderDashStyle = this.UseCustomBorderDashStyle;
            if (filter == null || filter(this, nameof(BorderDashStyle)))
                target.BorderDashStyle = this.BorderDashStyle;
            if (filter == null || filter(this, nameof(UseCustomForecastBorderColor)))
                target.UseCustomForecastBorderColor = this.UseCustomForecastBorderColor;
            if (filter == null || filter(this, nameof(ForecastBorderColor)))
                target.ForecastBorderColor = this.ForecastBorderColor;
            if (filter == null || filter(this, nameof(UseCustomForecastBorderWidth)))
                target.UseCustomForecastBorderWidth = this.UseCustomForecastBorderWidth;
            if (filter == null || filter(this, nameof(ForecastBorderWidth)))
                target.ForecastBorderWidth = this.ForecastBorderWidth;
            if (filter == null || filter(this, nameof(UseCustomForecastBorderDashStyle)))
                target.UseCustomForecastBorderDashStyle = this.UseCustomForecastBorderDashStyle;
            if (filter == null || filter(this, nameof(ForecastBorderDashStyle)))
                target.ForecastBorderDashStyle = this.ForecastBorderDashStyle;
            if (filter == null || filter(this, nameof(UseCustomOffset)))
                target.UseCustomOffset = this.UseCustomOffset;
            if (filter == null || filter(this, nameof(Offset)))
                target.Offset = this.Offset;
            if (filter == null || filter(this, nameof(IsOffset)))
                target.IsOffset = this.IsOffset;
            // SliceTemplate goes to the target's setter like any scalar.
            if (filter == null || filter(this, nameof(SliceTemplate)))
                target.SliceTemplate = this.SliceTemplate;
            // The *Source binding strings are copied after the values. Each is filtered by its own
            // name, independent of the value it binds, so a binding can be copied while its value
            // is skipped.
            if (filter == null || filter(this, nameof(PointInTimeSource)))
                target.PointInTimeSource = this.PointInTimeSource;
            if (filter == null || filter(this, nameof(ValueIdSource)))
                target.ValueIdSource = this.ValueIdSource;
            if (filter == null || filter(this, nameof(LegendModeSource)))
                target.LegendModeSource = this.LegendModeSource;
            if (filter == null || filter(this, nameof(CustomLegendTextSource)))
                target.CustomLegendTextSource = this.CustomLegendTextSource;
            if (filter == null || filter(this, nameof(GraphStyleSourceSource)))
                target.GraphStyleSourceSource = this.GraphStyleSourceSource;
            if (filter == null || filter(this, nameof(GradientColorSource)))
                target.GradientColorSource = this.GradientColorSource;
            if (filter == null || filter(this, nameof(ForecastGradientColorSource)))
                target.ForecastGradientColorSource = this.ForecastGradientColorSource;
            if (filter == null || filter(this, nameof(UseCustomBorderColorSource)))
                target.UseCustomBorderColorSource = this.UseCustomBorderColorSource;
            if (filter == null || filter(this, nameof(BorderColorSource)))
                target.BorderColorSource = this.BorderColorSource;
            if (filter == null || filter(this, nameof(UseCustomBorderWidthSource)))
                target.UseCustomBorderWidthSource = this.UseCustomBorderWidthSource;
            if (filter == null || filter(this, nameof(BorderWidthSource)))
                target.BorderWidthSource = this.BorderWidthSource;
            if (filter == null || filter(this, nameof(UseCustomBorderDashStyleSource)))
                target.UseCustomBorderDashStyleSource = this.UseCustomBorderDashStyleSource;
            if (filter == null || filter(this, nameof(BorderDashStyleSource)))
                target.BorderDashStyleSource = this.BorderDashStyleSource;
            if (filter == null || filter(this, nameof(UseCustomForecastBorderColorSource)))
                target.UseCustomForecastBorderColorSource = this.UseCustomForecastBorderColorSource;
            if (filter == null || filter(this, nameof(ForecastBorderColorSource)))
                target.ForecastBorderColorSource = this.ForecastBorderColorSource;
            if (filter == null || filter(this, nameof(UseCustomForecastBorderWidthSource)))
                target.UseCustomForecastBorderWidthSource = this.UseCustomForecastBorderWidthSource;
            if (filter == null || filter(this, nameof(ForecastBorderWidthSource)))
                target.ForecastBorderWidthSource = this.ForecastBorderWidthSource;
            if (filter == null || filter(this, nameof(UseCustomForecastBorderDashStyleSource)))
                target.UseCustomForecastBorderDashStyleSource = this.UseCustomForecastBorderDashStyleSource;
            if (filter == null || filter(this, nameof(ForecastBorderDashStyleSource)))
                target.ForecastBorderDashStyleSource = this.ForecastBorderDashStyleSource;
            if (filter == null || filter(this, nameof(UseCustomOffsetSource)))
                target.UseCustomOffsetSource = this.UseCustomOffsetSource;
            if (filter == null || filter(this, nameof(OffsetSource)))
                target.OffsetSource = this.OffsetSource;
            if (filter == null || filter(this, nameof(IsOffsetSource)))
                target.IsOffsetSource = this.IsOffsetSource;

            // Nested Label: the source must have one, and the target's existing Label is reused. A
            // missing target Label is created first so the nested apply always has a destination.
            if (filter == null || filter(this, nameof(Label)))
            {
                // A null source Label throws ArgumentException here, after the scalar properties
                // and binding strings have already been written to target.
                var nested = this.Label ?? throw new ArgumentException("Nested property 'Label' in source must not be null.");

                var existingTarget = target.Label;
                if (existingTarget == null)
                {
                    // The factory receives the type, the key and the source label. If it returns
                    // null, a plain LabelProperties is used instead, and either way the new object
                    // is assigned to target before being filled.
                    existingTarget = (LabelProperties)recordFactory.Create(typeof(LabelProperties), "Label", nested) ?? new LabelProperties();
                    target.Label = existingTarget;
                }

                // Passes the same factory and filter on to the nested apply from the source label
                // into the target label.
                ManuscriptUtilities.ApplyProperties2(nested, existingTarget, recordFactory, filter);
            }
            // InsideLabel follows the same steps as Label under its own key, including the
            // exception when the source has none.
            if (filter == null || filter(this, nameof(InsideLabel)))
            {
                var nested = this.InsideLabel ?? throw new ArgumentException("Nested property 'InsideLabel' in source must not be null.");

                var existingTarget = target.InsideLabel;
                if (existingTarget == null)
                {
                    existingTarget = (LabelProperties)recordFactory.Create(typeof(LabelProperties), "InsideLabel", nested) ?? new LabelProperties();
                    target.InsideLabel = existingTarget;
                }

                ManuscriptUtilities.ApplyProperties2(nested, existingTarget, recordFactory, filter);
            }

            // Gradient colors are rebuilt rather than edited. A new instance comes from the
            // factory or the parameterless constructor, is filled from the source, and then
            // replaces the target's color.
            if (filter == null || filter(this, nameof(GradientColor)))
            {
                var nested = this.GradientColor ?? throw new ArgumentException("Nested property 'GradientColor' in source must not be null.");

                var existingTarget = target.GradientColor;
                // Unlike the labels, the factory is called on every copy, whatever the target
                // already holds.
                var newValue = (GradientColor)recordFactory.Create(typeof(GradientColor), "GradientColor", nested) ?? new GradientColor();
                if (newValue == null)
                    throw new InvalidOperationException("Could not create nested value for GradientColor");

                ManuscriptUtilities.ApplyProperties2(nested, newValue, recordFactory, filter);
                // Assignment happens only after the nested apply, so the target's property is set
                // to a color that is already filled.
                target.GradientColor = newValue;
            }
            // Same rebuild for the forecast gradient color under the key ForecastGradientColor.
            if (filter == null || filter(this, nameof(ForecastGradientColor)))
            {
                var nested = this.ForecastGradientColor ?? throw new ArgumentException("Nested property 'ForecastGradientColor' in source must not be null.");

                var existingTarget = target.ForecastGradientColor;
                var newValue = (GradientColor)recordFactory.Create(typeof(GradientColor), "ForecastGradientColor", nested) ?? new GradientColor();
                if (newValue == null)
                    throw new InvalidOperationException("Could not create nested value for ForecastGradientColor");

                ManuscriptUtilities.ApplyProperties2(nested, newValue, recordFactory, filter);
                target.ForecastGradientColor = newValue;
            }
        }

        /// <summary>
        /// Resolves variable bindings inside a store. Nested labels are processed first and written
        /// back. Then, for each *Source entry beginning with Variable and a backslash, the variable
        /// is looked up by the full source string, converted to the property's type and stored
        /// under the target key. A source naming an unknown variable is cleared to null. Other
        /// sources, and variables yielding null, leave the store as it is.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Labels go first: ApplyVariables is called on each nested store with the
            // LabelProperties type, so variables inside each label are resolved before this
            // level's own entries.
            if (__store.TryGetNestedProperty("Label", out ManuscriptPropertiesBase nestedPropertyToApply_0))
            {
                nestedPropertyToApply_0.ApplyVariables(typeof(LabelProperties), __variables, __converter);
                // The nested store's tree is stored back under the same key so that the parent
                // entry reflects the applied variables.
                __store.StoreProperty("Label", (ImmutableSearchTree<string, object>)nestedPropertyToApply_0.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("InsideLabel", out ManuscriptPropertiesBase nestedPropertyToApply_1))
            {
                nestedPropertyToApply_1.ApplyVariables(typeof(LabelProperties), __variables, __converter);
                __store.StoreProperty("InsideLabel", (ImmutableSearchTree<string, object>)nestedPropertyToApply_1.ManuscriptPropertyStore);
            }

            // Binding strings are read as strings; a null result means there is no binding to
            // resolve.
            var __varSourceName_PointInTime = __store.GetProperty<string>("PointInTimeSource");
            // Only sources starting with Variable and a backslash count as variable references;
            // the comparison is ordinal and so case-sensitive. Any other text is left alone, and
            // the whole string, prefix included, is the dictionary key.
            if (__varSourceName_PointInTime != null && __varSourceName_PointInTime.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                // A binding to a variable missing from the dictionary is dropped by nulling the
                // source entry; the stored PointInTime itself is kept.
                if (!__variables.TryGetValue(__varSourceName_PointInTime, out var variable))
                {
                    __store.StoreProperty("PointInTimeSource", null);
                }
                else
                {
                    // The variable is asked for a value of the property's type. Null means there
                    // is no usable value and leaves both the source and the target entry
                    // unchanged.
                    var variableValue = variable.ValueFromField(typeof(global::ZallaRen.Common.Entities.PointInTime));
                    if (variableValue != null)
                    {
                        // A value of another type goes through the converter; a value already of
                        // the right type is stored unchanged.
                        if (!(variableValue is global::ZallaRen.Common.Entities.PointInTime))
                            variableValue = __converter.ChangeType(typeof(global::ZallaRen.Common.Entities.PointInTime), variableValue);
                        // Overwrites the PointInTime entry, so anything reading PointInTime from
                        // this store afterwards gets the variable's value instead of the saved
                        // one.
                        __store.StoreProperty("PointInTime", variableValue);
                    }
                }
            }
            // ValueId follows the same steps, with string as the target type.
            var __varSourceName_ValueId = __store.GetProperty<string>("ValueIdSource");
            if (__varSourceName_ValueId != null && __varSourceName_ValueId.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_ValueId, out var variable))
                {
                    __store.StoreProperty("ValueIdSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(string));
                    if (variableValue != null)
                    {
                        if (!(variableValue is string))
                            variableValue = __converter.ChangeType(typeof(string), variableValue);
                        __store.StoreProperty("ValueId", variableValue);
                    }
                }
            }
            // LegendMode is resolved as a TextMode. A variable yielding a boxed TextMode is stored
            // directly, while a value of any other type, such as a string, is passed to the
            // converter first.
            var __varSourceName_LegendMode = __store.GetProperty<string>("LegendModeSource");
            if (__varSourceName_LegendMode != null && __varSourceName_LegendMode.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_LegendMode, out var variable))
                {
                    __store.StoreProperty("LegendModeSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode))
                            variableValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), variableValue);
                        __store.StoreProperty("LegendMode", variableValue);
                    }
                }
            }
            // CustomLegendText follows the same pattern as ValueId.
            var __varSourceName_CustomLegendText = __store.GetProperty<string>("CustomLegendTextSource");
            if (__varSourceName_CustomLegendText != null && __varSourceName_CustomLegendText.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_CustomLegendText, out var variable))
                {
                    __store.StoreProperty("CustomLegendTextSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(string));
                    if (variableValue != null)
                    {
                        if (!(variableValue is string))
                            variableValue = __converter.ChangeType(typeof(string), variableValue);
                        __store.StoreProperty("CustomLegendText", variableValue);
                    }
                }
            }
            // The binding for GraphStyleSource is read from the key GraphStyleSourceSource, and
            // the value goes back under GraphStyleSource.
            var __varSourceName_GraphStyleSource = __store.GetProperty<string>("GraphStyleSourceSource");
            if (__varSourceName_GraphStyleSource != null && __varSourceName_GraphStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_GraphStyleSource, out var variable))
                {
                    __store.StoreProperty("GraphStyleSourceSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource))
                            variableValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource), variableValue);
                        __store.StoreProperty("GraphStyleSource", variableValue);
                    }
                }
            }
            // Gradient colors differ from the scalar entries: their variable value is written into
            // a nested store rather than stored as a plain entry.
            var __varSourceName_GradientColorSource = __store.GetProperty<string>("GradientColorSource");
            if (__varSourceName_GradientColorSource != null && __varSourceName_GradientColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_GradientColorSource, out var variable))
                {
                    __store.StoreProperty("GradientColorSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
                            variableValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), variableValue);
                        // Gets the existing nested GradientColor store or creates one, then
                        // records the variable's color into it through the converter.
                        var store = __store.GetOrCreateNestedProperty("GradientColor");
                        store.StoreRecord(variableValue, __converter, null);
                        // Writes the nested tree back as the GradientColor entry, the same form
                        // the load reads when it casts this entry to a search tree.
                        __store.StoreProperty("GradientColor", (ImmutableSearchTree<string, object>)store.ManuscriptPropertyStore);
                    }
                }
            }
            // Forecast gradient color, with the same nested handling under the key
            // ForecastGradientColor.
            var __varSourceName_ForecastGradientColor = __store.GetProperty<string>("ForecastGradientColorSource");
            if (__varSourceName_ForecastGradientColor != null && __varSourceName_ForecastGradientColor.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_ForecastGradientColor, out var variable))
                {
                    __store.StoreProperty("ForecastGradientColorSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
                            variableValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), variableValue);
                        var store = __store.GetOrCreateNestedProperty("ForecastGradientColor");
                        store.StoreRecord(variableValue, __converter, null);
                        __store.StoreProperty("ForecastGradientColor", (ImmutableSearchTree<string, object>)store.ManuscriptPropertyStore);
                    }
                }
            }
            // The remaining entries are scalar: bool flags, colors, widths, dash styles and the
            // offset settings. Each is mapped from its *Source key to the property key.
            var __varSourceName_UseCustomBorderColor = __store.GetProperty<string>("UseCustomBorderColorSource");
            if (__varSourceName_UseCustomBorderColor != null && __varSourceName_UseCustomBorderColor.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_UseCustomBorderColor, out var variable))
                {
                    __store.StoreProperty("UseCustomBorderColorSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("UseCustomBorderColor", variableValue);
                    }
                }
            }
            // BorderColor goes through the converter when the variable does not yield a Color, for
            // example when it yields a color name string.
            var __varSourceName_BorderColor = __store.GetProperty<string>("BorderColorSource");
            if (__varSourceName_BorderColor != null && __varSourceName_BorderColor.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_BorderColor, out var variable))
                {
                    __store.StoreProperty("BorderColorSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::System.Windows.Media.Color));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::System.Windows.Media.Color))
                            variableValue = __converter.ChangeType(typeof(global::System.Windows.Media.Color), variableValue);
                        __store.StoreProperty("BorderColor", variableValue);
                    }
                }
            }
            var __varSourceName_UseCustomBorderWidth = __store.GetProperty<string>("UseCustomBorderWidthSource");
            if (__varSourceName_UseCustomBorderWidth != null && __varSourceName_UseCustomBorderWidth.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_UseCustomBorderWidth, out var variable))
                {
                    __store.StoreProperty("UseCustomBorderWidthSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("UseCustomBorderWidth", variableValue);
                    }
                }
            }
            // Example: if the variable yields the int 3, that is not a double, so
            // ChangeType(typeof(double), 3) runs and its result is stored as BorderWidth.
            var __varSourceName_BorderWidth = __store.GetProperty<string>("BorderWidthSource");
            if (__varSourceName_BorderWidth != null && __varSourceName_BorderWidth.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_BorderWidth, out var variable))
                {
                    __store.StoreProperty("BorderWidthSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(double));
                    if (variableValue != null)
                    {
                        if (!(variableValue is double))
                            variableValue = __converter.ChangeType(typeof(double), variableValue);
                        __store.StoreProperty("BorderWidth", variableValue);
                    }
                }
            }
            var __varSourceName_UseCustomBorderDashStyle = __store.GetProperty<string>("UseCustomBorderDashStyleSource");
            if (__varSourceName_UseCustomBorderDashStyle != null && __varSourceName_UseCustomBorderDashStyle.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_UseCustomBorderDashStyle, out var variable))
                {
                    __store.StoreProperty("UseCustomBorderDashStyleSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("UseCustomBorderDashStyle", variableValue);
                    }
                }
            }
            var __varSourceName_BorderDashStyle = __store.GetProperty<string>("BorderDashStyleSource");
            if (__varSourceName_BorderDashStyle != null && __varSourceName_BorderDashStyle.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_BorderDashStyle, out var variable))
                {
                    __store.StoreProperty("BorderDashStyleSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle))
                            variableValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), variableValue);
                        __store.StoreProperty("BorderDashStyle", variableValue);
                    }
                }
            }
            var __varSourceName_UseCustomForecastBorderColor = __store.GetProperty<string>("UseCustomForecastBorderColorSource");
            if (__varSourceName_UseCustomForecastBorderColor != null && __varSourceName_UseCustomForecastBorderColor.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_UseCustomForecastBorderColor, out var variable))
                {
                    __store.StoreProperty("UseCustomForecastBorderColorSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("UseCustomForecastBorderColor", variableValue);
                    }
                }
            }
            var __varSourceName_ForecastBorderColor = __store.GetProperty<string>("ForecastBorderColorSource");
            if (__varSourceName_ForecastBorderColor != null && __varSourceName_ForecastBorderColor.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_ForecastBorderColor, out var variable))
                {
                    __store.StoreProperty("ForecastBorderColorSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::System.Windows.Media.Color));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::System.Windows.Media.Color))
                            variableValue = __converter.ChangeType(typeof(global::System.Windows.Media.Color), variableValue);
                        __store.StoreProperty("ForecastBorderColor", variableValue);
                    }
                }
            }
            var __varSourceName_UseCustomForecastBorderWidth = __store.GetProperty<string>("UseCustomForecastBorderWidthSource");
            if (__varSourceName_UseCustomForecastBorderWidth != null && __varSourceName_UseCustomForecastBorderWidth.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_UseCustomForecastBorderWidth, out var variable))
                {
                    __store.StoreProperty("UseCustomForecastBorderWidthSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("UseCustomForecastBorderWidth", variableValue);
                    }
                }
            }
            var __varSourceName_ForecastBorderWidth = __store.GetProperty<string>("ForecastBorderWidthSource");
            if (__varSourceName_ForecastBorderWidth != null && __varSourceName_ForecastBorderWidth.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_ForecastBorderWidth, out var variable))
                {
                    __store.StoreProperty("ForecastBorderWidthSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(double));
                    if (variableValue != null)
                    {
                        if (!(variableValue is double))
                            variableValue = __converter.ChangeType(typeof(double), variableValue);
                        __store.StoreProperty("ForecastBorderWidth", variableValue);
                    }
                }
            }
            var __varSourceName_UseCustomForecastBorderDashStyle = __store.GetProperty<string>("UseCustomForecastBorderDashStyleSource");
            if (__varSourceName_UseCustomForecastBorderDashStyle != null && __varSourceName_UseCustomForecastBorderDashStyle.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_UseCustomForecastBorderDashStyle, out var variable))
                {
                    __store.StoreProperty("UseCustomForecastBorderDashStyleSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("UseCustomForecastBorderDashStyle", variableValue);
                    }
                }
            }
            var __varSourceName_ForecastBorderDashStyle = __store.GetProperty<string>("ForecastBorderDashStyleSource");
            if (__varSourceName_ForecastBorderDashStyle != null && __varSourceName_ForecastBorderDashStyle.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_ForecastBorderDashStyle, out var variable))
                {
                    __store.StoreProperty("ForecastBorderDashStyleSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle));
                    if (variableValue != null)
                    {
                        if (!(variableValue is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle))
                            variableValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), variableValue);
                        __store.StoreProperty("ForecastBorderDashStyle", variableValue);
                    }
                }
            }
            var __varSourceName_UseCustomOffset = __store.GetProperty<string>("UseCustomOffsetSource");
            if (__varSourceName_UseCustomOffset != null && __varSourceName_UseCustomOffset.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_UseCustomOffset, out var variable))
                {
                    __store.StoreProperty("UseCustomOffsetSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("UseCustomOffset", variableValue);
                    }
                }
            }
            // Example: when OffsetSource names a variable absent from the dictionary, OffsetSource
            // becomes null in the store and the Offset entry keeps its saved value.
            var __varSourceName_Offset = __store.GetProperty<string>("OffsetSource");
            if (__varSourceName_Offset != null && __varSourceName_Offset.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_Offset, out var variable))
                {
                    __store.StoreProperty("OffsetSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(double));
                    if (variableValue != null)
                    {
                        if (!(variableValue is double))
                            variableValue = __converter.ChangeType(typeof(double), variableValue);
                        __store.StoreProperty("Offset", variableValue);
                    }
                }
            }
            // IsOffset is the last binding resolved. A new bindable property only takes part if it
            // gets its own block in this method.
            var __varSourceName_IsOffset = __store.GetProperty<string>("IsOffsetSource");
            if (__varSourceName_IsOffset != null && __varSourceName_IsOffset.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(__varSourceName_IsOffset, out var variable))
                {
                    __store.StoreProperty("IsOffsetSource", null);
                }
                else
                {
                    var variableValue = variable.ValueFromField(typeof(bool));
                    if (variableValue != null)
                    {
                        if (!(variableValue is bool))
                            variableValue = __converter.ChangeType(typeof(bool), variableValue);
                        __store.StoreProperty("IsOffset", variableValue);
                    }
                }
            }
        }

        /// <summary>
        /// Interface entry point for loading; it forwards to the virtual method, so a subclass
        /// override also runs through this path.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory) =>
            LoadRecordFromStoreGenerated(__store, __converter, __factory);

        /// <summary>
        /// Fills properties from the store in a fixed order: the stored scalars, the two labels,
        /// the two gradient colors, then the *Source strings, and finally a completion signal. For
        /// a scalar the order of preference is the store value, then the IPropertyDefault default,
        /// then the fixed default from the attribute. Presentation properties are not touched.
        /// Converter exceptions are not caught and propagate to the caller.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // A non-null entry is used; a null result moves on to the default chain.
            var PointInTimeStore0 = __store.GetPropertyObject("PointInTime");
            if (PointInTimeStore0 != null)
            {
                // PointInTime is a reference type tested with as; a stored object of another type
                // is converted.
                var result = PointInTimeStore0 as global::ZallaRen.Common.Entities.PointInTime;
                if (result != null)
                    this.PointInTime = result;
                else
                    this.PointInTime = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(PointInTimeStore0);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("PointInTime"))
            {
                // The IPropertyDefault branch runs only when this instance implements that
                // interface, for example through a subclass, and its value wins over the fixed
                // default.
                var value = propertyDefaults.GetDefaultValue("PointInTime");
                if (value is global::ZallaRen.Common.Entities.PointInTime result)
                    this.PointInTime = result;
                else if (value != null)
                    this.PointInTime = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(value);
                else
                    this.PointInTime = null;
            }
            else
            {
                // The fixed fallback passes the attribute's empty Default text to the converter
                // rather than assigning PointInTime.Empty directly.
                this.PointInTime = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>("");
            }
            var ValueIdStore1 = __store.GetPropertyObject("ValueId");
            if (ValueIdStore1 != null)
            {
                var result = ValueIdStore1 as string;
                if (result != null)
                    this.ValueId = result;
                else
                    this.ValueId = __converter.ChangeType<string>(ValueIdStore1);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("ValueId"))
            {
                var value = propertyDefaults.GetDefaultValue("ValueId");
                // A null default clears ValueId to null, unlike the empty string used when no
                // default exists.
                if (value is string result)
                    this.ValueId = result;
                else if (value != null)
                    this.ValueId = __converter.ChangeType<string>(value);
                else
                    this.ValueId = null;
            }
            else
            {
                // ValueId falls back to the empty string, matching its field initializer.
                this.ValueId = "";
            }
            var LegendModeStore2 = __store.GetPropertyObject("LegendMode");
            if (LegendModeStore2 != null)
            {
                // Value types are tested with is and unboxed. A stored boxed TextMode is used
                // directly, and anything else, such as text, goes to the converter.
                if (LegendModeStore2 is global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode)
                {
                    var result = (global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode)LegendModeStore2;
                    this.LegendMode = result;
                }
                else
                    this.LegendMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(LegendModeStore2);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("LegendMode"))
            {
                var value = propertyDefaults.GetDefaultValue("LegendMode");
                // For value types a null default is skipped and the current value stays, whereas a
                // reference-typed property is set to null in that case.
                if (value is global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode result)
                    this.LegendMode = result;
                else if (value != null)
                    this.LegendMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(value);
            }
            else
            {
                // Fallback TextMode.Default matches the attribute.
                this.LegendMode = global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode.Default;
            }
            var CustomLegendTextStore3 = __store.GetPropertyObject("CustomLegendText");
            if (CustomLegendTextStore3 != null)
            {
                var result = CustomLegendTextStore3 as string;
                if (result != null)
                    this.CustomLegendText = result;
                else
                    this.CustomLegendText = __converter.ChangeType<string>(CustomLegendTextStore3);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("CustomLegendText"))
            {
                var value = propertyDefaults.GetDefaultValue("CustomLegendText");
                // As with ValueId, a null default makes CustomLegendText null rather than empty.
                if (value is string result)
                    this.CustomLegendText = result;
                else if (value != null)
                    this.CustomLegendText = __converter.ChangeType<string>(value);
                else
                    this.CustomLegendText = null;
            }
            else
            {
                this.CustomLegendText = "";
            }
            var GraphStyleSourceStore4 = __store.GetPropertyObject("GraphStyleSource");
            if (GraphStyleSourceStore4 != null)
            {
                if (GraphStyleSourceStore4 is global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource)
                {
                    var result = (global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource)GraphStyleSourceStore4;
                    this.GraphStyleSource = result;
                }
                else
                    this.GraphStyleSource = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>(GraphStyleSourceStore4);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("GraphStyleSource"))
            {
                var value = propertyDefaults.GetDefaultValue("GraphStyleSource");
                if (value is global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource result)
                    this.GraphStyleSource = result;
                else if (value != null)
                    this.GraphStyleSource = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>(value);
            }
            else
            {
                // GraphStyleSource falls back to Automatic, as the attribute states.
                this.GraphStyleSource = global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource.Automatic;
            }
            var UseCustomBorderColorStore5 = __store.GetPropertyObject("UseCustomBorderColor");
            if (UseCustomBorderColorStore5 != null)
            {
                // A boxed bool is used directly; any other stored form, such as a string, is
                // passed to the converter.
                if (UseCustomBorderColorStore5 is bool)
                {
                    var result = (bool)UseCustomBorderColorStore5;
                    this.UseCustomBorderColor = result;
                }
                else
                    this.UseCustomBorderColor = __converter.ChangeType<bool>(UseCustomBorderColorStore5);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("UseCustomBorderColor"))
            {
                var value = propertyDefaults.GetDefaultValue("UseCustomBorderColor");
                if (value is bool result)
                    this.UseCustomBorderColor = result;
                else if (value != null)
                    this.UseCustomBorderColor = __converter.ChangeType<bool>(value);
            }
            else
            {
                // Flags fall back to false, the attribute default. The same holds for every
                // UseCustom flag and for IsOffset below.
                this.UseCustomBorderColor = false;
            }
            var BorderColorStore6 = __store.GetPropertyObject("BorderColor");
            if (BorderColorStore6 != null)
            {
                if (BorderColorStore6 is global::System.Windows.Media.Color)
                {
                    var result = (global::System.Windows.Media.Color)BorderColorStore6;
                    this.BorderColor = result;
                }
                else
                    this.BorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(BorderColorStore6);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("BorderColor"))
            {
                var value = propertyDefaults.GetDefaultValue("BorderColor");
                if (value is global::System.Windows.Media.Color result)
                    this.BorderColor = result;
                else if (value != null)
                    this.BorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(value);
            }
            else
            {
                // The color fallback passes the text Black to the converter, so a converter that
                // cannot parse color names fails here even with an empty store.
                this.BorderColor = __converter.ChangeType<global::System.Windows.Media.Color>("Black");
            }
            var UseCustomBorderWidthStore7 = __store.GetPropertyObject("UseCustomBorderWidth");
            if (UseCustomBorderWidthStore7 != null)
            {
                if (UseCustomBorderWidthStore7 is bool)
                {
                    var result = (bool)UseCustomBorderWidthStore7;
                    this.UseCustomBorderWidth = result;
                }
                else
                    this.UseCustomBorderWidth = __converter.ChangeType<bool>(UseCustomBorderWidthStore7);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("UseCustomBorderWidth"))
            {
                var value = propertyDefaults.GetDefaultValue("UseCustomBorderWidth");
                if (value is bool result)
                    this.UseCustomBorderWidth = result;
                else if (value != null)
                    this.UseCustomBorderWidth = __converter.ChangeType<bool>(value);
            }
            else
            {
                this.UseCustomBorderWidth = false;
            }
            // Worked case: a stored boxed int 3 is not a double, so ChangeType<double> is asked to
            // produce the width. A stored boxed 3.0 is unboxed directly. No entry and no default
            // gives 2.0.
            var BorderWidthStore8 = __store.GetPropertyObject("BorderWidth");
            if (BorderWidthStore8 != null)
            {
                if (BorderWidthStore8 is double)
                {
                    var result = (double)BorderWidthStore8;
                    this.BorderWidth = result;
                }
                else
                    this.BorderWidth = __converter.ChangeType<double>(BorderWidthStore8);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("BorderWidth"))
            {
                var value = propertyDefaults.GetDefaultValue("BorderWidth");
                if (value is double result)
                    this.BorderWidth = result;
                else if (value != null)
                    this.BorderWidth = __converter.ChangeType<double>(value);
            }
            else
            {
                // Fallback width 2.0, as in the attribute.
                this.BorderWidth = 2.0;
            }
            var UseCustomBorderDashStyleStore9 = __store.GetPropertyObject("UseCustomBorderDashStyle");
            if (UseCustomBorderDashStyleStore9 != null)
            {
                if (UseCustomBorderDashStyleStore9 is bool)
                {
                    var result = (bool)UseCustomBorderDashStyleStore9;
                    this.UseCustomBorderDashStyle = result;
                }
                else
                    this.UseCustomBorderDashStyle = __converter.ChangeType<bool>(UseCustomBorderDashStyleStore9);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("UseCustomBorderDashStyle"))
            {
                var value = propertyDefaults.GetDefaultValue("UseCustomBorderDashStyle");
                if (value is bool result)
                    this.UseCustomBorderDashStyle = result;
                else if (value != null)
                    this.UseCustomBorderDashStyle = __converter.ChangeType<bool>(value);
            }
            else
            {
                this.UseCustomBorderDashStyle = false;
            }
            var BorderDashStyleStore10 = __store.GetPropertyObject("BorderDashStyle");
            if (BorderDashStyleStore10 != null)
            {
                if (BorderDashStyleStore10 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
                {
                    var result = (global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)BorderDashStyleStore10;
                    this.BorderDashStyle = result;
                }
                else
                    this.BorderDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(BorderDashStyleStore10);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("BorderDashStyle"))
            {
                var value = propertyDefaults.GetDefaultValue("BorderDashStyle");
                if (value is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle result)
                    this.BorderDashStyle = result;
                else if (value != null)
                    this.BorderDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(value);
            }
            else
            {
                // Dash styles fall back to Solid.
                this.BorderDashStyle = global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid;
            }
            var UseCustomForecastBorderColorStore11 = __store.GetPropertyObject("UseCustomForecastBorderColor");
            if (UseCustomForecastBorderColorStore11 != null)
            {
                if (UseCustomForecastBorderColorStore11 is bool)
                {
                    var result = (bool)UseCustomForecastBorderColorStore11;
                    this.UseCustomForecastBorderColor = result;
                }
                else
                    this.UseCustomForecastBorderColor = __converter.ChangeType<bool>(UseCustomForecastBorderColorStore11);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("UseCustomForecastBorderColor"))
            {
                var value = propertyDefaults.GetDefaultValue("UseCustomForecastBorderColor");
                if (value is bool result)
                    this.UseCustomForecastBorderColor = result;
                else if (value != null)
                    this.UseCustomForecastBorderColor = __converter.ChangeType<bool>(value);
            }
            else
            {
                this.UseCustomForecastBorderColor = false;
            }
            var ForecastBorderColorStore12 = __store.GetPropertyObject("ForecastBorderColor");
            if (ForecastBorderColorStore12 != null)
            {
                if (ForecastBorderColorStore12 is global::System.Windows.Media.Color)
                {
                    var result = (global::System.Windows.Media.Color)ForecastBorderColorStore12;
                    this.ForecastBorderColor = result;
                }
                else
                    this.ForecastBorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(ForecastBorderColorStore12);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("ForecastBorderColor"))
            {
                var value = propertyDefaults.GetDefaultValue("ForecastBorderColor");
                if (value is global::System.Windows.Media.Color result)
                    this.ForecastBorderColor = result;
                else if (value != null)
                    this.ForecastBorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(value);
            }
            else
            {
                // The forecast border color falls back to Black through the converter, like
                // BorderColor.
                this.ForecastBorderColor = __converter.ChangeType<global::System.Windows.Media.Color>("Black");
            }
            var UseCustomForecastBorderWidthStore13 = __store.GetPropertyObject("UseCustomForecastBorderWidth");
            if (UseCustomForecastBorderWidthStore13 != null)
            {
                if (UseCustomForecastBorderWidthStore13 is bool)
                {
                    var result = (bool)UseCustomForecastBorderWidthStore13;
                    this.UseCustomForecastBorderWidth = result;
                }
                else
                    this.UseCustomForecastBorderWidth = __converter.ChangeType<bool>(UseCustomForecastBorderWidthStore13);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("UseCustomForecastBorderWidth"))
            {
                var value = propertyDefaults.GetDefaultValue("UseCustomForecastBorderWidth");
                if (value is bool result)
                    this.UseCustomForecastBorderWidth = result;
                else if (value != null)
                    this.UseCustomForecastBorderWidth = __converter.ChangeType<bool>(value);
            }
            else
            {
                this.UseCustomForecastBorderWidth = false;
            }
            var ForecastBorderWidthStore14 = __store.GetPropertyObject("ForecastBorderWidth");
            if (ForecastBorderWidthStore14 != null)
            {
                if (ForecastBorderWidthStore14 is double)
                {
                    var result = (double)ForecastBorderWidthStore14;
                    this.ForecastBorderWidth = result;
                }
                else
                    this.ForecastBorderWidth = __converter.ChangeType<double>(ForecastBorderWidthStore14);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("ForecastBorderWidth"))
            {
                var value = propertyDefaults.GetDefaultValue("ForecastBorderWidth");
                if (value is double result)
                    this.ForecastBorderWidth = result;
                else if (value != null)
                    this.ForecastBorderWidth = __converter.ChangeType<double>(value);
            }
            else
            {
                // The forecast width falls back to 2.0.
                this.ForecastBorderWidth = 2.0;
            }
            var UseCustomForecastBorderDashStyleStore15 = __store.GetPropertyObject("UseCustomForecastBorderDashStyle");
            if (UseCustomForecastBorderDashStyleStore15 != null)
            {
                if (UseCustomForecastBorderDashStyleStore15 is bool)
                {
                    var result = (bool)UseCustomForecastBorderDashStyleStore15;
                    this.UseCustomForecastBorderDashStyle = result;
                }
                else
                    this.UseCustomForecastBorderDashStyle = __converter.ChangeType<bool>(UseCustomForecastBorderDashStyleStore15);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("UseCustomForecastBorderDashStyle"))
            {
                var value = propertyDefaults.GetDefaultValue("UseCustomForecastBorderDashStyle");
                if (value is bool result)
                    this.UseCustomForecastBorderDashStyle = result;
                else if (value != null)
                    this.UseCustomForecastBorderDashStyle = __converter.ChangeType<bool>(value);
            }
            else
            {
                this.UseCustomForecastBorderDashStyle = false;
            }
            var ForecastBorderDashStyleStore16 = __store.GetPropertyObject("ForecastBorderDashStyle");
            if (ForecastBorderDashStyleStore16 != null)
            {
                if (ForecastBorderDashStyleStore16 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
                {
                    var result = (global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)ForecastBorderDashStyleStore16;
                    this.ForecastBorderDashStyle = result;
                }
                else
                    this.ForecastBorderDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(ForecastBorderDashStyleStore16);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("ForecastBorderDashStyle"))
            {
                var value = propertyDefaults.GetDefaultValue("ForecastBorderDashStyle");
                if (value is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle result)
                    this.ForecastBorderDashStyle = result;
                else if (value != null)
                    this.ForecastBorderDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(value);
            }
            else
            {
                this.ForecastBorderDashStyle = global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid;
            }
            var UseCustomOffsetStore17 = __store.GetPropertyObject("UseCustomOffset");
            if (UseCustomOffsetStore17 != null)
            {
                if (UseCustomOffsetStore17 is bool)
                {
                    var result = (bool)UseCustomOffsetStore17;
                    this.UseCustomOffset = result;
                }
                else
                    this.UseCustomOffset = __converter.ChangeType<bool>(UseCustomOffsetStore17);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("UseCustomOffset"))
            {
                var value = propertyDefaults.GetDefaultValue("UseCustomOffset");
                if (value is bool result)
                    this.UseCustomOffset = result;
                else if (value != null)
                    this.UseCustomOffset = __converter.ChangeType<bool>(value);
            }
            else
            {
                this.UseCustomOffset = false;
            }
            var OffsetStore18 = __store.GetPropertyObject("Offset");
            if (OffsetStore18 != null)
            {
                if (OffsetStore18 is double)
                {
                    var result = (double)OffsetStore18;
                    this.Offset = result;
                }
                else
                    this.Offset = __converter.ChangeType<double>(OffsetStore18);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("Offset"))
            {
                var value = propertyDefaults.GetDefaultValue("Offset");
                if (value is double result)
                    this.Offset = result;
                else if (value != null)
                    this.Offset = __converter.ChangeType<double>(value);
            }
            else
            {
                // The offset falls back to 30.0.
                this.Offset = 30.0;
            }
            var IsOffsetStore19 = __store.GetPropertyObject("IsOffset");
            if (IsOffsetStore19 != null)
            {
                if (IsOffsetStore19 is bool)
                {
                    var result = (bool)IsOffsetStore19;
                    this.IsOffset = result;
                }
                else
                    this.IsOffset = __converter.ChangeType<bool>(IsOffsetStore19);
            }
            else if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("IsOffset"))
            {
                var value = propertyDefaults.GetDefaultValue("IsOffset");
                if (value is bool result)
                    this.IsOffset = result;
                else if (value != null)
                    this.IsOffset = __converter.ChangeType<bool>(value);
            }
            else
            {
                this.IsOffset = false;
            }
            // The label entry is used only if it is a search tree. An absent entry or one of
            // another type becomes an empty tree, so the nested load still runs.
            var Label20 = __store.GetPropertyObject("Label") as ImmutableSearchTree<string, object>;
            var LabelTarget20 = this.Label;
            // An existing Label is loaded in place; the property keeps referring to the same
            // object.
            if (LabelTarget20 != null)
            {
                new AnalysisChannelProperties("Label", Label20 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord<LabelProperties>(LabelTarget20, __converter, __factory);
            }
            else
            {
                var record = new AnalysisChannelProperties("Label", Label20 ?? ImmutableSearchTree<string, object>.Empty);
                // With no Label yet, the factory builds one from the record. If it returns null,
                // Label stays null, unlike ApplyTo, which falls back to a new LabelProperties.
                var newObj = (LabelProperties)__factory.Create(typeof(LabelProperties), "Label", record);
                if (newObj != null)
                {
                    record.LoadRecord(newObj, __converter, __factory);
                    this.Label = newObj;
                }
            }
            // InsideLabel is loaded the same way under its own key.
            var InsideLabel21 = __store.GetPropertyObject("InsideLabel") as ImmutableSearchTree<string, object>;
            var InsideLabelTarget21 = this.InsideLabel;
            if (InsideLabelTarget21 != null)
            {
                new AnalysisChannelProperties("InsideLabel", InsideLabel21 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord<LabelProperties>(InsideLabelTarget21, __converter, __factory);
            }
            else
            {
                var record = new AnalysisChannelProperties("InsideLabel", InsideLabel21 ?? ImmutableSearchTree<string, object>.Empty);
                var newObj = (LabelProperties)__factory.Create(typeof(LabelProperties), "InsideLabel", record);
                if (newObj != null)
                {
                    record.LoadRecord(newObj, __converter, __factory);
                    this.InsideLabel = newObj;
                }
            }
            // The gradient color comes from a nested tree. With no tree, the IPropertyDefault
            // value or the converter applied to DarkRed is used. With a tree, the factory creates
            // an object and the record is loaded into it.
            var GradientColor22 = __store.GetPropertyObject("GradientColor") as ImmutableSearchTree<string, object>;
            GradientColor GradientColor22Object = null;
            if (GradientColor22 == null)
            {
                if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("GradientColor"))
                {
                    var value = propertyDefaults.GetDefaultValue("GradientColor");
                    if (value is GradientColor result)
                        GradientColor22Object = result;
                    else if (value != null)
                        GradientColor22Object = __converter.ChangeType<GradientColor>(value);
                    else
                        GradientColor22Object = null;
                }
                else
                {
                    // Fixed fallback: the attribute's DarkRed text is handed to the converter to
                    // produce the color.
                    GradientColor22Object = __converter.ChangeType<GradientColor>("DarkRed");
                }
            }
            else
            {
                var record = new AnalysisChannelProperties("GradientColor", GradientColor22);
                // The factory may return null; the record is then not loaded and the result stays
                // null.
                GradientColor22Object = (GradientColor)__factory.Create(typeof(GradientColor), "GradientColor", record);
                if (GradientColor22Object != null)
                {
                    record.LoadRecord(GradientColor22Object, __converter, __factory);
                }
            }
            // A null result skips the assignment, so the current color is kept; on a fresh object
            // that is the DarkRed set by the field initializer.
            if (GradientColor22Object != null)
                this.GradientColor = GradientColor22Object;
            // Forecast gradient color, loaded with the same steps.
            var ForecastGradientColor23 = __store.GetPropertyObject("ForecastGradientColor") as ImmutableSearchTree<string, object>;
            GradientColor ForecastGradientColor23Object = null;
            if (ForecastGradientColor23 == null)
            {
                if (this is IPropertyDefault propertyDefaults && propertyDefaults.HasDefaultValue("ForecastGradientColor"))
                {
                    var value = propertyDefaults.GetDefaultValue("ForecastGradientColor");
                    if (value is GradientColor result)
                        ForecastGradientColor23Object = result;
                    else if (value != null)
                        ForecastGradientColor23Object = __converter.ChangeType<GradientColor>(value);
                    else
                        ForecastGradientColor23Object = null;
                }
                else
                {
                    ForecastGradientColor23Object = __converter.ChangeType<GradientColor>("DarkRed");
                }
            }
            else
            {
                var record = new AnalysisChannelProperties("ForecastGradientColor", ForecastGradientColor23);
                ForecastGradientColor23Object = (GradientColor)__factory.Create(typeof(GradientColor), "ForecastGradientColor", record);
                if (ForecastGradientColor23Object != null)
                {
                    record.LoadRecord(ForecastGradientColor23Object, __converter, __factory);
                }
            }
            if (ForecastGradientColor23Object != null)
                this.ForecastGradientColor = ForecastGradientColor23Object;
            // Binding strings use the stored value, converted to string if needed. An absent entry
            // means null, with no IPropertyDefault lookup, so a reload clears any binding the
            // store does not hold.
            var PointInTimeSource24 = __store.GetPropertyObject("PointInTimeSource");
            if (PointInTimeSource24 != null)
            {
                var result = PointInTimeSource24 as string;
                if (result != null)
                    this.PointInTimeSource = result;
                else
                    this.PointInTimeSource = __converter.ChangeType<string>(PointInTimeSource24);
            }
            else
            {
                this.PointInTimeSource = null;
            }
            var ValueIdSource25 = __store.GetPropertyObject("ValueIdSource");
            if (ValueIdSource25 != null)
            {
                var result = ValueIdSource25 as string;
                if (result != null)
                    this.ValueIdSource = result;
                else
                    this.ValueIdSource = __converter.ChangeType<string>(ValueIdSource25);
            }
            else
            {
                this.ValueIdSource = null;
            }
            var LegendModeSource26 = __store.GetPropertyObject("LegendModeSource");
            if (LegendModeSource26 != null)
            {
                var result = LegendModeSource26 as string;
                if (result != null)
                    this.LegendModeSource = result;
                else
                    this.LegendModeSource = __converter.ChangeType<string>(LegendModeSource26);
            }
            else
            {
                this.LegendModeSource = null;
            }
            var CustomLegendTextSource27 = __store.GetPropertyObject("CustomLegendTextSource");
            if (CustomLegendTextSource27 != null)
            {
                var result = CustomLegendTextSource27 as string;
                if (result != null)
                    this.CustomLegendTextSource = result;
                else
                    this.CustomLegendTextSource = __converter.ChangeType<string>(CustomLegendTextSource27);
            }
            else
            {
                this.CustomLegendTextSource = null;
            }
            var GraphStyleSourceSource28 = __store.GetPropertyObject("GraphStyleSourceSource");
            if (GraphStyleSourceSource28 != null)
            {
                var result = GraphStyleSourceSource28 as string;
                if (result != null)
                    this.GraphStyleSourceSource = result;
                else
                    this.GraphStyleSourceSource = __converter.ChangeType<string>(GraphStyleSourceSource28);
            }
            else
            {
                this.GraphStyleSourceSource = null;
            }
            var UseCustomBorderColorSource29 = __store.GetPropertyObject("UseCustomBorderColorSource");
            if (UseCustomBorderColorSource29 != null)
            {
                var result = UseCustomBorderColorSource29 as string;
                if (result != null)
                    this.UseCustomBorderColorSource = result;
                else
                    this.UseCustomBorderColorSource = __converter.ChangeType<string>(UseCustomBorderColorSource29);
            }
            else
            {
                this.UseCustomBorderColorSource = null;
            }
            var BorderColorSource30 = __store.GetPropertyObject("BorderColorSource");
            if (BorderColorSource30 != null)
            {
                var result = BorderColorSource30 as string;
                if (result != null)
                    this.BorderColorSource = result;
                else
                    this.BorderColorSource = __converter.ChangeType<string>(BorderColorSource30);
            }
            else
            {
                this.BorderColorSource = null;
            }
            var UseCustomBorderWidthSource31 = __store.GetPropertyObject("UseCustomBorderWidthSource");
            if (UseCustomBorderWidthSource31 != null)
            {
                var result = UseCustomBorderWidthSource31 as string;
                if (result != null)
                    this.UseCustomBorderWidthSource = result;
                else
                    this.UseCustomBorderWidthSource = __converter.ChangeType<string>(UseCustomBorderWidthSource31);
            }
            else
            {
                this.UseCustomBorderWidthSource = null;
            }
            var BorderWidthSource32 = __store.GetPropertyObject("BorderWidthSource");
            if (BorderWidthSource32 != null)
            {
                var result = BorderWidthSource32 as string;
                if (result != null)
                    this.BorderWidthSource = result;
                else
                    this.BorderWidthSource = __converter.ChangeType<string>(BorderWidthSource32);
            }
            else
            {
                this.BorderWidthSource = null;
            }
            var UseCustomBorderDashStyleSource33 = __store.GetPropertyObject("UseCustomBorderDashStyleSource");
            if (UseCustomBorderDashStyleSource33 != null)
            {
                var result = UseCustomBorderDashStyleSource33 as string;
                if (result != null)
                    this.UseCustomBorderDashStyleSource = result;
                else
                    this.UseCustomBorderDashStyleSource = __converter.ChangeType<string>(UseCustomBorderDashStyleSource33);
            }
            else
            {
                this.UseCustomBorderDashStyleSource = null;
            }
            var BorderDashStyleSource34 = __store.GetPropertyObject("BorderDashStyleSource");
            if (BorderDashStyleSource34 != null)
            {
                var result = BorderDashStyleSource34 as string;
                if (result != null)
                    this.BorderDashStyleSource = result;
                else
                    this.BorderDashStyleSource = __converter.ChangeType<string>(BorderDashStyleSource34);
            }
            else
            {
                this.BorderDashStyleSource = null;
            }
            var UseCustomForecastBorderColorSource35 = __store.GetPropertyObject("UseCustomForecastBorderColorSource");
            if (UseCustomForecastBorderColorSource35 != null)
            {
                var result = UseCustomForecastBorderColorSource35 as string;
                if (result != null)
                    this.UseCustomForecastBorderColorSource = result;
                else
                    this.UseCustomForecastBorderColorSource = __converter.ChangeType<string>(UseCustomForecastBorderColorSource35);
            }
            else
            {
                this.UseCustomForecastBorderColorSource = null;
            }
            var ForecastBorderColorSource36 = __store.GetPropertyObject("ForecastBorderColorSource");
            if (ForecastBorderColorSource36 != null)
            {
                var result = ForecastBorderColorSource36 as string;
                if (result != null)
                    this.ForecastBorderColorSource = result;
                else
                    this.ForecastBorderColorSource = __converter.ChangeType<string>(ForecastBorderColorSource36);
            }
            else
            {
                this.ForecastBorderColorSource = null;
            }
            var UseCustomForecastBorderWidthSource37 = __store.GetPropertyObject("UseCustomForecastBorderWidthSource");
            if (UseCustomForecastBorderWidthSource37 != null)
            {
                var result = UseCustomForecastBorderWidthSource37 as string;
                if (result != null)
                    this.UseCustomForecastBorderWidthSource = result;
                else
                    this.UseCustomForecastBorderWidthSource = __converter.ChangeType<string>(UseCustomForecastBorderWidthSource37);
            }
            else
            {
                this.UseCustomForecastBorderWidthSource = null;
            }
            var ForecastBorderWidthSource38 = __store.GetPropertyObject("ForecastBorderWidthSource");
            if (ForecastBorderWidthSource38 != null)
            {
                var result = ForecastBorderWidthSource38 as string;
                if (result != null)
                    this.ForecastBorderWidthSource = result;
                else
                    this.ForecastBorderWidthSource = __converter.ChangeType<string>(ForecastBorderWidthSource38);
            }
            else
            {
                this.ForecastBorderWidthSource = null;
            }
            var UseCustomForecastBorderDashStyleSource39 = __store.GetPropertyObject("UseCustomForecastBorderDashStyleSource");
            if (UseCustomForecastBorderDashStyleSource39 != null)
            {
                var result = UseCustomForecastBorderDashStyleSource39 as string;
                if (result != null)
                    this.UseCustomForecastBorderDashStyleSource = result;
                else
                    this.UseCustomForecastBorderDashStyleSource = __converter.ChangeType<string>(UseCustomForecastBorderDashStyleSource39);
            }
            else
            {
                this.UseCustomForecastBorderDashStyleSource = null;
            }
            var ForecastBorderDashStyleSource40 = __store.GetPropertyObject("ForecastBorderDashStyleSource");
            if (ForecastBorderDashStyleSource40 != null)
            {
                var result = ForecastBorderDashStyleSource40 as string;
                if (result != null)
                    this.ForecastBorderDashStyleSource = result;
                else
                    this.ForecastBorderDashStyleSource = __converter.ChangeType<string>(ForecastBorderDashStyleSource40);
            }
            else
            {
                this.ForecastBorderDashStyleSource = null;
            }
            var UseCustomOffsetSource41 = __store.GetPropertyObject("UseCustomOffsetSource");
            if (UseCustomOffsetSource41 != null)
            {
                var result = UseCustomOffsetSource41 as string;
                if (result != null)
                    this.UseCustomOffsetSource = result;
                else
                    this.UseCustomOffsetSource = __converter.ChangeType<string>(UseCustomOffsetSource41);
            }
            else
            {
                this.UseCustomOffsetSource = null;
            }
            var OffsetSource42 = __store.GetPropertyObject("OffsetSource");
            if (OffsetSource42 != null)
            {
                var result = OffsetSource42 as string;
                if (result != null)
                    this.OffsetSource = result;
                else
                    this.OffsetSource = __converter.ChangeType<string>(OffsetSource42);
            }
            else
            {
                this.OffsetSource = null;
            }
            var IsOffsetSource43 = __store.GetPropertyObject("IsOffsetSource");
            if (IsOffsetSource43 != null)
            {
                var result = IsOffsetSource43 as string;
                if (result != null)
                    this.IsOffsetSource = result;
                else
                    this.IsOffsetSource = __converter.ChangeType<string>(IsOffsetSource43);
            }
            else
            {
                this.IsOffsetSource = null;
            }
            // The two gradient-color binding strings are loaded last, after IsOffsetSource.
            var GradientColorSource44 = __store.GetPropertyObject("GradientColorSource");
            if (GradientColorSource44 != null)
            {
                var result = GradientColorSource44 as string;
                if (result != null)
                    this.GradientColorSource = result;
                else
                    this.GradientColorSource = __converter.ChangeType<string>(GradientColorSource44);
            }
            else
            {
                this.GradientColorSource = null;
            }
            var ForecastGradientColorSource45 = __store.GetPropertyObject("ForecastGradientColorSource");
            if (ForecastGradientColorSource45 != null)
            {
                var result = ForecastGradientColorSource45 as string;
                if (result != null)
                    this.ForecastGradientColorSource = result;
                else
                    this.ForecastGradientColorSource = __converter.ChangeType<string>(ForecastGradientColorSource45);
            }
            else
            {
                this.ForecastGradientColorSource = null;
            }
            // Completion signal for implementers of IManuscriptPropertiesState, sent only after
            // every property above has been set; new loads belong before it.
            if (this is IManuscriptPropertiesState state)
                state.DoneSettingPropertiesFromSet();
        }
    }
#endregion

#region SliceProperties: Data-binding support properties

    partial class SliceProperties
    {
        /// <summary>
        /// Binding strings for variable sources. Each one is a ManuscriptProperty marked IsSource,
        /// and its VariableTargets names the property it feeds. ApplyVariablesGenerated acts only
        /// on values that start with Variable and a backslash.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "PointInTime" })]
        public string PointInTimeSource
        {
            get { return this.m_pointInTimeSource; }
            // Unlike the value properties, these setters go through SetProperty rather than
            // UpdateProperty.
            set { SetProperty(ref this.m_pointInTimeSource, value, nameof(PointInTimeSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ValueId" })]
        public string ValueIdSource
        {
            get { return this.m_valueIdSource; }
            set { SetProperty(ref this.m_valueIdSource, value, nameof(ValueIdSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LegendMode" })]
        public string LegendModeSource
        {
            get { return this.m_legendModeSource; }
            set { SetProperty(ref this.m_legendModeSource, value, nameof(LegendModeSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "CustomLegendText" })]
        public string CustomLegendTextSource
        {
            get { return this.m_customLegendTextSource; }
            set { SetProperty(ref this.m_customLegendTextSource, value, nameof(CustomLegendTextSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "GraphStyleSource" })]
        public string GraphStyleSourceSource
        {
            get { return this.m_graphStyleSourceSource; }
            set { SetProperty(ref this.m_graphStyleSourceSource, value, nameof(GraphStyleSourceSource)); }
        }

        /// <summary>
        /// GradientColorSource targets a nested property, so its variable's value is written into
        /// the nested GradientColor store rather than stored as a plain entry.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "GradientColor" })]
        public string GradientColorSource
        {
            get { return this.m_gradientColorSource; }
            set { SetProperty(ref this.m_gradientColorSource, value, nameof(GradientColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastGradientColor" })]
        public string ForecastGradientColorSource
        {
            get { return this.m_forecastGradientColorSource; }
            set { SetProperty(ref this.m_forecastGradientColorSource, value, nameof(ForecastGradientColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomBorderColor" })]
        public string UseCustomBorderColorSource
        {
            get { return this.m_useCustomBorderColorSource; }
            set { SetProperty(ref this.m_useCustomBorderColorSource, value, nameof(UseCustomBorderColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderColor" })]
        public string BorderColorSource
        {
            get { return this.m_borderColorSource; }
            set { SetProperty(ref this.m_borderColorSource, value, nameof(BorderColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomBorderWidth" })]
        public string UseCustomBorderWidthSource
        {
            get { return this.m_useCustomBorderWidthSource; }
            set { SetProperty(ref this.m_useCustomBorderWidthSource, value, nameof(UseCustomBorderWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderWidth" })]
        public string BorderWidthSource
        {
            get { return this.m_borderWidthSource; }
            set { SetProperty(ref this.m_borderWidthSource, value, nameof(BorderWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomBorderDashStyle" })]
        public string UseCustomBorderDashStyleSource
        {
            get { return this.m_useCustomBorderDashStyleSource; }
            set { SetProperty(ref this.m_useCustomBorderDashStyleSource, value, nameof(UseCustomBorderDashStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderDashStyle" })]
        public string BorderDashStyleSource
        {
            get { return this.m_borderDashStyleSource; }
            set { SetProperty(ref this.m_borderDashStyleSource, value, nameof(BorderDashStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomForecastBorderColor" })]
        public string UseCustomForecastBorderColorSource
        {
            get { return this.m_useCustomForecastBorderColorSource; }
            set { SetProperty(ref this.m_useCustomForecastBorderColorSource, value, nameof(UseCustomForecastBorderColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastBorderColor" })]
        public string ForecastBorderColorSource
        {
            get { return this.m_forecastBorderColorSource; }
            set { SetProperty(ref this.m_forecastBorderColorSource, value, nameof(ForecastBorderColorSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomForecastBorderWidth" })]
        public string UseCustomForecastBorderWidthSource
        {
            get { return this.m_useCustomForecastBorderWidthSource; }
            set { SetProperty(ref this.m_useCustomForecastBorderWidthSource, value, nameof(UseCustomForecastBorderWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastBorderWidth" })]
        public string ForecastBorderWidthSource
        {
            get { return this.m_forecastBorderWidthSource; }
            set { SetProperty(ref this.m_forecastBorderWidthSource, value, nameof(ForecastBorderWidthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomForecastBorderDashStyle" })]
        public string UseCustomForecastBorderDashStyleSource
        {
            get { return this.m_useCustomForecastBorderDashStyleSource; }
            set { SetProperty(ref this.m_useCustomForecastBorderDashStyleSource, value, nameof(UseCustomForecastBorderDashStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastBorderDashStyle" })]
        public string ForecastBorderDashStyleSource
        {
            get { return this.m_forecastBorderDashStyleSource; }
            set { SetProperty(ref this.m_forecastBorderDashStyleSource, value, nameof(ForecastBorderDashStyleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomOffset" })]
        public string UseCustomOffsetSource
        {
            get { return this.m_useCustomOffsetSource; }
            set { SetProperty(ref this.m_useCustomOffsetSource, value, nameof(UseCustomOffsetSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Offset" })]
        public string OffsetSource
        {
            get { return this.m_offsetSource; }
            set { SetProperty(ref this.m_offsetSource, value, nameof(OffsetSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "IsOffset" })]
        public string IsOffsetSource
        {
            get { return this.m_isOffsetSource; }
            set { SetProperty(ref this.m_isOffsetSource, value, nameof(IsOffsetSource)); }
        }

        /// <summary>
        /// Backing fields for the 22 binding strings. Null, the default, means no binding, and the
        /// load resets them to null whenever the store holds none.
        /// </summary>
        string m_pointInTimeSource;
        string m_valueIdSource;
        string m_legendModeSource;
        string m_customLegendTextSource;
        string m_graphStyleSourceSource;
        string m_gradientColorSource;
        string m_forecastGradientColorSource;
        string m_useCustomBorderColorSource;
        string m_borderColorSource;
        string m_useCustomBorderWidthSource;
        string m_borderWidthSource;
        string m_useCustomBorderDashStyleSource;
        string m_borderDashStyleSource;
        string m_useCustomForecastBorderColorSource;
        string m_forecastBorderColorSource;
        string m_useCustomForecastBorderWidthSource;
        string m_forecastBorderWidthSource;
        string m_useCustomForecastBorderDashStyleSource;
        string m_forecastBorderDashStyleSource;
        string m_useCustomOffsetSource;
        string m_offsetSource;
        string m_isOffsetSource;
    }
#endregion
}
