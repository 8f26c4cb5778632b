/*
 * Supplies the default formatting for one graph series template and holds the axis value label
 * properties. Series color, line width, dash style and marker style are worked out from the
 * template index, so templates with different indices look different. Forecast variants reuse the
 * same base values, and their colors pass through ColorUtilities.MakeHalfTransparent.
 * HasDefaultValue and GetDefaultValue recognise the same property names, so a caller can test a
 * name with the first before asking the second, which throws on any other name. A static
 * constructor registers the variable-applying method, and the non-generic apply interface forwards
 * to the typed ApplyTo.
 */
using ZallaRen.Common.Enums;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Line series formatting properties for an analysis.
    /// </summary>
    public partial class TemplateGraphProperties : PropertyChangedBase, IPropertyDefault, IGraphTemplate, IGeneratedApplyProperties<TemplateGraphProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Methods

        /// <summary>
        /// Get the template color for the series.
        /// </summary>
        /// <returns>
        /// The color.
        /// </returns>
        private Color GetTemplateColor()
        {
            // Colors repeat every 8 indices. For example, index 19 gives 19 % 8 = 3, which is
            // Magenta. Indices 8 apart share a color, but GetTemplateLineDashStyle switches the
            // dash style for each block of 8, so indices 0 to 15 give 16 different color and dash
            // pairs. The discard arm handles remainder 7, and it also catches any negative
            // remainder, since C# % keeps the sign of the left operand; those cases get Black.
            return (m_templateIndex % 8) switch
            {
                0 => Colors.DarkRed,
                1 => Colors.DarkBlue,
                2 => Colors.DarkGreen,
                3 => Colors.Magenta,
                4 => Colors.Red,
                5 => Colors.Blue,
                6 => Colors.Green,
                _ => Colors.Black,
            };
        }

        /// <summary>
        /// Get the template color for the series when it's up.
        /// </summary>
        /// <returns>
        /// The color.
        /// </returns>
        private static Color GetTemplateUpColor()
        {
            // Fixed rather than index-based, so every template shares the same up color.
            // GetDefaultValue makes ForecastUpColor a half-transparent copy of this value.
            return Colors.Green;
        }

        /// <summary>
        /// Get the template color for the series when it's down.
        /// </summary>
        /// <returns>
        /// The color.
        /// </returns>
        private static Color GetTemplateDownColor()
        {
            // Fixed for every template. DarkRed is also the color GetTemplateColor gives for index
            // 0, so at that index the down color and the series color match.
            return Colors.DarkRed;
        }

        /// <summary>
        /// Get the template color for the series' border.
        /// </summary>
        /// <returns>
        /// The color.
        /// </returns>
        private static Color GetTemplateBorderColor()
        {
            // Black for every template. ForecastBorderColor is the half-transparent form of this
            // color.
            return Colors.Black;
        }

        /// <summary>
        /// Get the template line width for the series.
        /// </summary>
        /// <returns>
        /// The width.
        /// </returns>
        private double GetTemplateLineWidth()
        {
            // When m_defaultNoLine is set, the width is 0 whatever the index. Otherwise the
            // integer division runs before the cast, so the width steps up once every 16 indices:
            // indices 0 to 15 give 2.0, 16 to 31 give 4.0, and index 19 gives (1 + 1) * 2.0 = 4.0.
            return m_defaultNoLine ? 0.0 : ((double)(m_templateIndex / 16 + 1) * 2.0);
        }

        /// <summary>
        /// Get the template line dash style for the series.
        /// </summary>
        /// <returns>
        /// The dash style.
        /// </returns>
        private LineDashStyle GetTemplateLineDashStyle()
        {
            // The style alternates in blocks of 8 indices: 0 to 7 are Solid, 8 to 15 are Dash, and
            // 16 to 23 are Solid again. Index 19 gives 19 / 8 = 2, which is even, so Solid. This
            // is what sets apart templates whose colors repeat.
            return ((m_templateIndex / 8) % 2 == 0) ? LineDashStyle.Solid : LineDashStyle.Dash;
        }

        /// <summary>
        /// Get the template border width for the series' border.
        /// </summary>
        /// <returns>
        /// The width.
        /// </returns>
        private static double GetTemplateBorderWidth()
        {
            // Zero for every template. The same width is used for both BorderWidth and
            // ForecastBorderWidth.
            return 0;
        }

        /// <summary>
        /// Get the template marker style for the series.
        /// </summary>
        /// <returns>
        /// The style.
        /// </returns>
        private MarkerStyle GetTemplateMarkerStyle()
        {
            // Casts the remainder straight to the enum, so the result is the MarkerStyle member
            // numbered index % 6. This cycle of 6 runs apart from the color cycle of 8. For
            // example, index 19 gives member 1, and index 6 gives member 0 again even though its
            // color differs.
            return (MarkerStyle)(m_templateIndex % 6);
        }

        /// <summary>
        /// Check if a property is assigned its default value.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property.
        /// </param>
        /// <returns>
        /// True if the property is default.
        /// </returns>
        public bool HasDefaultValue(string propertyName)
        {
            // Decides only from the name and never reads the property's current value. The names
            // listed are exactly those GetDefaultValue handles, so true means GetDefaultValue will
            // return for that name instead of throwing.
            switch (propertyName)
            {
                // Names are compared through nameof, so renaming a property keeps this list in
                // step at compile time. A new defaulted property must be added here and also in
                // GetDefaultValue.
                case nameof(Color):
                case nameof(GradientColor):
                case nameof(ForecastColor):
                case nameof(LineDashStyle):
                case nameof(ForecastGradientColor):
                case nameof(ValueLabelBorderColor):
                case nameof(ForecastLineDashStyle):
                case nameof(LegendLabelBackground):
                case nameof(LegendLabelFontFamily):
                case nameof(LegendLabelFontWeight):
                case nameof(ValueLabelFontStretch):
                case nameof(ValueLabelBorderWidth):
                case nameof(UpColor):
                case nameof(ForecastUpColor):
                case nameof(DownColor):
                case nameof(LineWidth):
                case nameof(ForecastDownColor):
                case nameof(ForecastLineWidth):
                case nameof(LegendLabelMargin):
                case nameof(BorderColor):
                case nameof(MarkerColor):
                case nameof(BorderWidth):
                case nameof(MarkerStyle):
                case nameof(ForecastBorderColor):
                case nameof(ForecastBorderWidth):
                case nameof(ForecastMarkerStyle):
                case nameof(ForecastMarkerColor):
                case nameof(ValueLabelTextColor):
                case nameof(LegendLabelFontSize):
                case nameof(ValueLabelFontStyle):
                case nameof(MarkerSize):
                case nameof(ForecastMarkerSize):
                case nameof(ValueLabelFontSize):
                case nameof(ValueLabelBackground):
                case nameof(LegendLabelTextColor):
                case nameof(ValueLabelFontFamily):
                case nameof(LegendLabelFontStyle):
                case nameof(ValueLabelFontWeight):
                case nameof(AxisValueLabelMargin):
                case nameof(LegendLabelBackgroundColor):
                case nameof(ValueLabelBackgroundColor):
                case nameof(AxisValueLabelFontStretch):
                case nameof(AxisValueLabelBorderColor):
                case nameof(AxisValueLabelBorderWidth):
                case nameof(LegendLabelBorderRounding):
                case nameof(AxisValueLabelBackgroundColor):
                case nameof(AxisValueLabelBackground):
                case nameof(AxisValueLabelFontFamily):
                case nameof(AxisValueLabelFontWeight):
                case nameof(ValueLabelBorderRounding):
                case nameof(AxisValueLabelTextColor):
                case nameof(AxisValueLabelFontStyle):
                case nameof(AxisValueLabelAlignment):
                case nameof(AxisValueLabelFontSize):
                case nameof(LegendLabelFontStretch):
                case nameof(LegendLabelBorderColor):
                case nameof(LegendLabelBorderWidth):
                case nameof(AxisValueLabelBorderRounding):
                case nameof(ValueLabelMargin):
                case nameof(AxisValueLabelHorizontalAlignment):
                    return true;

                // Any other name, including null (a switch on a null string falls to default), is
                // reported as having no default.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Get the default value of a property.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property.
        /// </param>
        /// <returns>
        /// The default value.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// A property with the given name was not recognized.
        /// </exception>
        public object GetDefaultValue(string propertyName)
        {
            // Builds a new value on each call from the template helpers, so index-based defaults
            // follow the current m_templateIndex at the moment of the call. Several names share
            // one case, so their defaults are always equal.
            switch (propertyName)
            {
                case nameof(Color):
                    return GetTemplateColor();

                case nameof(GradientColor):
                    // The gradient forms wrap the same template color that the plain Color
                    // property gets, which keeps the solid and gradient defaults consistent.
                    return new GradientColor(GetTemplateColor());

                case nameof(ForecastColor):
                    // Forecast colors are the normal series color made half transparent, so
                    // forecasts look like a faded copy of the series they belong to.
                    return ColorUtilities.MakeHalfTransparent(GetTemplateColor());

                case nameof(ForecastGradientColor):
                    return new GradientColor(ColorUtilities.MakeHalfTransparent(GetTemplateColor()));

                case nameof(UpColor):
                    return GetTemplateUpColor();

                case nameof(ForecastUpColor):
                    return ColorUtilities.MakeHalfTransparent(GetTemplateUpColor());

                case nameof(DownColor):
                    return GetTemplateDownColor();

                case nameof(ForecastDownColor):
                    return ColorUtilities.MakeHalfTransparent(GetTemplateDownColor());

                case nameof(BorderColor):
                    return GetTemplateBorderColor();

                case nameof(ForecastBorderColor):
                    return ColorUtilities.MakeHalfTransparent(GetTemplateBorderColor());

                case nameof(LineWidth):
                // Forecast widths, dash styles and marker styles are not faded, and they share
                // their normal counterpart's value.
                case nameof(ForecastLineWidth):
                    return GetTemplateLineWidth();

                case nameof(BorderWidth):
                case nameof(ForecastBorderWidth):
                    return GetTemplateBorderWidth();

                case nameof(LineDashStyle):
                case nameof(ForecastLineDashStyle):
                    return GetTemplateLineDashStyle();

                case nameof(MarkerStyle):
                case nameof(ForecastMarkerStyle):
                    return GetTemplateMarkerStyle();

                case nameof(MarkerColor):
                    // The marker color default is the series template color, so markers match the
                    // line unless they are set on their own.
                    return GetTemplateColor();

                case nameof(ForecastMarkerColor):
                    return ColorUtilities.MakeHalfTransparent(GetTemplateColor());

                case nameof(MarkerSize):
                case nameof(ForecastMarkerSize):
                    // Marker size comes from a stored field rather than the index, so it is the
                    // same across templates that share that field value.
                    return m_defaultMarkerSize;

                case nameof(LegendLabelBackground):
                case nameof(ValueLabelBackground):
                    // The legend and value label backgrounds wrap the same color that their
                    // *BackgroundColor properties get as defaults.
                    return new GradientColor(GetTemplateLabelBackgroundColor());

                case nameof(LegendLabelBackgroundColor):
                case nameof(ValueLabelBackgroundColor):
                    return GetTemplateLabelBackgroundColor();
                    
                case nameof(AxisValueLabelBackgroundColor):
                    // WhiteSmoke is #FFF5F5F5, the same value the AxisValueLabelBackgroundColor
                    // attribute gives as its Default. The two must be changed together.
                    return Colors.WhiteSmoke;

                case nameof(AxisValueLabelBackground):
                    return new GradientColor(Colors.WhiteSmoke);

                case nameof(ValueLabelTextColor):
                case nameof(LegendLabelTextColor):
                case nameof(AxisValueLabelTextColor):
                    // All three label groups (legend, value and axis value) share one set of label
                    // helpers for text color, font, border and margin, so a change to a helper
                    // moves all three at once.
                    return GetTemplateLabelTextColor();

                case nameof(LegendLabelFontFamily):
                case nameof(ValueLabelFontFamily):
                case nameof(AxisValueLabelFontFamily):
                    return GetTemplateLabelFontFamily();

                case nameof(LegendLabelFontSize):
                case nameof(ValueLabelFontSize):
                case nameof(AxisValueLabelFontSize):
                    return GetTemplateLabelFontSize();

                case nameof(ValueLabelFontStyle):
                case nameof(LegendLabelFontStyle):
                case nameof(AxisValueLabelFontStyle):
                    return GetTemplateLabelFontStyle();

                case nameof(LegendLabelFontWeight):
                case nameof(ValueLabelFontWeight):
                case nameof(AxisValueLabelFontWeight):
                    return GetTemplateLabelFontWeight();

                case nameof(ValueLabelFontStretch):
                case nameof(AxisValueLabelFontStretch):
                case nameof(LegendLabelFontStretch):
                    return GetTemplateLabelFontStretch();

                case nameof(ValueLabelBorderColor):
                case nameof(AxisValueLabelBorderColor):
                case nameof(LegendLabelBorderColor):
                    return GetTemplateLabelBorderColor();

                case nameof(ValueLabelBorderWidth):
                case nameof(AxisValueLabelBorderWidth):
                case nameof(LegendLabelBorderWidth):
                    return GetTemplateLabelBorderWidth();

                case nameof(LegendLabelBorderRounding):
                case nameof(ValueLabelBorderRounding):
                case nameof(AxisValueLabelBorderRounding):
                    return GetTemplateLabelBorderRounding();

                case nameof(LegendLabelMargin):
                case nameof(AxisValueLabelMargin):
                case nameof(ValueLabelMargin):
                    return GetTemplateLabelMargin();

                case nameof(AxisValueLabelAlignment):
                    return GetTemplateTextAlignment();

                case nameof(AxisValueLabelHorizontalAlignment):
                    // Stretch is the value ConvertHorizontalAlignment gives for false, so by
                    // default AxisValueLabelAlignHorizontally reads as false.
                    return HorizontalAlignment.Stretch;

                default:
                    // Reached for any name HasDefaultValue rejects, null included. The exception
                    // carries the offending name as its actual value.
                    throw new ArgumentOutOfRangeException(
                        nameof(propertyName),
                        propertyName,
                        $"The property has no default value.");
            }
        }
        #endregion

        #region BackingFields

        /// <summary>
        /// The font family of the axis value labels.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label font family", VariableSource = nameof(AxisValueLabelFontSource))]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily AxisValueLabelFontFamily
        {
            // This and the other font members give AxisValueLabelFontSource as their
            // VariableSource, each naming a different Field (Family, Size, Style, Weight,
            // Stretch).
            get => m_axisValueLabelFontFamily;

            // Every setter in this region writes its backing field only through UpdateProperty,
            // passing the field by reference.
            set => UpdateProperty(ref m_axisValueLabelFontFamily, value);
        }

        /// <summary>
        /// The alignment of the text.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label alignment")]
        public TextAlignment AxisValueLabelAlignment
        {
            get => m_axisValueLabelAlignment;

            set => UpdateProperty(ref m_axisValueLabelAlignment, value);
        }

        /// <summary>
        /// If the border is rounded.
        /// </summary>
        [ManuscriptProperty("Rounded corners on graph template axis value label border")]
        public bool AxisValueLabelBorderRounding
        {
            get => m_axisValueLabelBorderRounding;

            set => UpdateProperty(ref m_axisValueLabelBorderRounding, value);
        }

        /// <summary>
        /// Background color for the label.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label background color", Default = "#FFF5F5F5", ReadOnly = true)]
        [JsonIgnore]
        public Color AxisValueLabelBackgroundColor
        {
            // JsonIgnore keeps this property out of System.Text.Json serialization, and its
            // attribute marks it ReadOnly with a WhiteSmoke default.
            get => m_axisValueLabelBackgroundColor;

            set => UpdateProperty(ref m_axisValueLabelBackgroundColor, value);
        }

        /// <summary>
        /// Text color for the label.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label text color", Default = "Black")]
        public Color AxisValueLabelTextColor
        {
            get => m_axisValueLabelTextColor;

            set => UpdateProperty(ref m_axisValueLabelTextColor, value);
        }

        /// <summary>
        /// The size of the label text.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label font size", Default = "12", VariableSource = nameof(AxisValueLabelFontSource))]
        [ManuscriptVariable(Field = "Size")]
        public double AxisValueLabelFontSize
        {
            // The attribute's Default of 12 is metadata only. The value GetDefaultValue hands back
            // for this name comes from GetTemplateLabelFontSize.
            get => m_axisValueLabelFontSize;

            set => UpdateProperty(ref m_axisValueLabelFontSize, value);
        }

        /// <summary>
        /// The style of the label text.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label font style", VariableSource = nameof(AxisValueLabelFontSource))]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle AxisValueLabelFontStyle
        {
            get => m_axisValueLabelFontStyle;

            set => UpdateProperty(ref m_axisValueLabelFontStyle, value);
        }

        /// <summary>
        /// The weight of the label text.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label font weight", VariableSource = nameof(AxisValueLabelFontSource))]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight AxisValueLabelFontWeight
        {
            get => m_axisValueLabelFontWeight;

            set => UpdateProperty(ref m_axisValueLabelFontWeight, value);
        }

        /// <summary>
        /// The stretch of the label text.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label font stretch", VariableSource = nameof(AxisValueLabelFontSource))]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch AxisValueLabelFontStretch
        {
            get => m_axisValueLabelFontStretch;

            set => UpdateProperty(ref m_axisValueLabelFontStretch, value);
        }

        /// <summary>
        /// The color of the border.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label border color")]
        public Color AxisValueLabelBorderColor
        {
            get => m_axisValueLabelBorderColor;

            set => UpdateProperty(ref m_axisValueLabelBorderColor, value);
        }

        /// <summary>
        /// The width of the border.
        /// </summary>
        [ManuscriptProperty("Graph value axis value label border width")]
        public double AxisValueLabelBorderWidth
        {
            get => m_axisValueLabelBorderWidth;

            set => UpdateProperty(ref m_axisValueLabelBorderWidth, value);
        }

        /// <summary>
        /// The margin around the label text within the border.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label margin")]
        public double AxisValueLabelMargin
        {
            get => m_axisValueLabelMargin;

            set => UpdateProperty(ref m_axisValueLabelMargin, value);
        }

        /// <summary>
        /// If the label will be aligned horizontally.
        /// </summary>
        [ManuscriptProperty("Graph template axis value label fit horizontally")]
        [ManuscriptVariable(ValueConverter = nameof(ConvertHorizontalAlignment))]
        public HorizontalAlignment AxisValueLabelHorizontalAlignment
        {
            // The attribute sends incoming variable values through ConvertHorizontalAlignment, so
            // a bool source becomes Left or Stretch before it is stored.
            get => m_axisValueLabelHorizontalAlignment;

            set => UpdateProperty(ref m_axisValueLabelHorizontalAlignment, value);
        }

        /// <summary>
        /// Convert a boolean which indicates if a label should fit horizontally to align horizontally.
        /// </summary>
        /// <param name="value">
        /// The boolean.
        /// </param>
        /// <returns>
        /// The value.
        /// </returns>
        public static HorizontalAlignment ConvertHorizontalAlignment(bool value) => value ? HorizontalAlignment.Left : HorizontalAlignment.Stretch;

        /// <summary>
        /// If the label will be aligned horizontally.
        /// </summary>
        public bool AxisValueLabelAlignHorizontally
        {
            // Only Left reads as true. A stored Center, Right or Stretch all read as false, and
            // setting false stores Stretch, so a Center or Right value does not survive a round
            // trip through this property.
            get => AxisValueLabelHorizontalAlignment == HorizontalAlignment.Left;

            // Writes through the alignment property's setter, so it goes through the same
            // UpdateProperty path as a direct assignment.
            set => AxisValueLabelHorizontalAlignment = ConvertHorizontalAlignment(value);
        }

        #endregion

        /// <summary>
        /// A static constructor runs once, before the type is first used, so the registration
        /// happens exactly once however many instances are created.
        /// </summary>
        static TemplateGraphProperties()
        {
            // Hands the type's ApplyVariablesGenerated method to ManuscriptUtilities under
            // TemplateGraphProperties as the type key.
            ManuscriptUtilities.RegisterApplyVariables<TemplateGraphProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Lets callers that only know the non-generic interface apply properties without knowing
        /// the concrete type.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // The direct cast throws InvalidCastException if target is some other type, so callers
            // must pass a TemplateGraphProperties.
            ApplyTo((TemplateGraphProperties)target, recordFactory, filter);
        }
    }
}
