/*
 * Holds legend settings that extend the legend template with a display override flag, an
 * expression context and a set of boolean UseCustom flags, each marked as pinning with a false
 * default. Values arrive by three routes: ApplyTo copies them from another instance under an
 * optional per-property filter, LoadRecordFromStoreGenerated reads them from a
 * ManuscriptPropertiesBase store and falls back to declared defaults, and the static constructor
 * registers a handler that applies document variables. The hand-written setters write their
 * backing fields through UpdateProperty with the property name. In both copy and load the base
 * class runs first, and a load finishes by signalling DoneSettingPropertiesFromSet when the object
 * supports it.
 */
using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    public partial class LegendProperties : LegendTemplateProperties<BorderProperties, FontProperties>
    {
        /// <summary>
        /// Marked as a presentation property rather than a manuscript property, so it carries no
        /// display label or default. The store loader below never reads it, but ApplyTo does copy
        /// it between instances.
        /// </summary>
        [PresentationPropertyAttribute()]
        public bool ActualShowLegendOverride
        {
            get
            {
                return m_actualShowLegendOverride;
            }
            set
            {
                // The name passed to UpdateProperty is a literal string, while ApplyTo refers to
                // the same property through nameof. Renaming the property means updating this
                // string by hand, because a rename refactoring changes only the nameof references.
                UpdateProperty(ref m_actualShowLegendOverride, value, "ActualShowLegendOverride");
            }
        }

        /// <summary>
        /// Holds false, the language default for bool, until the setter or ApplyTo writes it.
        /// </summary>
        private bool m_actualShowLegendOverride;

        /// <summary>
        /// JsonIgnore keeps System.Text.Json from writing or reading this property, so a context
        /// set at run time does not travel through JSON serialization of this object.
        /// </summary>
        [PresentationPropertyAttribute()]
        [System.Text.Json.Serialization.JsonIgnore()]
        public IExpressionContextData ExpressionContext
        {
            get
            {
                return m_expressionContext;
            }
            set
            {
                // Goes through the same UpdateProperty path as the flags. The field type is an
                // interface, so any implementation can be assigned, and so can null.
                UpdateProperty(ref m_expressionContext, value, "ExpressionContext");
            }
        }

        private IExpressionContextData m_expressionContext;

        /// <summary>
        /// Each UseCustom flag from here on has the same shape: a ManuscriptPropertyAttribute with
        /// a display label, IsPinning set and Default false, a getter returning the backing field,
        /// and a setter going through UpdateProperty. The false default matches the value
        /// LoadRecordFromStoreGenerated assigns when neither the store nor IPropertyDefault
        /// supplies one.
        /// </summary>
        [ManuscriptPropertyAttribute("Use custom location", IsPinning = true, Default = false)]
        public bool UseCustomLocation
        {
            get
            {
                return m_useCustomLocation;
            }
            set
            {
                // This literal property name is also the key LoadRecordFromStoreGenerated passes
                // to GetPropertyObject, so both strings must change together with the property
                // name.
                UpdateProperty(ref m_useCustomLocation, value, "UseCustomLocation");
            }
        }

        private bool m_useCustomLocation;

        [ManuscriptPropertyAttribute("Use custom show analysis in legend", IsPinning = true, Default = false)]
        public bool UseCustomShowAnalysisInLegend
        {
            get
            {
                return m_useCustomShowAnalysisInLegend;
            }
            set
            {
                UpdateProperty(ref m_useCustomShowAnalysisInLegend, value, "UseCustomShowAnalysisInLegend");
            }
        }

        private bool m_useCustomShowAnalysisInLegend;

        [ManuscriptPropertyAttribute("Use custom show list description in legend", IsPinning = true, Default = false)]
        public bool UseCustomShowListDescriptionInLegend
        {
            get
            {
                return m_useCustomShowListDescriptionInLegend;
            }
            set
            {
                UpdateProperty(ref m_useCustomShowListDescriptionInLegend, value, "UseCustomShowListDescriptionInLegend");
            }
        }

        private bool m_useCustomShowListDescriptionInLegend;

        [ManuscriptPropertyAttribute("Use custom show legend", IsPinning = true, Default = false)]
        public bool UseCustomShowLegend
        {
            get
            {
                return m_useCustomShowLegend;
            }
            set
            {
                UpdateProperty(ref m_useCustomShowLegend, value, "UseCustomShowLegend");
            }
        }

        private bool m_useCustomShowLegend;

        [ManuscriptPropertyAttribute("Use custom layout mode", IsPinning = true, Default = false)]
        public bool UseCustomLayoutMode
        {
            get
            {
                return m_useCustomLayoutMode;
            }
            set
            {
                UpdateProperty(ref m_useCustomLayoutMode, value, "UseCustomLayoutMode");
            }
        }

        private bool m_useCustomLayoutMode;

        [ManuscriptPropertyAttribute("Use custom margin", IsPinning = true, Default = false)]
        public bool UseCustomMargin
        {
            get
            {
                return m_useCustomMargin;
            }
            set
            {
                UpdateProperty(ref m_useCustomMargin, value, "UseCustomMargin");
            }
        }

        private bool m_useCustomMargin;

        [ManuscriptPropertyAttribute("Use custom alignment", IsPinning = true, Default = false)]
        public bool UseCustomAlignment
        {
            get
            {
                return m_useCustomAlignment;
            }
            set
            {
                UpdateProperty(ref m_useCustomAlignment, value, "UseCustomAlignment");
            }
        }

        private bool m_useCustomAlignment;

        [ManuscriptPropertyAttribute("Use custom sample size", IsPinning = true, Default = false)]
        public bool UseCustomSampleSize
        {
            get
            {
                return m_useCustomSampleSize;
            }
            set
            {
                UpdateProperty(ref m_useCustomSampleSize, value, "UseCustomSampleSize");
            }
        }

        private bool m_useCustomSampleSize;

        [ManuscriptPropertyAttribute("Use custom sample length", IsPinning = true, Default = false)]
        public bool UseCustomSampleWidth
        {
            get
            {
                return m_useCustomSampleWidth;
            }
            set
            {
                UpdateProperty(ref m_useCustomSampleWidth, value, "UseCustomSampleWidth");
            }
        }

        private bool m_useCustomSampleWidth;

        [ManuscriptPropertyAttribute("Use custom hide forecast", IsPinning = true, Default = false)]
        public bool UseCustomHideForecast
        {
            get
            {
                return m_useCustomHideForecast;
            }
            set
            {
                UpdateProperty(ref m_useCustomHideForecast, value, "UseCustomHideForecast");
            }
        }

        private bool m_useCustomHideForecast;

        [ManuscriptPropertyAttribute("Use custom show in reverse order", IsPinning = true, Default = false)]
        public bool UseCustomIsReversed
        {
            get
            {
                return m_useCustomIsReversed;
            }
            set
            {
                UpdateProperty(ref m_useCustomIsReversed, value, "UseCustomIsReversed");
            }
        }

        private bool m_useCustomIsReversed;

        [ManuscriptPropertyAttribute("Use custom distance", IsPinning = true, Default = false)]
        public bool UseCustomDistance
        {
            get
            {
                return m_useCustomDistance;
            }
            set
            {
                UpdateProperty(ref m_useCustomDistance, value, "UseCustomDistance");
            }
        }

        private bool m_useCustomDistance;

        /// <summary>
        /// Copied and loaded after UseCustomDistance and before UseCustomWordWrap. The order does
        /// not change any value, because each flag is independent. It does decide which flags are
        /// already updated if a conversion throws partway through a load.
        /// </summary>
        [ManuscriptPropertyAttribute("Use custom distance", IsPinning = true, Default = false)]
        public bool UseCustomSpacing
        {
            get
            {
                return m_useCustomSpacing;
            }
            set
            {
                UpdateProperty(ref m_useCustomSpacing, value, "UseCustomSpacing");
            }
        }

        private bool m_useCustomSpacing;

        /// <summary>
        /// The property: target puts the ManuscriptPropertyAttribute on the property that the
        /// CommunityToolkit ObservableProperty attribute builds from this field. The toolkit drops
        /// the m_ prefix, which gives the UseCustomWordWrap property used by ApplyTo and the
        /// loader. Unlike the hand-written flags, that property's setter uses the toolkit's change
        /// notification rather than UpdateProperty.
        /// </summary>
        [property: ManuscriptPropertyAttribute("Word wrap", IsPinning = true, Default = false)]
        [global::CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute]
        private bool m_useCustomWordWrap;

        /// <summary>
        /// Runs once for the type before the first instance is created or any static member is
        /// used, so the variable handler is registered before any LegendProperties object exists.
        /// </summary>
        static LegendProperties()
        {
            // Registers under the LegendProperties type argument, while the handler itself
            // forwards to the template type.
            ManuscriptUtilities.RegisterApplyVariables<LegendProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies this instance's values onto target. base.ApplyTo handles the inherited template
        /// settings; then, if target is also a LegendProperties, each property of this class is
        /// copied when filter is null or returns true for (this, property name). Example: a filter
        /// that returns true only for "UseCustomMargin" copies that one flag from this class and
        /// leaves the other fifteen on the target untouched, in addition to whatever the base
        /// copies under the same filter.
        /// </summary>
        public override void ApplyTo(LegendTemplateProperties<BorderProperties, FontProperties> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Checked before the base call, so a null target fails here, reporting the parameter
            // name, rather than inside the base implementation.
            if (target == null) throw new ArgumentNullException(nameof(target));
            // The base copy runs first and receives the same record factory and filter.
            // recordFactory is not used by the rest of this method.
            base.ApplyTo(target, recordFactory, filter);
            // A target that is a plain template instance gets only the base settings. The cast
            // yields null and the method returns without error.
            LegendProperties typedTarget = target as LegendProperties;
            if (typedTarget == null) return;
            // The filter is called with the source object and the nameof name, once per property.
            // On a LegendProperties target it is therefore asked sixteen times here, in this fixed
            // order, after whatever calls the base makes.
            if (filter == null || filter(this, nameof(ActualShowLegendOverride))) typedTarget.ActualShowLegendOverride = this.ActualShowLegendOverride;
            // ExpressionContext is copied here even though JsonIgnore keeps it out of JSON. A copy
            // made through ApplyTo keeps the context, while a JSON round trip does not.
            if (filter == null || filter(this, nameof(ExpressionContext))) typedTarget.ExpressionContext = this.ExpressionContext;
            if (filter == null || filter(this, nameof(UseCustomLocation))) typedTarget.UseCustomLocation = this.UseCustomLocation;
            if (filter == null || filter(this, nameof(UseCustomShowAnalysisInLegend))) typedTarget.UseCustomShowAnalysisInLegend = this.UseCustomShowAnalysisInLegend;
            if (filter == null || filter(this, nameof(UseCustomShowListDescriptionInLegend))) typedTarget.UseCustomShowListDescriptionInLegend = this.UseCustomShowListDescriptionInLegend;
            if (filter == null || filter(this, nameof(UseCustomShowLegend))) typedTarget.UseCustomShowLegend = this.UseCustomShowLegend;
            if (filter == null || filter(this, nameof(UseCustomLayoutMode))) typedTarget.UseCustomLayoutMode = this.UseCustomLayoutMode;
            if (filter == null || filter(this, nameof(UseCustomMargin))) typedTarget.UseCustomMargin = this.UseCustomMargin;
            if (filter == null || filter(this, nameof(UseCustomAlignment))) typedTarget.UseCustomAlignment = this.UseCustomAlignment;
            if (filter == null || filter(this, nameof(UseCustomSampleSize))) typedTarget.UseCustomSampleSize = this.UseCustomSampleSize;
            if (filter == null || filter(this, nameof(UseCustomSampleWidth))) typedTarget.UseCustomSampleWidth = this.UseCustomSampleWidth;
            if (filter == null || filter(this, nameof(UseCustomHideForecast))) typedTarget.UseCustomHideForecast = this.UseCustomHideForecast;
            if (filter == null || filter(this, nameof(UseCustomIsReversed))) typedTarget.UseCustomIsReversed = this.UseCustomIsReversed;
            if (filter == null || filter(this, nameof(UseCustomDistance))) typedTarget.UseCustomDistance = this.UseCustomDistance;
            if (filter == null || filter(this, nameof(UseCustomSpacing))) typedTarget.UseCustomSpacing = this.UseCustomSpacing;
            // UseCustomWordWrap is the toolkit-built property, so this assignment notifies through
            // the toolkit rather than through UpdateProperty.
            if (filter == null || filter(this, nameof(UseCustomWordWrap))) typedTarget.UseCustomWordWrap = this.UseCustomWordWrap;
        }

        /// <summary>
        /// Document-variable handler registered by the static constructor. It receives the store
        /// being updated, the variables keyed by name and a converter, and forwards all three to
        /// ManuscriptUtilities.ApplyVariables together with the closed template type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(LegendTemplateProperties<BorderProperties, FontProperties>), __store, __variables, __converter);
        }

        /// <summary>
        /// Fills this object from a property store: base properties first, then each UseCustom flag
        /// in turn by a three-step rule. A stored value wins, converted when it is not already a
        /// bool. With no stored value, a default from IPropertyDefault is used when the object
        /// implements that interface and reports one. Otherwise the flag becomes false.
        /// ActualShowLegendOverride and ExpressionContext are not read here. The method ends by
        /// telling an IManuscriptPropertiesState implementer that setting is finished.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Runs before the flags so that the inherited properties are in place first. The flags
            // below do not read them.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A null result means the store holds no value under this key. The lookup string must
            // match the property name exactly.
            object __pUseCustomLocation = __store.GetPropertyObject("UseCustomLocation");
            if (__pUseCustomLocation != null)
            {
                // A boxed bool is unboxed directly, without calling the converter.
                if (__pUseCustomLocation is bool)
                {
                    bool UseCustomLocationTyped = (bool)__pUseCustomLocation;
                    this.UseCustomLocation = UseCustomLocationTyped;
                }
                else
                {
                    // Any other non-null value, such as a string or a number, goes to the
                    // converter. If the converter throws, the exception leaves this method, the
                    // remaining flags keep their earlier values, and DoneSettingPropertiesFromSet
                    // is not called.
                    this.UseCustomLocation = __converter.ChangeType<bool>(__pUseCustomLocation);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomLocation"))
            {
                // Example: the store has no UseCustomLocation entry, this object implements
                // IPropertyDefault, HasDefaultValue returns true, and GetDefaultValue returns a
                // boxed true. UseCustomLocation then ends up true.
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomLocation");
                if (__default is bool)
                {
                    bool UseCustomLocationTyped = (bool)__default;
                    this.UseCustomLocation = UseCustomLocationTyped;
                }
                else if (__default != null)
                {
                    // A non-bool default goes through the same converter as stored values. If the
                    // default is null, neither branch runs, and the flag keeps whatever value it
                    // had before the load instead of getting the false assigned below.
                    this.UseCustomLocation = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                // Reached when the store has no entry and no default applies. This false matches
                // Default = false on the attribute.
                this.UseCustomLocation = false;
            }
            // Every remaining flag repeats the same store, then default, then false sequence under
            // its own key. A change to the rule has to be made in every block.
            object __pUseCustomShowAnalysisInLegend = __store.GetPropertyObject("UseCustomShowAnalysisInLegend");
            if (__pUseCustomShowAnalysisInLegend != null)
            {
                if (__pUseCustomShowAnalysisInLegend is bool)
                {
                    bool UseCustomShowAnalysisInLegendTyped = (bool)__pUseCustomShowAnalysisInLegend;
                    this.UseCustomShowAnalysisInLegend = UseCustomShowAnalysisInLegendTyped;
                }
                else
                {
                    this.UseCustomShowAnalysisInLegend = __converter.ChangeType<bool>(__pUseCustomShowAnalysisInLegend);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomShowAnalysisInLegend"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomShowAnalysisInLegend");
                if (__default is bool)
                {
                    bool UseCustomShowAnalysisInLegendTyped = (bool)__default;
                    this.UseCustomShowAnalysisInLegend = UseCustomShowAnalysisInLegendTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomShowAnalysisInLegend = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomShowAnalysisInLegend = false;
            }
            object __pUseCustomShowListDescriptionInLegend = __store.GetPropertyObject("UseCustomShowListDescriptionInLegend");
            if (__pUseCustomShowListDescriptionInLegend != null)
            {
                if (__pUseCustomShowListDescriptionInLegend is bool)
                {
                    bool UseCustomShowListDescriptionInLegendTyped = (bool)__pUseCustomShowListDescriptionInLegend;
                    this.UseCustomShowListDescriptionInLegend = UseCustomShowListDescriptionInLegendTyped;
                }
                else
                {
                    this.UseCustomShowListDescriptionInLegend = __converter.ChangeType<bool>(__pUseCustomShowListDescriptionInLegend);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomShowListDescriptionInLegend"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomShowListDescriptionInLegend");
                if (__default is bool)
                {
                    bool UseCustomShowListDescriptionInLegendTyped = (bool)__default;
                    this.UseCustomShowListDescriptionInLegend = UseCustomShowListDescriptionInLegendTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomShowListDescriptionInLegend = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomShowListDescriptionInLegend = false;
            }
            object __pUseCustomShowLegend = __store.GetPropertyObject("UseCustomShowLegend");
            if (__pUseCustomShowLegend != null)
            {
                if (__pUseCustomShowLegend is bool)
                {
                    bool UseCustomShowLegendTyped = (bool)__pUseCustomShowLegend;
                    this.UseCustomShowLegend = UseCustomShowLegendTyped;
                }
                else
                {
                    this.UseCustomShowLegend = __converter.ChangeType<bool>(__pUseCustomShowLegend);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomShowLegend"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomShowLegend");
                if (__default is bool)
                {
                    bool UseCustomShowLegendTyped = (bool)__default;
                    this.UseCustomShowLegend = UseCustomShowLegendTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomShowLegend = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomShowLegend = false;
            }
            object __pUseCustomLayoutMode = __store.GetPropertyObject("UseCustomLayoutMode");
            if (__pUseCustomLayoutMode != null)
            {
                if (__pUseCustomLayoutMode is bool)
                {
                    bool UseCustomLayoutModeTyped = (bool)__pUseCustomLayoutMode;
                    this.UseCustomLayoutMode = UseCustomLayoutModeTyped;
                }
                else
                {
                    this.UseCustomLayoutMode = __converter.ChangeType<bool>(__pUseCustomLayoutMode);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomLayoutMode"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomLayoutMode");
                if (__default is bool)
                {
                    bool UseCustomLayoutModeTyped = (bool)__default;
                    this.UseCustomLayoutMode = UseCustomLayoutModeTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomLayoutMode = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomLayoutMode = false;
            }
            object __pUseCustomMargin = __store.GetPropertyObject("UseCustomMargin");
            if (__pUseCustomMargin != null)
            {
                if (__pUseCustomMargin is bool)
                {
                    bool UseCustomMarginTyped = (bool)__pUseCustomMargin;
                    this.UseCustomMargin = UseCustomMarginTyped;
                }
                else
                {
                    this.UseCustomMargin = __converter.ChangeType<bool>(__pUseCustomMargin);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomMargin"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomMargin");
                if (__default is bool)
                {
                    bool UseCustomMarginTyped = (bool)__default;
                    this.UseCustomMargin = UseCustomMarginTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomMargin = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomMargin = false;
            }
            object __pUseCustomAlignment = __store.GetPropertyObject("UseCustomAlignment");
            if (__pUseCustomAlignment != null)
            {
                if (__pUseCustomAlignment is bool)
                {
                    bool UseCustomAlignmentTyped = (bool)__pUseCustomAlignment;
                    this.UseCustomAlignment = UseCustomAlignmentTyped;
                }
                else
                {
                    this.UseCustomAlignment = __converter.ChangeType<bool>(__pUseCustomAlignment);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomAlignment"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomAlignment");
                if (__default is bool)
                {
                    bool UseCustomAlignmentTyped = (bool)__default;
                    this.UseCustomAlignment = UseCustomAlignmentTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomAlignment = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomAlignment = false;
            }
            object __pUseCustomSampleSize = __store.GetPropertyObject("UseCustomSampleSize");
            if (__pUseCustomSampleSize != null)
            {
                if (__pUseCustomSampleSize is bool)
                {
                    bool UseCustomSampleSizeTyped = (bool)__pUseCustomSampleSize;
                    this.UseCustomSampleSize = UseCustomSampleSizeTyped;
                }
                else
                {
                    this.UseCustomSampleSize = __converter.ChangeType<bool>(__pUseCustomSampleSize);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomSampleSize"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomSampleSize");
                if (__default is bool)
                {
                    bool UseCustomSampleSizeTyped = (bool)__default;
                    this.UseCustomSampleSize = UseCustomSampleSizeTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomSampleSize = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomSampleSize = false;
            }
            // The store key and the property name here are both UseCustomSampleWidth. The
            // attribute label speaks of length, but only the name is used for lookup.
            object __pUseCustomSampleWidth = __store.GetPropertyObject("UseCustomSampleWidth");
            if (__pUseCustomSampleWidth != null)
            {
                if (__pUseCustomSampleWidth is bool)
                {
                    bool UseCustomSampleWidthTyped = (bool)__pUseCustomSampleWidth;
                    this.UseCustomSampleWidth = UseCustomSampleWidthTyped;
                }
                else
                {
                    this.UseCustomSampleWidth = __converter.ChangeType<bool>(__pUseCustomSampleWidth);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomSampleWidth"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomSampleWidth");
                if (__default is bool)
                {
                    bool UseCustomSampleWidthTyped = (bool)__default;
                    this.UseCustomSampleWidth = UseCustomSampleWidthTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomSampleWidth = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomSampleWidth = false;
            }
            object __pUseCustomHideForecast = __store.GetPropertyObject("UseCustomHideForecast");
            if (__pUseCustomHideForecast != null)
            {
                if (__pUseCustomHideForecast is bool)
                {
                    bool UseCustomHideForecastTyped = (bool)__pUseCustomHideForecast;
                    this.UseCustomHideForecast = UseCustomHideForecastTyped;
                }
                else
                {
                    this.UseCustomHideForecast = __converter.ChangeType<bool>(__pUseCustomHideForecast);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomHideForecast"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomHideForecast");
                if (__default is bool)
                {
                    bool UseCustomHideForecastTyped = (bool)__default;
                    this.UseCustomHideForecast = UseCustomHideForecastTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomHideForecast = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomHideForecast = false;
            }
            object __pUseCustomIsReversed = __store.GetPropertyObject("UseCustomIsReversed");
            if (__pUseCustomIsReversed != null)
            {
                if (__pUseCustomIsReversed is bool)
                {
                    bool UseCustomIsReversedTyped = (bool)__pUseCustomIsReversed;
                    this.UseCustomIsReversed = UseCustomIsReversedTyped;
                }
                else
                {
                    this.UseCustomIsReversed = __converter.ChangeType<bool>(__pUseCustomIsReversed);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomIsReversed"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomIsReversed");
                if (__default is bool)
                {
                    bool UseCustomIsReversedTyped = (bool)__default;
                    this.UseCustomIsReversed = UseCustomIsReversedTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomIsReversed = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomIsReversed = false;
            }
            object __pUseCustomDistance = __store.GetPropertyObject("UseCustomDistance");
            if (__pUseCustomDistance != null)
            {
                if (__pUseCustomDistance is bool)
                {
                    bool UseCustomDistanceTyped = (bool)__pUseCustomDistance;
                    this.UseCustomDistance = UseCustomDistanceTyped;
                }
                else
                {
                    this.UseCustomDistance = __converter.ChangeType<bool>(__pUseCustomDistance);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomDistance"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomDistance");
                if (__default is bool)
                {
                    bool UseCustomDistanceTyped = (bool)__default;
                    this.UseCustomDistance = UseCustomDistanceTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomDistance = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomDistance = false;
            }
            object __pUseCustomSpacing = __store.GetPropertyObject("UseCustomSpacing");
            if (__pUseCustomSpacing != null)
            {
                if (__pUseCustomSpacing is bool)
                {
                    bool UseCustomSpacingTyped = (bool)__pUseCustomSpacing;
                    this.UseCustomSpacing = UseCustomSpacingTyped;
                }
                else
                {
                    this.UseCustomSpacing = __converter.ChangeType<bool>(__pUseCustomSpacing);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomSpacing"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomSpacing");
                if (__default is bool)
                {
                    bool UseCustomSpacingTyped = (bool)__default;
                    this.UseCustomSpacing = UseCustomSpacingTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomSpacing = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomSpacing = false;
            }
            // The word wrap flag is loaded through the same key scheme as the others. Its key is
            // the toolkit-built property name, not the field name m_useCustomWordWrap.
            object __pUseCustomWordWrap = __store.GetPropertyObject("UseCustomWordWrap");
            if (__pUseCustomWordWrap != null)
            {
                if (__pUseCustomWordWrap is bool)
                {
                    bool UseCustomWordWrapTyped = (bool)__pUseCustomWordWrap;
                    this.UseCustomWordWrap = UseCustomWordWrapTyped;
                }
                else
                {
                    this.UseCustomWordWrap = __converter.ChangeType<bool>(__pUseCustomWordWrap);
                }
            }
            else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && (this as ZallaRen.AnalyticsProperties.IPropertyDefault).HasDefaultValue("UseCustomWordWrap"))
            {
                object __default = (this as ZallaRen.AnalyticsProperties.IPropertyDefault).GetDefaultValue("UseCustomWordWrap");
                if (__default is bool)
                {
                    bool UseCustomWordWrapTyped = (bool)__default;
                    this.UseCustomWordWrap = UseCustomWordWrapTyped;
                }
                else if (__default != null)
                {
                    this.UseCustomWordWrap = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                this.UseCustomWordWrap = false;
            }
            // Called only after every flag in this method has been assigned, so an implementer
            // sees the whole set in place. The interface check lets classes without that state
            // skip the call.
            if (this is ZallaRen.AnalyticsProperties.IManuscriptPropertiesState) { (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState).DoneSettingPropertiesFromSet(); }
        }
    }
}
