/*
 * Holds a time chart's minor grid line settings (color, width, dash style and visibility), each
 * with a string naming a bound variable. The static constructor registers ApplyVariablesGenerated,
 * which resolves each bound source in a ManuscriptPropertiesBase store and writes the converted
 * variable value under the matching value key. LoadRecordFromStoreGenerated reads those keys into
 * the properties, falling back to IPropertyDefault values and then to fixed ones. A variable value
 * therefore reaches the properties only if variables are applied to the store before loading.
 * ApplyTo copies all eight values to another instance, gated by an optional filter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class MinorGridLinesProperties : PropertyChangedBase, IGeneratedApplyProperties<MinorGridLinesProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Runs once, when the type is first touched, so the resolver is registered with
        /// ManuscriptUtilities before any instance exists.
        /// </summary>
        static MinorGridLinesProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<MinorGridLinesProperties>(ApplyVariablesGenerated);
        }


        /// <summary>
        /// Non-generic entry for callers that hold only an object. A target of another type makes
        /// the cast throw InvalidCastException, while a null target passes the cast and is rejected
        /// by ApplyTo's null check.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((MinorGridLinesProperties) target, recordFactory, filter);
        }

        /// <summary>
        ///     Applies the current properties values to the specified target object.
        ///     See <see cref="ManuscriptPropertyAttribute"/> for details on properties.
        /// </summary>
        /// <param name="target">The target object to apply the values to.</param>
        /// <param name="recordFactory">Records used to resolve ID values.</param>
        /// <param name="filter">Function taking two arguments, target and propertyName</param>
        /// <exception cref="ArgumentNullException">Target is null</exception>
        public virtual void ApplyTo(MinorGridLinesProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Checked first so the failure is an ArgumentNullException naming target, rather than
            // a NullReferenceException on the first assignment.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The filter gets this source instance, not the target, plus the property name, and a
            // null filter copies everything. For example, a filter that returns true only for
            // "ShowGridLines" leaves the target's color, width, dash style and all four sources
            // untouched.
            if (filter == null || filter(this, nameof(LineColor)))
            {
                target.LineColor = LineColor;
            }

            if (filter == null || filter(this, nameof(LineWidth)))
            {
                target.LineWidth = LineWidth;
            }

            if (filter == null || filter(this, nameof(LineDashStyle)))
            {
                target.LineDashStyle = LineDashStyle;
            }

            if (filter == null || filter(this, nameof(ShowGridLines)))
            {
                target.ShowGridLines = ShowGridLines;
            }

            // Source strings are copied as well, so the target ends up bound to the same variables
            // as this instance.
            if (filter == null || filter(this, nameof(LineColorSource)))
            {
                target.LineColorSource = LineColorSource;
            }

            if (filter == null || filter(this, nameof(LineWidthSource)))
            {
                target.LineWidthSource = LineWidthSource;
            }

            if (filter == null || filter(this, nameof(LineDashStyleSource)))
            {
                target.LineDashStyleSource = LineDashStyleSource;
            }

            if (filter == null || filter(this, nameof(ShowGridLinesSource)))
            {
                target.ShowGridLinesSource = ShowGridLinesSource;
            }
        }

        /// <summary>
        /// Takes the store rather than an instance, so it is static and reaches values only through
        /// store keys. For each of the four bindable properties it reads the source key. Only
        /// values starting with the ordinal prefix "Variable\" are looked up, and the whole source
        /// string, prefix included, is the dictionary key. For example, LineWidthSource
        /// "Variable\Width", found with a non-null value that is not a double, is passed to the
        /// converter and stored under "LineWidth".
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store , IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            {
                // A null source, or one without the prefix, means the property is not
                // variable-bound, and its value key is left untouched.
                var __source = __store.GetProperty<string>("LineColorSource");
                if (__source != null && __source.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__source, out __variable))
                    {
                        // An unknown variable clears the binding in the store, while the stored
                        // LineColor keeps whatever it already held.
                        __store.StoreProperty("LineColorSource", null);
                    }
                    else
                    {
                        // A null result from the variable changes nothing, leaving both the
                        // binding and the stored color as they were.
                        var __value = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (__value != null)
                        {
                            // The type test skips the converter when the value is already a boxed
                            // Color.
                            if (!(__value is System.Windows.Media.Color))
                                __value = __converter.ChangeType(typeof(System.Windows.Media.Color), __value);
                            // Written under the value key, not the source key, so loading the
                            // store afterwards picks it up as LineColor.
                            __store.StoreProperty(nameof(LineColor), __value);
                        }
                    }
                }
            }
            {
                // Same steps for width: a missing variable clears LineWidthSource, and a found one
                // stores a double under LineWidth.
                var __source = __store.GetProperty<string>("LineWidthSource");
                if (__source != null && __source.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__source, out __variable))
                    {
                        __store.StoreProperty("LineWidthSource", null);
                    }
                    else
                    {
                        var __value = __variable.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty(nameof(LineWidth), __value);
                        }
                    }
                }
            }
            {
                // Same steps for dash style, converting to the LineDashStyle type before storing
                // under LineDashStyle.
                var __source = __store.GetProperty<string>("LineDashStyleSource");
                if (__source != null && __source.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__source, out __variable))
                    {
                        __store.StoreProperty("LineDashStyleSource", null);
                    }
                    else
                    {
                        var __value = __variable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), null);
                        if (__value != null)
                        {
                            if (!(__value is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle))
                                __value = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), __value);
                            __store.StoreProperty(nameof(LineDashStyle), __value);
                        }
                    }
                }
            }
            {
                // Same steps for visibility, storing a bool under ShowGridLines.
                var __source = __store.GetProperty<string>("ShowGridLinesSource");
                if (__source != null && __source.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    DocumentVariable __variable;
                    if (!__variables.TryGetValue(__source, out __variable))
                    {
                        __store.StoreProperty("ShowGridLinesSource", null);
                    }
                    else
                    {
                        var __value = __variable.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty(nameof(ShowGridLines), __value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initial values match the fixed fallbacks in LoadRecordFromStoreGenerated: White and 0.5
        /// here, while dash style and visibility start at their type defaults, which makes
        /// visibility false.
        /// </summary>
        private Color m_lineColor = Colors.White;
        private double m_lineWidth = 0.5;
        private ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_lineDashStyle;
        private bool m_showGridLines;
        /// <summary>
        /// A null source means the matching value is not bound to a variable.
        /// </summary>
        private string m_lineColorSource;
        private string m_lineWidthSource;
        private string m_lineDashStyleSource;
        private string m_showGridLinesSource;

        /// <summary>
        /// Forwards to the protected virtual method, so a subclass override also runs when callers
        /// load through the interface.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Fills each property from the store in three tiers. First comes a stored non-null value,
        /// converted if not already the right type. Otherwise a default from IPropertyDefault is
        /// used when this instance implements it and has one for that name. Otherwise a fixed
        /// fallback applies. The four source strings skip the middle tier and become null when
        /// absent. Every assignment goes through the property setters, and after all eight,
        /// DoneSettingPropertiesFromSet is called if the instance implements
        /// IManuscriptPropertiesState.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            {
                var __value = __store.GetPropertyObject("LineColor");
                if (__value != null)
                {
                    if (__value is Color __parsed)
                        LineColor = __parsed;
                    else
                        LineColor = __converter.ChangeType<Color>(__value);
                }
                else if (this is IPropertyDefault __source && __source.HasDefaultValue("LineColor"))
                {
                    var __defaultValue = __source.GetDefaultValue("LineColor");
                    // A default that is present but null matches neither branch, so LineColor
                    // keeps its current value instead of falling back to White.
                    if (__defaultValue is Color __defaultColor)
                        LineColor = __defaultColor;
                    else if (__defaultValue != null)
                        LineColor = __converter.ChangeType<Color>(__defaultValue);
                }
                else
                {
                    // The fallback goes through the converter as the string "White", the same text
                    // as the attribute Default on LineColor.
                    LineColor = __converter.ChangeType<Color>("White");
                }
            }
            {
                var __value = __store.GetPropertyObject("LineWidth");
                if (__value != null)
                {
                    if (__value is double __parsed)
                        LineWidth = __parsed;
                    else
                        LineWidth = __converter.ChangeType<double>(__value);
                }
                else if (this is IPropertyDefault __source && __source.HasDefaultValue("LineWidth"))
                {
                    var __defaultValue = __source.GetDefaultValue("LineWidth");
                    if (__defaultValue is double __defaultDouble)
                        LineWidth = __defaultDouble;
                    else if (__defaultValue != null)
                        LineWidth = __converter.ChangeType<double>(__defaultValue);
                }
                else
                {
                    // Same 0.5 as the field initializer and the attribute Default on LineWidth.
                    LineWidth = 0.5;
                }
            }
            {
                var __value = __store.GetPropertyObject("LineDashStyle");
                if (__value != null)
                {
                    if (__value is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle __parsed)
                        LineDashStyle = __parsed;
                    else
                        LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(__value);
                }
                else if (this is IPropertyDefault __source && __source.HasDefaultValue("LineDashStyle"))
                {
                    var __defaultValue = __source.GetDefaultValue("LineDashStyle");
                    if (__defaultValue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle __defaultLineDashStyle)
                        LineDashStyle = __defaultLineDashStyle;
                    else if (__defaultValue != null)
                        LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(__defaultValue);
                }
                else
                {
                    // Dash style has no attribute default, so the fallback is whatever instance
                    // the converter's CreateType builds for the type.
                    LineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) __converter.CreateType(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle));
                }
            }
            {
                var __value = __store.GetPropertyObject("ShowGridLines");
                if (__value != null)
                {
                    if (__value is bool __parsed)
                        ShowGridLines = __parsed;
                    else
                        ShowGridLines = __converter.ChangeType<bool>(__value);
                }
                else if (this is IPropertyDefault __source && __source.HasDefaultValue("ShowGridLines"))
                {
                    var __defaultValue = __source.GetDefaultValue("ShowGridLines");
                    if (__defaultValue is bool __defaultBool)
                        ShowGridLines = __defaultBool;
                    else if (__defaultValue != null)
                        ShowGridLines = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                {
                    // Same false as the attribute Default on ShowGridLines.
                    ShowGridLines = false;
                }
            }
            {
                // Source keys have no default tier: a missing or null entry clears any binding
                // this instance held.
                var __value = __store.GetPropertyObject("LineColorSource");
                if (__value != null)
                {
                    if (__value is string __parsed)
                        LineColorSource = __parsed;
                    else
                        LineColorSource = __converter.ChangeType<string>(__value);
                }
                else
                {
                    LineColorSource = null;
                }
            }
            {
                var __value = __store.GetPropertyObject("LineWidthSource");
                if (__value != null)
                {
                    if (__value is string __parsed)
                        LineWidthSource = __parsed;
                    else
                        LineWidthSource = __converter.ChangeType<string>(__value);
                }
                else
                {
                    LineWidthSource = null;
                }
            }
            {
                var __value = __store.GetPropertyObject("LineDashStyleSource");
                if (__value != null)
                {
                    if (__value is string __parsed)
                        LineDashStyleSource = __parsed;
                    else
                        LineDashStyleSource = __converter.ChangeType<string>(__value);
                }
                else
                {
                    LineDashStyleSource = null;
                }
            }
            {
                var __value = __store.GetPropertyObject("ShowGridLinesSource");
                if (__value != null)
                {
                    if (__value is string __parsed)
                        ShowGridLinesSource = __parsed;
                    else
                        ShowGridLinesSource = __converter.ChangeType<string>(__value);
                }
                else
                {
                    ShowGridLinesSource = null;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        ///     Variable source state.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LineColor" })]
        public string LineColorSource
        {
            get {return m_lineColorSource;}
            // The stored string doubles as the dictionary key in ApplyVariablesGenerated, and it
            // binds LineColor only when it starts with "Variable\".
            set {SetProperty(ref m_lineColorSource, value);}
        }

        /// <summary>
        ///     Variable source state.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LineWidth" })]
        public string LineWidthSource
        {
            get {return m_lineWidthSource;}
            set {SetProperty(ref m_lineWidthSource, value);}
        }

        /// <summary>
        ///     Variable source state.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LineDashStyle" })]
        public string LineDashStyleSource
        {
            get {return m_lineDashStyleSource;}
            set {SetProperty(ref m_lineDashStyleSource, value);}
        }

        /// <summary>
        ///     Variable source state.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ShowGridLines" })]
        public string ShowGridLinesSource
        {
            // VariableTargets ties this source to ShowGridLines, the value key
            // ApplyVariablesGenerated writes when the binding resolves.
            get {return m_showGridLinesSource;}
            set {SetProperty(ref m_showGridLinesSource, value);}
        }
    }
}
