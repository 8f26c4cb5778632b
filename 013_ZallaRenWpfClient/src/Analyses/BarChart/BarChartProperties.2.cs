/*
 * Declares the settings for a bar chart's glyphs. GlyphProperties holds one channel's look, and
 * GlyphsProperties holds the list of those channels plus an int-to-string lookup. Every settable
 * property writes its own private field through the base class's UpdateProperty. The attributes on
 * each property carry its label, default and role for the code that reads them. The normal-series
 * and forecast-series settings match one for one, and a group of string "source" properties names,
 * by property name, the setting each one feeds.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Assessments;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.DataSets;
using ZallaRen.Globalization;
using ZallaRen.Overlays;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Analyses.LineChart;
using ZallaRen.WpfClient.Overlays;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.ViewModels.LegacyPropertyControls;
using ZallaRen.WpfClient.ViewModels.Plugins;
using ZallaRen.WpfClient.ViewModels.Workspaces;
using ZallaRen.WpfClient.Views;
using ZallaRen.WpfClient.Views.PropertyControls;
using ZallaRen.WpfClient.Views.Workspaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    #region Properties

    /// <summary>
    /// Settings for one channel. Most appearance values come in pairs: a UseCustom boolean marked
    /// IsPinning, and the value it goes with. The flag and the value are separate fields, so
    /// setting one never changes the other.
    /// </summary>
    [ManuscriptGenerator]
    public class GlyphProperties : ChannelPropertiesBase, ICalendarIndexItem
    {
        /// <summary>
        /// ValueId is stored in m_sourceId, which is declared further down with the fields for
        /// PointInTime, Index and FillOverride. ValueIdSource refers to this property by the
        /// literal "ValueId", so renaming the property means updating that string as well.
        /// </summary>
        [ManuscriptProperty("Source id", Default = "", PersistOnlyWhenOtherChanges = true)]
        public string ValueId { get { return m_sourceId; } set { UpdateProperty(ref m_sourceId, value); } }

        /// <summary>
        /// The same string link applies here: PointInTimeSource names this property as
        /// "PointInTime" in its VariableTargets.
        /// </summary>
        [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
        public PointInTime PointInTime { get { return m_pointInTime; } set { UpdateProperty(ref m_pointInTime, value); } }

        /// <summary>
        /// Index and FillOverride carry PresentationProperty rather than ManuscriptProperty, so
        /// they have no label, default or persistence options. Index starts at 0 because its field
        /// has no initializer.
        /// </summary>
        [PresentationProperty]
        public int Index { get { return m_index; } set { UpdateProperty(ref m_index, value); } }

        /// <summary>
        /// FillOverride starts null because m_fillOverride has no initializer, unlike the
        /// GradientColor fields below that each start with a new instance.
        /// </summary>
        [PresentationProperty]
        public GradientColor FillOverride { get { return m_fillOverride; } set { UpdateProperty(ref m_fillOverride, value); } }

        /// <summary>
        /// Like every UseCustom flag in this class, this starts false from the C# default, which
        /// matches the Default = false in its attribute.
        /// </summary>
        bool m_useCustomColor;
        [ManuscriptProperty("Use custom color", Default = false, IsPinning = true)]
        public bool UseCustomColor { get { return m_useCustomColor; } set { UpdateProperty(ref m_useCustomColor, value); } }

        /// <summary>
        /// m_color has no initializer, so it holds default(Color) until something assigns it. The
        /// "DarkRed" in the attribute is metadata for other code, not a field initializer.
        /// </summary>
        Color m_color;
        /// <summary>
        /// Marked ReadOnly. It is also the mirror target named by the attribute on GradientColor
        /// below, so its value is tied to that gradient's StartColor rather than being edited on
        /// its own.
        /// </summary>
        [ManuscriptProperty("Graph foreground color", Default = "DarkRed", ReadOnly = true)]
        public Color Color { get { return m_color; } set { UpdateProperty(ref m_color, value); } }

        /// <summary>
        /// The initializer runs once per GlyphProperties instance, so each channel starts with its
        /// own GradientColor built from DarkRed.
        /// </summary>
        GradientColor m_gradientColor = new GradientColor(Colors.DarkRed);
        /// <summary>
        /// The mirror attribute ties this gradient's StartColor to the Color property and names
        /// "ApplyLegacy" for the transfer back. All three are string literals, so the compiler does
        /// not check them against the real member names.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed")]
        [ManuscriptPropertyMirror("StartColor", "Color", TransferBack = "ApplyLegacy")]
        public GradientColor GradientColor { get { return m_gradientColor; } set { UpdateProperty(ref m_gradientColor, value); } }

        /// <summary>
        /// Pairs with GradientColorTwo below; this flag and that value are stored separately, and
        /// neither setter touches the other.
        /// </summary>
        bool m_useCustomColorTwo;
        [ManuscriptProperty("Use custom color two", Default = false, IsPinning = true)]
        public bool UseCustomGradientColorTwo { get { return m_useCustomColorTwo; } set { UpdateProperty(ref m_useCustomColorTwo, value); } }

        /// <summary>
        /// Starts as its own DarkBlue instance, which matches the "DarkBlue" default in the
        /// attribute.
        /// </summary>
        GradientColor m_gradientColorTwo = new GradientColor(Colors.DarkBlue);
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkBlue")]
        public GradientColor GradientColorTwo { get { return m_gradientColorTwo; } set { UpdateProperty(ref m_gradientColorTwo, value); } }

        /// <summary>
        /// Border color pair. BorderColor itself has no initializer, so until it is assigned it
        /// holds default(Color), not the "Black" named in its attribute.
        /// </summary>
        bool m_useCustomBorderColor;
        [ManuscriptProperty("Use custom border color", Default = false, IsPinning = true)]
        public bool UseCustomBorderColor { get { return m_useCustomBorderColor; } set { UpdateProperty(ref m_useCustomBorderColor, value); } }

        Color m_borderColor;
        [ManuscriptProperty("Graph border color", Default = "Black")]
        public Color BorderColor { get { return m_borderColor; } set { UpdateProperty(ref m_borderColor, value); } }

        /// <summary>
        /// LineWidth has no UseCustom flag, unlike the border width below. The field starts at 0,
        /// while the attribute's Default of 2 is only metadata.
        /// </summary>
        double m_lineWidth;
        [ManuscriptProperty("Line width", Default = 2d)]
        public double LineWidth { get { return m_lineWidth; } set { UpdateProperty(ref m_lineWidth, value); } }

        /// <summary>
        /// Pairs with BorderWidth. Both the field and its attribute default are 0, so a border
        /// width has to be set explicitly.
        /// </summary>
        bool m_useCustomBorderWidth;
        [ManuscriptProperty("Use custom border width", Default = false, IsPinning = true)]
        public bool UseCustomBorderWidth { get { return m_useCustomBorderWidth; } set { UpdateProperty(ref m_useCustomBorderWidth, value); } }

        double m_borderWidth;
        [ManuscriptProperty("Border width", Default = 0d)]
        public double BorderWidth { get { return m_borderWidth; } set { UpdateProperty(ref m_borderWidth, value); } }

        /// <summary>
        /// The dash style has no UseCustom flag. The field starts as the enum's zero value until it
        /// is assigned.
        /// </summary>
        LineDashStyle m_lineDashStyle;
        [ManuscriptProperty("Line style", Default = LineDashStyle.Solid)]
        public LineDashStyle LineDashStyle { get { return m_lineDashStyle; } set { UpdateProperty(ref m_lineDashStyle, value); } }

        /// <summary>
        /// Pairs with MarkerStyle, whose attribute default is MarkerStyle.None.
        /// </summary>
        bool m_useCustomMarkerStyle;
        [ManuscriptProperty("Use custom marker style", Default = false, IsPinning = true)]
        public bool UseCustomMarkerStyle { get { return m_useCustomMarkerStyle; } set { UpdateProperty(ref m_useCustomMarkerStyle, value); } }

        MarkerStyle m_markerStyle;
        [ManuscriptProperty("Graph marker style", Default = MarkerStyle.None)]
        public MarkerStyle MarkerStyle { get { return m_markerStyle; } set { UpdateProperty(ref m_markerStyle, value); } }

        /// <summary>
        /// MarkerSize has no UseCustom flag. The field starts at 0, while the attribute lists 8.00.
        /// </summary>
        double m_markerSize;
        [ManuscriptProperty("Graph marker size", Default = 8.00)]
        public double MarkerSize { get { return m_markerSize; } set { UpdateProperty(ref m_markerSize, value); } }

        /// <summary>
        /// Pairs with MarkerColor just below.
        /// </summary>
        bool m_useCustomMarkerColor;
        [ManuscriptProperty("Use custom marker color", Default = false, IsPinning = true)]
        public bool UseCustomMarkerColor { get { return m_useCustomMarkerColor; } set { UpdateProperty(ref m_useCustomMarkerColor, value); } }

        Color m_markerColor;
        [ManuscriptProperty("Graph marker color", Default = "DarkRed")]
        public Color MarkerColor { get { return m_markerColor; } set { UpdateProperty(ref m_markerColor, value); } }

        #region Forecast

        /// <summary>
        /// The forecast settings repeat the normal ones with a Forecast prefix: the same six
        /// UseCustom flags, the same gradient pair, border, width, dash and marker values.
        /// LineWidth, LineDashStyle and MarkerSize have no flag in either set. A change to one set
        /// usually needs the matching change here.
        /// </summary>
        bool m_useCustomForecastColor;
        [ManuscriptProperty("Use custom forecast color", Default = false, IsPinning = true)]
        public bool UseCustomForecastColor { get { return m_useCustomForecastColor; } set { UpdateProperty(ref m_useCustomForecastColor, value); } }

        Color m_forecastColor;
        /// <summary>
        /// Read-only like Color. It is the mirror target for ForecastGradientColor's StartColor.
        /// </summary>
        [ManuscriptProperty("Graph forecast foreground color", Default="DarkRed", ReadOnly = true)]
        public Color ForecastColor { get { return m_forecastColor; } set { UpdateProperty(ref m_forecastColor, value); } }

        /// <summary>
        /// Each instance gets its own forecast gradient built from DarkRed.
        /// </summary>
        GradientColor m_forecastGradientColor = new GradientColor(Colors.DarkRed);
        /// <summary>
        /// Same mirror setup as GradientColor, but it points at "ForecastColor". The name is again
        /// an unchecked string literal.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed")]
        [ManuscriptPropertyMirror("StartColor", "ForecastColor", TransferBack = "ApplyLegacy")]
        public GradientColor ForecastGradientColor { get { return m_forecastGradientColor; } set { UpdateProperty(ref m_forecastGradientColor, value); } }

        /// <summary>
        /// Pairs with ForecastGradientColorTwo below.
        /// </summary>
        bool m_useCustomForecastGradientColorTwo;
        [ManuscriptProperty("Use custom forecast color two", Default = false, IsPinning = true)]
        public bool UseCustomForecastGradientColorTwo { get { return m_useCustomForecastGradientColorTwo; } set { UpdateProperty(ref m_useCustomForecastGradientColorTwo, value); } }

        GradientColor m_forecastGradientColorTwo = new GradientColor(Colors.DarkRed);
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "Blue")]
        public GradientColor ForecastGradientColorTwo { get { return m_forecastGradientColorTwo; } set { UpdateProperty(ref m_forecastGradientColorTwo, value); } }

        /// <summary>
        /// Forecast border color pair. The field starts as default(Color), while its attribute
        /// lists "Black".
        /// </summary>
        bool m_useCustomForecastBorderColor;
        [ManuscriptProperty("Use custom forecast border color", Default = false, IsPinning = true)]
        public bool UseCustomForecastBorderColor { get { return m_useCustomForecastBorderColor; } set { UpdateProperty(ref m_useCustomForecastBorderColor, value); } }

        Color m_forecastBorderColor;
        [ManuscriptProperty("Graph forecast border color", Default = "Black")]
        public Color ForecastBorderColor { get { return m_forecastBorderColor; } set { UpdateProperty(ref m_forecastBorderColor, value); } }

        /// <summary>
        /// The field starts at 0, while its attribute lists 2.
        /// </summary>
        double m_forecastLineWidth;
        [ManuscriptProperty("Forecast line width", Default = 2d)]
        public double ForecastLineWidth { get { return m_forecastLineWidth; } set { UpdateProperty(ref m_forecastLineWidth, value); } }

        /// <summary>
        /// Pairs with ForecastBorderWidth, which has a default of 0.
        /// </summary>
        bool m_useCustomForecastBorderWidth;
        [ManuscriptProperty("Use custom forecast border width", Default = false, IsPinning = true)]
        public bool UseCustomForecastBorderWidth { get { return m_useCustomForecastBorderWidth; } set { UpdateProperty(ref m_useCustomForecastBorderWidth, value); } }

        double m_forecastBorderWidth;
        [ManuscriptProperty("Forecast border width", Default = 0d)]
        public double ForecastBorderWidth { get { return m_forecastBorderWidth; } set { UpdateProperty(ref m_forecastBorderWidth, value); } }

        LineDashStyle m_forecastLineDashStyle;
        [ManuscriptProperty("Forecast line style", Default = LineDashStyle.Solid)]
        public LineDashStyle ForecastLineDashStyle { get { return m_forecastLineDashStyle; } set { UpdateProperty(ref m_forecastLineDashStyle, value); } }

        /// <summary>
        /// Pairs with ForecastMarkerColor. In this block the marker color flag comes before the
        /// marker style flag, which is the reverse of the normal block. The order of declaration
        /// does not link any members.
        /// </summary>
        bool m_useCustomForecastMarkerColor;
        [ManuscriptProperty("Use custom forecast marker color", Default = false, IsPinning = true)]
        public bool UseCustomForecastMarkerColor { get { return m_useCustomForecastMarkerColor; } set { UpdateProperty(ref m_useCustomForecastMarkerColor, value); } }

        Color m_forecastMarkerColor;
        [ManuscriptProperty("Graph forecast marker color", Default = "DarkRed")]
        public Color ForecastMarkerColor { get { return m_forecastMarkerColor; } set { UpdateProperty(ref m_forecastMarkerColor, value); } }

        bool m_useCustomForecastMarkerStyle;
        [ManuscriptProperty("Use custom forecast marker style", Default = false, IsPinning = true)]
        public bool UseCustomForecastMarkerStyle { get { return m_useCustomForecastMarkerStyle; } set { UpdateProperty(ref m_useCustomForecastMarkerStyle, value); } }

        MarkerStyle m_forecastMarkerStyle;
        [ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.None)]
        public MarkerStyle ForecastMarkerStyle { get { return m_forecastMarkerStyle; } set { UpdateProperty(ref m_forecastMarkerStyle, value); } }

        /// <summary>
        /// Starts at 0 from the C# default. The 8.00 is attribute metadata.
        /// </summary>
        double m_forecastMarkerSize;
        [ManuscriptProperty("Graph forecast marker size", Default = 8.00)]
        public double ForecastMarkerSize { get { return m_forecastMarkerSize; } set { UpdateProperty(ref m_forecastMarkerSize, value); } }

        #endregion

        /// <summary>
        /// Backing fields for ValueId, PointInTime, FillOverride and Index. None has an
        /// initializer, so the string and FillOverride start null, Index starts at 0, and
        /// PointInTime holds its type's default.
        /// </summary>
        string m_sourceId;
        PointInTime m_pointInTime;
        GradientColor m_fillOverride;
        int m_index;

        #region Variable sources

        #region Sources

        /// <summary>
        /// Each source property is a string marked IsSource, and its VariableTargets array holds
        /// exactly one property name. None of them sets a Default, so every source field starts
        /// null. Every link is by name: renaming a target property without updating the string here
        /// breaks the link with no compiler error.
        /// </summary>
        string m_valueIdSource;
        /// <summary>
        /// Targets ValueId, which is stored in m_sourceId. The target string is the property name,
        /// not the field name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ValueId" })]
        public string ValueIdSource { get { return m_valueIdSource; } set { UpdateProperty(ref m_valueIdSource, value); } }

        string m_pointInTimeSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "PointInTime" })]
        public string PointInTimeSource { get { return m_pointInTimeSource; } set { UpdateProperty(ref m_pointInTimeSource, value); } }

        #endregion

        #region Regular

        /// <summary>
        /// The regular sources cover nine settings: the two gradients, border color, line width,
        /// border width, dash style, marker style, marker color and marker size. No source targets
        /// Color, FillOverride, Index or any UseCustom flag.
        /// </summary>
        string m_gradientColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "GradientColor" })]
        public string GradientColorSource { get { return m_gradientColorSource; } set { UpdateProperty(ref m_gradientColorSource, value); } }

        string m_gradientColorTwoSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "GradientColorTwo" })]
        public string GradientColorTwoSource { get { return m_gradientColorTwoSource; } set { UpdateProperty(ref m_gradientColorTwoSource, value); } }

        string m_borderColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderColor" })]
        public string BorderColorSource { get { return m_borderColorSource; } set { UpdateProperty(ref m_borderColorSource, value); } }

        string m_lineWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineWidth" })]
        public string LineWidthSource { get { return m_lineWidthSource; } set { UpdateProperty(ref m_lineWidthSource, value); } }

        string m_borderWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderWidth" })]
        public string BorderWidthSource { get { return m_borderWidthSource; } set { UpdateProperty(ref m_borderWidthSource, value); } }

        string m_lineDashStyleSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineDashStyle" })]
        public string LineDashStyleSource { get { return m_lineDashStyleSource; } set { UpdateProperty(ref m_lineDashStyleSource, value); } }

        string m_markerStyleSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerStyle" })]
        public string MarkerStyleSource { get { return m_markerStyleSource; } set { UpdateProperty(ref m_markerStyleSource, value); } }

        string m_markerColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerColor" })]
        public string MarkerColorSource { get { return m_markerColorSource; } set { UpdateProperty(ref m_markerColorSource, value); } }

        string m_markerSizeSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerSize" })]
        public string MarkerSizeSource { get { return m_markerSizeSource; } set { UpdateProperty(ref m_markerSizeSource, value); } }

        #endregion

        #region Forecast

        /// <summary>
        /// The forecast sources match the nine regular ones, one for one, using the
        /// Forecast-prefixed target names.
        /// </summary>
        string m_forecastGradientColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastGradientColor" })]
        public string ForecastGradientColorSource { get { return m_forecastGradientColorSource; } set { UpdateProperty(ref m_forecastGradientColorSource, value); } }

        string m_forecastGradientColorTwoSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastGradientColorTwo" })]
        public string ForecastGradientColorTwoSource { get { return m_forecastGradientColorTwoSource; } set { UpdateProperty(ref m_forecastGradientColorTwoSource, value); } }

        string m_forecastBorderColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastBorderColor" })]
        public string ForecastBorderColorSource { get { return m_forecastBorderColorSource; } set { UpdateProperty(ref m_forecastBorderColorSource, value); } }

        string m_forecastLineWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastLineWidth" })]
        public string ForecastLineWidthSource { get { return m_forecastLineWidthSource; } set { UpdateProperty(ref m_forecastLineWidthSource, value); } }

        string m_forecastBorderWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastBorderWidth" })]
        public string ForecastBorderWidthSource { get { return m_forecastBorderWidthSource; } set { UpdateProperty(ref m_forecastBorderWidthSource, value); } }

        string m_forecastLineDashStyleSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastLineDashStyle" })]
        public string ForecastLineDashStyleSource { get { return m_forecastLineDashStyleSource; } set { UpdateProperty(ref m_forecastLineDashStyleSource, value); } }

        string m_forecastMarkerStyleSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerStyle" })]
        public string ForecastMarkerStyleSource { get { return m_forecastMarkerStyleSource; } set { UpdateProperty(ref m_forecastMarkerStyleSource, value); } }

        string m_forecastMarkerColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerColor" })]
        public string ForecastMarkerColorSource { get { return m_forecastMarkerColorSource; } set { UpdateProperty(ref m_forecastMarkerColorSource, value); } }

        string m_forecastMarkerSizeSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerSize" })]
        public string ForecastMarkerSizeSource { get { return m_forecastMarkerSizeSource; } set { UpdateProperty(ref m_forecastMarkerSizeSource, value); } }

        #endregion

        #endregion
    }

    /// <summary>
    /// Holds a chart's glyph channels together with a lookup from int to string.
    /// </summary>
    public class GlyphsProperties : PropertyChangedBase
    {
        public GlyphsProperties()
        {
            // The collection is created here, so Channels is non-null right after construction.
            // Code that adds or removes channels works on this instance, and ObservableCollection
            // raises CollectionChanged for those edits.
            Channels = new ObservableCollection<GlyphProperties>();
        }

        /// <summary>
        /// Channels is an auto-property, so replacing the whole collection does not go through
        /// UpdateProperty. Only this class or a derived class can replace it, because of the
        /// protected setter.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<GlyphProperties> Channels { get; protected set; }

        /// <summary>
        /// Starts null because there is no initializer. Its key and value types match
        /// GlyphProperties.Index and ValueId.
        /// </summary>
        IReadOnlyDictionary<int, string> m_indexToValueId;
        /// <summary>
        /// Exposed as IReadOnlyDictionary, so callers cannot edit its entries through this
        /// property. Changing the mapping means assigning a whole new dictionary, which goes
        /// through UpdateProperty.
        /// </summary>
        [PresentationProperty]
        public IReadOnlyDictionary<int, string> IndexToValueId { get { return m_indexToValueId; } set { UpdateProperty(ref m_indexToValueId, value); } }
    }
    #endregion
}
