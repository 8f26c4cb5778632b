/*
 * Holds the legend settings for an analysis, built on the generic legend template with border and
 * font settings. It adds thirteen "use custom" switches that are stored with the manuscript, plus
 * two presentation values: a legend override and an expression context. Every setter passes its
 * field, the new value and the property's name to the base's UpdateProperty. ApplyTo runs the base
 * copy first and then copies these fifteen properties onto another legend, each one gated by an
 * optional name filter. LoadRecordFromStoreGenerated runs the base load, then fills the thirteen
 * switches from a property store, falling back to a declared default and then to false, and
 * finally signals that setting from the store is done.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    /// <summary>
    /// The type arguments close the template over the border and font property types. ApplyTo takes
    /// that same closed template type, so its target may be a plain template or another
    /// LegendProperties.
    /// </summary>
    public class LegendProperties : LegendTemplateProperties<BorderProperties, FontProperties>
    {
        /// <summary>
        /// Backing field for ActualShowLegendOverride. It is set through its setter or by ApplyTo;
        /// LoadRecordFromStoreGenerated in this class does not read it from the store.
        /// </summary>
        private bool m_actualShowLegendOverride;

        /// <summary>
        /// Backing field for the expression context. ApplyTo assigns this interface reference to
        /// the target, so both legends then refer to the same context object.
        /// </summary>
        private IExpressionContextData m_expressionContext;
        /// <summary>
        /// Each of the thirteen switches from here on backs a UseCustom property. The loader sets
        /// each one to false when the store has no entry and no default applies, which matches the
        /// Default = false in their attributes.
        /// </summary>
        private bool m_useCustomLocation;
        private bool m_useCustomShowAnalysisInLegend;
        private bool m_useCustomShowListDescriptionInLegend;
        private bool m_useCustomShowLegend;
        private bool m_useCustomLayoutMode;
        private bool m_useCustomMargin;
        private bool m_useCustomAlignment;
        private bool m_useCustomSampleSize;
        private bool m_useCustomHideForecast;
        private bool m_useCustomIsReversed;
        private bool m_useCustomDistance;
        private bool m_useCustomSpacing;
        private bool m_useCustomSampleWidth;

        /// <summary>
        /// Marked as a presentation property rather than a manuscript property, so unlike the
        /// switches below it carries no label, default or pinning flag.
        /// </summary>
        [PresentationProperty()]
        public bool ActualShowLegendOverride {
            get => m_actualShowLegendOverride;
            set => UpdateProperty(ref m_actualShowLegendOverride, value, nameof(ActualShowLegendOverride) );

        }

        /// <summary>
        /// JsonIgnore keeps this interface-typed value out of System.Text.Json serialization.
        /// ApplyTo still passes it to the target when the filter allows.
        /// </summary>
        [PresentationProperty]
        [JsonIgnore]
        public IExpressionContextData ExpressionContext
        {
            get => m_expressionContext;
            set => UpdateProperty(ref m_expressionContext, value, nameof(ExpressionContext) );

        }

        /// <summary>
        /// Each ManuscriptProperty attribute gives its switch a display label, a default of false
        /// and IsPinning = true. ApplyTo's filter and the store lookups in the loader refer to
        /// switches by literal strings equal to the property names, not by these labels.
        /// </summary>
        [ManuscriptProperty("Use custom location", Default = false, IsPinning = true)]
        public bool UseCustomLocation { 
            get => m_useCustomLocation; 
            set => UpdateProperty(ref m_useCustomLocation, value, nameof(UseCustomLocation) ); 
        }

        [ManuscriptProperty("Use custom show analysis in legend", Default = false, IsPinning = true)]
        public bool UseCustomShowAnalysisInLegend { 
            get => m_useCustomShowAnalysisInLegend; 
            set => UpdateProperty(ref m_useCustomShowAnalysisInLegend, value, nameof(UseCustomShowAnalysisInLegend) ); 
        }

        [ManuscriptProperty("Use custom show list description in legend", Default = false, IsPinning = true)]
        public bool UseCustomShowListDescriptionInLegend { 
            get => m_useCustomShowListDescriptionInLegend; 
            set => UpdateProperty(ref m_useCustomShowListDescriptionInLegend, value, nameof(UseCustomShowListDescriptionInLegend) ); 
        }

        [ManuscriptProperty("Use custom show legend", Default = false, IsPinning = true)]
        public bool UseCustomShowLegend { 
            get => m_useCustomShowLegend; 
            set => UpdateProperty(ref m_useCustomShowLegend, value, nameof(UseCustomShowLegend) ); 
        }

        [ManuscriptProperty("Use custom layout mode", Default = false, IsPinning = true)]
        public bool UseCustomLayoutMode { 
            get => m_useCustomLayoutMode; 
            set => UpdateProperty(ref m_useCustomLayoutMode, value, nameof(UseCustomLayoutMode) ); 
        }

        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomMargin { 
            get => m_useCustomMargin; 
            set => UpdateProperty(ref m_useCustomMargin, value, nameof(UseCustomMargin) ); 
        }

        [ManuscriptProperty("Use custom alignment", Default = false, IsPinning = true)]
        public bool UseCustomAlignment { 
            get => m_useCustomAlignment; 
            set => UpdateProperty(ref m_useCustomAlignment, value, nameof(UseCustomAlignment) ); 
        }

        [ManuscriptProperty("Use custom sample size", Default = false, IsPinning = true)]
        public bool UseCustomSampleSize { 
            get => m_useCustomSampleSize; 
            set => UpdateProperty(ref m_useCustomSampleSize, value, nameof(UseCustomSampleSize) ); 
        }

        /// <summary>
        /// The store key and filter name for this switch are "UseCustomSampleWidth", taken from the
        /// property name rather than from the label text.
        /// </summary>
        [ManuscriptProperty("Use custom sample length", Default = false, IsPinning = true)]
        public bool UseCustomSampleWidth { 
            get => m_useCustomSampleWidth; 
            set => UpdateProperty(ref m_useCustomSampleWidth, value, nameof(UseCustomSampleWidth) ); 
        }

        [ManuscriptProperty("Use custom hide forecast", Default = false, IsPinning = true)]
        public bool UseCustomHideForecast { 
            get => m_useCustomHideForecast; 
            set => UpdateProperty(ref m_useCustomHideForecast, value, nameof(UseCustomHideForecast) ); 
        }

        [ManuscriptProperty("Use custom show in reverse order", Default = false, IsPinning = true)]
        public bool UseCustomIsReversed { 
            get => m_useCustomIsReversed; 
            set => UpdateProperty(ref m_useCustomIsReversed, value, nameof(UseCustomIsReversed) ); 
        }

        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomDistance { 
            get => m_useCustomDistance; 
            set => UpdateProperty(ref m_useCustomDistance, value, nameof(UseCustomDistance) ); 
        }

        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomSpacing { 
            get => m_useCustomSpacing; 
            set => UpdateProperty(ref m_useCustomSpacing, value, nameof(UseCustomSpacing) ); 
        }

        /// <summary>
        /// Runs once, when the type is first touched, so the variable-application hook is
        /// registered with ManuscriptUtilities for LegendProperties before any instance is used.
        /// </summary>
        static LegendProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<LegendProperties>(ApplyVariablesGenerated);
        }
        
        /// <summary>
        /// Copies settings from this instance onto target. The base copy runs first, so the
        /// template's own properties move for any target; the fifteen properties declared here are
        /// copied only when target is a LegendProperties. The filter receives this instance and a
        /// property name and returns whether to copy it; a null filter copies everything. Example:
        /// with filter (o, n) =&gt; n == "UseCustomMargin", only the margin switch among these
        /// fifteen is copied, and the same filter is also handed to the base copy.
        /// </summary>
        public override void ApplyTo(LegendTemplateProperties<BorderProperties, FontProperties> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target throws ArgumentNullException naming the parameter before anything is
            // copied.
            if (target == null)            
            {
                throw new ArgumentNullException("target");
            }
            base.ApplyTo(target, recordFactory, filter);

            // The as cast yields null when target is only the base template type. The check below
            // then returns, after the base properties have already been copied.
            LegendProperties target2 = target as LegendProperties;
            if (!(target2 is not null))
            {
                return;
            }

            // Every block follows the same pattern: with a null filter the value is copied;
            // otherwise the filter is asked with the literal property name. Renaming a property
            // therefore also requires changing its string here.
            if (filter == null || filter(this, "ActualShowLegendOverride"))
            {
                target2.ActualShowLegendOverride = ActualShowLegendOverride;
            }
            // Only the reference is assigned, so source and target share one context object from
            // this point on.
            if (filter == null || filter(this, "ExpressionContext"))
            {
                target2.ExpressionContext = ExpressionContext;
            }
            if (filter == null || filter(this, "UseCustomLocation"))
            {
                target2.UseCustomLocation = UseCustomLocation;
            }
            if (filter == null || filter(this, "UseCustomShowAnalysisInLegend"))
            {
                target2.UseCustomShowAnalysisInLegend = UseCustomShowAnalysisInLegend;
            }
            if (filter == null || filter(this, "UseCustomShowListDescriptionInLegend"))
            {
                target2.UseCustomShowListDescriptionInLegend = UseCustomShowListDescriptionInLegend;
            }
            if (filter == null || filter(this, "UseCustomShowLegend"))
            {
                target2.UseCustomShowLegend = UseCustomShowLegend;
            }
            if (filter == null || filter(this, "UseCustomLayoutMode"))
            {
                target2.UseCustomLayoutMode = UseCustomLayoutMode;
            }
            if (filter == null || filter(this, "UseCustomMargin"))
            {
                target2.UseCustomMargin = UseCustomMargin;
            }
            if (filter == null || filter(this, "UseCustomAlignment"))
            {
                target2.UseCustomAlignment = UseCustomAlignment;
            }
            if (filter == null || filter(this, "UseCustomSampleSize"))
            {
                target2.UseCustomSampleSize = UseCustomSampleSize;
            }
            if (filter == null || filter(this, "UseCustomSampleWidth"))
            {
                target2.UseCustomSampleWidth = UseCustomSampleWidth;
            }
            if (filter == null || filter(this, "UseCustomHideForecast"))
            {
                target2.UseCustomHideForecast = UseCustomHideForecast;
            }
            if (filter == null || filter(this, "UseCustomIsReversed"))
            {
                target2.UseCustomIsReversed = UseCustomIsReversed;
            }
            if (filter == null || filter(this, "UseCustomDistance"))
            {
                target2.UseCustomDistance = UseCustomDistance;
            }
            if (filter == null || filter(this, "UseCustomSpacing"))
            {
                target2.UseCustomSpacing = UseCustomSpacing;
            }
        }

        /// <summary>
        /// This is the callback the static constructor registers. It forwards the store, the
        /// variables and the converter to ManuscriptUtilities.ApplyVariables, naming the closed
        /// base template type rather than LegendProperties as the type to apply variables for.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(LegendTemplateProperties<BorderProperties, FontProperties>), __store, __variables, __converter);
        }

        /// <summary>
        /// Loads state from a property store. After the base load, each of the thirteen switches is
        /// resolved in three steps. First, a non-null stored value is used, converted to bool by
        /// the converter if it is not already a bool. Otherwise, if this instance implements
        /// IPropertyDefault and reports a default for the name, that default is used in the same
        /// way. Otherwise the switch is set to false. Once all switches are set,
        /// DoneSettingPropertiesFromSet is called if the instance implements
        /// IManuscriptPropertiesState, and skipped if it does not.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base properties are loaded before this class's switches, so the base state is
            // already filled in when these setters run.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Store lookups use literal string keys equal to the property names; a missing entry
            // comes back as null and moves the lookup on to the default check.
            object propertyObject = __store.GetPropertyObject("UseCustomLocation");
            if (propertyObject is not null)
            {
                // A value already boxed as bool is unboxed directly; any other value goes through
                // the converter. If the converter throws, the load stops there: switches already
                // resolved keep their new values, later ones keep their old values, and the done
                // call is not reached.
                if (propertyObject is bool)
                {
                    bool value = (bool)propertyObject;
                    UseCustomLocation = value;
                }
                else
                {
                    UseCustomLocation = __converter.ChangeType<bool>(propertyObject);
                }
            }
            else if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseCustomLocation"))
            {
                // Reached only when the store has no entry for the name and this instance declares
                // a default for it.
                object defaultValue = propertyDefault.GetDefaultValue("UseCustomLocation");
                if (defaultValue is bool)
                {
                    bool value2 = (bool)defaultValue;
                    UseCustomLocation = value2;
                }
                else if (defaultValue is not null)
                {
                    // A declared default of null matches neither branch, so the switch keeps its
                    // current value instead of being reset. Example: with no stored
                    // "UseCustomLocation" and a default of null, UseCustomLocation stays as it
                    // was.
                    UseCustomLocation = __converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                // This is the final fallback when neither the store nor a declared default
                // supplies a value, and it agrees with the attribute's Default = false.
                UseCustomLocation = false;
            }
            // The same three-step resolution follows for the show-analysis switch and for each
            // switch after it, in this order.
            object propertyObject2 = __store.GetPropertyObject("UseCustomShowAnalysisInLegend");
            if (propertyObject2 is not null)
            {
                if (propertyObject2 is bool)
                {
                    bool value3 = (bool)propertyObject2;
                    UseCustomShowAnalysisInLegend = value3;
                }
                else
                {
                    UseCustomShowAnalysisInLegend = __converter.ChangeType<bool>(propertyObject2);
                }
            }
            else if (this is IPropertyDefault propertyDefault2 && propertyDefault2.HasDefaultValue("UseCustomShowAnalysisInLegend"))
            {
                object defaultValue2 = propertyDefault2.GetDefaultValue("UseCustomShowAnalysisInLegend");
                if (defaultValue2 is bool)
                {
                    bool value4 = (bool)defaultValue2;
                    UseCustomShowAnalysisInLegend = value4;
                }
                else if (defaultValue2 is not null)
                {
                    UseCustomShowAnalysisInLegend = __converter.ChangeType<bool>(defaultValue2);
                }
            }
            else
            {
                UseCustomShowAnalysisInLegend = false;
            }
            object propertyObject3 = __store.GetPropertyObject("UseCustomShowListDescriptionInLegend");
            if (propertyObject3 is not null)
            {
                if (propertyObject3 is bool)
                {
                    bool value5 = (bool)propertyObject3;
                    UseCustomShowListDescriptionInLegend = value5;
                }
                else
                {
                    UseCustomShowListDescriptionInLegend = __converter.ChangeType<bool>(propertyObject3);
                }
            }
            else if (this is IPropertyDefault propertyDefault3 && propertyDefault3.HasDefaultValue("UseCustomShowListDescriptionInLegend"))
            {
                object defaultValue3 = propertyDefault3.GetDefaultValue("UseCustomShowListDescriptionInLegend");
                if (defaultValue3 is bool)
                {
                    bool value6 = (bool)defaultValue3;
                    UseCustomShowListDescriptionInLegend = value6;
                }
                else if (defaultValue3 is not null)
                {
                    UseCustomShowListDescriptionInLegend = __converter.ChangeType<bool>(defaultValue3);
                }
            }
            else
            {
                UseCustomShowListDescriptionInLegend = false;
            }
            // For the show-legend switch, a stored non-bool value is converted just like the
            // others. ActualShowLegendOverride, which sits next to it in meaning, is not part of
            // this load.
            object propertyObject4 = __store.GetPropertyObject("UseCustomShowLegend");
            if (propertyObject4 is not null)
            {
                if (propertyObject4 is bool)
                {
                    bool value7 = (bool)propertyObject4;
                    UseCustomShowLegend = value7;
                }
                else
                {
                    UseCustomShowLegend = __converter.ChangeType<bool>(propertyObject4);
                }
            }
            else if (this is IPropertyDefault propertyDefault4 && propertyDefault4.HasDefaultValue("UseCustomShowLegend"))
            {
                object defaultValue4 = propertyDefault4.GetDefaultValue("UseCustomShowLegend");
                if (defaultValue4 is bool)
                {
                    bool value8 = (bool)defaultValue4;
                    UseCustomShowLegend = value8;
                }
                else if (defaultValue4 is not null)
                {
                    UseCustomShowLegend = __converter.ChangeType<bool>(defaultValue4);
                }
            }
            else
            {
                UseCustomShowLegend = false;
            }
            // Example: a stored bool true sets UseCustomLayoutMode to true through the first
            // branch, and any declared default is not consulted.
            object propertyObject5 = __store.GetPropertyObject("UseCustomLayoutMode");
            if (propertyObject5 is not null)
            {
                if (propertyObject5 is bool)
                {
                    bool value9 = (bool)propertyObject5;
                    UseCustomLayoutMode = value9;
                }
                else
                {
                    UseCustomLayoutMode = __converter.ChangeType<bool>(propertyObject5);
                }
            }
            else if (this is IPropertyDefault propertyDefault5 && propertyDefault5.HasDefaultValue("UseCustomLayoutMode"))
            {
                object defaultValue5 = propertyDefault5.GetDefaultValue("UseCustomLayoutMode");
                if (defaultValue5 is bool)
                {
                    bool value10 = (bool)defaultValue5;
                    UseCustomLayoutMode = value10;
                }
                else if (defaultValue5 is not null)
                {
                    UseCustomLayoutMode = __converter.ChangeType<bool>(defaultValue5);
                }
            }
            else
            {
                UseCustomLayoutMode = false;
            }
            // Example: with no "UseCustomMargin" entry and an instance that does not implement
            // IPropertyDefault, the pattern test fails and the margin switch becomes false.
            object propertyObject6 = __store.GetPropertyObject("UseCustomMargin");
            if (propertyObject6 is not null)
            {
                if (propertyObject6 is bool)
                {
                    bool value11 = (bool)propertyObject6;
                    UseCustomMargin = value11;
                }
                else
                {
                    UseCustomMargin = __converter.ChangeType<bool>(propertyObject6);
                }
            }
            else if (this is IPropertyDefault propertyDefault6 && propertyDefault6.HasDefaultValue("UseCustomMargin"))
            {
                object defaultValue6 = propertyDefault6.GetDefaultValue("UseCustomMargin");
                if (defaultValue6 is bool)
                {
                    bool value12 = (bool)defaultValue6;
                    UseCustomMargin = value12;
                }
                else if (defaultValue6 is not null)
                {
                    UseCustomMargin = __converter.ChangeType<bool>(defaultValue6);
                }
            }
            else
            {
                UseCustomMargin = false;
            }
            // The default lookup repeats the IPropertyDefault type test for every switch, so an
            // instance either offers defaults for all of these names or for none through that
            // interface.
            object propertyObject7 = __store.GetPropertyObject("UseCustomAlignment");
            if (propertyObject7 is not null)
            {
                if (propertyObject7 is bool)
                {
                    bool value13 = (bool)propertyObject7;
                    UseCustomAlignment = value13;
                }
                else
                {
                    UseCustomAlignment = __converter.ChangeType<bool>(propertyObject7);
                }
            }
            else if (this is IPropertyDefault propertyDefault7 && propertyDefault7.HasDefaultValue("UseCustomAlignment"))
            {
                object defaultValue7 = propertyDefault7.GetDefaultValue("UseCustomAlignment");
                if (defaultValue7 is bool)
                {
                    bool value14 = (bool)defaultValue7;
                    UseCustomAlignment = value14;
                }
                else if (defaultValue7 is not null)
                {
                    UseCustomAlignment = __converter.ChangeType<bool>(defaultValue7);
                }
            }
            else
            {
                UseCustomAlignment = false;
            }
            object propertyObject8 = __store.GetPropertyObject("UseCustomSampleSize");
            if (propertyObject8 is not null)
            {
                if (propertyObject8 is bool)
                {
                    bool value15 = (bool)propertyObject8;
                    UseCustomSampleSize = value15;
                }
                else
                {
                    UseCustomSampleSize = __converter.ChangeType<bool>(propertyObject8);
                }
            }
            else if (this is IPropertyDefault propertyDefault8 && propertyDefault8.HasDefaultValue("UseCustomSampleSize"))
            {
                object defaultValue8 = propertyDefault8.GetDefaultValue("UseCustomSampleSize");
                if (defaultValue8 is bool)
                {
                    bool value16 = (bool)defaultValue8;
                    UseCustomSampleSize = value16;
                }
                else if (defaultValue8 is not null)
                {
                    UseCustomSampleSize = __converter.ChangeType<bool>(defaultValue8);
                }
            }
            else
            {
                UseCustomSampleSize = false;
            }
            // The sample width switch is read right after the sample size switch. The order among
            // switches matters only when a conversion throws, because the switches after the
            // failing one are then left unchanged.
            object propertyObject9 = __store.GetPropertyObject("UseCustomSampleWidth");
            if (propertyObject9 is not null)
            {
                if (propertyObject9 is bool)
                {
                    bool value17 = (bool)propertyObject9;
                    UseCustomSampleWidth = value17;
                }
                else
                {
                    UseCustomSampleWidth = __converter.ChangeType<bool>(propertyObject9);
                }
            }
            else if (this is IPropertyDefault propertyDefault9 && propertyDefault9.HasDefaultValue("UseCustomSampleWidth"))
            {
                object defaultValue9 = propertyDefault9.GetDefaultValue("UseCustomSampleWidth");
                if (defaultValue9 is bool)
                {
                    bool value18 = (bool)defaultValue9;
                    UseCustomSampleWidth = value18;
                }
                else if (defaultValue9 is not null)
                {
                    UseCustomSampleWidth = __converter.ChangeType<bool>(defaultValue9);
                }
            }
            else
            {
                UseCustomSampleWidth = false;
            }
            // The hide-forecast switch is resolved in the same three steps. A stored value always
            // takes priority over a declared default, even when the stored value is false.
            object propertyObject10 = __store.GetPropertyObject("UseCustomHideForecast");
            if (propertyObject10 is not null)
            {
                if (propertyObject10 is bool)
                {
                    bool value19 = (bool)propertyObject10;
                    UseCustomHideForecast = value19;
                }
                else
                {
                    UseCustomHideForecast = __converter.ChangeType<bool>(propertyObject10);
                }
            }
            else if (this is IPropertyDefault propertyDefault10 && propertyDefault10.HasDefaultValue("UseCustomHideForecast"))
            {
                object defaultValue10 = propertyDefault10.GetDefaultValue("UseCustomHideForecast");
                if (defaultValue10 is bool)
                {
                    bool value20 = (bool)defaultValue10;
                    UseCustomHideForecast = value20;
                }
                else if (defaultValue10 is not null)
                {
                    UseCustomHideForecast = __converter.ChangeType<bool>(defaultValue10);
                }
            }
            else
            {
                UseCustomHideForecast = false;
            }
            object propertyObject11 = __store.GetPropertyObject("UseCustomIsReversed");
            if (propertyObject11 is not null)
            {
                if (propertyObject11 is bool)
                {
                    bool value21 = (bool)propertyObject11;
                    UseCustomIsReversed = value21;
                }
                else
                {
                    UseCustomIsReversed = __converter.ChangeType<bool>(propertyObject11);
                }
            }
            else if (this is IPropertyDefault propertyDefault11 && propertyDefault11.HasDefaultValue("UseCustomIsReversed"))
            {
                object defaultValue11 = propertyDefault11.GetDefaultValue("UseCustomIsReversed");
                if (defaultValue11 is bool)
                {
                    bool value22 = (bool)defaultValue11;
                    UseCustomIsReversed = value22;
                }
                else if (defaultValue11 is not null)
                {
                    UseCustomIsReversed = __converter.ChangeType<bool>(defaultValue11);
                }
            }
            else
            {
                UseCustomIsReversed = false;
            }
            // Distance and spacing are separate switches with separate store keys,
            // "UseCustomDistance" and "UseCustomSpacing", even though their attribute labels read
            // the same.
            object propertyObject12 = __store.GetPropertyObject("UseCustomDistance");
            if (propertyObject12 is not null)
            {
                if (propertyObject12 is bool)
                {
                    bool value23 = (bool)propertyObject12;
                    UseCustomDistance = value23;
                }
                else
                {
                    UseCustomDistance = __converter.ChangeType<bool>(propertyObject12);
                }
            }
            else if (this is IPropertyDefault propertyDefault12 && propertyDefault12.HasDefaultValue("UseCustomDistance"))
            {
                object defaultValue12 = propertyDefault12.GetDefaultValue("UseCustomDistance");
                if (defaultValue12 is bool)
                {
                    bool value24 = (bool)defaultValue12;
                    UseCustomDistance = value24;
                }
                else if (defaultValue12 is not null)
                {
                    UseCustomDistance = __converter.ChangeType<bool>(defaultValue12);
                }
            }
            else
            {
                UseCustomDistance = false;
            }
            // This is the last switch resolved. After its block, the state interface call marks
            // the end of loading from the store.
            object propertyObject13 = __store.GetPropertyObject("UseCustomSpacing");
            if (propertyObject13 is not null)
            {
                if (propertyObject13 is bool)
                {
                    bool value25 = (bool)propertyObject13;
                    UseCustomSpacing = value25;
                }
                else
                {
                    UseCustomSpacing = __converter.ChangeType<bool>(propertyObject13);
                }
            }
            else if (this is IPropertyDefault propertyDefault13 && propertyDefault13.HasDefaultValue("UseCustomSpacing"))
            {
                object defaultValue13 = propertyDefault13.GetDefaultValue("UseCustomSpacing");
                if (defaultValue13 is bool)
                {
                    bool value26 = (bool)defaultValue13;
                    UseCustomSpacing = value26;
                }
                else if (defaultValue13 is not null)
                {
                    UseCustomSpacing = __converter.ChangeType<bool>(defaultValue13);
                }
            }
            else
            {
                // This is the fallback to false for the spacing switch. The
                // DoneSettingPropertiesFromSet call that follows runs only if no earlier
                // conversion threw.
                UseCustomSpacing = false;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
