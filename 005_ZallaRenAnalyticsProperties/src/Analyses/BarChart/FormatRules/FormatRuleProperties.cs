/*
 * Holds the settings of one bar-chart format rule and moves them between instances, stores and
 * document variables. The settings are the rule kind, a value range with its condition, rank and
 * average options, bold and italic flags, and four gradient colors. ApplyTo copies these settings
 * onto another FormatRuleProperties instance, with an optional per-name filter.
 * LoadRecordFromStoreGenerated fills this instance from a ManuscriptPropertiesBase store.
 * ApplyVariablesGenerated, registered once by the static constructor, rewrites store entries from
 * named document variables. Most value properties have a companion string ending in Source that
 * names the variable feeding it. Targets holds per-channel TargetProperties, which are merged by
 * channel id during loading.
 */
using System;
using System.Text.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
  #pragma warning disable CS0102, CS1591
  
  /// <summary>
  /// Derives from OrderedChannelPropertiesBase. Each override below calls its base counterpart
  /// before doing its own work, so base properties and channel handling are always settled before
  /// this class's own properties are touched.
  /// </summary>
  [global::ZallaRen.AnalyticsProperties.ManuscriptGenerator]
  [global::System.CLSCompliant(false)]
  public class FormatRuleProperties : global::ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase
  {
    /// <summary>
    /// The enum fields have no initializer, so they hold the enum's zero value until a setter or a
    /// load assigns them. When the store has no entry, LoadRecordFromStoreGenerated falls back to
    /// literals that match each property's attribute Default, such as RuleType.None.
    /// </summary>
    private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType m_ruleType;
    /// <summary>
    /// Backs the RangeSource property under a different field name. The property, the store keys,
    /// the filter key in ApplyTo and the variable pass all use the name RangeSource.
    /// </summary>
    private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource m_valueSource;
    /// <summary>
    /// Each bound has its own value type, so MinimumType and MaximumType are set and loaded
    /// independently. Both fall back to RangeValueType.Values.
    /// </summary>
    private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType m_minimumType;
    private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType m_maximumType;
    private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition m_condition;
    /// <summary>
    /// Both bounds start at 0.0, the same value LoadRecordFromStoreGenerated uses when nothing is
    /// stored and no IPropertyDefault default exists. No ordering between Minimum and Maximum is
    /// enforced anywhere in this class.
    /// </summary>
    private double m_minimum = 0.0; 
    private double m_maximum = 0.0; 

    /// <summary>
    /// The initial flags match the load fallbacks: background coloring on, and foreground coloring,
    /// bold and italic off.
    /// </summary>
    private bool m_applyToBackground = true;
    private bool m_applyToForeground = false;
    private bool m_isBold = false;
    private bool m_isItalic = false;

    /// <summary>
    /// AlwaysApplyRule starts true and IsRankPercent starts false. These are the same values
    /// LoadRecordFromStoreGenerated assigns when the store holds nothing for them.
    /// </summary>
    private bool m_alwaysApplyRule = true;
    private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType m_rankType;
    private bool m_isRankPercent = false;
    private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType m_averageType;
    /// <summary>
    /// A freshly constructed instance holds GradientColor.Default in all four colors. A load that
    /// finds no stored color data and no IPropertyDefault default replaces each one with the
    /// converter's result for the string "White".
    /// </summary>
    private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_background1 = global::ZallaRen.AnalyticsProperties.Analyses.GradientColor.Default;
    private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_background2 = global::ZallaRen.AnalyticsProperties.Analyses.GradientColor.Default;
    private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_foreground1 = global::ZallaRen.AnalyticsProperties.Analyses.GradientColor.Default;
    private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_foreground2 = global::ZallaRen.AnalyticsProperties.Analyses.GradientColor.Default;

    /// <summary>
    /// These are the Source strings, one per value property, each naming the variable that drives
    /// its target property. They start null, which means no variable. ApplyVariablesGenerated acts
    /// only on one whose text begins with Variable followed by a backslash.
    /// </summary>
    private string m_ruleTypeSource;
    private string m_rangeSourceSource;
    private string m_minimumTypeSource;
    private string m_maximumTypeSource;
    private string m_conditionSource;
    private string m_minimumSource;
    private string m_maximumSource;
    private string m_applyToBackgroundSource;
    private string m_background1Source;
    private string m_background2Source;
    private string m_applyToForegroundSource;
    private string m_foreground1Source;
    private string m_foreground2Source;
    private string m_isBoldSource;
    private string m_isItalicSource;
    private string m_alwaysApplyRuleSource;
    private string m_rankTypeSource;
    private string m_isRankPercentSource;
    private string m_averageTypeSource;

    /// <summary>
    /// Each value property carries a display label and a Default through ManuscriptProperty. The
    /// setter passes the property name as a string. That same name serves as the store key and the
    /// filter key in ApplyTo, so renaming a property means changing every one of these strings
    /// together.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Rule type", 
      Default = global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType.None)]

    public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType RuleType
    {
      get { return this.m_ruleType; }  
      // The field is passed by reference so the base UpdateProperty helper can write it, together
      // with the name RuleType that identifies it.
      set { this.UpdateProperty(ref this.m_ruleType, value, "RuleType"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Value source", 
      Default = global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource.SeriesSource)]

    public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource RangeSource
    {
      get { return this.m_valueSource; }  
      // The value is written to m_valueSource but passed on under the name RangeSource, which is
      // the key every other member uses for it.
      set { this.UpdateProperty(ref this.m_valueSource, value, "RangeSource"); }
    }

    /// <summary>
    /// Applies to the lower bound only; MaximumType is a separate setting. The attribute default
    /// Values is repeated as the last fallback in LoadRecordFromStoreGenerated.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Minimum value type", 
      Default = RangeValueType.Values)]

    public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType MinimumType
    {
      get { return this.m_minimumType; }  
      set { this.UpdateProperty(ref this.m_minimumType, value, "MinimumType"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Maximum value type", 
      Default = RangeValueType.Values)]

    public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType MaximumType
    {
      get { return this.m_maximumType; }  
      set { this.UpdateProperty(ref this.m_maximumType, value, "MaximumType"); }
    }

    /// <summary>
    /// Condition defaults to Between, both in this attribute and in the load fallback.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Condition", 
      Default = ValueCondition.Between)]

    public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition Condition
    {
      get { return this.m_condition; }  
      set { this.UpdateProperty(ref this.m_condition, value, "Condition"); }
    }

    /// <summary>
    /// A plain double with no range check in the setter. A variable value that is not already a
    /// double is converted by the IConverter before it reaches the store.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Minimum", 
      Default = 0.0)]

    public double Minimum
    {
      // Returns the last value set, whether it came from a setter, ApplyTo or a load. Variable
      // values only arrive here through a load of a store that ApplyVariablesGenerated has already
      // rewritten.
      get { return this.m_minimum; }    
      set { this.UpdateProperty(ref this.m_minimum, value, "Minimum"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Maximum", 
      Default = 0.0)]

    public double Maximum
    {
      get { return this.m_maximum; }    
      set { this.UpdateProperty(ref this.m_maximum, value, "Maximum"); }
    }

    /// <summary>
    /// ApplyToBackground defaults to true. It is a separate flag from the two background colors,
    /// which are set and loaded on their own.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Apply to background", 
      Default = true)]

    public bool ApplyToBackground
    {
      get { return this.m_applyToBackground; }    
      set { this.UpdateProperty(ref this.m_applyToBackground, value, "ApplyToBackground"); }
    }

    /// <summary>
    /// The colors are nested records marked with ManuscriptNestedProperty and TreatAsValueType.
    /// ApplyTo and LoadRecordFromStoreGenerated do not assign them directly like scalars. Instead
    /// they build a new color through a record factory and fill it from a nested store or a source
    /// color.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptNestedProperty(
      TreatAsValueType = true, 
      Default = "White")]

    public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor Background1
    {
      get { return this.m_background1; }    
      set { this.UpdateProperty(ref this.m_background1, value, "Background1"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptNestedProperty(
      TreatAsValueType = true, 
      Default = "White")]

    public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor Background2
    {
      get { return this.m_background2; }    
      set { this.UpdateProperty(ref this.m_background2, value, "Background2"); }
    }

    /// <summary>
    /// ApplyToForeground defaults to false, both here and in the load fallback. Foreground1 and
    /// Foreground2 are stored and loaded whatever this flag says.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Apply to foreground", 
      Default = false)]

    public bool ApplyToForeground
    {
      get { return this.m_applyToForeground; }    
      set { this.UpdateProperty(ref this.m_applyToForeground, value, "ApplyToForeground"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptNestedProperty(
      TreatAsValueType = true, 
      Default = "White")]

    public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor Foreground1
    {
      get { return this.m_foreground1; }    
      set { this.UpdateProperty(ref this.m_foreground1, value, "Foreground1"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptNestedProperty(
      TreatAsValueType = true, 
      Default = "White")]

    public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor Foreground2
    {
      get { return this.m_foreground2; }    
      set { this.UpdateProperty(ref this.m_foreground2, value, "Foreground2"); }
    }

    /// <summary>
    /// Bold and italic are independent flags, both off by default and both with their own Source
    /// strings.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Is bold", 
      Default = false)]

    public bool IsBold
    {
      get { return this.m_isBold; }     
      set { this.UpdateProperty(ref this.m_isBold, value, "IsBold"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Is italic", 
      Default = false)]

    public bool IsItalic
    {
      get { return this.m_isItalic; }   
      set { this.UpdateProperty(ref this.m_isItalic, value, "IsItalic"); }
    }

    /// <summary>
    /// AlwaysApplyRule defaults to true, and the load falls back to true as well when the store and
    /// IPropertyDefault give nothing.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Always apply rule", 
      Default = true)]

    public bool AlwaysApplyRule
    {
      get { return this.m_alwaysApplyRule; }    
      set { this.UpdateProperty(ref this.m_alwaysApplyRule, value, "AlwaysApplyRule"); }
    }

    /// <summary>
    /// RankType falls back to Top. IsRankPercent and AverageType, which follow, are likewise stored
    /// and loaded separately with their own defaults.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Rank type", 
      Default = global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType.Top)]

    public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType RankType
    {
      get { return this.m_rankType; }   
      set { this.UpdateProperty(ref this.m_rankType, value, "RankType"); }
    }

    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Rank in percent", 
      Default = false)]

    public bool IsRankPercent
    {
      get { return this.m_isRankPercent; }  
      set { this.UpdateProperty(ref this.m_isRankPercent, value, "IsRankPercent"); }
    }

    /// <summary>
    /// AverageType falls back to Above when nothing is stored and no IPropertyDefault default
    /// exists.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptProperty(
      "Average type", 
      Default = global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType.Above)]

    public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType AverageType
    {
      get { return this.m_averageType; }    
      set { this.UpdateProperty(ref this.m_averageType, value, "AverageType"); }
    }

    /// <summary>
    /// Each Source property is marked IsSource, and its VariableTargets names the single value
    /// property it drives; here RuleTypeSource targets RuleType. Its setter uses base.SetProperty,
    /// a different helper from the UpdateProperty used by the value setters.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "RuleType" })]
    public string RuleTypeSource
    {
      get { return this.m_ruleTypeSource; }
      set { base.SetProperty(ref this.m_ruleTypeSource, value, "RuleTypeSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "RangeSource" })]
    public string RangeSourceSource
    {
      get { return this.m_rangeSourceSource; }
      set { base.SetProperty(ref this.m_rangeSourceSource, value, "RangeSourceSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "MinimumType" })]
    public string MinimumTypeSource
    {
      get { return this.m_minimumTypeSource; }
      set { base.SetProperty(ref this.m_minimumTypeSource, value, "MinimumTypeSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "MaximumType" })]
    public string MaximumTypeSource
    {
      get { return this.m_maximumTypeSource; }
      set { base.SetProperty(ref this.m_maximumTypeSource, value, "MaximumTypeSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "Condition" })]
    public string ConditionSource
    {
      get { return this.m_conditionSource; }
      set { base.SetProperty(ref this.m_conditionSource, value, "ConditionSource"); }
    } 

    /// <summary>
    /// Example: with MinimumSource set to Variable\Threshold, ApplyVariablesGenerated looks up that
    /// whole string as a key in the variable dictionary. If the key is there, it writes the
    /// variable's value into the store's Minimum entry. If not, it sets MinimumSource to null in
    /// the store.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "Minimum" })]
    public string MinimumSource
    {
      get { return this.m_minimumSource; }
      set { base.SetProperty(ref this.m_minimumSource, value, "MinimumSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "Maximum" })]
    public string MaximumSource
    {
      get { return this.m_maximumSource; }
      set { base.SetProperty(ref this.m_maximumSource, value, "MaximumSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "ApplyToBackground" })]
    public string ApplyToBackgroundSource
    {
      get { return this.m_applyToBackgroundSource; }
      set { base.SetProperty(ref this.m_applyToBackgroundSource, value, "ApplyToBackgroundSource"); }
    } 

    /// <summary>
    /// The color sources feed nested records. Their variable values are written into a nested
    /// store, and that nested store is kept in place of a plain value.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "Background1" })]
    public string Background1Source
    {
      get { return this.m_background1Source; }
      set { base.SetProperty(ref this.m_background1Source, value, "Background1Source"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "Background2" })]
    public string Background2Source
    {
      get { return this.m_background2Source; }
      set { base.SetProperty(ref this.m_background2Source, value, "Background2Source"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "ApplyToForeground" })]
    public string ApplyToForegroundSource
    {
      get { return this.m_applyToForegroundSource; }
      set { base.SetProperty(ref this.m_applyToForegroundSource, value, "ApplyToForegroundSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "Foreground1" })]
    public string Foreground1Source
    {
      get { return this.m_foreground1Source; }
      set { base.SetProperty(ref this.m_foreground1Source, value, "Foreground1Source"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "Foreground2" })]
    public string Foreground2Source
    {
      get { return this.m_foreground2Source; }
      set { base.SetProperty(ref this.m_foreground2Source, value, "Foreground2Source"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "IsBold" })]
    public string IsBoldSource
    {
      get { return this.m_isBoldSource; }
      set { base.SetProperty(ref this.m_isBoldSource, value, "IsBoldSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "IsItalic" })]
    public string IsItalicSource
    {
      get { return this.m_isItalicSource; }
      set { base.SetProperty(ref this.m_isItalicSource, value, "IsItalicSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "AlwaysApplyRule" })]
    public string AlwaysApplyRuleSource
    {
      get { return this.m_alwaysApplyRuleSource; }
      set { base.SetProperty(ref this.m_alwaysApplyRuleSource, value, "AlwaysApplyRuleSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "RankType" })]
    public string RankTypeSource
    {
      get { return this.m_rankTypeSource; }
      set { base.SetProperty(ref this.m_rankTypeSource, value, "RankTypeSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "IsRankPercent" })]
    public string IsRankPercentSource
    {
      get { return this.m_isRankPercentSource; }
      set { base.SetProperty(ref this.m_isRankPercentSource, value, "IsRankPercentSource"); }
    } 

    [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new[] { "AverageType" })]
    public string AverageTypeSource
    {
      get { return this.m_averageTypeSource; }
      set { base.SetProperty(ref this.m_averageTypeSource, value, "AverageTypeSource"); }
    } 

    /// <summary>
    /// Runs once, before the type is first used, and registers ApplyVariablesGenerated as the
    /// variable handler for FormatRuleProperties with ManuscriptUtilities. The handler is static
    /// and works on a store, never on an instance.
    /// </summary>
    static FormatRuleProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Get-only and created with the instance, so the collection object is never replaced. ApplyTo
    /// hands it to ManuscriptUtilities.ForEach, and loading adds and removes items in place, so
    /// CollectionChanged fires for each such change.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptChannelsProperty()]
    public ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties> Targets { get; } = new ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties>();

    /// <summary>
    /// Copies this rule's settings onto target in a fixed order: base properties, scalar values,
    /// Source strings, the four colors, then the Targets channels. Before each step, filter is
    /// called with this instance and the property name; a null filter copies everything. Example: a
    /// filter returning false only for "Minimum" leaves target.Minimum unchanged while the rest is
    /// overwritten.
    /// </summary>
    public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
      // A null target is rejected before anything is copied, so it never receives a partial
      // update.
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));  
      }

      // Base properties are copied first, even when target later turns out not to be a
      // FormatRuleProperties.
      base.ApplyTo(target, recordFactory, filter);

      // A target of any other OrderedChannelPropertiesBase type stops here with only the base
      // properties copied, and no error is raised.
      if ((target as global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties is not { } typedTarget))
      {
        return;
      }

      // Each scalar goes through the target's public setter, so the target's own UpdateProperty
      // path runs for every copied value.
      if (filter == null || filter(this, @"RuleType")) { typedTarget.RuleType = this.RuleType; }

      if (filter == null || filter(this, @"RangeSource")) { typedTarget.RangeSource = this.RangeSource; }

      if (filter == null || filter(this, @"MinimumType")) { typedTarget.MinimumType = this.MinimumType; }

      if (filter == null || filter(this, @"MaximumType")) { typedTarget.MaximumType = this.MaximumType; }

      if (filter == null || filter(this, @"Condition")) { typedTarget.Condition = this.Condition; }

      if (filter == null || filter(this, @"Minimum")) { typedTarget.Minimum = this.Minimum; }

      if (filter == null || filter(this, @"Maximum")) { typedTarget.Maximum = this.Maximum; }

      if (filter == null || filter(this, @"ApplyToBackground")) { typedTarget.ApplyToBackground = this.ApplyToBackground; }

      if (filter == null || filter(this, @"ApplyToForeground")) { typedTarget.ApplyToForeground = this.ApplyToForeground; }

      if (filter == null || filter(this, @"IsBold")) { typedTarget.IsBold = this.IsBold; }

      if (filter == null || filter(this, @"IsItalic")) { typedTarget.IsItalic = this.IsItalic; }

      if (filter == null || filter(this, @"AlwaysApplyRule")) { typedTarget.AlwaysApplyRule = this.AlwaysApplyRule; }

      if (filter == null || filter(this, @"RankType")) { typedTarget.RankType = this.RankType; }

      if (filter == null || filter(this, @"IsRankPercent")) { typedTarget.IsRankPercent = this.IsRankPercent; }

      if (filter == null || filter(this, @"AverageType")) { typedTarget.AverageType = this.AverageType; }

      // Source strings are copied as plain string references. A null Source on this side clears
      // the target's Source, so the target loses any variable link this instance does not have.
      if (filter == null || filter(this, @"RuleTypeSource")) { typedTarget.RuleTypeSource = this.RuleTypeSource; }

      if (filter == null || filter(this, @"RangeSourceSource")) { typedTarget.RangeSourceSource = this.RangeSourceSource; }

      if (filter == null || filter(this, @"MinimumTypeSource")) { typedTarget.MinimumTypeSource = this.MinimumTypeSource; }

      if (filter == null || filter(this, @"MaximumTypeSource")) { typedTarget.MaximumTypeSource = this.MaximumTypeSource; }

      if (filter == null || filter(this, @"ConditionSource")) { typedTarget.ConditionSource = this.ConditionSource; }

      if (filter == null || filter(this, @"MinimumSource")) { typedTarget.MinimumSource = this.MinimumSource; }

      if (filter == null || filter(this, @"MaximumSource")) { typedTarget.MaximumSource = this.MaximumSource; }

      if (filter == null || filter(this, @"ApplyToBackgroundSource")) { typedTarget.ApplyToBackgroundSource = this.ApplyToBackgroundSource; }

      if (filter == null || filter(this, @"Background1Source")) { typedTarget.Background1Source = this.Background1Source; }

      if (filter == null || filter(this, @"Background2Source")) { typedTarget.Background2Source = this.Background2Source; }

      if (filter == null || filter(this, @"ApplyToForegroundSource")) { typedTarget.ApplyToForegroundSource = this.ApplyToForegroundSource; }

      if (filter == null || filter(this, @"Foreground1Source")) { typedTarget.Foreground1Source = this.Foreground1Source; }

      if (filter == null || filter(this, @"Foreground2Source")) { typedTarget.Foreground2Source = this.Foreground2Source; }

      if (filter == null || filter(this, @"IsBoldSource")) { typedTarget.IsBoldSource = this.IsBoldSource; }

      if (filter == null || filter(this, @"IsItalicSource")) { typedTarget.IsItalicSource = this.IsItalicSource; }

      if (filter == null || filter(this, @"AlwaysApplyRuleSource")) { typedTarget.AlwaysApplyRuleSource = this.AlwaysApplyRuleSource; }

      if (filter == null || filter(this, @"RankTypeSource")) { typedTarget.RankTypeSource = this.RankTypeSource; }

      if (filter == null || filter(this, @"IsRankPercentSource")) { typedTarget.IsRankPercentSource = this.IsRankPercentSource; }

      if (filter == null || filter(this, @"AverageTypeSource")) { typedTarget.AverageTypeSource = this.AverageTypeSource; }
 
      // A color is never shared by reference. A target color comes from recordFactory.Create,
      // given the name and this instance's color, or from the parameterless constructor when the
      // factory returns null. ApplyProperties2 then fills it using the same filter, and only then
      // is it set on the target.
      if (filter == null || filter(this, @"Background1"))
      {
        var nestedSource = this.Background1;

        // This check throws rather than skipping. A null color therefore aborts ApplyTo after all
        // scalars and Source strings have already been copied onto the target.
        if (nestedSource == null)
        {
          throw new ArgumentException(@"Nested property 'Background1' in source must not be null.");
        }

        // The factory receives the GradientColor type, the property name Background1 and the
        // source color. A null result falls back to Activator.CreateInstance.
        var nestedTarget = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Background1", nestedSource)) ?? global::System.Activator.CreateInstance<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>();

        if (nestedTarget == null)
        {
          throw new InvalidOperationException("Could not create nested value for Background1");
        }

        // The same filter is passed down, so names inside the nested color are also tested before
        // they are copied.
        ManuscriptUtilities.ApplyProperties2(nestedSource, nestedTarget, recordFactory, filter);

        // The color is assigned only after it has been filled, so the target never holds a
        // half-filled color through this path.
        typedTarget.Background1 = nestedTarget;
      }

      // These are the same steps as for Background1, applied to Background2 under its own name.
      if (filter == null || filter(this, @"Background2"))
      {
        var nestedSource = this.Background2;

        if (nestedSource == null)
        {
          throw new ArgumentException(@"Nested property 'Background2' in source must not be null.");
        }

        var nestedTarget = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Background2", nestedSource)) ?? global::System.Activator.CreateInstance<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>();

        if (nestedTarget == null)
        {
          throw new InvalidOperationException("Could not create nested value for Background2");
        }

        ManuscriptUtilities.ApplyProperties2(nestedSource, nestedTarget, recordFactory, filter);

        typedTarget.Background2 = nestedTarget;
      }

      // These are the same steps as for Background1, applied to Foreground1.
      if (filter == null || filter(this, @"Foreground1"))
      {
        var nestedSource = this.Foreground1;

        if (nestedSource == null)
        {
          throw new ArgumentException(@"Nested property 'Foreground1' in source must not be null.");
        }

        var nestedTarget = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Foreground1", nestedSource)) ?? global::System.Activator.CreateInstance<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>();

        if (nestedTarget == null)
        {
          throw new InvalidOperationException("Could not create nested value for Foreground1");
        }

        ManuscriptUtilities.ApplyProperties2(nestedSource, nestedTarget, recordFactory, filter);

        typedTarget.Foreground1 = nestedTarget;
      }

      // These are the same steps as for Background1, applied to Foreground2. This is the last
      // color copied before the channels.
      if (filter == null || filter(this, @"Foreground2"))
      {
        var nestedSource = this.Foreground2;

        if (nestedSource == null)
        {
          throw new ArgumentException(@"Nested property 'Foreground2' in source must not be null.");
        }

        var nestedTarget = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Foreground2", nestedSource)) ?? global::System.Activator.CreateInstance<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>();

        if (nestedTarget == null)
        {
          throw new InvalidOperationException("Could not create nested value for Foreground2");
        }

        ManuscriptUtilities.ApplyProperties2(nestedSource, nestedTarget, recordFactory, filter);

        typedTarget.Foreground2 = nestedTarget;
      }
 
      // The channels are copied last. Both lists must exist, and the per-channel work is left to
      // ManuscriptUtilities.ForEach with the same factory and filter.
      if (filter == null || filter(this, @"Targets"))
      {
        var sourceList = this.Targets;
        var targetList = typedTarget.Targets;

        if (sourceList == null)
        {
          throw new ArgumentException(@"Channel source list 'Targets' must not be null.");
        }

        // A null target list throws only after every other property has been copied, so the target
        // keeps those changes.
        if (targetList == null)
        {
        throw new ArgumentException(@"Channel target list 'Targets' must not be null.");
        }

        ManuscriptUtilities.ForEach(sourceList, targetList, recordFactory, filter);
      }
    }

    /// <summary>
    /// Rewrites entries in __store from document variables. For each Source entry beginning with
    /// Variable and a backslash, it looks up that key in __variables. If found, it reads the value
    /// for the target type, converts it when needed and stores it under the value property's name.
    /// If the key is missing, it sets the Source entry to null. Source text without the prefix is
    /// left alone.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
    {
      // Variables of the base type are applied first, using the OrderedChannelPropertiesBase type,
      // before any channel or property of this class.
      ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase), __store, __variables, __converter);

      // Each channel store has its variables applied as TargetProperties and is written back with
      // StoreChannelProperties, so the changes reach the store's channel data.
      foreach (var __channelProperties in __store.Channels)
      {
        __channelProperties.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties), __variables, __converter);
        __store.StoreChannelProperties(__channelProperties);
      }

      // A default of null means an absent entry is treated like no variable. The prefix test is
      // ordinal, so case must match exactly: "variable\x" is ignored and its entry is left as it
      // is.
      var __ruleType_Source = __store.GetProperty<string>("RuleTypeSource", null);
      if (__ruleType_Source != null && __ruleType_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        // The whole Source string, prefix included, is the dictionary key. When the key is
        // missing, the Source entry is cleared in the store, and RuleType keeps whatever plain
        // value the store already holds.
        if (!__variables.TryGetValue(__ruleType_Source, out var __ruleType))
        {
          __store.StoreProperty("RuleTypeSource", null);
        }
        else
        {
          // ValueFromField is asked for a RuleType with null as its second argument. A null result
          // leaves both the RuleType entry and RuleTypeSource untouched.
          var __ruleType_Value = __ruleType.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType), null);
          if (__ruleType_Value != null)
          {
            // A value that is already a RuleType is stored as it is; any other value goes through
            // ChangeType first.
            if (!(__ruleType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType))
            {
              __ruleType_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType), __ruleType_Value);
            }
            // The value is written under RuleType, not RuleTypeSource. The variable's value
            // replaces the plain stored value, and the Source entry is kept.
            __store.StoreProperty("RuleType", __ruleType_Value);
          }
        }
      }

      // This repeats the sequence for RangeSource, keyed by the RangeSourceSource entry, and
      // writes the result under RangeSource.
      var __valueSource_Source = __store.GetProperty<string>("RangeSourceSource", null);
      if (__valueSource_Source != null && __valueSource_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__valueSource_Source, out var __valueSource))
        {
          __store.StoreProperty("RangeSourceSource", null);
        }
        else
        {
          var __valueSource_Value = __valueSource.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource), null);
          if (__valueSource_Value != null)
          {
            if (!(__valueSource_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource))
            {
              __valueSource_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource), __valueSource_Value);
            }
            __store.StoreProperty("RangeSource", __valueSource_Value);
          }
        }
      }

      // The same sequence, keyed by MinimumTypeSource, writes a RangeValueType under MinimumType.
      var __minimumType_Source = __store.GetProperty<string>("MinimumTypeSource", null);
      if (__minimumType_Source != null && __minimumType_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__minimumType_Source, out var __minimumType))
        {
          __store.StoreProperty("MinimumTypeSource", null);
        }
        else
        {
          var __minimumType_Value = __minimumType.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType), null);
          if (__minimumType_Value != null)
          {
            if (!(__minimumType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType))
            {
              __minimumType_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType), __minimumType_Value);
            }
            __store.StoreProperty("MinimumType", __minimumType_Value);
          }
        }
      }

      // The same sequence, keyed by MaximumTypeSource, writes a RangeValueType under MaximumType,
      // independently of MinimumType.
      var __maximumType_Source = __store.GetProperty<string>("MaximumTypeSource", null);
      if (__maximumType_Source != null && __maximumType_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__maximumType_Source, out var __maximumType))
        {
          __store.StoreProperty("MaximumTypeSource", null);
        }
        else
        {
          var __maximumType_Value = __maximumType.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType), null);
          if (__maximumType_Value != null)
          {
            if (!(__maximumType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType))
            {
              __maximumType_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType), __maximumType_Value);
            }
            __store.StoreProperty("MaximumType", __maximumType_Value);
          }
        }
      }

      // The same sequence, keyed by ConditionSource, writes a ValueCondition under Condition.
      var __condition_Source = __store.GetProperty<string>("ConditionSource", null);
      if (__condition_Source != null && __condition_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__condition_Source, out var __condition))
        {
          __store.StoreProperty("ConditionSource", null);
        }
        else
        {
          var __condition_Value = __condition.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition), null);
          if (__condition_Value != null)
          {
            if (!(__condition_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition))
            {
              __condition_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition), __condition_Value);
            }
            __store.StoreProperty("Condition", __condition_Value);
          }
        }
      }

      var __minimum_Source = __store.GetProperty<string>("MinimumSource", null);
      if (__minimum_Source != null && __minimum_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__minimum_Source, out var __minimum))
        {
          __store.StoreProperty("MinimumSource", null);
        }
        else
        {
          // Example: a variable field that yields the int 5 is not a double, so
          // ChangeType(typeof(double), 5) runs and its result is stored under Minimum. A double is
          // stored unchanged.
          var __minimum_Value = __minimum.ValueFromField(typeof(double), null);
          if (__minimum_Value != null)
          {
            if (!(__minimum_Value is double))
            {
              __minimum_Value = __converter.ChangeType(typeof(double), __minimum_Value);
            }
            __store.StoreProperty("Minimum", __minimum_Value);
          }
        }
      }

      // The same numeric handling applies to Maximum. Nothing here compares it with Minimum.
      var __maximum_Source = __store.GetProperty<string>("MaximumSource", null);
      if (__maximum_Source != null && __maximum_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__maximum_Source, out var __maximum))
        {
          __store.StoreProperty("MaximumSource", null);
        }
        else
        {
          var __maximum_Value = __maximum.ValueFromField(typeof(double), null);
          if (__maximum_Value != null)
          {
            if (!(__maximum_Value is double))
            {
              __maximum_Value = __converter.ChangeType(typeof(double), __maximum_Value);
            }
            __store.StoreProperty("Maximum", __maximum_Value);
          }
        }
      }

      // Boolean variables follow the same path. A value that is not a bool, such as a string, is
      // passed to ChangeType(typeof(bool), ...) before it is stored.
      var __applyToBackground_Source = __store.GetProperty<string>("ApplyToBackgroundSource", null);
      if (__applyToBackground_Source != null && __applyToBackground_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__applyToBackground_Source, out var __applyToBackground))
        {
          __store.StoreProperty("ApplyToBackgroundSource", null);
        }
        else
        {
          var __applyToBackground_Value = __applyToBackground.ValueFromField(typeof(bool), null);
          if (__applyToBackground_Value != null)
          {
            if (!(__applyToBackground_Value is bool))
            {
              __applyToBackground_Value = __converter.ChangeType(typeof(bool), __applyToBackground_Value);
            }
            __store.StoreProperty("ApplyToBackground", __applyToBackground_Value);
          }
        }
      }

      // Colors differ from scalars. The converted value is written into a nested store taken from
      // GetOrCreateNestedProperty using StoreRecord. That nested store's ManuscriptPropertyStore,
      // not the color itself, is then saved under Background1.
      var __background1_Source = __store.GetProperty<string>("Background1Source", null);
      if (__background1_Source != null && __background1_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__background1_Source, out var __background1))
        {
          __store.StoreProperty("Background1Source", null);
        }
        else
        {
          var __background1_Value = __background1.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
          if (__background1_Value != null)
          {
            if (!(__background1_Value is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
            {
              __background1_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), __background1_Value);
            }

            // The nested store is obtained by the property name Background1, so the value of this
            // variable lands in the nested entry that LoadRecordFromStoreGenerated later reads for
            // that color.
            var __nestedStore= __store.GetOrCreateNestedProperty("Background1");
            __nestedStore.StoreRecord(__background1_Value, __converter);

            __store.StoreProperty("Background1", __nestedStore.ManuscriptPropertyStore);
          }
        }
      }

      // These are the same nested-store steps as for Background1, applied to Background2.
      var __background2_Source = __store.GetProperty<string>("Background2Source", null);
      if (__background2_Source != null && __background2_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__background2_Source, out var __background2))
        {
          __store.StoreProperty("Background2Source", null);
        }
        else
        {
          var __background2_Value = __background2.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
          if (__background2_Value != null)
          {
            if (!(__background2_Value is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
            {
              __background2_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), __background2_Value);
            }

            var __nestedStore= __store.GetOrCreateNestedProperty("Background2");
            __nestedStore.StoreRecord(__background2_Value, __converter);

            __store.StoreProperty("Background2", __nestedStore.ManuscriptPropertyStore);
          }
        }
      }

      // This is the boolean path again, keyed by ApplyToForegroundSource and writing
      // ApplyToForeground.
      var __applyToForeground_Source = __store.GetProperty<string>("ApplyToForegroundSource", null);
      if (__applyToForeground_Source != null && __applyToForeground_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__applyToForeground_Source, out var __applyToForeground))
        {
          __store.StoreProperty("ApplyToForegroundSource", null);
        }
        else
        {
          var __applyToForeground_Value = __applyToForeground.ValueFromField(typeof(bool), null);
          if (__applyToForeground_Value != null)
          {
            if (!(__applyToForeground_Value is bool))
            {
              __applyToForeground_Value = __converter.ChangeType(typeof(bool), __applyToForeground_Value);
            }
            __store.StoreProperty("ApplyToForeground", __applyToForeground_Value);
          }
        }
      }

      // These are the same nested-store steps as for Background1, applied to Foreground1.
      var __foreground1_Source = __store.GetProperty<string>("Foreground1Source", null);
      if (__foreground1_Source != null && __foreground1_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__foreground1_Source, out var __foreground1))
        {
          __store.StoreProperty("Foreground1Source", null);
        }
        else
        {
          var __foreground1_Value = __foreground1.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
          if (__foreground1_Value != null)
          {
            if (!(__foreground1_Value is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
            {
              __foreground1_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), __foreground1_Value);
            }

            var __nestedStore= __store.GetOrCreateNestedProperty("Foreground1");
            __nestedStore.StoreRecord(__foreground1_Value, __converter);

            __store.StoreProperty("Foreground1", __nestedStore.ManuscriptPropertyStore);
          }
        }
      }

      // These are the same nested-store steps as for Background1, applied to Foreground2.
      var __foreground2_Source = __store.GetProperty<string>("Foreground2Source", null);
      if (__foreground2_Source != null && __foreground2_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__foreground2_Source, out var __foreground2))
        {
          __store.StoreProperty("Foreground2Source", null);
        }
        else
        {
          var __foreground2_Value = __foreground2.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
          if (__foreground2_Value != null)
          {
            if (!(__foreground2_Value is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
            {
              __foreground2_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), __foreground2_Value);
            }

            var __nestedStore= __store.GetOrCreateNestedProperty("Foreground2");
            __nestedStore.StoreRecord(__foreground2_Value, __converter);

            __store.StoreProperty("Foreground2", __nestedStore.ManuscriptPropertyStore);
          }
        }
      }

      // This is the boolean path keyed by IsBoldSource. Only IsBold changes; IsItalic has its own
      // block below.
      var __isBold_Source = __store.GetProperty<string>("IsBoldSource", null);
      if (__isBold_Source != null && __isBold_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__isBold_Source, out var __isBold))
        {
          __store.StoreProperty("IsBoldSource", null);
        }
        else
        {
          var __isBold_Value = __isBold.ValueFromField(typeof(bool), null);
          if (__isBold_Value != null)
          {
            if (!(__isBold_Value is bool))
            {
              __isBold_Value = __converter.ChangeType(typeof(bool), __isBold_Value);
            }
            __store.StoreProperty("IsBold", __isBold_Value);
          }
        }
      }

      var __isItalic_Source = __store.GetProperty<string>("IsItalicSource", null);
      if (__isItalic_Source != null && __isItalic_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__isItalic_Source, out var __isItalic))
        {
          __store.StoreProperty("IsItalicSource", null);
        }
        else
        {
          var __isItalic_Value = __isItalic.ValueFromField(typeof(bool), null);
          if (__isItalic_Value != null)
          {
            if (!(__isItalic_Value is bool))
            {
              __isItalic_Value = __converter.ChangeType(typeof(bool), __isItalic_Value);
            }
            __store.StoreProperty("IsItalic", __isItalic_Value);
          }
        }
      }

      // This is the boolean path for AlwaysApplyRule, keyed by AlwaysApplyRuleSource.
      var __alwaysApplyRule_Source = __store.GetProperty<string>("AlwaysApplyRuleSource", null);
      if (__alwaysApplyRule_Source != null && __alwaysApplyRule_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__alwaysApplyRule_Source, out var __alwaysApplyRule))
        {
          __store.StoreProperty("AlwaysApplyRuleSource", null);
        }
        else
        {
          var __alwaysApplyRule_Value = __alwaysApplyRule.ValueFromField(typeof(bool), null);
          if (__alwaysApplyRule_Value != null)
          {
            if (!(__alwaysApplyRule_Value is bool))
            {
              __alwaysApplyRule_Value = __converter.ChangeType(typeof(bool), __alwaysApplyRule_Value);
            }
            __store.StoreProperty("AlwaysApplyRule", __alwaysApplyRule_Value);
          }
        }
      }

      // The enum path again, for RankType keyed by RankTypeSource; IsRankPercent follows as a
      // separate boolean.
      var __rankType_Source = __store.GetProperty<string>("RankTypeSource", null);
      if (__rankType_Source != null && __rankType_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__rankType_Source, out var __rankType))
        {
          __store.StoreProperty("RankTypeSource", null);
        }
        else
        {
          var __rankType_Value = __rankType.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType), null);
          if (__rankType_Value != null)
          {
            if (!(__rankType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType))
            {
              __rankType_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType), __rankType_Value);
            }
            __store.StoreProperty("RankType", __rankType_Value);
          }
        }
      }

      var __isRankPercent_Source = __store.GetProperty<string>("IsRankPercentSource", null);
      if (__isRankPercent_Source != null && __isRankPercent_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__isRankPercent_Source, out var __isRankPercent))
        {
          __store.StoreProperty("IsRankPercentSource", null);
        }
        else
        {
          var __isRankPercent_Value = __isRankPercent.ValueFromField(typeof(bool), null);
          if (__isRankPercent_Value != null)
          {
            if (!(__isRankPercent_Value is bool))
            {
              __isRankPercent_Value = __converter.ChangeType(typeof(bool), __isRankPercent_Value);
            }
            __store.StoreProperty("IsRankPercent", __isRankPercent_Value);
          }
        }
      }

      // AverageType is the last Source handled in this pass, with the same lookup and conversion
      // as the other enums.
      var __averageType_Source = __store.GetProperty<string>("AverageTypeSource", null);
      if (__averageType_Source != null && __averageType_Source.StartsWith("Variable\\", global::System.StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(__averageType_Source, out var __averageType))
        {
          __store.StoreProperty("AverageTypeSource", null);
          return;
        }
        else
        {
          var __averageType_Value = __averageType.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType), null);
          if (__averageType_Value != null)
          {
            if (!(__averageType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType))
            {
              __averageType_Value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType), __averageType_Value);
            }
            __store.StoreProperty("AverageType", __averageType_Value);
          }
        }
      }
    }

    /// <inheritdoc />
    protected override void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // Fills this instance from __store. The base state loads first, then each scalar, the four
      // colors, the Targets channels and all Source strings. DoneSettingPropertiesFromSet is
      // called at the very end. Each scalar uses a three-step fallback: the stored value, used
      // directly if already typed and converted otherwise. Failing that, an IPropertyDefault
      // default if this instance has one, and last a literal matching the attribute Default.
      base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

      // Example: a stored string for RuleType is not a RuleType, so the converter turns it into
      // one. An absent entry falls through to IPropertyDefault and, failing that, to
      // RuleType.None.
      var RuleType_Value = __store.GetPropertyObject("RuleType");

      if (RuleType_Value != null)
      {
        if (RuleType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType RuleTypeTyped)
        {
          this.RuleType = RuleTypeTyped;
        }
        else
        {
          this.RuleType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType>(RuleType_Value);
        }
      }
      else if (this is IPropertyDefault RuleType_propertyDefault && RuleType_propertyDefault.HasDefaultValue(nameof(RuleType)))
      {
        // When the default exists but is null, neither branch below runs, so RuleType keeps its
        // current value rather than being reset to None.
        var defaultValue = RuleType_propertyDefault.GetDefaultValue(nameof(RuleType));

        if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType typedDefaultValue)
        {
          this.RuleType = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          this.RuleType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType>(defaultValue);
        }
      }
      else
      {
      // This branch is reached only when nothing was stored and no IPropertyDefault default
      // exists. The value assigned matches the attribute Default.
      this. RuleType= global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType.None;
      }

      // RangeSource loads with the same fallback chain and ends at SeriesSource.
      var RangeSource_Value = __store.GetPropertyObject("RangeSource");

      if (RangeSource_Value != null)
      {
        if (RangeSource_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource RangeSourceTyped)
        {
          this.RangeSource = RangeSourceTyped;
        }
        else
        {
          this.RangeSource = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource>(RangeSource_Value);
        }
      }
      else if (this is IPropertyDefault RangeSource_propertyDefault && RangeSource_propertyDefault.HasDefaultValue(nameof(RangeSource)))
      {
        var defaultValue = RangeSource_propertyDefault.GetDefaultValue(nameof(RangeSource));

        if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource typedDefaultValue)
        {
          this.RangeSource = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          this.RangeSource = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource>(defaultValue);
        }
      }
      else
      {
      this. RangeSource= global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource.SeriesSource;
      }

      // MinimumType loads with the same chain. It is assigned without the this. prefix, but the
      // setter is the same.
      var MinimumType_Value = __store.GetPropertyObject("MinimumType");

      if (MinimumType_Value != null)
      {
        if (MinimumType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType MinimumTypeTyped)
        {
          MinimumType = MinimumTypeTyped;
        }
        else
        {
          MinimumType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>(MinimumType_Value);
        }
      }
      else if (this is IPropertyDefault MinimumType_propertyDefault && MinimumType_propertyDefault.HasDefaultValue(nameof(MinimumType)))
      {
        var defaultValue = MinimumType_propertyDefault.GetDefaultValue(nameof(MinimumType));

        if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType typedDefaultValue)
        {
          MinimumType = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          MinimumType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>(defaultValue);
        }
      }
      else
      {
      MinimumType= RangeValueType.Values;
      }

      // MaximumType loads independently of MinimumType and ends at RangeValueType.Values.
      var MaximumType_Value = __store.GetPropertyObject("MaximumType");

      if (MaximumType_Value != null)
      {
        if (MaximumType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType MaximumTypeTyped)
        {
          MaximumType = MaximumTypeTyped;
        }
        else
        {
          MaximumType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>(MaximumType_Value);
        }
      }
      else if (this is IPropertyDefault MaximumType_propertyDefault && MaximumType_propertyDefault.HasDefaultValue(nameof(MaximumType)))
      {
        var defaultValue = MaximumType_propertyDefault.GetDefaultValue(nameof(MaximumType));

        if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType typedDefaultValue)
        {
          MaximumType = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          MaximumType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>(defaultValue);
        }
      }
      else
      {
      MaximumType= RangeValueType.Values;
      }

      // Condition loads with the same chain and ends at ValueCondition.Between.
      var Condition_Value = __store.GetPropertyObject("Condition");

      if (Condition_Value != null)
      {
        if (Condition_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition ConditionTyped)
        {
          Condition = ConditionTyped;
        }
        else
        {
          Condition = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition>(Condition_Value);
        }
      }
      else if (this is IPropertyDefault Condition_propertyDefault && Condition_propertyDefault.HasDefaultValue(nameof(Condition)))
      {
        var defaultValue = Condition_propertyDefault.GetDefaultValue(nameof(Condition));

        if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition typedDefaultValue)
        {
          Condition = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          Condition = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition>(defaultValue);
        }
      }
      else
      {
      Condition= ValueCondition.Between;
      }

      // Example: a stored int 3 is not a double, so ChangeType<double> converts it. With nothing
      // stored and no default, Minimum becomes 0.0.
      var Minimum_Value = __store.GetPropertyObject("Minimum");

      if (Minimum_Value != null)
      {
        if (Minimum_Value is double MinimumTyped)
        {
          Minimum = MinimumTyped;
        }
        else
        {
          Minimum = __converter.ChangeType<double>(Minimum_Value);
        }
      }
      else if (this is IPropertyDefault Minimum_propertyDefault && Minimum_propertyDefault.HasDefaultValue(nameof(Minimum)))
      {
        var defaultValue = Minimum_propertyDefault.GetDefaultValue(nameof(Minimum));

        if (defaultValue is double typedDefaultValue)
        {
          Minimum = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          Minimum = __converter.ChangeType<double>(defaultValue);
        }
      }
      else
      {
      Minimum= 0.0;
      }

      // Maximum follows the same chain as Minimum. The two bounds are loaded one after the other
      // without being compared.
      var Maximum_Value = __store.GetPropertyObject("Maximum");

      if (Maximum_Value != null)
      {
        if (Maximum_Value is double MaximumTyped)
        {
          Maximum = MaximumTyped;
        }
        else
        {
          Maximum = __converter.ChangeType<double>(Maximum_Value);
        }
      }
      else if (this is IPropertyDefault Maximum_propertyDefault && Maximum_propertyDefault.HasDefaultValue(nameof(Maximum)))
      {
        var defaultValue = Maximum_propertyDefault.GetDefaultValue(nameof(Maximum));

        if (defaultValue is double typedDefaultValue)
        {
          Maximum = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          Maximum = __converter.ChangeType<double>(defaultValue);
        }
      }
      else
      {
      Maximum= 0.0;
      }

      // Booleans use the same chain; a stored non-bool such as a string is passed to
      // ChangeType<bool>. ApplyToBackground ends at true.
      var ApplyToBackground_Value = __store.GetPropertyObject("ApplyToBackground");

      if (ApplyToBackground_Value != null)
      {
        if (ApplyToBackground_Value is bool ApplyToBackgroundTyped)
        {
          ApplyToBackground = ApplyToBackgroundTyped;
        }
        else
        {
          ApplyToBackground = __converter.ChangeType<bool>(ApplyToBackground_Value);
        }
      }
      else if (this is IPropertyDefault ApplyToBackground_propertyDefault && ApplyToBackground_propertyDefault.HasDefaultValue(nameof(ApplyToBackground)))
      {
        var defaultValue = ApplyToBackground_propertyDefault.GetDefaultValue(nameof(ApplyToBackground));

        if (defaultValue is bool typedDefaultValue)
        {
          ApplyToBackground = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          ApplyToBackground = __converter.ChangeType<bool>(defaultValue);
        }
      }
      else
      {
      ApplyToBackground= true;
      }

      // ApplyToForeground ends at false when nothing is stored and no default exists.
      var ApplyToForeground_Value = __store.GetPropertyObject("ApplyToForeground");

      if (ApplyToForeground_Value != null)
      {
        if (ApplyToForeground_Value is bool ApplyToForegroundTyped)
        {
          ApplyToForeground = ApplyToForegroundTyped;
        }
        else
        {
          ApplyToForeground = __converter.ChangeType<bool>(ApplyToForeground_Value);
        }
      }
      else if (this is IPropertyDefault ApplyToForeground_propertyDefault && ApplyToForeground_propertyDefault.HasDefaultValue(nameof(ApplyToForeground)))
      {
        var defaultValue = ApplyToForeground_propertyDefault.GetDefaultValue(nameof(ApplyToForeground));

        if (defaultValue is bool typedDefaultValue)
        {
          ApplyToForeground = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          ApplyToForeground = __converter.ChangeType<bool>(defaultValue);
        }
      }
      else
      {
      ApplyToForeground= false;
      }

      // IsBold ends at false. A stored value of another type goes through ChangeType<bool>.
      var IsBold_Value = __store.GetPropertyObject("IsBold");

      if (IsBold_Value != null)
      {
        if (IsBold_Value is bool IsBoldTyped)
        {
          IsBold = IsBoldTyped;
        }
        else
        {
          IsBold = __converter.ChangeType<bool>(IsBold_Value);
        }
      }
      else if (this is IPropertyDefault IsBold_propertyDefault && IsBold_propertyDefault.HasDefaultValue(nameof(IsBold)))
      {
        var defaultValue = IsBold_propertyDefault.GetDefaultValue(nameof(IsBold));

        if (defaultValue is bool typedDefaultValue)
        {
          IsBold = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          IsBold = __converter.ChangeType<bool>(defaultValue);
        }
      }
      else
      {
      IsBold= false;
      }

      // IsItalic ends at false, independently of IsBold.
      var IsItalic_Value = __store.GetPropertyObject("IsItalic");

      if (IsItalic_Value != null)
      {
        if (IsItalic_Value is bool IsItalicTyped)
        {
          IsItalic = IsItalicTyped;
        }
        else
        {
          IsItalic = __converter.ChangeType<bool>(IsItalic_Value);
        }
      }
      else if (this is IPropertyDefault IsItalic_propertyDefault && IsItalic_propertyDefault.HasDefaultValue(nameof(IsItalic)))
      {
        var defaultValue = IsItalic_propertyDefault.GetDefaultValue(nameof(IsItalic));

        if (defaultValue is bool typedDefaultValue)
        {
          IsItalic = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          IsItalic = __converter.ChangeType<bool>(defaultValue);
        }
      }
      else
      {
      IsItalic= false;
      }

      // AlwaysApplyRule ends at true when the store and IPropertyDefault give nothing.
      var AlwaysApplyRule_Value = __store.GetPropertyObject("AlwaysApplyRule");

      if (AlwaysApplyRule_Value != null)
      {
        if (AlwaysApplyRule_Value is bool AlwaysApplyRuleTyped)
        {
          AlwaysApplyRule = AlwaysApplyRuleTyped;
        }
        else
        {
          AlwaysApplyRule = __converter.ChangeType<bool>(AlwaysApplyRule_Value);
        }
      }
      else if (this is IPropertyDefault AlwaysApplyRule_propertyDefault && AlwaysApplyRule_propertyDefault.HasDefaultValue(nameof(AlwaysApplyRule)))
      {
        var defaultValue = AlwaysApplyRule_propertyDefault.GetDefaultValue(nameof(AlwaysApplyRule));

        if (defaultValue is bool typedDefaultValue)
        {
          AlwaysApplyRule = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          AlwaysApplyRule = __converter.ChangeType<bool>(defaultValue);
        }
      }
      else
      {
      AlwaysApplyRule= true;
      }

      // RankType loads with the enum chain and ends at RankType.Top.
      var RankType_Value = __store.GetPropertyObject("RankType");

      if (RankType_Value != null)
      {
        if (RankType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType RankTypeTyped)
        {
          this.RankType = RankTypeTyped;
        }
        else
        {
          this.RankType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType>(RankType_Value);
        }
      }
      else if (this is IPropertyDefault RankType_propertyDefault && RankType_propertyDefault.HasDefaultValue(nameof(RankType)))
      {
        var defaultValue = RankType_propertyDefault.GetDefaultValue(nameof(RankType));

        if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType typedDefaultValue)
        {
          this.RankType = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          this.RankType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType>(defaultValue);
        }
      }
      else
      {
      this. RankType= global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType.Top;
      }

      // IsRankPercent ends at false.
      var IsRankPercent_Value = __store.GetPropertyObject("IsRankPercent");

      if (IsRankPercent_Value != null)
      {
        if (IsRankPercent_Value is bool IsRankPercentTyped)
        {
          IsRankPercent = IsRankPercentTyped;
        }
        else
        {
          IsRankPercent = __converter.ChangeType<bool>(IsRankPercent_Value);
        }
      }
      else if (this is IPropertyDefault IsRankPercent_propertyDefault && IsRankPercent_propertyDefault.HasDefaultValue(nameof(IsRankPercent)))
      {
        var defaultValue = IsRankPercent_propertyDefault.GetDefaultValue(nameof(IsRankPercent));

        if (defaultValue is bool typedDefaultValue)
        {
          IsRankPercent = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          IsRankPercent = __converter.ChangeType<bool>(defaultValue);
        }
      }
      else
      {
      IsRankPercent= false;
      }

      // AverageType is the last scalar loaded and ends at AverageType.Above.
      var AverageType_Value = __store.GetPropertyObject("AverageType");

      if (AverageType_Value != null)
      {
        if (AverageType_Value is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType AverageTypeTyped)
        {
          this.AverageType = AverageTypeTyped;
        }
        else
        {
          this.AverageType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType>(AverageType_Value);
        }
      }
      else if (this is IPropertyDefault AverageType_propertyDefault && AverageType_propertyDefault.HasDefaultValue(nameof(AverageType)))
      {
        var defaultValue = AverageType_propertyDefault.GetDefaultValue(nameof(AverageType));

        if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType typedDefaultValue)
        {
          this.AverageType = typedDefaultValue;
        }
        else if (defaultValue != null)
        {
          this.AverageType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType>(defaultValue);
        }
      }
      else
      {
      this. AverageType= global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType.Above;
      }

     {
        // Colors are stored as nested trees. Any entry that is not an ImmutableSearchTree<string,
        // object>, including a plain color object, makes the as-cast yield null and is handled
        // like missing data.
        var sourceData = __store.GetPropertyObject("Background1") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;

        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor? result = null;

        if (sourceData == null)
        {
          // Without stored data the color comes from IPropertyDefault. Failing that, the converter
          // turns the string "White" into a color. A default that exists but is null leaves result
          // null, so the color is unchanged.
          if (this is IPropertyDefault Background1_propertyDefault && Background1_propertyDefault.HasDefaultValue("Background1"))
          {
            var defaultValue = Background1_propertyDefault.GetDefaultValue("Background1");

            if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor typedDefaultValue)
            {
              result = typedDefaultValue;
            }
            else if (defaultValue != null)
            {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultValue);
            }
          }
          else
          {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>("White");
          }
        }
        else
        {
          // The stored tree is wrapped in an AnalysisChannelProperties named Background1, so the
          // factory can create a color and LoadRecord can fill it from that data.
          var store = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Background1", sourceData);
          result = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor?)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Background1", store));

          // If the factory returns null, nothing is loaded and the existing Background1 stays in
          // place.
          if (result != null)
          {
            store.LoadRecord(result, __converter, __factory);
          }
        }

        if (result != null)
        {
          // Only a non-null result replaces the current color, whichever branch produced it.
          this.Background1 = result;
        }
      }

     {
        // These are the same steps as for Background1, applied to Background2.
        var sourceData = __store.GetPropertyObject("Background2") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;

        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor? result = null;

        if (sourceData == null)
        {
          if (this is IPropertyDefault Background2_propertyDefault && Background2_propertyDefault.HasDefaultValue("Background2"))
          {
            var defaultValue = Background2_propertyDefault.GetDefaultValue("Background2");

            if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor typedDefaultValue)
            {
              result = typedDefaultValue;
            }
            else if (defaultValue != null)
            {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultValue);
            }
          }
          else
          {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>("White");
          }
        }
        else
        {
          var store = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Background2", sourceData);
          result = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor?)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Background2", store));

          if (result != null)
          {
            store.LoadRecord(result, __converter, __factory);
          }
        }

        if (result != null)
        {
          this.Background2 = result;
        }
      }

     {
        // These are the same steps as for Background1, applied to Foreground1.
        var sourceData = __store.GetPropertyObject("Foreground1") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;

        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor? result = null;

        if (sourceData == null)
        {
          if (this is IPropertyDefault Foreground1_propertyDefault && Foreground1_propertyDefault.HasDefaultValue("Foreground1"))
          {
            var defaultValue = Foreground1_propertyDefault.GetDefaultValue("Foreground1");

            if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor typedDefaultValue)
            {
              result = typedDefaultValue;
            }
            else if (defaultValue != null)
            {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultValue);
            }
          }
          else
          {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>("White");
          }
        }
        else
        {
          var store = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Foreground1", sourceData);
          result = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor?)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Foreground1", store));

          if (result != null)
          {
            store.LoadRecord(result, __converter, __factory);
          }
        }

        if (result != null)
        {
          this.Foreground1 = result;
        }
      }

     {
        // These are the same steps as for Background1, applied to Foreground2. This is the last
        // color loaded before the channels.
        var sourceData = __store.GetPropertyObject("Foreground2") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;

        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor? result = null;

        if (sourceData == null)
        {
          if (this is IPropertyDefault Foreground2_propertyDefault && Foreground2_propertyDefault.HasDefaultValue("Foreground2"))
          {
            var defaultValue = Foreground2_propertyDefault.GetDefaultValue("Foreground2");

            if (defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor typedDefaultValue)
            {
              result = typedDefaultValue;
            }
            else if (defaultValue != null)
            {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultValue);
            }
          }
          else
          {
              result = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>("White");
          }
        }
        else
        {
          var store = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Foreground2", sourceData);
          result = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor?)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Foreground2", store));

          if (result != null)
          {
            store.LoadRecord(result, __converter, __factory);
          }
        }

        if (result != null)
        {
          this.Foreground2 = result;
        }
      }
 
      // Merges the stored channels into Targets in place, matching them by id. Existing items are
      // indexed by AnalysisChannelId. A stored channel with a known id reloads into that item, and
      // an unknown id creates a new item. Items left unmatched at the end can be removed.
      if (this.Targets is {} targetChannels)
      {
        var targetChannelsDictionary = new Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties>();

        foreach (var channelProperties in targetChannels)
        {
          // An item whose AnalysisChannelId is null never enters the dictionary, so the removal
          // loop below never touches it. When items share an id, the last one wins, and the
          // earlier ones are neither reloaded nor removed.
          var key = channelProperties.AnalysisChannelId;

          if (key != null)
          {
            targetChannelsDictionary[key] = channelProperties;
          }
        }

        foreach (var analysisChannelProperties in __store.Channels)
        {
          var identifier = analysisChannelProperties.Id;

          // Removing the id after loading marks the item as matched. If two stored channels share
          // an id, the second finds no entry and creates a new item.
          if (targetChannelsDictionary.TryGetValue(identifier, out var channelProperties))
          {
            analysisChannelProperties.LoadRecord(channelProperties, __converter, __factory);
            targetChannelsDictionary.Remove(identifier);
          }
          else
          {
            // A new item comes from the factory, with the stored channel as context. A null result
            // drops that stored channel without any error.
            var newChannelProperties = (global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties?)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties), identifier, analysisChannelProperties);

            if (newChannelProperties != null)
            {
              analysisChannelProperties.LoadRecord(newChannelProperties, __converter, __factory);
              // The id is set after LoadRecord, so the item ends with the store's identifier
              // whatever the loaded data held.
              newChannelProperties.AnalysisChannelId = identifier;

              // ShouldAdd lets the factory veto an item, and a null ShouldAdd means the item is
              // always added. Example: a ShouldAdd returning false for an id loads the item but
              // never places it in Targets.
              if (__factory.ShouldAdd == null || __factory.ShouldAdd(identifier, newChannelProperties))
              {
                targetChannels.Add(newChannelProperties);
              }
            }
          }
        }

        // The remaining entries matched no stored channel. Each is removed from Targets unless
        // ShouldDelete exists and returns false. Only Targets is changed, so the loop over the
        // dictionary's values stays valid.
        foreach (var value in targetChannelsDictionary.Values)
        {
          if (__factory.ShouldDelete == null || __factory.ShouldDelete(value))
          {
            targetChannels.Remove(value);
          }
        }
      }

      // These blocks always run. Each Source string is loaded without a default chain, and a
      // missing entry resets it to null, so a store without RuleTypeSource clears any source set
      // on this instance before the load.
      if (true)
      {
        var RuleTypeSource_Value = __store.GetPropertyObject("RuleTypeSource");

        if (RuleTypeSource_Value != null)
        {
          if (RuleTypeSource_Value is string RuleTypeSourceTyped)
          {
            RuleTypeSource = RuleTypeSourceTyped;
          }
          else
          {
            // A non-string entry is converted to a string by the converter.
            RuleTypeSource = __converter.ChangeType<string>(RuleTypeSource_Value);
          }
        }
        else
        {
          RuleTypeSource = null;
        }
      }

      // RangeSourceSource is loaded the same way and is cleared when absent.
      if (true)
      {
        var RangeSourceSource_Value = __store.GetPropertyObject("RangeSourceSource");

        if (RangeSourceSource_Value != null)
        {
          if (RangeSourceSource_Value is string RangeSourceSourceTyped)
          {
            RangeSourceSource = RangeSourceSourceTyped;
          }
          else
          {
            RangeSourceSource = __converter.ChangeType<string>(RangeSourceSource_Value);
          }
        }
        else
        {
          RangeSourceSource = null;
        }
      }

      if (true)
      {
        var MinimumTypeSource_Value = __store.GetPropertyObject("MinimumTypeSource");

        if (MinimumTypeSource_Value != null)
        {
          if (MinimumTypeSource_Value is string MinimumTypeSourceTyped)
          {
            MinimumTypeSource = MinimumTypeSourceTyped;
          }
          else
          {
            MinimumTypeSource = __converter.ChangeType<string>(MinimumTypeSource_Value);
          }
        }
        else
        {
          MinimumTypeSource = null;
        }
      }

      if (true)
      {
        var MaximumTypeSource_Value = __store.GetPropertyObject("MaximumTypeSource");

        if (MaximumTypeSource_Value != null)
        {
          if (MaximumTypeSource_Value is string MaximumTypeSourceTyped)
          {
            MaximumTypeSource = MaximumTypeSourceTyped;
          }
          else
          {
            MaximumTypeSource = __converter.ChangeType<string>(MaximumTypeSource_Value);
          }
        }
        else
        {
          MaximumTypeSource = null;
        }
      }

      if (true)
      {
        var ConditionSource_Value = __store.GetPropertyObject("ConditionSource");

        if (ConditionSource_Value != null)
        {
          if (ConditionSource_Value is string ConditionSourceTyped)
          {
            ConditionSource = ConditionSourceTyped;
          }
          else
          {
            ConditionSource = __converter.ChangeType<string>(ConditionSource_Value);
          }
        }
        else
        {
          ConditionSource = null;
        }
      }

      // MinimumSource and MaximumSource load independently. Either can be null while the other
      // names a variable.
      if (true)
      {
        var MinimumSource_Value = __store.GetPropertyObject("MinimumSource");

        if (MinimumSource_Value != null)
        {
          if (MinimumSource_Value is string MinimumSourceTyped)
          {
            MinimumSource = MinimumSourceTyped;
          }
          else
          {
            MinimumSource = __converter.ChangeType<string>(MinimumSource_Value);
          }
        }
        else
        {
          MinimumSource = null;
        }
      }

      if (true)
      {
        var MaximumSource_Value = __store.GetPropertyObject("MaximumSource");

        if (MaximumSource_Value != null)
        {
          if (MaximumSource_Value is string MaximumSourceTyped)
          {
            MaximumSource = MaximumSourceTyped;
          }
          else
          {
            MaximumSource = __converter.ChangeType<string>(MaximumSource_Value);
          }
        }
        else
        {
          MaximumSource = null;
        }
      }

      // This is the same load for the boolean Source strings, starting with
      // ApplyToBackgroundSource.
      if (true)
      {
        var ApplyToBackgroundSource_Value = __store.GetPropertyObject("ApplyToBackgroundSource");

        if (ApplyToBackgroundSource_Value != null)
        {
          if (ApplyToBackgroundSource_Value is string ApplyToBackgroundSourceTyped)
          {
            ApplyToBackgroundSource = ApplyToBackgroundSourceTyped;
          }
          else
          {
            ApplyToBackgroundSource = __converter.ChangeType<string>(ApplyToBackgroundSource_Value);
          }
        }
        else
        {
          ApplyToBackgroundSource = null;
        }
      }

      if (true)
      {
        var ApplyToForegroundSource_Value = __store.GetPropertyObject("ApplyToForegroundSource");

        if (ApplyToForegroundSource_Value != null)
        {
          if (ApplyToForegroundSource_Value is string ApplyToForegroundSourceTyped)
          {
            ApplyToForegroundSource = ApplyToForegroundSourceTyped;
          }
          else
          {
            ApplyToForegroundSource = __converter.ChangeType<string>(ApplyToForegroundSource_Value);
          }
        }
        else
        {
          ApplyToForegroundSource = null;
        }
      }

      if (true)
      {
        var IsBoldSource_Value = __store.GetPropertyObject("IsBoldSource");

        if (IsBoldSource_Value != null)
        {
          if (IsBoldSource_Value is string IsBoldSourceTyped)
          {
            IsBoldSource = IsBoldSourceTyped;
          }
          else
          {
            IsBoldSource = __converter.ChangeType<string>(IsBoldSource_Value);
          }
        }
        else
        {
          IsBoldSource = null;
        }
      }

      if (true)
      {
        var IsItalicSource_Value = __store.GetPropertyObject("IsItalicSource");

        if (IsItalicSource_Value != null)
        {
          if (IsItalicSource_Value is string IsItalicSourceTyped)
          {
            IsItalicSource = IsItalicSourceTyped;
          }
          else
          {
            IsItalicSource = __converter.ChangeType<string>(IsItalicSource_Value);
          }
        }
        else
        {
          IsItalicSource = null;
        }
      }

      if (true)
      {
        var AlwaysApplyRuleSource_Value = __store.GetPropertyObject("AlwaysApplyRuleSource");

        if (AlwaysApplyRuleSource_Value != null)
        {
          if (AlwaysApplyRuleSource_Value is string AlwaysApplyRuleSourceTyped)
          {
            AlwaysApplyRuleSource = AlwaysApplyRuleSourceTyped;
          }
          else
          {
            AlwaysApplyRuleSource = __converter.ChangeType<string>(AlwaysApplyRuleSource_Value);
          }
        }
        else
        {
          AlwaysApplyRuleSource = null;
        }
      }

      if (true)
      {
        var RankTypeSource_Value = __store.GetPropertyObject("RankTypeSource");

        if (RankTypeSource_Value != null)
        {
          if (RankTypeSource_Value is string RankTypeSourceTyped)
          {
            RankTypeSource = RankTypeSourceTyped;
          }
          else
          {
            RankTypeSource = __converter.ChangeType<string>(RankTypeSource_Value);
          }
        }
        else
        {
          RankTypeSource = null;
        }
      }

      if (true)
      {
        var IsRankPercentSource_Value = __store.GetPropertyObject("IsRankPercentSource");

        if (IsRankPercentSource_Value != null)
        {
          if (IsRankPercentSource_Value is string IsRankPercentSourceTyped)
          {
            IsRankPercentSource = IsRankPercentSourceTyped;
          }
          else
          {
            IsRankPercentSource = __converter.ChangeType<string>(IsRankPercentSource_Value);
          }
        }
        else
        {
          IsRankPercentSource = null;
        }
      }

      // AverageTypeSource is the last scalar Source loaded.
      if (true)
      {
        var AverageTypeSource_Value = __store.GetPropertyObject("AverageTypeSource");

        if (AverageTypeSource_Value != null)
        {
          if (AverageTypeSource_Value is string AverageTypeSourceTyped)
          {
            AverageTypeSource = AverageTypeSourceTyped;
          }
          else
          {
            AverageTypeSource = __converter.ChangeType<string>(AverageTypeSource_Value);
          }
        }
        else
        {
          AverageTypeSource = null;
        }
      }

      // The color Source strings load last of all, after every scalar Source and just before the
      // completion call.
      if (true)
      {
        var Background1Source_Value = __store.GetPropertyObject("Background1Source");

        if (Background1Source_Value != null)
        {
          if (Background1Source_Value is string Background1SourceTyped)
          {
            Background1Source = Background1SourceTyped;
          }
          else
          {
            Background1Source = __converter.ChangeType<string>(Background1Source_Value);
          }
        }
        else
        {
          Background1Source = null;
        }
      }

      if (true)
      {
        var Background2Source_Value = __store.GetPropertyObject("Background2Source");

        if (Background2Source_Value != null)
        {
          if (Background2Source_Value is string Background2SourceTyped)
          {
            Background2Source = Background2SourceTyped;
          }
          else
          {
            Background2Source = __converter.ChangeType<string>(Background2Source_Value);
          }
        }
        else
        {
          Background2Source = null;
        }
      }

      if (true)
      {
        var Foreground1Source_Value = __store.GetPropertyObject("Foreground1Source");

        if (Foreground1Source_Value != null)
        {
          if (Foreground1Source_Value is string Foreground1SourceTyped)
          {
            Foreground1Source = Foreground1SourceTyped;
          }
          else
          {
            Foreground1Source = __converter.ChangeType<string>(Foreground1Source_Value);
          }
        }
        else
        {
          Foreground1Source = null;
        }
      }

      if (true)
      {
        var Foreground2Source_Value = __store.GetPropertyObject("Foreground2Source");

        if (Foreground2Source_Value != null)
        {
          if (Foreground2Source_Value is string Foreground2SourceTyped)
          {
            Foreground2Source = Foreground2SourceTyped;
          }
          else
          {
            Foreground2Source = __converter.ChangeType<string>(Foreground2Source_Value);
          }
        }
        else
        {
          // After Foreground2Source is set or cleared, the instance is told through
          // IManuscriptPropertiesState that loading has finished, if it implements that interface.
          // The call sits inside the final block, so it runs once at the end of every load.
          Foreground2Source = null;
        }
        (this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
      }
    }
  }
}
#pragma warning restore CS0102, CS1591
