/*
 * Holds the legend settings of a time chart as bindable properties and moves them between three
 * places: another LegendProperties instance, a key-value store, and a set of document variables.
 * ApplyTo copies each value and each paired Source string to a target, filtered by property name,
 * and rebuilds the nested Background through a record factory. ApplyVariablesGenerated, registered
 * by the static constructor, overwrites store entries whose Source string names a variable that
 * exists. LoadRecordFromStoreGenerated then reads every value back, falling back to an
 * IPropertyDefault default and then to a fixed default.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ZallaRen.Common.Collections;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ZallaRen.Common.Enums;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using Unity;
using ZallaRen.ClientContract;
using System.Security.Cryptography;
using static ZallaRen.Common.Extensions.GuidExtensions;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Diagnostics.Contracts;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties;
using System.Collections.Concurrent;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public partial class LegendProperties : FontPropertiesBase
  {
    /// <summary>
    /// Runs once per AppDomain, before the first instance is created or a static member is used, so
    /// the variable hook is registered before any store of this type can be processed.
    /// </summary>
    static LegendProperties()
    {
      // Hands the private ApplyVariablesGenerated method to ManuscriptUtilities, keyed by this
      // type. That is the only way the method is reached, because nothing else in this class calls
      // it.
      ManuscriptUtilities.RegisterApplyVariables<LegendProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Passes default(FontWeight), 12 and null to the FontPropertiesBase constructor. All
    /// legend-specific values come from the field initializers and the two generated observable
    /// fields further down, not from this body.
    /// </summary>
    public LegendProperties()
      : base(default(FontWeight), 12, null)
    {
    }

    /// <summary>
    /// Has no ManuscriptProperty attribute, so neither the variable pass nor
    /// LoadRecordFromStoreGenerated touches it. Its value only changes through the setter, and
    /// ApplyTo copies it like the others. A freshly constructed instance starts at false, the
    /// uninitialized value of m_actualShowLegend.
    /// </summary>
    [PresentationProperty]
    public bool ActualShowLegend
    {
      get { return m_actualShowLegend; }
      // UpdateProperty takes the backing field by ref. This is the same setter pattern used by
      // every plain value property in this class, as opposed to the SetProperty call used by the
      // Source strings.
      set { this.UpdateProperty(ref m_actualShowLegend, value); }
    }

    ///<inheritdoc/>
    [PresentationProperty]
    [JsonIgnore]
    public IExpressionContextData ExpressionContext
    {
      // Marked JsonIgnore, so System.Text.Json serialization skips it. Like ActualShowLegend, it
      // is absent from the store load and the variable pass. ApplyTo assigns the same reference to
      // the target rather than creating a new object.
      get { return m_expressionContext; }
      set { this.UpdateProperty(ref m_expressionContext, value); }
    }

    /// <summary>
    /// The Default of Bottom is repeated in three places: the field initializer m_location, and the
    /// last-resort branch of LoadRecordFromStoreGenerated. Changing the default means editing all
    /// three so that a new instance and a store without a Location entry agree.
    /// </summary>
    [ManuscriptProperty("Legend location", Default = LegendLocation.Bottom)]
    public LegendLocation Location {
      get { return this.m_location; }
      set { this.UpdateProperty(ref this.m_location, value); }
    }

    /// <summary>
    /// Defaults to true through both the field initializer and the load fallback. A variable named
    /// by ShowAnalysisInLegendSource can override it, after conversion to bool.
    /// </summary>
    [ManuscriptProperty("Show analysis in legend", Default = true)]
    public bool ShowAnalysisInLegend {
      get { return this.m_showAnalysisInLegend; }
      set { this.UpdateProperty(ref this.m_showAnalysisInLegend, value); }
    }

    /// <summary>
    /// Carries an empty display text in its attribute but otherwise follows the same pattern as
    /// ShowAnalysisInLegend. It defaults to true in both the field and the load fallback.
    /// </summary>
    [ManuscriptProperty("", Default = true)]
    public bool ShowListDescriptionInLegend {
      get { return m_showListDescriptionInLegend; }
      set { this.UpdateProperty(ref m_showListDescriptionInLegend, value); }
    }

    /// <summary>
    /// Defaults to true. It is separate from ActualShowLegend: this one is stored, loaded and
    /// variable-driven, while ActualShowLegend is only copied.
    /// </summary>
    [ManuscriptProperty("Show legend", Default = true)]
    public bool ShowLegend {
      get { return this.m_showLegend; }
      set { this.UpdateProperty(ref this.m_showLegend, value); }
    }

    /// <summary>
    /// The backing field m_showLegendLabels has no initializer, so it starts false. This matches
    /// the attribute Default and the false written by the load fallback.
    /// </summary>
    [ManuscriptProperty("Show legend labels", Default = false)]
    public bool ShowLegendLabels {
      get { return this.m_showLegendLabels; }
      set { this.UpdateProperty(ref this.m_showLegendLabels, value); }
    }

    /// <summary>
    /// The CommunityToolkit source generator turns this field into a public LegendTextMode property
    /// that raises change notification. The property: target moves the ManuscriptProperty attribute
    /// onto that generated property, which is why ApplyTo and the loader refer to LegendTextMode
    /// rather than to the field.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptProperty("Legend text mode", Default = ChartTitleMode.Automatic)]
    private ChartTitleMode legendTextMode;

    /// <summary>
    /// Background is a nested record, not a plain value. The store keeps it as an
    /// ImmutableSearchTree of its own properties, and both ApplyTo and the loader create a new
    /// GradientColor instead of sharing the source object. The mirror attribute ties its StartColor
    /// to BackgroundColor, and the loader applies that link explicitly through
    /// GradientColor.ApplyLegacy.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true, Default = "#0C000000")]
    [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = nameof(GradientColor.ApplyLegacy))]
    public GradientColor Background
    {
        get { return this.m_background; }
        set { this.UpdateProperty(ref this.m_background, value); }
    }

    /// <summary>
    /// Read-only in the property grid and JsonIgnore. It still has a public setter and is copied by
    /// ApplyTo. It is also written by the variable pass: when a Background variable resolves to a
    /// non-default StartColor, that colour is stored here.
    /// </summary>
    [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
    [JsonIgnore]
    public Color BackgroundColor
    {
        get { return this.m_backgroundColor; }
        set { this.UpdateProperty(ref this.m_backgroundColor, value); }
    }

    /// <summary>
    /// The field initializer uses Colors.LightBlue. The load fallback instead converts the string
    /// "LightBlue" through the converter, so the two paths only agree if that conversion produces
    /// the same Color.
    /// </summary>
    [ManuscriptProperty("Legend border color", IsStyle = true, Default = "LightBlue")]
    public Color BorderColor
    {
        get { return this.m_borderColor; }
        set { this.UpdateProperty(ref this.m_borderColor, value); }
    }

    /// <summary>
    /// A double with a fixed fallback of 1, used by both the field and the loader. A variable or
    /// store value of another numeric type is passed through the converter's ChangeType before
    /// being assigned.
    /// </summary>
    [ManuscriptProperty("Legend border width", IsStyle = true, Default = 1d)]
    public double BorderWidth
    {
        get { return this.m_borderWidth; }
        set { this.UpdateProperty(ref this.m_borderWidth, value); }
    }

    /// <summary>
    /// Defaults to true in the field, the attribute and the load fallback.
    /// </summary>
    [ManuscriptProperty("Rounded corners on legend border", IsStyle = true, Default = true)]
    public bool BorderRounding
    {
        get { return this.m_borderRounding; }
        set { this.UpdateProperty(ref this.m_borderRounding, value); }
    }

    /// <summary>
    /// m_layoutMode has no initializer, so a new instance holds the enum's zero value.
    /// LoadRecordFromStoreGenerated writes MultipleColumns when the store and IPropertyDefault
    /// provide nothing.
    /// </summary>
    [ManuscriptProperty("Legend layout mode", IsStyle = true, Default = LegendLayoutMode.MultipleColumns)]
    public LegendLayoutMode LayoutMode
    {
        get { return this.m_layoutMode; }
        set { this.UpdateProperty(ref this.m_layoutMode, value); }
    }

    /// <summary>
    /// Left, Right, Top and Bottom are loaded independently, each with its own fallback: 0 for Left
    /// and Top, 0.5 for Right and Bottom. Nothing in this class checks how the four values relate
    /// to each other.
    /// </summary>
    [ManuscriptProperty("Legend left position", Default = 0d)]
    public double Left
    {
        get { return this.m_left; }
        set { this.UpdateProperty(ref this.m_left, value); }
    }

    /// <summary>
    /// The field initializer and the load fallback both use 0.5, so a new instance and a store
    /// without a Right entry give the same value.
    /// </summary>
    [ManuscriptProperty("Legend right position", Default = 0.5)]
    public double Right
    {
        get { return this.m_right; }
        set { this.UpdateProperty(ref this.m_right, value); }
    }

    /// <summary>
    /// m_top has no initializer and therefore starts at 0. The loader also falls back to 0.
    /// </summary>
    [ManuscriptProperty("Legend top position", Default = 0d)]
    public double Top
    {
        get { return this.m_top; }
        set { this.UpdateProperty(ref this.m_top, value); }
    }

    /// <summary>
    /// Initialized and loaded as 0.5, mirroring Right.
    /// </summary>
    [ManuscriptProperty("Legend bottom position", Default = 0.5)]
    public double Bottom
    {
        get { return this.m_bottom; }
        set { this.UpdateProperty(ref this.m_bottom, value); }
    }

    /// <summary>
    /// A single double, not a per-side thickness. Both the field and the loader fall back to 4.
    /// </summary>
    [ManuscriptProperty("Legend margin", IsStyle = true, Default = 4d)]
    public double Margin
    {
        get { return this.m_margin; }
        set { this.UpdateProperty(ref this.m_margin, value); }
    }

    /// <summary>
    /// Falls back to 4, like Margin. The backing field m_spacing is declared apart from the other
    /// initialized fields but carries the same value as the loader.
    /// </summary>
    [ManuscriptProperty("Legend item spacing", IsStyle = true, Default = 4d)]
    public double Spacing
    {
        get { return this.m_spacing; }
        set { this.UpdateProperty(ref this.m_spacing, value); }
    }

    /// <summary>
    /// HorizontalFit and VerticalFit have opposite defaults: false here, true for VerticalFit. A
    /// store that lacks both entries reproduces exactly that pair.
    /// </summary>
    [ManuscriptProperty("Legend horizontal fit", IsStyle = true, Default = false)]
    public bool HorizontalFit
    {
        get { return this.m_horizontalFit; }
        set { this.UpdateProperty(ref this.m_horizontalFit, value); }
    }

    /// <summary>
    /// Initialized true in m_verticalFit and restored as true by the load fallback.
    /// </summary>
    [ManuscriptProperty("Legend vertical fit", IsStyle = true, Default = true)]
    public bool VerticalFit
    {
        get { return this.m_verticalFit; }
        set { this.UpdateProperty(ref this.m_verticalFit, value); }
    }

    /// <summary>
    /// Uses the WPF HorizontalAlignment enum. When the store holds a string or a number instead of
    /// the enum, the converter's ChangeType is responsible for turning it into a member.
    /// </summary>
    [ManuscriptProperty("Legend alignment", IsStyle = true, Default = HorizontalAlignment.Stretch)]
    public HorizontalAlignment Alignment
    {
        get { return this.m_alignment; }
        set { this.UpdateProperty(ref this.m_alignment, value); }
    }

    /// <summary>
    /// m_isReversed has no initializer, so it starts false, which is also the load fallback.
    /// </summary>
    [ManuscriptProperty("Show legend items in reverse order", IsStyle = true, Default = false)]
    public bool IsReversed
    {
        get { return m_isReversed; }
        set { this.UpdateProperty(ref m_isReversed, value); }
    }

    /// <summary>
    /// Falls back to 10 in both the field and the loader. The variable pass converts non-double
    /// values to double before storing them.
    /// </summary>
    [ManuscriptProperty("Distance", IsStyle = true, Default = 10d)]
    public double Distance
    {
        get { return this.m_distance; }
        set { this.UpdateProperty(ref this.m_distance, value); }
    }

    /// <summary>
    /// The only int property here. Store or variable values arrive as object and are converted with
    /// ChangeType&lt;int&gt;; for example, a stored double 12.0 goes through the converter rather
    /// than being cast.
    /// </summary>
    [ManuscriptProperty("Sample height", IsStyle = true, Default = 10)]
    public int SampleSize
    {
        get { return this.m_sampleSize; }
        set { this.UpdateProperty(ref this.m_sampleSize, value); }
    }

    /// <summary>
    /// NaN is the default in the attribute, the field and the load fallback. Because NaN never
    /// equals itself, code that decides whether the value is set must use double.IsNaN rather than
    /// ==.
    /// </summary>
    [ManuscriptProperty("Sample width", IsStyle = true, Default = double.NaN)]
    public double SampleWidth
    {
        get { return this.m_sampleWidth; }
        set { this.UpdateProperty(ref this.m_sampleWidth, value); }
    }

    /// <summary>
    /// Falls back to false. It follows the same copy, variable and load paths as the other style
    /// booleans.
    /// </summary>
    [ManuscriptProperty("Hide forecast", IsStyle = true, Default = false)]
    public bool HideForecast
    {
      get { return m_hideForecast; }
      set { this.UpdateProperty(ref this.m_hideForecast, value); }
    }
    
    /// <summary>
    /// Generated by the toolkit into a WordWrap property. Here the attribute order is swapped
    /// compared with legendTextMode, but the property: target still places ManuscriptProperty on
    /// the generated property.
    /// </summary>
    [property: ManuscriptProperty("Word wrap", Default = false, IsStyle = true)]
    [ObservableProperty]
    private bool wordWrap;

    ///<inheritdoc/>
    public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      // Fails before the base copy runs, so a null target changes nothing.
      if (target == null) throw new ArgumentNullException(nameof(target));
      
      // The base class copies the font-level properties first. This happens even when the target
      // is some other FontPropertiesBase subclass.
      base.ApplyTo(target, recordFactory, filter);

      // For a target of a different type, the method returns here with only the base properties
      // copied. For example, a plain FontPropertiesBase target receives the font values but none
      // of the legend values below.
      if (!(target is LegendProperties targetLegendProperties)) return;


      // The pattern repeated below: a null filter copies every property, otherwise the filter
      // receives this source object and the property name and decides per property. A filter
      // returning false for "ActualShowLegend" leaves the target's value as it was.
      if ((filter == null) || filter(this, "ActualShowLegend"))
      {
        targetLegendProperties.ActualShowLegend = this.ActualShowLegend;
      }
      // Assigns the same IExpressionContextData reference. Source and target then share one
      // context object.
      if ((filter == null) || filter(this, "ExpressionContext"))
      {
        targetLegendProperties.ExpressionContext = this.ExpressionContext;
      }
      // From here the filter is given nameof strings, which are the same property names the store
      // uses as keys in the two generated methods below.
      if ((filter == null) || filter(this, nameof(Location)))
      {
        targetLegendProperties.Location = Location;
      }
      if ((filter == null) || filter(this, nameof(ShowAnalysisInLegend)))
      {
        targetLegendProperties.ShowAnalysisInLegend = ShowAnalysisInLegend;
      }
      if ((filter == null) || filter(this, nameof(ShowListDescriptionInLegend)))
      {
        targetLegendProperties.ShowListDescriptionInLegend = ShowListDescriptionInLegend;
      }
      if ((filter == null) || filter(this, nameof(ShowLegend)))
      {
        targetLegendProperties.ShowLegend = ShowLegend;
      }
      if ((filter == null) || filter(this, nameof(ShowLegendLabels)))
      {
        targetLegendProperties.ShowLegendLabels = ShowLegendLabels;
      }
      // LegendTextMode is the generated property, so assigning it on the target raises that
      // property's change notification.
      if ((filter == null) || filter(this, nameof(LegendTextMode)))
      {
        targetLegendProperties.LegendTextMode = LegendTextMode;
      }
      // BackgroundColor is copied here as a plain Color, separately from the nested Background
      // copied at the end. A filter can therefore pass one and reject the other.
      if ((filter == null) || filter(this, nameof(BackgroundColor)))
      {
        targetLegendProperties.BackgroundColor = BackgroundColor;
      }
      if ((filter == null) || filter(this, nameof(BorderColor)))
      {
        targetLegendProperties.BorderColor = BorderColor;
      }
      if ((filter == null) || filter(this, nameof(BorderWidth)))
      {
        targetLegendProperties.BorderWidth = BorderWidth;
      }
      if ((filter == null) || filter(this, nameof(BorderRounding)))
      {
        targetLegendProperties.BorderRounding = BorderRounding;
      }
      if ((filter == null) || filter(this, nameof(LayoutMode)))
      {
        targetLegendProperties.LayoutMode = LayoutMode;
      }
      if ((filter == null) || filter(this, nameof(Left)))
      {
        targetLegendProperties.Left = Left;
      }
      if ((filter == null) || filter(this, nameof(Right)))
      {
        targetLegendProperties.Right = Right;
      }
      if ((filter == null) || filter(this, nameof(Top)))
      {
        targetLegendProperties.Top = Top;
      }
      if ((filter == null) || filter(this, nameof(Bottom)))
      {
        targetLegendProperties.Bottom = Bottom;
      }
      if ((filter == null) || filter(this, nameof(Margin)))
      {
        targetLegendProperties.Margin = Margin;
      }
      if ((filter == null) || filter(this, nameof(Spacing)))
      {
        targetLegendProperties.Spacing = Spacing;
      }
      if ((filter == null) || filter(this, nameof(HorizontalFit)))
      {
        targetLegendProperties.HorizontalFit = HorizontalFit;
      }
      if ((filter == null) || filter(this, nameof(VerticalFit)))
      {
        targetLegendProperties.VerticalFit = VerticalFit;
      }
      if ((filter == null) || filter(this, nameof(Alignment)))
      {
        targetLegendProperties.Alignment = Alignment;
      }
      if ((filter == null) || filter(this, nameof(IsReversed)))
      {
        targetLegendProperties.IsReversed = IsReversed;
      }
      if ((filter == null) || filter(this, nameof(Distance)))
      {
        targetLegendProperties.Distance = Distance;
      }
      if ((filter == null) || filter(this, nameof(SampleSize)))
      {
        targetLegendProperties.SampleSize = SampleSize;
      }
      // NaN copies like any other double; the target gets NaN when the source still has its
      // default.
      if ((filter == null) || filter(this, nameof(SampleWidth)))
      {
        targetLegendProperties.SampleWidth = SampleWidth;
      }
      if ((filter == null) || filter(this, nameof(HideForecast)))
      {
        targetLegendProperties.HideForecast = HideForecast;
      }
      // WordWrap is the last plain value. The Source strings follow, and then the nested
      // Background.
      if ((filter == null) || filter(this, nameof(WordWrap)))
      {
        targetLegendProperties.WordWrap = WordWrap;
      }
      // The Source strings are copied after all values, each under its own filter name. A filter
      // can therefore copy a value without its variable binding, or the binding without the value.
      if ((filter == null) || filter(this, nameof(LocationSource)))
      {
        targetLegendProperties.LocationSource = LocationSource;
      }
      if ((filter == null) || filter(this, nameof(ShowAnalysisInLegendSource)))
      {
        targetLegendProperties.ShowAnalysisInLegendSource = ShowAnalysisInLegendSource;
      }
      if ((filter == null) || filter(this, nameof(ShowListDescriptionInLegendSource)))
      {
        targetLegendProperties.ShowListDescriptionInLegendSource = ShowListDescriptionInLegendSource;
      }
      if ((filter == null) || filter(this, nameof(ShowLegendSource)))
      {
        targetLegendProperties.ShowLegendSource = ShowLegendSource;
      }
      if ((filter == null) || filter(this, nameof(ShowLegendLabelsSource)))
      {
        targetLegendProperties.ShowLegendLabelsSource = ShowLegendLabelsSource;
      }
      if ((filter == null) || filter(this, nameof(LegendTextModeSource)))
      {
        targetLegendProperties.LegendTextModeSource = LegendTextModeSource;
      }
      // BackgroundSource is copied with the Source strings, before the Background record itself is
      // rebuilt further down.
      if ((filter == null) || filter(this, nameof(BackgroundSource)))
      {
        targetLegendProperties.BackgroundSource = BackgroundSource;
      }
      if ((filter == null) || filter(this, nameof(BorderColorSource)))
      {
        targetLegendProperties.BorderColorSource = BorderColorSource;
      }
      if ((filter == null) || filter(this, nameof(BorderWidthSource)))
      {
        targetLegendProperties.BorderWidthSource = BorderWidthSource;
      }
      if ((filter == null) || filter(this, nameof(BorderRoundingSource)))
      {
        targetLegendProperties.BorderRoundingSource = BorderRoundingSource;
      }
      if ((filter == null) || filter(this, nameof(LayoutModeSource)))
      {
        targetLegendProperties.LayoutModeSource = LayoutModeSource;
      }
      if ((filter == null) || filter(this, nameof(LeftSource)))
      {
        targetLegendProperties.LeftSource = LeftSource;
      }
      if ((filter == null) || filter(this, nameof(RightSource)))
      {
        targetLegendProperties.RightSource = RightSource;
      }
      if ((filter == null) || filter(this, nameof(TopSource)))
      {
        targetLegendProperties.TopSource = TopSource;
      }
      if ((filter == null) || filter(this, nameof(BottomSource)))
      {
        targetLegendProperties.BottomSource = BottomSource;
      }
      if ((filter == null) || filter(this, nameof(MarginSource)))
      {
        targetLegendProperties.MarginSource = MarginSource;
      }
      if ((filter == null) || filter(this, nameof(SpacingSource)))
      {
        targetLegendProperties.SpacingSource = SpacingSource;
      }
      if ((filter == null) || filter(this, nameof(HorizontalFitSource)))
      {
        targetLegendProperties.HorizontalFitSource = HorizontalFitSource;
      }
      if ((filter == null) || filter(this, nameof(VerticalFitSource)))
      {
        targetLegendProperties.VerticalFitSource = VerticalFitSource;
      }
      if ((filter == null) || filter(this, nameof(AlignmentSource)))
      {
        targetLegendProperties.AlignmentSource = AlignmentSource;
      }
      if ((filter == null) || filter(this, nameof(IsReversedSource)))
      {
        targetLegendProperties.IsReversedSource = IsReversedSource;
      }
      if ((filter == null) || filter(this, nameof(DistanceSource)))
      {
        targetLegendProperties.DistanceSource = DistanceSource;
      }
      if ((filter == null) || filter(this, nameof(SampleSizeSource)))
      {
        targetLegendProperties.SampleSizeSource = SampleSizeSource;
      }
      if ((filter == null) || filter(this, nameof(SampleWidthSource)))
      {
        targetLegendProperties.SampleWidthSource = SampleWidthSource;
      }
      if ((filter == null) || filter(this, nameof(HideForecastSource)))
      {
        targetLegendProperties.HideForecastSource = HideForecastSource;
      }
      if ((filter == null) || filter(this, nameof(WordWrapSource)))
      {
        targetLegendProperties.WordWrapSource = WordWrapSource;
      }
      // Background is handled last because it needs the record factory and recursive copying
      // rather than a simple assignment.
      if ((filter == null) || filter(this, nameof(Background)))
      {
        // A null Background on the source is treated as an error. Because every filtered property
        // above has already been copied, the target is left partly updated when this throws.
        var sourceProperty = this.Background;
        if (sourceProperty == null)
        {
          throw new ArgumentException("Nested property 'Background' in source must not be null.");
        }
        var targetProperty = targetLegendProperties.Background;
        // The factory is asked for a GradientColor under the name "Background", with the source
        // passed in. If it returns null, a parameterless instance from Activator is used, so the
        // target always receives a new object rather than the source instance.
        var newValue = (GradientColor)recordFactory.Create(typeof(GradientColor), "Background", sourceProperty) ?? Activator.CreateInstance<GradientColor>();
        // Guards against a null result from the factory and Activator combination before the
        // recursive copy runs.
        if (newValue == null)
        {
          throw new InvalidOperationException("Could not create nested value for Background");
        }
        // Copies the nested properties from the source Background into the new instance, using the
        // same factory and filter. The filter may therefore be asked about the nested property
        // names as well.
        ManuscriptUtilities.ApplyProperties2(sourceProperty, newValue, recordFactory, filter);
        // Only the fresh copy is assigned. Editing the target's Background later never changes the
        // source's Background.
        targetLegendProperties.Background = newValue;
      }
    }

    /// <summary>
    /// Rewrites the raw store in place, before any record is loaded from it. For each property
    /// whose Source string starts with "Variable\" and is a key in __variables, the variable's
    /// value is converted to the property type and stored under the property name. When the key is
    /// missing, the Source entry itself is cleared. A null variable value leaves the store
    /// unchanged.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
    {
      // Applies the font-level variables for the FontPropertiesBase part of the store first, then
      // the legend properties in declaration order.
      ManuscriptUtilities.ApplyVariables(typeof(FontPropertiesBase), __store, __variables, __converter);
      
      // The Source is read from the store rather than from the LocationSource property, so this
      // works on store contents whether or not an instance has loaded them.
      var __LocationSource = __store.GetProperty<string>("LocationSource");

      // Only Source strings with the ordinal, case-sensitive prefix "Variable\" are resolved. The
      // whole string, prefix included, is the dictionary key. For example, "Variable\Pos" is
      // looked up as "Variable\Pos", while "variable\Pos" or null is skipped.
      if ((__LocationSource != null) && __LocationSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        // A Source naming a variable that no longer exists is erased from the store. The Location
        // value already stored stays as it was, so the property keeps its last literal value.
        if (!__variables.TryGetValue(__LocationSource, out var __variable))
        {
          // The Source key is set to null, which LoadRecordFromStoreGenerated later reads back as
          // a null LocationSource.
          __store.StoreProperty("LocationSource", null);
        }
        else
        {
          // ValueFromField is given the target type, LegendLocation. A null result means no value,
          // and the store is left untouched.
          var __variableValue = __variable.ValueFromField(typeof(LegendLocation));
          if (__variableValue != null)
          {
            // Only non-enum values go through the converter. For example, a string from the
            // variable is passed to ChangeType, while an existing LegendLocation is stored as is.
            if (!(__variableValue is LegendLocation))
            {
              __variableValue = __converter.ChangeType(typeof(LegendLocation), __variableValue);
            }

            // The converted value overwrites the stored Location. The loader then picks it up as
            // an ordinary stored value, so variables take effect only when this pass runs before
            // loading.
            __store.StoreProperty("Location", __variableValue);
          }
        }
      }

      // Same resolution as Location, with bool as the target type. A variable value that is
      // already bool skips the converter.
      var __ShowAnalysisInLegendSource = __store.GetProperty<string>("ShowAnalysisInLegendSource");
      if ((__ShowAnalysisInLegendSource != null) && __ShowAnalysisInLegendSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__ShowAnalysisInLegendSource, out var __variable))
        {
          __store.StoreProperty("ShowAnalysisInLegendSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("ShowAnalysisInLegend", __variableValue);
          }
        }
      }

      // Resolves ShowListDescriptionInLegend from its variable. A missing variable clears
      // ShowListDescriptionInLegendSource in the store.
      var __ShowListDescriptionInLegendSource = __store.GetProperty<string>("ShowListDescriptionInLegendSource");
      if ((__ShowListDescriptionInLegendSource != null) && __ShowListDescriptionInLegendSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__ShowListDescriptionInLegendSource, out var __variable))
        {
          __store.StoreProperty("ShowListDescriptionInLegendSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("ShowListDescriptionInLegend", __variableValue);
          }
        }
      }

      // Resolves ShowLegend. ActualShowLegend has no Source entry and never takes part in this
      // pass.
      var __ShowLegendSource = __store.GetProperty<string>("ShowLegendSource");
      if ((__ShowLegendSource != null) && __ShowLegendSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__ShowLegendSource, out var __variable))
        {
          __store.StoreProperty("ShowLegendSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("ShowLegend", __variableValue);
          }
        }
      }

      // Resolves ShowLegendLabels the same way, converting non-bool values.
      var __ShowLegendLabelsSource = __store.GetProperty<string>("ShowLegendLabelsSource");
      if ((__ShowLegendLabelsSource != null) && __ShowLegendLabelsSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__ShowLegendLabelsSource, out var __variable))
        {
          __store.StoreProperty("ShowLegendLabelsSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("ShowLegendLabels", __variableValue);
          }
        }
      }

      // LegendTextMode is the property generated from the legendTextMode field. Its store key is
      // the property name, and the target type is ChartTitleMode.
      var __LegendTextModeSource = __store.GetProperty<string>("LegendTextModeSource");
      if ((__LegendTextModeSource != null) && __LegendTextModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__LegendTextModeSource, out var __variable))
        {
          __store.StoreProperty("LegendTextModeSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(ChartTitleMode));
          if (__variableValue != null)
          {
            if (!(__variableValue is ChartTitleMode))
            {
              __variableValue = __converter.ChangeType(typeof(ChartTitleMode), __variableValue);
            }

            __store.StoreProperty("LegendTextMode", __variableValue);
          }
        }
      }

      // Background is the one nested property in this pass. Besides the nested record, it also
      // writes the BackgroundColor value, derived from the variable's StartColor.
      var __BackgroundSource = __store.GetProperty<string>("BackgroundSource");
      if ((__BackgroundSource != null) && __BackgroundSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__BackgroundSource, out var __variable))
        {
          __store.StoreProperty("BackgroundSource", null);
        }
        else
        {
          // The variable is read as a GradientColor and converted if it is some other type. A
          // later cast to GradientColor relies on that conversion having produced one.
          var __variableValue = __variable.ValueFromField(typeof(GradientColor));
          if (__variableValue != null)
          {
            if (!(__variableValue is GradientColor))
            {
              __variableValue = __converter.ChangeType(typeof(GradientColor), __variableValue);
            }
            // StartColor is boxed into an object so it can be compared with the default of
            // whatever type it turns out to be.
            object __Background = ((GradientColor)__variableValue).StartColor;
            if (__Background != null)
            {
              // This string is the same literal used by the Background and BackgroundColor
              // attribute defaults and by the loader's fallbacks.
              object __defaultValue = "#0C000000";
              // The literal is never null, so the comparison below always runs whenever StartColor
              // is not null.
              if (__defaultValue != null)
              {
                // When StartColor is not a string, the default literal is first converted to
                // StartColor's type. For example, with a Color StartColor, the string is converted
                // to a Color. If TryChangeType fails, the string is kept and the comparison below
                // is simply false.
                if ((__Background.GetType() != __defaultValue.GetType())
                  && __converter.TryChangeType(__Background.GetType(), __defaultValue, out var __convertedDefaultValue))
                {
                  __defaultValue = __convertedDefaultValue;
                }
                // When StartColor equals the default, BackgroundColor is stored as null instead of
                // the colour. The loader then treats BackgroundColor as absent and falls back to
                // its default.
                if (__Background.Equals(__defaultValue))
                {
                  __Background = null;
                }
              }
            }

            // Stores either the non-default StartColor or null under BackgroundColor, keeping the
            // separate colour entry in line with the variable's gradient.
            __store.StoreProperty("BackgroundColor", __Background);

            // Gets the nested store for Background, creating it when the store has none. The whole
            // GradientColor record is written into it and then converted.
            var __Background2 = __store.GetOrCreateNestedProperty("Background");
            __Background2.StoreRecord(__variableValue, __converter);
            // The nested store is cast to ImmutableSearchTree and stored under "Background". That
            // is the form LoadRecordFromStoreGenerated expects when it reads Background back with
            // an as-cast.
            __store.StoreProperty("Background", (ImmutableSearchTree<string, object>)__Background2.ManuscriptPropertyStore);
          }
        }
      }

      // Resolves BorderColor with Color as the target type, so a string value such as a colour
      // name goes through the converter.
      var __BorderColorSource = __store.GetProperty<string>("BorderColorSource");
      if ((__BorderColorSource != null) && __BorderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__BorderColorSource, out var __variable))
        {
          __store.StoreProperty("BorderColorSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(Color));
          if (__variableValue != null)
          {
            if (!(__variableValue is Color))
            {
              __variableValue = __converter.ChangeType(typeof(Color), __variableValue);
            }

            __store.StoreProperty("BorderColor", __variableValue);
          }
        }
      }

      // Resolves BorderWidth as double. An int variable value is not a double and is converted
      // rather than unboxed.
      var __BorderWidthSource = __store.GetProperty<string>("BorderWidthSource");
      if ((__BorderWidthSource != null) && __BorderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__BorderWidthSource, out var __variable))
        {
          __store.StoreProperty("BorderWidthSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("BorderWidth", __variableValue);
          }
        }
      }

      // Resolves BorderRounding as bool.
      var __BorderRoundingSource = __store.GetProperty<string>("BorderRoundingSource");
      if ((__BorderRoundingSource != null) && __BorderRoundingSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__BorderRoundingSource, out var __variable))
        {
          __store.StoreProperty("BorderRoundingSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("BorderRounding", __variableValue);
          }
        }
      }

      // Resolves LayoutMode as LegendLayoutMode.
      var __LayoutModeSource = __store.GetProperty<string>("LayoutModeSource");
      if ((__LayoutModeSource != null) && __LayoutModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__LayoutModeSource, out var __variable))
        {
          __store.StoreProperty("LayoutModeSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(LegendLayoutMode));
          if (__variableValue != null)
          {
            if (!(__variableValue is LegendLayoutMode))
            {
              __variableValue = __converter.ChangeType(typeof(LegendLayoutMode), __variableValue);
            }

            __store.StoreProperty("LayoutMode", __variableValue);
          }
        }
      }

      // Resolves the four edge positions one after another, starting with Left. Each uses its own
      // Source key, so binding one edge does not affect the others.
      var __LeftSource = __store.GetProperty<string>("LeftSource");
      if ((__LeftSource != null) && __LeftSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__LeftSource, out var __variable))
        {
          __store.StoreProperty("LeftSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("Left", __variableValue);
          }
        }
      }

      // Resolves Right as double.
      var __RightSource = __store.GetProperty<string>("RightSource");
      if ((__RightSource != null) && __RightSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__RightSource, out var __variable))
        {
          __store.StoreProperty("RightSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("Right", __variableValue);
          }
        }
      }

      // Resolves Top as double.
      var __TopSource = __store.GetProperty<string>("TopSource");
      if ((__TopSource != null) && __TopSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__TopSource, out var __variable))
        {
          __store.StoreProperty("TopSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("Top", __variableValue);
          }
        }
      }

      // Resolves Bottom as double.
      var __BottomSource = __store.GetProperty<string>("BottomSource");
      if ((__BottomSource != null) && __BottomSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__BottomSource, out var __variable))
        {
          __store.StoreProperty("BottomSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("Bottom", __variableValue);
          }
        }
      }

      // Resolves Margin as double.
      var __MarginSource = __store.GetProperty<string>("MarginSource");
      if ((__MarginSource != null) && __MarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__MarginSource, out var __variable))
        {
          __store.StoreProperty("MarginSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("Margin", __variableValue);
          }
        }
      }

      // Resolves Spacing as double.
      var __SpacingSource = __store.GetProperty<string>("SpacingSource");
      if ((__SpacingSource != null) && __SpacingSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__SpacingSource, out var __variable))
        {
          __store.StoreProperty("SpacingSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("Spacing", __variableValue);
          }
        }
      }

      // Resolves HorizontalFit as bool.
      var __HorizontalFitSource = __store.GetProperty<string>("HorizontalFitSource");
      if ((__HorizontalFitSource != null) && __HorizontalFitSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__HorizontalFitSource, out var __variable))
        {
          __store.StoreProperty("HorizontalFitSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("HorizontalFit", __variableValue);
          }
        }
      }

      // Resolves VerticalFit as bool.
      var __VerticalFitSource = __store.GetProperty<string>("VerticalFitSource");
      if ((__VerticalFitSource != null) && __VerticalFitSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__VerticalFitSource, out var __variable))
        {
          __store.StoreProperty("VerticalFitSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("VerticalFit", __variableValue);
          }
        }
      }

      // Resolves Alignment as the WPF HorizontalAlignment enum.
      var __AlignmentSource = __store.GetProperty<string>("AlignmentSource");
      if ((__AlignmentSource != null) && __AlignmentSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__AlignmentSource, out var __variable))
        {
          __store.StoreProperty("AlignmentSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(HorizontalAlignment));
          if (__variableValue != null)
          {
            if (!(__variableValue is HorizontalAlignment))
            {
              __variableValue = __converter.ChangeType(typeof(HorizontalAlignment), __variableValue);
            }

            __store.StoreProperty("Alignment", __variableValue);
          }
        }
      }

      // Resolves IsReversed as bool.
      var __IsReversedSource = __store.GetProperty<string>("IsReversedSource");
      if ((__IsReversedSource != null) && __IsReversedSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__IsReversedSource, out var __variable))
        {
          __store.StoreProperty("IsReversedSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("IsReversed", __variableValue);
          }
        }
      }

      // Resolves Distance as double.
      var __DistanceSource = __store.GetProperty<string>("DistanceSource");
      if ((__DistanceSource != null) && __DistanceSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__DistanceSource, out var __variable))
        {
          __store.StoreProperty("DistanceSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("Distance", __variableValue);
          }
        }
      }

      // SampleSize is the only int target in this pass. For example, a double variable value of
      // 14.0 is not an int and is passed to ChangeType(typeof(int), ...).
      var __SampleSizeSource = __store.GetProperty<string>("SampleSizeSource");
      if ((__SampleSizeSource != null) && __SampleSizeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__SampleSizeSource, out var __variable))
        {
          __store.StoreProperty("SampleSizeSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(int));
          if (__variableValue != null)
          {
            if (!(__variableValue is int))
            {
              __variableValue = __converter.ChangeType(typeof(int), __variableValue);
            }

            __store.StoreProperty("SampleSize", __variableValue);
          }
        }
      }

      // Resolves SampleWidth as double. A variable can supply NaN just like any other double.
      var __SampleWidthSource = __store.GetProperty<string>("SampleWidthSource");
      if ((__SampleWidthSource != null) && __SampleWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__SampleWidthSource, out var __variable))
        {
          __store.StoreProperty("SampleWidthSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(double));
          if (__variableValue != null)
          {
            if (!(__variableValue is double))
            {
              __variableValue = __converter.ChangeType(typeof(double), __variableValue);
            }

            __store.StoreProperty("SampleWidth", __variableValue);
          }
        }
      }
      
      // Resolves HideForecast as bool.
      var __HideForecastSource = __store.GetProperty<string>("HideForecastSource");
      if ((__HideForecastSource != null) && __HideForecastSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__HideForecastSource, out var __variable))
        {
          __store.StoreProperty("HideForecastSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("HideForecast", __variableValue);
          }
        }
      }

      // WordWrap is resolved last. Its store key is the generated property name.
      var __WordWrapSource = __store.GetProperty<string>("WordWrapSource");
      if ((__WordWrapSource != null) && __WordWrapSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__WordWrapSource, out var __variable))
        {
          __store.StoreProperty("WordWrapSource", null);
        }
        else
        {
          var __variableValue = __variable.ValueFromField(typeof(bool));
          if (__variableValue != null)
          {
            if (!(__variableValue is bool))
            {
              __variableValue = __converter.ChangeType(typeof(bool), __variableValue);
            }

            __store.StoreProperty("WordWrap", __variableValue);
          }
        }
      }
    }
    
    /// <summary>
    /// Fills every legend property from the store. Each value goes through three tiers: the stored
    /// object, cast directly or converted; then a default from IPropertyDefault when this instance
    /// implements it and reports one; then a fixed value. After that come Background with its
    /// legacy colour, the Source strings, and finally the completion callback.
    /// </summary>
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
    {
      // The base class loads the font properties before the legend values are assigned.
      base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

      var __Location = __store.GetPropertyObject("Location");
      // GetPropertyObject returns null for a missing key, and also for a key explicitly set to
      // null. Both cases fall through to the default tiers.
      if (__Location != null) 
      {
        // A stored LegendLocation is used as is; anything else goes through the converter. For
        // example, a stored string is converted by ChangeType<LegendLocation>.
        if (__Location is LegendLocation __Location1)
          Location = __Location1;
        else
          Location = __converter.ChangeType<LegendLocation>(__Location);
      }
      else if (this is IPropertyDefault __Location2 && __Location2.HasDefaultValue("Location"))
      {
        // The IPropertyDefault tier only applies when HasDefaultValue is true for this name. If it
        // then returns null, neither assignment runs and Location keeps its current value rather
        // than falling to the fixed default.
        var __defaultValue = __Location2.GetDefaultValue("Location");
        if (__defaultValue is LegendLocation __defaultValue1)
          Location = __defaultValue1;
        else if (__defaultValue != null)
          Location = __converter.ChangeType<LegendLocation>(__defaultValue);
      }
      else
      {
        // The fixed tier: Bottom, the same value as the attribute Default and the field
        // initializer.
        Location = LegendLocation.Bottom;
      }

      // Same three tiers, with true as the fixed fallback. For example, with no stored entry and
      // no IPropertyDefault, the value becomes true.
      var __ShowAnalysisInLegend = __store.GetPropertyObject("ShowAnalysisInLegend");
      if (__ShowAnalysisInLegend != null) 
      {
        if (__ShowAnalysisInLegend is bool __ShowAnalysisInLegend1)
          ShowAnalysisInLegend = __ShowAnalysisInLegend1;
        else
          ShowAnalysisInLegend = __converter.ChangeType<bool>(__ShowAnalysisInLegend);
      }
      else if (this is IPropertyDefault __ShowAnalysisInLegend2 && __ShowAnalysisInLegend2.HasDefaultValue("ShowAnalysisInLegend"))
      {
        var __defaultValue = __ShowAnalysisInLegend2.GetDefaultValue("ShowAnalysisInLegend");
        if (__defaultValue is bool __defaultValue1)
          ShowAnalysisInLegend = __defaultValue1;
        else if (__defaultValue != null)
          ShowAnalysisInLegend = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        ShowAnalysisInLegend = true;
      }

      // Loads ShowListDescriptionInLegend with true as the fixed fallback.
      var __ShowListDescriptionInLegend = __store.GetPropertyObject("ShowListDescriptionInLegend");
      if (__ShowListDescriptionInLegend != null) 
      {
        if (__ShowListDescriptionInLegend is bool __ShowListDescriptionInLegend1)
          ShowListDescriptionInLegend = __ShowListDescriptionInLegend1;
        else
          ShowListDescriptionInLegend = __converter.ChangeType<bool>(__ShowListDescriptionInLegend);
      }
      else if (this is IPropertyDefault __ShowListDescriptionInLegend2 && __ShowListDescriptionInLegend2.HasDefaultValue("ShowListDescriptionInLegend"))
      {
        var __defaultValue = __ShowListDescriptionInLegend2.GetDefaultValue("ShowListDescriptionInLegend");
        if (__defaultValue is bool __defaultValue1)
          ShowListDescriptionInLegend = __defaultValue1;
        else if (__defaultValue != null)
          ShowListDescriptionInLegend = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        ShowListDescriptionInLegend = true;
      }

      // Loads ShowLegend with true as the fixed fallback. ActualShowLegend is not loaded anywhere
      // in this method.
      var __ShowLegend = __store.GetPropertyObject("ShowLegend");
      if (__ShowLegend != null) 
      {
        if (__ShowLegend is bool __ShowLegend1)
          ShowLegend = __ShowLegend1;
        else
          ShowLegend = __converter.ChangeType<bool>(__ShowLegend);
      }
      else if (this is IPropertyDefault __ShowLegend2 && __ShowLegend2.HasDefaultValue("ShowLegend"))
      {
        var __defaultValue = __ShowLegend2.GetDefaultValue("ShowLegend");
        if (__defaultValue is bool __defaultValue1)
          ShowLegend = __defaultValue1;
        else if (__defaultValue != null)
          ShowLegend = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        ShowLegend = true;
      }

      // Loads ShowLegendLabels with false as the fixed fallback.
      var __ShowLegendLabels = __store.GetPropertyObject("ShowLegendLabels");
      if (__ShowLegendLabels != null) 
      {
        if (__ShowLegendLabels is bool __ShowLegendLabels1)
          ShowLegendLabels = __ShowLegendLabels1;
        else
          ShowLegendLabels = __converter.ChangeType<bool>(__ShowLegendLabels);
      }
      else if (this is IPropertyDefault __ShowLegendLabels2 && __ShowLegendLabels2.HasDefaultValue("ShowLegendLabels"))
      {
        var __defaultValue = __ShowLegendLabels2.GetDefaultValue("ShowLegendLabels");
        if (__defaultValue is bool __defaultValue1)
          ShowLegendLabels = __defaultValue1;
        else if (__defaultValue != null)
          ShowLegendLabels = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        ShowLegendLabels = false;
      }

      // Assigns through the generated LegendTextMode property, with ChartTitleMode.Automatic as
      // the fixed fallback.
      var __LegendTextMode = __store.GetPropertyObject("LegendTextMode");
      if (__LegendTextMode != null) 
      {
        if (__LegendTextMode is ChartTitleMode __LegendTextMode1)
          LegendTextMode = __LegendTextMode1;
        else
          LegendTextMode = __converter.ChangeType<ChartTitleMode>(__LegendTextMode);
      }
      else if (this is IPropertyDefault __LegendTextMode2 && __LegendTextMode2.HasDefaultValue("LegendTextMode"))
      {
        var __defaultValue = __LegendTextMode2.GetDefaultValue("LegendTextMode");
        if (__defaultValue is ChartTitleMode __defaultValue1)
          LegendTextMode = __defaultValue1;
        else if (__defaultValue != null)
          LegendTextMode = __converter.ChangeType<ChartTitleMode>(__defaultValue);
      }
      else
      {
        LegendTextMode = ChartTitleMode.Automatic;
      }

      // The loaded value is assigned to the BackgroundColor property here. The Background merge
      // further down reads the store entry again instead of this property.
      var __BackgroundColor = __store.GetPropertyObject("BackgroundColor");
      if (__BackgroundColor != null) 
      {
        if (__BackgroundColor is Color __BackgroundColor1)
          BackgroundColor = __BackgroundColor1;
        else
          BackgroundColor = __converter.ChangeType<Color>(__BackgroundColor);
      }
      else if (this is IPropertyDefault __BackgroundColor2 && __BackgroundColor2.HasDefaultValue("BackgroundColor"))
      {
        var __defaultValue = __BackgroundColor2.GetDefaultValue("BackgroundColor");
        if (__defaultValue is Color __defaultValue1)
          BackgroundColor = __defaultValue1;
        else if (__defaultValue != null)
          BackgroundColor = __converter.ChangeType<Color>(__defaultValue);
      }
      else
      {
        // The last-resort colour is converted from the same literal used by the attributes, so its
        // value depends on the converter.
        BackgroundColor = __converter.ChangeType<Color>("#0C000000");
      }

      var __BorderColor = __store.GetPropertyObject("BorderColor");
      if (__BorderColor != null) 
      {
        if (__BorderColor is Color __BorderColor1)
          BorderColor = __BorderColor1;
        else
          BorderColor = __converter.ChangeType<Color>(__BorderColor);
      }
      else if (this is IPropertyDefault __BorderColor2 && __BorderColor2.HasDefaultValue("BorderColor"))
      {
        var __defaultValue = __BorderColor2.GetDefaultValue("BorderColor");
        if (__defaultValue is Color __defaultValue1)
          BorderColor = __defaultValue1;
        else if (__defaultValue != null)
          BorderColor = __converter.ChangeType<Color>(__defaultValue);
      }
      else
      {
        // Converts "LightBlue" rather than using Colors.LightBlue as the field initializer does.
        BorderColor = __converter.ChangeType<Color>("LightBlue");
      }

      // A stored int such as 2 is not a double. It is converted through ChangeType<double>, giving
      // 2.0 for the BorderWidth setter.
      var __BorderWidth = __store.GetPropertyObject("BorderWidth");
      if (__BorderWidth != null) 
      {
        if (__BorderWidth is double __BorderWidth1)
          BorderWidth = __BorderWidth1;
        else
          BorderWidth = __converter.ChangeType<double>(__BorderWidth);
      }
      else if (this is IPropertyDefault __BorderWidth2 && __BorderWidth2.HasDefaultValue("BorderWidth"))
      {
        var __defaultValue = __BorderWidth2.GetDefaultValue("BorderWidth");
        if (__defaultValue is double __defaultValue1)
          BorderWidth = __defaultValue1;
        else if (__defaultValue != null)
          BorderWidth = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 1.
        BorderWidth = 1;
      }

      var __BorderRounding = __store.GetPropertyObject("BorderRounding");
      if (__BorderRounding != null) 
      {
        if (__BorderRounding is bool __BorderRounding1)
          BorderRounding = __BorderRounding1;
        else
          BorderRounding = __converter.ChangeType<bool>(__BorderRounding);
      }
      else if (this is IPropertyDefault __BorderRounding2 && __BorderRounding2.HasDefaultValue("BorderRounding"))
      {
        var __defaultValue = __BorderRounding2.GetDefaultValue("BorderRounding");
        if (__defaultValue is bool __defaultValue1)
          BorderRounding = __defaultValue1;
        else if (__defaultValue != null)
          BorderRounding = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        // Fixed fallback of true.
        BorderRounding = true;
      }

      var __LayoutMode = __store.GetPropertyObject("LayoutMode");
      if (__LayoutMode != null) 
      {
        if (__LayoutMode is LegendLayoutMode __LayoutMode1)
          LayoutMode = __LayoutMode1;
        else
          LayoutMode = __converter.ChangeType<LegendLayoutMode>(__LayoutMode);
      }
      else if (this is IPropertyDefault __LayoutMode2 && __LayoutMode2.HasDefaultValue("LayoutMode"))
      {
        var __defaultValue = __LayoutMode2.GetDefaultValue("LayoutMode");
        if (__defaultValue is LegendLayoutMode __defaultValue1)
          LayoutMode = __defaultValue1;
        else if (__defaultValue != null)
          LayoutMode = __converter.ChangeType<LegendLayoutMode>(__defaultValue);
      }
      else
      {
        // This fallback can differ from a new instance, which starts at the enum's zero value
        // because m_layoutMode has no initializer.
        LayoutMode = LegendLayoutMode.MultipleColumns;
      }

      var __Left = __store.GetPropertyObject("Left");
      if (__Left != null) 
      {
        if (__Left is double __Left1)
          Left = __Left1;
        else
          Left = __converter.ChangeType<double>(__Left);
      }
      else if (this is IPropertyDefault __Left2 && __Left2.HasDefaultValue("Left"))
      {
        var __defaultValue = __Left2.GetDefaultValue("Left");
        if (__defaultValue is double __defaultValue1)
          Left = __defaultValue1;
        else if (__defaultValue != null)
          Left = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Left falls back to 0. Right, Top and Bottom below are loaded independently with 0.5, 0
        // and 0.5.
        Left = 0;
      }

      var __Right = __store.GetPropertyObject("Right");
      if (__Right != null) 
      {
        if (__Right is double __Right1)
          Right = __Right1;
        else
          Right = __converter.ChangeType<double>(__Right);
      }
      else if (this is IPropertyDefault __Right2 && __Right2.HasDefaultValue("Right"))
      {
        var __defaultValue = __Right2.GetDefaultValue("Right");
        if (__defaultValue is double __defaultValue1)
          Right = __defaultValue1;
        else if (__defaultValue != null)
          Right = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 0.5, matching m_right.
        Right = 0.5;
      }

      var __Top = __store.GetPropertyObject("Top");
      if (__Top != null) 
      {
        if (__Top is double __Top1)
          Top = __Top1;
        else
          Top = __converter.ChangeType<double>(__Top);
      }
      else if (this is IPropertyDefault __Top2 && __Top2.HasDefaultValue("Top"))
      {
        var __defaultValue = __Top2.GetDefaultValue("Top");
        if (__defaultValue is double __defaultValue1)
          Top = __defaultValue1;
        else if (__defaultValue != null)
          Top = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 0.
        Top = 0;
      }

      var __Bottom = __store.GetPropertyObject("Bottom");
      if (__Bottom != null) 
      {
        if (__Bottom is double __Bottom1)
          Bottom = __Bottom1;
        else
          Bottom = __converter.ChangeType<double>(__Bottom);
      }
      else if (this is IPropertyDefault __Bottom2 && __Bottom2.HasDefaultValue("Bottom"))
      {
        var __defaultValue = __Bottom2.GetDefaultValue("Bottom");
        if (__defaultValue is double __defaultValue1)
          Bottom = __defaultValue1;
        else if (__defaultValue != null)
          Bottom = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 0.5, matching m_bottom.
        Bottom = 0.5;
      }

      var __Margin = __store.GetPropertyObject("Margin");
      if (__Margin != null) 
      {
        if (__Margin is double __Margin1)
          Margin = __Margin1;
        else
          Margin = __converter.ChangeType<double>(__Margin);
      }
      else if (this is IPropertyDefault __Margin2 && __Margin2.HasDefaultValue("Margin"))
      {
        var __defaultValue = __Margin2.GetDefaultValue("Margin");
        if (__defaultValue is double __defaultValue1)
          Margin = __defaultValue1;
        else if (__defaultValue != null)
          Margin = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 4.
        Margin = 4;
      }

      var __Spacing = __store.GetPropertyObject("Spacing");
      if (__Spacing != null) 
      {
        if (__Spacing is double __Spacing1)
          Spacing = __Spacing1;
        else
          Spacing = __converter.ChangeType<double>(__Spacing);
      }
      else if (this is IPropertyDefault __Spacing2 && __Spacing2.HasDefaultValue("Spacing"))
      {
        var __defaultValue = __Spacing2.GetDefaultValue("Spacing");
        if (__defaultValue is double __defaultValue1)
          Spacing = __defaultValue1;
        else if (__defaultValue != null)
          Spacing = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 4.
        Spacing = 4;
      }

      var __HorizontalFit = __store.GetPropertyObject("HorizontalFit");
      if (__HorizontalFit != null) 
      {
        if (__HorizontalFit is bool __HorizontalFit1)
          HorizontalFit = __HorizontalFit1;
        else
          HorizontalFit = __converter.ChangeType<bool>(__HorizontalFit);
      }
      else if (this is IPropertyDefault __HorizontalFit2 && __HorizontalFit2.HasDefaultValue("HorizontalFit"))
      {
        var __defaultValue = __HorizontalFit2.GetDefaultValue("HorizontalFit");
        if (__defaultValue is bool __defaultValue1)
          HorizontalFit = __defaultValue1;
        else if (__defaultValue != null)
          HorizontalFit = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        // Fixed fallback of false.
        HorizontalFit = false;
      }

      var __VerticalFit = __store.GetPropertyObject("VerticalFit");
      if (__VerticalFit != null) 
      {
        if (__VerticalFit is bool __VerticalFit1)
          VerticalFit = __VerticalFit1;
        else
          VerticalFit = __converter.ChangeType<bool>(__VerticalFit);
      }
      else if (this is IPropertyDefault __VerticalFit2 && __VerticalFit2.HasDefaultValue("VerticalFit"))
      {
        var __defaultValue = __VerticalFit2.GetDefaultValue("VerticalFit");
        if (__defaultValue is bool __defaultValue1)
          VerticalFit = __defaultValue1;
        else if (__defaultValue != null)
          VerticalFit = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        // Fixed fallback of true.
        VerticalFit = true;
      }

      var __Alignment = __store.GetPropertyObject("Alignment");
      if (__Alignment != null) 
      {
        if (__Alignment is HorizontalAlignment __Alignment1)
          Alignment = __Alignment1;
        else
          Alignment = __converter.ChangeType<HorizontalAlignment>(__Alignment);
      }
      else if (this is IPropertyDefault __Alignment2 && __Alignment2.HasDefaultValue("Alignment"))
      {
        var __defaultValue = __Alignment2.GetDefaultValue("Alignment");
        if (__defaultValue is HorizontalAlignment __defaultValue1)
          Alignment = __defaultValue1;
        else if (__defaultValue != null)
          Alignment = __converter.ChangeType<HorizontalAlignment>(__defaultValue);
      }
      else
      {
        // Fixed fallback of HorizontalAlignment.Stretch.
        Alignment = HorizontalAlignment.Stretch;
      }

      var __IsReversed = __store.GetPropertyObject("IsReversed");
      if (__IsReversed != null) 
      {
        if (__IsReversed is bool __IsReversed1)
          IsReversed = __IsReversed1;
        else
          IsReversed = __converter.ChangeType<bool>(__IsReversed);
      }
      else if (this is IPropertyDefault __IsReversed2 && __IsReversed2.HasDefaultValue("IsReversed"))
      {
        var __defaultValue = __IsReversed2.GetDefaultValue("IsReversed");
        if (__defaultValue is bool __defaultValue1)
          IsReversed = __defaultValue1;
        else if (__defaultValue != null)
          IsReversed = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        // Fixed fallback of false.
        IsReversed = false;
      }

      var __Distance = __store.GetPropertyObject("Distance");
      if (__Distance != null) 
      {
        if (__Distance is double __Distance1)
          Distance = __Distance1;
        else
          Distance = __converter.ChangeType<double>(__Distance);
      }
      else if (this is IPropertyDefault __Distance2 && __Distance2.HasDefaultValue("Distance"))
      {
        var __defaultValue = __Distance2.GetDefaultValue("Distance");
        if (__defaultValue is double __defaultValue1)
          Distance = __defaultValue1;
        else if (__defaultValue != null)
          Distance = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 10.
        Distance = 10;
      }

      var __SampleSize = __store.GetPropertyObject("SampleSize");
      if (__SampleSize != null) 
      {
        // Only a boxed int is unboxed directly; a long or a string from the store goes through
        // ChangeType<int>.
        if (__SampleSize is int __SampleSize1)
          SampleSize = __SampleSize1;
        else
          SampleSize = __converter.ChangeType<int>(__SampleSize);
      }
      else if (this is IPropertyDefault __SampleSize2 && __SampleSize2.HasDefaultValue("SampleSize"))
      {
        var __defaultValue = __SampleSize2.GetDefaultValue("SampleSize");
        if (__defaultValue is int __defaultValue1)
          SampleSize = __defaultValue1;
        else if (__defaultValue != null)
          SampleSize = __converter.ChangeType<int>(__defaultValue);
      }
      else
      {
        // Fixed fallback of 10.
        SampleSize = 10;
      }

      var __SampleWidth = __store.GetPropertyObject("SampleWidth");
      if (__SampleWidth != null) 
      {
        if (__SampleWidth is double __SampleWidth1)
          SampleWidth = __SampleWidth1;
        else
          SampleWidth = __converter.ChangeType<double>(__SampleWidth);
      }
      else if (this is IPropertyDefault __SampleWidth2 && __SampleWidth2.HasDefaultValue("SampleWidth"))
      {
        var __defaultValue = __SampleWidth2.GetDefaultValue("SampleWidth");
        if (__defaultValue is double __defaultValue1)
          SampleWidth = __defaultValue1;
        else if (__defaultValue != null)
          SampleWidth = __converter.ChangeType<double>(__defaultValue);
      }
      else
      {
        // Fixed fallback of NaN, the same as the field initializer and the attribute Default.
        SampleWidth = double.NaN;
      }

      var __HideForecast = __store.GetPropertyObject("HideForecast");
      if (__HideForecast != null) 
      {
        if (__HideForecast is bool __HideForecast1)
          HideForecast = __HideForecast1;
        else
          HideForecast = __converter.ChangeType<bool>(__HideForecast);
      }
      else if (this is IPropertyDefault __HideForecast2 && __HideForecast2.HasDefaultValue("HideForecast"))
      {
        var __defaultValue = __HideForecast2.GetDefaultValue("HideForecast");
        if (__defaultValue is bool __defaultValue1)
          HideForecast = __defaultValue1;
        else if (__defaultValue != null)
          HideForecast = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        // Fixed fallback of false.
        HideForecast = false;
      }

      var __WordWrap = __store.GetPropertyObject("WordWrap");
      if (__WordWrap != null) 
      {
        if (__WordWrap is bool __WordWrap1)
          WordWrap = __WordWrap1;
        else
          WordWrap = __converter.ChangeType<bool>(__WordWrap);
      }
      else if (this is IPropertyDefault __WordWrap2 && __WordWrap2.HasDefaultValue("WordWrap"))
      {
        var __defaultValue = __WordWrap2.GetDefaultValue("WordWrap");
        if (__defaultValue is bool __defaultValue1)
          WordWrap = __defaultValue1;
        else if (__defaultValue != null)
          WordWrap = __converter.ChangeType<bool>(__defaultValue);
      }
      else
      {
        // Assigned through the generated WordWrap property, with false as the fixed fallback.
        WordWrap = false;
      }

      // The as-cast yields null both when the key is absent and when the stored object is not an
      // ImmutableSearchTree. In both cases the default path below is taken.
      var __Background = __store.GetPropertyObject("Background") as ImmutableSearchTree<string, object>;
      // Collects the Background candidate from either the default path or the nested store. It
      // stays null if the factory returns null or an IPropertyDefault default is null.
      GradientColor __oldBackground = null;

      if (__Background == null)
      {
        // A default from IPropertyDefault wins over the fixed literal. A non-GradientColor default
        // is converted.
        if (this is IPropertyDefault __Background1 && __Background1.HasDefaultValue("Background"))
        {
          var __defaultValue = __Background1.GetDefaultValue("Background");
          if (__defaultValue is GradientColor __defaultValueObj)
            __oldBackground = __defaultValueObj;
          else if (__defaultValue != null)
            __oldBackground = __converter.ChangeType<GradientColor>(__defaultValue);
        }
        else
        {
          // With no stored tree and no IPropertyDefault, the GradientColor is built by converting
          // the default colour literal.
          __oldBackground = __converter.ChangeType<GradientColor>("#0C000000");
        }
      }
      else
      {
        // Wraps the nested tree in AnalysisChannelProperties under the name Background, so it can
        // act as a property store for the nested record.
        var __channelProperties = new AnalysisChannelProperties(nameof(Background), __Background);
        // The factory chooses the concrete GradientColor instance, given the wrapped store.
        __oldBackground = (GradientColor)__factory.Create(typeof(GradientColor), "Background", __channelProperties);
        // Only a created instance is filled from the nested store. A null from the factory skips
        // the load and also the legacy merge below.
        if (__oldBackground != null)
        {
          ((ManuscriptPropertiesBase)__channelProperties).LoadRecord(__oldBackground, __converter, __factory);
        }
      }

      // Merges the separate BackgroundColor entry into whichever Background was obtained, whether
      // it was loaded or defaulted.
      if (__oldBackground != null)
      {
        // Reads the raw store entry, not the BackgroundColor property assigned earlier. An
        // explicit null entry stored by the variable pass counts as absent.
        var __legacyBackgroundColor = __store.GetPropertyObject(nameof(BackgroundColor));
        // Without a stored colour, the IPropertyDefault default is used when available; otherwise
        // the same literal as the attribute default.
        if (__legacyBackgroundColor == null)
        {
          if (this is IPropertyDefault __legacyBackgroundColor1 && __legacyBackgroundColor1.HasDefaultValue(nameof(BackgroundColor)))
            __legacyBackgroundColor = __legacyBackgroundColor1.GetDefaultValue(nameof(BackgroundColor));
          else
            __legacyBackgroundColor = "#0C000000";
        }

        // Can be null only when IPropertyDefault reports a default that is null. In that case the
        // merge is skipped.
        if (__legacyBackgroundColor != null)
        {
          Color __BackgroundColorValue;
          // A Color is used as is; anything else, including the fallback string, is converted with
          // ChangeType<Color>.
          if (__legacyBackgroundColor is Color __BackgroundColorObj1)
            __BackgroundColorValue = __BackgroundColorObj1;
          else
            __BackgroundColorValue = __converter.ChangeType<Color>(__legacyBackgroundColor);
          
          // ApplyLegacy combines the legacy colour with the candidate Background and returns the
          // GradientColor that is assigned below.
          __oldBackground = GradientColor.ApplyLegacy(__BackgroundColorValue, __oldBackground);
        }
      }

      // A null candidate leaves the current Background in place rather than assigning null.
      if (__oldBackground != null)
      {
        Background = __oldBackground;
      }

      // The Source strings are loaded after all values, with no default tiers: a missing entry
      // sets the property to null and removes any variable binding.
      var __LocationSource = __store.GetPropertyObject("LocationSource");
      if (__LocationSource != null) 
      {
        // A non-string stored object is turned into a string through the converter.
        if (__LocationSource is string __LocationSource1)
          LocationSource = __LocationSource1;
        else
          LocationSource = __converter.ChangeType<string>(__LocationSource);
      }
      else
      {
        LocationSource = null;
      }

      // Same pattern: a string is used directly, other objects are converted, and a missing entry
      // becomes null.
      var __ShowAnalysisInLegendSource = __store.GetPropertyObject("ShowAnalysisInLegendSource");
      if (__ShowAnalysisInLegendSource != null) 
      {
        if (__ShowAnalysisInLegendSource is string __ShowAnalysisInLegendSource1)
          ShowAnalysisInLegendSource = __ShowAnalysisInLegendSource1;
        else
          ShowAnalysisInLegendSource = __converter.ChangeType<string>(__ShowAnalysisInLegendSource);
      }
      else
      {
        ShowAnalysisInLegendSource = null;
      }

      var __ShowListDescriptionInLegendSource = __store.GetPropertyObject("ShowListDescriptionInLegendSource");
      if (__ShowListDescriptionInLegendSource != null) 
      {
        if (__ShowListDescriptionInLegendSource is string __ShowListDescriptionInLegendSource1)
          ShowListDescriptionInLegendSource = __ShowListDescriptionInLegendSource1;
        else
          ShowListDescriptionInLegendSource = __converter.ChangeType<string>(__ShowListDescriptionInLegendSource);
      }
      else
      {
        ShowListDescriptionInLegendSource = null;
      }

      var __ShowLegendSource = __store.GetPropertyObject("ShowLegendSource");
      if (__ShowLegendSource != null) 
      {
        if (__ShowLegendSource is string __ShowLegendSource1)
          ShowLegendSource = __ShowLegendSource1;
        else
          ShowLegendSource = __converter.ChangeType<string>(__ShowLegendSource);
      }
      else
      {
        ShowLegendSource = null;
      }

      var __ShowLegendLabelsSource = __store.GetPropertyObject("ShowLegendLabelsSource");
      if (__ShowLegendLabelsSource != null) 
      {
        if (__ShowLegendLabelsSource is string __ShowLegendLabelsSource1)
          ShowLegendLabelsSource = __ShowLegendLabelsSource1;
        else
          ShowLegendLabelsSource = __converter.ChangeType<string>(__ShowLegendLabelsSource);
      }
      else
      {
        ShowLegendLabelsSource = null;
      }

      // LegendTextModeSource belongs to the generated LegendTextMode property; its store key
      // follows the property name.
      var __LegendTextModeSource = __store.GetPropertyObject("LegendTextModeSource");
      if (__LegendTextModeSource != null) 
      {
        if (__LegendTextModeSource is string __LegendTextModeSource1)
          LegendTextModeSource = __LegendTextModeSource1;
        else
          LegendTextModeSource = __converter.ChangeType<string>(__LegendTextModeSource);
      }
      else
      {
        LegendTextModeSource = null;
      }

      // From here the Source strings follow the declaration order of their values, except
      // BackgroundSource, which is loaded at the very end.
      var __BorderColorSource = __store.GetPropertyObject("BorderColorSource");
      if (__BorderColorSource != null) 
      {
        if (__BorderColorSource is string __BorderColorSource1)
          BorderColorSource = __BorderColorSource1;
        else
          BorderColorSource = __converter.ChangeType<string>(__BorderColorSource);
      }
      else
      {
        BorderColorSource = null;
      }

      var __BorderWidthSource = __store.GetPropertyObject("BorderWidthSource");
      if (__BorderWidthSource != null) 
      {
        if (__BorderWidthSource is string __BorderWidthSource1)
          BorderWidthSource = __BorderWidthSource1;
        else
          BorderWidthSource = __converter.ChangeType<string>(__BorderWidthSource);
      }
      else
      {
        BorderWidthSource = null;
      }

      var __BorderRoundingSource = __store.GetPropertyObject("BorderRoundingSource");
      if (__BorderRoundingSource != null) 
      {
        if (__BorderRoundingSource is string __BorderRoundingSource1)
          BorderRoundingSource = __BorderRoundingSource1;
        else
          BorderRoundingSource = __converter.ChangeType<string>(__BorderRoundingSource);
      }
      else
      {
        BorderRoundingSource = null;
      }

      var __LayoutModeSource = __store.GetPropertyObject("LayoutModeSource");
      if (__LayoutModeSource != null) 
      {
        if (__LayoutModeSource is string __LayoutModeSource1)
          LayoutModeSource = __LayoutModeSource1;
        else
          LayoutModeSource = __converter.ChangeType<string>(__LayoutModeSource);
      }
      else
      {
        LayoutModeSource = null;
      }

      var __LeftSource = __store.GetPropertyObject("LeftSource");
      if (__LeftSource != null) 
      {
        if (__LeftSource is string __LeftSource1)
          LeftSource = __LeftSource1;
        else
          LeftSource = __converter.ChangeType<string>(__LeftSource);
      }
      else
      {
        LeftSource = null;
      }

      var __RightSource = __store.GetPropertyObject("RightSource");
      if (__RightSource != null) 
      {
        if (__RightSource is string __RightSource1)
          RightSource = __RightSource1;
        else
          RightSource = __converter.ChangeType<string>(__RightSource);
      }
      else
      {
        RightSource = null;
      }

      var __TopSource = __store.GetPropertyObject("TopSource");
      if (__TopSource != null) 
      {
        if (__TopSource is string __TopSource1)
          TopSource = __TopSource1;
        else
          TopSource = __converter.ChangeType<string>(__TopSource);
      }
      else
      {
        TopSource = null;
      }

      var __BottomSource = __store.GetPropertyObject("BottomSource");
      if (__BottomSource != null) 
      {
        if (__BottomSource is string __BottomSource1)
          BottomSource = __BottomSource1;
        else
          BottomSource = __converter.ChangeType<string>(__BottomSource);
      }
      else
      {
        BottomSource = null;
      }

      var __MarginSource = __store.GetPropertyObject("MarginSource");
      if (__MarginSource != null) 
      {
        if (__MarginSource is string __MarginSource1)
          MarginSource = __MarginSource1;
        else
          MarginSource = __converter.ChangeType<string>(__MarginSource);
      }
      else
      {
        MarginSource = null;
      }

      var __SpacingSource = __store.GetPropertyObject("SpacingSource");
      if (__SpacingSource != null) 
      {
        if (__SpacingSource is string __SpacingSource1)
          SpacingSource = __SpacingSource1;
        else
          SpacingSource = __converter.ChangeType<string>(__SpacingSource);
      }
      else
      {
        SpacingSource = null;
      }

      var __HorizontalFitSource = __store.GetPropertyObject("HorizontalFitSource");
      if (__HorizontalFitSource != null) 
      {
        if (__HorizontalFitSource is string __HorizontalFitSource1)
          HorizontalFitSource = __HorizontalFitSource1;
        else
          HorizontalFitSource = __converter.ChangeType<string>(__HorizontalFitSource);
      }
      else
      {
        HorizontalFitSource = null;
      }

      var __VerticalFitSource = __store.GetPropertyObject("VerticalFitSource");
      if (__VerticalFitSource != null) 
      {
        if (__VerticalFitSource is string __VerticalFitSource1)
          VerticalFitSource = __VerticalFitSource1;
        else
          VerticalFitSource = __converter.ChangeType<string>(__VerticalFitSource);
      }
      else
      {
        VerticalFitSource = null;
      }

      var __AlignmentSource = __store.GetPropertyObject("AlignmentSource");
      if (__AlignmentSource != null) 
      {
        if (__AlignmentSource is string __AlignmentSource1)
          AlignmentSource = __AlignmentSource1;
        else
          AlignmentSource = __converter.ChangeType<string>(__AlignmentSource);
      }
      else
      {
        AlignmentSource = null;
      }

      var __IsReversedSource = __store.GetPropertyObject("IsReversedSource");
      if (__IsReversedSource != null) 
      {
        if (__IsReversedSource is string __IsReversedSource1)
          IsReversedSource = __IsReversedSource1;
        else
          IsReversedSource = __converter.ChangeType<string>(__IsReversedSource);
      }
      else
      {
        IsReversedSource = null;
      }

      var __DistanceSource = __store.GetPropertyObject("DistanceSource");
      if (__DistanceSource != null) 
      {
        if (__DistanceSource is string __DistanceSource1)
          DistanceSource = __DistanceSource1;
        else
          DistanceSource = __converter.ChangeType<string>(__DistanceSource);
      }
      else
      {
        DistanceSource = null;
      }

      // SampleSizeSource is a string like every other Source, even though its target is an int.
      var __SampleSizeSource = __store.GetPropertyObject("SampleSizeSource");
      if (__SampleSizeSource != null) 
      {
        if (__SampleSizeSource is string __SampleSizeSource1)
          SampleSizeSource = __SampleSizeSource1;
        else
          SampleSizeSource = __converter.ChangeType<string>(__SampleSizeSource);
      }
      else
      {
        SampleSizeSource = null;
      }

      var __SampleWidthSource = __store.GetPropertyObject("SampleWidthSource");
      if (__SampleWidthSource != null) 
      {
        if (__SampleWidthSource is string __SampleWidthSource1)
          SampleWidthSource = __SampleWidthSource1;
        else
          SampleWidthSource = __converter.ChangeType<string>(__SampleWidthSource);
      }
      else
      {
        SampleWidthSource = null;
      }

      var __HideForecastSource = __store.GetPropertyObject("HideForecastSource");
      if (__HideForecastSource != null) 
      {
        if (__HideForecastSource is string __HideForecastSource1)
          HideForecastSource = __HideForecastSource1;
        else
          HideForecastSource = __converter.ChangeType<string>(__HideForecastSource);
      }
      else
      {
        HideForecastSource = null;
      }

      var __WordWrapSource = __store.GetPropertyObject("WordWrapSource");
      if (__WordWrapSource != null) 
      {
        if (__WordWrapSource is string __WordWrapSource1)
          WordWrapSource = __WordWrapSource1;
        else
          WordWrapSource = __converter.ChangeType<string>(__WordWrapSource);
      }
      else
      {
        WordWrapSource = null;
      }

      // BackgroundSource is loaded last, after the other Sources, but in the same way.
      var __BackgroundSource = __store.GetPropertyObject("BackgroundSource");
      if (__BackgroundSource != null)
      {
        if (__BackgroundSource is string __BackgroundSource1)
          BackgroundSource = __BackgroundSource1;
        else
          BackgroundSource = __converter.ChangeType<string>(__BackgroundSource);
      }
      else
      {
        BackgroundSource = null;
      }

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    /// <summary>
    /// Initializers give a new instance its defaults before any load. For most properties these
    /// match the fixed fallbacks in LoadRecordFromStoreGenerated, so an empty store and a new
    /// instance agree.
    /// </summary>
    private bool m_showAnalysisInLegend = true;
    private bool m_showListDescriptionInLegend = true;
    private bool m_showLegend = true;
    /// <summary>
    /// Uses the Colors.LightBlue constant, while the loader converts the string "LightBlue".
    /// </summary>
    private Color m_borderColor = Colors.LightBlue;
    private double m_borderWidth = 1;
    private bool m_borderRounding = true;
    private LegendLocation m_location = LegendLocation.Bottom;
    private double m_right = 0.5;
    private double m_bottom = 0.5;
    private double m_margin = 4;
    private bool m_verticalFit = true;
    private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
    private double m_distance = 10;
    private int m_sampleSize = 10;
    private double m_spacing = 4;
    /// <summary>
    /// Every instance gets its own GradientColor, built from an ARGB colour with alpha 12 and black
    /// channels, so two new instances never share a Background object.
    /// </summary>
    private GradientColor m_background = new GradientColor(Color.FromArgb(12, 0, 0, 0));
    /// <summary>
    /// Uses the same ARGB value as the StartColor passed to m_background above.
    /// </summary>
    private Color m_backgroundColor = Color.FromArgb(12, 0, 0, 0);
    private double m_sampleWidth = double.NaN;
    /// <summary>
    /// The explicit false is the same as the default for bool.
    /// </summary>
    private bool m_hideForecast = false;

    /// <summary>
    /// These fields have no initializer, so they start at false, 0 or the enum's zero value.
    /// </summary>
    private bool m_showLegendLabels;
    private LegendLayoutMode m_layoutMode;
    private double m_left;
    private double m_top;
    private bool m_horizontalFit;
    private bool m_isReversed;

    /// <summary>
    /// Backing fields for the two presentation-only properties. The store load and the variable
    /// pass never touch them.
    /// </summary>
    private bool m_actualShowLegend;
    private IExpressionContextData m_expressionContext;

    /// <summary>
    /// Each value property has a paired Source string. IsSource marks it as a binding, and
    /// VariableTargets names the property it drives. A value such as "Variable\Pos" makes
    /// ApplyVariablesGenerated look up that exact key.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Location"})]
    public string LocationSource
    {
      get { return m_locationSource; }
      // Uses SetProperty rather than the UpdateProperty extension used by the value properties.
      // Clearing a binding therefore only means assigning null here, which the loader also does
      // for missing entries.
      set { SetProperty(ref m_locationSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"ShowAnalysisInLegend"})]
    public string ShowAnalysisInLegendSource
    {
      get { return m_showAnalysisInLegendSource; }
      set { SetProperty(ref m_showAnalysisInLegendSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"ShowListDescriptionInLegend"})]
    public string ShowListDescriptionInLegendSource
    {
      get { return m_showListDescriptionInLegendSource; }
      set { SetProperty(ref m_showListDescriptionInLegendSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"ShowLegend"})]
    public string ShowLegendSource
    {
      get { return m_showLegendSource; }
      set { SetProperty(ref m_showLegendSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"ShowLegendLabels"})]
    public string ShowLegendLabelsSource
    {
      get { return m_showLegendLabelsSource; }
      set { SetProperty(ref m_showLegendLabelsSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"LegendTextMode"})]
    public string LegendTextModeSource
    {
      get { return m_legendTextModeSource; }
      set { SetProperty(ref m_legendTextModeSource, value); }
    }

    /// <summary>
    /// Targets the nested Background. Its variable also updates the separate BackgroundColor entry
    /// during the variable pass.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Background"})]
    public string BackgroundSource
    {
      get { return m_backgroundSource; }
      set { SetProperty(ref m_backgroundSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"BorderColor"})]
    public string BorderColorSource
    {
      get { return m_borderColorSource; }
      set { SetProperty(ref m_borderColorSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"BorderWidth"})]
    public string BorderWidthSource
    {
      get { return m_borderWidthSource; }
      set { SetProperty(ref m_borderWidthSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"BorderRounding"})]
    public string BorderRoundingSource
    {
      get { return m_borderRoundingSource; }
      set { SetProperty(ref m_borderRoundingSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"LayoutMode"})]
    public string LayoutModeSource
    {
      get { return m_layoutModeSource; }
      set { SetProperty(ref m_layoutModeSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Left"})]
    public string LeftSource
    {
      get { return m_leftSource; }
      set { SetProperty(ref m_leftSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Right"})]
    public string RightSource
    {
      get { return m_rightSource; }
      set { SetProperty(ref m_rightSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Top"})]
    public string TopSource
    {
      get { return m_topSource; }
      set { SetProperty(ref m_topSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Bottom"})]
    public string BottomSource
    {
      get { return m_bottomSource; }
      set { SetProperty(ref m_bottomSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Margin"})]
    public string MarginSource
    {
      get { return m_marginSource; }
      set { SetProperty(ref m_marginSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Spacing"})]
    public string SpacingSource
    {
      get { return m_spacingSource; }
      set { SetProperty(ref m_spacingSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"HorizontalFit"})]
    public string HorizontalFitSource
    {
      get { return m_horizontalFitSource; }
      set { SetProperty(ref m_horizontalFitSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"VerticalFit"})]
    public string VerticalFitSource
    {
      get { return m_verticalFitSource; }
      set { SetProperty(ref m_verticalFitSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Alignment"})]
    public string AlignmentSource
    {
      get { return m_alignmentSource; }
      set { SetProperty(ref m_alignmentSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"IsReversed"})]
    public string IsReversedSource
    {
      get { return m_isReversedSource; }
      set { SetProperty(ref m_isReversedSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"Distance"})]
    public string DistanceSource
    {
      get { return m_distanceSource; }
      set { SetProperty(ref m_distanceSource, value); }
    }

    /// <summary>
    /// SampleSizeSource targets the only int value, so its variable is converted to int during the
    /// variable pass.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"SampleSize"})]
    public string SampleSizeSource
    {
      get { return m_sampleSizeSource; }
      set { SetProperty(ref m_sampleSizeSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"SampleWidth"})]
    public string SampleWidthSource
    {
      get { return m_sampleWidthSource; }
      set { SetProperty(ref m_sampleWidthSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"HideForecast"})]
    public string HideForecastSource
    {
      get { return m_hideForecastSource; }
      set { SetProperty(ref m_hideForecastSource, value); }
    }

    /// <summary>
    /// WordWrapSource targets the toolkit-generated WordWrap property by name.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] {"WordWrap"})]
    public string WordWrapSource
    {
      get { return m_wordWrapSource; }
      set { SetProperty(ref m_wordWrapSource, value); }
    }

    /// <summary>
    /// The Source backing fields all start null, meaning no variable binding until a Source is set
    /// or loaded.
    /// </summary>
    private string m_locationSource;
    private string m_showAnalysisInLegendSource;
    private string m_showListDescriptionInLegendSource;
    private string m_showLegendSource;
    private string m_showLegendLabelsSource;
    private string m_legendTextModeSource;
    private string m_backgroundSource;
    private string m_borderColorSource;
    private string m_borderWidthSource;
    private string m_borderRoundingSource;
    private string m_layoutModeSource;
    private string m_leftSource;
    private string m_rightSource;
    private string m_topSource;
    private string m_bottomSource;
    private string m_marginSource;
    private string m_spacingSource;
    private string m_horizontalFitSource;
    private string m_verticalFitSource;
    private string m_alignmentSource;
    private string m_isReversedSource;
    private string m_distanceSource;
    private string m_sampleSizeSource;
    private string m_sampleWidthSource;
    private string m_hideForecastSource;
    private string m_wordWrapSource;
  }
}
