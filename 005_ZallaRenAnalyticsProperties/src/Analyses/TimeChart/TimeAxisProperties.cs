/*
 * Holds a time axis's settings: tick colour, display range, step, label formats, abbreviation and
 * title options. It also holds nested title and grid line records. Each setting sits in a backing
 * field and is changed through UpdateProperty. ManuscriptProperty attributes carry the defaults
 * that the store loader falls back to; PresentationProperty values are not loaded from the store
 * but are still copied. ApplyTo runs after the base copy and copies every value, source name and
 * nested record to another TimeAxisProperties. An optional filter decides each property by name.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using System.Windows.Media;
using static ZallaRen.AnalyticsProperties.ManuscriptUtilities;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class TimeAxisProperties : AxisProperties
    {
        /// <summary>
        /// Default Black agrees with the Colors.Black initializer and with the loader's converted
        /// Black fallback, so these three have to change together.
        /// </summary>
        [ManuscriptProperty("Tick mark color", Default = "Black")]
        public Color TickMarkColor
        {
            get { return m_tickMarkColor; }
            set { base.UpdateProperty(ref m_tickMarkColor, value); }
        }

        /// <summary>
        /// Nested records start null. ApplyTo throws if this record's GridLines is still null when
        /// the filter lets GridLines through.
        /// </summary>
        [ManuscriptNestedProperty]
        public MajorGridLinesProperties GridLines
        {
            get { return m_gridLines; }
            set { base.UpdateProperty(ref m_gridLines, value); }
        }

        /// <summary>
        /// A null MinorGridLines also throws in ApplyTo unless the filter skips it.
        /// </summary>
        [ManuscriptNestedProperty]
        public MinorGridLinesProperties MinorGridLines
        {
            get { return m_minorGridLines; }
            set { base.UpdateProperty(ref m_minorGridLines, value); }
        }

        /// <summary>
        /// This is presentation-only state that the store loader does not read; ApplyTo still
        /// copies it.
        /// </summary>
        [PresentationProperty]
        public SeriesCalendarFrequency DocumentFrequency
        {
            get => m_documentFrequency;
            set => base.UpdateProperty(ref m_documentFrequency, value);
        }

        /// <summary>
        /// JsonIgnore keeps the expression context out of System.Text.Json serialization, so a
        /// deserialized record has it null until it is set.
        /// </summary>
        [PresentationProperty]
        [JsonIgnore]
        public IExpressionContextData ExpressionContext
        {
            get => m_expressionContext;
            set => base.UpdateProperty(ref m_expressionContext, value);
        }

        [ManuscriptProperty("Calendar axis title text", Default = "")]
        public string CustomTitle
        {
            get => m_customTitle;
            set => base.UpdateProperty(ref m_customTitle, value);
        }

        /// <summary>
        /// The field has no initializer and starts at the enum's zero value. Automatic is assigned
        /// only when loading finds no stored value and no default.
        /// </summary>
        [ManuscriptProperty("Calendar axis title mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode
        {
            get => m_titleMode;
            set => base.UpdateProperty(ref m_titleMode, value);
        }

        [ManuscriptNestedProperty]
        public AxisTitleProperties AxisTitle
        {
            get => m_axisTitle;
            set => base.UpdateProperty(ref m_axisTitle, value);
        }

        /// <summary>
        /// The attribute Default is an empty string, which the loader turns into a PointInTime
        /// through the converter, while the field starts at PointInTime.Empty.
        /// </summary>
        [ManuscriptProperty("Start of display range", Default = "")]
        public PointInTime DisplayRangeStart
        {
            get => m_displayRangeStart;
            set => base.UpdateProperty(ref m_displayRangeStart, value);
        }

        [ManuscriptProperty("End of display range", Default = "")]
        public PointInTime DisplayRangeEnd
        {
            get => m_displayRangeEnd;
            set => base.UpdateProperty(ref m_displayRangeEnd, value);
        }

        /// <summary>
        /// The two shortest flags are independent and both default to false.
        /// </summary>
        [ManuscriptProperty("Start at shortest", Default = false)]
        public bool StartAtShortest
        {
            get => m_startAtShortest;
            set => base.UpdateProperty(ref m_startAtShortest, value);
        }

        [ManuscriptProperty("End at shortest", Default = false)]
        public bool EndAtShortest
        {
            get => m_endAtShortest;
            set => base.UpdateProperty(ref m_endAtShortest, value);
        }

        [ManuscriptProperty("Automatic labels", Default = true)]
        public bool AutomaticLabels
        {
            get => m_automaticLabels;
            set => base.UpdateProperty(ref m_automaticLabels, value);
        }

        /// <summary>
        /// Day is applied by the loader; until then the field holds the enum's zero value.
        /// </summary>
        [ManuscriptProperty("Minimum detail level", Default = TimeAxisMinimumDetail.Day)]
        public TimeAxisMinimumDetail MinimumDetail
        {
            get => m_minimumDetail;
            set => base.UpdateProperty(ref m_minimumDetail, value);
        }

        /// <summary>
        /// No check is made here, so 0 or a negative length is stored as given.
        /// </summary>
        [ManuscriptProperty("Manual step length", Default = 1)]
        public int ManualStepLength
        {
            get => m_manualStepLength;
            set => base.UpdateProperty(ref m_manualStepLength, value);
        }

        [ManuscriptProperty("Manual step unit", Default = TimeAxisManualStepUnit.Year)]
        public TimeAxisManualStepUnit ManualStepUnit
        {
            get => m_manualStepUnit;
            set => base.UpdateProperty(ref m_manualStepUnit, value);
        }
        
        [ManuscriptProperty("Include century", Default = true)]
        public bool IncludeCentury
        {
            get => m_includeCentury;
            set => base.UpdateProperty(ref m_includeCentury, value);
        }

        [ManuscriptProperty("Align to last year", Default = false)]
        public bool AlignToLastYear
        {
            get => m_alignToLastYear;
            set => base.UpdateProperty(ref m_alignToLastYear, value);
        }

        [ManuscriptProperty("Major tick format", Default = "")]
        public string MajorFormat
        {
            get => m_majorFormat;
            set => base.UpdateProperty(ref m_majorFormat, value);
        }

        [ManuscriptProperty("Minor tick format", Default = "")]
        public string MinorFormat
        {
            get => m_minorFormat;
            set => base.UpdateProperty(ref m_minorFormat, value);
        }

        /// <summary>
        /// The ValueConverter names ConvertAbbrevationLevel, the same method that variable
        /// application calls for this property.
        /// </summary>
        [ManuscriptProperty("Abbreviation level", Default = TimeAxisAbbreviationLevel.All)]
        [ManuscriptVariable(ValueConverter = nameof(ConvertAbbrevationLevel))]
        public TimeAxisAbbreviationLevel AbbreviationLevel
        {
            get => m_abbreviationLevel;
            set => base.UpdateProperty(ref m_abbreviationLevel, value);
        }

        /// <summary>
        /// A true bool maps to All and false to Short; document variables for AbbreviationLevel are
        /// boolean and pass through this conversion.
        /// </summary>
        public static TimeAxisAbbreviationLevel ConvertAbbrevationLevel(bool value)
        {
            return value ? TimeAxisAbbreviationLevel.All : TimeAxisAbbreviationLevel.Short;
        }

        /// <summary>
        /// A bool view of AbbreviationLevel. Setting false stores Short, so any level other than All
        /// reads back as false.
        /// </summary>
        public bool AllowMonthInitials
        {
            get => this.AbbreviationLevel == TimeAxisAbbreviationLevel.All;
            set => this.AbbreviationLevel = ConvertAbbrevationLevel(value);
        }

        /// <summary>
        /// The margin defaults to 0d and has no range check.
        /// </summary>
        [ManuscriptProperty("Range end margin", Default = 0d)]
        public double DisplayRangeEndMargin
        {
            get => m_displayRangeEndMargin;
            set => base.UpdateProperty(ref m_displayRangeEndMargin, value);
        }

        /// <summary>
        /// The title is presentation-only, separate from CustomTitle, and is not loaded from the
        /// store.
        /// </summary>
        [PresentationProperty]
        public string Title
        {
            get => m_title;
            set => base.UpdateProperty(ref m_title, value);
        }

        [ManuscriptProperty("Show value labels.", Default = true)]
        public bool ShowValueLabels
        {
            get => m_showValueLabels;
            set => base.UpdateProperty(ref m_showValueLabels, value);
        }

        /// <summary>
        /// The initializers match the attribute defaults. m_titleMode, m_minimumDetail and
        /// m_abbreviationLevel have none and start at their enum's zero value.
        /// </summary>
        Color m_tickMarkColor = Colors.Black;
        MajorGridLinesProperties m_gridLines;
        MinorGridLinesProperties m_minorGridLines;
        SeriesCalendarFrequency m_documentFrequency;
        IExpressionContextData m_expressionContext;
        string m_customTitle = string.Empty;
        ChartTitleMode m_titleMode;
        AxisTitleProperties m_axisTitle;
        /// <summary>
        /// Both ends of the range start at PointInTime.Empty rather than null, although loading a
        /// null default can set them to null.
        /// </summary>
        PointInTime m_displayRangeStart = PointInTime.Empty;
        PointInTime m_displayRangeEnd = PointInTime.Empty;
        bool m_startAtShortest;
        bool m_endAtShortest;
        bool m_automaticLabels = true;
        TimeAxisMinimumDetail m_minimumDetail;
        int m_manualStepLength = 1;
        TimeAxisManualStepUnit m_manualStepUnit = TimeAxisManualStepUnit.Year;
        bool m_includeCentury = true;
        bool m_alignToLastYear;
        string m_majorFormat = string.Empty;
        string m_minorFormat = string.Empty;
        TimeAxisAbbreviationLevel m_abbreviationLevel;
        double m_displayRangeEndMargin;
        string m_title;
        bool m_showValueLabels = true;

        /// <summary>
        /// Passes two fixed values to the AxisProperties constructor. Nested records are not
        /// created here and stay null until they are loaded, set or filled by ApplyTo.
        /// </summary>
        public TimeAxisProperties()
          : base(2.0, 2.0)
        {
        }

        /// <summary>
        /// With a null filter every property is copied. Otherwise filter(this, name) is asked once
        /// per property name, and a false skips that property.
        /// </summary>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The check runs before the base copy, so a null target fails before anything is
            // written.
            if ((object)target == null)
                throw new ArgumentNullException(nameof(target));
            base.ApplyTo(target, recordFactory, filter);
            // A target of any other FontPropertiesBase type receives only what the base copy
            // writes.
            if (!(target is TimeAxisProperties timeAxisTarget))
                return;
            // For example, a filter that accepts only TickMarkColor copies that colour and skips
            // every other property here, the nested records included, so a null GridLines does not
            // throw.
            if (filter == null || filter((object)this, "DocumentFrequency"))
                timeAxisTarget.DocumentFrequency = this.DocumentFrequency;
            if (filter == null || filter((object)this, "ExpressionContext"))
                timeAxisTarget.ExpressionContext = this.ExpressionContext;
            if (filter == null || filter((object)this, "CustomTitle"))
                timeAxisTarget.CustomTitle = this.CustomTitle;
            if (filter == null || filter((object)this, "TitleMode"))
                timeAxisTarget.TitleMode = this.TitleMode;
            if (filter == null || filter((object)this, "DisplayRangeStart"))
                timeAxisTarget.DisplayRangeStart = this.DisplayRangeStart;
            if (filter == null || filter((object)this, "DisplayRangeEnd"))
                timeAxisTarget.DisplayRangeEnd = this.DisplayRangeEnd;
            if (filter == null || filter((object)this, "StartAtShortest"))
                timeAxisTarget.StartAtShortest = this.StartAtShortest;
            if (filter == null || filter((object)this, "EndAtShortest"))
                timeAxisTarget.EndAtShortest = this.EndAtShortest;
            if (filter == null || filter((object)this, "TickMarkColor"))
                timeAxisTarget.TickMarkColor = this.TickMarkColor;
            if (filter == null || filter((object)this, "AutomaticLabels"))
                timeAxisTarget.AutomaticLabels = this.AutomaticLabels;
            if (filter == null || filter((object)this, "MinimumDetail"))
                timeAxisTarget.MinimumDetail = this.MinimumDetail;
            if (filter == null || filter((object)this, "ManualStepLength"))
                timeAxisTarget.ManualStepLength = this.ManualStepLength;
            if (filter == null || filter((object)this, "ManualStepUnit"))
                timeAxisTarget.ManualStepUnit = this.ManualStepUnit;
            if (filter == null || filter((object)this, "IncludeCentury"))
                timeAxisTarget.IncludeCentury = this.IncludeCentury;
            if (filter == null || filter((object)this, "AlignToLastYear"))
                timeAxisTarget.AlignToLastYear = this.AlignToLastYear;
            if (filter == null || filter((object)this, "MajorFormat"))
                timeAxisTarget.MajorFormat = this.MajorFormat;
            if (filter == null || filter((object)this, "MinorFormat"))
                timeAxisTarget.MinorFormat = this.MinorFormat;
            if (filter == null || filter((object)this, "AbbreviationLevel"))
                timeAxisTarget.AbbreviationLevel = this.AbbreviationLevel;
            if (filter == null || filter((object)this, "DisplayRangeEndMargin"))
                timeAxisTarget.DisplayRangeEndMargin = this.DisplayRangeEndMargin;
            if (filter == null || filter((object)this, "Title"))
                timeAxisTarget.Title = this.Title;
            if (filter == null || filter((object)this, "ShowValueLabels"))
                timeAxisTarget.ShowValueLabels = this.ShowValueLabels;
            // Source names are copied too, so the target keeps the same variable links.
            if (filter == null || filter((object)this, "CustomTitleSource"))
                timeAxisTarget.CustomTitleSource = this.CustomTitleSource;
            if (filter == null || filter((object)this, "TitleModeSource"))
                timeAxisTarget.TitleModeSource = this.TitleModeSource;
            if (filter == null || filter((object)this, "DisplayRangeStartSource"))
                timeAxisTarget.DisplayRangeStartSource = this.DisplayRangeStartSource;
            if (filter == null || filter((object)this, "DisplayRangeEndSource"))
                timeAxisTarget.DisplayRangeEndSource = this.DisplayRangeEndSource;
            if (filter == null || filter((object)this, "StartAtShortestSource"))
                timeAxisTarget.StartAtShortestSource = this.StartAtShortestSource;
            if (filter == null || filter((object)this, "EndAtShortestSource"))
                timeAxisTarget.EndAtShortestSource = this.EndAtShortestSource;
            if (filter == null || filter((object)this, "TickMarkColorSource"))
                timeAxisTarget.TickMarkColorSource = this.TickMarkColorSource;
            if (filter == null || filter((object)this, "AutomaticLabelsSource"))
                timeAxisTarget.AutomaticLabelsSource = this.AutomaticLabelsSource;
            if (filter == null || filter((object)this, "MinimumDetailSource"))
                timeAxisTarget.MinimumDetailSource = this.MinimumDetailSource;
            if (filter == null || filter((object)this, "ManualStepLengthSource"))
                timeAxisTarget.ManualStepLengthSource = this.ManualStepLengthSource;
            if (filter == null || filter((object)this, "ManualStepUnitSource"))
                timeAxisTarget.ManualStepUnitSource = this.ManualStepUnitSource;
            if (filter == null || filter((object)this, "IncludeCenturySource"))
                timeAxisTarget.IncludeCenturySource = this.IncludeCenturySource;
            if (filter == null || filter((object)this, "AlignToLastYearSource"))
                timeAxisTarget.AlignToLastYearSource = this.AlignToLastYearSource;
            if (filter == null || filter((object)this, "MajorFormatSource"))
                timeAxisTarget.MajorFormatSource = this.MajorFormatSource;
            if (filter == null || filter((object)this, "MinorFormatSource"))
                timeAxisTarget.MinorFormatSource = this.MinorFormatSource;
            if (filter == null || filter((object)this, "AbbreviationLevelSource"))
                timeAxisTarget.AbbreviationLevelSource = this.AbbreviationLevelSource;
            if (filter == null || filter((object)this, "DisplayRangeEndMarginSource"))
                timeAxisTarget.DisplayRangeEndMarginSource = this.DisplayRangeEndMarginSource;
            if (filter == null || filter((object)this, "ShowValueLabelsSource"))
                timeAxisTarget.ShowValueLabelsSource = this.ShowValueLabelsSource;
            if (filter == null || filter((object)this, "AxisTitle"))
            {
                // A null nested source throws ArgumentException after every scalar and source has
                // been copied, leaving the target partly updated.
                AxisTitleProperties axisTitle = this.AxisTitle;
                if (axisTitle == null)
                    throw new ArgumentException("Nested property 'AxisTitle' in source must not be null.");
                // An existing target child is reused and filled in place.
                AxisTitleProperties nestedChild = timeAxisTarget.AxisTitle;
                if (nestedChild == null)
                {
                    // The factory receives the source child as its third argument. If it returns
                    // null, a plain new AxisTitleProperties is used, so this branch always leaves
                    // the target with a child.
                    nestedChild = (AxisTitleProperties)recordFactory.Create(typeof(AxisTitleProperties), "AxisTitle", (object)axisTitle);
                    if (nestedChild == null)
                        nestedChild = new AxisTitleProperties();
                    timeAxisTarget.AxisTitle = nestedChild;
                }
                // The filter is passed on to the nested copy.
                ManuscriptUtilities.ApplyProperties2<AxisTitleProperties>(axisTitle, nestedChild, recordFactory, filter);
            }
            if (filter == null || filter((object)this, "GridLines"))
            {
                // The grid lines go through the same null check, create-or-reuse and nested copy
                // as the title.
                MajorGridLinesProperties gridLines = this.GridLines;
                if (gridLines == null)
                    throw new ArgumentException("Nested property 'GridLines' in source must not be null.");
                MajorGridLinesProperties nestedChild = timeAxisTarget.GridLines;
                if (nestedChild == null)
                {
                    // If the factory returns null, a new MajorGridLinesProperties is used.
                    nestedChild = (MajorGridLinesProperties)recordFactory.Create(typeof(MajorGridLinesProperties), "GridLines", (object)gridLines);
                    if (nestedChild == null)
                        nestedChild = new MajorGridLinesProperties();
                    timeAxisTarget.GridLines = nestedChild;
                }
                ManuscriptUtilities.ApplyProperties2<MajorGridLinesProperties>(gridLines, nestedChild, recordFactory, filter);
            }
            // These are the same steps as the two blocks above, written as an early return: when
            // the filter rejects MinorGridLines the method ends here.
            if (filter != null && !filter((object)this, "MinorGridLines"))
                return;
            MinorGridLinesProperties minorGridLines = this.MinorGridLines;
            if (minorGridLines == null)
                throw new ArgumentException("Nested property 'MinorGridLines' in source must not be null.");
            MinorGridLinesProperties minorNestedChild = timeAxisTarget.MinorGridLines;
            if (minorNestedChild == null)
            {
                // If the factory returns null, a new MinorGridLinesProperties is used.
                minorNestedChild = (MinorGridLinesProperties)recordFactory.Create(typeof(MinorGridLinesProperties), "MinorGridLines", (object)minorGridLines);
                if (minorNestedChild == null)
                    minorNestedChild = new MinorGridLinesProperties();
                timeAxisTarget.MinorGridLines = minorNestedChild;
            }
            // The minor grid lines are copied last, with the same filter.
            ManuscriptUtilities.ApplyProperties2<MinorGridLinesProperties>(minorGridLines, minorNestedChild, recordFactory, filter);
        }
    }
}
