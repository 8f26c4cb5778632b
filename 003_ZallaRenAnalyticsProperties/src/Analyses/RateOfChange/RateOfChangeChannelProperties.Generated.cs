/*
 * Holds the settings of a rate-of-change channel (method, unit, mode, length and a force flag),
 * with one source string per setting that can bind it to a document variable. The static
 * constructor registers ApplyVariablesGenerated, which resolves those bindings in a property store
 * after the ListChannelBase ones and writes the converted values under the setting names.
 * LoadRecordFromStoreGenerated reads the store into the properties after the base class load,
 * using fallbacks for missing entries. ApplyTo copies the base part, then every setting and
 * source, to another instance under an optional per-name filter.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.RateOfChange
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class RateOfChangeChannelProperties : global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase
    {
        private RateOfChangeMethod m_method;
        private bool m_force;
        private RateOfChangeMode m_mode;
        /// <summary>
        /// Each ...Source string names a document variable for one setting. ApplyVariablesGenerated
        /// acts only on values that start with "Variable\" and ignores every other value.
        /// </summary>
        private string m_methodSource;
        private string m_unitSource;
        private string m_modeSource;
        private string m_lengthSource;
        private string m_forceSource;
        /// <summary>
        /// Unit and Length are the only settings with initializers. These repeat the attribute
        /// Defaults and the load fallbacks (Year and 1), so a change to one of them should be
        /// mirrored in the others.
        /// </summary>
        private StandardLengthUnit m_unit = StandardLengthUnit.Year;
        private int m_length = 1;

        [ManuscriptProperty("Rate of change method", Default = RateOfChangeMethod.None)]
        public RateOfChangeMethod Method
        {
            get { return m_method; }
            set { this.UpdateProperty(ref m_method, value, "Method"); }
        }

        [ManuscriptProperty("Rate of change unit", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit Unit
        {
            get { return m_unit; }
            set { this.UpdateProperty(ref m_unit, value, "Unit"); }
        }

        [ManuscriptProperty("Rate of change mode", Default = RateOfChangeMode.FixedPeriod)]
        public RateOfChangeMode Mode
        {
            get { return m_mode; }
            set { this.UpdateProperty(ref m_mode, value, "Mode"); }
        }

        [ManuscriptProperty("Rate of change length", Default = 1)]
        public int Length
        {
            get { return m_length; }
            set { this.UpdateProperty(ref m_length, value, "Length"); }
        }

        [ManuscriptProperty("Force rate of change", Default = false)]
        public bool Force
        {
            get { return m_force; }
            set { this.UpdateProperty(ref m_force, value, "Force"); }
        }

        /// <summary>
        /// True only when the method measures change over a period and the unit is not Observation.
        /// For example, ChangeOverPeriodPercentage with Unit Year gives true, the same method with
        /// Unit Observation gives false, and Method None gives false whatever the unit.
        /// </summary>
        public bool CanDoModeSettingsBase
        {
            get
            {
                bool methodSupportsMode;
                switch (Method)
                {
                    case RateOfChangeMethod.ChangeOverPeriodValue:
                    case RateOfChangeMethod.ChangeOverPeriodPercentage:
                    case RateOfChangeMethod.LogChangeOverPeriod:
                        methodSupportsMode = true;
                        break;
                    default:
                        methodSupportsMode = false;
                        break;
                }

                return methodSupportsMode && Unit != StandardLengthUnit.Observation;
            }
        }

        /// <summary>
        /// VariableTargets ties this source to the Method setting. ApplyVariablesGenerated uses the
        /// same pairing by name when it writes the variable's value into the store under "Method".
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Method" })]
        public string MethodSource
        {
            get { return m_methodSource; }
            // Sources are set through base.SetProperty, while the settings go through the
            // UpdateProperty extension. Keep that split when adding a new source and setting pair.
            set { base.SetProperty(ref m_methodSource, value, "MethodSource"); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Unit" })]
        public string UnitSource
        {
            get { return m_unitSource; }
            set { base.SetProperty(ref m_unitSource, value, "UnitSource"); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Mode" })]
        public string ModeSource
        {
            get { return m_modeSource; }
            set { base.SetProperty(ref m_modeSource, value, "ModeSource"); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Length" })]
        public string LengthSource
        {
            get { return m_lengthSource; }
            set { base.SetProperty(ref m_lengthSource, value, "LengthSource"); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Force" })]
        public string ForceSource
        {
            get { return m_forceSource; }
            set { base.SetProperty(ref m_forceSource, value, "ForceSource"); }
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used. It registers
        /// ApplyVariablesGenerated for this type with ManuscriptUtilities.
        /// </summary>
        static RateOfChangeChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<RateOfChangeChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Works on the property store rather than on an instance. Each binding reads a source
        /// string from the store and, when the source resolves, overwrites the paired setting in
        /// the store. The five bindings are independent and follow the same pattern, so one
        /// unresolved source does not stop the rest.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // The ListChannelBase bindings are applied first, so the base settings are resolved in
            // the store before this type's own settings.
            ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase), __store, __variables, __converter);

            var source_MethodSource = __store.GetProperty<string>("MethodSource");
            // A null source, or one without the ordinal, case-sensitive "Variable\" prefix, leaves
            // the store untouched. For example, "variable\X" is skipped because of its lower-case
            // v.
            if (source_MethodSource != null && source_MethodSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                // The variable dictionary is looked up with the full source string, prefix
                // included, so dictionary keys must carry the same "Variable\" prefix.
                if (!__variables.TryGetValue(source_MethodSource, out var variable))
                {
                    // An unknown variable name clears MethodSource in the store but leaves the
                    // stored Method value as it was. The channel keeps its last value and no
                    // longer points at a variable.
                    __store.StoreProperty("MethodSource", null);
                }
                else
                {
                    // ValueFromField is asked for a RateOfChangeMethod. A null result writes
                    // nothing, so Method keeps its stored value while MethodSource still names the
                    // variable.
                    var __propertyValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod));

                    if (__propertyValue != null)
                    {
                        if (!(__propertyValue is global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod))
                        {
                            // A value of another type from the variable is converted to
                            // RateOfChangeMethod through the converter before it is stored,
                            // instead of being stored as it is.
                            __propertyValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod), __propertyValue);
                        }

                        // The value is written into the store, not onto an instance. It reaches
                        // the Method property when LoadRecordFromStoreGenerated later reads the
                        // store.
                        __store.StoreProperty("Method", __propertyValue);
                    }
                }
            }

            var source_UnitSource = __store.GetProperty<string>("UnitSource");
            if (source_UnitSource != null && source_UnitSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(source_UnitSource, out var variable))
                {
                    // Same handling as MethodSource: an unresolved name clears UnitSource and
                    // keeps the stored Unit.
                    __store.StoreProperty("UnitSource", null);
                }
                else
                {
                    var __propertyValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit));

                    if (__propertyValue != null)
                    {
                        if (!(__propertyValue is global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit))
                        {
                            __propertyValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit), __propertyValue);
                        }

                        // A Unit taken from a variable also affects CanDoModeSettingsBase once
                        // loaded. For example, a variable yielding Observation turns that property
                        // false.
                        __store.StoreProperty("Unit", __propertyValue);
                    }
                }
            }

            var source_ModeSource = __store.GetProperty<string>("ModeSource");
            if (source_ModeSource != null && source_ModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(source_ModeSource, out var variable))
                {
                    __store.StoreProperty("ModeSource", null);
                }
                else
                {
                    var __propertyValue = variable.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode));

                    if (__propertyValue != null)
                    {
                        if (!(__propertyValue is global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode))
                        {
                            __propertyValue = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode), __propertyValue);
                        }

                        __store.StoreProperty("Mode", __propertyValue);
                    }
                }
            }

            var source_LengthSource = __store.GetProperty<string>("LengthSource");
            if (source_LengthSource != null && source_LengthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(source_LengthSource, out var variable))
                {
                    __store.StoreProperty("LengthSource", null);
                }
                else
                {
                    // Length is resolved as an int. A variable yielding another type, for example
                    // a double or a string, goes through the converter rather than being stored as
                    // it is.
                    var __propertyValue = variable.ValueFromField(typeof(int));

                    if (__propertyValue != null)
                    {
                        if (!(__propertyValue is int))
                        {
                            __propertyValue = __converter.ChangeType(typeof(int), __propertyValue);
                        }

                        __store.StoreProperty("Length", __propertyValue);
                    }
                }
            }

            var source_ForceSource = __store.GetProperty<string>("ForceSource");
            if (source_ForceSource != null && source_ForceSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(source_ForceSource, out var variable))
                {
                    // Force follows the same pattern with a bool value. A missing variable clears
                    // only ForceSource.
                    __store.StoreProperty("ForceSource", null);
                }
                else
                {
                    var __propertyValue = variable.ValueFromField(typeof(bool));

                    if (__propertyValue != null)
                    {
                        if (!(__propertyValue is bool))
                        {
                            __propertyValue = __converter.ChangeType(typeof(bool), __propertyValue);
                        }

                        __store.StoreProperty("Force", __propertyValue);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the ListChannelBase part first, then this type's settings and sources, with each
        /// one gated by the filter. Sources are copied as well, so the target ends up bound to the
        /// same variables.
        /// </summary>
        public override void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            var __typedTarget = target as RateOfChangeChannelProperties;
            // A target that is a ListChannelBase of another type gets only the base properties
            // copied. The method then returns here without an error.
            if (__typedTarget == null)
            {
                return;
            }

            // A null filter copies every property. Otherwise the filter receives this source
            // instance and the property name, and a false result leaves that property on the
            // target unchanged.
            if (filter == null || filter(this, "Method"))
            {
                __typedTarget.Method = Method;
            }

            if (filter == null || filter(this, "Unit"))
            {
                __typedTarget.Unit = Unit;
            }

            if (filter == null || filter(this, "Mode"))
            {
                __typedTarget.Mode = Mode;
            }

            if (filter == null || filter(this, "Length"))
            {
                __typedTarget.Length = Length;
            }

            if (filter == null || filter(this, "Force"))
            {
                __typedTarget.Force = Force;
            }

            // Source strings are filtered by their own names. A filter can therefore copy a
            // setting without its variable binding, or the other way round.
            if (filter == null || filter(this, "MethodSource"))
            {
                __typedTarget.MethodSource = MethodSource;
            }

            if (filter == null || filter(this, "UnitSource"))
            {
                __typedTarget.UnitSource = UnitSource;
            }

            if (filter == null || filter(this, "ModeSource"))
            {
                __typedTarget.ModeSource = ModeSource;
            }

            if (filter == null || filter(this, "LengthSource"))
            {
                __typedTarget.LengthSource = LengthSource;
            }

            if (filter == null || filter(this, "ForceSource"))
            {
                __typedTarget.ForceSource = ForceSource;
            }
        }

        /// <summary>
        /// Rebuilds the properties from the store after the base class has loaded its own. As its
        /// last step, it calls DoneSettingPropertiesFromSet when the instance implements
        /// IManuscriptPropertiesState, so that call comes only after every property here has been
        /// set.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Base properties load first, so this type's values are set after them.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            var __value_Method = __store.GetPropertyObject("Method");
            // A stored value of the exact enum type is assigned directly. Any other non-null
            // object is converted through the converter.
            if (__value_Method != null)
            {
                if (__value_Method is global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod)
                {
                    var __casted_Method = (global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod)__value_Method;
                    Method = __casted_Method;
                }
                else
                {
                    Method = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>(__value_Method);
                }
            }
            else
            {
                // With nothing stored, a default from IPropertyDefault wins over the built-in
                // None. If that default is null, neither branch assigns a value and Method keeps
                // its current value.
                if (this is IPropertyDefault __default_Method && __default_Method.HasDefaultValue("Method"))
                {
                    var __defaultValue_Method = __default_Method.GetDefaultValue("Method");
                    if (__defaultValue_Method is global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod)
                    {
                        var __defaultCasted_Method = (global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod)__defaultValue_Method;
                        Method = __defaultCasted_Method;
                    }
                    else if (__defaultValue_Method != null)
                    {
                        Method = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>(__defaultValue_Method);
                    }
                }
                else
                {
                    // None here matches the attribute's Default.
                    Method = global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod.None;
                }
            }

            var __value_Unit = __store.GetPropertyObject("Unit");
            if (__value_Unit != null)
            {
                if (__value_Unit is global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit)
                {
                    var __casted_Unit = (global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit)__value_Unit;
                    Unit = __casted_Unit;
                }
                else
                {
                    Unit = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit>(__value_Unit);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_Unit && __default_Unit.HasDefaultValue("Unit"))
                {
                    var __defaultValue_Unit = __default_Unit.GetDefaultValue("Unit");
                    if (__defaultValue_Unit is global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit)
                    {
                        var __defaultCasted_Unit = (global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit)__defaultValue_Unit;
                        Unit = __defaultCasted_Unit;
                    }
                    else if (__defaultValue_Unit != null)
                    {
                        Unit = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit>(__defaultValue_Unit);
                    }
                }
                else
                {
                    // Year matches the field initializer and the attribute's Default.
                    Unit = global::ZallaRen.AnalyticsProperties.Analyses.StandardLengthUnit.Year;
                }
            }

            var __value_Mode = __store.GetPropertyObject("Mode");
            if (__value_Mode != null)
            {
                if (__value_Mode is global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode)
                {
                    var __casted_Mode = (global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode)__value_Mode;
                    Mode = __casted_Mode;
                }
                else
                {
                    Mode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>(__value_Mode);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_Mode && __default_Mode.HasDefaultValue("Mode"))
                {
                    var __defaultValue_Mode = __default_Mode.GetDefaultValue("Mode");
                    if (__defaultValue_Mode is global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode)
                    {
                        var __defaultCasted_Mode = (global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode)__defaultValue_Mode;
                        Mode = __defaultCasted_Mode;
                    }
                    else if (__defaultValue_Mode != null)
                    {
                        Mode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>(__defaultValue_Mode);
                    }
                }
                else
                {
                    // FixedPeriod matches the attribute's Default; the field itself has no
                    // initializer.
                    Mode = global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode.FixedPeriod;
                }
            }

            var __value_Length = __store.GetPropertyObject("Length");
            if (__value_Length != null)
            {
                if (__value_Length is int)
                {
                    var __casted_Length = (int)__value_Length;
                    Length = __casted_Length;
                }
                else
                {
                    // A stored Length of another type, for example a long or a string, is turned
                    // into an int by the converter instead of being cast.
                    Length = __converter.ChangeType<int>(__value_Length);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_Length && __default_Length.HasDefaultValue("Length"))
                {
                    var __defaultValue_Length = __default_Length.GetDefaultValue("Length");
                    if (__defaultValue_Length is int)
                    {
                        var __defaultCasted_Length = (int)__defaultValue_Length;
                        Length = __defaultCasted_Length;
                    }
                    else if (__defaultValue_Length != null)
                    {
                        Length = __converter.ChangeType<int>(__defaultValue_Length);
                    }
                }
                else
                {
                    // The value 1 matches the field initializer and the attribute's Default.
                    Length = 1;
                }
            }

            var __value_Force = __store.GetPropertyObject("Force");
            if (__value_Force != null)
            {
                if (__value_Force is bool)
                {
                    var __casted_Force = (bool)__value_Force;
                    Force = __casted_Force;
                }
                else
                {
                    Force = __converter.ChangeType<bool>(__value_Force);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_Force && __default_Force.HasDefaultValue("Force"))
                {
                    var __defaultValue_Force = __default_Force.GetDefaultValue("Force");
                    if (__defaultValue_Force is bool)
                    {
                        var __defaultCasted_Force = (bool)__defaultValue_Force;
                        Force = __defaultCasted_Force;
                    }
                    else if (__defaultValue_Force != null)
                    {
                        Force = __converter.ChangeType<bool>(__defaultValue_Force);
                    }
                }
                else
                {
                    Force = false;
                }
            }

            // Sources are plain strings with no default lookup. A missing entry resets the source
            // to null, and ApplyVariablesGenerated then skips that setting.
            var __value_MethodSource = __store.GetPropertyObject("MethodSource");
            if (__value_MethodSource != null)
            {
                if (__value_MethodSource is string __stringValue_MethodSource)
                {
                    MethodSource = __stringValue_MethodSource;
                }
                else
                {
                    // A non-string stored object is converted to a string rather than dropped.
                    MethodSource = __converter.ChangeType<string>(__value_MethodSource);
                }
            }
            else
            {
                MethodSource = null;
            }

            var __value_UnitSource = __store.GetPropertyObject("UnitSource");
            if (__value_UnitSource != null)
            {
                if (__value_UnitSource is string __stringValue_UnitSource)
                {
                    UnitSource = __stringValue_UnitSource;
                }
                else
                {
                    UnitSource = __converter.ChangeType<string>(__value_UnitSource);
                }
            }
            else
            {
                UnitSource = null;
            }

            var __value_ModeSource = __store.GetPropertyObject("ModeSource");
            if (__value_ModeSource != null)
            {
                if (__value_ModeSource is string __stringValue_ModeSource)
                {
                    ModeSource = __stringValue_ModeSource;
                }
                else
                {
                    ModeSource = __converter.ChangeType<string>(__value_ModeSource);
                }
            }
            else
            {
                ModeSource = null;
            }

            var __value_LengthSource = __store.GetPropertyObject("LengthSource");
            if (__value_LengthSource != null)
            {
                if (__value_LengthSource is string __stringValue_LengthSource)
                {
                    LengthSource = __stringValue_LengthSource;
                }
                else
                {
                    LengthSource = __converter.ChangeType<string>(__value_LengthSource);
                }
            }
            else
            {
                LengthSource = null;
            }

            var __value_ForceSource = __store.GetPropertyObject("ForceSource");
            if (__value_ForceSource != null)
            {
                if (__value_ForceSource is string __stringValue_ForceSource)
                {
                    ForceSource = __stringValue_ForceSource;
                }
                else
                {
                    ForceSource = __converter.ChangeType<string>(__value_ForceSource);
                }
            }
            else
            {
                // Setting a missing source to null also drops any binding left from an earlier
                // load of the same instance.
                ForceSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
