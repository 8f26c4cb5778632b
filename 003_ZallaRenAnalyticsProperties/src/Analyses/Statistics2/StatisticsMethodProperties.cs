/*
 * Holds the settings of one statistical list channel and moves them between instances, a
 * properties store and document variables. Each setting is paired with a nullable Source string.
 * ApplyVariablesGenerated, which the static constructor registers once, resolves each source that
 * begins with the Variable\ prefix against the variable dictionary and writes the converted value
 * into the paired store entry. LoadRecordFromStoreGenerated reads each store entry into the
 * instance, falling back first to IPropertyDefault defaults and then to fixed values. ApplyTo
 * copies settings onto another instance under an optional per-property filter, and the copy
 * constructor derives channel IDs for a new input.
 */
using System;
using System.Collections.Generic;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics2;

// Manuscript [ManuscriptProperties] StatisticsMethodProperties monitored base:ListChannelBase uib:
/// <summary>
/// Properties for statistical analysis methods.
/// </summary>
[ManuscriptGenerator]
[CLSCompliant(false)]
public class StatisticsMethodProperties : ListChannelBase, IChannelItem
  {
    /// <summary>
    /// Each *Source field holds a variable reference name rather than a value;
    /// ApplyVariablesGenerated looks the name up and stores the result under the paired property,
    /// and LoadRecordFromStoreGenerated then puts that value into the backing field.
    /// </summary>
    private string? m_analysisChannelIdSource; // Manuscript [string AnalysisChannelIdSource;] Monitored base:ListChannelBase
    private string? m_tagSource; // Manuscript [string TagSource;] Monitored base:ListChannelBase
    /// <summary>
    /// Backing field for Method; it starts at CalculationMethod.None, which is the same value
    /// LoadRecordFromStoreGenerated assigns when the store and IPropertyDefault supply nothing.
    /// </summary>
    private CalculationMethod m_method; // Manuscript [CalculationMethod Method(None);] Monitored base:ListChannelBase
    private string? m_methodSource; // Manuscript [string MethodSource;] Monitored base:ListChannelBase
    /// <summary>
    /// Read by the copy constructor to decide whether the source's ChannelId becomes a prefix of
    /// the new ChannelId; it starts false, so by default the prefix is kept.
    /// </summary>
    private bool m_useDefaultChannelId; // Manuscript [bool UseDefaultChannelId(false);] Monitored base:ListChannelBase
    private string? m_useDefaultChannelIdSource; // Manuscript [string UseDefaultChannelIdSource;] Monitored base:ListChannelBase
    /// <summary>
    /// Starts at 50.0, the same value LoadRecordFromStoreGenerated falls back to, so a fresh
    /// instance and one loaded from an empty store agree.
    /// </summary>
    private double m_percentile = 50.0; // Manuscript [double Percentile((double)50.0);] Monitored base:ListChannelBase
    private string? m_percentileSource; // Manuscript [string PercentileSource;] Monitored base:ListChannelBase
    /// <summary>
    /// Starts true, matching the fallback used when the store has no ExtrapolateValue entry and no
    /// IPropertyDefault default applies.
    /// </summary>
    private bool m_extrapolateValue = true; // Manuscript [bool ExtrapolateValue((bool)true);] Monitored base:ListChannelBase
    private string? m_extrapolateValueSource; // Manuscript [string ExtrapolateValueSource;] Monitored base:ListChannelBase
    /// <summary>
    /// Start and End begin as PointInTime.Empty on a new instance; when a load finds no value, they
    /// are assigned null instead.
    /// </summary>
    private PointInTime m_start = PointInTime.Empty; // Manuscript [PointInTime Start(PointInTime.Empty);] Monitored base:ListChannelBase
    private string? m_startSource; // Manuscript [string StartSource;] Monitored base:ListChannelBase
    private PointInTime m_end = PointInTime.Empty; // Manuscript [PointInTime End(PointInTime.Empty);] Monitored base:ListChannelBase
    private string? m_endSource; // Manuscript [string EndSource;] Monitored base:ListChannelBase
    /// <summary>
    /// Starts at 68.3, the same value LoadRecordFromStoreGenerated assigns when the store and any
    /// IPropertyDefault give nothing.
    /// </summary>
    private double m_confidenceInterval = 68.3; // Manuscript [double ConfidenceInterval((double)68.3);] Monitored base:ListChannelBase
    private string? m_confidenceIntervalSource; // Manuscript [string ConfidenceIntervalSource;] Monitored base:ListChannelBase
    /// <summary>
    /// Starts false; it is copied by the copy constructor and by ApplyTo, and it has its own
    /// CalculateStdDevSource for variable binding.
    /// </summary>
    private bool m_calculateStdDev; // Manuscript [bool CalculateStdDev(false);] Monitored base:ListChannelBase
    private string? m_calculateStdDevSource; // Manuscript [string CalculateStdDevSource;] Monitored base:ListChannelBase
    private string? m_upperStdDevChannelIdSource; // Manuscript [string UpperStdDevChannelIdSource;] Monitored base:ListChannelBase
    private string? m_lowerStdDevChannelIdSource; // Manuscript [string LowerStdDevChannelIdSource;] Monitored base:ListChannelBase

    /// <summary>
    /// Initializes a new instance of the <see cref="StatisticsMethodProperties"/> class.
    /// </summary>
    public StatisticsMethodProperties()
    {
      // Only this constructor asks Manuscript.CreateChannelId for a fresh ID; the other
      // constructors do not chain to it, so their ChannelId comes only from what they assign
      // themselves.
      ChannelId = Manuscript.CreateChannelId();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StatisticsMethodProperties"/> class with the specified list ID.
    /// </summary>
    /// <param name="listId">The list ID, used as analysis channel ID, channel ID and tag.</param>
    public StatisticsMethodProperties(string listId)
    {
      // A null listId returns at once and leaves ChannelId, AnalysisChannelId and Tag unset, so
      // AnalysisChannelId keeps its null! initializer even though it is declared non-nullable.
      if (listId is null)
        return;

      // The same string is used as the input channel, as this channel's own ID and as the tag, so
      // all three start out equal.
      AnalysisChannelId = listId;
      ChannelId = listId;
      Tag = listId;
    }

    // Manuscript [constructor:StatisticsMethodProperties(StatisticsMethodProperties source, string inputChannelId)]
    /// <summary>
    /// Initializes a new instance of the <see cref="StatisticsMethodProperties"/> class by copying from another list and connecting it to a different input.
    /// </summary>
    /// <param name="source">The source list to copy properties from.</param>
    /// <param name="inputChannelId">The new input channel ID.</param>
    public StatisticsMethodProperties(StatisticsMethodProperties source, string inputChannelId)
    {
      // The new instance reads from inputChannelId; the source's AnalysisChannelId is not carried
      // over.
      AnalysisChannelId = inputChannelId;
      // C# string concatenation treats null as empty. With source ChannelId "Avg_" and input "Ch1"
      // the result is "Avg_Ch1". When source.UseDefaultChannelId is true the prefix is replaced by
      // null, giving plain "Ch1". UseDefaultChannelId itself is read from the source but is not
      // copied to the new instance.
      ChannelId = (source.UseDefaultChannelId ? null : source.ChannelId) + inputChannelId;
      // ListId is a base-class member and is copied as is, so both instances share the same list
      // identity while reading from different inputs.
      ListId = source.ListId;
      Tag = source.Tag;
      // The statistical settings are copied through their property setters, so each assignment
      // passes through UpdateProperty or, for the doubles, through the approximate-equality check.
      Method = source.Method;
      Percentile = source.Percentile;
      ExtrapolateValue = source.ExtrapolateValue;
      Start = source.Start;
      End = source.End;
      ConfidenceInterval = source.ConfidenceInterval;
      CalculateStdDev = source.CalculateStdDev;
      // This call must come after ChannelId is assigned above, because the std dev IDs are built
      // by appending the new ChannelId. Moving it earlier would append the ChannelId from before
      // this constructor ran.
      SetupListChannelStdDevIds(source);
    }

    /// <summary>
    /// Sets up the upper and lower standard deviation channel IDs based on the specified list.
    /// </summary>
    /// <param name="list">The source list to use for configuring std dev channel IDs.</param>
    public void SetupListChannelStdDevIds(StatisticsMethodProperties list)
    {
      // Each std dev ID is the list's ID followed by this instance's ChannelId. With
      // list.UpperStdDevChannelId "Up_" and ChannelId "Avg_Ch1" the result is "Up_Avg_Ch1"; a null
      // list ID gives just "Avg_Ch1". Calling the method twice on the same instance reads list
      // again, so the result is replaced rather than appended twice.
      UpperStdDevChannelId = list.UpperStdDevChannelId + ChannelId;
      LowerStdDevChannelId = list.LowerStdDevChannelId + ChannelId;
    }

    /// <summary>
    /// Code that sees this object as IChannelItem reads and writes ChannelId through
    /// AnalysisChannelId, not the public AnalysisChannelId property, so the two names mean
    /// different channels depending on the static type used.
    /// </summary>
    string IChannelItem.AnalysisChannelId
    {
      // The null-forgiving operator only silences the nullable warning; a null ChannelId is
      // returned unchanged to interface callers.
      get => ChannelId!;
      set => ChannelId = value;
    }

    /// <summary>
    /// Gets or sets the channel ID for this list.
    /// Manuscript [channelid:ChannelId mand/r]
    /// </summary>
    [ManuscriptChannelIdProperty]
    public string? ChannelId { get; set; }


    // Manuscript [:AnalysisChannelId mand/r]
    /// <summary>
    /// Gets or sets the channel ID of the analysis (input) channel.
    /// </summary>
    [ManuscriptProperty("The underlying channel id")]
    public string AnalysisChannelId { get; set; } = null!;

    // Manuscript [:Tag mand/r null]
    /// <summary>
    /// Gets or sets the tag for this list.
    /// </summary>
    [ManuscriptProperty("The list operation tag", Default = null)]
    public string? Tag { get; set; }

    // Manuscript [:Method mand/r (None)]
    /// <summary>
    /// Gets or sets the calculation method to use.
    /// </summary>
    [ManuscriptProperty("The statistical method", Default = CalculationMethod.None)]
    public CalculationMethod Method
    {
      get => m_method;
      // Method, UseDefaultChannelId, ExtrapolateValue, Start, End, CalculateStdDev and IsOrdinal
      // all assign through the base class's UpdateProperty with their backing field passed by
      // reference.
      set => UpdateProperty(ref m_method, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use the default channel ID pattern.
    /// </summary>
    [ManuscriptProperty("Use default channel id", Default = false)]
    public bool UseDefaultChannelId
    {
      get => m_useDefaultChannelId;
      set => UpdateProperty(ref m_useDefaultChannelId, value);
    }

    // Manuscript [:Percentile mand/r (50.0)]
    /// <summary>
    /// Gets or sets the percentile value for percentile calculations.
    /// </summary>
    [ManuscriptProperty("Percentile", Default = 50.0)]
    public double Percentile
    {
      get => m_percentile;
      set
      {
        // The doubles are compared with NumericalUtilities.AreValuesApproximatelyEqual instead of
        // ==. A new value that counts as equal to the stored one is discarded, so the field keeps
        // its old value and no change notification is raised.
        if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_percentile))
        {
          m_percentile = value;
          // The notification fires only after the field holds the new value, so a handler that
          // reads Percentile sees the updated number.
          OnPropertyChanged(nameof(Percentile));
        }
      }
    }

    // Manuscript [:ExtrapolateValue mand/r (true)]
    /// <summary>
    /// Gets or sets a value indicating whether to extrapolate the value.
    /// </summary>
    [ManuscriptProperty("Whether to extrapolate value", Default = true)]
    public bool ExtrapolateValue
    {
      get => m_extrapolateValue;
      set => UpdateProperty(ref m_extrapolateValue, value);
    }

    // Manuscript [:Start mand/r]
    /// <summary>
    /// Gets or sets the start point in time for the analysis window.
    /// </summary>
    [ManuscriptProperty("The start point for the statistical method")]
    public PointInTime Start
    {
      get => m_start;
      set => UpdateProperty(ref m_start, value);
    }

    // Manuscript [:End mand/r]
    /// <summary>
    /// Gets or sets the end point in time for the analysis window.
    /// </summary>
    [ManuscriptProperty("The end point for the statistical method")]
    public PointInTime End
    {
      get => m_end;
      set => UpdateProperty(ref m_end, value);
    }

    /// <summary>
    /// Gets or sets the confidence interval percentage for statistical calculations.
    /// </summary>
    [ManuscriptProperty("Statistics confidence interval", Default = 68.3)]
    public double ConfidenceInterval
    {
      get => m_confidenceInterval;
      set
      {
        // Same approximate-equality rule as Percentile, with the arguments in the opposite order;
        // values close enough to the current one are not stored.
        if (!NumericalUtilities.AreValuesApproximatelyEqual(m_confidenceInterval, value))
        {
          m_confidenceInterval = value;
          // Raised only on a real change, so repeated loads of the same confidence value raise no
          // notifications.
          OnPropertyChanged(nameof(ConfidenceInterval));
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to calculate and generate standard deviation channels.
    /// </summary>
    [ManuscriptProperty("Smoothing std.dev. setting", Default = false)]
    public bool CalculateStdDev
    {
      get => m_calculateStdDev;
      set => UpdateProperty(ref m_calculateStdDev, value);
    }

    /// <summary>
    /// Gets or sets the channel ID for the upper standard deviation channel.
    /// </summary>
    [ManuscriptProperty("Channel Id for upper std. dev.")]
    public string? UpperStdDevChannelId { get; set; }

    /// <summary>
    /// Gets or sets the channel ID for the lower standard deviation channel.
    /// </summary>
    [ManuscriptProperty("Channel Id for lower std. dev.")]
    public string? LowerStdDevChannelId { get; set; }


    /// <summary>
    /// Gets or sets a value indicating whether the data is ordinal.
    /// </summary>
    [PresentationProperty]
    public bool IsOrdinal
    {
      // IsOrdinal is marked PresentationProperty instead of ManuscriptProperty, has no Source
      // counterpart and is not read by LoadRecordFromStoreGenerated; only ApplyTo copies it.
      get => m_isOrdinal;
      set => UpdateProperty(ref m_isOrdinal, value);
    }

    /// <summary>
    /// Backing field for IsOrdinal, declared after the property. It starts false.
    /// </summary>
    private bool m_isOrdinal;

    // Manuscript [IvLoadGenStart uib:StatisticsMethodProperties:StatisticsMethodProperties]
    static StatisticsMethodProperties()
    {
      // The static constructor runs once, before the type is first used, so
      // ApplyVariablesGenerated is registered for StatisticsMethodProperties before any instance
      // exists.
      ManuscriptUtilities.RegisterApplyVariables<StatisticsMethodProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Applies properties of this instance to the given target instance.
    /// </summary>
    /// <param name="target">The target instance to apply properties to.</param>
    /// <param name="recordFactory">The record factory to use.</param>
    /// <param name="filter">Optional filter to determine which properties should be applied.</param>
    public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
      // A null target throws before base.ApplyTo runs, so nothing is partly copied.
      if (target is null)
        throw new ArgumentNullException(nameof(target));

      // Base-class properties are applied first. The typed block below then sets this class's own
      // properties, which the base call does not touch.
      base.ApplyTo(target, recordFactory, filter);


      // A target of another ListChannelBase subtype receives only what base.ApplyTo copied; the
      // statistical settings are silently skipped.
      if (target is not StatisticsMethodProperties typedTarget)
        return;


      // With a null filter every property is copied. Otherwise the filter is called with this
      // instance and the property name, and a false result leaves that property on the target
      // unchanged.
      if (filter is null || filter(this, nameof(AnalysisChannelId)))
        typedTarget.AnalysisChannelId = AnalysisChannelId;
      if (filter is null || filter(this, nameof(Tag)))
        typedTarget.Tag = Tag;
      // Copying goes through the target's setters, so the target's change notifications fire for
      // values that differ.
      if (filter is null || filter(this, nameof(Method)))
        typedTarget.Method = Method;
      if (filter is null || filter(this, nameof(UseDefaultChannelId)))
        typedTarget.UseDefaultChannelId = UseDefaultChannelId;
      if (filter is null || filter(this, nameof(Percentile)))
        typedTarget.Percentile = Percentile;
      if (filter is null || filter(this, nameof(ExtrapolateValue)))
        typedTarget.ExtrapolateValue = ExtrapolateValue;
      if (filter is null || filter(this, nameof(Start)))
        typedTarget.Start = Start;
      if (filter is null || filter(this, nameof(End)))
        typedTarget.End = End;
      if (filter is null || filter(this, nameof(ConfidenceInterval)))
        typedTarget.ConfidenceInterval = ConfidenceInterval;
      if (filter is null || filter(this, nameof(CalculateStdDev)))
        typedTarget.CalculateStdDev = CalculateStdDev;
      if (filter is null || filter(this, nameof(UpperStdDevChannelId)))
        typedTarget.UpperStdDevChannelId = UpperStdDevChannelId;
      if (filter is null || filter(this, nameof(LowerStdDevChannelId)))
        typedTarget.LowerStdDevChannelId = LowerStdDevChannelId;

      // IsOrdinal passes through the same filter even though it is not a ManuscriptProperty.
      if (filter is null || filter(this, nameof(IsOrdinal)))
        typedTarget.IsOrdinal = IsOrdinal;

      // The Source strings are copied as raw reference names, not resolved values, so the target
      // ends up bound to the same variables.
      if (filter is null || filter(this, nameof(AnalysisChannelIdSource)))
        typedTarget.AnalysisChannelIdSource = AnalysisChannelIdSource;
      if (filter is null || filter(this, nameof(TagSource)))
        typedTarget.TagSource = TagSource;
      if (filter is null || filter(this, nameof(MethodSource)))
        typedTarget.MethodSource = MethodSource;
      if (filter is null || filter(this, nameof(UseDefaultChannelIdSource)))
        typedTarget.UseDefaultChannelIdSource = UseDefaultChannelIdSource;
      if (filter is null || filter(this, nameof(PercentileSource)))
        typedTarget.PercentileSource = PercentileSource;
      if (filter is null || filter(this, nameof(ExtrapolateValueSource)))
        typedTarget.ExtrapolateValueSource = ExtrapolateValueSource;
      if (filter is null || filter(this, nameof(StartSource)))
        typedTarget.StartSource = StartSource;
      if (filter is null || filter(this, nameof(EndSource)))
        typedTarget.EndSource = EndSource;
      if (filter is null || filter(this, nameof(ConfidenceIntervalSource)))
        typedTarget.ConfidenceIntervalSource = ConfidenceIntervalSource;
      if (filter is null || filter(this, nameof(CalculateStdDevSource)))
        typedTarget.CalculateStdDevSource = CalculateStdDevSource;
      if (filter is null || filter(this, nameof(UpperStdDevChannelIdSource)))
        typedTarget.UpperStdDevChannelIdSource = UpperStdDevChannelIdSource;
      if (filter is null || filter(this, nameof(LowerStdDevChannelIdSource)))
        typedTarget.LowerStdDevChannelIdSource = LowerStdDevChannelIdSource;
    }

    // Manuscript [:AnalysisChannelIdSource meta:source targets=AnalysisChannelId]
    /// <summary>
    /// Gets or sets the variable source for the AnalysisChannelId property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(AnalysisChannelId)])]
    public string? AnalysisChannelIdSource { get => m_analysisChannelIdSource; set => SetProperty(ref m_analysisChannelIdSource, value); }

    // Manuscript [:TagSource meta:source targets=Tag]
    /// <summary>
    /// Gets or sets the variable source for the Tag property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(Tag)])]
    public string? TagSource { get => m_tagSource; set => SetProperty(ref m_tagSource, value); }

    // Manuscript [:MethodSource meta:source targets=Method]
    /// <summary>
    /// Gets or sets the variable source for the Method property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(Method)])]
    public string? MethodSource { get => m_methodSource; set => SetProperty(ref m_methodSource, value); }

    // Manuscript [:UseDefaultChannelIdSource meta:source targets=UseDefaultChannelId]
    /// <summary>
    /// Gets or sets the variable source for the UseDefaultChannelId property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(UseDefaultChannelId)])]
    public string? UseDefaultChannelIdSource { get => m_useDefaultChannelIdSource; set => SetProperty(ref m_useDefaultChannelIdSource, value); }

    // Manuscript [:PercentileSource meta:source targets=Percentile]
    /// <summary>
    /// Gets or sets the variable source for the Percentile property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(Percentile)])]
    public string? PercentileSource { get => m_percentileSource; set => SetProperty(ref m_percentileSource, value); }

    // Manuscript [:ExtrapolateValueSource meta:source targets=ExtrapolateValue]
    /// <summary>
    /// Gets or sets the variable source for the ExtrapolateValue property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(ExtrapolateValue)])]
    public string? ExtrapolateValueSource { get => m_extrapolateValueSource; set => SetProperty(ref m_extrapolateValueSource, value); }

    // Manuscript [:StartSource meta:source targets=Start]
    /// <summary>
    /// Gets or sets the variable source for the Start property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(Start)])]
    public string? StartSource { get => m_startSource; set => SetProperty(ref m_startSource, value); }

    // Manuscript [:EndSource meta:source targets=End]
    /// <summary>
    /// Gets or sets the variable source for the End property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(End)])]
    public string? EndSource { get => m_endSource; set => SetProperty(ref m_endSource, value); }

    // Manuscript [:ConfidenceIntervalSource meta:source targets=ConfidenceInterval]
    /// <summary>
    /// Gets or sets the variable source for the ConfidenceInterval property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(ConfidenceInterval)])]
    public string? ConfidenceIntervalSource { get => m_confidenceIntervalSource; set => SetProperty(ref m_confidenceIntervalSource, value); }

    // Manuscript [:CalculateStdDevSource meta:source targets=CalculateStdDev]
    /// <summary>
    /// Gets or sets the variable source for the CalculateStdDev property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(CalculateStdDev)])]
    public string? CalculateStdDevSource { get => m_calculateStdDevSource; set => SetProperty(ref m_calculateStdDevSource, value); }

    // Manuscript [:UpperStdDevChannelIdSource meta:source targets=UpperStdDevChannelId]
    /// <summary>
    /// Gets or sets the variable source for the UpperStdDevChannelId property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(UpperStdDevChannelId)])]
    public string? UpperStdDevChannelIdSource { get => m_upperStdDevChannelIdSource; set => SetProperty(ref m_upperStdDevChannelIdSource, value); }

    // Manuscript [:LowerStdDevChannelIdSource meta:source targets=LowerStdDevChannelId]
    /// <summary>
    /// Gets or sets the variable source for the LowerStdDevChannelId property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = [nameof(LowerStdDevChannelId)])]
    public string? LowerStdDevChannelIdSource { get => m_lowerStdDevChannelIdSource; set => SetProperty(ref m_lowerStdDevChannelIdSource, value); }

    // Manuscript [method:ApplyVariables type=Generated handles(base:ListChannelBase)]
    // Manuscript [IvLoadGenEnd]
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      // Variables for the base-class properties are applied first, through the ListChannelBase
      // registration, before this type's own sources are processed.
      ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);

      // Every block below works on the store only, never on the instance fields. The resolved
      // value lands in the store under the target property's name, where a later load can pick it
      // up.
      var __property0 = __store.GetProperty<string?>(nameof(AnalysisChannelIdSource), null);
      // Only sources that start with the Variable\ prefix, compared ordinally and so
      // case-sensitively, are treated as variable references. A null source or one without the
      // prefix leaves both the source and its target entry untouched.
      if (__property0 is not null && __property0.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        // The full source string, including the prefix, is the dictionary key. An unknown
        // reference clears the source entry in the store to null, so the unresolved binding is
        // dropped, and the target entry keeps its previous value.
        if (!__variables.TryGetValue(__property0, out var __variable0))
          __store.StoreProperty(nameof(AnalysisChannelIdSource), null);
        else
        {
          // ValueFromField is asked for a value of the target type. A null result means nothing is
          // stored, and the target keeps whatever the store already had.
          var __value0 = __variable0.ValueFromField(typeof(string), null);
          if (__value0 is not null)
          {
            // A value already of the target type is stored as is; anything else is passed through
            // the converter first. For example, a non-string value bound to AnalysisChannelId is
            // converted to string before storing.
            if (__value0 is not string)
              __value0 = __converter.ChangeType(typeof(string), __value0);
            // The value is stored under AnalysisChannelId, not under the source name, so the
            // reference in AnalysisChannelIdSource stays in place for the next application.
            __store.StoreProperty(nameof(AnalysisChannelId), __value0);
          }
        }
      }

      // Tag follows the same steps with a string target: a missing variable clears TagSource, and
      // a found non-null value is converted to string and stored as Tag.
      var __property1 = __store.GetProperty<string?>(nameof(TagSource), null);
      if (__property1 is not null && __property1.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property1, out var __variable1))
          __store.StoreProperty(nameof(TagSource), null);
        else
        {
          var __value1 = __variable1.ValueFromField(typeof(string), null);
          if (__value1 is not null)
          {
            if (__value1 is not string)
              __value1 = __converter.ChangeType(typeof(string), __value1);
            __store.StoreProperty(nameof(Tag), __value1);
          }
        }
      }

      // For Method the value is requested as CalculationMethod, and anything of another type goes
      // through the converter. What the converter does with a value that matches no enum member
      // depends on the IConverter used.
      var __property2 = __store.GetProperty<string?>(nameof(MethodSource), null);
      if (__property2 is not null && __property2.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property2, out var __variable2))
          __store.StoreProperty(nameof(MethodSource), null);
        else
        {
          var __value2 = __variable2.ValueFromField(typeof(CalculationMethod), null);
          if (__value2 is not null)
          {
            if (__value2 is not CalculationMethod)
              __value2 = __converter.ChangeType(typeof(CalculationMethod), __value2);
            __store.StoreProperty(nameof(Method), __value2);
          }
        }
      }

      // UseDefaultChannelId resolves to bool; the stored value later decides, in the copy
      // constructor, whether the ChannelId prefix is kept.
      var __property3 = __store.GetProperty<string?>(nameof(UseDefaultChannelIdSource), null);
      if (__property3 is not null && __property3.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property3, out var __variable3))
          __store.StoreProperty(nameof(UseDefaultChannelIdSource), null);
        else
        {
          var __value3 = __variable3.ValueFromField(typeof(bool), null);
          if (__value3 is not null)
          {
            if (__value3 is not bool)
              __value3 = __converter.ChangeType(typeof(bool), __value3);
            __store.StoreProperty(nameof(UseDefaultChannelId), __value3);
          }
        }
      }

      // The resolved Percentile is stored raw. The approximate-equality check in the setter
      // applies only later, when the value is loaded into the instance.
      var __property4 = __store.GetProperty<string?>(nameof(PercentileSource), null);
      if (__property4 is not null && __property4.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property4, out var __variable4))
          __store.StoreProperty(nameof(PercentileSource), null);
        else
        {
          var __value4 = __variable4.ValueFromField(typeof(double), null);
          if (__value4 is not null)
          {
            if (__value4 is not double)
              __value4 = __converter.ChangeType(typeof(double), __value4);
            __store.StoreProperty(nameof(Percentile), __value4);
          }
        }
      }

      // ExtrapolateValue resolves to bool in the same way; an unresolved reference clears
      // ExtrapolateValueSource.
      var __property5 = __store.GetProperty<string?>(nameof(ExtrapolateValueSource), null);
      if (__property5 is not null && __property5.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property5, out var __variable5))
          __store.StoreProperty(nameof(ExtrapolateValueSource), null);
        else
        {
          var __value5 = __variable5.ValueFromField(typeof(bool), null);
          if (__value5 is not null)
          {
            if (__value5 is not bool)
              __value5 = __converter.ChangeType(typeof(bool), __value5);
            __store.StoreProperty(nameof(ExtrapolateValue), __value5);
          }
        }
      }

      // Start and End resolve to PointInTime. A value of another type needs the converter to
      // produce a PointInTime.
      var __property6 = __store.GetProperty<string?>(nameof(StartSource), null);
      if (__property6 is not null && __property6.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property6, out var __variable6))
          __store.StoreProperty(nameof(StartSource), null);
        else
        {
          var __value6 = __variable6.ValueFromField(typeof(PointInTime), null);
          if (__value6 is not null)
          {
            if (__value6 is not PointInTime)
              __value6 = __converter.ChangeType(typeof(PointInTime), __value6);
            __store.StoreProperty(nameof(Start), __value6);
          }
        }
      }

      // Same handling as Start, writing the End entry.
      var __property7 = __store.GetProperty<string?>(nameof(EndSource), null);
      if (__property7 is not null && __property7.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property7, out var __variable7))
          __store.StoreProperty(nameof(EndSource), null);
        else
        {
          var __value7 = __variable7.ValueFromField(typeof(PointInTime), null);
          if (__value7 is not null)
          {
            if (__value7 is not PointInTime)
              __value7 = __converter.ChangeType(typeof(PointInTime), __value7);
            __store.StoreProperty(nameof(End), __value7);
          }
        }
      }

      // ConfidenceInterval resolves to double, like Percentile.
      var __property8 = __store.GetProperty<string?>(nameof(ConfidenceIntervalSource), null);
      if (__property8 is not null && __property8.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property8, out var __variable8))
          __store.StoreProperty(nameof(ConfidenceIntervalSource), null);
        else
        {
          var __value8 = __variable8.ValueFromField(typeof(double), null);
          if (__value8 is not null)
          {
            if (__value8 is not double)
              __value8 = __converter.ChangeType(typeof(double), __value8);
            __store.StoreProperty(nameof(ConfidenceInterval), __value8);
          }
        }
      }

      // CalculateStdDev resolves to bool.
      var __property9 = __store.GetProperty<string?>(nameof(CalculateStdDevSource), null);
      if (__property9 is not null && __property9.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property9, out var __variable9))
          __store.StoreProperty(nameof(CalculateStdDevSource), null);
        else
        {
          var __value9 = __variable9.ValueFromField(typeof(bool), null);
          if (__value9 is not null)
          {
            if (__value9 is not bool)
              __value9 = __converter.ChangeType(typeof(bool), __value9);
            __store.StoreProperty(nameof(CalculateStdDev), __value9);
          }
        }
      }

      // The two std dev channel IDs resolve to string. A resolved ID replaces the stored one
      // outright and is not combined with ChannelId the way SetupListChannelStdDevIds combines it.
      var __property10 = __store.GetProperty<string?>(nameof(UpperStdDevChannelIdSource), null);
      if (__property10 is not null && __property10.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property10, out var __variable10))
          __store.StoreProperty(nameof(UpperStdDevChannelIdSource), null);
        else
        {
          var __value10 = __variable10.ValueFromField(typeof(string), null);
          if (__value10 is not null)
          {
            if (__value10 is not string)
              __value10 = __converter.ChangeType(typeof(string), __value10);
            __store.StoreProperty(nameof(UpperStdDevChannelId), __value10);
          }
        }
      }

      // Same handling as UpperStdDevChannelIdSource, writing LowerStdDevChannelId. It is the last
      // source handled.
      var __property11 = __store.GetProperty<string?>(nameof(LowerStdDevChannelIdSource), null);
      if (__property11 is not null && __property11.StartsWith(@"Variable\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__property11, out var __variable11))
          __store.StoreProperty(nameof(LowerStdDevChannelIdSource), null);
        else
        {
          var __value11 = __variable11.ValueFromField(typeof(string), null);
          if (__value11 is not null)
          {
            if (__value11 is not string)
              __value11 = __converter.ChangeType(typeof(string), __value11);
            __store.StoreProperty(nameof(LowerStdDevChannelId), __value11);
          }
        }
      }
    }

    /// <summary>
    /// Loads record data from a properties store, binding values to this list.
    /// </summary>
    /// <param name="__store">The properties store containing the data.</param>
    /// <param name="__converter">The converter for type conversions.</param>
    /// <param name="__factory">The record factory.</param>
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // Base-class properties are loaded first, then this type's properties in a fixed order, then
      // the Source strings.
      base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

      // Each property is resolved in three tiers: a non-null store entry wins; otherwise, if this
      // object implements IPropertyDefault and has a default for the name, that default is used;
      // otherwise a fixed fallback is assigned.
      var __item0 = __store.GetPropertyObject(nameof(AnalysisChannelId));
      if (__item0 is not null)
      {
        // A value already of the target type is assigned directly, and any other object is passed
        // through the converter. For example, a stored non-string value for AnalysisChannelId is
        // converted to string.
        if (__item0 is string __item0v0)
          AnalysisChannelId = __item0v0;
        else
          AnalysisChannelId = __converter.ChangeType<string>(__item0)!;
      }
      else if (this is IPropertyDefault __default0 && __default0.HasDefaultValue(nameof(AnalysisChannelId)))
      {
        // A null IPropertyDefault default is assigned as null for this reference-type property.
        var __item0default = __default0.GetDefaultValue(nameof(AnalysisChannelId));
        if (__item0default is string __item0default0)
          AnalysisChannelId = __item0default0;
        else if (__item0default is not null)
          AnalysisChannelId = __converter.ChangeType<string>(__item0default)!;
        else
          AnalysisChannelId = null!;
      }
      else
        AnalysisChannelId = null!;
      // Tag uses the same three tiers, and its final fallback is null.
      var __item1 = __store.GetPropertyObject(nameof(Tag));
      if (__item1 is not null)
      {
        if (__item1 is string __item1v0)
          Tag = __item1v0;
        else
          Tag = __converter.ChangeType<string?>(__item1);
      }
      else if (this is IPropertyDefault __default1 && __default1.HasDefaultValue(nameof(Tag)))
      {
        var __item1default = __default1.GetDefaultValue(nameof(Tag));
        if (__item1default is string __item1default0)
          Tag = __item1default0;
        else if (__item1default is not null)
          Tag = __converter.ChangeType<string>(__item1default);
        else
          Tag = null;
      }
      else
        Tag = null;
      // For Method, and for every value-type property below, a null IPropertyDefault default falls
      // into the empty branch and leaves the current value, so the fixed fallback applies only
      // when no IPropertyDefault default exists.
      var __item2 = __store.GetPropertyObject(nameof(Method));
      if (__item2 is not null)
      {
        if (__item2 is CalculationMethod __item2v0)
          Method = __item2v0;
        else
          Method = __converter.ChangeType<CalculationMethod>(__item2);
      }
      else if (this is IPropertyDefault __default2 && __default2.HasDefaultValue(nameof(Method)))
      {
        // A non-null default of another type is passed through the converter, as for store values.
        var __item2default = __default2.GetDefaultValue(nameof(Method));
        if (__item2default is CalculationMethod __item2default0)
          Method = __item2default0;
        else if (__item2default is not null)
          Method = __converter.ChangeType<CalculationMethod>(__item2default);
        else
        { }
      }
      else
        Method = CalculationMethod.None;
      // UseDefaultChannelId falls back to false when neither the store nor IPropertyDefault
      // supplies it.
      var __item3 = __store.GetPropertyObject(nameof(UseDefaultChannelId));
      if (__item3 is not null)
      {
        if (__item3 is bool __item3v0)
          UseDefaultChannelId = __item3v0;
        else
          UseDefaultChannelId = __converter.ChangeType<bool>(__item3);
      }
      else if (this is IPropertyDefault __default3 && __default3.HasDefaultValue(nameof(UseDefaultChannelId)))
      {
        var __item3default = __default3.GetDefaultValue(nameof(UseDefaultChannelId));
        if (__item3default is bool __item3default0)
          UseDefaultChannelId = __item3default0;
        else if (__item3default is not null)
          UseDefaultChannelId = __converter.ChangeType<bool>(__item3default);
        else
        { }
      }
      else
        UseDefaultChannelId = false;
      // Percentile is assigned through its setter, so a loaded value approximately equal to the
      // current one is dropped and raises no notification.
      var __item4 = __store.GetPropertyObject(nameof(Percentile));
      if (__item4 is not null)
      {
        if (__item4 is double __item4v0)
          Percentile = __item4v0;
        else
          Percentile = __converter.ChangeType<double>(__item4);
      }
      else if (this is IPropertyDefault __default4 && __default4.HasDefaultValue(nameof(Percentile)))
      {
        var __item4default = __default4.GetDefaultValue(nameof(Percentile));
        if (__item4default is double __item4default0)
          Percentile = __item4default0;
        else if (__item4default is not null)
          Percentile = __converter.ChangeType<double>(__item4default);
        else
        { }
      }
      else
        Percentile = 50.0;
      // ExtrapolateValue falls back to true, the same value as its field initializer.
      var __item5 = __store.GetPropertyObject(nameof(ExtrapolateValue));
      if (__item5 is not null)
      {
        if (__item5 is bool __item5v0)
          ExtrapolateValue = __item5v0;
        else
          ExtrapolateValue = __converter.ChangeType<bool>(__item5);
      }
      else if (this is IPropertyDefault __default5 && __default5.HasDefaultValue(nameof(ExtrapolateValue)))
      {
        var __item5default = __default5.GetDefaultValue(nameof(ExtrapolateValue));
        if (__item5default is bool __item5default0)
          ExtrapolateValue = __item5default0;
        else if (__item5default is not null)
          ExtrapolateValue = __converter.ChangeType<bool>(__item5default);
        else
        { }
      }
      else
        ExtrapolateValue = true;
      // When no value is found, Start is assigned null rather than PointInTime.Empty, so a loaded
      // instance can differ from a new one.
      var __item6 = __store.GetPropertyObject(nameof(Start));
      if (__item6 is not null)
      {
        if (__item6 is PointInTime __item6v0)
          Start = __item6v0;
        else
          Start = __converter.ChangeType<PointInTime>(__item6);
      }
      else if (this is IPropertyDefault __default6 && __default6.HasDefaultValue(nameof(Start)))
      {
        var __item6default = __default6.GetDefaultValue(nameof(Start));
        if (__item6default is PointInTime __item6default0)
          Start = __item6default0;
        else if (__item6default is not null)
          Start = __converter.ChangeType<PointInTime>(__item6default);
        else
          Start = null!;
      }
      else
        Start = null!;
      // End follows the same rules as Start, including the null fallback.
      var __item7 = __store.GetPropertyObject(nameof(End));
      if (__item7 is not null)
      {
        if (__item7 is PointInTime __item7v0)
          End = __item7v0;
        else
          End = __converter.ChangeType<PointInTime>(__item7);
      }
      else if (this is IPropertyDefault __default7 && __default7.HasDefaultValue(nameof(End)))
      {
        var __item7default = __default7.GetDefaultValue(nameof(End));
        if (__item7default is PointInTime __item7default0)
          End = __item7default0;
        else if (__item7default is not null)
          End = __converter.ChangeType<PointInTime>(__item7default);
        else
          End = null!;
      }
      else
        End = null!;
      // ConfidenceInterval falls back to 68.3 and, like Percentile, passes through the
      // approximate-equality setter.
      var __item8 = __store.GetPropertyObject(nameof(ConfidenceInterval));
      if (__item8 is not null)
      {
        if (__item8 is double __item8v0)
          ConfidenceInterval = __item8v0;
        else
          ConfidenceInterval = __converter.ChangeType<double>(__item8);
      }
      else if (this is IPropertyDefault __default8 && __default8.HasDefaultValue(nameof(ConfidenceInterval)))
      {
        var __item8default = __default8.GetDefaultValue(nameof(ConfidenceInterval));
        if (__item8default is double __item8default0)
          ConfidenceInterval = __item8default0;
        else if (__item8default is not null)
          ConfidenceInterval = __converter.ChangeType<double>(__item8default);
        else
        { }
      }
      else
        ConfidenceInterval = 68.3;
      // CalculateStdDev falls back to false.
      var __item9 = __store.GetPropertyObject(nameof(CalculateStdDev));
      if (__item9 is not null)
      {
        if (__item9 is bool __item9v0)
          CalculateStdDev = __item9v0;
        else
          CalculateStdDev = __converter.ChangeType<bool>(__item9);
      }
      else if (this is IPropertyDefault __default9 && __default9.HasDefaultValue(nameof(CalculateStdDev)))
      {
        var __item9default = __default9.GetDefaultValue(nameof(CalculateStdDev));
        if (__item9default is bool __item9default0)
          CalculateStdDev = __item9default0;
        else if (__item9default is not null)
          CalculateStdDev = __converter.ChangeType<bool>(__item9default);
        else
        { }
      }
      else
        CalculateStdDev = false;
      // The std dev IDs are loaded as stored and are not rebuilt from ChannelId; a missing entry
      // with no default makes them null.
      var __item10 = __store.GetPropertyObject(nameof(UpperStdDevChannelId));
      if (__item10 is not null)
      {
        if (__item10 is string __item10v0)
          UpperStdDevChannelId = __item10v0;
        else
          UpperStdDevChannelId = __converter.ChangeType<string?>(__item10);
      }
      else if (this is IPropertyDefault __default10 && __default10.HasDefaultValue(nameof(UpperStdDevChannelId)))
      {
        var __item10default = __default10.GetDefaultValue(nameof(UpperStdDevChannelId));
        if (__item10default is string __item10default0)
          UpperStdDevChannelId = __item10default0;
        else if (__item10default is not null)
          UpperStdDevChannelId = __converter.ChangeType<string>(__item10default);
        else
          UpperStdDevChannelId = null;
      }
      else
        UpperStdDevChannelId = null;
      // Same rules as UpperStdDevChannelId.
      var __item11 = __store.GetPropertyObject(nameof(LowerStdDevChannelId));
      if (__item11 is not null)
      {
        if (__item11 is string __item11v0)
          LowerStdDevChannelId = __item11v0;
        else
          LowerStdDevChannelId = __converter.ChangeType<string?>(__item11);
      }
      else if (this is IPropertyDefault __default11 && __default11.HasDefaultValue(nameof(LowerStdDevChannelId)))
      {
        var __item11default = __default11.GetDefaultValue(nameof(LowerStdDevChannelId));
        if (__item11default is string __item11default0)
          LowerStdDevChannelId = __item11default0;
        else if (__item11default is not null)
          LowerStdDevChannelId = __converter.ChangeType<string>(__item11default);
        else
          LowerStdDevChannelId = null;
      }
      else
        LowerStdDevChannelId = null;

      // Source strings skip the IPropertyDefault tier: a stored value is used, converted to string
      // if needed, and otherwise the source is reset to null.
      var __item12 = __store.GetPropertyObject(nameof(AnalysisChannelIdSource));
      if (__item12 is not null)
      {
        if (__item12 is string __item12v0)
          AnalysisChannelIdSource = __item12v0;
        else
          AnalysisChannelIdSource = __converter.ChangeType<string?>(__item12);
      }
      else
        AnalysisChannelIdSource = null;
      var __item13 = __store.GetPropertyObject(nameof(TagSource));
      if (__item13 is not null)
      {
        if (__item13 is string __item13v0)
          TagSource = __item13v0;
        else
          TagSource = __converter.ChangeType<string?>(__item13);
      }
      else
        TagSource = null;
      var __item14 = __store.GetPropertyObject(nameof(MethodSource));
      if (__item14 is not null)
      {
        if (__item14 is string __item14v0)
          MethodSource = __item14v0;
        else
          MethodSource = __converter.ChangeType<string?>(__item14);
      }
      else
        MethodSource = null;
      var __item15 = __store.GetPropertyObject(nameof(UseDefaultChannelIdSource));
      if (__item15 is not null)
      {
        if (__item15 is string __item15v0)
          UseDefaultChannelIdSource = __item15v0;
        else
          UseDefaultChannelIdSource = __converter.ChangeType<string?>(__item15);
      }
      else
        UseDefaultChannelIdSource = null;
      var __item16 = __store.GetPropertyObject(nameof(PercentileSource));
      if (__item16 is not null)
      {
        if (__item16 is string __item16v0)
          PercentileSource = __item16v0;
        else
          PercentileSource = __converter.ChangeType<string?>(__item16);
      }
      else
        PercentileSource = null;
      var __item17 = __store.GetPropertyObject(nameof(ExtrapolateValueSource));
      if (__item17 is not null)
      {
        if (__item17 is string __item17v0)
          ExtrapolateValueSource = __item17v0;
        else
          ExtrapolateValueSource = __converter.ChangeType<string?>(__item17);
      }
      else
        ExtrapolateValueSource = null;
      var __item18 = __store.GetPropertyObject(nameof(StartSource));
      if (__item18 is not null)
      {
        if (__item18 is string __item18v0)
          StartSource = __item18v0;
        else
          StartSource = __converter.ChangeType<string?>(__item18);
      }
      else
        StartSource = null;
      var __item19 = __store.GetPropertyObject(nameof(EndSource));
      if (__item19 is not null)
      {
        if (__item19 is string __item19v0)
          EndSource = __item19v0;
        else
          EndSource = __converter.ChangeType<string?>(__item19);
      }
      else
        EndSource = null;
      var __item20 = __store.GetPropertyObject(nameof(ConfidenceIntervalSource));
      if (__item20 is not null)
      {
        if (__item20 is string __item20v0)
          ConfidenceIntervalSource = __item20v0;
        else
          ConfidenceIntervalSource = __converter.ChangeType<string?>(__item20);
      }
      else
        ConfidenceIntervalSource = null;
      var __item21 = __store.GetPropertyObject(nameof(CalculateStdDevSource));
      if (__item21 is not null)
      {
        if (__item21 is string __item21v0)
          CalculateStdDevSource = __item21v0;
        else
          CalculateStdDevSource = __converter.ChangeType<string?>(__item21);
      }
      else
        CalculateStdDevSource = null;
      var __item22 = __store.GetPropertyObject(nameof(UpperStdDevChannelIdSource));
      if (__item22 is not null)
      {
        if (__item22 is string __item22v0)
          UpperStdDevChannelIdSource = __item22v0;
        else
          UpperStdDevChannelIdSource = __converter.ChangeType<string?>(__item22);
      }
      else
        UpperStdDevChannelIdSource = null;
      // This is the last Source string read. After it,
      // IManuscriptPropertiesState.DoneSettingPropertiesFromSet is called only when this object
      // implements that interface, so it runs once every property and source has been assigned.
      var __item23 = __store.GetPropertyObject(nameof(LowerStdDevChannelIdSource));
      if (__item23 is not null)
      {
        if (__item23 is string __item23v0)
          LowerStdDevChannelIdSource = __item23v0;
        else
          LowerStdDevChannelIdSource = __converter.ChangeType<string?>(__item23);
      }
      else
        LowerStdDevChannelIdSource = null;
      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
  }
