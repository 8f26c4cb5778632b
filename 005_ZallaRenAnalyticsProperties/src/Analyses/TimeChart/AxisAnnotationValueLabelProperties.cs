/*
 * Holds the settings for axis annotation value labels and copies, resolves and loads them through
 * a shared store. The static constructor registers ApplyVariablesGenerated with
 * ManuscriptUtilities for this type. That method rewrites the store's UseCustomStyle and
 * HorizontalOrientation entries from document variables named by the matching *Source strings.
 * LoadRecordFromStoreGenerated then reads the store back into the fields, falling back to
 * defaults, and ApplyTo copies values and sources onto another instance. The inherited part is
 * handled by the base class first at each stage.
 */
using ZallaRen.Common.Extensions;
using System;
using System.Windows.Controls;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Specifies the properties for axis annotation value labels.
    /// </summary>
    [ManuscriptGenerator, CLSCompliant(false)]
    public class AxisAnnotationValueLabelProperties : AxisValueLabelPropertiesBase, IAxisLabelTemplate
    {
        /// <summary>
        /// Runs once, before the type is first used, so the variable resolver is registered before
        /// any instance can be loaded.
        /// </summary>
        static AxisAnnotationValueLabelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<AxisAnnotationValueLabelProperties>(ApplyVariablesGenerated);
        }

        #region Public Methods

        /// <summary>
        /// Applies this instance to the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory">The record factory.</param>
        /// <param name="filter">Optional filter telling which properties to apply.</param> 
        public override void ApplyTo(
            StyleFontPropertiesBase target, 
            IRecordFactory recordFactory, 
            Func<object, string, bool> filter = null)
        {
            // Copies this instance's settings onto target. The base class copies the inherited
            // settings, then the four properties declared here are copied one by one, each subject
            // to the filter.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Runs before the type check, so a target of any other StyleFontPropertiesBase type
            // still receives the inherited settings.
            base.ApplyTo(target, recordFactory, filter);

            var typedTarget = target as AxisAnnotationValueLabelProperties;

            // A target that is not of this class keeps everything declared here unchanged.
            if (typedTarget == null)
            {
                return;
            }

            // A null filter copies every property; otherwise the filter gets this instance and the
            // property name, and false skips that property.
            if (filter == null || filter(this, "UseCustomStyle"))
            {
                typedTarget.UseCustomStyle = UseCustomStyle;
            }

            if (filter == null || filter(this, "HorizontalOrientation"))
            {
                typedTarget.HorizontalOrientation = HorizontalOrientation;
            }

            // The Source strings are copied as well, so the target resolves the same document
            // variables as this instance.
            if (filter == null || filter(this, "UseCustomStyleSource"))
            {
                typedTarget.UseCustomStyleSource = UseCustomStyleSource;
            }

            if (filter == null || filter(this, "HorizontalOrientationSource"))
            {
                typedTarget.HorizontalOrientationSource = HorizontalOrientationSource;
            }
        }

        #endregion // Public Methods
        /// <summary>
        /// The initial false must agree with the attribute Default and the false used as the last
        /// fallback in LoadRecordFromStoreGenerated.
        /// </summary>
        private bool m_useCustomStyle;
        [ManuscriptProperty("Use custom style", Default = false, IsStyle = true)]
        public bool UseCustomStyle
        {
            get { return m_useCustomStyle; }

            set
            {
                UpdateProperty<bool>(
                    ref this.m_useCustomStyle,
                    value,
                    nameof(UseCustomStyle));
            }
        }

        /// <summary>
        /// Vertical is the initial value, the attribute Default and the last fallback in
        /// LoadRecordFromStoreGenerated, and all three must stay the same.
        /// </summary>
        private Orientation m_horizontalOrientation = Orientation.Vertical;
        [ManuscriptProperty("Orientation", Default = Orientation.Vertical)]
        public Orientation HorizontalOrientation
        {
            get { return this.m_horizontalOrientation; }

            set
            {
                this.UpdateProperty<Orientation>(
                    ref this.m_horizontalOrientation,
                    value,
                    "HorizontalOrientation");
            }
        }
#pragma warning disable 8019


#region Apply variables
        /// <summary>
        /// Works only on the store and not on fields. Each value property whose Source string
        /// points at a known variable gets that variable's value, converted if needed, written
        /// under the value property's own name.
        /// </summary>
        private static void ApplyVariablesGenerated(
            global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
            global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
            global::ZallaRen.Common.IConverter __converter)
        {
            // The base class's variables are resolved first, before this class's own properties.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase), __store, __variables, __converter);
            var _UseCustomStyleSource = __store.GetProperty<string>("UseCustomStyleSource");
            // Only a source starting with the ordinal prefix "Variable\\" is treated as a variable
            // reference; a null source or any other string leaves the store untouched.
            if (_UseCustomStyleSource != null && _UseCustomStyleSource.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _UseCustomStyleSourceVariable;

                // The dictionary is keyed by the full source string, prefix included.
                if (!__variables.TryGetValue(_UseCustomStyleSource, out _UseCustomStyleSourceVariable))
                {
                    // An unknown variable clears the source in the store, and UseCustomStyle keeps
                    // whatever value the store already held.
                    __store.StoreProperty("UseCustomStyleSource", null);
                }
                else
                {
                    var _UseCustomStyleSourceVariableValue = _UseCustomStyleSourceVariable.ValueFromField(typeof(bool), null);

                    // A variable that yields null leaves the stored UseCustomStyle as it was.
                    if (_UseCustomStyleSourceVariableValue != null)
                    {
                        if (!(_UseCustomStyleSourceVariableValue is bool))
                        {
                            // For example, a variable that returns the string "true" is passed to
                            // the converter and stored as the bool true.
                            _UseCustomStyleSourceVariableValue = __converter.ChangeType(typeof(bool), _UseCustomStyleSourceVariableValue);
                        }

                        __store.StoreProperty("UseCustomStyle", _UseCustomStyleSourceVariableValue);
                    }
                }
            }

            var _HorizontalOrientationSource = __store.GetProperty<string>("HorizontalOrientationSource");
            if (_HorizontalOrientationSource != null && _HorizontalOrientationSource.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable _HorizontalOrientationSourceVariable;

                if (!__variables.TryGetValue(_HorizontalOrientationSource, out _HorizontalOrientationSourceVariable))
                {
                    // An unknown variable clears the source and leaves the stored
                    // HorizontalOrientation as it was; the return just ends the method, since this
                    // is the last property handled.
                    __store.StoreProperty("HorizontalOrientationSource", null);
                    return;
                }

                var _HorizontalOrientationSourceVariableValue = _HorizontalOrientationSourceVariable.ValueFromField(typeof(global::System.Windows.Controls.Orientation), null);

                if (_HorizontalOrientationSourceVariableValue != null)
                {
                    if (!(_HorizontalOrientationSourceVariableValue is global::System.Windows.Controls.Orientation))
                    {
                        _HorizontalOrientationSourceVariableValue = __converter.ChangeType(typeof(global::System.Windows.Controls.Orientation), _HorizontalOrientationSourceVariableValue);
                    }

                    __store.StoreProperty("HorizontalOrientation", _HorizontalOrientationSourceVariableValue);
                }
            }
        }
#endregion Apply variables

#region Serialize

#region LoadRecordFromStoreGenerated
        /// <summary>
        /// Fills the properties from the store. The base class loads first, then each value is
        /// taken from the store, converted if its type differs, or else taken from a default.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(
            global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
            global::ZallaRen.Common.IConverter __converter,
            global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
#region Load record for UseCustomStyle
{
var v = __store.GetPropertyObject("UseCustomStyle");
// A stored value always wins over any default.
if (v != null)
{
if (v is bool _UseCustomStyle)
{
UseCustomStyle = _UseCustomStyle;
}
else
{
UseCustomStyle = __converter.ChangeType<bool>(v);
}
} 
else
{
// With no stored value, a default reported through IPropertyDefault is used; the literal false
// applies only when none is reported.
if (this is AnalyticsProperties.IPropertyDefault __d && __d.HasDefaultValue("UseCustomStyle"))
{
var v2 = __d.GetDefaultValue("UseCustomStyle");
// If the reported default is null, UseCustomStyle keeps its current value.
if (v2 is bool _UseCustomStyle2)
{
UseCustomStyle = _UseCustomStyle2;
}
else if (v2 != null)
{
UseCustomStyle = __converter.ChangeType<bool>(v2);
}
}
else
{
UseCustomStyle = false;
}
}
}
#endregion Load record for UseCustomStyle
#region Load record for HorizontalOrientation
{
var v = __store.GetPropertyObject("HorizontalOrientation");
if (v != null)
{
if (v is global::System.Windows.Controls.Orientation _HorizontalOrientation)
{
HorizontalOrientation = _HorizontalOrientation;
}
else
{
HorizontalOrientation = __converter.ChangeType<global::System.Windows.Controls.Orientation>(v);
}
} 
else
{
if (this is AnalyticsProperties.IPropertyDefault __d && __d.HasDefaultValue("HorizontalOrientation"))
{
var v2 = __d.GetDefaultValue("HorizontalOrientation");
if (v2 is global::System.Windows.Controls.Orientation _HorizontalOrientation2)
{
HorizontalOrientation = _HorizontalOrientation2;
}
else if (v2 != null)
{
HorizontalOrientation = __converter.ChangeType<global::System.Windows.Controls.Orientation>(v2);
}
}
else
{
HorizontalOrientation = global::System.Windows.Controls.Orientation.Vertical;
}
}
}
#endregion Load record for HorizontalOrientation
            {
                // Source strings have no default: a missing entry sets them to null, which
                // detaches the property from any variable.
                var v = __store.GetPropertyObject("UseCustomStyleSource");
                if (v != null)
                {
                    if (v is string _UseCustomStyleSource)
                    {
                        UseCustomStyleSource = _UseCustomStyleSource;
                    }
                    else
                    {
                        UseCustomStyleSource = __converter.ChangeType<string>(v);
                    }
                }
                else
                {
                    UseCustomStyleSource = null;
                }
            }
            {
                var v = __store.GetPropertyObject("HorizontalOrientationSource");
                if (v != null)
                {
                    if (v is string _HorizontalOrientationSource)
                    {
                        HorizontalOrientationSource = _HorizontalOrientationSource;
                    }
                    else
                    {
                        HorizontalOrientationSource = __converter.ChangeType<string>(v);
                    }
                }
                else
                {
                    HorizontalOrientationSource = null;
                }
            }

            (this as AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
#endregion LoadRecordFromStoreGenerated

#region Store variable source properties
        /// <summary>
        /// Holds the variable reference for UseCustomStyle, read by ApplyVariablesGenerated; its
        /// setter uses SetProperty, unlike the value properties.
        /// </summary>
        private string m_useCustomStyleSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "UseCustomStyle" })]
        public string UseCustomStyleSource
        {
            get { return m_useCustomStyleSource; }

            set
            {
                SetProperty<string>(
                    ref this.m_useCustomStyleSource,
                    value,
                    "UseCustomStyleSource");
            }
        }

        private string m_horizontalOrientationSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "HorizontalOrientation" })]
        public string HorizontalOrientationSource
        {
            get { return m_horizontalOrientationSource; }

            set
            {
                SetProperty<string>(
                    ref this.m_horizontalOrientationSource,
                    value,
                    "HorizontalOrientationSource");
            }
        }
#endregion Store variable source properties
#endregion Serialize
#pragma warning restore 8019
    }
}
