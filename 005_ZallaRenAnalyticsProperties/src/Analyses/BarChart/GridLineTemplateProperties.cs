/*
 * Holds the colour, width and dash style of chart grid lines, plus one source string per value
 * that can name a document variable to supply it. Three paths share these members. ApplyTo copies
 * values from one instance to another under an optional per-property filter.
 * ApplyVariablesGenerated rewrites values held in a ManuscriptPropertiesBase store from matching
 * variables. LoadRecordFromStoreGenerated reads that store back into this object's properties. The
 * variable step writes only to the store, so its results reach these properties through a later
 * load. ApplyTo and the load method are virtual, so GridLineProperties can add its own members
 * after these.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media;
    using Common;
    using ZallaRen.Common;
    using ZallaRen.Common.Extensions;

    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class GridLineTemplateProperties : PropertyChangedBase, IGeneratedApplyProperties<GridLineTemplateProperties>, IGeneratedLoadRecord
    {
        private LineDashStyle m_lineDashStyle;
        private double m_lineWidth;
        private Color m_lineColor;
        /// <summary>
        /// The three source fields hold keys into the variables dictionary. ApplyVariablesGenerated
        /// treats a key as a variable reference only when it starts with the prefix Variable\ (one
        /// backslash).
        /// </summary>
        private string m_lineColorSource;
        private string m_lineWidthSource;
        private string m_lineDashStyleSource;

        /// <summary>
        /// Registers ApplyVariablesGenerated against this type so the variable step can be found by
        /// type.
        /// </summary>
        static GridLineTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GridLineTemplateProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Default "White" matches the load fallback, which converts the string "White" through the
        /// converter when neither the store nor IPropertyDefault supplies a colour.
        /// </summary>
        [ManuscriptProperty("Grid line color", Default = "White")]
        public Color LineColor
        {
            get { return m_lineColor; }
            set { UpdateProperty(ref m_lineColor, value); }
        }

        /// <summary>
        /// Default 1 matches the 1d fallback used by LoadRecordFromStoreGenerated.
        /// </summary>
        [ManuscriptProperty("Grid line width", Default = 1)]
        public double LineWidth
        {
            get { return m_lineWidth; }
            set { UpdateProperty(ref m_lineWidth, value); }
        }

        /// <summary>
        /// No Default is declared here; when nothing else supplies a value, the load fallback asks
        /// the converter to create a LineDashStyle instead.
        /// </summary>
        [ManuscriptProperty("Grid line dash style")]
        public LineDashStyle LineDashStyle
        {
            get { return m_lineDashStyle; }
            set { UpdateProperty(ref m_lineDashStyle, value); }
        }

        /// <summary>
        /// VariableTargets names the single value property that this source may overwrite from a
        /// variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineColor) })]
        public string LineColorSource
        {
            get { return m_lineColorSource; }
            set { SetProperty(ref m_lineColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineWidth) })]
        public string LineWidthSource
        {
            get { return m_lineWidthSource; }
            set { SetProperty(ref m_lineWidthSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineDashStyle) })]
        public string LineDashStyleSource
        {
            get { return m_lineDashStyleSource; }
            set { SetProperty(ref m_lineDashStyleSource, value); }
        }

        /// <summary>
        /// The untyped target is cast before forwarding. A target of another type throws
        /// InvalidCastException, and a null target stays null and is rejected by ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((GridLineTemplateProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies all six properties, values first and then sources, each one only when the filter
        /// is null or returns true for this instance and that property name. Overrides call this
        /// method first and then copy their own members.
        /// </summary>
        public virtual void ApplyTo(GridLineTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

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
        }

        /// <summary>
        /// Handles the three sources in turn. For each one it reads the source string from the
        /// store and, if the string is a variable key, looks it up in variables. A missing variable
        /// clears the stored source to null, which drops the link and leaves the stored value as it
        /// was. A found variable yields a value through ValueFromField for the target type. A
        /// non-null result of another type, such as a string "2" for the width, is converted (here
        /// to the double 2) and stored under the value property's name.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            string lineColorSource = store.GetProperty<string>(nameof(LineColorSource), null);
            // Null sources and sources without the prefix are skipped, leaving both source and
            // value untouched. The ordinal comparison makes the prefix match case-sensitive.
            if (lineColorSource != null && lineColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable variable;
                if (!variables.TryGetValue(lineColorSource, out variable))
                {
                    store.StoreProperty(nameof(LineColorSource), null);
                }
                else
                {
                    object value = variable.ValueFromField(typeof(Color), null);
                    // A null from ValueFromField keeps both the stored colour and the source link.
                    if (value != null)
                    {
                        if (!(value is Color)) value = converter.ChangeType(typeof(Color), value);
                        store.StoreProperty(nameof(LineColor), value);
                    }
                }
            }

            string lineWidthSource = store.GetProperty<string>(nameof(LineWidthSource), null);
            if (lineWidthSource != null && lineWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable variable;
                if (!variables.TryGetValue(lineWidthSource, out variable))
                {
                    store.StoreProperty(nameof(LineWidthSource), null);
                }
                else
                {
                    object value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double)) value = converter.ChangeType(typeof(double), value);
                        store.StoreProperty(nameof(LineWidth), value);
                    }
                }
            }

            string lineDashStyleSource = store.GetProperty<string>(nameof(LineDashStyleSource), null);
            if (lineDashStyleSource != null && lineDashStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable variable;
                if (!variables.TryGetValue(lineDashStyleSource, out variable))
                {
                    store.StoreProperty(nameof(LineDashStyleSource), null);
                }
                else
                {
                    object value = variable.ValueFromField(typeof(LineDashStyle), null);
                    if (value != null)
                    {
                        if (!(value is LineDashStyle)) value = converter.ChangeType(typeof(LineDashStyle), value);
                        store.StoreProperty(nameof(LineDashStyle), value);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the virtual method so that a subclass's override, and with it the subclass's
        /// members, also load.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            LoadRecordFromStoreGenerated(store, converter, factory);
        }

        /// <summary>
        /// Each value property is resolved in three steps. First comes a stored object, which is
        /// cast if it already has the property's type and converted otherwise. Next comes a default
        /// from IPropertyDefault, used only if this object implements it and reports one. Last
        /// comes a fixed fallback.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            var defaults = this as IPropertyDefault;

            object lineColor = store.GetPropertyObject(nameof(LineColor));
            if (lineColor != null)
            {
                LineColor = lineColor is Color ? (Color)lineColor : converter.ChangeType<Color>(lineColor);
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(LineColor)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(LineColor));
                // A default that is null leaves the colour at its current value instead of taking
                // the fallback.
                if (defaultValue is Color) LineColor = (Color)defaultValue;
                else if (defaultValue != null) LineColor = converter.ChangeType<Color>(defaultValue);
            }
            else
            {
                // Fallback converts the string "White" through the converter, in line with the
                // attribute's Default.
                LineColor = converter.ChangeType<Color>("White");
            }

            object lineWidth = store.GetPropertyObject(nameof(LineWidth));
            if (lineWidth != null)
            {
                LineWidth = lineWidth is double ? (double)lineWidth : converter.ChangeType<double>(lineWidth);
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(LineWidth)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(LineWidth));
                if (defaultValue is double) LineWidth = (double)defaultValue;
                else if (defaultValue != null) LineWidth = converter.ChangeType<double>(defaultValue);
            }
            else
            {
                LineWidth = 1d;
            }

            object lineDashStyle = store.GetPropertyObject(nameof(LineDashStyle));
            if (lineDashStyle != null)
            {
                LineDashStyle = lineDashStyle is LineDashStyle ? (LineDashStyle)lineDashStyle : converter.ChangeType<LineDashStyle>(lineDashStyle);
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(LineDashStyle)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(LineDashStyle));
                if (defaultValue is LineDashStyle) LineDashStyle = (LineDashStyle)defaultValue;
                else if (defaultValue != null) LineDashStyle = converter.ChangeType<LineDashStyle>(defaultValue);
            }
            else
            {
                // Fallback takes whatever new LineDashStyle instance converter.CreateType
                // produces.
                LineDashStyle = (LineDashStyle)converter.CreateType(typeof(LineDashStyle));
            }

            // Source strings skip the default lookup. A missing entry sets null, a string is used
            // as it is, and any other object is converted to a string.
            object lineColorSource = store.GetPropertyObject(nameof(LineColorSource));
            LineColorSource = lineColorSource != null
                ? lineColorSource as string ?? converter.ChangeType<string>(lineColorSource)
                : null;

            object lineWidthSource = store.GetPropertyObject(nameof(LineWidthSource));
            LineWidthSource = lineWidthSource != null
                ? lineWidthSource as string ?? converter.ChangeType<string>(lineWidthSource)
                : null;

            object lineDashStyleSource = store.GetPropertyObject(nameof(LineDashStyleSource));
            LineDashStyleSource = lineDashStyleSource != null
                ? lineDashStyleSource as string ?? converter.ChangeType<string>(lineDashStyleSource)
                : null;

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
