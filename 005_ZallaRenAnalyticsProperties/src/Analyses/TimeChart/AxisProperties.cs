/*
 * Holds the settings shared by every kind of chart axis: tick mode, label visibility, spacing and
 * distance. The default spacing and distance come from each derived constructor rather than from
 * fixed literals. HasDefaultValue and GetDefaultValue report those per-instance defaults, so that
 * LoadRecordFromStoreGenerated can fall back to them when the store has no entry. The static
 * constructor registers ApplyVariablesGenerated, which rewrites stored values from document
 * variables named by the *Source strings. ApplyTo copies values and sources onto another axis,
 * with the FontPropertiesBase part handled by the base class at each stage.
 */
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Enums;
using System;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Specifies the properties for axis.
    /// Note: Use axis annotation style to control the style of
    /// the axis annotation drawings.
    /// </summary>
    [ManuscriptGenerator, CLSCompliant(false)]
    public abstract class AxisProperties : FontPropertiesBase
    {
        /// <summary>
        /// Registers this type's variable resolver with ManuscriptUtilities once, before the type
        /// is first used.
        /// </summary>
        static AxisProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<AxisProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisProperties"/> class.
        /// </summary>
        /// <param name="defaultSpacing">The default spacing.</param>
        /// <param name="defaultDistance">The default distance.</param>
        protected AxisProperties(double defaultSpacing, double defaultDistance) : base(FontWeights.Normal, 12, null)
        {
            // Each value is written twice: once as the current value and once as the fixed
            // default. A later Spacing change therefore does not move the default that reloads
            // fall back to.
            m_spacing = m_defaultSpacing = defaultSpacing;
            m_distance = m_defaultDistance = defaultDistance;
        }

        /// <summary>
        /// These are readonly and are not copied by ApplyTo, so a target keeps the defaults from
        /// its own constructor.
        /// </summary>
        private readonly double m_defaultSpacing;
        private readonly double m_defaultDistance;

        /// <summary>
        /// Outside must match the attribute Default and the last fallback in
        /// LoadRecordFromStoreGenerated.
        /// </summary>
        private AxisTickMode m_tickMode = AxisTickMode.Outside;

        /// <summary>
        /// True must match the attribute Default and the last fallback in
        /// LoadRecordFromStoreGenerated.
        /// </summary>
        private bool m_showLabels = true;

        /// <summary>
        /// Unlike TickMode and ShowLabels, these start from constructor arguments; their attributes
        /// declare no Default.
        /// </summary>
        private double m_spacing;
        private double m_distance;

        /// <summary>
        /// Gets or sets the tick mode.
        /// </summary>
        [ManuscriptProperty("Axis tick mode.", Default = AxisTickMode.Outside)]
        public AxisTickMode TickMode
        {
            get { return m_tickMode; }

            set
            {
                UpdateProperty<AxisTickMode>(
                    ref this.m_tickMode,
                    value,
                    nameof(TickMode));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AxisProperties" /> should show labels.
        /// </summary>
        [ManuscriptProperty("Show labels", Default = true)]
        public bool ShowLabels
        {
            get { return m_showLabels; }

            set
            {
                UpdateProperty<bool>(
                    ref this.m_showLabels,
                    value,
                    nameof(ShowLabels));
            }
        }

        /// <summary>
        /// Gets or sets the spacing.
        /// </summary>
        [ManuscriptProperty("Spacing")]
        public double Spacing
        {
            get { return m_spacing; }
            set
            {
                UpdateProperty<double>(
                    ref this.m_spacing,
                    value,
                    nameof(Spacing));
            }
        }

        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        [ManuscriptProperty("Distance")]
        public double Distance
        {
            get { return m_distance; }
            set
            {
                UpdateProperty<double>(
                    ref this.m_distance,
                    value,
                    nameof(Distance));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified property has default value defined.
        /// </summary>
        /// <param name="propertyName">Name of the property <see cref="nameof"/>.</param>
        /// <returns>True if this instance contains a default value for the specified property.</returns>
        public override bool HasDefaultValue(string propertyName)
        {
            // Reports a default for Spacing and Distance on every instance, since the constructor
            // always supplies one. Any other name is answered by the base class.
            if (propertyName == nameof(Spacing) || propertyName == nameof(Distance))
            {
                return true;
            }

            return base.HasDefaultValue(propertyName);
        }

        /// <summary>
        /// Gets the default value for the specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property <see cref="nameof"/>.</param>
        /// <returns>Default value.</returns>
        public override object GetDefaultValue(string propertyName)
        {
            // Returns a boxed double for Spacing and Distance, so the `is double` checks in
            // LoadRecordFromStoreGenerated take it without conversion. For example, a subclass
            // built with defaultSpacing 4 returns 4.0 here for "Spacing".
            switch (propertyName)
            {
                case nameof(Spacing):
                    return m_defaultSpacing;

                case nameof(Distance):
                    return m_defaultDistance;

                default:
                    return base.GetDefaultValue(propertyName);
            }
        }

        /// <summary>
        /// Applies this instance to the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory">The record factory.</param>
        /// <param name="filter">Optional filter telling which properties to apply.</param>
        public override void ApplyTo(
            FontPropertiesBase target,
            IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            // Copies this axis's settings onto target. The base class copies the font settings,
            // then the values and the Source strings declared here are copied, each subject to the
            // filter.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Runs before the type check, so a target that is not an AxisProperties still gets the
            // base settings.
            base.ApplyTo(target, recordFactory, filter);

            var typedTarget = target as AxisProperties;

            if (typedTarget == null)
            {
                return;
            }

            // A null filter copies every property; otherwise the filter receives this instance and
            // the property name, and false skips that property.
            if (filter == null || filter(this, "TickMode"))
            {
                typedTarget.TickMode = TickMode;
            }

            if (filter == null || filter(this, "ShowLabels"))
            {
                typedTarget.ShowLabels = ShowLabels;
            }

            if (filter == null || filter(this, "Spacing"))
            {
                // Only the current value is copied, not the default; a later reload of the target
                // falls back to the target's own default.
                typedTarget.Spacing = Spacing;
            }

            if (filter == null || filter(this, "Distance"))
            {
                typedTarget.Distance = Distance;
            }

            // Copying the sources keeps the target bound to the same document variables.
            if (filter == null || filter(this, "TickModeSource"))
            {
                typedTarget.TickModeSource = TickModeSource;
            }

            if (filter == null || filter(this, "ShowLabelsSource"))
            {
                typedTarget.ShowLabelsSource = ShowLabelsSource;
            }

            if (filter == null || filter(this, "SpacingSource"))
            {
                typedTarget.SpacingSource = SpacingSource;
            }

            if (filter == null || filter(this, "DistanceSource"))
            {
                typedTarget.DistanceSource = DistanceSource;
            }
        }
#pragma warning disable 8019


#region Apply variables
        /// <summary>
        /// Works only on the store. For each of the four properties, a Source string starting with
        /// "Variable\\" is looked up in the variables. The variable's value, converted to the
        /// property's type, is then stored under the property's own name.
        /// </summary>
        private static void ApplyVariablesGenerated(
            global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
            global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
            global::ZallaRen.Common.IConverter __converter)
        {
            // The font variables of FontPropertiesBase are resolved first.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase), __store, __variables, __converter);
            var _TickModeSource = __store.GetProperty<string>("TickModeSource");
            if (_TickModeSource != null && _TickModeSource.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _TickModeSourceVariable;

                // The lookup uses the whole source string as the key, prefix included.
                if (!__variables.TryGetValue(_TickModeSource, out _TickModeSourceVariable))
                {
                    // An unknown variable clears the source in the store, and the stored TickMode
                    // is left as it was.
                    __store.StoreProperty("TickModeSource", null);
                }
                else
                {
                    var _TickModeSourceVariableValue = _TickModeSourceVariable.ValueFromField(typeof(global::ZallaRen.Common.Enums.AxisTickMode), null);

                    // A null variable value leaves the stored TickMode unchanged.
                    if (_TickModeSourceVariableValue != null)
                    {
                        if (!(_TickModeSourceVariableValue is global::ZallaRen.Common.Enums.AxisTickMode))
                        {
                            _TickModeSourceVariableValue = __converter.ChangeType(typeof(global::ZallaRen.Common.Enums.AxisTickMode), _TickModeSourceVariableValue);
                        }

                        __store.StoreProperty("TickMode", _TickModeSourceVariableValue);
                    }
                }
            }

            var _ShowLabelsSource = __store.GetProperty<string>("ShowLabelsSource");
            if (_ShowLabelsSource != null && _ShowLabelsSource.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _ShowLabelsSourceVariable;

                if (!__variables.TryGetValue(_ShowLabelsSource, out _ShowLabelsSourceVariable))
                {
                    __store.StoreProperty("ShowLabelsSource", null);
                }
                else
                {
                    var _ShowLabelsSourceVariableValue = _ShowLabelsSourceVariable.ValueFromField(typeof(bool), null);

                    if (_ShowLabelsSourceVariableValue != null)
                    {
                        if (!(_ShowLabelsSourceVariableValue is bool))
                        {
                            _ShowLabelsSourceVariableValue = __converter.ChangeType(typeof(bool), _ShowLabelsSourceVariableValue);
                        }

                        __store.StoreProperty("ShowLabels", _ShowLabelsSourceVariableValue);
                    }
                }
            }

            var _SpacingSource = __store.GetProperty<string>("SpacingSource");
            if (_SpacingSource != null && _SpacingSource.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _SpacingSourceVariable;

                if (!__variables.TryGetValue(_SpacingSource, out _SpacingSourceVariable))
                {
                    __store.StoreProperty("SpacingSource", null);
                }
                else
                {
                    var _SpacingSourceVariableValue = _SpacingSourceVariable.ValueFromField(typeof(double), null);

                    if (_SpacingSourceVariableValue != null)
                    {
                        if (!(_SpacingSourceVariableValue is double))
                        {
                            // For example, a variable returning the string "2.5" is passed through
                            // the converter and stored as the double 2.5 under "Spacing".
                            _SpacingSourceVariableValue = __converter.ChangeType(typeof(double), _SpacingSourceVariableValue);
                        }

                        __store.StoreProperty("Spacing", _SpacingSourceVariableValue);
                    }
                }
            }

            var _DistanceSource = __store.GetProperty<string>("DistanceSource");
            if (_DistanceSource != null && _DistanceSource.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _DistanceSourceVariable;

                if (!__variables.TryGetValue(_DistanceSource, out _DistanceSourceVariable))
                {
                    // An unknown variable clears the source and keeps the stored Distance; the
                    // return only ends the method, since Distance is handled last.
                    __store.StoreProperty("DistanceSource", null);
                    return;
                }

                var _DistanceSourceVariableValue = _DistanceSourceVariable.ValueFromField(typeof(double), null);

                if (_DistanceSourceVariableValue != null)
                {
                    if (!(_DistanceSourceVariableValue is double))
                    {
                        _DistanceSourceVariableValue = __converter.ChangeType(typeof(double), _DistanceSourceVariableValue);
                    }

                    __store.StoreProperty("Distance", _DistanceSourceVariableValue);
                }
            }
        }
#endregion Apply variables

#region Serialize

#region LoadRecordFromStoreGenerated
        /// <summary>
        /// Fills the properties from the store after the base class has loaded its own. Each
        /// property takes the stored value, converted if needed, or else a default.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(
            global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
            global::ZallaRen.Common.IConverter __converter,
            global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
#region Load record for TickMode
{
// A stored value always wins. A value of another type goes through the converter, whose behaviour
// on values it cannot convert is its own.
var v = __store.GetPropertyObject("TickMode");
if (v != null)
{
if (v is global::ZallaRen.Common.Enums.AxisTickMode _TickMode)
{
TickMode = _TickMode;
}
else
{
TickMode = __converter.ChangeType<global::ZallaRen.Common.Enums.AxisTickMode>(v);
}
} 
else
{
// TickMode has no default of its own here, so it relies on the base reporting one. Otherwise the
// attribute default (Outside) applies.
if (this is AnalyticsProperties.IPropertyDefault __d && __d.HasDefaultValue("TickMode"))
{
// If the default reported here is null, TickMode keeps its current value.
var v2 = __d.GetDefaultValue("TickMode");
if (v2 is global::ZallaRen.Common.Enums.AxisTickMode _TickMode2)
{
TickMode = _TickMode2;
}
else if (v2 != null)
{
TickMode = __converter.ChangeType<global::ZallaRen.Common.Enums.AxisTickMode>(v2);
}
}
else
{
TickMode = global::ZallaRen.Common.Enums.AxisTickMode.Outside;
}
}
}
#endregion Load record for TickMode
#region Load record for ShowLabels
{
var v = __store.GetPropertyObject("ShowLabels");
if (v != null)
{
if (v is bool _ShowLabels)
{
ShowLabels = _ShowLabels;
}
else
{
ShowLabels = __converter.ChangeType<bool>(v);
}
} 
else
{
// Without a reported default the literal true is used, matching the field initializer and the
// attribute.
if (this is AnalyticsProperties.IPropertyDefault __d && __d.HasDefaultValue("ShowLabels"))
{
var v2 = __d.GetDefaultValue("ShowLabels");
if (v2 is bool _ShowLabels2)
{
ShowLabels = _ShowLabels2;
}
else if (v2 != null)
{
ShowLabels = __converter.ChangeType<bool>(v2);
}
}
else
{
ShowLabels = true;
}
}
}
#endregion Load record for ShowLabels
#region Load record for Spacing
{
var v = __store.GetPropertyObject("Spacing");
if (v != null)
{
if (v is double _Spacing)
{
Spacing = _Spacing;
}
else
{
Spacing = __converter.ChangeType<double>(v);
}
} 
else
{
// When this instance is an IPropertyDefault, the HasDefaultValue override here reports a default
// for Spacing. For example, with defaultSpacing 4 and no stored "Spacing", Spacing becomes 4.0.
if (this is AnalyticsProperties.IPropertyDefault __d && __d.HasDefaultValue("Spacing"))
{
var v2 = __d.GetDefaultValue("Spacing");
if (v2 is double _Spacing2)
{
Spacing = _Spacing2;
}
else if (v2 != null)
{
Spacing = __converter.ChangeType<double>(v2);
}
}
else
{
// Reached only when this instance is not an IPropertyDefault, because HasDefaultValue always
// reports a default for Spacing. The value then comes from the converter's CreateType for double.
Spacing = (double)__converter.CreateType(typeof(double));
}
}
}
#endregion Load record for Spacing
#region Load record for Distance
{
var v = __store.GetPropertyObject("Distance");
if (v != null)
{
if (v is double _Distance)
{
Distance = _Distance;
}
else
{
Distance = __converter.ChangeType<double>(v);
}
} 
else
{
// Falls back the same way as Spacing, to the distance given to the constructor.
if (this is AnalyticsProperties.IPropertyDefault __d && __d.HasDefaultValue("Distance"))
{
var v2 = __d.GetDefaultValue("Distance");
if (v2 is double _Distance2)
{
Distance = _Distance2;
}
else if (v2 != null)
{
Distance = __converter.ChangeType<double>(v2);
}
}
else
{
Distance = (double)__converter.CreateType(typeof(double));
}
}
}
#endregion Load record for Distance
            {
                // Source strings have no default: a missing entry sets them to null, unbinding
                // TickMode from any variable.
                var v = __store.GetPropertyObject("TickModeSource");
                if (v != null)
                {
                    if (v is string _TickModeSource)
                    {
                        TickModeSource = _TickModeSource;
                    }
                    else
                    {
                        TickModeSource = __converter.ChangeType<string>(v);
                    }
                }
                else
                {
                    TickModeSource = null;
                }
            }
            {
                var v = __store.GetPropertyObject("ShowLabelsSource");
                if (v != null)
                {
                    if (v is string _ShowLabelsSource)
                    {
                        ShowLabelsSource = _ShowLabelsSource;
                    }
                    else
                    {
                        ShowLabelsSource = __converter.ChangeType<string>(v);
                    }
                }
                else
                {
                    ShowLabelsSource = null;
                }
            }
            {
                var v = __store.GetPropertyObject("SpacingSource");
                if (v != null)
                {
                    if (v is string _SpacingSource)
                    {
                        SpacingSource = _SpacingSource;
                    }
                    else
                    {
                        SpacingSource = __converter.ChangeType<string>(v);
                    }
                }
                else
                {
                    SpacingSource = null;
                }
            }
            {
                var v = __store.GetPropertyObject("DistanceSource");
                if (v != null)
                {
                    if (v is string _DistanceSource)
                    {
                        DistanceSource = _DistanceSource;
                    }
                    else
                    {
                        DistanceSource = __converter.ChangeType<string>(v);
                    }
                }
                else
                {
                    DistanceSource = null;
                }
            }

            (this as AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
#endregion LoadRecordFromStoreGenerated

#region Store variable source properties
        /// <summary>
        /// Holds the variable reference for TickMode, read by ApplyVariablesGenerated; the four
        /// source setters use SetProperty, while the value setters use UpdateProperty.
        /// </summary>
        private string m_tickModeSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "TickMode" })]
        public string TickModeSource
        {
            get { return m_tickModeSource; }

            set
            {
                SetProperty<string>(
                    ref this.m_tickModeSource,
                    value,
                    "TickModeSource");
            }
        }

        private string m_showLabelsSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "ShowLabels" })]
        public string ShowLabelsSource
        {
            get { return m_showLabelsSource; }

            set
            {
                SetProperty<string>(
                    ref this.m_showLabelsSource,
                    value,
                    "ShowLabelsSource");
            }
        }

        private string m_spacingSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "Spacing" })]
        public string SpacingSource
        {
            get { return m_spacingSource; }

            set
            {
                SetProperty<string>(
                    ref this.m_spacingSource,
                    value,
                    "SpacingSource");
            }
        }

        private string m_distanceSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "Distance" })]
        public string DistanceSource
        {
            get { return m_distanceSource; }

            set
            {
                SetProperty<string>(
                    ref this.m_distanceSource,
                    value,
                    "DistanceSource");
            }
        }
#endregion Store variable source properties
#endregion Serialize
#pragma warning restore 8019
    }
}
