/*
 * Holds column separator settings (color, width, mode), each paired with a source string that can
 * bind it to a document variable. ApplyTo copies values and sources to another instance, filtered
 * per property. ApplyVariablesGenerated resolves variable sources inside a
 * ManuscriptPropertiesBase store and overwrites the stored values. LoadRecordFromStoreGenerated
 * reads that store into the properties, falling back to defaults. Because the variable step edits
 * only the store, variable values reach the properties only through a later load.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class ColumnSeparatorTemplateProperties : PropertyChangedBase, IGeneratedApplyProperties<ColumnSeparatorTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Color is the only property whose built-in default is a string literal rather than a
        /// typed value, so loading it needs the converter even when nothing is stored.
        /// </summary>
        private System.Windows.Media.Color m_separatorColor;
        [ManuscriptProperty("Separator color", Default="#FF7F7F7F")]
        public System.Windows.Media.Color SeparatorColor
        {
            get { return m_separatorColor; }
            set { UpdateProperty(ref m_separatorColor, value); }
        }
        /// <summary>
        /// Zero width is both the attribute's Default and the load fallback, default(double).
        /// </summary>
        private double m_separatorWidth;
        [ManuscriptProperty("Separator width", Default=0d)]
        public double SeparatorWidth
        {
            get { return m_separatorWidth; }
            set { UpdateProperty(ref m_separatorWidth, value); }
        }
        /// <summary>
        /// The load fallback sets ColumnSeparatorMode.All, repeating the attribute's Default.
        /// </summary>
        private ColumnSeparatorMode m_separatorMode;
        [ManuscriptProperty("Separator mode", Default=ColumnSeparatorMode.All)]
        public ColumnSeparatorMode SeparatorMode
        {
            get { return m_separatorMode; }
            set { UpdateProperty(ref m_separatorMode, value); }
        }

        /// <summary>
        /// Runs once, before the type is first used, and registers the variable step for this exact
        /// type; the subclass registers its own.
        /// </summary>
        static ColumnSeparatorTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ColumnSeparatorTemplateProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Non-generic entry point. A target of another type fails the cast with
        /// InvalidCastException, while a null target passes the cast and reaches the
        /// ArgumentNullException in ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ColumnSeparatorTemplateProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies each value and each source string independently, asking the filter with this
        /// source object and the property name; a null filter copies all six. Copying the sources
        /// as well gives the target the same variable bindings as this object. Virtual so the
        /// subclass can copy its extra flag after these.
        /// </summary>
        public virtual void ApplyTo(ColumnSeparatorTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            if (filter == null || filter(this, nameof(SeparatorColor)))
            {
                target.SeparatorColor = SeparatorColor;
            }
            if (filter == null || filter(this, nameof(SeparatorWidth)))
            {
                target.SeparatorWidth = SeparatorWidth;
            }
            if (filter == null || filter(this, nameof(SeparatorMode)))
            {
                target.SeparatorMode = SeparatorMode;
            }
            if (filter == null || filter(this, nameof(SeparatorColorSource)))
            {
                target.SeparatorColorSource = SeparatorColorSource;
            }
            if (filter == null || filter(this, nameof(SeparatorWidthSource)))
            {
                target.SeparatorWidthSource = SeparatorWidthSource;
            }
            if (filter == null || filter(this, nameof(SeparatorModeSource)))
            {
                target.SeparatorModeSource = SeparatorModeSource;
            }
        }

        /// <summary>
        /// For each bound property, the source string is read from the store and acted on only when
        /// it starts with Variable\ under an ordinal, case-sensitive comparison. Null or other
        /// strings leave the store unchanged. The full source string, prefix included, is the
        /// dictionary key. Example: SeparatorWidthSource holding Variable\Gap with a matching
        /// variable whose field yields a non-double value is converted to double and stored as
        /// SeparatorWidth.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            var __separatorColor_variableName = __store.GetProperty<string>("SeparatorColorSource");
            if (__separatorColor_variableName != null)
            {
                if (__separatorColor_variableName.StartsWith(@"Variable\", StringComparison.Ordinal))
                {
                    DocumentVariable __separatorColor_variable;
                    // Unknown variable: the binding is dropped by storing null as the source, and
                    // the stored SeparatorColor keeps its current value.
                    if (!__variables.TryGetValue(__separatorColor_variableName, out __separatorColor_variable))
                    {
                        __store.StoreProperty("SeparatorColorSource", null);
                    }
                    else
                    {
                        // A null value from the variable leaves the stored color as it was;
                        // anything not already a Color is converted first, so the store holds a
                        // Color.
                        var __separatorColor_variableValue = __separatorColor_variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (__separatorColor_variableValue != null)
                        {
                            if (!(__separatorColor_variableValue is System.Windows.Media.Color))
                            {
                                __separatorColor_variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), __separatorColor_variableValue);
                            }
                            __store.StoreProperty("SeparatorColor", __separatorColor_variableValue);
                        }
                    }
                }
            }
            // Width resolves like the color: a value is stored only when the variable yields
            // non-null, converted to double if needed.
            var __separatorWidth_variableName = __store.GetProperty<string>("SeparatorWidthSource");
            if (__separatorWidth_variableName != null)
            {
                if (__separatorWidth_variableName.StartsWith(@"Variable\", StringComparison.Ordinal))
                {
                    DocumentVariable __separatorWidth_variable;
                    if (!__variables.TryGetValue(__separatorWidth_variableName, out __separatorWidth_variable))
                    {
                        // Same drop-the-binding rule as the color; the stored width is not
                        // touched.
                        __store.StoreProperty("SeparatorWidthSource", null);
                    }
                    else
                    {
                        var __separatorWidth_variableValue = __separatorWidth_variable.ValueFromField(typeof(double), null);
                        if (__separatorWidth_variableValue != null)
                        {
                            if (!(__separatorWidth_variableValue is double))
                            {
                                __separatorWidth_variableValue = __converter.ChangeType(typeof(double), __separatorWidth_variableValue);
                            }
                            __store.StoreProperty("SeparatorWidth", __separatorWidth_variableValue);
                        }
                    }
                }
            }
            // Mode follows the same steps; the converter is used for any value not already a
            // ColumnSeparatorMode.
            var __separatorMode_variableName = __store.GetProperty<string>("SeparatorModeSource");
            if (__separatorMode_variableName != null)
            {
                if (__separatorMode_variableName.StartsWith(@"Variable\", StringComparison.Ordinal))
                {
                    DocumentVariable __separatorMode_variable;
                    if (!__variables.TryGetValue(__separatorMode_variableName, out __separatorMode_variable))
                    {
                        __store.StoreProperty("SeparatorModeSource", null);
                    }
                    else
                    {
                        var __separatorMode_variableValue = __separatorMode_variable.ValueFromField(typeof(ColumnSeparatorMode), null);
                        if (__separatorMode_variableValue != null)
                        {
                            if (!(__separatorMode_variableValue is ColumnSeparatorMode))
                            {
                                __separatorMode_variableValue = __converter.ChangeType(typeof(ColumnSeparatorMode), __separatorMode_variableValue);
                            }
                            __store.StoreProperty("SeparatorMode", __separatorMode_variableValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Explicit interface entry that routes to the virtual loader, so the subclass override
        /// runs for subclass instances.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each value property uses the same order of fallbacks. A stored value of the exact type
        /// is used as is, and any other non-null stored value goes through the converter. A missing
        /// value takes a default from IPropertyDefault if this object implements it and has one, or
        /// else the built-in default. Example: a stored width held as the string "2.5" is not a
        /// double, so it goes through ChangeType&lt;double&gt;.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            var __storedObject_SeparatorColor = __store.GetPropertyObject("SeparatorColor");
            if (__storedObject_SeparatorColor != null)
            {
                if (__storedObject_SeparatorColor is System.Windows.Media.Color)
                {
                    var __storedVarTyped_SeparatorColor = (System.Windows.Media.Color)__storedObject_SeparatorColor;
                    SeparatorColor = __storedVarTyped_SeparatorColor;
                }
                else
                {
                    SeparatorColor = __converter.ChangeType<System.Windows.Media.Color>(__storedObject_SeparatorColor);
                }
            }
            else
            {
                // A registered default that is null matches neither branch below, so the color
                // keeps whatever value it had before the load.
                if (this is IPropertyDefault __propertyDefaultSource && __propertyDefaultSource.HasDefaultValue("SeparatorColor"))
                {
                    var __defaultValue_SeparatorColor = __propertyDefaultSource.GetDefaultValue("SeparatorColor");
                    if (__defaultValue_SeparatorColor is System.Windows.Media.Color)
                    {
                        var __defaultVarTyped_SeparatorColor = (System.Windows.Media.Color)__defaultValue_SeparatorColor;
                        SeparatorColor = __defaultVarTyped_SeparatorColor;
                    }
                    else if (__defaultValue_SeparatorColor != null)
                    {
                        SeparatorColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue_SeparatorColor);
                    }
                }
                else
                {
                    // The fallback literal is the same string as the attribute's Default and needs
                    // the converter to become a Color.
                    SeparatorColor = __converter.ChangeType<System.Windows.Media.Color>((object)"#FF7F7F7F");
                }
            }
            var __storedObject_SeparatorWidth = __store.GetPropertyObject("SeparatorWidth");
            if (__storedObject_SeparatorWidth != null)
            {
                if (__storedObject_SeparatorWidth is double)
                {
                    var __storedVarTyped_SeparatorWidth = (double)__storedObject_SeparatorWidth;
                    SeparatorWidth = __storedVarTyped_SeparatorWidth;
                }
                else
                {
                    SeparatorWidth = __converter.ChangeType<double>(__storedObject_SeparatorWidth);
                }
            }
            else
            {
                if (this is IPropertyDefault __propertyDefaultSource && __propertyDefaultSource.HasDefaultValue("SeparatorWidth"))
                {
                    var __defaultValue_SeparatorWidth = __propertyDefaultSource.GetDefaultValue("SeparatorWidth");
                    if (__defaultValue_SeparatorWidth is double)
                    {
                        var __defaultVarTyped_SeparatorWidth = (double)__defaultValue_SeparatorWidth;
                        SeparatorWidth = __defaultVarTyped_SeparatorWidth;
                    }
                    else if (__defaultValue_SeparatorWidth != null)
                    {
                        SeparatorWidth = __converter.ChangeType<double>(__defaultValue_SeparatorWidth);
                    }
                }
                else
                {
                    SeparatorWidth = default(double);
                }
            }
            var __storedObject_SeparatorMode = __store.GetPropertyObject("SeparatorMode");
            if (__storedObject_SeparatorMode != null)
            {
                if (__storedObject_SeparatorMode is ColumnSeparatorMode)
                {
                    var __storedVarTyped_SeparatorMode = (ColumnSeparatorMode)__storedObject_SeparatorMode;
                    SeparatorMode = __storedVarTyped_SeparatorMode;
                }
                else
                {
                    SeparatorMode = __converter.ChangeType<ColumnSeparatorMode>(__storedObject_SeparatorMode);
                }
            }
            else
            {
                if (this is IPropertyDefault __propertyDefaultSource && __propertyDefaultSource.HasDefaultValue("SeparatorMode"))
                {
                    var __defaultValue_SeparatorMode = __propertyDefaultSource.GetDefaultValue("SeparatorMode");
                    if (__defaultValue_SeparatorMode is ColumnSeparatorMode)
                    {
                        var __defaultVarTyped_SeparatorMode = (ColumnSeparatorMode)__defaultValue_SeparatorMode;
                        SeparatorMode = __defaultVarTyped_SeparatorMode;
                    }
                    else if (__defaultValue_SeparatorMode != null)
                    {
                        SeparatorMode = __converter.ChangeType<ColumnSeparatorMode>(__defaultValue_SeparatorMode);
                    }
                }
                else
                {
                    SeparatorMode = ColumnSeparatorMode.All;
                }
            }
            // Source strings skip IPropertyDefault, so a missing entry always loads as null and
            // clears any source this object held.
            var __storedObject_SeparatorColorSource = __store.GetPropertyObject("SeparatorColorSource");
            if (__storedObject_SeparatorColorSource != null)
            {
                var __storedVarTyped_SeparatorColorSource = __storedObject_SeparatorColorSource as string;
                if (__storedVarTyped_SeparatorColorSource != null)
                {
                    SeparatorColorSource = __storedVarTyped_SeparatorColorSource;
                }
                else
                {
                    SeparatorColorSource = __converter.ChangeType<string>(__storedObject_SeparatorColorSource);
                }
            }
            else
            {
                SeparatorColorSource = null;
            }
            var __storedObject_SeparatorWidthSource = __store.GetPropertyObject("SeparatorWidthSource");
            if (__storedObject_SeparatorWidthSource != null)
            {
                var __storedVarTyped_SeparatorWidthSource = __storedObject_SeparatorWidthSource as string;
                if (__storedVarTyped_SeparatorWidthSource != null)
                {
                    SeparatorWidthSource = __storedVarTyped_SeparatorWidthSource;
                }
                else
                {
                    SeparatorWidthSource = __converter.ChangeType<string>(__storedObject_SeparatorWidthSource);
                }
            }
            else
            {
                SeparatorWidthSource = null;
            }
            var __storedObject_SeparatorModeSource = __store.GetPropertyObject("SeparatorModeSource");
            if (__storedObject_SeparatorModeSource != null)
            {
                var __storedVarTyped_SeparatorModeSource = __storedObject_SeparatorModeSource as string;
                if (__storedVarTyped_SeparatorModeSource != null)
                {
                    SeparatorModeSource = __storedVarTyped_SeparatorModeSource;
                }
                else
                {
                    SeparatorModeSource = __converter.ChangeType<string>(__storedObject_SeparatorModeSource);
                }
            }
            else
            {
                SeparatorModeSource = null;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Source strings are set with SetProperty, while the values use UpdateProperty;
        /// VariableTargets names the single value property each source feeds.
        /// </summary>
        private string m_separatorColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "SeparatorColor" })]
        public string SeparatorColorSource
        {
            get { return m_separatorColorSource; }
            set { SetProperty(ref m_separatorColorSource, value); }
        }
        private string m_separatorWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "SeparatorWidth" })]
        public string SeparatorWidthSource
        {
            get { return m_separatorWidthSource; }
            set { SetProperty(ref m_separatorWidthSource, value); }
        }
        private string m_separatorModeSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "SeparatorMode" })]
        public string SeparatorModeSource
        {
            get { return m_separatorModeSource; }
            set { SetProperty(ref m_separatorModeSource, value); }
        }
    }
}
