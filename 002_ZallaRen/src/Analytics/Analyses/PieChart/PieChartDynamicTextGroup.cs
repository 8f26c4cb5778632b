using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.PieChart;

internal sealed class PieChartDynamicTextGroup : IDynamicTextGroup
{
  // ReSharper disable once NotNullOrRequiredMemberIsNotInitialized
  public PieChartDynamicTextGroup(PieChartProperties properties, SeriesCalendar calendar, ValueLabels valueLabels)
  {
    m_properties = properties;
    m_calendar = calendar;
    m_valueLabels = valueLabels;

    // Only the first series is used, so Series must hold at least one entry. Each of its slices
    // gets one child group, and that set is fixed at construction.
    Children = m_properties.Series[0].Slices
          .Select(c => new SliceDynamicTextGroup(c))
          .ToList();

    Items = new IDynamicTextItem[]
    {
      new MainTitleDynamicTextItem(m_properties.MainTitle, m_properties.Template.MainTitle),
      new TextSuffixDynamicTextItem(m_properties.MainTitle, "MainTitleSuffix"),
      new TextDynamicTextItem(m_properties.SubtitleTop),
      new TextDynamicTextItem(m_properties.SubtitleLeft),
      new TextDynamicTextItem(m_properties.SubtitleRight),
      new TextDynamicTextItem(m_properties.SubtitleBottom),
      new CopyrightDynamicTextItem(m_properties.Copyright, m_properties.Template.Copyright)
    };
  }

  public IEnumerable<IDynamicTextGroup> Children { get; private set; }

  public IEnumerable<IDynamicTextItem> Items { get; private set; }

  public IExpressionContext CreateContext(IExpressionContext? context)
  {
    // The per-chart legend setting applies only when its custom flag is on. Otherwise the template
    // setting decides.
    var useLegend = m_properties.Legend.UseCustomShowAnalysisInLegend ?
      m_properties.Legend.ShowAnalysisInLegend :
      m_properties.Template.Legend.ShowAnalysisInLegend;
    var expressionContext = context!.CreateChildContext();

    expressionContext.SetDefaultText("LegendText", m_properties.DefaultLegendText);
    expressionContext.SetDefaultText("MainTitle", "{s .GraphText}");
    // The suffix default is null unless the analysis is shown in the legend.
    // TextSuffixDynamicTextItem returns this value as it is.
    expressionContext.SetDefaultText("MainTitleSuffix", useLegend ? "{s .AnalysesDescription -p \" [\" -s ] -m}" : null);

    // This sets only the default. A slice label uses it only when its own TextMode is Default.
    if (m_properties.SliceDefaults.Label.TextMode == TextMode.Default)
      expressionContext.SetDefaultText("LabelText", m_properties.Template.SliceDefaults.Label.Text);
    else
      expressionContext.SetDefaultText("LabelText", m_properties.SliceDefaults.Label.Text);

    if (m_properties.SliceDefaults.InsideLabel.TextMode == TextMode.Default)
      expressionContext.SetDefaultText("InsideLabelText", m_properties.Template.SliceDefaults.InsideLabel.Text);
    else
      expressionContext.SetDefaultText("InsideLabelText", m_properties.SliceDefaults.InsideLabel.Text);

    // The series input channel is registered with an empty name.
    var seriesInputChannelIds = new List<(string InputChannelId, string InputChannelName)>
    {
      (m_properties.Series[0].InputChannelId, string.Empty)
    };
    expressionContext.OverrideParent(seriesInputChannelIds);
    expressionContext.OverrideParent(new LabelProvider(m_valueLabels, m_calendar, context));

    // These properties keep this context so that later evaluation uses the same defaults and
    // overrides.
    m_properties.Legend.ExpressionContext = expressionContext;
    m_properties.SliceDefaults.Label.ExpressionContext = expressionContext;
    m_properties.SliceDefaults.InsideLabel.ExpressionContext = expressionContext;

    return expressionContext;
  }

  private readonly PieChartProperties m_properties;
  private readonly SeriesCalendar m_calendar;
  private readonly ValueLabels? m_valueLabels;

  private sealed class SliceDynamicTextGroup : IDynamicTextGroup
  {
    public SliceDynamicTextGroup(SliceProperties sliceProperties)
    {
      m_sliceProperties = sliceProperties;
      Initialize();
    }

    [MemberNotNull(nameof(Children))]
    [MemberNotNull(nameof(Items))]
    private void Initialize()
    {
      // Slice groups never have nested groups.
      Children = Enumerable.Empty<IDynamicTextGroup>();

      var labelItem = new LabelDynamicTextItem(m_sliceProperties.Label, "LabelText");
      var insideLabelItem = new LabelDynamicTextItem(m_sliceProperties.InsideLabel, "InsideLabelText");
      var fallbackLegendItem = new FallbackLegendDynamicTextItem(m_sliceProperties);

      // The legend mode is read once here. With CustomFallback the slice gets no
      // LegendDynamicTextItem, so LegendText is not written. The fallback item is always present.
      if (m_sliceProperties.LegendMode == TextMode.CustomFallback)
      {
        Items = new List<IDynamicTextItem>
        {
          labelItem,
          insideLabelItem,
          fallbackLegendItem
        };
        return;
      }

      var legendItem = new LegendDynamicTextItem(m_sliceProperties);
      Items = new List<IDynamicTextItem>
      {
        labelItem,
        insideLabelItem,
        legendItem,
        fallbackLegendItem
      };
    }

    public IEnumerable<IDynamicTextGroup> Children { get; private set; }

    public IEnumerable<IDynamicTextItem> Items { get; private set; }

    public IExpressionContext CreateContext(IExpressionContext context)
    {
      var expressionContext = context.CreateChildContext();

      // Each slice evaluates against its own point in time, and that point is also added to the
      // legend.
      expressionContext.OverrideParent(m_sliceProperties.PointInTime, shouldAddToLegend: true);

      return expressionContext;
    }

    private readonly SliceProperties m_sliceProperties;
  }

  private sealed class LegendDynamicTextItem : IDynamicTextItem
  {
    public LegendDynamicTextItem(SliceProperties sliceProperties)
    {
      m_sliceProperties = sliceProperties;
    }

    public string GetText(IExpressionContext context)
    {
      switch (m_sliceProperties.LegendMode)
      {
        case TextMode.Default:
          // This key and the ones below must match those set in
          // PieChartDynamicTextGroup.CreateContext.
          return context.DefaultTexts["LegendText"];
        case TextMode.Custom:
          return m_sliceProperties.CustomLegendText;
        default: // TextMode.CustomFallback
          return string.Empty;
      }
    }

    public string TextOutput
    {
      get => m_sliceProperties.LegendText;
      set => m_sliceProperties.LegendText = value;
    }

    public bool AlwaysEmptyIfError => true;
    public bool RemoveNewLines => true;
    public ParsedText? DynamicText { get; set; }

    public IExpressionContext CreateContext(IExpressionContext parentContext)
    {
      var expressionContext = parentContext.CreateChildContext();
      // Legend text is cleared in this child context before the slice legend is evaluated.
      expressionContext.OverrideParentLegendText(null);

      // ReSharper disable once AssignNullToNotNullAttribute
      m_sliceProperties.ExpressionContext = expressionContext;

      return expressionContext;
    }

    private readonly SliceProperties m_sliceProperties;
  }

  private sealed class FallbackLegendDynamicTextItem : IDynamicTextItem
  {
    public FallbackLegendDynamicTextItem(SliceProperties sliceProperties)
    {
      m_sliceProperties = sliceProperties;
    }

    public string GetText(IExpressionContext context)
    {
      // This always resolves through the Label property that LabelProvider supplies.
      return "{s .Label}";
    }

    public string TextOutput
    {
      get => m_sliceProperties.FallbackLegendText;
      set => m_sliceProperties.FallbackLegendText = value;
    }

    public bool AlwaysEmptyIfError => true;
    public bool RemoveNewLines => true;
    public ParsedText? DynamicText { get; set; }

    public IExpressionContext CreateContext(IExpressionContext parentContext)
    {
      var expressionContext = parentContext.CreateChildContext();
      expressionContext.OverrideParentLegendText(null);
      return expressionContext;
    }

    private readonly SliceProperties m_sliceProperties;
  }

  private sealed class LabelDynamicTextItem : IDynamicTextItem
  {
    public LabelDynamicTextItem(LabelProperties labelProperties, string defaultName)
    {
      m_labelProperties = labelProperties;
      m_defaultName = defaultName;
    }

    public string GetText(IExpressionContext context)
    {
      switch (m_labelProperties.TextMode)
      {
        case TextMode.Default:
          // m_defaultName must be one of the keys set in PieChartDynamicTextGroup.CreateContext:
          // LabelText or InsideLabelText.
          return context.DefaultTexts[m_defaultName];
        case TextMode.Custom:
          return m_labelProperties.Text;
        default: // TextMode.CustomFallback
          return string.Empty;
      }
    }

    public string TextOutput
    {
      get => m_labelProperties.TextOutput;
      set => m_labelProperties.TextOutput = value;
    }

    public bool AlwaysEmptyIfError => true;
    /// <summary>
    /// Labels keep line breaks; legend items strip them.
    /// </summary>
    public bool RemoveNewLines => false;
    public ParsedText? DynamicText { get; set; }

    public IExpressionContext CreateContext(IExpressionContext parentContext)
    {
      var expressionContext = parentContext.CreateChildContext();
      m_labelProperties.ExpressionContext = expressionContext;
      return expressionContext;
    }

    private readonly LabelProperties m_labelProperties;
    private readonly string m_defaultName;
  }

  private sealed class TextDynamicTextItem : IDynamicTextItem
  {
    public TextDynamicTextItem(TextProperties textProperties)
    {
      m_textProperties = textProperties;
    }

    public string GetText(IExpressionContext context)
    {
      // Subtitles render only in Custom mode. Default and CustomFallback both give an empty
      // string.
      if (m_textProperties.TextMode != TextMode.Custom)
        return string.Empty;

      return m_textProperties.Text;
    }

    public string TextOutput
    {
      get => m_textProperties.TextOutput;
      set => m_textProperties.TextOutput = value;
    }

    public bool AlwaysEmptyIfError => false;
    public bool RemoveNewLines => false;
    public ParsedText? DynamicText { get; set; }

    public IExpressionContext CreateContext(IExpressionContext parentContext)
    {
      // Subtitles share the group context and create no child.
      m_textProperties.ExpressionContext = parentContext;
      return parentContext;
    }

    private readonly TextProperties m_textProperties;
  }

  private sealed class MainTitleDynamicTextItem : IDynamicTextItem
  {
    public MainTitleDynamicTextItem(MainTitleProperties mainTitle, TextProperties template)
    {
      m_mainTitle = mainTitle;
      m_template = template;
    }

    public string GetText(IExpressionContext context)
    {
      // The template's text mode applies unless the title opts into its own.
      var textMode = m_mainTitle.UseCustomTextMode ? m_mainTitle.TextMode : m_template.TextMode;

      switch (textMode)
      {
        case TextMode.Default:
          return context.DefaultTexts["MainTitle"];
        case TextMode.Custom:
          return m_mainTitle.Text;
        default: // TextMode.CustomFallback
          return string.Empty;
      }
    }

    public string TextOutput
    {
      get => m_mainTitle.TextOutput;
      set => m_mainTitle.TextOutput = value;
    }

    public bool AlwaysEmptyIfError => false;
    public bool RemoveNewLines => false;
    public ParsedText? DynamicText { get; set; }

    public IExpressionContext CreateContext(IExpressionContext parentContext)
    {
      m_mainTitle.ExpressionContext = parentContext;
      return parentContext;
    }

    private readonly MainTitleProperties m_mainTitle;
    private readonly TextProperties m_template;
  }

  private sealed class TextSuffixDynamicTextItem : IDynamicTextItem
  {
    public TextSuffixDynamicTextItem(TextProperties textProperties, string defaultName)
    {
      m_textProperties = textProperties;
      m_defaultName = defaultName;
    }

    public string GetText(IExpressionContext context)
    {
      return context.DefaultTexts[m_defaultName];
    }

    public string TextOutput
    {
      get => m_textProperties.TextSuffixOutput;
      set => m_textProperties.TextSuffixOutput = value;
    }

    public bool AlwaysEmptyIfError => false;
    public bool RemoveNewLines => false;
    public ParsedText? DynamicText { get; set; }

    public IExpressionContext CreateContext(IExpressionContext parentContext)
    {
      // The suffix is evaluated in the group context unchanged.
      return parentContext;
    }

    private readonly TextProperties m_textProperties;
    private readonly string m_defaultName;
  }

  private sealed class CopyrightDynamicTextItem : IDynamicTextItem
  {
    public CopyrightDynamicTextItem(TextProperties textProperties, CopyrightProperties copyrightTemplate)
    {
      m_textProperties = textProperties;
      m_copyrightTemplate = copyrightTemplate;
    }

    public string GetText(IExpressionContext context)
    {
      if (m_textProperties.TextMode != TextMode.Default)
        return m_textProperties.Text;

      return m_copyrightTemplate.Text;
    }

    public string TextOutput
    {
      get => m_textProperties.TextOutput;
      set
      {
        // Output goes to both the slot and the template, so either one read later gives the same
        // text.
        m_textProperties.TextOutput = value;
        m_copyrightTemplate.TextOutput = value;
      }
    }

    public bool AlwaysEmptyIfError => false;
    public bool RemoveNewLines => false;
    public ParsedText? DynamicText { get; set; }

    public IExpressionContext CreateContext(IExpressionContext parentContext)
    {
      m_textProperties.ExpressionContext = parentContext;
      m_copyrightTemplate.ExpressionContext = parentContext;
      return parentContext;
    }

    private readonly TextProperties m_textProperties;
    private readonly CopyrightProperties m_copyrightTemplate;
  }

  private sealed class LabelProvider : ICustomValueProvider
  {
    public LabelProvider(ValueLabels? valueLabels, SeriesCalendar calendar, IExpressionContext? expressionContext)
    {
      m_valueLabels = valueLabels;
      m_calendar = calendar;
      m_expressionContext = expressionContext;
    }

    public bool IsOverride => false;

    public IDictionary<string, DocumentPropertyMetadata> AllProperties
    {
      get
      {
        // Only the description differs by calendar frequency; the name and type stay the same.
        if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
        {
          return new Dictionary<string, DocumentPropertyMetadata>
          {
            { LabelPropertyName, new DocumentPropertyMetadata(Label, OrdinalDescription, TypeCode.String, false) }
          };
        }

        return new Dictionary<string, DocumentPropertyMetadata>
        {
          { LabelPropertyName, new DocumentPropertyMetadata(Label, Description, TypeCode.String, false) }
        };
      }
    }

    public bool TryGetValue(string propertyName, out (string Name, string Description, object Value) value)
    {
      // The match ignores case, so "label", "Label" and "LABEL" all resolve here.
      if (propertyName.ToUpperInvariant() == LabelPropertyName)
      {
        // Ordinal calendars give the value label when labels exist and the raw index otherwise.
        // Any other frequency gives the calendar date for the index.
        if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
        {
          if (m_valueLabels != null)
            value = (Label, OrdinalDescription, new ValueLabelProperty(m_valueLabels, m_expressionContext));
          else
            value = (Label, OrdinalDescription, new OrdinalIndexProperty());
        }
        else
          value = (Label, Description, new DateIndexProperty(m_calendar));
        return true;
      }

      value = default;
      return false;
    }

    private const string Label = "Label";
    private const string LabelPropertyName = "LABEL";
    private const string OrdinalDescription = "Either value label or ordinal";
    private const string Description = "The date";

    private readonly ValueLabels? m_valueLabels;
    private readonly SeriesCalendar m_calendar;
    private readonly IExpressionContext? m_expressionContext;
  }

  private sealed class ValueLabelProperty : ICustomIndexedProperty
  {
    public ValueLabelProperty(ValueLabels labels, IExpressionContext? expressionContext)
    {
      m_labels = labels;
      m_expressionContext = expressionContext!;
    }

    public TypeCode PropertyType => TypeCode.String;

    /// <summary>
    /// All three indexed properties wrap their single value in a one-element array.
    /// </summary>
    public object this[int index] => new[] { m_labels.GetFullDescription(
      index,
      m_expressionContext.OutputCulture,
      m_expressionContext.FrequencyLanguageProvider,
      m_expressionContext.DataLanguage) };

    private readonly ValueLabels m_labels;
    private readonly IExpressionContext m_expressionContext;
  }

  private sealed class OrdinalIndexProperty : ICustomIndexedProperty
  {
    public TypeCode PropertyType => TypeCode.Int32;

    public object this[int index] => new[] { index };
  }

  private sealed class DateIndexProperty : ICustomIndexedProperty
  {
    public DateIndexProperty(SeriesCalendar calendar)
    {
      m_calendar = calendar;
    }

    public TypeCode PropertyType => TypeCode.DateTime;

    public object this[int index]
    {
      get
      {
        var date = m_calendar.GetTimeFromIndex(index);
        return new[] { date };
      }
    }

    private readonly SeriesCalendar m_calendar;
  }
}
