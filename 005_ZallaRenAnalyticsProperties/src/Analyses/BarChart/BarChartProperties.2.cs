/*
 * Holds the saved and display-time settings of a bar chart analysis, and moves them between a
 * property store, document variables and other instances. The static constructor registers
 * ApplyVariablesGenerated. That method resolves "Variable\\" source strings against document
 * variables and writes the results back into the store. LoadRecordFromStoreGenerated reads the
 * store into this instance, falls back to defaults, and reconciles the Channels list by id.
 * ApplyTo copies values and nested objects onto another BarChartProperties, subject to an optional
 * filter. DisplayWidth, MaxWidth and SelectedChartUnit update each other through their setters, so
 * the order in which they are assigned changes the result.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;

using CommunityToolkit.Mvvm.ComponentModel;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart;

/// <summary>
/// Provides additional properties for particular presentation options of the BarChart analysis.
/// </summary>
[ManuscriptGenerator]
[CLSCompliant(false)]
public partial class BarChartProperties : BarChartTemplateProperties, IChartPresentation
{
    /// <summary>
    /// Eight separate, nullable graph template slots. Each is loaded, copied and variable-resolved
    /// on its own. ApplyTo throws for any slot that is still null when the filter lets that slot
    /// through, so a source passed with no filter needs all eight set.
    /// </summary>
    private GraphTemplateProperties? m_graphTemplate1;
    private GraphTemplateProperties? m_graphTemplate2;
    private GraphTemplateProperties? m_graphTemplate3;
    private GraphTemplateProperties? m_graphTemplate4;
    private GraphTemplateProperties? m_graphTemplate5;
    private GraphTemplateProperties? m_graphTemplate6;
    private GraphTemplateProperties? m_graphTemplate7;
    private GraphTemplateProperties? m_graphTemplate8;

    /// <summary>
    /// The three Custom* templates and the three plain column templates are separate nested objects
    /// of the same type. None of the code here copies values between them; each travels through the
    /// store and ApplyTo under its own name.
    /// </summary>
    private ColumnTemplateProperties? m_customTextColumnTemplate;
    private ColumnTemplateProperties? m_customGraphColumnTemplate;
    private ColumnTemplateProperties? m_customSymbolColumnTemplate;
    private ColumnTemplateProperties? m_textColumnTemplate;
    private ColumnTemplateProperties? m_graphColumnTemplate;
    private ColumnTemplateProperties? m_symbolColumnTemplate;
    /// <summary>
    /// The display range bounds are plain ints. Nothing here checks that start is at most end, or
    /// that either bound is inside the chart's data. They are copied as they are in ApplyTo and are
    /// not read from the store in LoadRecordFromStoreGenerated.
    /// </summary>
    private int m_actualDisplayRangeStart;
    private int m_actualDisplayRangeEnd;
    /// <summary>
    /// Starts as true. This matches the attribute default and the hard-coded fallback in
    /// LoadRecordFromStoreGenerated, so a record with no stored value behaves like a fresh
    /// instance.
    /// </summary>
    private bool m_isNew = true;
    /// <summary>
    /// The two maps are independent properties. Nothing here keeps IdToAliasMap the inverse of
    /// AliasToIdMap; callers that set one must set the other to match.
    /// </summary>
    private IReadOnlyDictionary<string, string>? m_aliasToIdMap;
    private IReadOnlyDictionary<string, string>? m_idToAliasMap;
    /// <summary>
    /// Null until assigned or until LoadRecordFromStoreGenerated gets one from the record factory.
    /// ApplyTo throws if this is still null when its filter includes Rows.
    /// </summary>
    private RowsProperties? m_rows;
    /// <summary>
    /// Excluded from System.Text.Json serialization by the JsonIgnore on its property. It is still
    /// copied by ApplyTo, so it passes between live instances but is not written to JSON.
    /// </summary>
    private IExpressionContextData? m_headerDefaultExpressionContext;
    /// <summary>
    /// The null-forgiving initializer means ValueLabels and Calendar return null until something
    /// assigns them, even though their types are non-nullable. Neither constructor shown assigns
    /// them.
    /// </summary>
    private ValueLabels m_valueLabels = null!;
    private SeriesCalendar m_calendar = null!;
    /// <summary>
    /// These initializers only cover the time between construction and the first load.
    /// LoadRecordFromStoreGenerated assigns each default text again from the store, from
    /// IPropertyDefault, or from its own literal fallback.
    /// </summary>
    private string m_defaultHeaderText = "{c AutomaticColumnTitle}";
    private string m_defaultFooterText = String.Empty;
    private string m_defaultLegendText = "{s .GraphText}";
    private string m_defaultCellText = "{s .Value}";
    /// <summary>
    /// A nested template of this class's own base type. It holds the template the analysis was
    /// created from, separate from the template-level values this instance inherits.
    /// </summary>
    private BarChartTemplateProperties? m_template;
    private bool m_isReversed;
    /// <summary>
    /// MaxWidth is kept in pixels. DisplayWidth is kept in SelectedChartUnit. The DisplayWidth
    /// setter turns its value into pixels for MaxWidth, and the unit setter turns MaxWidth back
    /// into the new unit.
    /// </summary>
    private double m_maxWidth;
    private double m_displayWidth;
    /// <summary>
    /// Default enum value until load. LoadRecordFromStoreGenerated falls back to WidthMode.Auto
    /// when the store and IPropertyDefault provide nothing.
    /// </summary>
    private WidthMode m_widthMode;
    /// <summary>
    /// Left at the enum's default value by construction. Load sets it, with ChartSizeUnit.Pixel as
    /// the fallback. The DisplayWidth setter reads this field directly, so the unit in effect at
    /// that moment decides the pixel conversion.
    /// </summary>
    private ChartSizeUnit m_selectedChartUnit;
    /// <summary>
    /// Fixed lists of preset widths, one per unit. StandardSizes picks one by SelectedChartUnit.
    /// They are readonly references and are never changed here.
    /// </summary>
    private readonly IEnumerable<double> m_standardSizesPixel = new[]
    {
        200.0, 500.0, 1000.0, 1500.0
    };
    private readonly IEnumerable<double> m_standardSizesInch = new[]
    {
        2.0, 4.0, 8.0, 10.0
    };
    private readonly IEnumerable<double> m_standardSizesMillimeter = new[]
    {
        80.0, 100.0, 150.0, 200.0
    };
    /// <summary>
    /// Nested formatting rules. Like the other nullable nested objects, they are created through
    /// the record factory on load when missing, and ApplyTo requires them when its filter includes
    /// them.
    /// </summary>
    private FormatRulesProperties? m_formattingRules;
    /// <summary>
    /// Raw source strings, one per variable-bindable property. A value that starts with
    /// "Variable\\" is used as a key into the document variables by ApplyVariablesGenerated. Any
    /// other value, or null, leaves the bound property alone.
    /// </summary>
    private string? m_isNewSource;
    private string? m_defaultHeaderTextSource;
    private string? m_defaultFooterTextSource;
    private string? m_defaultCellTextSource;
    private string? m_includeNewSeriesByDefaultSource;
    private string? m_defaultLegendTextSource;
    private string? m_isReversedSource;
    private string? m_widthModeSource;
    private string? m_displayWidthSource;
    private string? m_maxWidthSource;
    private string? m_selectedChartUnitSource;

    /// <summary>
    /// Defines the chart size units.
    /// </summary>
#pragma warning disable CA2227
    public IEnumerable<ChartSizeUnit> UnitOptions { get; set; } = new[] { ChartSizeUnit.Pixel, ChartSizeUnit.Millimeter, ChartSizeUnit.Inch };
#pragma warning restore CA2227

    /// <summary>
    /// Registers the variable handler for this type once, before the first instance is built or a
    /// static member is used. ManuscriptUtilities can then resolve variables for stores of this
    /// type without an instance.
    /// </summary>
    static BarChartProperties()
    {
        ManuscriptUtilities.RegisterApplyVariables<BarChartProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Creates a new instance of this class without setting default values.
    /// </summary>
    public BarChartProperties() : this(new(), new())
    {
    }

    /// <summary>
    /// Creates a new instance of this class without setting default values.
    /// </summary>
    protected BarChartProperties(ColumnSeparatorProperties separator, ColumnSeparatorTemplateProperties separatorTemplate)
    {
        // These two nested objects have no setter, so the constructor is the only place they are
        // chosen. ApplyTo and LoadRecordFromStoreGenerated fill them in place and throw or skip if
        // they are null.
        ColumnSeparator = separator;
        ColumnSeparatorTemplate = separatorTemplate;
    }

    /// <summary>
    /// The activated variables of the analysis.
    /// </summary>
    [ManuscriptNestedProperty]
    public NestedItems<ActivatableVariable> ActivatedVariableIds { get; } = new();

    /// <summary>
    /// The columns of the chart.
    /// </summary>
    [ManuscriptChannelsProperty]
    public ObservableCollection<ColumnProperties> Channels { get; protected init; } = new();

    /// <summary>
    /// A flag that indicates whether the saved properties shall not be reduced to the neccessary ones (e.g. when switching
    /// from designer or template installer to password version).
    /// </summary>
    [PresentationProperty]
    public bool SaveAllProperties { get; set; }

    /// <summary>
    /// The start of the displayed chart range.
    /// </summary>
    [PresentationProperty]
    public int ActualDisplayRangeStart
    {
        // Raises change notification through UpdateProperty. No bounds check is applied against
        // ActualDisplayRangeEnd.
        get => m_actualDisplayRangeStart;
        set => UpdateProperty(ref m_actualDisplayRangeStart, value);
    }

    /// <summary>
    /// The end of the displayed chart range.
    /// </summary>
    [PresentationProperty]
    public int ActualDisplayRangeEnd
    {
        // Paired with ActualDisplayRangeStart. The two are set separately, so an observer can
        // briefly see a start past the end while both change.
        get => m_actualDisplayRangeEnd;
        set => UpdateProperty(ref m_actualDisplayRangeEnd, value);
    }

    /// <summary>
    /// The definition of value labels used for series on the value axis.
    /// </summary>
    [PresentationProperty]
    public ValueLabels ValueLabels
    {
        // Not loaded from the store in LoadRecordFromStoreGenerated. It is only copied in ApplyTo,
        // where the target receives the same object reference as the source.
        get => m_valueLabels;
        set => UpdateProperty(ref m_valueLabels, value);
    }

    /// <summary>
    /// The calendar used for rendering dates in values and labels.
    /// </summary>
    [PresentationProperty]
    public SeriesCalendar Calendar
    {
        // Like ValueLabels, it is only moved by ApplyTo and stays null on a freshly loaded
        // instance unless assigned elsewhere.
        get => m_calendar;
        set => UpdateProperty(ref m_calendar, value);
    }

    /// <summary>
    /// Maps aliases to ids.
    /// </summary>
    [PresentationProperty]
    public IReadOnlyDictionary<string, string>? AliasToIdMap
    {
        // ApplyTo assigns this map to the target as the same reference. Replacing the map here
        // does not update IdToAliasMap.
        get => m_aliasToIdMap;
        set => UpdateProperty(ref m_aliasToIdMap, value);
    }

    /// <summary>
    /// Maps ids to aliases.
    /// </summary>
    [PresentationProperty]
    public IReadOnlyDictionary<string, string>? IdToAliasMap
    {
        // Kept separate from AliasToIdMap; see the note on its field about keeping both maps
        // consistent.
        get => m_idToAliasMap;
        set => UpdateProperty(ref m_idToAliasMap, value);
    }

    /// <summary>
    /// Expression context data with the metrics of the chart.
    /// </summary>
    [JsonIgnore]
    [PresentationProperty]
    public IExpressionContextData? HeaderDefaultExpressionContext
    {
        // Has no store counterpart, so it is only passed on through ApplyTo.
        get => m_headerDefaultExpressionContext;
        set => UpdateProperty(ref m_headerDefaultExpressionContext, value);
    }

    /// <summary>
    /// True if this analysis is new
    /// </summary>
    [ManuscriptProperty("New analysis", Default = true)]
    public bool IsNew
    {
        // On load, a stored value wins. If there is none, the IPropertyDefault value is used, and
        // then true. IsNewSource can override the stored value through ApplyVariablesGenerated
        // before loading.
        get => m_isNew;
        set => UpdateProperty(ref m_isNew, value);
    }

    /// <summary>
    /// The default header text of a new column.
    /// </summary>
    [ManuscriptProperty("Default header text", Default = "{c AutomaticColumnTitle}{s .DisplayUnit -pd \", \" -m}")]
    public string DefaultHeaderText
    {
        // On load this falls back to a longer literal than the field initializer. An instance that
        // was loaded without a stored value therefore differs from one that was only constructed.
        get => m_defaultHeaderText;
        set => UpdateProperty(ref m_defaultHeaderText, value);
    }

    /// <summary>
    /// The default footer text of a new column.
    /// </summary>
    [ManuscriptProperty("Default footer text", Default = "")]
    public string DefaultFooterText
    {
        // The empty-string fallback means new columns get no footer unless a stored value, a
        // default provider or DefaultFooterTextSource supplies one.
        get => m_defaultFooterText;
        set => UpdateProperty(ref m_defaultFooterText, value);
    }

    /// <summary>
    /// The default cell text of a new column.
    /// </summary>
    [ManuscriptProperty("Default cell text", Default = "{s .Value}")]
    public string DefaultCellText
    {
        // Can be replaced by a document variable through DefaultCellTextSource.
        // ApplyVariablesGenerated converts the variable's value to string before storing it.
        get => m_defaultCellText;
        set => UpdateProperty(ref m_defaultCellText, value);
    }

    /// <summary>
    /// Defines whether or not to add new series to every column by default.
    /// </summary>
    [ObservableProperty]
    [ManuscriptProperty("IncludeNewSeriesByDefault", Default = true)]
    public partial bool IncludeNewSeriesByDefault { get; set; }

    /// <summary>
    /// The default legend text of a new column.
    /// </summary>
    [ManuscriptProperty("Default legend text", Default = "{s .GraphText}")]
    public string DefaultLegendText
    {
        // The same fallback chain as the other default texts: store, then IPropertyDefault, then
        // the literal in LoadRecordFromStoreGenerated.
        get => m_defaultLegendText;
        set => UpdateProperty(ref m_defaultLegendText, value);
    }

    /// <summary>
    /// List of chart rows
    /// </summary>
    [ManuscriptNestedProperty]
    public RowsProperties? Rows
    {
        // A nested object. On load an existing instance is refilled in place; if it is null, the
        // record factory creates one and it is assigned here.
        get => m_rows;
        set => UpdateProperty(ref m_rows, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate1
    {
        // The eight graph template properties follow the same rules: set through UpdateProperty,
        // loaded in place or created by the factory, and required in ApplyTo when the filter
        // passes them.
        get => m_graphTemplate1;
        set => UpdateProperty(ref m_graphTemplate1, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate2
    {
        get => m_graphTemplate2;
        set => UpdateProperty(ref m_graphTemplate2, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate3
    {
        get => m_graphTemplate3;
        set => UpdateProperty(ref m_graphTemplate3, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate4
    {
        get => m_graphTemplate4;
        set => UpdateProperty(ref m_graphTemplate4, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate5
    {
        get => m_graphTemplate5;
        set => UpdateProperty(ref m_graphTemplate5, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate6
    {
        get => m_graphTemplate6;
        set => UpdateProperty(ref m_graphTemplate6, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate7
    {
        get => m_graphTemplate7;
        set => UpdateProperty(ref m_graphTemplate7, value);
    }

    /// <summary>
    /// Optional graph template
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphTemplateProperties? GraphTemplate8
    {
        get => m_graphTemplate8;
        set => UpdateProperty(ref m_graphTemplate8, value);
    }

    /// <summary>
    /// The separator line between the channel cells.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnSeparatorProperties ColumnSeparator { get; }

    /// <summary>
    /// Used analysis template
    /// </summary>
    [ManuscriptNestedProperty]
    public BarChartTemplateProperties? Template
    {
        // Loaded, created and copied like the other nullable nested objects. Its variables are
        // resolved with the BarChartTemplateProperties rules.
        get => m_template;
        set => UpdateProperty(ref m_template, value);
    }

    /// <summary>
    /// The separator line between the channel cells.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnSeparatorTemplateProperties ColumnSeparatorTemplate { get; }

    /// <summary>
    /// A column template for the graph column, here to save customized properties.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnTemplateProperties? CustomGraphColumnTemplate
    {
        // Holds user changes to the graph column template apart from GraphColumnTemplate, so the
        // two can be loaded and copied independently.
        get => m_customGraphColumnTemplate;
        set => UpdateProperty(ref m_customGraphColumnTemplate, value);
    }

    /// <summary>
    /// A column template for the text column, here to save customized properties.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnTemplateProperties? CustomTextColumnTemplate
    {
        get => m_customTextColumnTemplate;
        set => UpdateProperty(ref m_customTextColumnTemplate, value);
    }

    /// <summary>
    /// A column template for the symbol column, here to save customized properties.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnTemplateProperties? CustomSymbolColumnTemplate
    {
        get => m_customSymbolColumnTemplate;
        set => UpdateProperty(ref m_customSymbolColumnTemplate, value);
    }

    /// <summary>
    /// The column template for the graph columns.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnTemplateProperties? GraphColumnTemplate
    {
        // Variables for all six column templates are applied with the ColumnTemplateProperties
        // rules in ApplyVariablesGenerated.
        get => m_graphColumnTemplate;
        set => UpdateProperty(ref m_graphColumnTemplate, value);
    }

    /// <summary>
    /// The column template for the text columns.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnTemplateProperties? TextColumnTemplate
    {
        get => m_textColumnTemplate;
        set => UpdateProperty(ref m_textColumnTemplate, value);
    }

    /// <summary>
    /// The column template for the symbol columns.
    /// </summary>
    [ManuscriptNestedProperty]
    public ColumnTemplateProperties? SymbolColumnTemplate
    {
        get => m_symbolColumnTemplate;
        set => UpdateProperty(ref m_symbolColumnTemplate, value);
    }

    /// <summary>
    /// IsReversed.
    /// </summary>
    [ManuscriptProperty("Is reversed", Default = false)]
    public bool IsReversed
    {
        // A false fallback on load. Every assignment elsewhere in the class goes through this. so
        // the inherited member is not the one used.
        get => m_isReversed;
        set => UpdateProperty(ref m_isReversed, value);
    }

    /// <summary>
    /// The chart width definition mode.
    /// </summary>
    [ManuscriptProperty("Width mode", Default = WidthMode.Auto)]
    public WidthMode WidthMode
    {
        // Read together with DisplayWidth and MaxWidth by the chart layout. Nothing here changes
        // either width when the mode changes.
        get => m_widthMode;
        set => UpdateProperty(ref m_widthMode, value);
    }

    /// <summary>
    /// The width that is disaplyed for width mode 'Chart' and 'MaxWidth' for width mode 'Auto'
    /// </summary>
    [ManuscriptProperty("Display width", Default = 200.0)]
    public double DisplayWidth
    {
        // The setter stores the value in the current unit and then sets MaxWidth to that value in
        // pixels, using m_selectedChartUnit as it is at that moment. Assigning DisplayWidth always
        // overwrites MaxWidth, so any MaxWidth set before is lost.
        get => m_displayWidth;
        set { UpdateProperty(ref m_displayWidth, value); MaxWidth = ZallaRen.Common.Enums.ChartSizeUnitConverterBase.TransformUnitToPixel(value, m_selectedChartUnit); }
    }

    /// <summary>
    /// The max width of this chart.
    /// </summary>
    [ManuscriptProperty("Max width", Default = 200.0)]
    public double MaxWidth
    {
        // Stored in pixels. A later DisplayWidth assignment recomputes it, and a later unit change
        // recomputes DisplayWidth from it.
        get => m_maxWidth;
        set => UpdateProperty(ref m_maxWidth, value);
    }

    /// <summary>
    /// Gets the list of standard chart widths.
    /// </summary>
    public IEnumerable<double> StandardSizes
    {
        // Picks the preset list for the current unit. For example, Inch gives 2, 4, 8 and 10, and
        // Millimeter gives 80, 100, 150 and 200. Any unit not listed falls back to the pixel
        // presets.
        get => SelectedChartUnit switch
        {
            ChartSizeUnit.Pixel => m_standardSizesPixel,
            ChartSizeUnit.Inch => m_standardSizesInch,
            ChartSizeUnit.Millimeter => m_standardSizesMillimeter,
            _ => m_standardSizesPixel,
        };
    }

    /// <summary>
    /// The unit of the width values
    /// </summary>
    [ManuscriptProperty("Unit", Default = ChartSizeUnit.Pixel)]
    public ChartSizeUnit SelectedChartUnit
    {
        // Changing the unit keeps the physical width and re-expresses it.
        get => m_selectedChartUnit;
        set
        {
            // Only runs when UpdateProperty returns true, so setting the same unit again leaves
            // both widths as they are.
            if (UpdateProperty(ref m_selectedChartUnit, value))
            {
                // Turns the pixel MaxWidth into the new unit. Going through the DisplayWidth
                // setter then converts that back into pixels for MaxWidth, so MaxWidth goes
                // through one pixel-to-unit-to-pixel round trip.
                DisplayWidth = ZallaRen.Common.Enums.ChartSizeUnitConverterBase.TransformPixelToUnit(MaxWidth, value);
            }
            // Raised even when the unit did not change, so bindings to StandardSizes refresh their
            // preset list on every assignment.
            OnPropertyChanged(nameof(StandardSizes));
        }
    }

    /// <summary>
    /// The formatting rules for the columns
    /// </summary>
    [ManuscriptNestedProperty]
    public FormatRulesProperties? FormattingRules
    {
        // Created through the record factory on load when missing, and required in ApplyTo when
        // the filter includes it.
        get => m_formattingRules;
        set => UpdateProperty(ref m_formattingRules, value);
    }

    /// <summary>
    /// Works only on the store passed in, not on an instance. Variable values are written into
    /// store entries, and LoadRecordFromStoreGenerated picks them up later. The work goes from the
    /// base template's properties, to channels, to nested objects, to this class's own source-bound
    /// values.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        // Resolves variables for the inherited template properties first, using the base type's
        // rules, so this class's own entries are handled afterwards.
        ManuscriptUtilities.ApplyVariables(typeof(BarChartTemplateProperties), __store, __variables, __converter);
        // Each channel in the store is resolved with the ColumnProperties rules and then written
        // back, so the store holds the resolved channel data.
        foreach (AnalysisChannelProperties channelProperties in __store.Channels)
        {
            channelProperties.ApplyVariables(typeof(ColumnProperties), __variables, __converter);
            // Storing back is needed because ApplyVariables works on the channel wrapper. Without
            // this call the store would keep the channel data from before resolution.
            __store.StoreChannelProperties(channelProperties);
        }
        // Each nested object is resolved only if the store has an entry for it. A missing entry is
        // skipped, and no empty nested object is created.
        if (__store.TryGetNestedProperty("ActivatedVariableIds", out var nestedPropertyActivatedVariableIds))
        {
            nestedPropertyActivatedVariableIds.ApplyVariables(typeof(NestedItems<ActivatableVariable>), __variables, __converter);
            // The resolved nested store replaces the old entry under the same key, which is the
            // key LoadRecordFromStoreGenerated reads later.
            __store.StoreProperty("ActivatedVariableIds", nestedPropertyActivatedVariableIds.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("Rows", out var nestedPropertyRows))
        {
            nestedPropertyRows.ApplyVariables(typeof(RowsProperties), __variables, __converter);
            __store.StoreProperty("Rows", nestedPropertyRows.ManuscriptPropertyStore);
        }
        // The eight graph template slots are resolved one at a time with the same
        // GraphTemplateProperties rules.
        if (__store.TryGetNestedProperty("GraphTemplate1", out var nestedPropertyGraphTemplate1))
        {
            nestedPropertyGraphTemplate1.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate1", nestedPropertyGraphTemplate1.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphTemplate2", out var nestedPropertyGraphTemplate2))
        {
            nestedPropertyGraphTemplate2.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate2", nestedPropertyGraphTemplate2.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphTemplate3", out var nestedPropertyGraphTemplate3))
        {
            nestedPropertyGraphTemplate3.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate3", nestedPropertyGraphTemplate3.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphTemplate4", out var nestedPropertyGraphTemplate4))
        {
            nestedPropertyGraphTemplate4.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate4", nestedPropertyGraphTemplate4.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphTemplate5", out var nestedPropertyGraphTemplate5))
        {
            nestedPropertyGraphTemplate5.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate5", nestedPropertyGraphTemplate5.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphTemplate6", out var nestedPropertyGraphTemplate6))
        {
            nestedPropertyGraphTemplate6.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate6", nestedPropertyGraphTemplate6.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphTemplate7", out var nestedPropertyGraphTemplate7))
        {
            nestedPropertyGraphTemplate7.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate7", nestedPropertyGraphTemplate7.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphTemplate8", out var nestedPropertyGraphTemplate8))
        {
            nestedPropertyGraphTemplate8.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphTemplate8", nestedPropertyGraphTemplate8.ManuscriptPropertyStore);
        }
        // The column separator and its template are resolved with their own types. They are looked
        // up by store key, even though the instance properties have no setter.
        if (__store.TryGetNestedProperty("ColumnSeparator", out var nestedPropertyColumnSeparator))
        {
            nestedPropertyColumnSeparator.ApplyVariables(typeof(ColumnSeparatorProperties), __variables, __converter);
            __store.StoreProperty("ColumnSeparator", nestedPropertyColumnSeparator.ManuscriptPropertyStore);
        }
        // Template is resolved with the base template type's rules, the same type used for this
        // store's own inherited properties at the start.
        if (__store.TryGetNestedProperty("Template", out var nestedPropertyTemplate))
        {
            nestedPropertyTemplate.ApplyVariables(typeof(BarChartTemplateProperties), __variables, __converter);
            __store.StoreProperty("Template", nestedPropertyTemplate.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("ColumnSeparatorTemplate", out var nestedPropertyColumnSeparatorTemplate))
        {
            nestedPropertyColumnSeparatorTemplate.ApplyVariables(typeof(ColumnSeparatorTemplateProperties), __variables, __converter);
            __store.StoreProperty("ColumnSeparatorTemplate", nestedPropertyColumnSeparatorTemplate.ManuscriptPropertyStore);
        }
        // The six column templates, custom and plain, all use the ColumnTemplateProperties rules.
        if (__store.TryGetNestedProperty("CustomGraphColumnTemplate", out var nestedPropertyCustomGraphColumnTemplate))
        {
            nestedPropertyCustomGraphColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
            __store.StoreProperty("CustomGraphColumnTemplate", nestedPropertyCustomGraphColumnTemplate.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("CustomTextColumnTemplate", out var nestedPropertyCustomTextColumnTemplate))
        {
            nestedPropertyCustomTextColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
            __store.StoreProperty("CustomTextColumnTemplate", nestedPropertyCustomTextColumnTemplate.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("CustomSymbolColumnTemplate", out var nestedPropertyCustomSymbolColumnTemplate))
        {
            nestedPropertyCustomSymbolColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
            __store.StoreProperty("CustomSymbolColumnTemplate", nestedPropertyCustomSymbolColumnTemplate.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("GraphColumnTemplate", out var nestedPropertyGraphColumnTemplate))
        {
            nestedPropertyGraphColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
            __store.StoreProperty("GraphColumnTemplate", nestedPropertyGraphColumnTemplate.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("TextColumnTemplate", out var nestedPropertyTextColumnTemplate))
        {
            nestedPropertyTextColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
            __store.StoreProperty("TextColumnTemplate", nestedPropertyTextColumnTemplate.ManuscriptPropertyStore);
        }
        if (__store.TryGetNestedProperty("SymbolColumnTemplate", out var nestedPropertySymbolColumnTemplate))
        {
            nestedPropertySymbolColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
            __store.StoreProperty("SymbolColumnTemplate", nestedPropertySymbolColumnTemplate.ManuscriptPropertyStore);
        }
        // Nested formatting rules are the last nested object resolved before the scalar variable
        // sources.
        if (__store.TryGetNestedProperty("FormattingRules", out var nestedPropertyFormattingRules))
        {
            nestedPropertyFormattingRules.ApplyVariables(typeof(FormatRulesProperties), __variables, __converter);
            __store.StoreProperty("FormattingRules", nestedPropertyFormattingRules.ManuscriptPropertyStore);
        }
        
        // From here each source-bound property follows one pattern. It reads the *Source string,
        // checks for the "Variable\\" prefix, looks up the variable, converts its value and stores
        // it under the target property key.
        var __propertyIsNewSource = __store.GetProperty<string>("IsNewSource", null);
        // The prefix test is ordinal and case-sensitive. A source such as "variable\\x" or a plain
        // literal is not a variable reference and is left as it is.
        if (__propertyIsNewSource != null && __propertyIsNewSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            // If a referenced variable is missing from the dictionary, the source entry is cleared
            // to null. Later loads then see no source, and the previously stored value of the
            // target property stays.
            if (!__variables.TryGetValue(__propertyIsNewSource, out var __variable))
            {
                __store.StoreProperty("IsNewSource", null);
            }
            else
            {
                // A null result means the variable gives no value for this type. In that case the
                // target entry is not changed and the source is kept.
                var __value = __variable.ValueFromField(typeof(bool), null);
                if (__value != null)
                {
                    // A value of the wrong runtime type goes through the converter. For example, a
                    // string "true" bound to IsNew is converted to bool before it is stored.
                    if (!(__value is bool))
                    {
                        __value = __converter.ChangeType(typeof(bool), __value);
                    }
                    // The converted value is stored under IsNew, not IsNewSource, so the variable
                    // overrides any stored IsNew when the record is loaded.
                    __store.StoreProperty("IsNew", __value);
                }
            }
        }
        // The text sources are converted to string, so a numeric variable bound to the header text
        // is stored as its converted string form.
        var __propertyDefaultHeaderTextSource = __store.GetProperty<string>("DefaultHeaderTextSource", null);
        if (__propertyDefaultHeaderTextSource != null && __propertyDefaultHeaderTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyDefaultHeaderTextSource, out var __variable))
            {
                __store.StoreProperty("DefaultHeaderTextSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(string), null);
                if (__value != null)
                {
                    if (!(__value is string))
                    {
                        __value = __converter.ChangeType(typeof(string), __value);
                    }
                    __store.StoreProperty("DefaultHeaderText", __value);
                }
            }
        }
        // The footer text follows the same resolution. A missing variable clears
        // DefaultFooterTextSource, and a null value leaves DefaultFooterText unchanged.
        var __propertyDefaultFooterTextSource = __store.GetProperty<string>("DefaultFooterTextSource", null);
        if (__propertyDefaultFooterTextSource != null && __propertyDefaultFooterTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyDefaultFooterTextSource, out var __variable))
            {
                __store.StoreProperty("DefaultFooterTextSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(string), null);
                if (__value != null)
                {
                    if (!(__value is string))
                    {
                        __value = __converter.ChangeType(typeof(string), __value);
                    }
                    __store.StoreProperty("DefaultFooterText", __value);
                }
            }
        }
        // The cell text source is resolved the same way as the header and footer texts.
        var __propertyDefaultCellTextSource = __store.GetProperty<string>("DefaultCellTextSource", null);
        if (__propertyDefaultCellTextSource != null && __propertyDefaultCellTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyDefaultCellTextSource, out var __variable))
            {
                __store.StoreProperty("DefaultCellTextSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(string), null);
                if (__value != null)
                {
                    if (!(__value is string))
                    {
                        __value = __converter.ChangeType(typeof(string), __value);
                    }
                    __store.StoreProperty("DefaultCellText", __value);
                }
            }
        }
        // A bool target, like IsNew. A variable holding something other than bool depends on the
        // converter being able to produce one.
        var __propertyIncludeNewSeriesByDefaultSource = __store.GetProperty<string>("IncludeNewSeriesByDefaultSource", null);
        if (__propertyIncludeNewSeriesByDefaultSource != null && __propertyIncludeNewSeriesByDefaultSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyIncludeNewSeriesByDefaultSource, out var __variable))
            {
                __store.StoreProperty("IncludeNewSeriesByDefaultSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(bool), null);
                if (__value != null)
                {
                    if (!(__value is bool))
                    {
                        __value = __converter.ChangeType(typeof(bool), __value);
                    }
                    __store.StoreProperty("IncludeNewSeriesByDefault", __value);
                }
            }
        }
        // The legend text source is resolved the same way as the other default texts.
        var __propertyDefaultLegendTextSource = __store.GetProperty<string>("DefaultLegendTextSource", null);
        if (__propertyDefaultLegendTextSource != null && __propertyDefaultLegendTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyDefaultLegendTextSource, out var __variable))
            {
                __store.StoreProperty("DefaultLegendTextSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(string), null);
                if (__value != null)
                {
                    if (!(__value is string))
                    {
                        __value = __converter.ChangeType(typeof(string), __value);
                    }
                    __store.StoreProperty("DefaultLegendText", __value);
                }
            }
        }
        // The result is stored under IsReversed, which LoadRecordFromStoreGenerated later assigns
        // through this.IsReversed.
        var __propertyIsReversedSource = __store.GetProperty<string>("IsReversedSource", null);
        if (__propertyIsReversedSource != null && __propertyIsReversedSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyIsReversedSource, out var __variable))
            {
                __store.StoreProperty("IsReversedSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(bool), null);
                if (__value != null)
                {
                    if (!(__value is bool))
                    {
                        __value = __converter.ChangeType(typeof(bool), __value);
                    }
                    __store.StoreProperty("IsReversed", __value);
                }
            }
        }
        // An enum target. The variable's value is converted to WidthMode when it is not already
        // that enum.
        var __propertyWidthModeSource = __store.GetProperty<string>("WidthModeSource", null);
        if (__propertyWidthModeSource != null && __propertyWidthModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyWidthModeSource, out var __variable))
            {
                __store.StoreProperty("WidthModeSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(WidthMode), null);
                if (__value != null)
                {
                    if (!(__value is WidthMode))
                    {
                        __value = __converter.ChangeType(typeof(WidthMode), __value);
                    }
                    __store.StoreProperty("WidthMode", __value);
                }
            }
        }
        // DisplayWidth and MaxWidth are stored separately. When both have sources, both store
        // entries are set, and their final values depend on the load order in
        // LoadRecordFromStoreGenerated.
        var __propertyDisplayWidthSource = __store.GetProperty<string>("DisplayWidthSource", null);
        if (__propertyDisplayWidthSource != null && __propertyDisplayWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyDisplayWidthSource, out var __variable))
            {
                __store.StoreProperty("DisplayWidthSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(double), null);
                if (__value != null)
                {
                    if (!(__value is double))
                    {
                        __value = __converter.ChangeType(typeof(double), __value);
                    }
                    __store.StoreProperty("DisplayWidth", __value);
                }
            }
        }
        // A resolved MaxWidth is stored in pixels. It takes effect on load only because MaxWidth
        // is assigned after DisplayWidth there.
        var __propertyMaxWidthSource = __store.GetProperty<string>("MaxWidthSource", null);
        if (__propertyMaxWidthSource != null && __propertyMaxWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertyMaxWidthSource, out var __variable))
            {
                __store.StoreProperty("MaxWidthSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(double), null);
                if (__value != null)
                {
                    if (!(__value is double))
                    {
                        __value = __converter.ChangeType(typeof(double), __value);
                    }
                    __store.StoreProperty("MaxWidth", __value);
                }
            }
        }
        // The last scalar source. The stored unit is applied last on load, and a unit different
        // from the current one recomputes DisplayWidth from MaxWidth.
        var __propertySelectedChartUnitSource = __store.GetProperty<string>("SelectedChartUnitSource", null);
        if (__propertySelectedChartUnitSource != null && __propertySelectedChartUnitSource.StartsWith("Variable\\", StringComparison.Ordinal))
        {
            if (!__variables.TryGetValue(__propertySelectedChartUnitSource, out var __variable))
            {
                __store.StoreProperty("SelectedChartUnitSource", null);
            }
            else
            {
                var __value = __variable.ValueFromField(typeof(ChartSizeUnit), null);
                if (__value != null)
                {
                    if (!(__value is ChartSizeUnit))
                    {
                        __value = __converter.ChangeType(typeof(ChartSizeUnit), __value);
                    }
                    __store.StoreProperty("SelectedChartUnit", __value);
                }
            }
        }
    }
    
    /// <inheritdoc/>
    public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
        // A null target throws before anything is copied, including the base class's properties.
        if (target is null)
            throw new ArgumentNullException(nameof(target));
        
        // The inherited template properties are copied first, so a target of the base type still
        // receives them before the method returns.
        base.ApplyTo(target, recordFactory, filter);
        // A target that is only a base-type instance gets the inherited properties and nothing
        // from this class.
        if (target is not BarChartProperties __propertyTypedTarget)
        {
            return;
        }
        
        // A null filter copies everything. Otherwise the filter is called with this instance and
        // the property name, and only names for which it returns true are copied.
        if (filter is null || filter(this, "SaveAllProperties"))
        {
            __propertyTypedTarget.SaveAllProperties = SaveAllProperties;
        }
        
        // The range bounds are copied one after the other, so the target's observers can see a new
        // start with the old end.
        if (filter is null || filter(this, "ActualDisplayRangeStart"))
        {
            __propertyTypedTarget.ActualDisplayRangeStart = ActualDisplayRangeStart;
        }
        
        if (filter is null || filter(this, "ActualDisplayRangeEnd"))
        {
            __propertyTypedTarget.ActualDisplayRangeEnd = ActualDisplayRangeEnd;
        }
        
        // ValueLabels and Calendar are assigned to the target as the same object references.
        if (filter is null || filter(this, "ValueLabels"))
        {
            __propertyTypedTarget.ValueLabels = ValueLabels;
        }
        
        if (filter is null || filter(this, "Calendar"))
        {
            __propertyTypedTarget.Calendar = Calendar;
        }
        
        // The maps are passed as references. The filter decides each map separately, so a filter
        // can let one through and not the other.
        if (filter is null || filter(this, "AliasToIdMap"))
        {
            __propertyTypedTarget.AliasToIdMap = AliasToIdMap;
        }
        
        if (filter is null || filter(this, "IdToAliasMap"))
        {
            __propertyTypedTarget.IdToAliasMap = IdToAliasMap;
        }
        
        // The expression context is copied even though it is excluded from JSON.
        if (filter is null || filter(this, "HeaderDefaultExpressionContext"))
        {
            __propertyTypedTarget.HeaderDefaultExpressionContext = HeaderDefaultExpressionContext;
        }
        
        // Scalar values go straight to the target's setters, so the target raises its own change
        // notifications.
        if (filter is null || filter(this, "IsNew"))
        {
            __propertyTypedTarget.IsNew = IsNew;
        }
        
        if (filter is null || filter(this, "DefaultHeaderText"))
        {
            __propertyTypedTarget.DefaultHeaderText = DefaultHeaderText;
        }
        
        if (filter is null || filter(this, "DefaultFooterText"))
        {
            __propertyTypedTarget.DefaultFooterText = DefaultFooterText;
        }
        
        if (filter is null || filter(this, "DefaultCellText"))
        {
            __propertyTypedTarget.DefaultCellText = DefaultCellText;
        }
        
        // IncludeNewSeriesByDefault is copied through the toolkit-backed property, like the other
        // scalars.
        if (filter is null || filter(this, "IncludeNewSeriesByDefault"))
        {
            __propertyTypedTarget.IncludeNewSeriesByDefault = IncludeNewSeriesByDefault;
        }
        
        if (filter is null || filter(this, "DefaultLegendText"))
        {
            __propertyTypedTarget.DefaultLegendText = DefaultLegendText;
        }
        
        if (filter is null || filter(this, "IsReversed"))
        {
            __propertyTypedTarget.IsReversed = this.IsReversed; // this; because of inheritance conflict
        }
        
        // WidthMode is copied before the widths, but nothing here depends on its value.
        if (filter is null || filter(this, "WidthMode"))
        {
            __propertyTypedTarget.WidthMode = WidthMode;
        }
        
        // The target's DisplayWidth setter first sets MaxWidth using the target's old unit. The
        // following MaxWidth line then overwrites it, and a unit change after that recomputes
        // DisplayWidth from the copied MaxWidth. Keep this order: DisplayWidth, then MaxWidth,
        // then unit.
        if (filter is null || filter(this, "DisplayWidth"))
        {
            __propertyTypedTarget.DisplayWidth = DisplayWidth;
        }
        
        // Overwrites the MaxWidth that the DisplayWidth setter just derived, so the target ends up
        // with the source's pixel width.
        if (filter is null || filter(this, "MaxWidth"))
        {
            __propertyTypedTarget.MaxWidth = MaxWidth;
        }
        
        // If the target's unit differs, its setter re-expresses the copied MaxWidth in the new
        // unit and overwrites the DisplayWidth copied above.
        if (filter is null || filter(this, "SelectedChartUnit"))
        {
            __propertyTypedTarget.SelectedChartUnit = SelectedChartUnit;
        }
        
        // The source strings are copied as raw text. The target resolves them only when the
        // variable step is run again for its store.
        if (filter is null || filter(this, "IsNewSource"))
        {
            __propertyTypedTarget.IsNewSource = IsNewSource;
        }
        
        if (filter is null || filter(this, "DefaultHeaderTextSource"))
        {
            __propertyTypedTarget.DefaultHeaderTextSource = DefaultHeaderTextSource;
        }
        
        if (filter is null || filter(this, "DefaultFooterTextSource"))
        {
            __propertyTypedTarget.DefaultFooterTextSource = DefaultFooterTextSource;
        }
        
        if (filter is null || filter(this, "DefaultCellTextSource"))
        {
            __propertyTypedTarget.DefaultCellTextSource = DefaultCellTextSource;
        }
        
        if (filter is null || filter(this, "IncludeNewSeriesByDefaultSource"))
        {
            __propertyTypedTarget.IncludeNewSeriesByDefaultSource = IncludeNewSeriesByDefaultSource;
        }
        
        if (filter is null || filter(this, "DefaultLegendTextSource"))
        {
            __propertyTypedTarget.DefaultLegendTextSource = DefaultLegendTextSource;
        }
        
        if (filter is null || filter(this, "IsReversedSource"))
        {
            __propertyTypedTarget.IsReversedSource = IsReversedSource;
        }
        
        if (filter is null || filter(this, "WidthModeSource"))
        {
            __propertyTypedTarget.WidthModeSource = WidthModeSource;
        }
        
        if (filter is null || filter(this, "DisplayWidthSource"))
        {
            __propertyTypedTarget.DisplayWidthSource = DisplayWidthSource;
        }
        
        if (filter is null || filter(this, "MaxWidthSource"))
        {
            __propertyTypedTarget.MaxWidthSource = MaxWidthSource;
        }
        
        if (filter is null || filter(this, "SelectedChartUnitSource"))
        {
            __propertyTypedTarget.SelectedChartUnitSource = SelectedChartUnitSource;
        }
        
        // ActivatedVariableIds has no setter, so the target's existing collection is filled in
        // place instead of being replaced.
        if (filter is null || filter(this, "ActivatedVariableIds"))
        {
            var __nestedPropertySource = ActivatedVariableIds;
            // The nested checks throw ArgumentException, not ArgumentNullException. Scalar
            // properties copied earlier have already reached the target when this happens.
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(ActivatedVariableIds)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.ActivatedVariableIds;
            if (__nestedPropertyTarget is null)
            {
                // A get-only nested target cannot be created here, so a null target fails instead
                // of being replaced.
                throw new ArgumentException($"Nested target property '{nameof(ActivatedVariableIds)}' must not be null because it does not have a setter.");
            }
            
            // Nested copying passes the same factory and filter down, so the filter also decides
            // which members inside the nested object are copied.
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // For settable nested objects a missing target is created. The record factory is tried
        // first, and a plain new instance is used if it returns null.
        if (filter is null || filter(this, "Rows"))
        {
            var __nestedPropertySource = Rows;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(Rows)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.Rows;
            if (__nestedPropertyTarget is null)
            {
                // The source object is passed to the factory, which can choose the concrete
                // instance from it. The cast throws if the factory returns an object of another
                // type.
                __nestedPropertyTarget = (RowsProperties)(
                    recordFactory.Create(typeof(RowsProperties), nameof(Rows), __nestedPropertySource) ??
                    new RowsProperties());
                // The new object is assigned to the target before its members are filled, so the
                // target already references it while ApplyProperties2 runs.
                __propertyTypedTarget.Rows = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // The eight graph template slots are copied with the same create-if-missing pattern. A
        // null source slot throws when the filter passes it.
        if (filter is null || filter(this, "GraphTemplate1"))
        {
            var __nestedPropertySource = GraphTemplate1;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate1)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate1;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate1), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate1 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphTemplate2"))
        {
            var __nestedPropertySource = GraphTemplate2;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate2)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate2;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate2), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate2 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphTemplate3"))
        {
            var __nestedPropertySource = GraphTemplate3;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate3)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate3;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate3), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate3 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphTemplate4"))
        {
            var __nestedPropertySource = GraphTemplate4;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate4)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate4;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate4), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate4 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphTemplate5"))
        {
            var __nestedPropertySource = GraphTemplate5;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate5)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate5;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate5), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate5 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphTemplate6"))
        {
            var __nestedPropertySource = GraphTemplate6;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate6)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate6;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate6), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate6 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphTemplate7"))
        {
            var __nestedPropertySource = GraphTemplate7;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate7)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate7;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate7), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate7 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphTemplate8"))
        {
            var __nestedPropertySource = GraphTemplate8;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphTemplate8)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphTemplate8;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (GraphTemplateProperties)(
                    recordFactory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate8), __nestedPropertySource) ??
                    new GraphTemplateProperties());
                __propertyTypedTarget.GraphTemplate8 = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // The separator is get-only like ActivatedVariableIds, so a target without one throws
        // instead of getting a new object.
        if (filter is null || filter(this, "ColumnSeparator"))
        {
            var __nestedPropertySource = ColumnSeparator;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(ColumnSeparator)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.ColumnSeparator;
            if (__nestedPropertyTarget is null)
            {
                throw new ArgumentException($"Nested target property '{nameof(ColumnSeparator)}' must not be null because it does not have a setter.");
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // Template uses the create-if-missing pattern with BarChartTemplateProperties as the
        // factory type.
        if (filter is null || filter(this, "Template"))
        {
            var __nestedPropertySource = Template;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(Template)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.Template;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (BarChartTemplateProperties)(
                    recordFactory.Create(typeof(BarChartTemplateProperties), nameof(Template), __nestedPropertySource) ??
                    new BarChartTemplateProperties());
                __propertyTypedTarget.Template = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // The separator template follows the get-only rule, like ColumnSeparator.
        if (filter is null || filter(this, "ColumnSeparatorTemplate"))
        {
            var __nestedPropertySource = ColumnSeparatorTemplate;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(ColumnSeparatorTemplate)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.ColumnSeparatorTemplate;
            if (__nestedPropertyTarget is null)
            {
                throw new ArgumentException($"Nested target property '{nameof(ColumnSeparatorTemplate)}' must not be null because it does not have a setter.");
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // The six column templates are copied with the create-if-missing pattern, each under its
        // own name, so the factory can tell them apart.
        if (filter is null || filter(this, "CustomGraphColumnTemplate"))
        {
            var __nestedPropertySource = CustomGraphColumnTemplate;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(CustomGraphColumnTemplate)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.CustomGraphColumnTemplate;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (ColumnTemplateProperties)(
                    recordFactory.Create(typeof(ColumnTemplateProperties), nameof(CustomGraphColumnTemplate), __nestedPropertySource) ??
                    new ColumnTemplateProperties());
                __propertyTypedTarget.CustomGraphColumnTemplate = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "CustomTextColumnTemplate"))
        {
            var __nestedPropertySource = CustomTextColumnTemplate;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(CustomTextColumnTemplate)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.CustomTextColumnTemplate;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (ColumnTemplateProperties)(
                    recordFactory.Create(typeof(ColumnTemplateProperties), nameof(CustomTextColumnTemplate), __nestedPropertySource) ??
                    new ColumnTemplateProperties());
                __propertyTypedTarget.CustomTextColumnTemplate = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "CustomSymbolColumnTemplate"))
        {
            var __nestedPropertySource = CustomSymbolColumnTemplate;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(CustomSymbolColumnTemplate)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.CustomSymbolColumnTemplate;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (ColumnTemplateProperties)(
                    recordFactory.Create(typeof(ColumnTemplateProperties), nameof(CustomSymbolColumnTemplate), __nestedPropertySource) ??
                    new ColumnTemplateProperties());
                __propertyTypedTarget.CustomSymbolColumnTemplate = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "GraphColumnTemplate"))
        {
            var __nestedPropertySource = GraphColumnTemplate;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(GraphColumnTemplate)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.GraphColumnTemplate;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (ColumnTemplateProperties)(
                    recordFactory.Create(typeof(ColumnTemplateProperties), nameof(GraphColumnTemplate), __nestedPropertySource) ??
                    new ColumnTemplateProperties());
                __propertyTypedTarget.GraphColumnTemplate = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "TextColumnTemplate"))
        {
            var __nestedPropertySource = TextColumnTemplate;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(TextColumnTemplate)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.TextColumnTemplate;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (ColumnTemplateProperties)(
                    recordFactory.Create(typeof(ColumnTemplateProperties), nameof(TextColumnTemplate), __nestedPropertySource) ??
                    new ColumnTemplateProperties());
                __propertyTypedTarget.TextColumnTemplate = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        if (filter is null || filter(this, "SymbolColumnTemplate"))
        {
            var __nestedPropertySource = SymbolColumnTemplate;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(SymbolColumnTemplate)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.SymbolColumnTemplate;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (ColumnTemplateProperties)(
                    recordFactory.Create(typeof(ColumnTemplateProperties), nameof(SymbolColumnTemplate), __nestedPropertySource) ??
                    new ColumnTemplateProperties());
                __propertyTypedTarget.SymbolColumnTemplate = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // Formatting rules are the last nested object copied before the channel list.
        if (filter is null || filter(this, "FormattingRules"))
        {
            var __nestedPropertySource = FormattingRules;
            if (__nestedPropertySource is null)
            {
                throw new ArgumentException($"Nested property '{nameof(FormattingRules)}' in source must not be null.");
            }
            
            var __nestedPropertyTarget = __propertyTypedTarget.FormattingRules;
            if (__nestedPropertyTarget is null)
            {
                __nestedPropertyTarget = (FormatRulesProperties)(
                    recordFactory.Create(typeof(FormatRulesProperties), nameof(FormattingRules), __nestedPropertySource) ??
                    new FormatRulesProperties());
                __propertyTypedTarget.FormattingRules = __nestedPropertyTarget;
            }
            
            ManuscriptUtilities.ApplyProperties2(__nestedPropertySource, __nestedPropertyTarget, recordFactory, filter);
        }
        
        // Channels are copied last. Both lists must already exist; neither is created here.
        if (filter is null || filter(this, "Channels"))
        {
            var __propertySourceList = Channels;
            var __propertyTargetList = __propertyTypedTarget.Channels;
            
            if (__propertySourceList is null)
            {
                throw new ArgumentException($"Channel source list '{nameof(Channels)}' must not be null.");
            }
            
            if (__propertyTargetList is null)
            {
                throw new ArgumentException($"Channel target list '{nameof(Channels)}' must not be null.");
            }
            
            // ForEachIndex pairs source and target channels. Filter and factory go with it, so
            // channel copying follows the same rules as the rest of the method.
            ManuscriptUtilities.ForEachIndex(__propertySourceList, __propertyTargetList, recordFactory, filter);
        }
    }
    
    /// <summary>
    /// Reads the store into this instance. It runs in the following order: base properties, scalar
    /// values with defaults, nested objects, channel reconciliation, source strings, and then a
    /// completion signal. Later steps can overwrite what earlier setters computed, most of all for
    /// the width properties.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0041:Use 'is null' check", Justification = "Reviewed.")]
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        // The base class is loaded first, so values this class redefines are applied after the
        // inherited ones.
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        // Each scalar follows the same chain. A stored value is used as it is or converted. If
        // there is none, an IPropertyDefault implementation supplies a default. If that is absent
        // too, a literal fallback is used.
        var __propertyIsNewValue = __store.GetPropertyObject("IsNew");
        if (__propertyIsNewValue != null)
        {
            // A correctly typed stored value is assigned directly. Any other non-null value goes
            // through the converter, which can throw if it cannot produce the type.
            if (__propertyIsNewValue is bool __propertySpecificValue1)
            {
                IsNew = __propertySpecificValue1;
            }
            else
            {
                IsNew = __converter.ChangeType<bool>(__propertyIsNewValue);
            }
        }
        else
        {
            // The default provider is only consulted when the store has no value at all. A stored
            // false is never replaced by a default.
            if (this is IPropertyDefault __def && __def.HasDefaultValue("IsNew"))
            {
                // For bool and enum targets, a provider default of null leaves the current value
                // as it is, because there is no else branch.
                if (__def.GetDefaultValue("IsNew") is var val && val is bool __typedVal2)
                {
                    IsNew = __typedVal2;
                }
                else if (val != null)
                {
                    IsNew = __converter.ChangeType<bool>(val);
                }
            }
            else
            {
                // The literal fallback is only used when this instance is not an IPropertyDefault
                // or the provider has no default for the name.
                IsNew = true;
            }
        }
        var __propertyDefaultHeaderTextValue = __store.GetPropertyObject("DefaultHeaderText");
        if (__propertyDefaultHeaderTextValue != null)
        {
            if (__propertyDefaultHeaderTextValue is string __propertySpecificValue3)
            {
                DefaultHeaderText = __propertySpecificValue3;
            }
            else
            {
                DefaultHeaderText = __converter.ChangeType<string>(__propertyDefaultHeaderTextValue);
            }
        }
        else
        {
            // For string targets, unlike the bool targets, a null provider default is assigned, so
            // the text becomes null instead of staying as it was.
            if (this is IPropertyDefault __def && __def.HasDefaultValue("DefaultHeaderText"))
            {
                if (__def.GetDefaultValue("DefaultHeaderText") is var val && val is string __typedVal4)
                {
                    DefaultHeaderText = __typedVal4;
                }
                else if (val != null)
                {
                    DefaultHeaderText = __converter.ChangeType<string>(val);
                }
                else
                {
                    DefaultHeaderText = null;
                }
            }
            else
            {
                // This fallback is longer than the field initializer. It appends the display unit
                // expression, so a loaded record without a stored header gets this longer text.
                DefaultHeaderText = "{c AutomaticColumnTitle}{s .DisplayUnit -pd \", \" -m}";
            }
        }
        var __propertyDefaultFooterTextValue = __store.GetPropertyObject("DefaultFooterText");
        if (__propertyDefaultFooterTextValue != null)
        {
            if (__propertyDefaultFooterTextValue is string __propertySpecificValue5)
            {
                DefaultFooterText = __propertySpecificValue5;
            }
            else
            {
                DefaultFooterText = __converter.ChangeType<string>(__propertyDefaultFooterTextValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("DefaultFooterText"))
            {
                if (__def.GetDefaultValue("DefaultFooterText") is var val && val is string __typedVal6)
                {
                    DefaultFooterText = __typedVal6;
                }
                else if (val != null)
                {
                    DefaultFooterText = __converter.ChangeType<string>(val);
                }
                else
                {
                    DefaultFooterText = null;
                }
            }
            else
            {
                // The footer falls back to an empty string, so a missing stored value and an
                // explicit empty value load the same way.
                DefaultFooterText = "";
            }
        }
        var __propertyDefaultCellTextValue = __store.GetPropertyObject("DefaultCellText");
        if (__propertyDefaultCellTextValue != null)
        {
            if (__propertyDefaultCellTextValue is string __propertySpecificValue7)
            {
                DefaultCellText = __propertySpecificValue7;
            }
            else
            {
                DefaultCellText = __converter.ChangeType<string>(__propertyDefaultCellTextValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("DefaultCellText"))
            {
                if (__def.GetDefaultValue("DefaultCellText") is var val && val is string __typedVal8)
                {
                    DefaultCellText = __typedVal8;
                }
                else if (val != null)
                {
                    DefaultCellText = __converter.ChangeType<string>(val);
                }
                else
                {
                    DefaultCellText = null;
                }
            }
            else
            {
                // The cell text fallback matches the field initializer.
                DefaultCellText = "{s .Value}";
            }
        }
        // IncludeNewSeriesByDefault falls back to true here. Because the property has no
        // initializer, a constructed but never loaded instance holds false.
        var __propertyIncludeNewSeriesByDefaultValue = __store.GetPropertyObject("IncludeNewSeriesByDefault");
        if (__propertyIncludeNewSeriesByDefaultValue != null)
        {
            if (__propertyIncludeNewSeriesByDefaultValue is bool __propertySpecificValue9)
            {
                IncludeNewSeriesByDefault = __propertySpecificValue9;
            }
            else
            {
                IncludeNewSeriesByDefault = __converter.ChangeType<bool>(__propertyIncludeNewSeriesByDefaultValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("IncludeNewSeriesByDefault"))
            {
                if (__def.GetDefaultValue("IncludeNewSeriesByDefault") is var val && val is bool __typedVal10)
                {
                    IncludeNewSeriesByDefault = __typedVal10;
                }
                else if (val != null)
                {
                    IncludeNewSeriesByDefault = __converter.ChangeType<bool>(val);
                }
            }
            else
            {
                // Fallback that makes IncludeNewSeriesByDefault true for records that have no
                // value for it.
                IncludeNewSeriesByDefault = true;
            }
        }
        var __propertyDefaultLegendTextValue = __store.GetPropertyObject("DefaultLegendText");
        if (__propertyDefaultLegendTextValue != null)
        {
            if (__propertyDefaultLegendTextValue is string __propertySpecificValue11)
            {
                DefaultLegendText = __propertySpecificValue11;
            }
            else
            {
                DefaultLegendText = __converter.ChangeType<string>(__propertyDefaultLegendTextValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("DefaultLegendText"))
            {
                if (__def.GetDefaultValue("DefaultLegendText") is var val && val is string __typedVal12)
                {
                    DefaultLegendText = __typedVal12;
                }
                else if (val != null)
                {
                    DefaultLegendText = __converter.ChangeType<string>(val);
                }
                else
                {
                    DefaultLegendText = null;
                }
            }
            else
            {
                DefaultLegendText = "{s .GraphText}";
            }
        }
        // IsReversed is assigned through this. in every branch, following the existing note.
        var __propertyIsReversedValue = __store.GetPropertyObject("IsReversed");
        if (__propertyIsReversedValue != null)
        {
            if (__propertyIsReversedValue is bool __propertySpecificValue13)
            {
                this.IsReversed = __propertySpecificValue13; // this; because of inheritance conflict
            }
            else
            {
                this.IsReversed = __converter.ChangeType<bool>(__propertyIsReversedValue); // this; because of inheritance conflict
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("IsReversed"))
            {
                if (__def.GetDefaultValue("IsReversed") is var val && val is bool __typedVal14)
                {
                    this.IsReversed = __typedVal14; // this; because of inheritance conflict
                }
                else if (val != null)
                {
                    this.IsReversed = __converter.ChangeType<bool>(val); // this; because of inheritance conflict
                }
            }
            else
            {
                this.IsReversed = false; // this; because of inheritance conflict
            }
        }
        // WidthMode falls back to Auto. A null provider default leaves the current mode unchanged.
        var __propertyWidthModeValue = __store.GetPropertyObject("WidthMode");
        if (__propertyWidthModeValue != null)
        {
            if (__propertyWidthModeValue is WidthMode __propertySpecificValue15)
            {
                WidthMode = __propertySpecificValue15;
            }
            else
            {
                WidthMode = __converter.ChangeType<WidthMode>(__propertyWidthModeValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("WidthMode"))
            {
                if (__def.GetDefaultValue("WidthMode") is var val && val is WidthMode __typedVal16)
                {
                    WidthMode = __typedVal16;
                }
                else if (val != null)
                {
                    WidthMode = __converter.ChangeType<WidthMode>(val);
                }
            }
            else
            {
                WidthMode = WidthMode.Auto;
            }
        }
        // Loading DisplayWidth also sets MaxWidth, using whatever unit is current before
        // SelectedChartUnit has been loaded. MaxWidth is loaded next and replaces that value.
        var __propertyDisplayWidthValue = __store.GetPropertyObject("DisplayWidth");
        if (__propertyDisplayWidthValue != null)
        {
            if (__propertyDisplayWidthValue is double __propertySpecificValue17)
            {
                DisplayWidth = __propertySpecificValue17;
            }
            else
            {
                DisplayWidth = __converter.ChangeType<double>(__propertyDisplayWidthValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("DisplayWidth"))
            {
                if (__def.GetDefaultValue("DisplayWidth") is var val && val is double __typedVal18)
                {
                    DisplayWidth = __typedVal18;
                }
                else if (val != null)
                {
                    DisplayWidth = __converter.ChangeType<double>(val);
                }
            }
            else
            {
                // With no stored value or provider default, DisplayWidth becomes 200 in the
                // current unit, and its setter derives MaxWidth from that.
                DisplayWidth = 200.0D;
            }
        }
        // Loaded after DisplayWidth so that the stored pixel width wins over the one the
        // DisplayWidth setter derived.
        var __propertyMaxWidthValue = __store.GetPropertyObject("MaxWidth");
        if (__propertyMaxWidthValue != null)
        {
            if (__propertyMaxWidthValue is double __propertySpecificValue19)
            {
                MaxWidth = __propertySpecificValue19;
            }
            else
            {
                MaxWidth = __converter.ChangeType<double>(__propertyMaxWidthValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("MaxWidth"))
            {
                if (__def.GetDefaultValue("MaxWidth") is var val && val is double __typedVal20)
                {
                    MaxWidth = __typedVal20;
                }
                else if (val != null)
                {
                    MaxWidth = __converter.ChangeType<double>(val);
                }
            }
            else
            {
                // The MaxWidth fallback of 200 replaces the value the DisplayWidth setter derived.
                MaxWidth = 200.0D;
            }
        }
        // Loaded last among the widths. If the stored unit differs from the current one,
        // DisplayWidth is recomputed from MaxWidth. For example, a stored DisplayWidth of 4 in
        // Inch is replaced by MaxWidth expressed in inches.
        var __propertySelectedChartUnitValue = __store.GetPropertyObject("SelectedChartUnit");
        if (__propertySelectedChartUnitValue != null)
        {
            if (__propertySelectedChartUnitValue is ChartSizeUnit __propertySpecificValue21)
            {
                SelectedChartUnit = __propertySpecificValue21;
            }
            else
            {
                SelectedChartUnit = __converter.ChangeType<ChartSizeUnit>(__propertySelectedChartUnitValue);
            }
        }
        else
        {
            if (this is IPropertyDefault __def && __def.HasDefaultValue("SelectedChartUnit"))
            {
                if (__def.GetDefaultValue("SelectedChartUnit") is var val && val is ChartSizeUnit __typedVal22)
                {
                    SelectedChartUnit = __typedVal22;
                }
                else if (val != null)
                {
                    SelectedChartUnit = __converter.ChangeType<ChartSizeUnit>(val);
                }
            }
            else
            {
                // The Pixel fallback. An instance whose unit is already Pixel sees no change, so
                // the widths loaded above stay.
                SelectedChartUnit = ChartSizeUnit.Pixel;
            }
        }
        // A store entry that is not a search tree becomes null here, and the empty tree is used
        // instead. Loading from it resets the nested members to their defaults instead of skipping
        // them.
        var __nestedPropertyActivatedVariableIds = __store.GetPropertyObject("ActivatedVariableIds") as ImmutableSearchTree<string, object>;
        // ActivatedVariableIds is never null after construction, so the nested load always runs
        // and there is no factory branch.
        if (ActivatedVariableIds is { } __nestedInstanceActivatedVariableIds)
        {
            new AnalysisChannelProperties(nameof(ActivatedVariableIds), __nestedPropertyActivatedVariableIds ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceActivatedVariableIds, __converter, __factory);
        }
        
        // When Rows already exists it is refilled in place, so anything that holds a reference to
        // it sees the loaded values.
        var __nestedPropertyRows = __store.GetPropertyObject("Rows") as ImmutableSearchTree<string, object>;
        if (Rows is { } __nestedInstanceRows)
        {
            new AnalysisChannelProperties(nameof(Rows), __nestedPropertyRows ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceRows, __converter, __factory);
        }
        else
        {
            // When Rows is missing, the factory receives a wrapper around the stored tree. If the
            // factory returns null or another type, Rows stays null.
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(Rows), __nestedPropertyRows ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(RowsProperties), nameof(Rows), __nestedStoreProperty) is RowsProperties __nestedPropertyValue)
            {
                // The new object is filled before it is assigned, so Rows is only published once
                // it is complete.
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                Rows = __nestedPropertyValue;
            }
        }
        
        // The eight graph template slots follow the same in-place or factory-create pattern as
        // Rows.
        var __nestedPropertyGraphTemplate1 = __store.GetPropertyObject("GraphTemplate1") as ImmutableSearchTree<string, object>;
        if (GraphTemplate1 is { } __nestedInstanceGraphTemplate1)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate1), __nestedPropertyGraphTemplate1 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate1, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate1), __nestedPropertyGraphTemplate1 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate1), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate1 = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphTemplate2 = __store.GetPropertyObject("GraphTemplate2") as ImmutableSearchTree<string, object>;
        if (GraphTemplate2 is { } __nestedInstanceGraphTemplate2)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate2), __nestedPropertyGraphTemplate2 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate2, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate2), __nestedPropertyGraphTemplate2 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate2), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate2 = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphTemplate3 = __store.GetPropertyObject("GraphTemplate3") as ImmutableSearchTree<string, object>;
        if (GraphTemplate3 is { } __nestedInstanceGraphTemplate3)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate3), __nestedPropertyGraphTemplate3 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate3, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate3), __nestedPropertyGraphTemplate3 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate3), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate3 = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphTemplate4 = __store.GetPropertyObject("GraphTemplate4") as ImmutableSearchTree<string, object>;
        if (GraphTemplate4 is { } __nestedInstanceGraphTemplate4)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate4), __nestedPropertyGraphTemplate4 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate4, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate4), __nestedPropertyGraphTemplate4 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate4), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate4 = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphTemplate5 = __store.GetPropertyObject("GraphTemplate5") as ImmutableSearchTree<string, object>;
        if (GraphTemplate5 is { } __nestedInstanceGraphTemplate5)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate5), __nestedPropertyGraphTemplate5 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate5, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate5), __nestedPropertyGraphTemplate5 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate5), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate5 = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphTemplate6 = __store.GetPropertyObject("GraphTemplate6") as ImmutableSearchTree<string, object>;
        if (GraphTemplate6 is { } __nestedInstanceGraphTemplate6)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate6), __nestedPropertyGraphTemplate6 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate6, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate6), __nestedPropertyGraphTemplate6 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate6), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate6 = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphTemplate7 = __store.GetPropertyObject("GraphTemplate7") as ImmutableSearchTree<string, object>;
        if (GraphTemplate7 is { } __nestedInstanceGraphTemplate7)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate7), __nestedPropertyGraphTemplate7 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate7, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate7), __nestedPropertyGraphTemplate7 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate7), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate7 = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphTemplate8 = __store.GetPropertyObject("GraphTemplate8") as ImmutableSearchTree<string, object>;
        if (GraphTemplate8 is { } __nestedInstanceGraphTemplate8)
        {
            new AnalysisChannelProperties(nameof(GraphTemplate8), __nestedPropertyGraphTemplate8 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphTemplate8, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphTemplate8), __nestedPropertyGraphTemplate8 ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(GraphTemplateProperties), nameof(GraphTemplate8), __nestedStoreProperty) is GraphTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphTemplate8 = __nestedPropertyValue;
            }
        }
        
        // The column separator and its template are get-only, so they are only refilled in place
        // and never created here.
        var __nestedPropertyColumnSeparator = __store.GetPropertyObject("ColumnSeparator") as ImmutableSearchTree<string, object>;
        if (ColumnSeparator is { } __nestedInstanceColumnSeparator)
        {
            new AnalysisChannelProperties(nameof(ColumnSeparator), __nestedPropertyColumnSeparator ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceColumnSeparator, __converter, __factory);
        }
        
        // Template follows the Rows pattern, using BarChartTemplateProperties as the factory type.
        var __nestedPropertyTemplate = __store.GetPropertyObject("Template") as ImmutableSearchTree<string, object>;
        if (Template is { } __nestedInstanceTemplate)
        {
            new AnalysisChannelProperties(nameof(Template), __nestedPropertyTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceTemplate, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(Template), __nestedPropertyTemplate ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(BarChartTemplateProperties), nameof(Template), __nestedStoreProperty) is BarChartTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                Template = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyColumnSeparatorTemplate = __store.GetPropertyObject("ColumnSeparatorTemplate") as ImmutableSearchTree<string, object>;
        if (ColumnSeparatorTemplate is { } __nestedInstanceColumnSeparatorTemplate)
        {
            new AnalysisChannelProperties(nameof(ColumnSeparatorTemplate), __nestedPropertyColumnSeparatorTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceColumnSeparatorTemplate, __converter, __factory);
        }
        
        // The six column templates each follow the Rows pattern under their own names.
        var __nestedPropertyCustomGraphColumnTemplate = __store.GetPropertyObject("CustomGraphColumnTemplate") as ImmutableSearchTree<string, object>;
        if (CustomGraphColumnTemplate is { } __nestedInstanceCustomGraphColumnTemplate)
        {
            new AnalysisChannelProperties(nameof(CustomGraphColumnTemplate), __nestedPropertyCustomGraphColumnTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceCustomGraphColumnTemplate, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(CustomGraphColumnTemplate), __nestedPropertyCustomGraphColumnTemplate ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(ColumnTemplateProperties), nameof(CustomGraphColumnTemplate), __nestedStoreProperty) is ColumnTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                CustomGraphColumnTemplate = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyCustomTextColumnTemplate = __store.GetPropertyObject("CustomTextColumnTemplate") as ImmutableSearchTree<string, object>;
        if (CustomTextColumnTemplate is { } __nestedInstanceCustomTextColumnTemplate)
        {
            new AnalysisChannelProperties(nameof(CustomTextColumnTemplate), __nestedPropertyCustomTextColumnTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceCustomTextColumnTemplate, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(CustomTextColumnTemplate), __nestedPropertyCustomTextColumnTemplate ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(ColumnTemplateProperties), nameof(CustomTextColumnTemplate), __nestedStoreProperty) is ColumnTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                CustomTextColumnTemplate = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyCustomSymbolColumnTemplate = __store.GetPropertyObject("CustomSymbolColumnTemplate") as ImmutableSearchTree<string, object>;
        if (CustomSymbolColumnTemplate is { } __nestedInstanceCustomSymbolColumnTemplate)
        {
            new AnalysisChannelProperties(nameof(CustomSymbolColumnTemplate), __nestedPropertyCustomSymbolColumnTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceCustomSymbolColumnTemplate, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(CustomSymbolColumnTemplate), __nestedPropertyCustomSymbolColumnTemplate ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(ColumnTemplateProperties), nameof(CustomSymbolColumnTemplate), __nestedStoreProperty) is ColumnTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                CustomSymbolColumnTemplate = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyGraphColumnTemplate = __store.GetPropertyObject("GraphColumnTemplate") as ImmutableSearchTree<string, object>;
        if (GraphColumnTemplate is { } __nestedInstanceGraphColumnTemplate)
        {
            new AnalysisChannelProperties(nameof(GraphColumnTemplate), __nestedPropertyGraphColumnTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceGraphColumnTemplate, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(GraphColumnTemplate), __nestedPropertyGraphColumnTemplate ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(ColumnTemplateProperties), nameof(GraphColumnTemplate), __nestedStoreProperty) is ColumnTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                GraphColumnTemplate = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertyTextColumnTemplate = __store.GetPropertyObject("TextColumnTemplate") as ImmutableSearchTree<string, object>;
        if (TextColumnTemplate is { } __nestedInstanceTextColumnTemplate)
        {
            new AnalysisChannelProperties(nameof(TextColumnTemplate), __nestedPropertyTextColumnTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceTextColumnTemplate, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(TextColumnTemplate), __nestedPropertyTextColumnTemplate ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(ColumnTemplateProperties), nameof(TextColumnTemplate), __nestedStoreProperty) is ColumnTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                TextColumnTemplate = __nestedPropertyValue;
            }
        }
        
        var __nestedPropertySymbolColumnTemplate = __store.GetPropertyObject("SymbolColumnTemplate") as ImmutableSearchTree<string, object>;
        if (SymbolColumnTemplate is { } __nestedInstanceSymbolColumnTemplate)
        {
            new AnalysisChannelProperties(nameof(SymbolColumnTemplate), __nestedPropertySymbolColumnTemplate ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceSymbolColumnTemplate, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(SymbolColumnTemplate), __nestedPropertySymbolColumnTemplate ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(ColumnTemplateProperties), nameof(SymbolColumnTemplate), __nestedStoreProperty) is ColumnTemplateProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                SymbolColumnTemplate = __nestedPropertyValue;
            }
        }
        
        // Formatting rules are the last nested object loaded before the channels.
        var __nestedPropertyFormattingRules = __store.GetPropertyObject("FormattingRules") as ImmutableSearchTree<string, object>;
        if (FormattingRules is { } __nestedInstanceFormattingRules)
        {
            new AnalysisChannelProperties(nameof(FormattingRules), __nestedPropertyFormattingRules ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__nestedInstanceFormattingRules, __converter, __factory);
        }
        else
        {
            var __nestedStoreProperty = new AnalysisChannelProperties(nameof(FormattingRules), __nestedPropertyFormattingRules ?? ImmutableSearchTree<string, object>.Empty);
            if (__factory.Create(typeof(FormatRulesProperties), nameof(FormattingRules), __nestedStoreProperty) is FormatRulesProperties __nestedPropertyValue)
            {
                __nestedStoreProperty.LoadRecord(__nestedPropertyValue, __converter, __factory);
                FormattingRules = __nestedPropertyValue;
            }
        }
        
        // Reconciles the existing Channels with the store's channels by id. Matching channels are
        // updated in place, new ids are created, and channels with no match are removed, subject
        // to the factory's add and delete hooks.
        var __propertyChannelsList = Channels;
        if (__propertyChannelsList != null)
        {
            // Maps each existing channel's AnalysisChannelId to its channel, so store channels can
            // be matched by id.
            Dictionary<string, ColumnProperties> __existingChannels = new();
            foreach (var __existingChannel in __propertyChannelsList)
            {
                var __id = (__existingChannel as ChannelPropertiesBase).AnalysisChannelId;
                // Channels with a null id are left out of the map, so they are never updated or
                // removed here.
                if (__id != null)
                {
                    // The indexer overwrites, so when two existing channels share an id the later
                    // one is kept. The earlier one is neither updated nor removed.
                    __existingChannels[__id] = (ColumnProperties)__existingChannel;
                }
            }
    
            // The store's channel order decides which channel is created or updated first. The
            // final order comes from the sort below.
            foreach (AnalysisChannelProperties __channelProperty in __store.Channels)
            {
                var __channelId = __channelProperty.Id;
                // A match is removed from the map after loading. If the store lists the same id
                // twice, the first entry updates the existing channel and the second finds no
                // match, so a new channel is created for it.
                if (__existingChannels.TryGetValue(__channelId, out var __channel))
                {
                    __channelProperty.LoadRecord(__channel, __converter, __factory);
                    __existingChannels.Remove(__channelId);
                }
                else
                {
                    // The factory can return null for an id. That store channel is then skipped
                    // and nothing is added.
                    var __newChannel = (ColumnProperties)(__factory.Create(typeof(ColumnProperties), __channelId, __channelProperty));
                    if (__newChannel is not null)
                    {
                        __channelProperty.LoadRecord(__newChannel, __converter, __factory);
                        (__newChannel as ChannelPropertiesBase).AnalysisChannelId = __channelId;
                        // With no ShouldAdd hook every new channel is added. A hook that returns
                        // false drops the channel even though it was created and loaded.
                        if (__factory.ShouldAdd is null || __factory.ShouldAdd(__channelId, __newChannel))
                        {
                            __propertyChannelsList.Add(__newChannel);
                        }
                    }
                }
    
            }
    
            // Anything left in the map had no store entry. It is removed unless ShouldDelete
            // returns false for it.
            foreach (var __oldChannel in __existingChannels.Values)
            {
                if (__factory.ShouldDelete is null || __factory.ShouldDelete(__oldChannel))
                {
                    __propertyChannelsList.Remove(__oldChannel);
                }
            }
    
            // Sorting runs after all adds and removals, so new channels go to their sorted place
            // instead of staying at the end.
            OrderedChannelSorter.Sort(__propertyChannelsList);
        }
        // The source strings are loaded after everything else and have no default chain. A missing
        // entry always becomes null.
        var __propertyIsNewSourceValue = __store.GetPropertyObject("IsNewSource");
        if (__propertyIsNewSourceValue != null)
        {
            if (__propertyIsNewSourceValue is string __propertySpecificValue23)
            {
                IsNewSource = __propertySpecificValue23;
            }
            else
            {
                IsNewSource = __converter.ChangeType<string>(__propertyIsNewSourceValue);
            }
        }
        else
        {
            // Clearing on a missing entry means a record that had its source cleared by
            // ApplyVariablesGenerated loads with no variable binding.
            IsNewSource = null;
        }
        var __propertyDefaultHeaderTextSourceValue = __store.GetPropertyObject("DefaultHeaderTextSource");
        if (__propertyDefaultHeaderTextSourceValue != null)
        {
            if (__propertyDefaultHeaderTextSourceValue is string __propertySpecificValue24)
            {
                DefaultHeaderTextSource = __propertySpecificValue24;
            }
            else
            {
                DefaultHeaderTextSource = __converter.ChangeType<string>(__propertyDefaultHeaderTextSourceValue);
            }
        }
        else
        {
            DefaultHeaderTextSource = null;
        }
        var __propertyDefaultFooterTextSourceValue = __store.GetPropertyObject("DefaultFooterTextSource");
        if (__propertyDefaultFooterTextSourceValue != null)
        {
            if (__propertyDefaultFooterTextSourceValue is string __propertySpecificValue25)
            {
                DefaultFooterTextSource = __propertySpecificValue25;
            }
            else
            {
                DefaultFooterTextSource = __converter.ChangeType<string>(__propertyDefaultFooterTextSourceValue);
            }
        }
        else
        {
            DefaultFooterTextSource = null;
        }
        var __propertyDefaultCellTextSourceValue = __store.GetPropertyObject("DefaultCellTextSource");
        if (__propertyDefaultCellTextSourceValue != null)
        {
            if (__propertyDefaultCellTextSourceValue is string __propertySpecificValue26)
            {
                DefaultCellTextSource = __propertySpecificValue26;
            }
            else
            {
                DefaultCellTextSource = __converter.ChangeType<string>(__propertyDefaultCellTextSourceValue);
            }
        }
        else
        {
            DefaultCellTextSource = null;
        }
        var __propertyIncludeNewSeriesByDefaultSourceValue = __store.GetPropertyObject("IncludeNewSeriesByDefaultSource");
        if (__propertyIncludeNewSeriesByDefaultSourceValue != null)
        {
            if (__propertyIncludeNewSeriesByDefaultSourceValue is string __propertySpecificValue27)
            {
                IncludeNewSeriesByDefaultSource = __propertySpecificValue27;
            }
            else
            {
                IncludeNewSeriesByDefaultSource = __converter.ChangeType<string>(__propertyIncludeNewSeriesByDefaultSourceValue);
            }
        }
        else
        {
            IncludeNewSeriesByDefaultSource = null;
        }
        var __propertyDefaultLegendTextSourceValue = __store.GetPropertyObject("DefaultLegendTextSource");
        if (__propertyDefaultLegendTextSourceValue != null)
        {
            if (__propertyDefaultLegendTextSourceValue is string __propertySpecificValue28)
            {
                DefaultLegendTextSource = __propertySpecificValue28;
            }
            else
            {
                DefaultLegendTextSource = __converter.ChangeType<string>(__propertyDefaultLegendTextSourceValue);
            }
        }
        else
        {
            DefaultLegendTextSource = null;
        }
        var __propertyIsReversedSourceValue = __store.GetPropertyObject("IsReversedSource");
        if (__propertyIsReversedSourceValue != null)
        {
            if (__propertyIsReversedSourceValue is string __propertySpecificValue29)
            {
                IsReversedSource = __propertySpecificValue29;
            }
            else
            {
                IsReversedSource = __converter.ChangeType<string>(__propertyIsReversedSourceValue);
            }
        }
        else
        {
            IsReversedSource = null;
        }
        var __propertyWidthModeSourceValue = __store.GetPropertyObject("WidthModeSource");
        if (__propertyWidthModeSourceValue != null)
        {
            if (__propertyWidthModeSourceValue is string __propertySpecificValue30)
            {
                WidthModeSource = __propertySpecificValue30;
            }
            else
            {
                WidthModeSource = __converter.ChangeType<string>(__propertyWidthModeSourceValue);
            }
        }
        else
        {
            WidthModeSource = null;
        }
        var __propertyDisplayWidthSourceValue = __store.GetPropertyObject("DisplayWidthSource");
        if (__propertyDisplayWidthSourceValue != null)
        {
            if (__propertyDisplayWidthSourceValue is string __propertySpecificValue31)
            {
                DisplayWidthSource = __propertySpecificValue31;
            }
            else
            {
                DisplayWidthSource = __converter.ChangeType<string>(__propertyDisplayWidthSourceValue);
            }
        }
        else
        {
            DisplayWidthSource = null;
        }
        var __propertyMaxWidthSourceValue = __store.GetPropertyObject("MaxWidthSource");
        if (__propertyMaxWidthSourceValue != null)
        {
            if (__propertyMaxWidthSourceValue is string __propertySpecificValue32)
            {
                MaxWidthSource = __propertySpecificValue32;
            }
            else
            {
                MaxWidthSource = __converter.ChangeType<string>(__propertyMaxWidthSourceValue);
            }
        }
        else
        {
            MaxWidthSource = null;
        }
        // This is the last property read. After it the method calls DoneSettingPropertiesFromSet
        // when this instance implements IManuscriptPropertiesState, so that hook sees every loaded
        // value.
        var __propertySelectedChartUnitSourceValue = __store.GetPropertyObject("SelectedChartUnitSource");
        if (__propertySelectedChartUnitSourceValue != null)
        {
            if (__propertySelectedChartUnitSourceValue is string __propertySpecificValue33)
            {
                SelectedChartUnitSource = __propertySpecificValue33;
            }
            else
            {
                SelectedChartUnitSource = __converter.ChangeType<string>(__propertySelectedChartUnitSourceValue);
            }
        }
        else
        {
            SelectedChartUnitSource = null;
        }
        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    /// <summary>
    /// The variable source of <see cref="IsNew"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "IsNew" })]
    public string? IsNewSource
    {
        // Source strings are set through SetProperty, not UpdateProperty like the values they
        // bind. Only ApplyVariablesGenerated gives a "Variable\\" value meaning.
        get => m_isNewSource;
        set => SetProperty(ref m_isNewSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="DefaultHeaderText"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultHeaderText" })]
    public string? DefaultHeaderTextSource
    {
        // Binds DefaultHeaderText to a document variable when the text starts with "Variable\\".
        get => m_defaultHeaderTextSource;
        set => SetProperty(ref m_defaultHeaderTextSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="DefaultFooterText"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultFooterText" })]
    public string? DefaultFooterTextSource
    {
        // Binds DefaultFooterText the same way. A missing variable clears this source during
        // variable resolution.
        get => m_defaultFooterTextSource;
        set => SetProperty(ref m_defaultFooterTextSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="DefaultCellText"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultCellText" })]
    public string? DefaultCellTextSource
    {
        // Binds DefaultCellText. The variable's value is converted to string before it is stored.
        get => m_defaultCellTextSource;
        set => SetProperty(ref m_defaultCellTextSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="IncludeNewSeriesByDefault"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "IncludeNewSeriesByDefault" })]
    public string? IncludeNewSeriesByDefaultSource
    {
        // Binds IncludeNewSeriesByDefault. The variable's value is converted to bool when it is
        // not one already.
        get => m_includeNewSeriesByDefaultSource;
        set => SetProperty(ref m_includeNewSeriesByDefaultSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="DefaultLegendText"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultLegendText" })]
    public string? DefaultLegendTextSource
    {
        // Binds DefaultLegendText in the same way as the other text sources.
        get => m_defaultLegendTextSource;
        set => SetProperty(ref m_defaultLegendTextSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="IsReversed"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "IsReversed" })]
    public string? IsReversedSource
    {
        // Binds IsReversed. The resolved value reaches the instance when the store is loaded.
        get => m_isReversedSource;
        set => SetProperty(ref m_isReversedSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="WidthMode"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "WidthMode" })]
    public string? WidthModeSource
    {
        // Binds WidthMode. The variable's value is converted to the enum when needed.
        get => m_widthModeSource;
        set => SetProperty(ref m_widthModeSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="DisplayWidth"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DisplayWidth" })]
    public string? DisplayWidthSource
    {
        // Binds DisplayWidth. The resolved width is in the unit that applies when the store is
        // loaded.
        get => m_displayWidthSource;
        set => SetProperty(ref m_displayWidthSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="MaxWidth"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "MaxWidth" })]
    public string? MaxWidthSource
    {
        // Binds MaxWidth in pixels. On load it overrides the MaxWidth derived from DisplayWidth.
        get => m_maxWidthSource;
        set => SetProperty(ref m_maxWidthSource, value);
    }

    /// <summary>
    /// The variable source of <see cref="SelectedChartUnit"/>.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SelectedChartUnit" })]
    public string? SelectedChartUnitSource
    {
        // Binds SelectedChartUnit. A resolved unit different from the current one recomputes
        // DisplayWidth on load.
        get => m_selectedChartUnitSource;
        set => SetProperty(ref m_selectedChartUnitSource, value);
    }
}
