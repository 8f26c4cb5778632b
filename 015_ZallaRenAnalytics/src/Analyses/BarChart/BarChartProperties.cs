/*
 * Holds the settings of a bar chart analysis as properties, and most setters pass through the base
 * class's UpdateProperty. Plain fields back most of these properties. The column separator objects
 * are fixed at construction, while templates, rows and the channel collection can be replaced or
 * filled later. Width is stored twice: DisplayWidth in the unit the user picked, and MaxWidth in
 * pixels. The setters of DisplayWidth and SelectedChartUnit keep those two values in step.
 * StandardSizes is computed from the selected unit, so a unit change also raises a change for it
 * by name.
 */
using ZallaRen.Analytics.Document;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    /// <summary>
    /// Fills the base class's ten generic slots with concrete property types. The Template property
    /// below uses the template-typed counterparts of the same slots.
    /// </summary>
    public class BarChartProperties : BarChartTemplateProperties<
            MainTitleProperties, 
            SubtitleProperties, 
            CopyrightProperties, 
            FontProperties,
            BorderProperties,
            LocalizedFrequencyNameProperties,
            MagnitudeNameProperties,
            LegendProperties,
            GraphAreaProperties,
            AlternatingRowProperties>
    {
        /// <summary>
        /// Eight separate graph template slots, each exposed through its own GraphTemplate
        /// property. Nothing in this class ties their number to the channel count.
        /// </summary>
        GraphTemplateProperties m_graphTemplate1;
        GraphTemplateProperties m_graphTemplate2;
        GraphTemplateProperties m_graphTemplate3;
        GraphTemplateProperties m_graphTemplate4;
        GraphTemplateProperties m_graphTemplate5;
        GraphTemplateProperties m_graphTemplate6;
        GraphTemplateProperties m_graphTemplate7;
        GraphTemplateProperties m_graphTemplate8;
        /// <summary>
        /// Custom templates for text columns and graph columns, each replaceable through its own
        /// property.
        /// </summary>
        CustomColumnTemplateProperties m_customTextColumnTemplate;
        CustomColumnTemplateProperties m_customGraphColumnTemplate;
        /// <summary>
        /// Graph and text column templates share one generic shape: an axis template over grid
        /// lines, plus a grid line template.
        /// </summary>
        ColumnTemplateProperties<
            AxisTemplateProperties<GridLineTemplateProperties>,            
            GridLineTemplateProperties> m_graphColumnTemplate;
        ColumnTemplateProperties<
            AxisTemplateProperties<GridLineTemplateProperties>,
            GridLineTemplateProperties> m_textColumnTemplate;

        /// <summary>
        /// Start and end of the displayed range. Both are stored as given, and no ordering between
        /// them is enforced here.
        /// </summary>
        int m_actualDisplayRangeStart;
        int m_actualDisplayRangeEnd;
        /// <summary>
        /// The two lookups are set independently, and this class does not check that one is the
        /// inverse of the other.
        /// </summary>
        IReadOnlyDictionary<string, string> m_aliasToIdMap;
        IReadOnlyDictionary<string, string> m_idToAliasMap;
        RowsProperties m_rows;
        IExpressionContext m_headerDefaultExpressionContext;
        ValueLabels m_valueLabels;
        SeriesCalendar m_calendar;
        BarChartTemplateProperties<
            TitleTemplateProperties,
            SubtitleTemplateProperties,
            CopyrightTemplateProperties,
            FontTemplateProperties,
            BorderTemplateProperties,
            LocalizedFrequencyNameTemplateProperties,
            MagnitudeNameTemplateProperties,
            LegendTemplateProperties<BorderTemplateProperties, FontTemplateProperties>,
            GraphAreaTemplateProperties<BorderTemplateProperties, AlternatingRowTemplateProperties>,
            AlternatingRowTemplateProperties> m_template;
        bool m_useCustomLocaleName;
        bool m_useCustomDefaultFontFamily;
        /// <summary>
        /// New instances start marked as new, which matches the Default of true on the IsNew
        /// attribute.
        /// </summary>
        bool m_isNew = true;
        bool m_isReversed;
        /// <summary>
        /// m_maxWidth holds pixels, while m_displayWidth holds the same width in
        /// m_selectedChartUnit.
        /// </summary>
        double m_maxWidth;
        double m_displayWidth;
        WidthMode m_widthMode;
        /// <summary>
        /// Starting values for the header, footer and legend text. These are dynamic text
        /// expressions written in braces.
        /// </summary>
        string m_defaultHeaderText="{c AutomaticColumnTitle}";
        string m_defaultFooterText=string.Empty;
        string m_defaultLegendText="{s .GraphText}";

        /// <summary>
        /// Creates fresh separator objects and hands them to the protected constructor. A subclass
        /// can call that constructor with its own instances instead.
        /// </summary>
        public BarChartProperties()
            : this(new ColumnSeparatorProperties(), new ColumnSeparatorTemplateProperties())
        {
        }

        /// <summary>
        /// The chart size unit options that the UI can choose to display. At the moment, the backend chart unit options are
        /// pixels, millimeters and inches.
        /// </summary>
        public IEnumerable<ChartSizeUnit> UnitOptions { get; set; } = new ChartSizeUnit[] { ChartSizeUnit.Pixels, ChartSizeUnit.Millimeters, ChartSizeUnit.Inches };
        
        /// <summary>
        /// Preset widths for each unit. StandardSizes returns one of these arrays, chosen by
        /// SelectedChartUnit.
        /// </summary>
        private readonly IEnumerable<double> m_standardSizesPixel = new double[] { 200,500,1000,1500 };
        private readonly IEnumerable<double> m_standardSizesInch = new double[] { 2,4,8,10 };
        private readonly IEnumerable<double> m_standardSizesMillimeter = new double[] { 80,100,150,200 };
        private ChartSizeUnit m_selectedChartUnit;
        
        /// <summary>
        /// Creates the bar chart data object.
        /// </summary>        
        protected BarChartProperties(ColumnSeparatorProperties separator, ColumnSeparatorTemplateProperties separatorTemplate)
        {
            // Channels starts as an empty collection rather than null, so columns can be added
            // right away. Only this class or a subclass can replace the collection.
            Channels = new ObservableCollection<ColumnProperties>();

            // ColumnSeparator and ColumnSeparatorTemplate are get-only, so these assignments are
            // the only place they are set.
            ColumnSeparator = separator;
            ColumnSeparatorTemplate = separatorTemplate;

        }


        /// <summary>
        /// An auto-property with no UpdateProperty call, unlike the properties around it.
        /// </summary>
        [PresentationProperty]
        public bool SaveAllProperties { get; set; }

        [PresentationProperty]
        public int ActualDisplayRangeStart
        {
            get { return m_actualDisplayRangeStart; }
            set { UpdateProperty(ref m_actualDisplayRangeStart, value); }
        }

        [PresentationProperty]
        public int ActualDisplayRangeEnd
        {
            get { return m_actualDisplayRangeEnd; }
            set { UpdateProperty(ref m_actualDisplayRangeEnd, value); }
        }


        [PresentationProperty]
        public ValueLabels ValueLabels
        {
            get 
            { return m_valueLabels; }
            set
            {
                UpdateProperty(ref m_valueLabels, value);
            }
        }

        [PresentationProperty]
        public SeriesCalendar Calendar
        {
            get
            { return m_calendar; }
            set
            {
                UpdateProperty(ref m_calendar, value);
            }
        }
     
        [PresentationProperty]
        public IReadOnlyDictionary<string, string> AliasToIdMap
        {
            get { return m_aliasToIdMap; }
            set { UpdateProperty(ref m_aliasToIdMap, value); }
        }

        [PresentationProperty]
        public IReadOnlyDictionary<string, string> IdToAliasMap
        {
            get { return m_idToAliasMap; }
            set { UpdateProperty(ref m_idToAliasMap, value); }
        }

        [PresentationProperty]
        public IExpressionContext HeaderDefaultExpressionContext
        {
            get { return m_headerDefaultExpressionContext; }
            set { UpdateProperty(ref m_headerDefaultExpressionContext, value); }
        }


        [ManuscriptChannelsProperty]
        public ObservableCollection<ColumnProperties> Channels { get; protected set; }

        [ManuscriptProperty("New analysis", Default = true)]
        public bool IsNew
        {
            get { return m_isNew; }
            set { UpdateProperty(ref m_isNew, value); }
        }

        [ManuscriptProperty("Use custom default font family", Default = false, IsPinning = true)]
        public bool UseCustomDefaultFontFamily
        {
            get { return m_useCustomDefaultFontFamily; }
            set { UpdateProperty(ref m_useCustomDefaultFontFamily, value); }
        }

        [ManuscriptProperty("Use custom locale name", Default = false, IsPinning = true)]
        public bool UseCustomLocaleName
        {
            get { return m_useCustomLocaleName; }
            set { UpdateProperty(ref m_useCustomLocaleName, value); }
        }

        [ManuscriptProperty("Default header text", Default = "{c AutomaticColumnTitle}{s .DisplayUnit -pd \", \" -m}")]
        public string DefaultHeaderText
        {
            get { return m_defaultHeaderText; }
            set { UpdateProperty(ref m_defaultHeaderText, value); }
        }

        [ManuscriptProperty("Default footer text", Default = "")]
        public string DefaultFooterText
        {
            get { return m_defaultFooterText; }
            set { UpdateProperty(ref m_defaultFooterText, value); }
        }

        [ManuscriptProperty("Default legend text", Default = "{s .GraphText}")]
        public string DefaultLegendText
        {
            get { return m_defaultLegendText; }
            set { UpdateProperty(ref m_defaultLegendText, value); }
        }


        [ManuscriptNestedProperty]
        public RowsProperties Rows
        {
            get { return m_rows; }
            set { UpdateProperty(ref m_rows, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate1
        {
            get { return m_graphTemplate1; }
            set { UpdateProperty(ref m_graphTemplate1, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate2
        {
            get { return m_graphTemplate2; }
            set { UpdateProperty(ref m_graphTemplate2, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate3
        {
            get { return m_graphTemplate3; }
            set { UpdateProperty(ref m_graphTemplate3, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate4
        {
            get { return m_graphTemplate4; }
            set { UpdateProperty(ref m_graphTemplate4, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate5
        {
            get { return m_graphTemplate5; }
            set { UpdateProperty(ref m_graphTemplate5, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate6
        {
            get { return m_graphTemplate6; }
            set { UpdateProperty(ref m_graphTemplate6, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate7
        {
            get { return m_graphTemplate7; }
            set { UpdateProperty(ref m_graphTemplate7, value); }
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate8
        {
            get { return m_graphTemplate8; }
            set { UpdateProperty(ref m_graphTemplate8, value); }
        }
        
        [ManuscriptNestedProperty]
        public ColumnSeparatorProperties ColumnSeparator { get; }


        [ManuscriptNestedProperty]
        public BarChartTemplateProperties<
            TitleTemplateProperties,
            SubtitleTemplateProperties,
            CopyrightTemplateProperties,
            FontTemplateProperties,
            BorderTemplateProperties,
            LocalizedFrequencyNameTemplateProperties,
            MagnitudeNameTemplateProperties,
            LegendTemplateProperties<BorderTemplateProperties, FontTemplateProperties>,
            GraphAreaTemplateProperties<BorderTemplateProperties, AlternatingRowTemplateProperties>,
            AlternatingRowTemplateProperties> Template
        {
            get { return m_template; }
            set { UpdateProperty(ref m_template, value); }
        }

        [ManuscriptNestedProperty]
        public ColumnSeparatorTemplateProperties ColumnSeparatorTemplate { get; }

        [ManuscriptNestedProperty]
        public CustomColumnTemplateProperties CustomGraphColumnTemplate
        {
            get { return m_customGraphColumnTemplate; }
            set { UpdateProperty(ref m_customGraphColumnTemplate, value); }
        }

        [ManuscriptNestedProperty]
        public CustomColumnTemplateProperties CustomTextColumnTemplate
        {
            get { return m_customTextColumnTemplate; }
            set { UpdateProperty(ref m_customTextColumnTemplate, value); }
        }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties<AxisTemplateProperties<GridLineTemplateProperties>,            
            GridLineTemplateProperties> GraphColumnTemplate
        {
            get { return m_graphColumnTemplate; }
            set { UpdateProperty(ref m_graphColumnTemplate, value); }
        }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties<AxisTemplateProperties<GridLineTemplateProperties>,
            GridLineTemplateProperties> TextColumnTemplate
        {
            get { return m_textColumnTemplate; }
            set { UpdateProperty(ref m_textColumnTemplate, value); }
        }


        [ManuscriptProperty("Is reversed", Default = false)]
        public bool IsReversed
        {
            get { return m_isReversed; }
            set { UpdateProperty(ref m_isReversed, value); }
        }

        [ManuscriptProperty("Width mode", Default = WidthMode.Auto)]
        public WidthMode WidthMode
        {
            get { return m_widthMode; }
            set { UpdateProperty(ref m_widthMode, value); }
        }

        [ManuscriptProperty("Display width", Default = 200d)]
        public double DisplayWidth
        {
            get { return m_displayWidth; }
            set {
                    UpdateProperty(ref m_displayWidth, value);
                    // The new value is read as a width in the currently selected unit and
                    // converted to pixels, so each DisplayWidth change rewrites MaxWidth.
                    MaxWidth = ChartSizeUnitConverter.TransformUnitToPixel(value, m_selectedChartUnit);
                }
        }

        /// <summary>
        /// Setting MaxWidth directly leaves DisplayWidth as it is. Only a change of
        /// SelectedChartUnit recomputes DisplayWidth from MaxWidth.
        /// </summary>
        [ManuscriptProperty("Max width", Default = 200d)]
        public double MaxWidth
        {
            get { return m_maxWidth; }
            set { UpdateProperty(ref m_maxWidth, value); }
        }

        /// <summary>
        /// Any unit that no arm matches falls back to the pixel sizes. The result is the stored
        /// readonly array for that unit, not a new one.
        /// </summary>
        public IEnumerable<double> StandardSizes => 
            SelectedChartUnit switch
            {
                ChartSizeUnit.Pixels => m_standardSizesPixel,
                ChartSizeUnit.Inches => m_standardSizesInch,
                ChartSizeUnit.Millimeters => m_standardSizesMillimeter,
                _ => m_standardSizesPixel
            };

        /// <summary>
        /// This property was added as a native property to the bar chart. It is an option that the user can pick on the UI.
        /// </summary>
        [ManuscriptProperty("Unit", Default = ChartSizeUnit.Pixels)]
        public ChartSizeUnit SelectedChartUnit
        {
            get { return m_selectedChartUnit; }
            set
            {
                // The new unit is stored first, so the DisplayWidth setter below converts back to
                // pixels with the new unit rather than the old one.
                UpdateProperty(ref m_selectedChartUnit, value);
                // Example: with MaxWidth at 500 and a switch to Millimeters, DisplayWidth becomes
                // TransformPixelToUnit(500, Millimeters). Its setter then writes MaxWidth as
                // TransformUnitToPixel of that value in Millimeters, which gives 500 again when
                // the two conversions are inverses, so the pixel width is kept across unit
                // switches.
                DisplayWidth = ChartSizeUnitConverter.TransformPixelToUnit(MaxWidth, value);
                // StandardSizes has no backing field or setter, so its change is raised here by
                // name once the unit has changed.
                OnPropertyChanged(nameof(StandardSizes));
            }
        }

    }
}
