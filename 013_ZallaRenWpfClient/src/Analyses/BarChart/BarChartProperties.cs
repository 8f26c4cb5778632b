/*
 * Holds the settings of a bar chart analysis as change-notifying properties, and the class itself
 * implements IChartPresentation. Nearly every settable property writes through the inherited
 * UpdateProperty helper. The exceptions are SaveAllProperties, UnitOptions and Channels, which are
 * plain auto-properties, and the two separator objects, which are fixed at construction. The only
 * cross-property logic links SelectedChartUnit, DisplayWidth, MaxWidth and StandardSizes, so that
 * a width entered in the chosen unit is mirrored as a pixel width. Each string property ending in
 * Source is tied by its attribute to one target property.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Analyses.BarChart.FormatRules;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    [ManuscriptGenerator]
    public class BarChartProperties : BarChartTemplateProperties, IChartPresentation
    {
        /// <summary>
        /// The public parameterless constructor chains to the protected one with fresh separator
        /// and separator-template objects. Each instance therefore owns its own pair rather than
        /// sharing one.
        /// </summary>
        public BarChartProperties()
            : this(new ColumnSeparatorProperties(), new ColumnSeparatorTemplateProperties())
        {
        }

        /// <summary>
        /// These are the three units the width settings can be expressed in. StandardSizes has a
        /// case for each of them.
        /// </summary>
        public IEnumerable<ChartSizeUnit> UnitOptions { get; set; } = new[]
        {
            ChartSizeUnit.Pixel, ChartSizeUnit.Millimeter, ChartSizeUnit.Inch
        };

        /// <summary>
        /// These are the preset widths offered when the unit is Pixel. StandardSizes also falls
        /// back to this list for any unit value it does not name.
        /// </summary>
        private readonly IEnumerable<double> m_standardSizesPixel = new[]
        {
            200d, 500d, 1000d, 1500d
        };

        /// <summary>
        /// These are the preset widths offered when the unit is Inch, returned by StandardSizes.
        /// </summary>
        private readonly IEnumerable<double> m_standardSizesInch = new[]
        {
            2d, 4d, 8d, 10d
        };

        /// <summary>
        /// These are the preset widths offered when the unit is Millimeter, returned by
        /// StandardSizes.
        /// </summary>
        private readonly IEnumerable<double> m_standardSizesMillimeter = new[]
        {
            80d, 100d, 150d, 200d
        };

        /// <summary>
        /// Backing fields for GraphTemplate1 to GraphTemplate8. They are written only through those
        /// properties, so every change raises a notification.
        /// </summary>
        private GraphTemplateProperties m_graphTemplate1;
        private GraphTemplateProperties m_graphTemplate2;
        private GraphTemplateProperties m_graphTemplate3;
        private GraphTemplateProperties m_graphTemplate4;
        private GraphTemplateProperties m_graphTemplate5;
        private GraphTemplateProperties m_graphTemplate6;
        private GraphTemplateProperties m_graphTemplate7;
        private GraphTemplateProperties m_graphTemplate8;
        /// <summary>
        /// Backing fields for the six column template properties: custom, plain, text, graph and
        /// symbol variants.
        /// </summary>
        private ColumnTemplateProperties m_customTextColumnTemplate;
        private ColumnTemplateProperties m_customGraphColumnTemplate;
        private ColumnTemplateProperties m_customSymbolColumnTemplate;
        private ColumnTemplateProperties m_textColumnTemplate;
        private ColumnTemplateProperties m_graphColumnTemplate;
        private ColumnTemplateProperties m_symbolColumnTemplate;

        /// <summary>
        /// This is an auto-property, so unlike its neighbours, setting it raises no change
        /// notification.
        /// </summary>
        [PresentationProperty]
        public bool SaveAllProperties { get; set; }

        private int m_actualDisplayRangeStart;

        /// <summary>
        /// Marks the start of the displayed range. Nothing here checks it against
        /// ActualDisplayRangeEnd, so callers must keep the two in order.
        /// </summary>
        [PresentationProperty]
        public int ActualDisplayRangeStart
        {
            get => m_actualDisplayRangeStart;
            set => UpdateProperty(ref m_actualDisplayRangeStart, value);
        }

        private int m_actualDisplayRangeEnd;

        [PresentationProperty]
        public int ActualDisplayRangeEnd
        {
            get => m_actualDisplayRangeEnd;
            set => UpdateProperty(ref m_actualDisplayRangeEnd, value);
        }

        [PresentationProperty]
        public ValueLabels ValueLabels
        {
            get => m_valueLabels;
            set => UpdateProperty(ref m_valueLabels, value);
        }

        [PresentationProperty]
        public SeriesCalendar Calendar
        {
            get => m_calendar;
            set => UpdateProperty(ref m_calendar, value);
        }

        /// <summary>
        /// AliasToIdMap and IdToAliasMap are stored independently. Setting one does not rebuild or
        /// check the other, so a caller that changes one must set the other too.
        /// </summary>
        private IReadOnlyDictionary<string, string> m_aliasToIdMap;

        [PresentationProperty]
        public IReadOnlyDictionary<string, string> AliasToIdMap
        {
            get => m_aliasToIdMap;
            set => UpdateProperty(ref m_aliasToIdMap, value);
        }

        private IReadOnlyDictionary<string, string> m_idToAliasMap;

        [PresentationProperty]
        public IReadOnlyDictionary<string, string> IdToAliasMap
        {
            get => m_idToAliasMap;
            set => UpdateProperty(ref m_idToAliasMap, value);
        }

        private RowsProperties m_rows;

        private IExpressionContext m_headerDefaultExpressionContext;

        [PresentationProperty]
        public IExpressionContext HeaderDefaultExpressionContext
        {
            get => m_headerDefaultExpressionContext;
            set => UpdateProperty(ref m_headerDefaultExpressionContext, value);
        }

        /// <summary>
        /// Starts as an empty collection created in the constructor. Only this class or subclasses
        /// can replace the instance, but anyone holding it can add or remove columns.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<ColumnProperties> Channels { get; protected set; }

        private bool m_isNew = true;

        [ManuscriptProperty("New analysis", Default = true)]
        public bool IsNew
        {
            get => m_isNew;
            set => UpdateProperty(ref m_isNew, value);
        }

        /// <summary>
        /// The field starts with only the column-title part of the text. The attribute's Default
        /// also appends a display-unit expression, so a new instance and the declared default do
        /// not hold the same string.
        /// </summary>
        private string m_defaultHeaderText = "{c AutomaticColumnTitle}";

        [ManuscriptProperty("Default header text", Default =
            "{c AutomaticColumnTitle}" + "{s .DisplayUnit -pd \", \" -m}")]
        public string DefaultHeaderText
        {
            get => m_defaultHeaderText;
            set => UpdateProperty(ref m_defaultHeaderText, value);
        }

        /// <summary>
        /// Starts as an empty string rather than null, matching the attribute's Default.
        /// </summary>
        private string m_defaultFooterText = string.Empty;

        [ManuscriptProperty("Default footer text", Default = "")]
        public string DefaultFooterText
        {
            get => m_defaultFooterText;
            set => UpdateProperty(ref m_defaultFooterText, value);
        }

        private string m_defaultCellText = "{s .Value}";

        [ManuscriptProperty("Default cell text", Default = "{s .Value}")]
        public string DefaultCellText
        {
            get => m_defaultCellText;
            set => UpdateProperty(ref m_defaultCellText, value);
        }

        private string m_defaultLegendText = "{s .GraphText}";

        [ManuscriptProperty("Default legend text", Default = "{s .GraphText}")]
        public string DefaultLegendText
        {
            get => m_defaultLegendText;
            set => UpdateProperty(ref m_defaultLegendText, value);
        }

        /// <summary>
        /// Rows and the templates below are nested property objects. Replacing one swaps the whole
        /// object through UpdateProperty, while edits inside it are reported by the nested object
        /// itself, if at all.
        /// </summary>
        [ManuscriptNestedProperty]
        public RowsProperties Rows
        {
            get => m_rows;
            set => UpdateProperty(ref m_rows, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate1
        {
            get => m_graphTemplate1;
            set => UpdateProperty(ref m_graphTemplate1, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate2
        {
            get => m_graphTemplate2;
            set => UpdateProperty(ref m_graphTemplate2, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate3
        {
            get => m_graphTemplate3;
            set => UpdateProperty(ref m_graphTemplate3, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate4
        {
            get => m_graphTemplate4;
            set => UpdateProperty(ref m_graphTemplate4, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate5
        {
            get => m_graphTemplate5;
            set => UpdateProperty(ref m_graphTemplate5, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate6
        {
            get => m_graphTemplate6;
            set => UpdateProperty(ref m_graphTemplate6, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate7
        {
            get => m_graphTemplate7;
            set => UpdateProperty(ref m_graphTemplate7, value);
        }

        [ManuscriptNestedProperty]
        public GraphTemplateProperties GraphTemplate8
        {
            get => m_graphTemplate8;
            set => UpdateProperty(ref m_graphTemplate8, value);
        }

        /// <summary>
        /// This is a get-only property assigned once in the protected constructor, so the separator
        /// object cannot be replaced after construction.
        /// </summary>
        [ManuscriptNestedProperty] public ColumnSeparatorProperties ColumnSeparator { get; }

        private BarChartTemplateProperties m_template;

        /// <summary>
        /// This holds a separate BarChartTemplateProperties instance, even though this class also
        /// derives from BarChartTemplateProperties.
        /// </summary>
        [ManuscriptNestedProperty]
        public BarChartTemplateProperties Template
        {
            get => m_template;
            set => UpdateProperty(ref m_template, value);
        }

        /// <summary>
        /// Like ColumnSeparator, this is fixed at construction and cannot be replaced afterwards.
        /// </summary>
        [ManuscriptNestedProperty] public ColumnSeparatorTemplateProperties ColumnSeparatorTemplate { get; }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties CustomGraphColumnTemplate
        {
            get => m_customGraphColumnTemplate;
            set => UpdateProperty(ref m_customGraphColumnTemplate, value);
        }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties CustomTextColumnTemplate
        {
            get => m_customTextColumnTemplate;
            set => UpdateProperty(ref m_customTextColumnTemplate, value);
        }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties CustomSymbolColumnTemplate
        {
            get => m_customSymbolColumnTemplate;
            set => UpdateProperty(ref m_customSymbolColumnTemplate, value);
        }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties GraphColumnTemplate
        {
            get => m_graphColumnTemplate;
            set => UpdateProperty(ref m_graphColumnTemplate, value);
        }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties TextColumnTemplate
        {
            get => m_textColumnTemplate;
            set => UpdateProperty(ref m_textColumnTemplate, value);
        }

        [ManuscriptNestedProperty]
        public ColumnTemplateProperties SymbolColumnTemplate
        {
            get => m_symbolColumnTemplate;
            set => UpdateProperty(ref m_symbolColumnTemplate, value);
        }

        private bool m_isReversed;

        [ManuscriptProperty("Is reversed", Default = false)]
        public bool IsReversed
        {
            get => m_isReversed;
            set => UpdateProperty(ref m_isReversed, value);
        }

        /// <summary>
        /// m_displayWidth holds the width in the currently selected unit, and m_maxWidth holds the
        /// same width converted to pixels. The DisplayWidth and SelectedChartUnit setters keep the
        /// two in step.
        /// </summary>
        private double m_maxWidth;
        private double m_displayWidth;

        private WidthMode m_widthMode;

        [ManuscriptProperty("Width mode", Default = WidthMode.Auto)]
        public WidthMode WidthMode
        {
            get => m_widthMode;
            set => UpdateProperty(ref m_widthMode, value);
        }

        /// <summary>
        /// This width is expressed in SelectedChartUnit.
        /// </summary>
        [ManuscriptProperty("Display width", Default = 200d)]
        public double DisplayWidth
        {
            get => m_displayWidth;
            set
            {
                // The field is updated first, and then MaxWidth is recomputed from the new value
                // in the current unit. MaxWidth is reassigned even when UpdateProperty finds no
                // change, which keeps the pixel width derived from the display width after any
                // write.
                UpdateProperty(ref m_displayWidth, value);
                MaxWidth = ChartSizeUnitConverter.TransformUnitToPixel(value, m_selectedChartUnit);
            }
        }

        /// <summary>
        /// This is the pixel width. Setting it directly does not update DisplayWidth, so the two
        /// can disagree until the next DisplayWidth or SelectedChartUnit write.
        /// </summary>
        [ManuscriptProperty("Max width", Default = 200d)]
        public double MaxWidth
        {
            get => m_maxWidth;
            set => UpdateProperty(ref m_maxWidth, value);
        }

        /// <summary>
        /// This is computed on every read from SelectedChartUnit and has no setter. Bindings learn
        /// of changes only through the notification raised in the SelectedChartUnit setter.
        /// </summary>
        public IEnumerable<double> StandardSizes
        {
            get
            {
                switch (SelectedChartUnit)
                {
                    case ChartSizeUnit.Pixel:
                        return m_standardSizesPixel;
                    case ChartSizeUnit.Inch:
                        return m_standardSizesInch;
                    case ChartSizeUnit.Millimeter:
                        return m_standardSizesMillimeter;
                    // Any unit value without its own case falls back to the pixel list, so the
                    // getter never returns null.
                    default:
                        return m_standardSizesPixel;
                }
            }
        }

        private ChartSizeUnit m_selectedChartUnit;

        [ManuscriptProperty("Unit", Default = ChartSizeUnit.Pixel)]
        public ChartSizeUnit SelectedChartUnit
        {
            get => m_selectedChartUnit;
            set
            {
                // The conversion runs only when UpdateProperty returns true for the unit change.
                // The field already holds the new unit at this point, so the nested DisplayWidth
                // write converts back to pixels using the new unit. For example, when switching
                // from Pixel to Inch with MaxWidth 500, DisplayWidth becomes the inch equivalent
                // of 500 pixels. MaxWidth is then reset from that inch value rather than kept as
                // 500.
                if (UpdateProperty(ref m_selectedChartUnit, value))
                {
                    DisplayWidth = ChartSizeUnitConverter.TransformPixelToUnit(MaxWidth, value);
                }

                // This is raised on every set, changed or not, so the preset list shown for the
                // unit is refreshed.
                OnPropertyChanged(nameof(StandardSizes));
            }
        }

        /// <summary>
        /// The property is declared before its backing field. C# allows this, and it changes no
        /// behaviour.
        /// </summary>
        [ManuscriptNestedProperty]
        public FormatRulesProperties FormattingRules
        {
            get => m_formattingRules;
            set => UpdateProperty(ref m_formattingRules, value);
        }

        private FormatRulesProperties m_formattingRules;

        /// <summary>
        /// Each Source string is linked by its attribute's VariableTargets to the property it
        /// stands for: this one to IsNew, and the following ones to their named targets. Here the
        /// string is only stored. Setting a source does not change its target.
        /// </summary>
        private string m_isNewSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsNew) })]
        public string IsNewSource
        {
            get => m_isNewSource;
            set => UpdateProperty(ref m_isNewSource, value);
        }

        private string m_defaultHeaderTextSource;

        [ManuscriptProperty("Variable source", IsSource = true,
            VariableTargets = new[] { nameof(DefaultHeaderText) })]
        public string DefaultHeaderTextSource
        {
            get => m_defaultHeaderTextSource;
            set => UpdateProperty(ref m_defaultHeaderTextSource, value);
        }

        private string m_defaultFooterTextSource;

        [ManuscriptProperty("Variable source", IsSource = true,
            VariableTargets = new[] { nameof(DefaultFooterText) })]
        public string DefaultFooterTextSource
        {
            get => m_defaultFooterTextSource;
            set => UpdateProperty(ref m_defaultFooterTextSource, value);
        }

        private string m_defaultCellTextSource;

        [ManuscriptProperty("Variable source", IsSource = true,
            VariableTargets = new[] { nameof(DefaultCellText) })]
        public string DefaultCellTextSource
        {
            get => m_defaultCellTextSource;
            set => UpdateProperty(ref m_defaultCellTextSource, value);
        }

        private string m_defaultLegendTextSource;

        [ManuscriptProperty("Variable source", IsSource = true,
            VariableTargets = new[] { nameof(DefaultLegendText) })]
        public string DefaultLegendTextSource
        {
            get => m_defaultLegendTextSource;
            set => UpdateProperty(ref m_defaultLegendTextSource, value);
        }

        private string m_isReversedSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed) })]
        public string IsReversedSource
        {
            get => m_isReversedSource;
            set => UpdateProperty(ref m_isReversedSource, value);
        }

        private string m_widthModeSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(WidthMode) })]
        public string WidthModeSource
        {
            get => m_widthModeSource;
            set => UpdateProperty(ref m_widthModeSource, value);
        }

        private string m_displayWidthSource;

        /// <summary>
        /// Note that a source can be attached to both DisplayWidth and MaxWidth. A value that
        /// reaches DisplayWidth through its setter also overwrites MaxWidth.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DisplayWidth) })]
        public string DisplayWidthSource
        {
            get => m_displayWidthSource;
            set => UpdateProperty(ref m_displayWidthSource, value);
        }

        private string m_maxWidthSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MaxWidth) })]
        public string MaxWidthSource
        {
            get => m_maxWidthSource;
            set => UpdateProperty(ref m_maxWidthSource, value);
        }

        private string m_selectedChartUnitSource;

        /// <summary>
        /// If a source drives the unit through the SelectedChartUnit setter, it triggers the same
        /// width conversion as a manual unit change.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SelectedChartUnit) })]
        public string SelectedChartUnitSource
        {
            get => m_selectedChartUnitSource;
            set => UpdateProperty(ref m_selectedChartUnitSource, value);
        }

        private ValueLabels m_valueLabels;

        /// <summary>
        /// Subclasses use this constructor to supply their own separator objects. Channels is
        /// created here, so it is never null after construction.
        /// </summary>
        protected BarChartProperties(ColumnSeparatorProperties separator,
            ColumnSeparatorTemplateProperties separatorTemplate)
        {
            Channels = new ObservableCollection<ColumnProperties>();
            ColumnSeparator = separator;
            ColumnSeparatorTemplate = separatorTemplate;
        }

        /// <summary>
        /// This is the backing field for Calendar. It is declared after the constructor, which
        /// changes no behaviour.
        /// </summary>
        private SeriesCalendar m_calendar;
    }
}
