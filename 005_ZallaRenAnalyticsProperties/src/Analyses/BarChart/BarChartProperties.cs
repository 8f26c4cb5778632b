/*
 * Holds the settings of one bar chart analysis as change-notifying properties and moves them
 * between three forms: another BarChartProperties instance, a keyed property store, and a map of
 * document variables. ApplyTo copies values onto a target object, gating each property with an
 * optional filter and creating missing nested objects through an IRecordFactory.
 * ApplyVariablesGenerated is registered by the static constructor and rewrites a store, replacing
 * values whose companion Source property holds a "Variable\" key with that variable's value.
 * LoadRecordFromStoreGenerated reads a store back into the object and reconciles Channels by id.
 * DisplayWidth, MaxWidth and SelectedChartUnit are linked through their setters, so the order they
 * are assigned in changes the result.
 */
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
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    /// <summary>
    /// Represents the options for the analysis of a single chart
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class BarChartProperties : BarChartTemplateProperties, IChartPresentation
    {
        /// <summary>
        /// Gets the collection of activated variables
        /// </summary>
        [ManuscriptNestedProperty]
        public OrderedObservableNestedItems<ActivatableVariable> ActivatedVariableIds { get; } = [];

        /// <summary>
        /// Per-column settings of the chart. The setter is protected init, so outside code changes
        /// the list's contents, never the list itself. ApplyTo passes source and target lists to
        /// ManuscriptUtilities.ForEachIndex. LoadRecordFromStoreGenerated edits this same list in
        /// place, matching stored channels to items by AnalysisChannelId.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<ColumnProperties> Channels { get; protected init; } = [];

        /// <summary>
        /// Starts false. Among the methods in this class, only ApplyTo touches it, copying it to
        /// the target when the filter allows; LoadRecordFromStoreGenerated neither reads nor writes
        /// it.
        /// </summary>
        [PresentationProperty]
        public bool SaveAllProperties { get; set; } = false;

        /// <summary>
        /// Units offered for the chart width. The list is separate from StandardSizes, which only
        /// has preset lists for Pixels, Inches and Millimeters and falls back to the pixel list for
        /// any other unit.
        /// </summary>
        public IEnumerable<ChartSizeUnit> UnitOptions { get; set; } = [ChartSizeUnit.Pixels, ChartSizeUnit.Millimeters, ChartSizeUnit.Inches];

        /// <summary>
        /// Preset widths returned by StandardSizes while SelectedChartUnit is Pixels, and also for
        /// any unit value the switch does not name.
        /// </summary>
        private readonly IEnumerable<double> m_standardSizesPixel = [200, 500, 1000, 1500];
        /// <summary>
        /// Preset widths returned by StandardSizes while SelectedChartUnit is Inches.
        /// </summary>
        private readonly IEnumerable<double> m_standardSizesInch = [2.0, 4.0, 8.0, 10.0];
        /// <summary>
        /// Preset widths returned by StandardSizes while SelectedChartUnit is Millimeters. The
        /// three preset fields are readonly and no method in this class changes their contents.
        /// </summary>
        private readonly IEnumerable<double> m_standardSizesMillimeter = [80.0, 100.0, 150.0, 200.0];

        /// <summary>
        /// Backing field for the first of eight GraphTemplate slots. All eight share one shape:
        /// nullable, settable through UpdateProperty, copied by ApplyTo with on-demand creation,
        /// and loaded by LoadRecordFromStoreGenerated under the store key that matches the property
        /// name.
        /// </summary>
        private GraphTemplateProperties? m_graphTemplate1;
        /// <summary>
        /// Marks the slot as a nested property. ApplyTo, ApplyVariablesGenerated and
        /// LoadRecordFromStoreGenerated each handle it as a sub-record under the key
        /// "GraphTemplate1", not as a single value.
        /// </summary>
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate1
        {
            get => m_graphTemplate1;
            set => UpdateProperty(ref m_graphTemplate1, value);
        }

        private GraphTemplateProperties? m_graphTemplate2;
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate2
        {
            get => m_graphTemplate2;
            set => UpdateProperty(ref m_graphTemplate2, value);
        }

        private GraphTemplateProperties? m_graphTemplate3;
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate3
        {
            get => m_graphTemplate3;
            set => UpdateProperty(ref m_graphTemplate3, value);
        }

        private GraphTemplateProperties? m_graphTemplate4;
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate4
        {
            get => m_graphTemplate4;
            set => UpdateProperty(ref m_graphTemplate4, value);
        }

        private GraphTemplateProperties? m_graphTemplate5;
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate5
        {
            get => m_graphTemplate5;
            set => UpdateProperty(ref m_graphTemplate5, value);
        }

        private GraphTemplateProperties? m_graphTemplate6;
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate6
        {
            get => m_graphTemplate6;
            set => UpdateProperty(ref m_graphTemplate6, value);
        }

        private GraphTemplateProperties? m_graphTemplate7;
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate7
        {
            get => m_graphTemplate7;
            set => UpdateProperty(ref m_graphTemplate7, value);
        }

        private GraphTemplateProperties? m_graphTemplate8;
        /// <summary>
        /// The last of the eight GraphTemplate slots. Adding a ninth slot means adding matching
        /// blocks to ApplyTo, ApplyVariablesGenerated and LoadRecordFromStoreGenerated, because
        /// each method names every slot explicitly.
        /// </summary>
        [ManuscriptNestedPropertyAttribute()]
        public GraphTemplateProperties? GraphTemplate8
        {
            get => m_graphTemplate8;
            set => UpdateProperty(ref m_graphTemplate8, value);
        }

        /// <summary>
        /// Get-only and assigned once in the protected constructor. Since no setter exists, ApplyTo
        /// throws ArgumentException when the target's ColumnSeparator is null, and
        /// LoadRecordFromStoreGenerated only loads into it when it is non-null; it is never
        /// replaced.
        /// </summary>
        [ManuscriptNestedPropertyAttribute()]
        public ColumnSeparatorProperties ColumnSeparator { get; }

        /// <summary>
        /// A nested BarChartTemplateProperties. That is the same type this class derives from, so a
        /// chart can hold a separate template object. ApplyTo creates one on the target through the
        /// record factory when the target has none.
        /// </summary>
        private BarChartTemplateProperties? m_template;
        [ManuscriptNestedPropertyAttribute()]
        public BarChartTemplateProperties? Template
        {
            get => m_template;
            set => UpdateProperty(ref m_template, value);
        }

        /// <summary>
        /// Get-only like ColumnSeparator and also set only by the constructor. ApplyTo requires
        /// both source and target values to be non-null when the filter admits it, and throws
        /// ArgumentException otherwise.
        /// </summary>
        [ManuscriptNestedPropertyAttribute()]
        public ColumnSeparatorTemplateProperties ColumnSeparatorTemplate { get; }

        /// <summary>
        /// The three Custom*ColumnTemplate slots and the three plain *ColumnTemplate slots all hold
        /// ColumnTemplateProperties. Each is copied and loaded under its own property name, so the
        /// six never share a store entry.
        /// </summary>
        private ColumnTemplateProperties? m_customGraphColumnTemplate;
        [ManuscriptNestedPropertyAttribute()]
        public ColumnTemplateProperties? CustomGraphColumnTemplate
        {
            get => m_customGraphColumnTemplate;
            set => UpdateProperty(ref m_customGraphColumnTemplate, value);
        }

        private ColumnTemplateProperties? m_customTextColumnTemplate;
        [ManuscriptNestedPropertyAttribute()]
        public ColumnTemplateProperties? CustomTextColumnTemplate
        {
            get => m_customTextColumnTemplate;
            set => UpdateProperty(ref m_customTextColumnTemplate, value);
        }

        private ColumnTemplateProperties? m_customSymbolColumnTemplate;
        [ManuscriptNestedPropertyAttribute()]
        public ColumnTemplateProperties? CustomSymbolColumnTemplate
        {
            get => m_customSymbolColumnTemplate;
            set => UpdateProperty(ref m_customSymbolColumnTemplate, value);
        }

        /// <summary>
        /// Non-custom graph column template. In ApplyTo and LoadRecordFromStoreGenerated it follows
        /// the same null-means-create-through-factory rule as the custom templates above it.
        /// </summary>
        private ColumnTemplateProperties? m_graphColumnTemplate;
        [ManuscriptNestedPropertyAttribute()]
        public ColumnTemplateProperties? GraphColumnTemplate
        {
            get => m_graphColumnTemplate;
            set => UpdateProperty(ref m_graphColumnTemplate, value);
        }

        private ColumnTemplateProperties? m_textColumnTemplate;
        [ManuscriptNestedPropertyAttribute()]
        public ColumnTemplateProperties? TextColumnTemplate
        {
            get => m_textColumnTemplate;
            set => UpdateProperty(ref m_textColumnTemplate, value);
        }

        private ColumnTemplateProperties? m_symbolColumnTemplate;
        [ManuscriptNestedPropertyAttribute()]
        public ColumnTemplateProperties? SymbolColumnTemplate
        {
            get => m_symbolColumnTemplate;
            set => UpdateProperty(ref m_symbolColumnTemplate, value);
        }

        /// <summary>
        /// Start of the displayed range. Like the end value below, it is copied by ApplyTo but not
        /// loaded from the store, and no code here checks it against ActualDisplayRangeEnd.
        /// </summary>
        private int m_actualDisplayRangeStart;

        [PresentationProperty]
        public int ActualDisplayRangeStart
        {
            get => m_actualDisplayRangeStart;
            set => UpdateProperty(ref m_actualDisplayRangeStart, value);
        }

        /// <summary>
        /// End of the displayed range. No code here requires it to be at least
        /// ActualDisplayRangeStart.
        /// </summary>
        private int m_actualDisplayRangeEnd;
        [PresentationProperty]
        public int ActualDisplayRangeEnd
        {
            get => m_actualDisplayRangeEnd;
            set => UpdateProperty(ref m_actualDisplayRangeEnd, value);
        }

        /// <summary>
        /// Lookup from alias to id. ApplyTo assigns the same dictionary reference to the target
        /// rather than building a new dictionary, and nothing here keeps it consistent with
        /// IdToAliasMap.
        /// </summary>
        private IReadOnlyDictionary<string, string>? m_aliasToIdMap;
        [PresentationProperty]
        public IReadOnlyDictionary<string, string>? AliasToIdMap
        {
            get => m_aliasToIdMap;
            set => UpdateProperty(ref m_aliasToIdMap, value);
        }

        /// <summary>
        /// Reverse lookup from id to alias. It is set independently of AliasToIdMap; callers must
        /// keep the two maps in step themselves if they rely on both.
        /// </summary>
        private IReadOnlyDictionary<string, string>? m_idToAliasMap;
        [PresentationProperty]
        public IReadOnlyDictionary<string, string>? IdToAliasMap
        {
            get => m_idToAliasMap;
            set => UpdateProperty(ref m_idToAliasMap, value);
        }

        /// <summary>
        /// Nested row settings. ApplyTo throws if the source value is null while the filter admits
        /// it, and creates the target's instance through the record factory when the target has
        /// none.
        /// </summary>
        private RowsProperties? m_rows;
        [ManuscriptNestedProperty]
        public RowsProperties? Rows
        {
            get => m_rows;
            set => UpdateProperty(ref m_rows, value);
        }

        private IExpressionContextData? m_headerDefaultExpressionContext;
        /// <summary>
        /// Left out of System.Text.Json serialization. It is copied only by ApplyTo and is not read
        /// from the property store by LoadRecordFromStoreGenerated.
        /// </summary>
        [JsonIgnore]
        [PresentationProperty]
        public IExpressionContextData? HeaderDefaultExpressionContext
        {
            get => m_headerDefaultExpressionContext;
            set => UpdateProperty(ref m_headerDefaultExpressionContext, value);
        }

        #region Chart fields --------------------------------------------------+

        /// <summary>
        /// Starts true. When the store has no "IsNew" value and no default provider applies,
        /// LoadRecordFromStoreGenerated also sets true, matching the attribute's Default.
        /// IsNewSource can override it through a document variable.
        /// </summary>
        private bool m_isNew = true;
        [ManuscriptProperty("New analysis", Default = true)]
        public bool IsNew
        {
            get => m_isNew;
            set => UpdateProperty(ref m_isNew, value);
        }

        /// <summary>
        /// The field starts with "{c AutomaticColumnTitle}", while the attribute's Default and the
        /// last fallback in LoadRecordFromStoreGenerated use the longer string that also appends
        /// the display-unit part. So a freshly constructed object and one loaded from an empty
        /// store start with different header text.
        /// </summary>
        private string m_defaultHeaderText = "{c AutomaticColumnTitle}";
        [ManuscriptProperty("Default header text", Default = "{c AutomaticColumnTitle}{s .DisplayUnit -pd \", \" -m}")]
        public string DefaultHeaderText
        {
            get => m_defaultHeaderText;
            set => UpdateProperty(ref m_defaultHeaderText, value);
        }

        /// <summary>
        /// Starts empty. The attribute's Default and the load fallback are also the empty string,
        /// so an unloaded object and a loaded object with no stored value agree.
        /// </summary>
        private string m_defaultFooterText = string.Empty;
        [ManuscriptProperty("Default footer text", Default = "")]
        public string DefaultFooterText
        {
            get => m_defaultFooterText;
            set => UpdateProperty(ref m_defaultFooterText, value);
        }

        /// <summary>
        /// Field initializer, attribute Default and load fallback all use the same "{s .Value}"
        /// template.
        /// </summary>
        private string m_defaultCellText = "{s .Value}";
        [ManuscriptProperty("Default cell text", Default = "{s .Value}")]
        public string DefaultCellText
        {
            get => m_defaultCellText;
            set => UpdateProperty(ref m_defaultCellText, value);
        }

        /// <summary>
        /// CommunityToolkit.Mvvm supplies the IncludeNewSeriesByDefault property from this field,
        /// and the property: target puts the ManuscriptProperty attribute on that property. The
        /// bool field itself starts false, but LoadRecordFromStoreGenerated sets true when neither
        /// the store nor a default provider gives a value.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("IncludeNewSeriesByDefault", Default = true)]
        private bool m_includeNewSeriesByDefault;

        /// <summary>
        /// Field initializer, attribute Default and load fallback all use "{s .GraphText}".
        /// </summary>
        private string m_defaultLegendText = "{s .GraphText}";
        [ManuscriptProperty("Default legend text", Default = "{s .GraphText}")]
        public string DefaultLegendText
        {
            get => m_defaultLegendText;
            set => UpdateProperty(ref m_defaultLegendText, value);
        }

        /// <summary>
        /// Value labels for the chart. ApplyTo copies them when the filter allows, and
        /// LoadRecordFromStoreGenerated leaves them untouched.
        /// </summary>
        private ValueLabels? m_valueLabels;
        [PresentationProperty]
        public ValueLabels? ValueLabels
        {
            get => m_valueLabels;
            set => UpdateProperty(ref m_valueLabels, value);
        }

        /// <summary>
        /// Series calendar. Copied by ApplyTo only; it takes no part in variable substitution or
        /// store loading here.
        /// </summary>
        private SeriesCalendar? m_calendar;
        [PresentationProperty]
        public SeriesCalendar? Calendar
        {
            get => m_calendar;
            set => UpdateProperty(ref m_calendar, value);
        }

        /// <summary>
        /// Starts false. The attribute Default and the load fallback agree. IsReversedSource can
        /// replace it with a bool document variable.
        /// </summary>
        private bool m_isReversed;
        [ManuscriptProperty("Is reversed", Default = false)]
        public bool IsReversed
        {
            get => m_isReversed;
            set => UpdateProperty(ref m_isReversed, value);
        }

        /// <summary>
        /// Width in pixels. The DisplayWidth setter rewrites it each time DisplayWidth is set,
        /// converting from the selected unit.
        /// </summary>
        private double m_maxWidth;
        /// <summary>
        /// Width expressed in SelectedChartUnit. It is the value the user edits; MaxWidth is
        /// derived from it.
        /// </summary>
        private double m_displayWidth;
        /// <summary>
        /// No setter logic couples the width mode to the two width fields. Its default is
        /// WidthMode.Automatic when loaded without a stored or provider value.
        /// </summary>
        private WidthMode m_widthMode;

        [ManuscriptProperty("Width mode", Default = WidthMode.Automatic)] // Default value
        public WidthMode WidthMode
        {
            get => m_widthMode;
            set => UpdateProperty(ref m_widthMode, value);
        }

        /// <summary>
        /// The attribute Default of 200.0 is also the load fallback. The field itself starts at 0
        /// until a setter or load runs.
        /// </summary>
        [ManuscriptProperty("Display width", Default = 200.0)] // Default value
        public double DisplayWidth
        {
            get => m_displayWidth;
            set
            {
                // Stores the new value first. The MaxWidth conversion below runs whatever
                // UpdateProperty returns, so assigning an unchanged DisplayWidth still rewrites
                // MaxWidth.
                UpdateProperty(ref m_displayWidth, value);
                // Converts from the unit held in m_selectedChartUnit at this moment, read from the
                // field. When SelectedChartUnit is about to change, the order of assignment
                // decides which unit the conversion uses.
                MaxWidth = ChartSizeUnitConverterBase.TransformUnitToPixel(value, m_selectedChartUnit);
            }
        }

        /// <summary>
        /// Pixel width. Setting it directly does not update DisplayWidth; only changing
        /// SelectedChartUnit converts it back into DisplayWidth.
        /// </summary>
        [ManuscriptProperty("Max width", Default = 200.0)] // Default value
        public double MaxWidth
        {
            get => m_maxWidth;
            set => UpdateProperty(ref m_maxWidth, value);
        }

        /// <summary>
        /// Chosen on each read from the current unit. For example, with SelectedChartUnit set to
        /// Inches a read returns 2.0, 4.0, 8.0 and 10.0; with Millimeters it returns 80, 100, 150
        /// and 200. The SelectedChartUnit setter raises a change notice for this property, because
        /// it has no field of its own.
        /// </summary>
        public IEnumerable<double> StandardSizes => SelectedChartUnit switch
        {
            ChartSizeUnit.Pixels => m_standardSizesPixel,
            ChartSizeUnit.Inches => m_standardSizesInch,
            ChartSizeUnit.Millimeters => m_standardSizesMillimeter,
            _ => m_standardSizesPixel
        };

        /// <summary>
        /// Also read directly by the DisplayWidth setter, so its value at the time DisplayWidth is
        /// assigned decides how MaxWidth is computed.
        /// </summary>
        private ChartSizeUnit m_selectedChartUnit;
        [ManuscriptProperty("Unit", Default = ChartSizeUnit.Pixels)] // Default value
        public ChartSizeUnit SelectedChartUnit
        {
            get => m_selectedChartUnit;
            set
            {
                // Only when UpdateProperty returns true is DisplayWidth recomputed from the stored
                // pixel MaxWidth in the new unit. That assignment goes through the DisplayWidth
                // setter, which in turn sets MaxWidth again by converting back to pixels with the
                // new unit.
                if (UpdateProperty(ref m_selectedChartUnit, value))
                    DisplayWidth = ChartSizeUnitConverterBase.TransformPixelToUnit(MaxWidth, value);

                // Raised on every assignment, even when the unit did not change, so bindings on
                // StandardSizes refresh in both cases.
                OnPropertyChanged(nameof(StandardSizes));
            }
        }

        /// <summary>
        /// Nested formatting rules of type FormatRulesProperties. ApplyTo and
        /// LoadRecordFromStoreGenerated create an instance through the record factory when none
        /// exists.
        /// </summary>
        private FormatRulesProperties? m_formattingRules;
        [ManuscriptNestedProperty]
        public FormatRulesProperties? FormattingRules
        {
            get => m_formattingRules;
            set => UpdateProperty(ref m_formattingRules, value);
        }

        #endregion ------------------------------------------------------------+

        /// <summary>
        /// Initializes a new instance of the <see cref="BarChartProperties"/> class
        /// </summary>
        public BarChartProperties()
            : this(new ColumnSeparatorProperties(), new ColumnSeparatorTemplateProperties())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarChartProperties"/> class
        /// </summary>
        protected BarChartProperties(ColumnSeparatorProperties separator, ColumnSeparatorTemplateProperties separatorTemplate)
        {
            // The public constructor passes fresh separator objects here. A derived class can pass
            // its own, and these are the only assignments the two get-only properties ever
            // receive.
            ColumnSeparator = separator;
            ColumnSeparatorTemplate = separatorTemplate;
        }

        /// <summary>
        /// Copies this object's settings onto target. The filter is called as filter(this,
        /// propertyName), and a property is copied only when the filter is null or returns true.
        /// The base class copies its own properties first. Then come plain values, then the Source
        /// strings, then the 20 nested objects and finally Channels. An exception thrown partway
        /// leaves the properties before it already copied.
        /// </summary>
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            // A null target is rejected before anything is copied, so the base call never sees
            // null.
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // Runs for any VariableProperties target, including ones that are not bar charts, so
            // base-level settings are copied even when the rest of this method is skipped.
            base.ApplyTo(target, recordFactory, filter);

            // Targets of another type receive only what the base class copied; all
            // bar-chart-specific properties below are skipped without an error.
            if (target is not BarChartProperties bc)
                return;

            // The same filter check guards every property below. With filter null all of them are
            // copied; a filter returning false for a name leaves the target's current value in
            // place.
            if (filter == null || filter(this, nameof(SaveAllProperties)))
                bc.SaveAllProperties = SaveAllProperties;
            if (filter == null || filter(this, nameof(ActualDisplayRangeStart)))
                bc.ActualDisplayRangeStart = ActualDisplayRangeStart;
            if (filter == null || filter(this, nameof(ActualDisplayRangeEnd)))
                bc.ActualDisplayRangeEnd = ActualDisplayRangeEnd;
            if (filter == null || filter(this, nameof(ValueLabels)))
                bc.ValueLabels = ValueLabels;
            if (filter == null || filter(this, nameof(Calendar)))
                bc.Calendar = Calendar;
            if (filter == null || filter(this, nameof(AliasToIdMap)))
                bc.AliasToIdMap = AliasToIdMap;
            if (filter == null || filter(this, nameof(IdToAliasMap)))
                bc.IdToAliasMap = IdToAliasMap;
            if (filter == null || filter(this, nameof(HeaderDefaultExpressionContext)))
                bc.HeaderDefaultExpressionContext = HeaderDefaultExpressionContext;
            if (filter == null || filter(this, nameof(IsNew)))
                bc.IsNew = IsNew;
            if (filter == null || filter(this, nameof(DefaultHeaderText)))
                bc.DefaultHeaderText = DefaultHeaderText;
            if (filter == null || filter(this, nameof(DefaultFooterText)))
                bc.DefaultFooterText = DefaultFooterText;
            if (filter == null || filter(this, nameof(DefaultCellText)))
                bc.DefaultCellText = DefaultCellText;
            if (filter == null || filter(this, nameof(IncludeNewSeriesByDefault)))
                bc.IncludeNewSeriesByDefault = IncludeNewSeriesByDefault;
            if (filter == null || filter(this, nameof(DefaultLegendText)))
                bc.DefaultLegendText = DefaultLegendText;
            if (filter == null || filter(this, nameof(IsReversed)))
                bc.IsReversed = IsReversed;
            // The next four assignments run in a fixed order. Changing it changes the target's
            // final widths, because the DisplayWidth and SelectedChartUnit setters both write
            // MaxWidth.
            if (filter == null || filter(this, nameof(WidthMode)))
                bc.WidthMode = WidthMode;
            // Setting DisplayWidth on the target converts it to pixels with the target's current
            // unit, not the source's, and writes that to bc.MaxWidth.
            if (filter == null || filter(this, nameof(DisplayWidth)))
                bc.DisplayWidth = DisplayWidth;
            // Overwrites the MaxWidth the line above derived, so the target now holds the source's
            // pixel width whatever its old unit was.
            if (filter == null || filter(this, nameof(MaxWidth)))
                bc.MaxWidth = MaxWidth;
            // If the unit actually changes on the target, its setter recomputes bc.DisplayWidth
            // from the MaxWidth just copied, which writes MaxWidth once more through the
            // DisplayWidth setter.
            if (filter == null || filter(this, nameof(SelectedChartUnit)))
                bc.SelectedChartUnit = SelectedChartUnit;

            // The eleven Source strings are copied after their target values. Each holds a
            // "Variable\" key or null and does not itself change the value it points at.
            if (filter == null || filter(this, nameof(IsNewSource)))
                bc.IsNewSource = IsNewSource;
            if (filter == null || filter(this, nameof(DefaultHeaderTextSource)))
                bc.DefaultHeaderTextSource = DefaultHeaderTextSource;
            if (filter == null || filter(this, nameof(DefaultFooterTextSource)))
                bc.DefaultFooterTextSource = DefaultFooterTextSource;
            if (filter == null || filter(this, nameof(DefaultCellTextSource)))
                bc.DefaultCellTextSource = DefaultCellTextSource;
            if (filter == null || filter(this, nameof(IncludeNewSeriesByDefaultSource)))
                bc.IncludeNewSeriesByDefaultSource = IncludeNewSeriesByDefaultSource;
            if (filter == null || filter(this, nameof(DefaultLegendTextSource)))
                bc.DefaultLegendTextSource = DefaultLegendTextSource;
            if (filter == null || filter(this, nameof(IsReversedSource)))
                bc.IsReversedSource = IsReversedSource;
            if (filter == null || filter(this, nameof(WidthModeSource)))
                bc.WidthModeSource = WidthModeSource;
            if (filter == null || filter(this, nameof(DisplayWidthSource)))
                bc.DisplayWidthSource = DisplayWidthSource;
            if (filter == null || filter(this, nameof(MaxWidthSource)))
                bc.MaxWidthSource = MaxWidthSource;
            if (filter == null || filter(this, nameof(SelectedChartUnitSource)))
                bc.SelectedChartUnitSource = SelectedChartUnitSource;

            // ActivatedVariableIds has no setter, so both sides must already exist; its contents
            // are merged by ApplyProperties2 instead of replacing the collection.
            if (filter == null || filter(this, nameof(ActivatedVariableIds)))
            {
                // A null source value throws ArgumentException here rather than skipping, even
                // though the earlier properties are already copied to the target.
                var s = ActivatedVariableIds ?? throw new ArgumentException($"Nested property 'ActivatedVariableIds' in source must not be null.");
                var t = bc.ActivatedVariableIds ?? throw new ArgumentException($"Nested target property 'ActivatedVariableIds' must not be null because it does not have a setter.");
                // Copies nested values from s into t with the same record factory and filter, so
                // the filter is also consulted for the nested object's members.
                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            // Pattern shared by the nullable nested properties below: the source value must be
            // set, and a missing target value is created before copying into it.
            if (filter == null || filter(this, nameof(Rows)))
            {
                var s = Rows ?? throw new ArgumentException($"Nested property 'Rows' in source must not be null.");
                var t = bc.Rows;
                if (t == null)
                {
                    // The factory gets the type, the property name and the source object. If it
                    // returns null, a plain new RowsProperties is used, so t is never null when
                    // ApplyProperties2 runs.
                    t = (RowsProperties?)recordFactory.Create(typeof(RowsProperties), "Rows", s)
                        ?? new RowsProperties();
                    // Assigns the new object to the target before it is filled, so the target
                    // holds it even if ApplyProperties2 then throws.
                    bc.Rows = t;
                }
                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }

            // Each of the eight graph template blocks uses its own property name both as the
            // filter key and as the name passed to recordFactory.Create.
            if (filter == null || filter(this, nameof(GraphTemplate1)))
            {
                // A null GraphTemplate1 on the source makes ApplyTo throw when no filter excludes
                // it, so full copies need every nested template slot set on the source.
                var s = GraphTemplate1 ?? throw new ArgumentException($"Nested property 'GraphTemplate1' in source must not be null.");
                var t = bc.GraphTemplate1;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate1", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate1 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphTemplate2)))
            {
                var s = GraphTemplate2 ?? throw new ArgumentException("Nested property 'GraphTemplate2' in source must not be null.");
                var t = bc.GraphTemplate2;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate2", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate2 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphTemplate3)))
            {
                var s = GraphTemplate3 ?? throw new ArgumentException("Nested property 'GraphTemplate3' in source must not be null.");
                var t = bc.GraphTemplate3;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate3", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate3 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphTemplate4)))
            {
                var s = GraphTemplate4 ?? throw new ArgumentException("Nested property 'GraphTemplate4' in source must not be null.");
                var t = bc.GraphTemplate4;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate4", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate4 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphTemplate5)))
            {
                var s = GraphTemplate5 ?? throw new ArgumentException("Nested property 'GraphTemplate5' in source must not be null.");
                var t = bc.GraphTemplate5;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate5", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate5 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphTemplate6)))
            {
                var s = GraphTemplate6 ?? throw new ArgumentException("Nested property 'GraphTemplate6' in source must not be null.");
                var t = bc.GraphTemplate6;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate6", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate6 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphTemplate7)))
            {
                var s = GraphTemplate7 ?? throw new ArgumentException("Nested property 'GraphTemplate7' in source must not be null.");
                var t = bc.GraphTemplate7;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate7", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate7 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphTemplate8)))
            {
                var s = GraphTemplate8 ?? throw new ArgumentException("Nested property 'GraphTemplate8' in source must not be null.");
                var t = bc.GraphTemplate8;
                if (t == null)
                {
                    t = (GraphTemplateProperties?)recordFactory.Create(typeof(GraphTemplateProperties), "GraphTemplate8", s)
                        ?? new GraphTemplateProperties();
                    bc.GraphTemplate8 = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            // Get-only on both sides; a null target throws instead of being created, because there
            // is no setter to receive a new object.
            if (filter == null || filter(this, nameof(ColumnSeparator)))
            {
                var s = ColumnSeparator ?? throw new ArgumentException($"Nested property 'ColumnSeparator' in source must not be null.");
                var t = bc.ColumnSeparator ?? throw new ArgumentException($"Nested target property 'ColumnSeparator' must not be null because it does not have a setter.");
                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            // Template is created as BarChartTemplateProperties through the factory, using the
            // name "Template", when the target has none.
            if (filter == null || filter(this, nameof(Template)))
            {
                var s = Template ?? throw new ArgumentException("Nested property 'Template' in source must not be null.");
                var t = bc.Template;
                if (t == null)
                {
                    t = (BarChartTemplateProperties?)recordFactory.Create(typeof(BarChartTemplateProperties), "Template", s)
                        ?? new BarChartTemplateProperties();
                    bc.Template = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(ColumnSeparatorTemplate)))
            {
                var s = ColumnSeparatorTemplate ?? throw new ArgumentException($"Nested property 'ColumnSeparatorTemplate' in source must not be null.");
                var t = bc.ColumnSeparatorTemplate ?? throw new ArgumentException($"Nested target property 'ColumnSeparatorTemplate' must not be null because it does not have a setter.");
                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(CustomGraphColumnTemplate)))
            {
                var s = CustomGraphColumnTemplate ?? throw new ArgumentException("Nested property 'CustomGraphColumnTemplate' in source must not be null.");
                var t = bc.CustomGraphColumnTemplate;
                if (t == null)
                {
                    t = (ColumnTemplateProperties?)recordFactory.Create(typeof(ColumnTemplateProperties), "CustomGraphColumnTemplate", s)
                        ?? new ColumnTemplateProperties();
                    bc.CustomGraphColumnTemplate = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(CustomTextColumnTemplate)))
            {
                var s = CustomTextColumnTemplate ?? throw new ArgumentException("Nested property 'CustomTextColumnTemplate' in source must not be null.");
                var t = bc.CustomTextColumnTemplate;
                if (t == null)
                {
                    t = (ColumnTemplateProperties?)recordFactory.Create(typeof(ColumnTemplateProperties), "CustomTextColumnTemplate", s)
                        ?? new ColumnTemplateProperties();
                    bc.CustomTextColumnTemplate = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(CustomSymbolColumnTemplate)))
            {
                var s = CustomSymbolColumnTemplate ?? throw new ArgumentException("Nested property 'CustomSymbolColumnTemplate' in source must not be null.");
                var t = bc.CustomSymbolColumnTemplate;
                if (t == null)
                {
                    t = (ColumnTemplateProperties?)recordFactory.Create(typeof(ColumnTemplateProperties), "CustomSymbolColumnTemplate", s)
                        ?? new ColumnTemplateProperties();
                    bc.CustomSymbolColumnTemplate = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphColumnTemplate)))
            {
                var s = GraphColumnTemplate ?? throw new ArgumentException("Nested property 'GraphColumnTemplate' in source must not be null.");
                var t = bc.GraphColumnTemplate;
                if (t == null)
                {
                    t = (ColumnTemplateProperties?)recordFactory.Create(typeof(ColumnTemplateProperties), "GraphColumnTemplate", s)
                        ?? new ColumnTemplateProperties();
                    bc.GraphColumnTemplate = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TextColumnTemplate)))
            {
                var s = TextColumnTemplate ?? throw new ArgumentException("Nested property 'TextColumnTemplate' in source must not be null.");
                var t = bc.TextColumnTemplate;
                if (t == null)
                {
                    t = (ColumnTemplateProperties?)recordFactory.Create(typeof(ColumnTemplateProperties), "TextColumnTemplate", s)
                        ?? new ColumnTemplateProperties();
                    bc.TextColumnTemplate = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(SymbolColumnTemplate)))
            {
                var s = SymbolColumnTemplate ?? throw new ArgumentException("Nested property 'SymbolColumnTemplate' in source must not be null.");
                var t = bc.SymbolColumnTemplate;
                if (t == null)
                {
                    t = (ColumnTemplateProperties?)recordFactory.Create(typeof(ColumnTemplateProperties), "SymbolColumnTemplate", s)
                        ?? new ColumnTemplateProperties();
                    bc.SymbolColumnTemplate = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(FormattingRules)))
            {
                var s = FormattingRules ?? throw new ArgumentException("Nested property 'FormattingRules' in source must not be null.");
                var t = bc.FormattingRules;
                if (t == null)
                {
                    t = (FormatRulesProperties?)recordFactory.Create(typeof(FormatRulesProperties), "FormattingRules", s)
                        ?? new FormatRulesProperties();
                    bc.FormattingRules = t;
                }

                ManuscriptUtilities.ApplyProperties2(s, t, recordFactory, filter);
            }
            // Channels are copied last. A null list on either side raises ArgumentException, and
            // the target's list object itself is kept, since the property is init-only.
            if (filter == null || filter(this, nameof(Channels)))
            {
                var s = Channels;
                var t = bc.Channels;
                if (s == null)
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                if (t == null)
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");

                // Matches source and target channels through ForEachIndex, passing the factory and
                // filter on to it.
                ManuscriptUtilities.ForEachIndex(s, t, recordFactory, filter);
            }
        }

        /// <summary>
        /// The runtime runs a static constructor once, before the first instance is created or a
        /// static member is used, so the registration below happens before any BarChartProperties
        /// is used.
        /// </summary>
        static BarChartProperties()
        {
            // Registers ApplyVariablesGenerated as the variable-substitution routine for
            // BarChartProperties, so ManuscriptUtilities can call it for stores of this type.
            ManuscriptUtilities.RegisterApplyVariables<BarChartProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Applies the providied variable map to all the variable properties
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Substitutes variables for the members declared on the base type
            // BarChartTemplateProperties first, operating on the same store.
            ManuscriptUtilities.ApplyVariables(typeof(BarChartTemplateProperties), __store, __variables, __converter);
            // Each channel in the store gets its variables applied with ColumnProperties as the
            // type, then is written back. Without StoreChannelProperties the substituted channel
            // values would not reach the store.
            foreach (var channel in __store.Channels)
            {
                // Uses ColumnProperties as the type that describes which of the channel's members
                // can take variables.
                channel.ApplyVariables(typeof(ColumnProperties), __variables, __converter);
                // Writes the updated channel back into the store.
                __store.StoreChannelProperties(channel);
            }
            // Nested entries are handled only when present in the store; a missing
            // "ActivatedVariableIds" entry is simply skipped with no error.
            if (__store.TryGetNestedProperty("ActivatedVariableIds", out var nestProp_ActivatedVariableIds))
            {
                // Applies variables inside the nested store using the collection's own type, so
                // its members follow that type's Source rules.
                nestProp_ActivatedVariableIds.ApplyVariables(typeof(OrderedObservableNestedItems<ActivatableVariable>), __variables, __converter);
                // Replaces the nested entry with the updated nested store. Without this write-back
                // the changes would stay on the nested object and not reach __store.
                __store.StoreProperty("ActivatedVariableIds", nestProp_ActivatedVariableIds.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("Rows", out var nestProp_Rows))
            {
                nestProp_Rows.ApplyVariables(typeof(RowsProperties), __variables, __converter);
                __store.StoreProperty("Rows", nestProp_Rows.ManuscriptPropertyStore);
            }
            // The eight graph template entries are all processed as GraphTemplateProperties and
            // written back under their own keys.
            if (__store.TryGetNestedProperty("GraphTemplate1", out var nestProp_GraphTemplate1))
            {
                nestProp_GraphTemplate1.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate1", nestProp_GraphTemplate1.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphTemplate2", out var nestProp_GraphTemplate2))
            {
                nestProp_GraphTemplate2.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate2", nestProp_GraphTemplate2.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphTemplate3", out var nestProp_GraphTemplate3))
            {
                nestProp_GraphTemplate3.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate3", nestProp_GraphTemplate3.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphTemplate4", out var nestProp_GraphTemplate4))
            {
                nestProp_GraphTemplate4.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate4", nestProp_GraphTemplate4.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphTemplate5", out var nestProp_GraphTemplate5))
            {
                nestProp_GraphTemplate5.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate5", nestProp_GraphTemplate5.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphTemplate6", out var nestProp_GraphTemplate6))
            {
                nestProp_GraphTemplate6.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate6", nestProp_GraphTemplate6.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphTemplate7", out var nestProp_GraphTemplate7))
            {
                nestProp_GraphTemplate7.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate7", nestProp_GraphTemplate7.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphTemplate8", out var nestProp_GraphTemplate8))
            {
                nestProp_GraphTemplate8.ApplyVariables(typeof(GraphTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate8", nestProp_GraphTemplate8.ManuscriptPropertyStore);
            }
            // ColumnSeparator and ColumnSeparatorTemplate go through the same substitution even
            // though their object properties are get-only; only the store entries change here.
            if (__store.TryGetNestedProperty("ColumnSeparator", out var nestProp_ColumnSeparator))
            {
                nestProp_ColumnSeparator.ApplyVariables(typeof(ColumnSeparatorProperties), __variables, __converter);
                __store.StoreProperty("ColumnSeparator", nestProp_ColumnSeparator.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("Template", out var nestProp_Template))
            {
                nestProp_Template.ApplyVariables(typeof(BarChartTemplateProperties), __variables, __converter);
                __store.StoreProperty("Template", nestProp_Template.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("ColumnSeparatorTemplate", out var nestProp_ColumnSeparatorTemplate))
            {
                nestProp_ColumnSeparatorTemplate.ApplyVariables(typeof(ColumnSeparatorTemplateProperties), __variables, __converter);
                __store.StoreProperty("ColumnSeparatorTemplate", nestProp_ColumnSeparatorTemplate.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("CustomGraphColumnTemplate", out var nestProp_CustomGraphColumnTemplate))
            {
                nestProp_CustomGraphColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
                __store.StoreProperty("CustomGraphColumnTemplate", nestProp_CustomGraphColumnTemplate.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("CustomTextColumnTemplate", out var nestProp_CustomTextColumnTemplate))
            {
                nestProp_CustomTextColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
                __store.StoreProperty("CustomTextColumnTemplate", nestProp_CustomTextColumnTemplate.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("CustomSymbolColumnTemplate", out var nestProp_CustomSymbolColumnTemplate))
            {
                nestProp_CustomSymbolColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
                __store.StoreProperty("CustomSymbolColumnTemplate", nestProp_CustomSymbolColumnTemplate.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("GraphColumnTemplate", out var nestProp_GraphColumnTemplate))
            {
                nestProp_GraphColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphColumnTemplate", nestProp_GraphColumnTemplate.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("TextColumnTemplate", out var nestProp_TextColumnTemplate))
            {
                nestProp_TextColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
                __store.StoreProperty("TextColumnTemplate", nestProp_TextColumnTemplate.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("SymbolColumnTemplate", out var nestProp_SymbolColumnTemplate))
            {
                nestProp_SymbolColumnTemplate.ApplyVariables(typeof(ColumnTemplateProperties), __variables, __converter);
                __store.StoreProperty("SymbolColumnTemplate", nestProp_SymbolColumnTemplate.ManuscriptPropertyStore);
            }
            if (__store.TryGetNestedProperty("FormattingRules", out var nestProp_FormattingRules))
            {
                nestProp_FormattingRules.ApplyVariables(typeof(FormatRulesProperties), __variables, __converter);
                __store.StoreProperty("FormattingRules", nestProp_FormattingRules.ManuscriptPropertyStore);
            }

            // Reads the Source string for IsNew without a converter, so a stored non-string value
            // would not be turned into text here.
            var valProp_IsNewSource = __store.GetProperty<string>("IsNewSource", (IConverter?)null);
            // Only strings starting with "Variable\" (ordinal, case-sensitive) are treated as
            // variable references; any other text or null leaves the store untouched.
            if (valProp_IsNewSource != null && valProp_IsNewSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                // The whole Source string, prefix included, is the key. When no variable matches,
                // the Source entry itself is cleared to null and IsNew keeps its stored value.
                if (!__variables.TryGetValue(valProp_IsNewSource, out var variable))
                    __store.StoreProperty("IsNewSource", null);
                else
                {
                    // Asks the variable for a bool-typed value. A null result leaves IsNew in the
                    // store as it was and keeps the Source entry.
                    var val = variable.ValueFromField(typeof(bool), null);
                    if (val != null)
                    {
                        // A non-bool value is converted with the supplied converter before
                        // storing. Any exception from the conversion is not caught here.
                        if (val is not bool)
                            val = __converter.ChangeType(typeof(bool), val);
                        // Writes the value under the target key "IsNew", not under the Source key,
                        // so a later load picks it up as the plain property value.
                        __store.StoreProperty("IsNew", val);
                    }
                }

            }

            var valProp_DefaultHeaderTextSource = __store.GetProperty<string>("DefaultHeaderTextSource", (IConverter?)null);
            if (valProp_DefaultHeaderTextSource != null && valProp_DefaultHeaderTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_DefaultHeaderTextSource, out var variable))
                    __store.StoreProperty("DefaultHeaderTextSource", null);
                else
                {
                    var val = variable.ValueFromField(typeof(string), null);
                    if (val != null)
                    {
                        if (val is not string)
                            val = __converter.ChangeType(typeof(string), val);
                        __store.StoreProperty("DefaultHeaderText", val);
                    }
                }

            }

            var valProp_DefaultFooterTextSource = __store.GetProperty<string>("DefaultFooterTextSource", (IConverter?)null);
            if (valProp_DefaultFooterTextSource != null && valProp_DefaultFooterTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_DefaultFooterTextSource, out var variable))
                    __store.StoreProperty("DefaultFooterTextSource", null);
                else
                {
                    var val = variable.ValueFromField(typeof(string), null);
                    if (val != null)
                    {
                        if (val is not string)
                            val = __converter.ChangeType(typeof(string), val);
                        __store.StoreProperty("DefaultFooterText", val);
                    }
                }

            }

            var valProp_DefaultCellTextSource = __store.GetProperty<string>("DefaultCellTextSource", (IConverter?)null);
            if (valProp_DefaultCellTextSource != null && valProp_DefaultCellTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_DefaultCellTextSource, out var variable))
                    __store.StoreProperty("DefaultCellTextSource", null);
                else
                {
                    var val = variable.ValueFromField(typeof(string), null);
                    if (val != null)
                    {
                        if (val is not string)
                            val = __converter.ChangeType(typeof(string), val);
                        __store.StoreProperty("DefaultCellText", val);
                    }
                }

            }

            var valProp_IncludeNewSeriesByDefaultSource = __store.GetProperty<string>("IncludeNewSeriesByDefaultSource", (IConverter?)null);
            if (valProp_IncludeNewSeriesByDefaultSource != null && valProp_IncludeNewSeriesByDefaultSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_IncludeNewSeriesByDefaultSource, out var variable))
                    __store.StoreProperty("IncludeNewSeriesByDefaultSource", null);
                else
                {
                    var val = variable.ValueFromField(typeof(bool), null);
                    if (val != null)
                    {
                        if (val is not bool)
                            val = __converter.ChangeType(typeof(bool), val);
                        __store.StoreProperty("IncludeNewSeriesByDefault", val);
                    }
                }

            }

            var valProp_DefaultLegendTextSource = __store.GetProperty<string>("DefaultLegendTextSource", (IConverter?)null);
            if (valProp_DefaultLegendTextSource != null && valProp_DefaultLegendTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_DefaultLegendTextSource, out var variable))
                    __store.StoreProperty("DefaultLegendTextSource", null);
                else
                {
                    var val = variable.ValueFromField(typeof(string), null);
                    if (val != null)
                    {
                        if (val is not string)
                            val = __converter.ChangeType(typeof(string), val);
                        __store.StoreProperty("DefaultLegendText", val);
                    }
                }

            }

            var valProp_IsReversedSource = __store.GetProperty<string>("IsReversedSource", (IConverter?)null);
            if (valProp_IsReversedSource != null && valProp_IsReversedSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_IsReversedSource, out var variable))
                    __store.StoreProperty("IsReversedSource", null);
                else
                {
                    var val = variable.ValueFromField(typeof(bool), null);
                    if (val != null)
                    {
                        if (val is not bool)
                            val = __converter.ChangeType(typeof(bool), val);
                        __store.StoreProperty("IsReversed", val);
                    }
                }

            }

            var valProp_WidthModeSource = __store.GetProperty<string>("WidthModeSource", (IConverter?)null);
            if (valProp_WidthModeSource != null && valProp_WidthModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_WidthModeSource, out var variable))
                    __store.StoreProperty("WidthModeSource", null);
                else
                {
                    // The value is read as a WidthMode and converted when the variable gives
                    // another type, such as a number or text, depending on the converter.
                    var val = variable.ValueFromField(typeof(WidthMode), null);
                    if (val != null)
                    {
                        if (val is not WidthMode)
                            val = __converter.ChangeType(typeof(WidthMode), val);
                        __store.StoreProperty("WidthMode", val);
                    }
                }

            }

            var valProp_DisplayWidthSource = __store.GetProperty<string>("DisplayWidthSource", (IConverter?)null);
            if (valProp_DisplayWidthSource != null && valProp_DisplayWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_DisplayWidthSource, out var variable))
                    __store.StoreProperty("DisplayWidthSource", null);
                else
                {
                    // DisplayWidth and MaxWidth are substituted independently. When a later load
                    // assigns them, MaxWidth still overwrites the pixel width derived from
                    // DisplayWidth.
                    var val = variable.ValueFromField(typeof(double), null);
                    if (val != null)
                    {
                        if (val is not double)
                            val = __converter.ChangeType(typeof(double), val);
                        __store.StoreProperty("DisplayWidth", val);
                    }
                }

            }

            var valProp_MaxWidthSource = __store.GetProperty<string>("MaxWidthSource", (IConverter?)null);
            if (valProp_MaxWidthSource != null && valProp_MaxWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_MaxWidthSource, out var variable))
                    __store.StoreProperty("MaxWidthSource", null);
                else
                {
                    var val = variable.ValueFromField(typeof(double), null);
                    if (val != null)
                    {
                        if (val is not double)
                            val = __converter.ChangeType(typeof(double), val);
                        __store.StoreProperty("MaxWidth", val);
                    }
                }

            }

            var valProp_SelectedChartUnitSource = __store.GetProperty<string>("SelectedChartUnitSource", (IConverter?)null);
            if (valProp_SelectedChartUnitSource != null && valProp_SelectedChartUnitSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(valProp_SelectedChartUnitSource, out var variable))
                    __store.StoreProperty("SelectedChartUnitSource", null);
                else
                {
                    // Substitutes the unit last among the plain values, matching the order in
                    // which the load later assigns it after the widths.
                    var val = variable.ValueFromField(typeof(ChartSizeUnit), null);
                    if (val != null)
                    {
                        if (val is not ChartSizeUnit)
                            val = __converter.ChangeType(typeof(ChartSizeUnit), val);
                        __store.StoreProperty("SelectedChartUnit", val);
                    }
                }

            }
        }

        /// <summary>
        /// Backing field for the Source string that names the variable feeding IsNew; null means
        /// IsNew is not variable-driven.
        /// </summary>
        private string? m_isNewSource;
        /// <summary>
        /// IsSource marks this property as a source, and VariableTargets names IsNew as the
        /// property it feeds. The eleven Source properties below follow the same pairing.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(IsNew)])]
        public string? IsNewSource
        {
            get => m_isNewSource;
            // Uses SetProperty, not UpdateProperty, and passes the property name explicitly for
            // the change notice.
            set => SetProperty(ref m_isNewSource, value, nameof(IsNewSource));
        }

        private string? m_defaultHeaderTextSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(DefaultHeaderText)])]
        public string? DefaultHeaderTextSource
        {
            get => m_defaultHeaderTextSource;
            set => SetProperty(ref m_defaultHeaderTextSource, value, nameof(DefaultHeaderTextSource));
        }

        private string? m_defaultFooterTextSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(DefaultFooterText)])]
        public string? DefaultFooterTextSource
        {
            get => m_defaultFooterTextSource;
            set => SetProperty(ref m_defaultFooterTextSource, value, nameof(DefaultFooterTextSource));
        }

        private string? m_defaultCellTextSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(DefaultCellText)])]
        public string? DefaultCellTextSource
        {
            get => m_defaultCellTextSource;
            set => SetProperty(ref m_defaultCellTextSource, value, nameof(DefaultCellTextSource));
        }

        private string? m_includeNewSeriesByDefaultSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(IncludeNewSeriesByDefault)])]
        public string? IncludeNewSeriesByDefaultSource
        {
            get => m_includeNewSeriesByDefaultSource;
            set => SetProperty(ref m_includeNewSeriesByDefaultSource, value, nameof(IncludeNewSeriesByDefaultSource));
        }

        private string? m_defaultLegendTextSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(DefaultLegendText)])]
        public string? DefaultLegendTextSource
        {
            get => m_defaultLegendTextSource;
            set => SetProperty(ref m_defaultLegendTextSource, value, nameof(DefaultLegendTextSource));
        }

        private string? m_isReversedSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(IsReversed)])]
        public string? IsReversedSource
        {
            get => m_isReversedSource;
            set => SetProperty(ref m_isReversedSource, value, nameof(IsReversedSource));
        }

        private string? m_widthModeSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(WidthMode)])]
        public string? WidthModeSource
        {
            get => m_widthModeSource;
            set => SetProperty(ref m_widthModeSource, value, nameof(WidthModeSource));
        }

        private string? m_displayWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(DisplayWidth)])]
        public string? DisplayWidthSource
        {
            get => m_displayWidthSource;
            set => SetProperty(ref m_displayWidthSource, value, nameof(DisplayWidthSource));
        }

        private string? m_maxWidthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(MaxWidth)])]
        public string? MaxWidthSource
        {
            get => m_maxWidthSource;
            set => SetProperty(ref m_maxWidthSource, value, nameof(MaxWidthSource));
        }

        private string? m_selectedChartUnitSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(SelectedChartUnit)])]
        public string? SelectedChartUnitSource
        {
            get => m_selectedChartUnitSource;
            set => SetProperty(ref m_selectedChartUnitSource, value, nameof(SelectedChartUnitSource));
        }

        /// <summary>
        /// Explicit implementation for IChartPresentation; both get and set forward to this
        /// object's own VariableLookup, so the two names share one value.
        /// </summary>
        IReadOnlyDictionary<string, DocumentVariable>? IChartPresentation.VariableLookup { get => VariableLookup; set => VariableLookup = value; }

        /// <summary>
        /// Reads a property store into this object. The base class is loaded first, then the eleven
        /// plain values, then the nested objects, then Channels, then the Source strings. The steps
        /// end with DoneSettingPropertiesFromSet when the object implements
        /// IManuscriptPropertiesState. Assignments go through the normal setters, so change notices
        /// and the width conversions run during loading.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Loads the inherited BarChartTemplateProperties values first, so nothing below is
            // overwritten by the base load.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // Each plain value uses three tiers: a stored value (cast, or converted by
                // __converter), else a value from IPropertyDefault if this object implements it
                // and has one, else a fixed fallback. For IsNew: store holds "true" as text →
                // converted to true; no entry and no provider → true.
                var isNew_Obj = __store.GetPropertyObject("IsNew");
                if (isNew_Obj != null)
                {
                    // A direct type match avoids the converter; any other non-null stored object
                    // goes through ChangeType, whose failures are not caught here.
                    if (isNew_Obj is bool isNew_CastObj)
                        IsNew = isNew_CastObj;
                    else
                        IsNew = __converter.ChangeType<bool>(isNew_Obj);
                }
                else if (this is IPropertyDefault isNew_Defaults && isNew_Defaults.HasDefaultValue("IsNew"))
                {
                    // For bool, enum and double properties a null default from the provider leaves
                    // the current value unchanged; only the string properties below assign null in
                    // that case.
                    var isNew_Default = isNew_Defaults.GetDefaultValue("IsNew");
                    if (isNew_Default is bool isNew_DefaultValue)
                        IsNew = isNew_DefaultValue;
                    else if (isNew_Default != null)
                        IsNew = __converter.ChangeType<bool>(isNew_Default);
                }
                else
                {
                    // Fixed fallback, equal to the attribute's Default of true.
                    IsNew = true;
                }
            }
            {
                var defaultHeaderText_Obj = __store.GetPropertyObject("DefaultHeaderText");
                if (defaultHeaderText_Obj != null)
                {
                    if (defaultHeaderText_Obj is string defaultHeaderText_CastObj)
                        DefaultHeaderText = defaultHeaderText_CastObj;
                    else
                        DefaultHeaderText = __converter.ChangeType<string>(defaultHeaderText_Obj);
                }
                else if (this is IPropertyDefault defaultHeaderText_Defaults && defaultHeaderText_Defaults.HasDefaultValue("DefaultHeaderText"))
                {
                    // For string properties a provider default of null is assigned as null,
                    // overriding the non-null field initializer.
                    var defaultHeaderText_Default = defaultHeaderText_Defaults.GetDefaultValue("DefaultHeaderText");
                    if (defaultHeaderText_Default is string defaultHeaderText_DefaultValue)
                        DefaultHeaderText = defaultHeaderText_DefaultValue;
                    else if (defaultHeaderText_Default != null)
                        DefaultHeaderText = __converter.ChangeType<string>(defaultHeaderText_Default);
                    else
                        DefaultHeaderText = null!;
                }
                else
                {
                    // This fallback includes the display-unit part, unlike the field's initial
                    // value, so loading from an empty store changes the header text of a new
                    // object.
                    DefaultHeaderText = "{c AutomaticColumnTitle}{s .DisplayUnit -pd \", \" -m}";
                }
            }
            {
                var defaultFooterText_Obj = __store.GetPropertyObject("DefaultFooterText");
                if (defaultFooterText_Obj != null)
                {
                    if (defaultFooterText_Obj is string defaultFooterText_CastObj)
                        DefaultFooterText = defaultFooterText_CastObj;
                    else
                        DefaultFooterText = __converter.ChangeType<string>(defaultFooterText_Obj);
                }
                else if (this is IPropertyDefault defaultFooterText_Defaults && defaultFooterText_Defaults.HasDefaultValue("DefaultFooterText"))
                {
                    var defaultFooterText_Default = defaultFooterText_Defaults.GetDefaultValue("DefaultFooterText");
                    if (defaultFooterText_Default is string defaultFooterText_DefaultValue)
                        DefaultFooterText = defaultFooterText_DefaultValue;
                    else if (defaultFooterText_Default != null)
                        DefaultFooterText = __converter.ChangeType<string>(defaultFooterText_Default);
                    else
                        DefaultFooterText = null!;
                }
                else
                {
                    DefaultFooterText = "";
                }
            }
            {
                var defaultCellText_Obj = __store.GetPropertyObject("DefaultCellText");
                if (defaultCellText_Obj != null)
                {
                    if (defaultCellText_Obj is string defaultCellText_CastObj)
                        DefaultCellText = defaultCellText_CastObj;
                    else
                        DefaultCellText = __converter.ChangeType<string>(defaultCellText_Obj);
                }
                else if (this is IPropertyDefault defaultCellText_Defaults && defaultCellText_Defaults.HasDefaultValue("DefaultCellText"))
                {
                    var defaultCellText_Default = defaultCellText_Defaults.GetDefaultValue("DefaultCellText");
                    if (defaultCellText_Default is string defaultCellText_DefaultValue)
                        DefaultCellText = defaultCellText_DefaultValue;
                    else if (defaultCellText_Default != null)
                        DefaultCellText = __converter.ChangeType<string>(defaultCellText_Default);
                    else
                        DefaultCellText = null!;
                }
                else
                {
                    DefaultCellText = "{s .Value}";
                }
            }
            {
                var includeNewSeriesByDefault_Obj = __store.GetPropertyObject("IncludeNewSeriesByDefault");
                if (includeNewSeriesByDefault_Obj != null)
                {
                    if (includeNewSeriesByDefault_Obj is bool includeNewSeriesByDefault_CastObj)
                        IncludeNewSeriesByDefault = includeNewSeriesByDefault_CastObj;
                    else
                        IncludeNewSeriesByDefault = __converter.ChangeType<bool>(includeNewSeriesByDefault_Obj);
                }
                else if (this is IPropertyDefault includeNewSeriesByDefault_Defaults && includeNewSeriesByDefault_Defaults.HasDefaultValue("IncludeNewSeriesByDefault"))
                {
                    var includeNewSeriesByDefault_Default = includeNewSeriesByDefault_Defaults.GetDefaultValue("IncludeNewSeriesByDefault");
                    if (includeNewSeriesByDefault_Default is bool includeNewSeriesByDefault_DefaultValue)
                        IncludeNewSeriesByDefault = includeNewSeriesByDefault_DefaultValue;
                    else if (includeNewSeriesByDefault_Default != null)
                        IncludeNewSeriesByDefault = __converter.ChangeType<bool>(includeNewSeriesByDefault_Default);
                }
                else
                {
                    // Sets true when nothing else supplies a value, even though the field started
                    // false.
                    IncludeNewSeriesByDefault = true;
                }
            }
            {
                var defaultLegendText_Obj = __store.GetPropertyObject("DefaultLegendText");
                if (defaultLegendText_Obj != null)
                {
                    if (defaultLegendText_Obj is string defaultLegendText_CastObj)
                        DefaultLegendText = defaultLegendText_CastObj;
                    else
                        DefaultLegendText = __converter.ChangeType<string>(defaultLegendText_Obj);
                }
                else if (this is IPropertyDefault defaultLegendText_Defaults && defaultLegendText_Defaults.HasDefaultValue("DefaultLegendText"))
                {
                    var defaultLegendText_Default = defaultLegendText_Defaults.GetDefaultValue("DefaultLegendText");
                    if (defaultLegendText_Default is string defaultLegendText_DefaultValue)
                        DefaultLegendText = defaultLegendText_DefaultValue;
                    else if (defaultLegendText_Default != null)
                        DefaultLegendText = __converter.ChangeType<string>(defaultLegendText_Default);
                    else
                        DefaultLegendText = null!;
                }
                else
                {
                    DefaultLegendText = "{s .GraphText}";
                }
            }
            {
                var isReversed_Obj = __store.GetPropertyObject("IsReversed");
                if (isReversed_Obj != null)
                {
                    if (isReversed_Obj is bool isReversed_CastObj)
                        IsReversed = isReversed_CastObj;
                    else
                        IsReversed = __converter.ChangeType<bool>(isReversed_Obj);
                }
                else if (this is IPropertyDefault isReversed_Defaults && isReversed_Defaults.HasDefaultValue("IsReversed"))
                {
                    var isReversed_Default = isReversed_Defaults.GetDefaultValue("IsReversed");
                    if (isReversed_Default is bool isReversed_DefaultValue)
                        IsReversed = isReversed_DefaultValue;
                    else if (isReversed_Default != null)
                        IsReversed = __converter.ChangeType<bool>(isReversed_Default);
                }
                else
                {
                    IsReversed = false;
                }
            }
            {
                var widthMode_Obj = __store.GetPropertyObject("WidthMode");
                if (widthMode_Obj != null)
                {
                    if (widthMode_Obj is WidthMode widthMode_CastObj)
                        WidthMode = widthMode_CastObj;
                    else
                        WidthMode = __converter.ChangeType<WidthMode>(widthMode_Obj);
                }
                else if (this is IPropertyDefault widthMode_Defaults && widthMode_Defaults.HasDefaultValue("WidthMode"))
                {
                    var widthMode_Default = widthMode_Defaults.GetDefaultValue("WidthMode");
                    if (widthMode_Default is WidthMode widthMode_DefaultValue)
                        WidthMode = widthMode_DefaultValue;
                    else if (widthMode_Default != null)
                        WidthMode = __converter.ChangeType<WidthMode>(widthMode_Default);
                }
                else
                {
                    WidthMode = WidthMode.Automatic;
                }
            }
            {
                // Setting DisplayWidth here converts to pixels with the unit currently in
                // m_selectedChartUnit, because SelectedChartUnit is loaded three steps later.
                var displayWidth_Obj = __store.GetPropertyObject("DisplayWidth");
                if (displayWidth_Obj != null)
                {
                    if (displayWidth_Obj is double displayWidth_CastObj)
                        DisplayWidth = displayWidth_CastObj;
                    else
                        DisplayWidth = __converter.ChangeType<double>(displayWidth_Obj);
                }
                else if (this is IPropertyDefault displayWidth_Defaults && displayWidth_Defaults.HasDefaultValue("DisplayWidth"))
                {
                    var displayWidth_Default = displayWidth_Defaults.GetDefaultValue("DisplayWidth");
                    if (displayWidth_Default is double displayWidth_DefaultValue)
                        DisplayWidth = displayWidth_DefaultValue;
                    else if (displayWidth_Default != null)
                        DisplayWidth = __converter.ChangeType<double>(displayWidth_Default);
                }
                else
                {
                    DisplayWidth = 200.0;
                }
            }
            {
                // Overwrites the MaxWidth just derived from DisplayWidth with the stored or
                // default pixel value.
                var maxWidth_Obj = __store.GetPropertyObject("MaxWidth");
                if (maxWidth_Obj != null)
                {
                    if (maxWidth_Obj is double maxWidth_CastObj)
                        MaxWidth = maxWidth_CastObj;
                    else
                        MaxWidth = __converter.ChangeType<double>(maxWidth_Obj);
                }
                else if (this is IPropertyDefault maxWidth_Defaults && maxWidth_Defaults.HasDefaultValue("MaxWidth"))
                {
                    var maxWidth_Default = maxWidth_Defaults.GetDefaultValue("MaxWidth");
                    if (maxWidth_Default is double maxWidth_DefaultValue)
                        MaxWidth = maxWidth_DefaultValue;
                    else if (maxWidth_Default != null)
                        MaxWidth = __converter.ChangeType<double>(maxWidth_Default);
                }
                else
                {
                    MaxWidth = 200.0;
                }
            }
            {
                // Loaded after both widths. If the unit differs from the current one, DisplayWidth
                // is recomputed from the loaded MaxWidth, replacing the DisplayWidth loaded above.
                var selectedChartUnit_Obj = __store.GetPropertyObject("SelectedChartUnit");
                if (selectedChartUnit_Obj != null)
                {
                    if (selectedChartUnit_Obj is ChartSizeUnit selectedChartUnit_CastObj)
                        SelectedChartUnit = selectedChartUnit_CastObj;
                    else
                        SelectedChartUnit = __converter.ChangeType<ChartSizeUnit>(selectedChartUnit_Obj);
                }
                else if (this is IPropertyDefault selectedChartUnit_Defaults && selectedChartUnit_Defaults.HasDefaultValue("SelectedChartUnit"))
                {
                    var selectedChartUnit_Default = selectedChartUnit_Defaults.GetDefaultValue("SelectedChartUnit");
                    if (selectedChartUnit_Default is ChartSizeUnit selectedChartUnit_DefaultValue)
                        SelectedChartUnit = selectedChartUnit_DefaultValue;
                    else if (selectedChartUnit_Default != null)
                        SelectedChartUnit = __converter.ChangeType<ChartSizeUnit>(selectedChartUnit_Default);
                }
                else
                {
                    SelectedChartUnit = ChartSizeUnit.Pixels;
                }
            }
            {
                // A nested entry that is missing, or is not an ImmutableSearchTree<string,
                // object>, is replaced by an empty tree, so the nested object still goes through
                // LoadRecord with no stored values.
                var activatedVariableIds_Store = __store.GetPropertyObject("ActivatedVariableIds") as ImmutableSearchTree<string, object>;
                var activatedVariableIds = ActivatedVariableIds;
                if (activatedVariableIds != null)
                {
                    // ActivatedVariableIds is get-only, so it is loaded only when it exists; there
                    // is no creation path for it.
                    new AnalysisChannelProperties("ActivatedVariableIds", activatedVariableIds_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(activatedVariableIds, __converter, __factory);
                }
            }
            {
                // Pattern shared by the nullable nested properties below: load into the existing
                // object, or create one through the factory and load it.
                var rows_Store = __store.GetPropertyObject("Rows") as ImmutableSearchTree<string, object>;
                var rows = Rows;
                if (rows != null)
                {
                    new AnalysisChannelProperties("Rows", rows_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(rows, __converter, __factory);
                }
                else
                {
                    // The wrapper is named after the property and passed to the factory, so the
                    // factory can inspect the stored values before choosing what to create.
                    var _store = new AnalysisChannelProperties("Rows", rows_Store ?? ImmutableSearchTree<string, object>.Empty);
                    // A null result from the factory leaves Rows null; unlike ApplyTo, this method
                    // does not fall back to new RowsProperties().
                    rows = (RowsProperties?)__factory.Create(typeof(RowsProperties), "Rows", _store);
                    if (rows != null)
                    {
                        // The new object is filled before it is assigned, so Rows changes from
                        // null only to a loaded object.
                        _store.LoadRecord(rows, __converter, __factory);
                        Rows = rows;
                    }
                }
            }
            {
                var graphTemplate1_Store = __store.GetPropertyObject("GraphTemplate1") as ImmutableSearchTree<string, object>;
                var graphTemplate1 = GraphTemplate1;
                if (graphTemplate1 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate1", graphTemplate1_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate1, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate1", graphTemplate1_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate1 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate1", _store);
                    if (graphTemplate1 != null)
                    {
                        _store.LoadRecord(graphTemplate1, __converter, __factory);
                        GraphTemplate1 = graphTemplate1;
                    }
                }
            }
            {
                var graphTemplate2_Store = __store.GetPropertyObject("GraphTemplate2") as ImmutableSearchTree<string, object>;
                var graphTemplate2 = GraphTemplate2;
                if (graphTemplate2 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate2", graphTemplate2_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate2, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate2", graphTemplate2_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate2 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate2", _store);
                    if (graphTemplate2 != null)
                    {
                        _store.LoadRecord(graphTemplate2, __converter, __factory);
                        GraphTemplate2 = graphTemplate2;
                    }
                }
            }
            {
                var graphTemplate3_Store = __store.GetPropertyObject("GraphTemplate3") as ImmutableSearchTree<string, object>;
                var graphTemplate3 = GraphTemplate3;
                if (graphTemplate3 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate3", graphTemplate3_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate3, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate3", graphTemplate3_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate3 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate3", _store);
                    if (graphTemplate3 != null)
                    {
                        _store.LoadRecord(graphTemplate3, __converter, __factory);
                        GraphTemplate3 = graphTemplate3;
                    }
                }
            }
            {
                var graphTemplate4_Store = __store.GetPropertyObject("GraphTemplate4") as ImmutableSearchTree<string, object>;
                var graphTemplate4 = GraphTemplate4;
                if (graphTemplate4 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate4", graphTemplate4_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate4, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate4", graphTemplate4_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate4 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate4", _store);
                    if (graphTemplate4 != null)
                    {
                        _store.LoadRecord(graphTemplate4, __converter, __factory);
                        GraphTemplate4 = graphTemplate4;
                    }
                }
            }
            {
                var graphTemplate5_Store = __store.GetPropertyObject("GraphTemplate5") as ImmutableSearchTree<string, object>;
                var graphTemplate5 = GraphTemplate5;
                if (graphTemplate5 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate5", graphTemplate5_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate5, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate5", graphTemplate5_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate5 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate5", _store);
                    if (graphTemplate5 != null)
                    {
                        _store.LoadRecord(graphTemplate5, __converter, __factory);
                        GraphTemplate5 = graphTemplate5;
                    }
                }
            }
            {
                var graphTemplate6_Store = __store.GetPropertyObject("GraphTemplate6") as ImmutableSearchTree<string, object>;
                var graphTemplate6 = GraphTemplate6;
                if (graphTemplate6 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate6", graphTemplate6_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate6, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate6", graphTemplate6_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate6 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate6", _store);
                    if (graphTemplate6 != null)
                    {
                        _store.LoadRecord(graphTemplate6, __converter, __factory);
                        GraphTemplate6 = graphTemplate6;
                    }
                }
            }
            {
                var graphTemplate7_Store = __store.GetPropertyObject("GraphTemplate7") as ImmutableSearchTree<string, object>;
                var graphTemplate7 = GraphTemplate7;
                if (graphTemplate7 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate7", graphTemplate7_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate7, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate7", graphTemplate7_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate7 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate7", _store);
                    if (graphTemplate7 != null)
                    {
                        _store.LoadRecord(graphTemplate7, __converter, __factory);
                        GraphTemplate7 = graphTemplate7;
                    }
                }
            }
            {
                var graphTemplate8_Store = __store.GetPropertyObject("GraphTemplate8") as ImmutableSearchTree<string, object>;
                var graphTemplate8 = GraphTemplate8;
                if (graphTemplate8 != null)
                {
                    new AnalysisChannelProperties("GraphTemplate8", graphTemplate8_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphTemplate8, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphTemplate8", graphTemplate8_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphTemplate8 = (GraphTemplateProperties?)__factory.Create(typeof(GraphTemplateProperties), "GraphTemplate8", _store);
                    if (graphTemplate8 != null)
                    {
                        _store.LoadRecord(graphTemplate8, __converter, __factory);
                        GraphTemplate8 = graphTemplate8;
                    }
                }
            }
            {
                // ColumnSeparator and ColumnSeparatorTemplate are get-only and are only loaded
                // into; a null value is left null.
                var columnSeparator_Store = __store.GetPropertyObject("ColumnSeparator") as ImmutableSearchTree<string, object>;
                var columnSeparator = ColumnSeparator;
                if (columnSeparator != null)
                {
                    new AnalysisChannelProperties("ColumnSeparator", columnSeparator_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(columnSeparator, __converter, __factory);
                }
            }
            {
                var template_Store = __store.GetPropertyObject("Template") as ImmutableSearchTree<string, object>;
                var template = Template;
                if (template != null)
                {
                    new AnalysisChannelProperties("Template", template_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(template, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("Template", template_Store ?? ImmutableSearchTree<string, object>.Empty);
                    template = (BarChartTemplateProperties?)__factory.Create(typeof(BarChartTemplateProperties), "Template", _store);
                    if (template != null)
                    {
                        _store.LoadRecord(template, __converter, __factory);
                        Template = template;
                    }
                }
            }
            {
                var columnSeparatorTemplate_Store = __store.GetPropertyObject("ColumnSeparatorTemplate") as ImmutableSearchTree<string, object>;
                var columnSeparatorTemplate = ColumnSeparatorTemplate;
                if (columnSeparatorTemplate != null)
                {
                    new AnalysisChannelProperties("ColumnSeparatorTemplate", columnSeparatorTemplate_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(columnSeparatorTemplate, __converter, __factory);
                }
            }
            {
                var customGraphColumnTemplate_Store = __store.GetPropertyObject("CustomGraphColumnTemplate") as ImmutableSearchTree<string, object>;
                var customGraphColumnTemplate = CustomGraphColumnTemplate;
                if (customGraphColumnTemplate != null)
                {
                    new AnalysisChannelProperties("CustomGraphColumnTemplate", customGraphColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(customGraphColumnTemplate, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("CustomGraphColumnTemplate", customGraphColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty);
                    customGraphColumnTemplate = (ColumnTemplateProperties?)__factory.Create(typeof(ColumnTemplateProperties), "CustomGraphColumnTemplate", _store);
                    if (customGraphColumnTemplate != null)
                    {
                        _store.LoadRecord(customGraphColumnTemplate, __converter, __factory);
                        CustomGraphColumnTemplate = customGraphColumnTemplate;
                    }
                }
            }
            {
                var customTextColumnTemplate_Store = __store.GetPropertyObject("CustomTextColumnTemplate") as ImmutableSearchTree<string, object>;
                var customTextColumnTemplate = CustomTextColumnTemplate;
                if (customTextColumnTemplate != null)
                {
                    new AnalysisChannelProperties("CustomTextColumnTemplate", customTextColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(customTextColumnTemplate, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("CustomTextColumnTemplate", customTextColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty);
                    customTextColumnTemplate = (ColumnTemplateProperties?)__factory.Create(typeof(ColumnTemplateProperties), "CustomTextColumnTemplate", _store);
                    if (customTextColumnTemplate != null)
                    {
                        _store.LoadRecord(customTextColumnTemplate, __converter, __factory);
                        CustomTextColumnTemplate = customTextColumnTemplate;
                    }
                }
            }
            {
                var customSymbolColumnTemplate_Store = __store.GetPropertyObject("CustomSymbolColumnTemplate") as ImmutableSearchTree<string, object>;
                var customSymbolColumnTemplate = CustomSymbolColumnTemplate;
                if (customSymbolColumnTemplate != null)
                {
                    new AnalysisChannelProperties("CustomSymbolColumnTemplate", customSymbolColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(customSymbolColumnTemplate, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("CustomSymbolColumnTemplate", customSymbolColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty);
                    customSymbolColumnTemplate = (ColumnTemplateProperties?)__factory.Create(typeof(ColumnTemplateProperties), "CustomSymbolColumnTemplate", _store);
                    if (customSymbolColumnTemplate != null)
                    {
                        _store.LoadRecord(customSymbolColumnTemplate, __converter, __factory);
                        CustomSymbolColumnTemplate = customSymbolColumnTemplate;
                    }
                }
            }
            {
                var graphColumnTemplate_Store = __store.GetPropertyObject("GraphColumnTemplate") as ImmutableSearchTree<string, object>;
                var graphColumnTemplate = GraphColumnTemplate;
                if (graphColumnTemplate != null)
                {
                    new AnalysisChannelProperties("GraphColumnTemplate", graphColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(graphColumnTemplate, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("GraphColumnTemplate", graphColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty);
                    graphColumnTemplate = (ColumnTemplateProperties?)__factory.Create(typeof(ColumnTemplateProperties), "GraphColumnTemplate", _store);
                    if (graphColumnTemplate != null)
                    {
                        _store.LoadRecord(graphColumnTemplate, __converter, __factory);
                        GraphColumnTemplate = graphColumnTemplate;
                    }
                }
            }
            {
                var textColumnTemplate_Store = __store.GetPropertyObject("TextColumnTemplate") as ImmutableSearchTree<string, object>;
                var textColumnTemplate = TextColumnTemplate;
                if (textColumnTemplate != null)
                {
                    new AnalysisChannelProperties("TextColumnTemplate", textColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(textColumnTemplate, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("TextColumnTemplate", textColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty);
                    textColumnTemplate = (ColumnTemplateProperties?)__factory.Create(typeof(ColumnTemplateProperties), "TextColumnTemplate", _store);
                    if (textColumnTemplate != null)
                    {
                        _store.LoadRecord(textColumnTemplate, __converter, __factory);
                        TextColumnTemplate = textColumnTemplate;
                    }
                }
            }
            {
                var symbolColumnTemplate_Store = __store.GetPropertyObject("SymbolColumnTemplate") as ImmutableSearchTree<string, object>;
                var symbolColumnTemplate = SymbolColumnTemplate;
                if (symbolColumnTemplate != null)
                {
                    new AnalysisChannelProperties("SymbolColumnTemplate", symbolColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(symbolColumnTemplate, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("SymbolColumnTemplate", symbolColumnTemplate_Store ?? ImmutableSearchTree<string, object>.Empty);
                    symbolColumnTemplate = (ColumnTemplateProperties?)__factory.Create(typeof(ColumnTemplateProperties), "SymbolColumnTemplate", _store);
                    if (symbolColumnTemplate != null)
                    {
                        _store.LoadRecord(symbolColumnTemplate, __converter, __factory);
                        SymbolColumnTemplate = symbolColumnTemplate;
                    }
                }
            }
            {
                var formattingRules_Store = __store.GetPropertyObject("FormattingRules") as ImmutableSearchTree<string, object>;
                var formattingRules = FormattingRules;
                if (formattingRules != null)
                {
                    new AnalysisChannelProperties("FormattingRules", formattingRules_Store ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(formattingRules, __converter, __factory);
                }
                else
                {
                    var _store = new AnalysisChannelProperties("FormattingRules", formattingRules_Store ?? ImmutableSearchTree<string, object>.Empty);
                    formattingRules = (FormatRulesProperties?)__factory.Create(typeof(FormatRulesProperties), "FormattingRules", _store);
                    if (formattingRules != null)
                    {
                        _store.LoadRecord(formattingRules, __converter, __factory);
                        FormattingRules = formattingRules;
                    }
                }
            }
            {
                // Reconciles the existing list with the stored channels instead of rebuilding it,
                // so existing ColumnProperties objects are kept and updated. Example: list holds A
                // and B, store holds B and C; B is updated, C is created and added if ShouldAdd
                // allows, A is removed if ShouldDelete allows, then the list is sorted.
                var list = Channels;
                if (list != null)
                {
                    // Maps each existing channel by AnalysisChannelId. With duplicate ids the
                    // later channel wins the key, and the earlier one is neither updated nor
                    // removed below.
                    var dict = new Dictionary<string, ColumnProperties>();
                    foreach (var channel in list)
                    {
                        var channelId = channel.AnalysisChannelId;
                        // Channels without an id are left out of the map, so they stay in the list
                        // untouched and are never removed.
                        if (channelId != null)
                            dict[channelId] = channel;
                    }
                    // Walks the stored channels in store order; each one either updates a matching
                    // existing channel or creates a new one.
                    foreach (var properties in __store.Channels)
                    {
                        var channelId = properties.Id;
                        // A matched channel is loaded in place and taken out of the map, so only
                        // unmatched existing channels stay for the removal step.
                        if (dict.TryGetValue(channelId, out var channel))
                        {
                            properties.LoadRecord(channel, __converter, __factory);
                            // Removing the id means a second stored channel with the same id does
                            // not match again and goes down the creation path instead.
                            dict.Remove(channelId);
                        }
                        else
                        {
                            // The stored channel's id is passed as the name. A null result from
                            // the factory means the stored channel is dropped.
                            channel = (ColumnProperties?)__factory.Create(typeof(ColumnProperties), channelId, properties);
                            if (channel != null)
                            {
                                properties.LoadRecord(channel, __converter, __factory);
                                // The id is set after loading, so it holds even if the stored
                                // values did not set AnalysisChannelId.
                                channel.AnalysisChannelId = channelId;
                                // With no ShouldAdd callback every created channel is added; a
                                // callback returning false discards the loaded object.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(channelId, channel))
                                    list.Add(channel);
                            }
                        }
                    }
                    // Channels still in the map had no stored counterpart.
                    foreach (var channel in dict.Values)
                    {
                        // With no ShouldDelete callback every unmatched channel is removed; a
                        // callback returning false keeps it.
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(channel))
                            list.Remove(channel);
                    }
                    // Sorts after all adds and removals, so new channels do not stay at the end
                    // just because they were appended.
                    OrderedChannelSorter.Sort(list);
                }
            }
            {
                // Source strings are loaded last, after the values they point at. A missing entry
                // resets the Source to null rather than keeping the current one.
                var isNewSource_Obj = __store.GetPropertyObject("IsNewSource");
                if (isNewSource_Obj != null)
                {
                    // A stored string is used as is; any other type is converted to string? with
                    // the converter.
                    var isNewSource_CastObj = isNewSource_Obj as string;
                    if (isNewSource_CastObj != null)
                        IsNewSource = (string?)isNewSource_CastObj;
                    else
                        IsNewSource = __converter.ChangeType<string?>(isNewSource_Obj);
                }
                else
                {
                    // No stored entry clears the Source to null. No default provider is consulted
                    // for the Source properties.
                    IsNewSource = default;
                }
            }
            {
                var defaultHeaderTextSource_Obj = __store.GetPropertyObject("DefaultHeaderTextSource");
                if (defaultHeaderTextSource_Obj != null)
                {
                    var defaultHeaderTextSource_CastObj = defaultHeaderTextSource_Obj as string;
                    if (defaultHeaderTextSource_CastObj != null)
                        DefaultHeaderTextSource = (string?)defaultHeaderTextSource_CastObj;
                    else
                        DefaultHeaderTextSource = __converter.ChangeType<string?>(defaultHeaderTextSource_Obj);
                }
                else
                {
                    DefaultHeaderTextSource = default;
                }
            }
            {
                var defaultFooterTextSource_Obj = __store.GetPropertyObject("DefaultFooterTextSource");
                if (defaultFooterTextSource_Obj != null)
                {
                    var defaultFooterTextSource_CastObj = defaultFooterTextSource_Obj as string;
                    if (defaultFooterTextSource_CastObj != null)
                        DefaultFooterTextSource = (string?)defaultFooterTextSource_CastObj;
                    else
                        DefaultFooterTextSource = __converter.ChangeType<string?>(defaultFooterTextSource_Obj);
                }
                else
                {
                    DefaultFooterTextSource = default;
                }
            }
            {
                var defaultCellTextSource_Obj = __store.GetPropertyObject("DefaultCellTextSource");
                if (defaultCellTextSource_Obj != null)
                {
                    var defaultCellTextSource_CastObj = defaultCellTextSource_Obj as string;
                    if (defaultCellTextSource_CastObj != null)
                        DefaultCellTextSource = (string?)defaultCellTextSource_CastObj;
                    else
                        DefaultCellTextSource = __converter.ChangeType<string?>(defaultCellTextSource_Obj);
                }
                else
                {
                    DefaultCellTextSource = default;
                }
            }
            {
                var includeNewSeriesByDefaultSource_Obj = __store.GetPropertyObject("IncludeNewSeriesByDefaultSource");
                if (includeNewSeriesByDefaultSource_Obj != null)
                {
                    var includeNewSeriesByDefaultSource_CastObj = includeNewSeriesByDefaultSource_Obj as string;
                    if (includeNewSeriesByDefaultSource_CastObj != null)
                        IncludeNewSeriesByDefaultSource = (string?)includeNewSeriesByDefaultSource_CastObj;
                    else
                        IncludeNewSeriesByDefaultSource = __converter.ChangeType<string?>(includeNewSeriesByDefaultSource_Obj);
                }
                else
                {
                    IncludeNewSeriesByDefaultSource = default;
                }
            }
            {
                var defaultLegendTextSource_Obj = __store.GetPropertyObject("DefaultLegendTextSource");
                if (defaultLegendTextSource_Obj != null)
                {
                    var defaultLegendTextSource_CastObj = defaultLegendTextSource_Obj as string;
                    if (defaultLegendTextSource_CastObj != null)
                        DefaultLegendTextSource = (string?)defaultLegendTextSource_CastObj;
                    else
                        DefaultLegendTextSource = __converter.ChangeType<string?>(defaultLegendTextSource_Obj);
                }
                else
                {
                    DefaultLegendTextSource = default;
                }
            }
            {
                var isReversedSource_Obj = __store.GetPropertyObject("IsReversedSource");
                if (isReversedSource_Obj != null)
                {
                    var isReversedSource_CastObj = isReversedSource_Obj as string;
                    if (isReversedSource_CastObj != null)
                        IsReversedSource = (string?)isReversedSource_CastObj;
                    else
                        IsReversedSource = __converter.ChangeType<string?>(isReversedSource_Obj);
                }
                else
                {
                    IsReversedSource = default;
                }
            }
            {
                var widthModeSource_Obj = __store.GetPropertyObject("WidthModeSource");
                if (widthModeSource_Obj != null)
                {
                    var widthModeSource_CastObj = widthModeSource_Obj as string;
                    if (widthModeSource_CastObj != null)
                        WidthModeSource = (string?)widthModeSource_CastObj;
                    else
                        WidthModeSource = __converter.ChangeType<string?>(widthModeSource_Obj);
                }
                else
                {
                    WidthModeSource = default;
                }
            }
            {
                var displayWidthSource_Obj = __store.GetPropertyObject("DisplayWidthSource");
                if (displayWidthSource_Obj != null)
                {
                    var displayWidthSource_CastObj = displayWidthSource_Obj as string;
                    if (displayWidthSource_CastObj != null)
                        DisplayWidthSource = (string?)displayWidthSource_CastObj;
                    else
                        DisplayWidthSource = __converter.ChangeType<string?>(displayWidthSource_Obj);
                }
                else
                {
                    DisplayWidthSource = default;
                }
            }
            {
                var maxWidthSource_Obj = __store.GetPropertyObject("MaxWidthSource");
                if (maxWidthSource_Obj != null)
                {
                    var maxWidthSource_CastObj = maxWidthSource_Obj as string;
                    if (maxWidthSource_CastObj != null)
                        MaxWidthSource = (string?)maxWidthSource_CastObj;
                    else
                        MaxWidthSource = __converter.ChangeType<string?>(maxWidthSource_Obj);
                }
                else
                {
                    MaxWidthSource = default;
                }
            }
            {
                var selectedChartUnitSource_Obj = __store.GetPropertyObject("SelectedChartUnitSource");
                if (selectedChartUnitSource_Obj != null)
                {
                    var selectedChartUnitSource_CastObj = selectedChartUnitSource_Obj as string;
                    if (selectedChartUnitSource_CastObj != null)
                        SelectedChartUnitSource = (string?)selectedChartUnitSource_CastObj;
                    else
                        SelectedChartUnitSource = __converter.ChangeType<string?>(selectedChartUnitSource_Obj);
                }
                else
                {
                    SelectedChartUnitSource = default;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
