/*
 * Holds the drawing settings of one bar-chart data channel: the value id and point in time to
 * plot, two fill gradients, border, line and marker settings, and a parallel set of forecast
 * settings. Most settings are paired with a use-custom flag, and most have a string Source that
 * can name a document variable. ApplyTo copies the live values onto another instance, optionally
 * filtered by property name. ApplyVariablesGenerated is registered once from the static
 * constructor; it rewrites a property store by replacing each property whose Source names a known
 * variable with that variable's value. LoadRecordFromStoreGenerated reads such a store back into
 * the properties, falling back to a default provider or to fixed defaults. The first gradient and
 * the first forecast gradient are mirrored into the flat Color and ForecastColor entries, and both
 * the store rewrite and the load step keep each pair in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System.Linq;
using System.Windows.Media;
using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    /// <summary>
    /// A class that represents a channel of bar chart data on the plot.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class GlyphProperties : ChannelPropertiesBase, ICalendarIndexItem, IGeneratedApplyProperties<GlyphProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
#region Private Members

        /// <summary>
        /// Each UseCustom flag below is paired with one style value. In this class the flags are
        /// only copied by ApplyTo and read back by the load step, which falls back to false when
        /// the store holds nothing and no default provider answers. Nothing here chooses between a
        /// flag's value and another value.
        /// </summary>
        private bool m_useCustomColor = false;
        /// <summary>
        /// Backs Color, the flat copy of the first gradient's start color. It has no initializer,
        /// so it holds the default Color value until ApplyTo or a load sets it. A load with no
        /// stored entry and no default provider converts the text "DarkRed".
        /// </summary>
        private Color m_color;

        /// <summary>
        /// Backs GradientColor and starts as a dark red gradient object. ApplyTo and the load step
        /// both replace this object through the setter instead of editing it in place, so a
        /// reference taken earlier keeps pointing at the old object.
        /// </summary>
        private GradientColor m_gradientColor = new GradientColor(Colors.DarkRed);

        /// <summary>
        /// Backs UseCustomGradientColorTwo. The field name and the property name differ, but the
        /// store key is always the property name, because every read and write goes through nameof
        /// of the property.
        /// </summary>
        private bool m_useCustomColorTwo = false;

        /// <summary>
        /// Backs GradientColorTwo and starts as a dark blue gradient. It has no flat Color mirror,
        /// so changing it through a variable or a load never touches any other store entry.
        /// </summary>
        private GradientColor m_gradientColorTwo = new GradientColor(Colors.DarkBlue);

        private bool m_useCustomBorderColor = false;
        private Color m_borderColor;
        /// <summary>
        /// No initializer, so LineWidth reads 0 on a fresh instance. The load step falls back to 2
        /// when neither the store nor a default provider supplies a width.
        /// </summary>
        private double m_lineWidth;
        private bool m_useCustomBorderWidth = false;
        /// <summary>
        /// Border width starts at 0, which is also the load fallback, so a fresh instance and one
        /// loaded from an empty store agree on it.
        /// </summary>
        private double m_borderWidth = 0d;
        private LineDashStyle m_lineDashStyle = LineDashStyle.Solid;
        private bool m_useCustomMarkerStyle = false;
        private MarkerStyle m_markerStyle = MarkerStyle.Square;
        /// <summary>
        /// Marker size starts at 0 here. The load step falls back to 8, which matches the attribute
        /// default, so the value only becomes 8 once a load has run.
        /// </summary>
        private double m_markerSize;
        private bool m_useCustomMarkerColor = false;
        private Color m_markerColor;

        /// <summary>
        /// From here on the forecast group repeats the primary style group field for field, with
        /// its own flags, colors, widths, dash style and marker settings, so forecast values can be
        /// styled separately from the primary ones.
        /// </summary>
        private bool m_useCustomForecastColor = false;
        /// <summary>
        /// Backs ForecastColor, the flat mirror of ForecastGradientColor's start color. Like
        /// m_color, its store entry is read during load and passed to GradientColor.ApplyLegacy
        /// together with the loaded forecast gradient.
        /// </summary>
        private Color m_forecastColor;

        /// <summary>
        /// Starts as a dark red gradient. Its start color is the value mirrored into ForecastColor
        /// when a variable supplies this gradient.
        /// </summary>
        private GradientColor m_forecastGradientColor = new GradientColor(Colors.DarkRed);

        private bool m_useCustomForecastGradientColorTwo = false;

        /// <summary>
        /// Starts as a dark red gradient object. On load, a missing store entry with no default
        /// provider is filled by converting the text "Blue" instead.
        /// </summary>
        private GradientColor m_forecastGradientColorTwo = new GradientColor(Colors.DarkRed);

        private bool m_useCustomForecastBorderColor = false;
        private Color m_forecastBorderColor;
        /// <summary>
        /// Forecast line width and forecast marker size both start at 0 until loaded. Their load
        /// fallbacks are 2 and 8, as for the primary group.
        /// </summary>
        private double m_forecastLineWidth;
        private bool m_useCustomForecastBorderWidth = false;
        private double m_forecastBorderWidth = 0d;
        private LineDashStyle m_forecastLineDashStyle = LineDashStyle.Solid;
        private bool m_useCustomForecastMarkerColor = false;
        private Color m_forecastMarkerColor;
        private bool m_useCustomForecastMarkerStyle = false;
        private MarkerStyle m_forecastMarkerStyle = MarkerStyle.Square;
        private double m_forecastMarkerSize;
        /// <summary>
        /// Starts as PointInTime.Empty. When nothing is stored and no default is provided, the load
        /// step instead sets whatever the converter returns for an empty string.
        /// </summary>
        PointInTime m_pointInTime = PointInTime.Empty;
        /// <summary>
        /// Backs ValueId. It starts null, but a load with no stored value and no default provider
        /// sets the empty string, so after a load null comes from a default provider or from the
        /// converter.
        /// </summary>
        private string m_sourceId = null;
        /// <summary>
        /// Backs FillOverride, a presentation property. ApplyTo copies the reference, so source and
        /// target share one GradientColor object. The load step never reads it, so it keeps
        /// whatever value it had before.
        /// </summary>
        private GradientColor m_fillOverride;
        /// <summary>
        /// Backs Index, also a presentation property: ApplyTo copies it, but the variable pass has
        /// no source for it and the load step does not read it.
        /// </summary>
        private int m_index;

        /// <summary>
        /// Each Source field holds a reference string for one styled property, named in the
        /// attribute's VariableTargets. Only text that starts with Variable followed by a backslash
        /// is resolved, and only by ApplyVariablesGenerated. That method writes the variable's
        /// value under the target's name and leaves this string in place. Source properties set
        /// their fields through SetProperty, while the styled properties use UpdateProperty.
        /// </summary>
        private string m_valueIdSource = null;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {nameof(ValueId)})]
        public string ValueIdSource
        {
            get { return m_valueIdSource; }
            set { SetProperty(ref m_valueIdSource, value); }
        }

        /// <summary>
        /// Resolving this source stores a PointInTime under PointInTime. A value of another type is
        /// passed to the converter first.
        /// </summary>
        private string m_pointInTimeSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PointInTime) })]
        public string PointInTimeSource
        {
            get { return m_pointInTimeSource; }
            set { SetProperty(ref m_pointInTimeSource, value); }
        }

        /// <summary>
        /// Resolving this source writes two entries: the nested GradientColor record and the flat
        /// Color mirror. The load step later reapplies Color to the loaded gradient through
        /// GradientColor.ApplyLegacy, so both entries must agree.
        /// </summary>
        private string m_gradientColorSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GradientColor) })]
        public string GradientColorSource
        {
            get { return m_gradientColorSource; }
            set { SetProperty(ref m_gradientColorSource, value); }
        }
        /// <summary>
        /// Resolving this source writes only the nested GradientColorTwo record. The second
        /// gradient has no flat mirror.
        /// </summary>
        private string m_gradientColorTwoSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GradientColorTwo) })]
        public string GradientColorTwoSource
        {
            get { return m_gradientColorTwoSource; }
            set { SetProperty(ref m_gradientColorTwoSource, value); }
        }

        /// <summary>
        /// The variable value for the border color is requested as a Color and goes to the
        /// converter only when it arrives as some other type.
        /// </summary>
        private string m_borderColorSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderColor) })]
        public string BorderColorSource
        {
            get { return m_borderColorSource; }
            set { SetProperty(ref m_borderColorSource, value); }
        }

        /// <summary>
        /// Width sources (this one, BorderWidthSource and their forecast twins) ask the variable
        /// for a double. A value of another type, such as an integer, is passed through the
        /// converter before it is stored.
        /// </summary>
        private string m_lineWidthSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineWidth) })]
        public string LineWidthSource
        {
            get { return m_lineWidthSource; }
            set { SetProperty(ref m_lineWidthSource, value); }
        }

        private string m_borderWidthSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderWidth) })]
        public string BorderWidthSource
        {
            get { return m_borderWidthSource; }
            set { SetProperty(ref m_borderWidthSource, value); }
        }

        /// <summary>
        /// Dash style and marker style sources ask the variable for the enum type directly. Any
        /// other value is handed to the converter before it is stored under the target name.
        /// </summary>
        private string m_lineDashStyleSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineDashStyle) })]
        public string LineDashStyleSource
        {
            get { return m_lineDashStyleSource; }
            set { SetProperty(ref m_lineDashStyleSource, value); }
        }

        private string m_markerStyleSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MarkerStyle) })]
        public string MarkerStyleSource
        {
            get { return m_markerStyleSource; }
            set { SetProperty(ref m_markerStyleSource, value); }
        }

        /// <summary>
        /// The marker color source resolves to a Color stored under MarkerColor. MarkerColor has no
        /// mirror, unlike the gradient start colors.
        /// </summary>
        private string m_markerColorSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MarkerColor) })]
        public string MarkerColorSource
        {
            get { return m_markerColorSource; }
            set { SetProperty(ref m_markerColorSource, value); }
        }

        private string m_markerSizeSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MarkerSize) })]
        public string MarkerSizeSource
        {
            get { return m_markerSizeSource; }
            set { SetProperty(ref m_markerSizeSource, value); }
        }

        /// <summary>
        /// Resolved like GradientColorSource, except that the start color is mirrored into
        /// ForecastColor instead of Color.
        /// </summary>
        private string m_forecastGradientColorSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastGradientColor) })]
        public string ForecastGradientColorSource
        {
            get { return m_forecastGradientColorSource; }
            set { SetProperty(ref m_forecastGradientColorSource, value); }
        }
        /// <summary>
        /// Resolved into the nested ForecastGradientColorTwo record only, with no flat mirror.
        /// </summary>
        private string m_forecastGradientColorTwoSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastGradientColorTwo) })]
        public string ForecastGradientColorTwoSource
        {
            get { return m_forecastGradientColorTwoSource; }
            set { SetProperty(ref m_forecastGradientColorTwoSource, value); }
        }

        private string m_forecastBorderColorSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastBorderColor) })]
        public string ForecastBorderColorSource
        {
            get { return m_forecastBorderColorSource; }
            set { SetProperty(ref m_forecastBorderColorSource, value); }
        }

        private string m_forecastLineWidthSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastLineWidth) })]
        public string ForecastLineWidthSource
        {
            get { return m_forecastLineWidthSource; }
            set { SetProperty(ref m_forecastLineWidthSource, value); }
        }

        private string m_forecastBorderWidthSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastBorderWidth) })]
        public string ForecastBorderWidthSource
        {
            get { return m_forecastBorderWidthSource; }
            set { SetProperty(ref m_forecastBorderWidthSource, value); }
        }

        private string m_forecastLineDashStyleSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastLineDashStyle) })]
        public string ForecastLineDashStyleSource
        {
            get { return m_forecastLineDashStyleSource; }
            set { SetProperty(ref m_forecastLineDashStyleSource, value); }
        }

        private string m_forecastMarkerStyleSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastMarkerStyle) })]
        public string ForecastMarkerStyleSource
        {
            get { return m_forecastMarkerStyleSource; }
            set { SetProperty(ref m_forecastMarkerStyleSource, value); }
        }

        private string m_forecastMarkerColorSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastMarkerColor) })]
        public string ForecastMarkerColorSource
        {
            get { return m_forecastMarkerColorSource; }
            set { SetProperty(ref m_forecastMarkerColorSource, value); }
        }

        /// <summary>
        /// The last source. ApplyTo copies it, and the variable pass resolves it after every other
        /// source.
        /// </summary>
        private string m_forecastMarkerSizeSource = null;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastMarkerSize) })]
        public string ForecastMarkerSizeSource
        {
            get { return m_forecastMarkerSizeSource; }
            set { SetProperty(ref m_forecastMarkerSizeSource, value); }
        }

#endregion

#region Properties

        /// <summary>
        /// Gets or sets the source id of the values shown by this channel
        /// </summary>
        [ManuscriptProperty("Source id", Default = "", PersistOnlyWhenOtherChanges = true)]
        public string ValueId
        {
            get => m_sourceId;
            // ValueId is the target of ValueIdSource. The variable pass writes under this name,
            // and the load step reads the same name and falls back to the empty string that the
            // attribute also declares.
            set { UpdateProperty(ref m_sourceId, value); }
        }

        /// <summary>
        /// The declared default is the empty string. The load step turns it into a PointInTime by
        /// passing "" through the converter, while a fresh instance holds PointInTime.Empty.
        /// </summary>
        [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
        public PointInTime PointInTime
        {
            get => m_pointInTime;
            set { UpdateProperty(ref m_pointInTime, value); }
        }

        /// <summary>
        /// Index and FillOverride carry PresentationProperty instead of ManuscriptProperty. The
        /// load method reads neither and the variable pass has no source for either, so only
        /// ApplyTo and direct assignment change them.
        /// </summary>
        [PresentationProperty]
        public int Index
        {
            get => m_index;
            set => UpdateProperty(ref m_index, value);
        }

        [PresentationProperty]
        public GradientColor FillOverride
        {
            get => m_fillOverride;
            set => UpdateProperty(ref m_fillOverride, value);
        }

        /// <summary>
        /// The Default in each attribute below matches the literal fallback in
        /// LoadRecordFromStoreGenerated for the same property. Changing one without the other lets
        /// the declared default and the value loaded from an empty store drift apart.
        /// </summary>
        [ManuscriptProperty("Use custom color", Default = false, IsPinning = true)]
        public bool UseCustomColor
        {
            get => m_useCustomColor;
            set => UpdateProperty(ref m_useCustomColor, value);
        }

        /// <summary>
        /// Color is read-only in its attribute and excluded from JSON. It serves as the flat mirror
        /// of GradientColor.StartColor, but still goes through ApplyTo and the load step like the
        /// other colors.
        /// </summary>
        [ManuscriptProperty("Graph foreground color", Default = "DarkRed", ReadOnly = true)]
        [JsonIgnore]
        public Color Color
        {
            get => m_color;
            set { UpdateProperty(ref m_color, value); }
        }

        /// <summary>
        /// ApplyTo does not share this object with the target. It builds a fresh GradientColor
        /// through the record factory and copies the source's fields into it.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed")]
        [ManuscriptPropertyMirror(nameof(GradientColor.StartColor),nameof(Color),TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor GradientColor
        {
            get => m_gradientColor;
            set { UpdateProperty(ref m_gradientColor, value); }
        }

        [ManuscriptProperty("Use custom color two", Default = false, IsPinning = true)]
        public bool UseCustomGradientColorTwo
        {
            get => m_useCustomColorTwo;
            set => UpdateProperty(ref m_useCustomColorTwo, value);
        }

        /// <summary>
        /// There is no mirror attribute here, so GradientColorTwo is resolved and loaded on its
        /// own, with "DarkBlue" as the load fallback.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkBlue")]
        public GradientColor GradientColorTwo
        {
            get => m_gradientColorTwo;
            set { UpdateProperty(ref m_gradientColorTwo, value); }
        }

        [ManuscriptProperty("Use custom border color", Default = false, IsPinning = true)]
        public bool UseCustomBorderColor
        {
            get => m_useCustomBorderColor;
            set => UpdateProperty(ref m_useCustomBorderColor, value);
        }

        /// <summary>
        /// Black is both the declared default and the load fallback for the border color.
        /// </summary>
        [ManuscriptProperty("Graph border color", Default = "Black")]
        public Color BorderColor
        {
            get => m_borderColor;
            set { UpdateProperty(ref m_borderColor, value); }
        }

        /// <summary>
        /// A default width of 2 is also the load fallback; no range is enforced by the setter,
        /// ApplyTo or the load step.
        /// </summary>
        [ManuscriptProperty("Line width", Default = 2d)]
        public double LineWidth
        {
            get => m_lineWidth;
            set { UpdateProperty(ref m_lineWidth, value); }
        }

        [ManuscriptProperty("Use custom border width", Default = false, IsPinning = true)]
        public bool UseCustomBorderWidth
        {
            get => m_useCustomBorderWidth;
            set => UpdateProperty(ref m_useCustomBorderWidth, value);
        }

        /// <summary>
        /// A border width of 0 is the declared default and the load fallback.
        /// </summary>
        [ManuscriptProperty("Border width", Default = 0d)]
        public double BorderWidth
        {
            get => m_borderWidth;
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        [ManuscriptProperty("Line style", Default = LineDashStyle.Solid)]
        public LineDashStyle LineDashStyle
        {
            get => m_lineDashStyle;
            set { UpdateProperty(ref m_lineDashStyle, value); }
        }

        [ManuscriptProperty("Use custom marker style", Default = false, IsPinning = true)]
        public bool UseCustomMarkerStyle
        {
            get => m_useCustomMarkerStyle;
            set => UpdateProperty(ref m_useCustomMarkerStyle, value);
        }

        /// <summary>
        /// Square is the declared default and the load fallback for the marker style.
        /// </summary>
        [ManuscriptProperty("Graph marker style", Default = MarkerStyle.Square)]
        public MarkerStyle MarkerStyle
        {
            get => m_markerStyle;
            set { UpdateProperty(ref m_markerStyle, value); }
        }

        [ManuscriptProperty("Use custom marker color", Default = false, IsPinning = true)]
        public bool UseCustomMarkerColor
        {
            get => m_useCustomMarkerColor;
            set => UpdateProperty(ref m_useCustomMarkerColor, value);
        }

        [ManuscriptProperty("Graph marker color", Default = "DarkRed")]
        public Color MarkerColor
        {
            get => m_markerColor;
            set { UpdateProperty(ref m_markerColor, value); }
        }

        /// <summary>
        /// A marker size of 8 is the declared default and the load fallback; a fresh instance still
        /// reads 0 until loaded.
        /// </summary>
        [ManuscriptProperty("Graph marker size", Default = 8d)]
        public double MarkerSize
        {
            get => m_markerSize;
            set { UpdateProperty(ref m_markerSize, value); }
        }

        [ManuscriptProperty("Use custom forecast color", Default = false, IsPinning = true)]
        public bool UseCustomForecastColor
        {
            get => m_useCustomForecastColor;
            set => UpdateProperty(ref m_useCustomForecastColor, value);
        }

        /// <summary>
        /// Read-only like Color, and acting as the flat mirror of ForecastGradientColor's start
        /// color.
        /// </summary>
        [ManuscriptProperty("Graph forecast foreground color", Default = "DarkRed", ReadOnly = true)]
        public Color ForecastColor
        {
            get => m_forecastColor;
            set { UpdateProperty(ref m_forecastColor, value); }
        }

        /// <summary>
        /// The forecast gradient mirrors its StartColor into ForecastColor in the same way as the
        /// primary pair, with ApplyLegacy as the way back during load.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed")]
        [ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(ForecastColor), TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor ForecastGradientColor
        {
            get => m_forecastGradientColor;
            set { UpdateProperty(ref m_forecastGradientColor, value); }
        }

        [ManuscriptProperty("Use custom forecast color two", Default = false, IsPinning = true)]
        public bool UseCustomForecastGradientColorTwo
        {
            get => m_useCustomForecastGradientColorTwo;
            set => UpdateProperty(ref m_useCustomForecastGradientColorTwo, value);
        }

        /// <summary>
        /// The declared default here is "Blue", and the load fallback uses the same text.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "Blue")]
        public GradientColor ForecastGradientColorTwo
        {
            get => m_forecastGradientColorTwo;
            set { UpdateProperty(ref m_forecastGradientColorTwo, value); }
        }

        [ManuscriptProperty("Use custom forecast border color", Default = false, IsPinning = true)]
        public bool UseCustomForecastBorderColor
        {
            get => m_useCustomForecastBorderColor;
            set => UpdateProperty(ref m_useCustomForecastBorderColor, value);
        }

        [ManuscriptProperty("Graph forecast border color", Default = "Black")]
        public Color ForecastBorderColor
        {
            get => m_forecastBorderColor;
            set { UpdateProperty(ref m_forecastBorderColor, value); }
        }

        [ManuscriptProperty("Forecast line width", Default = 2d)]
        public double ForecastLineWidth
        {
            get => m_forecastLineWidth;
            set { UpdateProperty(ref m_forecastLineWidth, value); }
        }

        [ManuscriptProperty("Use custom forecast border width", Default = false, IsPinning = true)]
        public bool UseCustomForecastBorderWidth
        {
            get => m_useCustomForecastBorderWidth;
            set => UpdateProperty(ref m_useCustomForecastBorderWidth, value);
        }

        [ManuscriptProperty("Forecast border width", Default = 0d)]
        public double ForecastBorderWidth
        {
            get => m_forecastBorderWidth;
            set { UpdateProperty(ref m_forecastBorderWidth, value); }
        }

        [ManuscriptProperty("Forecast line style", Default = LineDashStyle.Solid)]
        public LineDashStyle ForecastLineDashStyle
        {
            get => m_forecastLineDashStyle;
            set { UpdateProperty(ref m_forecastLineDashStyle, value); }
        }

        [ManuscriptProperty("Use custom forecast marker style", Default = false, IsPinning = true)]
        public bool UseCustomForecastMarkerStyle
        {
            get => m_useCustomForecastMarkerStyle;
            set => UpdateProperty(ref m_useCustomForecastMarkerStyle, value);
        }

        [ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.Square)]
        public MarkerStyle ForecastMarkerStyle
        {
            get => m_forecastMarkerStyle;
            set { UpdateProperty(ref m_forecastMarkerStyle, value); }
        }

        [ManuscriptProperty("Use custom forecast marker color", Default = false, IsPinning = true)]
        public bool UseCustomForecastMarkerColor
        {
            get => m_useCustomForecastMarkerColor;
            set => UpdateProperty(ref m_useCustomForecastMarkerColor, value);
        }

        [ManuscriptProperty("Graph forecast marker color", Default = "DarkRed")]
        public Color ForecastMarkerColor
        {
            get => m_forecastMarkerColor;
            set { UpdateProperty(ref m_forecastMarkerColor, value); }
        }

        [ManuscriptProperty("Graph forecast marker size", Default = 8d)]
        public double ForecastMarkerSize
        {
            get => m_forecastMarkerSize;
            set { UpdateProperty(ref m_forecastMarkerSize, value); }
        }

#endregion

        /// <summary>
        /// Applies the properties and any variables to this instance
        /// </summary>
        /// <param name="target">The target to apply the properties to</param>
        /// <param name="recordFactory">Factory used for creating new records from stored value</param>
        /// <param name="filter">An optional filter to prevent certain properties from being applied</param>
        /// <exception cref="ArgumentNullException">If target is null</exception>
        public virtual void ApplyTo(GlyphProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target throws before anything is copied. Every later failure happens after
            // earlier properties have already been written, so the target can be left partly
            // updated.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // With no filter, every property is copied. Otherwise the filter is called with this
            // instance and the property name, and the property is copied only when it returns
            // true. An exception from the filter stops the copy. For example, a filter that
            // accepts only "LineWidth" copies that single value and skips all four gradients.
            if (filter == null || (filter?.Invoke(this, nameof(ValueId)) == true))
            {
                target.ValueId = ValueId;
            }

            if (filter == null || (filter?.Invoke(this, nameof(PointInTime)) == true))
            {
                // PointInTime is a reference type (the load code uses as and null on it), so after
                // this assignment source and target share one PointInTime object.
                target.PointInTime = PointInTime;
            }

            if (filter == null || (filter?.Invoke(this, nameof(Index)) == true))
            {
                // Index is copied here even though this class never saves or loads it.
                target.Index = Index;
            }

            if (filter == null || (filter?.Invoke(this, nameof(FillOverride)) == true))
            {
                // FillOverride is a GradientColor but, unlike the four gradients at the end, it is
                // copied by reference without the record factory, so later changes to that object
                // show on both instances.
                target.FillOverride = FillOverride;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomColor)) == true))
            {
                // Flags are copied separately from the values they pair with. A filter that
                // accepts a flag but not its value, or the reverse, leaves the target with a mixed
                // pair.
                target.UseCustomColor = UseCustomColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(Color)) == true))
            {
                // Color is copied here as a plain value, while GradientColor is rebuilt near the
                // end. Nothing here reconciles the two, so a filter that passes only one of them
                // can leave the target's Color and its gradient's start color different.
                target.Color = Color;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomGradientColorTwo)) == true))
            {
                // The flag for the second gradient is copied here, while the gradient itself is
                // rebuilt near the end, so the two are filtered independently.
                target.UseCustomGradientColorTwo = UseCustomGradientColorTwo;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomBorderColor)) == true))
            {
                target.UseCustomBorderColor = UseCustomBorderColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(BorderColor)) == true))
            {
                // Colors are value copies; the target gets the same color, with no link back to
                // the source.
                target.BorderColor = BorderColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(LineWidth)) == true))
            {
                // Numeric values are copied unchanged. There is no range check, so a zero or
                // negative width passes straight through.
                target.LineWidth = LineWidth;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomBorderWidth)) == true))
            {
                target.UseCustomBorderWidth = UseCustomBorderWidth;
            }

            if (filter == null || (filter?.Invoke(this, nameof(BorderWidth)) == true))
            {
                target.BorderWidth = BorderWidth;
            }

            if (filter == null || (filter?.Invoke(this, nameof(LineDashStyle)) == true))
            {
                // Enum values are copied unchanged, including values that match no named member.
                target.LineDashStyle = LineDashStyle;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomMarkerStyle)) == true))
            {
                target.UseCustomMarkerStyle = UseCustomMarkerStyle;
            }

            if (filter == null || (filter?.Invoke(this, nameof(MarkerStyle)) == true))
            {
                // The marker style and its flag are copied as two separate filter decisions, like
                // every other flag and value pair.
                target.MarkerStyle = MarkerStyle;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomMarkerColor)) == true))
            {
                target.UseCustomMarkerColor = UseCustomMarkerColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(MarkerColor)) == true))
            {
                target.MarkerColor = MarkerColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(MarkerSize)) == true))
            {
                // The marker size is copied as is; the 8 fallback applies only when loading, not
                // here.
                target.MarkerSize = MarkerSize;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomForecastColor)) == true))
            {
                // The forecast group is copied in the same order as the primary group, each flag
                // before its value.
                target.UseCustomForecastColor = UseCustomForecastColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastColor)) == true))
            {
                // ForecastColor, like Color, is copied flat here, before ForecastGradientColor is
                // rebuilt at the end.
                target.ForecastColor = ForecastColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomForecastGradientColorTwo)) == true))
            {
                target.UseCustomForecastGradientColorTwo = UseCustomForecastGradientColorTwo;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomForecastBorderColor)) == true))
            {
                target.UseCustomForecastBorderColor = UseCustomForecastBorderColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastBorderColor)) == true))
            {
                target.ForecastBorderColor = ForecastBorderColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastLineWidth)) == true))
            {
                // Forecast widths and sizes copy unchanged, with the same lack of range checks as
                // the primary ones.
                target.ForecastLineWidth = ForecastLineWidth;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomForecastBorderWidth)) == true))
            {
                target.UseCustomForecastBorderWidth = UseCustomForecastBorderWidth;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastBorderWidth)) == true))
            {
                target.ForecastBorderWidth = ForecastBorderWidth;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastLineDashStyle)) == true))
            {
                target.ForecastLineDashStyle = ForecastLineDashStyle;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomForecastMarkerStyle)) == true))
            {
                target.UseCustomForecastMarkerStyle = UseCustomForecastMarkerStyle;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastMarkerStyle)) == true))
            {
                target.ForecastMarkerStyle = ForecastMarkerStyle;
            }

            if (filter == null || (filter?.Invoke(this, nameof(UseCustomForecastMarkerColor)) == true))
            {
                target.UseCustomForecastMarkerColor = UseCustomForecastMarkerColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastMarkerColor)) == true))
            {
                target.ForecastMarkerColor = ForecastMarkerColor;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastMarkerSize)) == true))
            {
                // This is the last flat value; the Source strings follow, then the four gradients.
                target.ForecastMarkerSize = ForecastMarkerSize;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ValueIdSource)) == true))
            {
                // Source strings are copied as text after all the values. Nothing is resolved
                // here: only ApplyVariablesGenerated turns a reference into a value, and it works
                // on a property store, not on these instances.
                target.ValueIdSource = ValueIdSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(PointInTimeSource)) == true))
            {
                target.PointInTimeSource = PointInTimeSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(GradientColorSource)) == true))
            {
                // GradientColorSource is copied like the others. The mirror into Color is applied
                // only when a store is rewritten, not during this copy.
                target.GradientColorSource = GradientColorSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(GradientColorTwoSource)) == true))
            {
                target.GradientColorTwoSource = GradientColorTwoSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(BorderColorSource)) == true))
            {
                target.BorderColorSource = BorderColorSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(LineWidthSource)) == true))
            {
                target.LineWidthSource = LineWidthSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(BorderWidthSource)) == true))
            {
                target.BorderWidthSource = BorderWidthSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(LineDashStyleSource)) == true))
            {
                target.LineDashStyleSource = LineDashStyleSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(MarkerStyleSource)) == true))
            {
                target.MarkerStyleSource = MarkerStyleSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(MarkerColorSource)) == true))
            {
                target.MarkerColorSource = MarkerColorSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(MarkerSizeSource)) == true))
            {
                target.MarkerSizeSource = MarkerSizeSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastGradientColorSource)) == true))
            {
                // Forecast gradient sources copy as text, like the primary ones.
                target.ForecastGradientColorSource = ForecastGradientColorSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastGradientColorTwoSource)) == true))
            {
                target.ForecastGradientColorTwoSource = ForecastGradientColorTwoSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastBorderColorSource)) == true))
            {
                target.ForecastBorderColorSource = ForecastBorderColorSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastLineWidthSource)) == true))
            {
                target.ForecastLineWidthSource = ForecastLineWidthSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastBorderWidthSource)) == true))
            {
                target.ForecastBorderWidthSource = ForecastBorderWidthSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastLineDashStyleSource)) == true))
            {
                target.ForecastLineDashStyleSource = ForecastLineDashStyleSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastMarkerStyleSource)) == true))
            {
                target.ForecastMarkerStyleSource = ForecastMarkerStyleSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastMarkerColorSource)) == true))
            {
                target.ForecastMarkerColorSource = ForecastMarkerColorSource;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastMarkerSizeSource)) == true))
            {
                // The last Source string; copying it before the gradients means a failure in a
                // gradient step leaves all sources already copied.
                target.ForecastMarkerSizeSource = ForecastMarkerSizeSource;
            }

            // The four gradients come last. Each one is rebuilt: the source's object must exist,
            // the record factory makes a GradientColor for this property name, the source's fields
            // are copied into it with the same filter, and the result is assigned to the target.
            if (filter == null || (filter?.Invoke(this, nameof(GradientColor)) == true))
            {
                // A null gradient on the source throws ArgumentException, by which time all flat
                // values and sources have already been copied to the target.
                var sourceValue = this.GradientColor;
                if (sourceValue == null)
                {
                    throw new ArgumentException("Nested property '" + nameof(GradientColor) + "' in source must not be null.");
                }
                var targetValue = target.GradientColor;
                // The factory gets the type, the property name and the source value. A null result
                // falls back to a parameterless GradientColor, and a result of another type throws
                // InvalidCastException at the cast. The factory is called without a null check, so
                // recordFactory must be non-null whenever a gradient passes the filter.
                var value = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(GradientColor), sourceValue) ?? new GradientColor();
                if (value == null)
                {
                    throw new InvalidOperationException("Could not create nested value for " + nameof(GradientColor));
                }
                // ManuscriptUtilities.ApplyProperties2 copies the nested gradient's properties
                // from the source object into the new one, passing the same recordFactory and
                // filter down.
                ManuscriptUtilities.ApplyProperties2(sourceValue, value, recordFactory, filter);
                // The target receives the factory's object, not the source's reference, so it ends
                // up with its own gradient unless the factory returns the source itself.
                target.GradientColor = value;
            }

            if (filter == null || (filter?.Invoke(this, nameof(GradientColorTwo)) == true))
            {
                // Same steps for GradientColorTwo, with GradientColorTwo as the name passed to the
                // factory.
                var sourceValue = this.GradientColorTwo;
                if (sourceValue == null)
                {
                    throw new ArgumentException("Nested property '" + nameof(GradientColorTwo) + "' in source must not be null.");
                }
                var targetValue = target.GradientColorTwo;
                // The property name handed to the factory differs per gradient, although the
                // requested type is always GradientColor.
                var value = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(GradientColorTwo), sourceValue) ?? new GradientColor();
                if (value == null)
                {
                    throw new InvalidOperationException("Could not create nested value for " + nameof(GradientColorTwo));
                }
                ManuscriptUtilities.ApplyProperties2(sourceValue, value, recordFactory, filter);
                target.GradientColorTwo = value;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastGradientColor)) == true))
            {
                // Same steps for ForecastGradientColor. A null source gradient here throws after
                // both primary gradients have already been replaced on the target.
                var sourceValue = this.ForecastGradientColor;
                if (sourceValue == null)
                {
                    throw new ArgumentException("Nested property '" + nameof(ForecastGradientColor) + "' in source must not be null.");
                }
                var targetValue = target.ForecastGradientColor;
                var value = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(ForecastGradientColor), sourceValue) ?? new GradientColor();
                if (value == null)
                {
                    throw new InvalidOperationException("Could not create nested value for " + nameof(ForecastGradientColor));
                }
                ManuscriptUtilities.ApplyProperties2(sourceValue, value, recordFactory, filter);
                target.ForecastGradientColor = value;
            }

            if (filter == null || (filter?.Invoke(this, nameof(ForecastGradientColorTwo)) == true))
            {
                // ForecastGradientColorTwo is handled last, so an exception here leaves every
                // other property already copied.
                var sourceValue = this.ForecastGradientColorTwo;
                if (sourceValue == null)
                {
                    throw new ArgumentException("Nested property '" + nameof(ForecastGradientColorTwo) + "' in source must not be null.");
                }
                var targetValue = target.ForecastGradientColorTwo;
                var value = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(ForecastGradientColorTwo), sourceValue) ?? new GradientColor();
                if (value == null)
                {
                    throw new InvalidOperationException("Could not create nested value for " + nameof(ForecastGradientColorTwo));
                }
                ManuscriptUtilities.ApplyProperties2(sourceValue, value, recordFactory, filter);
                target.ForecastGradientColorTwo = value;
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, and registers ApplyVariablesGenerated with
        /// ManuscriptUtilities under GlyphProperties, so the store rewrite can run without any
        /// instance.
        /// </summary>
        static GlyphProperties()
        {
                ManuscriptUtilities.RegisterApplyVariables<GlyphProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Explicit interface entry for untyped callers. The cast throws InvalidCastException when
        /// target is another type; a null target passes the cast, and ApplyTo then throws
        /// ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            this.ApplyTo((GlyphProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Rewrites a property store in place from document variables, one Source entry at a time
        /// in a fixed order. A reference that names a variable found in the dictionary has that
        /// variable's value converted to the target property's type and stored under the target's
        /// name. A reference that names no known variable has its own Source entry cleared, and the
        /// target is left alone. Entries that are null or lack the prefix are skipped. Resolved
        /// Source entries stay in the store, so running the method again resolves them again
        /// against the variables it is given.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // GetProperty is given null as the fallback, so an absent ValueIdSource reads as null
            // and the block is skipped.
            var __variableRef__ValueIdSource = __store.GetProperty<string>(nameof(ValueIdSource), null);
            // The prefix test is ordinal and case-sensitive. "Variable\Width" is resolved, while
            // "variable\Width" or a plain "Width" is not, and those leave both the source entry
            // and ValueId unchanged.
            if (__variableRef__ValueIdSource != null && __variableRef__ValueIdSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ValueIdSource;
                // The full string, prefix included, is the dictionary key; the dictionary's own
                // comparer decides what matches.
                if (!__variables.TryGetValue(__variableRef__ValueIdSource, out __variableValue__ValueIdSource))
                {
                    // An unknown variable clears ValueIdSource in the store, not ValueId, so
                    // whatever ValueId the store held stays while the link is dropped.
                    __store.StoreProperty(nameof(ValueIdSource), null);
                }
                else
                {
                    // ValueFromField is asked for a string, with null as the second argument. What
                    // it returns for a variable of another type is up to DocumentVariable.
                    var __valueFromVariable__ValueIdSource =
                        (object)__variableValue__ValueIdSource.ValueFromField(typeof(string), null);
                    // A null value from the variable stores nothing, so ValueId keeps its previous
                    // entry. This differs from the unknown-variable case, which clears the source
                    // instead.
                    if (__valueFromVariable__ValueIdSource != null)
                    {
                        // Only a value that is not already a string goes to the converter.
                        if (!(__valueFromVariable__ValueIdSource is string))
                        {
                            __valueFromVariable__ValueIdSource = __converter.ChangeType(typeof(string), __valueFromVariable__ValueIdSource);
                        }

                        // The value is stored under ValueId, the target named in the attribute's
                        // VariableTargets, and ValueIdSource keeps its reference.
                        __store.StoreProperty(nameof(ValueId), __valueFromVariable__ValueIdSource);
                    }
                }
            }

            // PointInTime follows the same steps as ValueId. A value that is already a PointInTime
            // is stored as the same object, without conversion.
            var __variableRef__PointInTimeSource = __store.GetProperty<string>(nameof(PointInTimeSource), null);
            if (__variableRef__PointInTimeSource != null && __variableRef__PointInTimeSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__PointInTimeSource;
                if (!__variables.TryGetValue(__variableRef__PointInTimeSource, out __variableValue__PointInTimeSource))
                {
                    // An unknown variable clears PointInTimeSource and leaves the PointInTime
                    // entry as it was.
                    __store.StoreProperty(nameof(PointInTimeSource), null);
                }
                else
                {
                    var __valueFromVariable__PointInTimeSource =
                        (object)__variableValue__PointInTimeSource.ValueFromField(typeof(PointInTime), null);
                    if (__valueFromVariable__PointInTimeSource != null)
                    {
                        if (!(__valueFromVariable__PointInTimeSource is PointInTime))
                        {
                            __valueFromVariable__PointInTimeSource = __converter.ChangeType(typeof(PointInTime), __valueFromVariable__PointInTimeSource);
                        }

                        __store.StoreProperty(nameof(PointInTime), __valueFromVariable__PointInTimeSource);
                    }
                }
            }

            // Resolving GradientColor writes three things in order: the Color mirror, the nested
            // record, and the nested store's tree under GradientColor.
            var __variableRef__GradientColorSource = __store.GetProperty<string>(nameof(GradientColorSource), null);
            if (__variableRef__GradientColorSource != null && __variableRef__GradientColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__GradientColorSource;
                if (!__variables.TryGetValue(__variableRef__GradientColorSource, out __variableValue__GradientColorSource))
                {
                    // An unknown variable clears only GradientColorSource; neither Color nor the
                    // nested GradientColor entry is touched.
                    __store.StoreProperty(nameof(GradientColorSource), null);
                }
                else
                {
                    var __valueFromVariable__GradientColorSource =
                        (object)__variableValue__GradientColorSource.ValueFromField(typeof(GradientColor), null);
                    if (__valueFromVariable__GradientColorSource != null)
                    {
                        if (!(__valueFromVariable__GradientColorSource is GradientColor))
                        {
                            // A value that is not already a GradientColor goes to the converter;
                            // the cast below needs a GradientColor result to read its start color.
                            __valueFromVariable__GradientColorSource = __converter.ChangeType(typeof(GradientColor), __valueFromVariable__GradientColorSource);
                        }
                            // The start color is taken out as an object so it can be compared with
                            // the declared default, whatever its type.
                            object __mirror__GradientColorSource = ((GradientColor)__valueFromVariable__GradientColorSource).StartColor;
                            // If StartColor is a value type, the boxed object is never null and
                            // this check always passes; it only matters when StartColor is a
                            // reference.
                            if (__mirror__GradientColorSource != null)
                            {
                                // This literal must equal the Default declared on Color and
                                // GradientColor. The comparison uses this literal, not the
                                // attribute.
                                object __mirrorDefault__GradientColorSource = "DarkRed";
                                object __convertedDefault__GradientColorSource;
                                // The string default is converted to the start color's own type
                                // before the comparison. When the types already match, or the
                                // conversion fails, the raw string stays as the comparison value.
                                if (__mirror__GradientColorSource.GetType() != __mirrorDefault__GradientColorSource.GetType() && __converter.TryChangeType(__mirror__GradientColorSource.GetType(), __mirrorDefault__GradientColorSource, out __convertedDefault__GradientColorSource))
                                {
                                    __mirrorDefault__GradientColorSource = __convertedDefault__GradientColorSource;
                                }
                                // A start color equal to the default is stored as null under
                                // Color, leaving the entry empty instead of repeating the default.
                                // For example, a variable yields a gradient starting at DarkRed,
                                // the default text converts to that same color, Equals succeeds
                                // and Color is stored as null. On load, the empty Color entry
                                // falls back to the provider default or "DarkRed", so ApplyLegacy
                                // still receives DarkRed.
                                if (__mirror__GradientColorSource.Equals(__mirrorDefault__GradientColorSource))
                                {
                                    __mirror__GradientColorSource = null;
                                }
                            }
                            // The Color mirror is written before the nested record. A start color
                            // that differs from the default is stored here unchanged.
                            __store.StoreProperty(nameof(Color), __mirror__GradientColorSource);
                            // GetOrCreateNestedProperty returns the nested store for
                            // GradientColor, and StoreRecord writes the gradient's fields into it
                            // using the converter.
                            var __store__GradientColorSource = __store.GetOrCreateNestedProperty(nameof(GradientColor));
                            __store__GradientColorSource.StoreRecord(__valueFromVariable__GradientColorSource, __converter, null);
                            // The nested store's tree is stored back under GradientColor. This is
                            // the form the load step expects: it reads GradientColor as an
                            // ImmutableSearchTree and treats anything else as missing.
                            __store.StoreProperty(nameof(GradientColor), (ImmutableSearchTree<string, object>)__store__GradientColorSource.ManuscriptPropertyStore);
                    }
                }
            }

            // The second gradient repeats the nested steps without any mirror entry.
            var __variableRef__GradientColorTwoSource = __store.GetProperty<string>(nameof(GradientColorTwoSource), null);
            if (__variableRef__GradientColorTwoSource != null && __variableRef__GradientColorTwoSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__GradientColorTwoSource;
                if (!__variables.TryGetValue(__variableRef__GradientColorTwoSource, out __variableValue__GradientColorTwoSource))
                {
                    __store.StoreProperty(nameof(GradientColorTwoSource), null);
                }
                else
                {
                    var __valueFromVariable__GradientColorTwoSource =
                        (object)__variableValue__GradientColorTwoSource.ValueFromField(typeof(GradientColor), null);
                    if (__valueFromVariable__GradientColorTwoSource != null)
                    {
                        if (!(__valueFromVariable__GradientColorTwoSource is GradientColor))
                        {
                            __valueFromVariable__GradientColorTwoSource = __converter.ChangeType(typeof(GradientColor), __valueFromVariable__GradientColorTwoSource);
                        }
                            // Writes into the nested store for GradientColorTwo, then stores that
                            // store's tree under GradientColorTwo, the same shape the load step
                            // reads back.
                            var __store__GradientColorTwoSource = __store.GetOrCreateNestedProperty(nameof(GradientColorTwo));
                            __store__GradientColorTwoSource.StoreRecord(__valueFromVariable__GradientColorTwoSource, __converter, null);
                            __store.StoreProperty(nameof(GradientColorTwo), (ImmutableSearchTree<string, object>)__store__GradientColorTwoSource.ManuscriptPropertyStore);
                    }
                }
            }

            // The border color source resolves to a Color, converted only when needed, and stored
            // under BorderColor.
            var __variableRef__BorderColorSource = __store.GetProperty<string>(nameof(BorderColorSource), null);
            if (__variableRef__BorderColorSource != null && __variableRef__BorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__BorderColorSource;
                if (!__variables.TryGetValue(__variableRef__BorderColorSource, out __variableValue__BorderColorSource))
                {
                    __store.StoreProperty(nameof(BorderColorSource), null);
                }
                else
                {
                    var __valueFromVariable__BorderColorSource =
                        (object)__variableValue__BorderColorSource.ValueFromField(typeof(Color), null);
                    if (__valueFromVariable__BorderColorSource != null)
                    {
                        if (!(__valueFromVariable__BorderColorSource is Color))
                        {
                            __valueFromVariable__BorderColorSource = __converter.ChangeType(typeof(Color), __valueFromVariable__BorderColorSource);
                        }

                        __store.StoreProperty(nameof(BorderColor), __valueFromVariable__BorderColorSource);
                    }
                }
            }

            // The line width is requested as a double. A double is stored as is; any other value,
            // such as an integer, goes through the converter first.
            var __variableRef__LineWidthSource = __store.GetProperty<string>(nameof(LineWidthSource), null);
            if (__variableRef__LineWidthSource != null && __variableRef__LineWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__LineWidthSource;
                if (!__variables.TryGetValue(__variableRef__LineWidthSource, out __variableValue__LineWidthSource))
                {
                    __store.StoreProperty(nameof(LineWidthSource), null);
                }
                else
                {
                    var __valueFromVariable__LineWidthSource =
                        (object)__variableValue__LineWidthSource.ValueFromField(typeof(double), null);
                    if (__valueFromVariable__LineWidthSource != null)
                    {
                        if (!(__valueFromVariable__LineWidthSource is double))
                        {
                            __valueFromVariable__LineWidthSource = __converter.ChangeType(typeof(double), __valueFromVariable__LineWidthSource);
                        }

                        __store.StoreProperty(nameof(LineWidth), __valueFromVariable__LineWidthSource);
                    }
                }
            }

            // The border width follows the same double path as the line width, stored under
            // BorderWidth.
            var __variableRef__BorderWidthSource = __store.GetProperty<string>(nameof(BorderWidthSource), null);
            if (__variableRef__BorderWidthSource != null && __variableRef__BorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__BorderWidthSource;
                if (!__variables.TryGetValue(__variableRef__BorderWidthSource, out __variableValue__BorderWidthSource))
                {
                    __store.StoreProperty(nameof(BorderWidthSource), null);
                }
                else
                {
                    var __valueFromVariable__BorderWidthSource =
                        (object)__variableValue__BorderWidthSource.ValueFromField(typeof(double), null);
                    if (__valueFromVariable__BorderWidthSource != null)
                    {
                        if (!(__valueFromVariable__BorderWidthSource is double))
                        {
                            __valueFromVariable__BorderWidthSource = __converter.ChangeType(typeof(double), __valueFromVariable__BorderWidthSource);
                        }

                        __store.StoreProperty(nameof(BorderWidth), __valueFromVariable__BorderWidthSource);
                    }
                }
            }

            // The dash style is requested as the LineDashStyle enum; other value types are
            // converted first.
            var __variableRef__LineDashStyleSource = __store.GetProperty<string>(nameof(LineDashStyleSource), null);
            if (__variableRef__LineDashStyleSource != null && __variableRef__LineDashStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__LineDashStyleSource;
                if (!__variables.TryGetValue(__variableRef__LineDashStyleSource, out __variableValue__LineDashStyleSource))
                {
                    __store.StoreProperty(nameof(LineDashStyleSource), null);
                }
                else
                {
                    var __valueFromVariable__LineDashStyleSource =
                        (object)__variableValue__LineDashStyleSource.ValueFromField(typeof(LineDashStyle), null);
                    if (__valueFromVariable__LineDashStyleSource != null)
                    {
                        if (!(__valueFromVariable__LineDashStyleSource is LineDashStyle))
                        {
                            __valueFromVariable__LineDashStyleSource = __converter.ChangeType(typeof(LineDashStyle), __valueFromVariable__LineDashStyleSource);
                        }

                        __store.StoreProperty(nameof(LineDashStyle), __valueFromVariable__LineDashStyleSource);
                    }
                }
            }

            // The marker style resolves the same way as the dash style and is stored under
            // MarkerStyle.
            var __variableRef__MarkerStyleSource = __store.GetProperty<string>(nameof(MarkerStyleSource), null);
            if (__variableRef__MarkerStyleSource != null && __variableRef__MarkerStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__MarkerStyleSource;
                if (!__variables.TryGetValue(__variableRef__MarkerStyleSource, out __variableValue__MarkerStyleSource))
                {
                    __store.StoreProperty(nameof(MarkerStyleSource), null);
                }
                else
                {
                    var __valueFromVariable__MarkerStyleSource =
                        (object)__variableValue__MarkerStyleSource.ValueFromField(typeof(MarkerStyle), null);
                    if (__valueFromVariable__MarkerStyleSource != null)
                    {
                        if (!(__valueFromVariable__MarkerStyleSource is MarkerStyle))
                        {
                            __valueFromVariable__MarkerStyleSource = __converter.ChangeType(typeof(MarkerStyle), __valueFromVariable__MarkerStyleSource);
                        }

                        __store.StoreProperty(nameof(MarkerStyle), __valueFromVariable__MarkerStyleSource);
                    }
                }
            }

            // The marker color resolves to a Color and is stored under MarkerColor, with no mirror
            // step.
            var __variableRef__MarkerColorSource = __store.GetProperty<string>(nameof(MarkerColorSource), null);
            if (__variableRef__MarkerColorSource != null && __variableRef__MarkerColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__MarkerColorSource;
                if (!__variables.TryGetValue(__variableRef__MarkerColorSource, out __variableValue__MarkerColorSource))
                {
                    __store.StoreProperty(nameof(MarkerColorSource), null);
                }
                else
                {
                    var __valueFromVariable__MarkerColorSource =
                        (object)__variableValue__MarkerColorSource.ValueFromField(typeof(Color), null);
                    if (__valueFromVariable__MarkerColorSource != null)
                    {
                        if (!(__valueFromVariable__MarkerColorSource is Color))
                        {
                            __valueFromVariable__MarkerColorSource = __converter.ChangeType(typeof(Color), __valueFromVariable__MarkerColorSource);
                        }

                        __store.StoreProperty(nameof(MarkerColor), __valueFromVariable__MarkerColorSource);
                    }
                }
            }

            // The marker size resolves to a double and is stored under MarkerSize.
            var __variableRef__MarkerSizeSource = __store.GetProperty<string>(nameof(MarkerSizeSource), null);
            if (__variableRef__MarkerSizeSource != null && __variableRef__MarkerSizeSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__MarkerSizeSource;
                if (!__variables.TryGetValue(__variableRef__MarkerSizeSource, out __variableValue__MarkerSizeSource))
                {
                    __store.StoreProperty(nameof(MarkerSizeSource), null);
                }
                else
                {
                    var __valueFromVariable__MarkerSizeSource =
                        (object)__variableValue__MarkerSizeSource.ValueFromField(typeof(double), null);
                    if (__valueFromVariable__MarkerSizeSource != null)
                    {
                        if (!(__valueFromVariable__MarkerSizeSource is double))
                        {
                            __valueFromVariable__MarkerSizeSource = __converter.ChangeType(typeof(double), __valueFromVariable__MarkerSizeSource);
                        }

                        __store.StoreProperty(nameof(MarkerSize), __valueFromVariable__MarkerSizeSource);
                    }
                }
            }

            // Resolving the forecast gradient mirrors its start color into ForecastColor, using
            // the same default test against "DarkRed" as the primary gradient.
            var __variableRef__ForecastGradientColorSource = __store.GetProperty<string>(nameof(ForecastGradientColorSource), null);
            if (__variableRef__ForecastGradientColorSource != null && __variableRef__ForecastGradientColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastGradientColorSource;
                if (!__variables.TryGetValue(__variableRef__ForecastGradientColorSource, out __variableValue__ForecastGradientColorSource))
                {
                    __store.StoreProperty(nameof(ForecastGradientColorSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastGradientColorSource =
                        (object)__variableValue__ForecastGradientColorSource.ValueFromField(typeof(GradientColor), null);
                    if (__valueFromVariable__ForecastGradientColorSource != null)
                    {
                        if (!(__valueFromVariable__ForecastGradientColorSource is GradientColor))
                        {
                            __valueFromVariable__ForecastGradientColorSource = __converter.ChangeType(typeof(GradientColor), __valueFromVariable__ForecastGradientColorSource);
                        }
                            object __mirror__ForecastGradientColorSource = ((GradientColor)__valueFromVariable__ForecastGradientColorSource).StartColor;
                            if (__mirror__ForecastGradientColorSource != null)
                            {
                                // This literal must match ForecastColor's declared default, or a
                                // default start color would be stored explicitly instead of as
                                // null.
                                object __mirrorDefault__ForecastGradientColorSource = "DarkRed";
                                object __convertedDefault__ForecastGradientColorSource;
                                if (__mirror__ForecastGradientColorSource.GetType() != __mirrorDefault__ForecastGradientColorSource.GetType() && __converter.TryChangeType(__mirror__ForecastGradientColorSource.GetType(), __mirrorDefault__ForecastGradientColorSource, out __convertedDefault__ForecastGradientColorSource))
                                {
                                    __mirrorDefault__ForecastGradientColorSource = __convertedDefault__ForecastGradientColorSource;
                                }
                                if (__mirror__ForecastGradientColorSource.Equals(__mirrorDefault__ForecastGradientColorSource))
                                {
                                    __mirror__ForecastGradientColorSource = null;
                                }
                            }
                            // Stored as null when the start color equals the default, so on load
                            // ForecastColor falls back to the provider default or "DarkRed".
                            __store.StoreProperty(nameof(ForecastColor), __mirror__ForecastGradientColorSource);
                            var __store__ForecastGradientColorSource = __store.GetOrCreateNestedProperty(nameof(ForecastGradientColor));
                            __store__ForecastGradientColorSource.StoreRecord(__valueFromVariable__ForecastGradientColorSource, __converter, null);
                            // The nested forecast gradient is stored as a tree under
                            // ForecastGradientColor, where the load step looks for it.
                            __store.StoreProperty(nameof(ForecastGradientColor), (ImmutableSearchTree<string, object>)__store__ForecastGradientColorSource.ManuscriptPropertyStore);
                    }
                }
            }

            // The second forecast gradient has no mirror and is stored only as a nested record.
            var __variableRef__ForecastGradientColorTwoSource = __store.GetProperty<string>(nameof(ForecastGradientColorTwoSource), null);
            if (__variableRef__ForecastGradientColorTwoSource != null && __variableRef__ForecastGradientColorTwoSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastGradientColorTwoSource;
                if (!__variables.TryGetValue(__variableRef__ForecastGradientColorTwoSource, out __variableValue__ForecastGradientColorTwoSource))
                {
                    __store.StoreProperty(nameof(ForecastGradientColorTwoSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastGradientColorTwoSource =
                        (object)__variableValue__ForecastGradientColorTwoSource.ValueFromField(typeof(GradientColor), null);
                    if (__valueFromVariable__ForecastGradientColorTwoSource != null)
                    {
                        if (!(__valueFromVariable__ForecastGradientColorTwoSource is GradientColor))
                        {
                            __valueFromVariable__ForecastGradientColorTwoSource = __converter.ChangeType(typeof(GradientColor), __valueFromVariable__ForecastGradientColorTwoSource);
                        }
                            var __store__ForecastGradientColorTwoSource = __store.GetOrCreateNestedProperty(nameof(ForecastGradientColorTwo));
                            __store__ForecastGradientColorTwoSource.StoreRecord(__valueFromVariable__ForecastGradientColorTwoSource, __converter, null);
                            __store.StoreProperty(nameof(ForecastGradientColorTwo), (ImmutableSearchTree<string, object>)__store__ForecastGradientColorTwoSource.ManuscriptPropertyStore);
                    }
                }
            }

            // The forecast border color resolves to a Color stored under ForecastBorderColor.
            var __variableRef__ForecastBorderColorSource = __store.GetProperty<string>(nameof(ForecastBorderColorSource), null);
            if (__variableRef__ForecastBorderColorSource != null && __variableRef__ForecastBorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastBorderColorSource;
                if (!__variables.TryGetValue(__variableRef__ForecastBorderColorSource, out __variableValue__ForecastBorderColorSource))
                {
                    __store.StoreProperty(nameof(ForecastBorderColorSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastBorderColorSource =
                        (object)__variableValue__ForecastBorderColorSource.ValueFromField(typeof(Color), null);
                    if (__valueFromVariable__ForecastBorderColorSource != null)
                    {
                        if (!(__valueFromVariable__ForecastBorderColorSource is Color))
                        {
                            __valueFromVariable__ForecastBorderColorSource = __converter.ChangeType(typeof(Color), __valueFromVariable__ForecastBorderColorSource);
                        }

                        __store.StoreProperty(nameof(ForecastBorderColor), __valueFromVariable__ForecastBorderColorSource);
                    }
                }
            }

            // The forecast line width resolves to a double, converted if needed.
            var __variableRef__ForecastLineWidthSource = __store.GetProperty<string>(nameof(ForecastLineWidthSource), null);
            if (__variableRef__ForecastLineWidthSource != null && __variableRef__ForecastLineWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastLineWidthSource;
                if (!__variables.TryGetValue(__variableRef__ForecastLineWidthSource, out __variableValue__ForecastLineWidthSource))
                {
                    __store.StoreProperty(nameof(ForecastLineWidthSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastLineWidthSource =
                        (object)__variableValue__ForecastLineWidthSource.ValueFromField(typeof(double), null);
                    if (__valueFromVariable__ForecastLineWidthSource != null)
                    {
                        if (!(__valueFromVariable__ForecastLineWidthSource is double))
                        {
                            __valueFromVariable__ForecastLineWidthSource = __converter.ChangeType(typeof(double), __valueFromVariable__ForecastLineWidthSource);
                        }

                        __store.StoreProperty(nameof(ForecastLineWidth), __valueFromVariable__ForecastLineWidthSource);
                    }
                }
            }

            // The forecast border width follows the same double path.
            var __variableRef__ForecastBorderWidthSource = __store.GetProperty<string>(nameof(ForecastBorderWidthSource), null);
            if (__variableRef__ForecastBorderWidthSource != null && __variableRef__ForecastBorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastBorderWidthSource;
                if (!__variables.TryGetValue(__variableRef__ForecastBorderWidthSource, out __variableValue__ForecastBorderWidthSource))
                {
                    __store.StoreProperty(nameof(ForecastBorderWidthSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastBorderWidthSource =
                        (object)__variableValue__ForecastBorderWidthSource.ValueFromField(typeof(double), null);
                    if (__valueFromVariable__ForecastBorderWidthSource != null)
                    {
                        if (!(__valueFromVariable__ForecastBorderWidthSource is double))
                        {
                            __valueFromVariable__ForecastBorderWidthSource = __converter.ChangeType(typeof(double), __valueFromVariable__ForecastBorderWidthSource);
                        }

                        __store.StoreProperty(nameof(ForecastBorderWidth), __valueFromVariable__ForecastBorderWidthSource);
                    }
                }
            }

            // The forecast dash style resolves to the LineDashStyle enum.
            var __variableRef__ForecastLineDashStyleSource = __store.GetProperty<string>(nameof(ForecastLineDashStyleSource), null);
            if (__variableRef__ForecastLineDashStyleSource != null && __variableRef__ForecastLineDashStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastLineDashStyleSource;
                if (!__variables.TryGetValue(__variableRef__ForecastLineDashStyleSource, out __variableValue__ForecastLineDashStyleSource))
                {
                    __store.StoreProperty(nameof(ForecastLineDashStyleSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastLineDashStyleSource =
                        (object)__variableValue__ForecastLineDashStyleSource.ValueFromField(typeof(LineDashStyle), null);
                    if (__valueFromVariable__ForecastLineDashStyleSource != null)
                    {
                        if (!(__valueFromVariable__ForecastLineDashStyleSource is LineDashStyle))
                        {
                            __valueFromVariable__ForecastLineDashStyleSource = __converter.ChangeType(typeof(LineDashStyle), __valueFromVariable__ForecastLineDashStyleSource);
                        }

                        __store.StoreProperty(nameof(ForecastLineDashStyle), __valueFromVariable__ForecastLineDashStyleSource);
                    }
                }
            }

            // The forecast marker style resolves to the MarkerStyle enum.
            var __variableRef__ForecastMarkerStyleSource = __store.GetProperty<string>(nameof(ForecastMarkerStyleSource), null);
            if (__variableRef__ForecastMarkerStyleSource != null && __variableRef__ForecastMarkerStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastMarkerStyleSource;
                if (!__variables.TryGetValue(__variableRef__ForecastMarkerStyleSource, out __variableValue__ForecastMarkerStyleSource))
                {
                    __store.StoreProperty(nameof(ForecastMarkerStyleSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastMarkerStyleSource =
                        (object)__variableValue__ForecastMarkerStyleSource.ValueFromField(typeof(MarkerStyle), null);
                    if (__valueFromVariable__ForecastMarkerStyleSource != null)
                    {
                        if (!(__valueFromVariable__ForecastMarkerStyleSource is MarkerStyle))
                        {
                            __valueFromVariable__ForecastMarkerStyleSource = __converter.ChangeType(typeof(MarkerStyle), __valueFromVariable__ForecastMarkerStyleSource);
                        }

                        __store.StoreProperty(nameof(ForecastMarkerStyle), __valueFromVariable__ForecastMarkerStyleSource);
                    }
                }
            }

            // The forecast marker color resolves to a Color with no mirror.
            var __variableRef__ForecastMarkerColorSource = __store.GetProperty<string>(nameof(ForecastMarkerColorSource), null);
            if (__variableRef__ForecastMarkerColorSource != null && __variableRef__ForecastMarkerColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastMarkerColorSource;
                if (!__variables.TryGetValue(__variableRef__ForecastMarkerColorSource, out __variableValue__ForecastMarkerColorSource))
                {
                    __store.StoreProperty(nameof(ForecastMarkerColorSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastMarkerColorSource =
                        (object)__variableValue__ForecastMarkerColorSource.ValueFromField(typeof(Color), null);
                    if (__valueFromVariable__ForecastMarkerColorSource != null)
                    {
                        if (!(__valueFromVariable__ForecastMarkerColorSource is Color))
                        {
                            __valueFromVariable__ForecastMarkerColorSource = __converter.ChangeType(typeof(Color), __valueFromVariable__ForecastMarkerColorSource);
                        }

                        __store.StoreProperty(nameof(ForecastMarkerColor), __valueFromVariable__ForecastMarkerColorSource);
                    }
                }
            }

            // The last source. If it throws, every earlier entry has already been rewritten in the
            // store, because there is no rollback.
            var __variableRef__ForecastMarkerSizeSource = __store.GetProperty<string>(nameof(ForecastMarkerSizeSource), null);
            if (__variableRef__ForecastMarkerSizeSource != null && __variableRef__ForecastMarkerSizeSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable __variableValue__ForecastMarkerSizeSource;
                if (!__variables.TryGetValue(__variableRef__ForecastMarkerSizeSource, out __variableValue__ForecastMarkerSizeSource))
                {
                    __store.StoreProperty(nameof(ForecastMarkerSizeSource), null);
                }
                else
                {
                    var __valueFromVariable__ForecastMarkerSizeSource =
                        (object)__variableValue__ForecastMarkerSizeSource.ValueFromField(typeof(double), null);
                    if (__valueFromVariable__ForecastMarkerSizeSource != null)
                    {
                        if (!(__valueFromVariable__ForecastMarkerSizeSource is double))
                        {
                            __valueFromVariable__ForecastMarkerSizeSource = __converter.ChangeType(typeof(double), __valueFromVariable__ForecastMarkerSizeSource);
                        }

                        __store.StoreProperty(nameof(ForecastMarkerSize), __valueFromVariable__ForecastMarkerSizeSource);
                    }
                }
            }
        }

        /// <summary>
        /// Explicit entry that forwards to the protected virtual method, so a derived class can
        /// extend loading by overriding it.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Loads every persisted property from the store. A stored value is used directly, or
        /// converted when it has another type. When a value is absent, an IPropertyDefault
        /// implementation on this instance is asked, and without one the fixed default is used.
        /// Flat values load first, then the four gradients (the two primary ones adjusted by
        /// ApplyLegacy), then the Source strings, which have no defaults. Index and FillOverride
        /// are not read. If this instance implements IManuscriptPropertiesState, it is told at the
        /// end that setting has finished.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // GetPropertyObject returns the raw stored object. Null means absent, and an absent
            // entry is never passed to the converter.
            var __valueId__ = __store.GetPropertyObject(nameof(this.ValueId));
            if (__valueId__ != null)
            {
                // A stored string is used directly; any other object is converted to a string.
                var __value = __valueId__ as string;
                if (__value != null)
                {
                    this.ValueId = __value;
                }
                else
                {
                    this.ValueId = __converter.ChangeType<string>(__valueId__);
                }
            }
            else
            {
                // The default provider is consulted only when the store has no entry, and only if
                // this instance implements IPropertyDefault and reports a default for this name.
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ValueId)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ValueId));
                    var __value = __defaultValue as string;
                    if (__value != null)
                    {
                        this.ValueId = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ValueId = __converter.ChangeType<string>(__defaultValue);
                    }
                    else
                    {
                        // For reference-type properties, a provider default of null is applied as
                        // null.
                        this.ValueId = null;
                    }
                }
                else
                {
                    // Without a provider, the empty string is used, matching the attribute's
                    // Default.
                    this.ValueId = "";
                }
            }

            var __pointInTime__ = __store.GetPropertyObject(nameof(this.PointInTime));
            if (__pointInTime__ != null)
            {
                // as succeeds only for a PointInTime; any other stored form, such as text, goes to
                // the converter.
                var __value = __pointInTime__ as PointInTime;
                if (__value != null)
                {
                    this.PointInTime = __value;
                }
                else
                {
                    this.PointInTime = __converter.ChangeType<PointInTime>(__pointInTime__);
                }
            }
            else
            {
                // Default lookup for PointInTime works like the one for ValueId: a PointInTime
                // default is used directly, another non-null default is converted, and null is
                // applied as null.
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.PointInTime)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.PointInTime));
                    var __value = __defaultValue as PointInTime;
                    if (__value != null)
                    {
                        this.PointInTime = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.PointInTime = __converter.ChangeType<PointInTime>(__defaultValue);
                    }
                    else
                    {
                        this.PointInTime = null;
                    }
                }
                else
                {
                    // The fixed default is the empty string converted to PointInTime, not
                    // PointInTime.Empty, so its value depends on the converter.
                    this.PointInTime = __converter.ChangeType<PointInTime>("");
                }
            }

            // Flags load with the same pattern as other value types. When a provider reports a
            // null default there is no else branch, so the flag keeps its current value instead of
            // being reset.
            var __useCustomColor__ = __store.GetPropertyObject(nameof(this.UseCustomColor));
            if (__useCustomColor__ != null)
            {
                if (__useCustomColor__ is bool)
                {
                    var __value = (bool)__useCustomColor__;
                    this.UseCustomColor = __value;
                }
                else
                {
                    // A stored value that is not a bool, such as text, goes to the converter.
                    this.UseCustomColor = __converter.ChangeType<bool>(__useCustomColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomColor));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    // False is the fallback, matching the attribute default.
                    this.UseCustomColor = false;
                }
            }

            // Color is set here from the store. The gradient mirror step further down reads the
            // Color store entry again instead of this property.
            var __color__ = __store.GetPropertyObject(nameof(this.Color));
            if (__color__ != null)
            {
                if (__color__ is Color)
                {
                    var __value = (Color)__color__;
                    this.Color = __value;
                }
                else
                {
                    this.Color = __converter.ChangeType<Color>(__color__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.Color)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.Color));
                    if (__defaultValue is Color)
                    {
                        var __value = (Color)__defaultValue;
                        this.Color = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.Color = __converter.ChangeType<Color>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is the text "DarkRed" converted to a Color.
                    this.Color = __converter.ChangeType<Color>("DarkRed");
                }
            }

            // The flag for the second gradient is stored under UseCustomGradientColorTwo, the
            // property name, not the field name.
            var __useCustomColorTwo__ = __store.GetPropertyObject(nameof(this.UseCustomGradientColorTwo));
            if (__useCustomColorTwo__ != null)
            {
                if (__useCustomColorTwo__ is bool)
                {
                    var __value = (bool)__useCustomColorTwo__;
                    this.UseCustomGradientColorTwo = __value;
                }
                else
                {
                    this.UseCustomGradientColorTwo = __converter.ChangeType<bool>(__useCustomColorTwo__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomGradientColorTwo)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomGradientColorTwo));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomGradientColorTwo = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomGradientColorTwo = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomGradientColorTwo = false;
                }
            }

            // The border color flag loads like the other flags and falls back to false.
            var __useCustomBorderColor__ = __store.GetPropertyObject(nameof(this.UseCustomBorderColor));
            if (__useCustomBorderColor__ != null)
            {
                if (__useCustomBorderColor__ is bool)
                {
                    var __value = (bool)__useCustomBorderColor__;
                    this.UseCustomBorderColor = __value;
                }
                else
                {
                    this.UseCustomBorderColor = __converter.ChangeType<bool>(__useCustomBorderColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomBorderColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomBorderColor));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomBorderColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomBorderColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomBorderColor = false;
                }
            }

            // A stored Color is used directly; another form, such as a name, goes to the
            // converter.
            var __borderColor__ = __store.GetPropertyObject(nameof(this.BorderColor));
            if (__borderColor__ != null)
            {
                if (__borderColor__ is Color)
                {
                    var __value = (Color)__borderColor__;
                    this.BorderColor = __value;
                }
                else
                {
                    this.BorderColor = __converter.ChangeType<Color>(__borderColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.BorderColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.BorderColor));
                    if (__defaultValue is Color)
                    {
                        var __value = (Color)__defaultValue;
                        this.BorderColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.BorderColor = __converter.ChangeType<Color>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is "Black", converted to a Color.
                    this.BorderColor = __converter.ChangeType<Color>("Black");
                }
            }

            // A stored double is used directly. Any other numeric or text form is converted, so a
            // value saved as an integer still loads.
            var __lineWidth__ = __store.GetPropertyObject(nameof(this.LineWidth));
            if (__lineWidth__ != null)
            {
                if (__lineWidth__ is double)
                {
                    var __value = (double)__lineWidth__;
                    this.LineWidth = __value;
                }
                else
                {
                    this.LineWidth = __converter.ChangeType<double>(__lineWidth__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.LineWidth)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.LineWidth));
                    if (__defaultValue is double)
                    {
                        var __value = (double)__defaultValue;
                        this.LineWidth = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.LineWidth = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is 2, the same as the attribute default.
                    this.LineWidth = 2d;
                }
            }

            var __useCustomBorderWidth__ = __store.GetPropertyObject(nameof(this.UseCustomBorderWidth));
            if (__useCustomBorderWidth__ != null)
            {
                if (__useCustomBorderWidth__ is bool)
                {
                    var __value = (bool)__useCustomBorderWidth__;
                    this.UseCustomBorderWidth = __value;
                }
                else
                {
                    this.UseCustomBorderWidth = __converter.ChangeType<bool>(__useCustomBorderWidth__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomBorderWidth)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomBorderWidth));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomBorderWidth = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomBorderWidth = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomBorderWidth = false;
                }
            }

            // The border width loads like the line width.
            var __borderWidth__ = __store.GetPropertyObject(nameof(this.BorderWidth));
            if (__borderWidth__ != null)
            {
                if (__borderWidth__ is double)
                {
                    var __value = (double)__borderWidth__;
                    this.BorderWidth = __value;
                }
                else
                {
                    this.BorderWidth = __converter.ChangeType<double>(__borderWidth__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.BorderWidth)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.BorderWidth));
                    if (__defaultValue is double)
                    {
                        var __value = (double)__defaultValue;
                        this.BorderWidth = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.BorderWidth = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback border width is 0.
                    this.BorderWidth = 0d;
                }
            }

            // A stored enum is used directly; text or a number goes to the converter.
            var __lineDashStyle__ = __store.GetPropertyObject(nameof(this.LineDashStyle));
            if (__lineDashStyle__ != null)
            {
                if (__lineDashStyle__ is LineDashStyle)
                {
                    var __value = (LineDashStyle)__lineDashStyle__;
                    this.LineDashStyle = __value;
                }
                else
                {
                    this.LineDashStyle = __converter.ChangeType<LineDashStyle>(__lineDashStyle__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.LineDashStyle)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.LineDashStyle));
                    if (__defaultValue is LineDashStyle)
                    {
                        var __value = (LineDashStyle)__defaultValue;
                        this.LineDashStyle = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.LineDashStyle = __converter.ChangeType<LineDashStyle>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is a solid line.
                    this.LineDashStyle = LineDashStyle.Solid;
                }
            }

            var __useCustomMarkerStyle__ = __store.GetPropertyObject(nameof(this.UseCustomMarkerStyle));
            if (__useCustomMarkerStyle__ != null)
            {
                if (__useCustomMarkerStyle__ is bool)
                {
                    var __value = (bool)__useCustomMarkerStyle__;
                    this.UseCustomMarkerStyle = __value;
                }
                else
                {
                    this.UseCustomMarkerStyle = __converter.ChangeType<bool>(__useCustomMarkerStyle__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomMarkerStyle)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomMarkerStyle));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomMarkerStyle = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomMarkerStyle = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomMarkerStyle = false;
                }
            }

            // The marker style loads like the dash style.
            var __markerStyle__ = __store.GetPropertyObject(nameof(this.MarkerStyle));
            if (__markerStyle__ != null)
            {
                if (__markerStyle__ is MarkerStyle)
                {
                    var __value = (MarkerStyle)__markerStyle__;
                    this.MarkerStyle = __value;
                }
                else
                {
                    this.MarkerStyle = __converter.ChangeType<MarkerStyle>(__markerStyle__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.MarkerStyle)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.MarkerStyle));
                    if (__defaultValue is MarkerStyle)
                    {
                        var __value = (MarkerStyle)__defaultValue;
                        this.MarkerStyle = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.MarkerStyle = __converter.ChangeType<MarkerStyle>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is the square marker.
                    this.MarkerStyle = MarkerStyle.Square;
                }
            }

            var __useCustomMarkerColor__ = __store.GetPropertyObject(nameof(this.UseCustomMarkerColor));
            if (__useCustomMarkerColor__ != null)
            {
                if (__useCustomMarkerColor__ is bool)
                {
                    var __value = (bool)__useCustomMarkerColor__;
                    this.UseCustomMarkerColor = __value;
                }
                else
                {
                    this.UseCustomMarkerColor = __converter.ChangeType<bool>(__useCustomMarkerColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomMarkerColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomMarkerColor));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomMarkerColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomMarkerColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomMarkerColor = false;
                }
            }

            // The marker color loads like the border color.
            var __markerColor__ = __store.GetPropertyObject(nameof(this.MarkerColor));
            if (__markerColor__ != null)
            {
                if (__markerColor__ is Color)
                {
                    var __value = (Color)__markerColor__;
                    this.MarkerColor = __value;
                }
                else
                {
                    this.MarkerColor = __converter.ChangeType<Color>(__markerColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.MarkerColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.MarkerColor));
                    if (__defaultValue is Color)
                    {
                        var __value = (Color)__defaultValue;
                        this.MarkerColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.MarkerColor = __converter.ChangeType<Color>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is "DarkRed" converted to a Color.
                    this.MarkerColor = __converter.ChangeType<Color>("DarkRed");
                }
            }

            var __markerSize__ = __store.GetPropertyObject(nameof(this.MarkerSize));
            if (__markerSize__ != null)
            {
                if (__markerSize__ is double)
                {
                    var __value = (double)__markerSize__;
                    this.MarkerSize = __value;
                }
                else
                {
                    this.MarkerSize = __converter.ChangeType<double>(__markerSize__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.MarkerSize)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.MarkerSize));
                    if (__defaultValue is double)
                    {
                        var __value = (double)__defaultValue;
                        this.MarkerSize = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.MarkerSize = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback size is 8, replacing the 0 a fresh instance holds.
                    this.MarkerSize = 8d;
                }
            }

            // The forecast group loads in the same order and with the same fallbacks as the
            // primary group.
            var __useCustomForecastColor__ = __store.GetPropertyObject(nameof(this.UseCustomForecastColor));
            if (__useCustomForecastColor__ != null)
            {
                if (__useCustomForecastColor__ is bool)
                {
                    var __value = (bool)__useCustomForecastColor__;
                    this.UseCustomForecastColor = __value;
                }
                else
                {
                    this.UseCustomForecastColor = __converter.ChangeType<bool>(__useCustomForecastColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomForecastColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomForecastColor));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomForecastColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomForecastColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomForecastColor = false;
                }
            }

            // ForecastColor is set here from the store. The forecast gradient's mirror step reads
            // the store entry again instead of this property.
            var __forecastColor__ = __store.GetPropertyObject(nameof(this.ForecastColor));
            if (__forecastColor__ != null)
            {
                if (__forecastColor__ is Color)
                {
                    var __value = (Color)__forecastColor__;
                    this.ForecastColor = __value;
                }
                else
                {
                    this.ForecastColor = __converter.ChangeType<Color>(__forecastColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastColor));
                    if (__defaultValue is Color)
                    {
                        var __value = (Color)__defaultValue;
                        this.ForecastColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastColor = __converter.ChangeType<Color>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is "DarkRed" converted to a Color.
                    this.ForecastColor = __converter.ChangeType<Color>("DarkRed");
                }
            }

            // The flag for the second forecast gradient falls back to false.
            var __useCustomForecastGradientColorTwo__ = __store.GetPropertyObject(nameof(this.UseCustomForecastGradientColorTwo));
            if (__useCustomForecastGradientColorTwo__ != null)
            {
                if (__useCustomForecastGradientColorTwo__ is bool)
                {
                    var __value = (bool)__useCustomForecastGradientColorTwo__;
                    this.UseCustomForecastGradientColorTwo = __value;
                }
                else
                {
                    this.UseCustomForecastGradientColorTwo = __converter.ChangeType<bool>(__useCustomForecastGradientColorTwo__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomForecastGradientColorTwo)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomForecastGradientColorTwo));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomForecastGradientColorTwo = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomForecastGradientColorTwo = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomForecastGradientColorTwo = false;
                }
            }

            var __useCustomForecastBorderColor__ = __store.GetPropertyObject(nameof(this.UseCustomForecastBorderColor));
            if (__useCustomForecastBorderColor__ != null)
            {
                if (__useCustomForecastBorderColor__ is bool)
                {
                    var __value = (bool)__useCustomForecastBorderColor__;
                    this.UseCustomForecastBorderColor = __value;
                }
                else
                {
                    this.UseCustomForecastBorderColor = __converter.ChangeType<bool>(__useCustomForecastBorderColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomForecastBorderColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomForecastBorderColor));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomForecastBorderColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomForecastBorderColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomForecastBorderColor = false;
                }
            }

            // The forecast border color loads like BorderColor.
            var __forecastBorderColor__ = __store.GetPropertyObject(nameof(this.ForecastBorderColor));
            if (__forecastBorderColor__ != null)
            {
                if (__forecastBorderColor__ is Color)
                {
                    var __value = (Color)__forecastBorderColor__;
                    this.ForecastBorderColor = __value;
                }
                else
                {
                    this.ForecastBorderColor = __converter.ChangeType<Color>(__forecastBorderColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastBorderColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastBorderColor));
                    if (__defaultValue is Color)
                    {
                        var __value = (Color)__defaultValue;
                        this.ForecastBorderColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastBorderColor = __converter.ChangeType<Color>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback is "Black".
                    this.ForecastBorderColor = __converter.ChangeType<Color>("Black");
                }
            }

            var __forecastLineWidth__ = __store.GetPropertyObject(nameof(this.ForecastLineWidth));
            if (__forecastLineWidth__ != null)
            {
                if (__forecastLineWidth__ is double)
                {
                    var __value = (double)__forecastLineWidth__;
                    this.ForecastLineWidth = __value;
                }
                else
                {
                    this.ForecastLineWidth = __converter.ChangeType<double>(__forecastLineWidth__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastLineWidth)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastLineWidth));
                    if (__defaultValue is double)
                    {
                        var __value = (double)__defaultValue;
                        this.ForecastLineWidth = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastLineWidth = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback forecast line width is 2.
                    this.ForecastLineWidth = 2d;
                }
            }

            var __useCustomForecastBorderWidth__ = __store.GetPropertyObject(nameof(this.UseCustomForecastBorderWidth));
            if (__useCustomForecastBorderWidth__ != null)
            {
                if (__useCustomForecastBorderWidth__ is bool)
                {
                    var __value = (bool)__useCustomForecastBorderWidth__;
                    this.UseCustomForecastBorderWidth = __value;
                }
                else
                {
                    this.UseCustomForecastBorderWidth = __converter.ChangeType<bool>(__useCustomForecastBorderWidth__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomForecastBorderWidth)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomForecastBorderWidth));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomForecastBorderWidth = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomForecastBorderWidth = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomForecastBorderWidth = false;
                }
            }

            var __forecastBorderWidth__ = __store.GetPropertyObject(nameof(this.ForecastBorderWidth));
            if (__forecastBorderWidth__ != null)
            {
                if (__forecastBorderWidth__ is double)
                {
                    var __value = (double)__forecastBorderWidth__;
                    this.ForecastBorderWidth = __value;
                }
                else
                {
                    this.ForecastBorderWidth = __converter.ChangeType<double>(__forecastBorderWidth__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastBorderWidth)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastBorderWidth));
                    if (__defaultValue is double)
                    {
                        var __value = (double)__defaultValue;
                        this.ForecastBorderWidth = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastBorderWidth = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback forecast border width is 0.
                    this.ForecastBorderWidth = 0d;
                }
            }

            var __forecastLineDashStyle__ = __store.GetPropertyObject(nameof(this.ForecastLineDashStyle));
            if (__forecastLineDashStyle__ != null)
            {
                if (__forecastLineDashStyle__ is LineDashStyle)
                {
                    var __value = (LineDashStyle)__forecastLineDashStyle__;
                    this.ForecastLineDashStyle = __value;
                }
                else
                {
                    this.ForecastLineDashStyle = __converter.ChangeType<LineDashStyle>(__forecastLineDashStyle__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastLineDashStyle)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastLineDashStyle));
                    if (__defaultValue is LineDashStyle)
                    {
                        var __value = (LineDashStyle)__defaultValue;
                        this.ForecastLineDashStyle = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastLineDashStyle = __converter.ChangeType<LineDashStyle>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback forecast dash style is solid.
                    this.ForecastLineDashStyle = LineDashStyle.Solid;
                }
            }

            var __useCustomForecastMarkerStyle__ = __store.GetPropertyObject(nameof(this.UseCustomForecastMarkerStyle));
            if (__useCustomForecastMarkerStyle__ != null)
            {
                if (__useCustomForecastMarkerStyle__ is bool)
                {
                    var __value = (bool)__useCustomForecastMarkerStyle__;
                    this.UseCustomForecastMarkerStyle = __value;
                }
                else
                {
                    this.UseCustomForecastMarkerStyle = __converter.ChangeType<bool>(__useCustomForecastMarkerStyle__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomForecastMarkerStyle)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomForecastMarkerStyle));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomForecastMarkerStyle = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomForecastMarkerStyle = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomForecastMarkerStyle = false;
                }
            }

            var __forecastMarkerStyle__ = __store.GetPropertyObject(nameof(this.ForecastMarkerStyle));
            if (__forecastMarkerStyle__ != null)
            {
                if (__forecastMarkerStyle__ is MarkerStyle)
                {
                    var __value = (MarkerStyle)__forecastMarkerStyle__;
                    this.ForecastMarkerStyle = __value;
                }
                else
                {
                    this.ForecastMarkerStyle = __converter.ChangeType<MarkerStyle>(__forecastMarkerStyle__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastMarkerStyle)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastMarkerStyle));
                    if (__defaultValue is MarkerStyle)
                    {
                        var __value = (MarkerStyle)__defaultValue;
                        this.ForecastMarkerStyle = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastMarkerStyle = __converter.ChangeType<MarkerStyle>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback forecast marker style is square.
                    this.ForecastMarkerStyle = MarkerStyle.Square;
                }
            }

            var __useCustomForecastMarkerColor__ = __store.GetPropertyObject(nameof(this.UseCustomForecastMarkerColor));
            if (__useCustomForecastMarkerColor__ != null)
            {
                if (__useCustomForecastMarkerColor__ is bool)
                {
                    var __value = (bool)__useCustomForecastMarkerColor__;
                    this.UseCustomForecastMarkerColor = __value;
                }
                else
                {
                    this.UseCustomForecastMarkerColor = __converter.ChangeType<bool>(__useCustomForecastMarkerColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.UseCustomForecastMarkerColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.UseCustomForecastMarkerColor));
                    if (__defaultValue is bool)
                    {
                        var __value = (bool)__defaultValue;
                        this.UseCustomForecastMarkerColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.UseCustomForecastMarkerColor = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else
                {
                    this.UseCustomForecastMarkerColor = false;
                }
            }

            var __forecastMarkerColor__ = __store.GetPropertyObject(nameof(this.ForecastMarkerColor));
            if (__forecastMarkerColor__ != null)
            {
                if (__forecastMarkerColor__ is Color)
                {
                    var __value = (Color)__forecastMarkerColor__;
                    this.ForecastMarkerColor = __value;
                }
                else
                {
                    this.ForecastMarkerColor = __converter.ChangeType<Color>(__forecastMarkerColor__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastMarkerColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastMarkerColor));
                    if (__defaultValue is Color)
                    {
                        var __value = (Color)__defaultValue;
                        this.ForecastMarkerColor = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastMarkerColor = __converter.ChangeType<Color>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback forecast marker color is "DarkRed".
                    this.ForecastMarkerColor = __converter.ChangeType<Color>("DarkRed");
                }
            }

            var __forecastMarkerSize__ = __store.GetPropertyObject(nameof(this.ForecastMarkerSize));
            if (__forecastMarkerSize__ != null)
            {
                if (__forecastMarkerSize__ is double)
                {
                    var __value = (double)__forecastMarkerSize__;
                    this.ForecastMarkerSize = __value;
                }
                else
                {
                    this.ForecastMarkerSize = __converter.ChangeType<double>(__forecastMarkerSize__);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastMarkerSize)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastMarkerSize));
                    if (__defaultValue is double)
                    {
                        var __value = (double)__defaultValue;
                        this.ForecastMarkerSize = __value;
                    }
                    else if (__defaultValue != null)
                    {
                        this.ForecastMarkerSize = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    // The fallback forecast marker size is 8.
                    this.ForecastMarkerSize = 8d;
                }
            }

            // as yields null for an entry that is absent or of any other type, so a plain value
            // stored under GradientColor is ignored and the default path runs instead.
            ImmutableSearchTree<string, object> __store__GradientColor = __store.GetPropertyObject(nameof(this.GradientColor)) as ImmutableSearchTree<string, object>;
            GradientColor __value__GradientColor = null;
            if (__store__GradientColor == null)
            {
                // A provider default that is already a GradientColor is used as the same object;
                // another non-null default goes to the converter, and a null default leaves the
                // value null.
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.GradientColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.GradientColor));
                    var __defaultGenericValue = __defaultValue as GradientColor;
                    if (__defaultGenericValue != null)
                    {
                        __value__GradientColor = __defaultGenericValue;
                    }
                    else if (__defaultValue != null)
                    {
                        __value__GradientColor = __converter.ChangeType<GradientColor>(__defaultValue);
                    }
                }
                else
                {
                    // Without a provider, the text "DarkRed" is converted into a GradientColor.
                    __value__GradientColor = __converter.ChangeType<GradientColor>("DarkRed");
                }
            }
            else
            {
                // The tree is wrapped in AnalysisChannelProperties under the property's name, so
                // it can be read as a store of its own.
                var __nestedStore__GradientColor = new AnalysisChannelProperties(nameof(this.GradientColor), (ImmutableSearchTree<string, object>)__store__GradientColor);
                // The factory receives the type, the property name and the nested store. A null
                // result skips loading and leaves the property unassigned below.
                __value__GradientColor = (GradientColor)__factory.Create(typeof(GradientColor), nameof(this.GradientColor), __nestedStore__GradientColor);
                // Only an object the factory created is filled, through LoadRecord on the nested
                // store.
                if (__value__GradientColor != null)
                {
                     ((ManuscriptPropertiesBase)__nestedStore__GradientColor).LoadRecord<GradientColor>(__value__GradientColor, __converter, __factory);
                }
            }
            // Legacy step: the Color store entry is read, or the provider default, or "DarkRed".
            // It is converted to a Color unless it already is one, and the gradient is replaced by
            // GradientColor.ApplyLegacy(color, gradient). For example, with a null Color entry (as
            // the variable pass writes for a DarkRed start) and no provider, "DarkRed" is
            // converted and passed in with the loaded gradient.
            if (__value__GradientColor != null)
            {
                var __strippedrecord = __store.GetPropertyObject(nameof(this.Color)) ?? ((this is IPropertyDefault) && ((IPropertyDefault)this).HasDefaultValue(nameof(this.Color)) ? ((IPropertyDefault)this).GetDefaultValue(nameof(this.Color)) : "DarkRed");
                // The value is null only when the provider reports a null default; the gradient is
                // then kept without ApplyLegacy.
                if (__strippedrecord != null)
                {
                    var __useRecord = __strippedrecord is Color ? (Color)__strippedrecord : __converter.ChangeType<Color>(__strippedrecord);
                    __value__GradientColor = GradientColor.ApplyLegacy(__useRecord, __value__GradientColor);
                }
            }
            // If neither the factory nor the default produced a gradient, GradientColor keeps its
            // earlier value.
            if (__value__GradientColor != null)
            {
                this.GradientColor = __value__GradientColor;
            }

            // The second gradient follows the same nested path, with "DarkBlue" as the fallback
            // and no legacy step.
            ImmutableSearchTree<string, object> __store__GradientColorTwo = __store.GetPropertyObject(nameof(this.GradientColorTwo)) as ImmutableSearchTree<string, object>;
            GradientColor __value__GradientColorTwo = null;
            if (__store__GradientColorTwo == null)
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.GradientColorTwo)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.GradientColorTwo));
                    var __defaultGenericValue = __defaultValue as GradientColor;
                    if (__defaultGenericValue != null)
                    {
                        __value__GradientColorTwo = __defaultGenericValue;
                    }
                    else if (__defaultValue != null)
                    {
                        __value__GradientColorTwo = __converter.ChangeType<GradientColor>(__defaultValue);
                    }
                }
                else
                {
                    __value__GradientColorTwo = __converter.ChangeType<GradientColor>("DarkBlue");
                }
            }
            else
            {
                // The nested store for the second gradient is wrapped under its own name before
                // the factory is asked.
                var __nestedStore__GradientColorTwo = new AnalysisChannelProperties(nameof(this.GradientColorTwo), (ImmutableSearchTree<string, object>)__store__GradientColorTwo);
                __value__GradientColorTwo = (GradientColor)__factory.Create(typeof(GradientColor), nameof(this.GradientColorTwo), __nestedStore__GradientColorTwo);
                if (__value__GradientColorTwo != null)
                {
                     ((ManuscriptPropertiesBase)__nestedStore__GradientColorTwo).LoadRecord<GradientColor>(__value__GradientColorTwo, __converter, __factory);
                }
            }
            // A null result leaves GradientColorTwo unchanged.
            if (__value__GradientColorTwo != null)
            {
                this.GradientColorTwo = __value__GradientColorTwo;
            }

            // The forecast gradient follows the primary gradient's path, including the legacy
            // step.
            ImmutableSearchTree<string, object> __store__ForecastGradientColor = __store.GetPropertyObject(nameof(this.ForecastGradientColor)) as ImmutableSearchTree<string, object>;
            GradientColor __value__ForecastGradientColor = null;
            if (__store__ForecastGradientColor == null)
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastGradientColor)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastGradientColor));
                    var __defaultGenericValue = __defaultValue as GradientColor;
                    if (__defaultGenericValue != null)
                    {
                        __value__ForecastGradientColor = __defaultGenericValue;
                    }
                    else if (__defaultValue != null)
                    {
                        __value__ForecastGradientColor = __converter.ChangeType<GradientColor>(__defaultValue);
                    }
                }
                else
                {
                    __value__ForecastGradientColor = __converter.ChangeType<GradientColor>("DarkRed");
                }
            }
            else
            {
                var __nestedStore__ForecastGradientColor = new AnalysisChannelProperties(nameof(this.ForecastGradientColor), (ImmutableSearchTree<string, object>)__store__ForecastGradientColor);
                __value__ForecastGradientColor = (GradientColor)__factory.Create(typeof(GradientColor), nameof(this.ForecastGradientColor), __nestedStore__ForecastGradientColor);
                if (__value__ForecastGradientColor != null)
                {
                     ((ManuscriptPropertiesBase)__nestedStore__ForecastGradientColor).LoadRecord<GradientColor>(__value__ForecastGradientColor, __converter, __factory);
                }
            }
            if (__value__ForecastGradientColor != null)
            {
                // The legacy color comes from the ForecastColor store entry, or its provider
                // default, or "DarkRed", and goes through ApplyLegacy the same way.
                var __strippedrecord = __store.GetPropertyObject(nameof(this.ForecastColor)) ?? ((this is IPropertyDefault) && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastColor)) ? ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastColor)) : "DarkRed");
                if (__strippedrecord != null)
                {
                    var __useRecord = __strippedrecord is Color ? (Color)__strippedrecord : __converter.ChangeType<Color>(__strippedrecord);
                    __value__ForecastGradientColor = GradientColor.ApplyLegacy(__useRecord, __value__ForecastGradientColor);
                }
            }
            // A null result leaves ForecastGradientColor unchanged.
            if (__value__ForecastGradientColor != null)
            {
                this.ForecastGradientColor = __value__ForecastGradientColor;
            }

            // The second forecast gradient has no legacy step.
            ImmutableSearchTree<string, object> __store__ForecastGradientColorTwo = __store.GetPropertyObject(nameof(this.ForecastGradientColorTwo)) as ImmutableSearchTree<string, object>;
            GradientColor __value__ForecastGradientColorTwo = null;
            if (__store__ForecastGradientColorTwo == null)
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue(nameof(this.ForecastGradientColorTwo)))
                {
                    var __defaultValue = ((IPropertyDefault)this).GetDefaultValue(nameof(this.ForecastGradientColorTwo));
                    var __defaultGenericValue = __defaultValue as GradientColor;
                    if (__defaultGenericValue != null)
                    {
                        __value__ForecastGradientColorTwo = __defaultGenericValue;
                    }
                    else if (__defaultValue != null)
                    {
                        __value__ForecastGradientColorTwo = __converter.ChangeType<GradientColor>(__defaultValue);
                    }
                }
                else
                {
                    // Without a provider, the text "Blue" is converted into a GradientColor.
                    __value__ForecastGradientColorTwo = __converter.ChangeType<GradientColor>("Blue");
                }
            }
            else
            {
                var __nestedStore__ForecastGradientColorTwo = new AnalysisChannelProperties(nameof(this.ForecastGradientColorTwo), (ImmutableSearchTree<string, object>)__store__ForecastGradientColorTwo);
                __value__ForecastGradientColorTwo = (GradientColor)__factory.Create(typeof(GradientColor), nameof(this.ForecastGradientColorTwo), __nestedStore__ForecastGradientColorTwo);
                if (__value__ForecastGradientColorTwo != null)
                {
                     ((ManuscriptPropertiesBase)__nestedStore__ForecastGradientColorTwo).LoadRecord<GradientColor>(__value__ForecastGradientColorTwo, __converter, __factory);
                }
            }
            // A null result leaves ForecastGradientColorTwo unchanged.
            if (__value__ForecastGradientColorTwo != null)
            {
                this.ForecastGradientColorTwo = __value__ForecastGradientColorTwo;
            }


            // Source strings load after all values and have no default lookup: an absent entry
            // sets null, a string is taken as is, and anything else goes to the converter.
            var __valueIdSource__ = __store.GetPropertyObject(nameof(this.ValueIdSource));
            if (__valueIdSource__ != null)
            {
                var __value = __valueIdSource__ as string;
                if (__value != null)
                {
                    this.ValueIdSource = __value;
                }
                else
                {
                    this.ValueIdSource = __converter.ChangeType<string>(__valueIdSource__);
                }
            }
            else
            {
                // Absent means no link, so the property is set to null explicitly instead of
                // keeping an earlier reference.
                this.ValueIdSource = null;
            }
            var __pointInTimeSource__ = __store.GetPropertyObject(nameof(this.PointInTimeSource));
            if (__pointInTimeSource__ != null)
            {
                var __value = __pointInTimeSource__ as string;
                if (__value != null)
                {
                    this.PointInTimeSource = __value;
                }
                else
                {
                    this.PointInTimeSource = __converter.ChangeType<string>(__pointInTimeSource__);
                }
            }
            else
            {
                this.PointInTimeSource = null;
            }
            // Each remaining Source entry follows the same three-way rule; none of them is
            // resolved here, so a Variable reference loads as plain text.
            var __borderColorSource__ = __store.GetPropertyObject(nameof(this.BorderColorSource));
            if (__borderColorSource__ != null)
            {
                var __value = __borderColorSource__ as string;
                if (__value != null)
                {
                    this.BorderColorSource = __value;
                }
                else
                {
                    this.BorderColorSource = __converter.ChangeType<string>(__borderColorSource__);
                }
            }
            else
            {
                this.BorderColorSource = null;
            }
            var __lineWidthSource__ = __store.GetPropertyObject(nameof(this.LineWidthSource));
            if (__lineWidthSource__ != null)
            {
                var __value = __lineWidthSource__ as string;
                if (__value != null)
                {
                    this.LineWidthSource = __value;
                }
                else
                {
                    this.LineWidthSource = __converter.ChangeType<string>(__lineWidthSource__);
                }
            }
            else
            {
                this.LineWidthSource = null;
            }
            var __borderWidthSource__ = __store.GetPropertyObject(nameof(this.BorderWidthSource));
            if (__borderWidthSource__ != null)
            {
                var __value = __borderWidthSource__ as string;
                if (__value != null)
                {
                    this.BorderWidthSource = __value;
                }
                else
                {
                    this.BorderWidthSource = __converter.ChangeType<string>(__borderWidthSource__);
                }
            }
            else
            {
                this.BorderWidthSource = null;
            }
            var __lineDashStyleSource__ = __store.GetPropertyObject(nameof(this.LineDashStyleSource));
            if (__lineDashStyleSource__ != null)
            {
                var __value = __lineDashStyleSource__ as string;
                if (__value != null)
                {
                    this.LineDashStyleSource = __value;
                }
                else
                {
                    this.LineDashStyleSource = __converter.ChangeType<string>(__lineDashStyleSource__);
                }
            }
            else
            {
                this.LineDashStyleSource = null;
            }
            var __markerStyleSource__ = __store.GetPropertyObject(nameof(this.MarkerStyleSource));
            if (__markerStyleSource__ != null)
            {
                var __value = __markerStyleSource__ as string;
                if (__value != null)
                {
                    this.MarkerStyleSource = __value;
                }
                else
                {
                    this.MarkerStyleSource = __converter.ChangeType<string>(__markerStyleSource__);
                }
            }
            else
            {
                this.MarkerStyleSource = null;
            }
            var __markerColorSource__ = __store.GetPropertyObject(nameof(this.MarkerColorSource));
            if (__markerColorSource__ != null)
            {
                var __value = __markerColorSource__ as string;
                if (__value != null)
                {
                    this.MarkerColorSource = __value;
                }
                else
                {
                    this.MarkerColorSource = __converter.ChangeType<string>(__markerColorSource__);
                }
            }
            else
            {
                this.MarkerColorSource = null;
            }
            var __markerSizeSource__ = __store.GetPropertyObject(nameof(this.MarkerSizeSource));
            if (__markerSizeSource__ != null)
            {
                var __value = __markerSizeSource__ as string;
                if (__value != null)
                {
                    this.MarkerSizeSource = __value;
                }
                else
                {
                    this.MarkerSizeSource = __converter.ChangeType<string>(__markerSizeSource__);
                }
            }
            else
            {
                this.MarkerSizeSource = null;
            }
            var __forecastBorderColorSource__ = __store.GetPropertyObject(nameof(this.ForecastBorderColorSource));
            if (__forecastBorderColorSource__ != null)
            {
                var __value = __forecastBorderColorSource__ as string;
                if (__value != null)
                {
                    this.ForecastBorderColorSource = __value;
                }
                else
                {
                    this.ForecastBorderColorSource = __converter.ChangeType<string>(__forecastBorderColorSource__);
                }
            }
            else
            {
                this.ForecastBorderColorSource = null;
            }
            var __forecastLineWidthSource__ = __store.GetPropertyObject(nameof(this.ForecastLineWidthSource));
            if (__forecastLineWidthSource__ != null)
            {
                var __value = __forecastLineWidthSource__ as string;
                if (__value != null)
                {
                    this.ForecastLineWidthSource = __value;
                }
                else
                {
                    this.ForecastLineWidthSource = __converter.ChangeType<string>(__forecastLineWidthSource__);
                }
            }
            else
            {
                this.ForecastLineWidthSource = null;
            }
            var __forecastBorderWidthSource__ = __store.GetPropertyObject(nameof(this.ForecastBorderWidthSource));
            if (__forecastBorderWidthSource__ != null)
            {
                var __value = __forecastBorderWidthSource__ as string;
                if (__value != null)
                {
                    this.ForecastBorderWidthSource = __value;
                }
                else
                {
                    this.ForecastBorderWidthSource = __converter.ChangeType<string>(__forecastBorderWidthSource__);
                }
            }
            else
            {
                this.ForecastBorderWidthSource = null;
            }
            var __forecastLineDashStyleSource__ = __store.GetPropertyObject(nameof(this.ForecastLineDashStyleSource));
            if (__forecastLineDashStyleSource__ != null)
            {
                var __value = __forecastLineDashStyleSource__ as string;
                if (__value != null)
                {
                    this.ForecastLineDashStyleSource = __value;
                }
                else
                {
                    this.ForecastLineDashStyleSource = __converter.ChangeType<string>(__forecastLineDashStyleSource__);
                }
            }
            else
            {
                this.ForecastLineDashStyleSource = null;
            }
            var __forecastMarkerStyleSource__ = __store.GetPropertyObject(nameof(this.ForecastMarkerStyleSource));
            if (__forecastMarkerStyleSource__ != null)
            {
                var __value = __forecastMarkerStyleSource__ as string;
                if (__value != null)
                {
                    this.ForecastMarkerStyleSource = __value;
                }
                else
                {
                    this.ForecastMarkerStyleSource = __converter.ChangeType<string>(__forecastMarkerStyleSource__);
                }
            }
            else
            {
                this.ForecastMarkerStyleSource = null;
            }
            var __forecastMarkerColorSource__ = __store.GetPropertyObject(nameof(this.ForecastMarkerColorSource));
            if (__forecastMarkerColorSource__ != null)
            {
                var __value = __forecastMarkerColorSource__ as string;
                if (__value != null)
                {
                    this.ForecastMarkerColorSource = __value;
                }
                else
                {
                    this.ForecastMarkerColorSource = __converter.ChangeType<string>(__forecastMarkerColorSource__);
                }
            }
            else
            {
                this.ForecastMarkerColorSource = null;
            }
            var __forecastMarkerSizeSource__ = __store.GetPropertyObject(nameof(this.ForecastMarkerSizeSource));
            if (__forecastMarkerSizeSource__ != null)
            {
                var __value = __forecastMarkerSizeSource__ as string;
                if (__value != null)
                {
                    this.ForecastMarkerSizeSource = __value;
                }
                else
                {
                    this.ForecastMarkerSizeSource = __converter.ChangeType<string>(__forecastMarkerSizeSource__);
                }
            }
            else
            {
                this.ForecastMarkerSizeSource = null;
            }
            // The four gradient sources are read after the other sources. Their order has no
            // effect on values, since nothing here resolves them.
            var __gradientColorSource__ = __store.GetPropertyObject(nameof(this.GradientColorSource));
            if (__gradientColorSource__ != null)
            {
                var __value = __gradientColorSource__ as string;
                if (__value != null)
                {
                    this.GradientColorSource = __value;
                }
                else
                {
                    this.GradientColorSource = __converter.ChangeType<string>(__gradientColorSource__);
                }
            }
            else
            {
                this.GradientColorSource = null;
            }
            var __gradientColorTwoSource__ = __store.GetPropertyObject(nameof(this.GradientColorTwoSource));
            if (__gradientColorTwoSource__ != null)
            {
                var __value = __gradientColorTwoSource__ as string;
                if (__value != null)
                {
                    this.GradientColorTwoSource = __value;
                }
                else
                {
                    this.GradientColorTwoSource = __converter.ChangeType<string>(__gradientColorTwoSource__);
                }
            }
            else
            {
                this.GradientColorTwoSource = null;
            }
            var __forecastGradientColorSource__ = __store.GetPropertyObject(nameof(this.ForecastGradientColorSource));
            if (__forecastGradientColorSource__ != null)
            {
                var __value = __forecastGradientColorSource__ as string;
                if (__value != null)
                {
                    this.ForecastGradientColorSource = __value;
                }
                else
                {
                    this.ForecastGradientColorSource = __converter.ChangeType<string>(__forecastGradientColorSource__);
                }
            }
            else
            {
                this.ForecastGradientColorSource = null;
            }
            // This is the last property read. Right after it, an instance implementing
            // IManuscriptPropertiesState is told through DoneSettingPropertiesFromSet, so every
            // property above is already set when that notification runs.
            var __forecastGradientColorTwoSource__ = __store.GetPropertyObject(nameof(this.ForecastGradientColorTwoSource));
            if (__forecastGradientColorTwoSource__ != null)
            {
                var __value = __forecastGradientColorTwoSource__ as string;
                if (__value != null)
                {
                    this.ForecastGradientColorTwoSource = __value;
                }
                else
                {
                    this.ForecastGradientColorTwoSource = __converter.ChangeType<string>(__forecastGradientColorTwoSource__);
                }
            }
            else
            {
                this.ForecastGradientColorTwoSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
