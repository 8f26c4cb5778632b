/*
 * Holds the settings of one bar chart formatting rule: its kind, its thresholds and condition, the
 * colors and font styles to apply, and the targets it covers. Each setting has a backing field and
 * a property whose setter passes that field by reference to UpdateProperty. Each setting also has
 * a string companion property marked IsSource, whose VariableTargets names the setting it drives.
 * The Manuscript attributes give each property a label and a declared default. The evaluators read
 * Condition, Minimum, Maximum and AverageType, together with the apply, color and style settings,
 * when they decide on and apply formatting.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
	[ManuscriptGenerator]
	public class FormatRuleProperties : OrderedChannelPropertiesBase
	{
		/// <summary>
		/// Backing fields. Their initializers give the starting state of a new instance, separately
		/// from the Default values declared on the properties' attributes.
		/// </summary>
		private RuleType       m_ruleType;
		private RangeSource    m_valueSource;
		private RangeValueType m_minimumType;
		private RangeValueType m_maximumType;
		private ValueCondition m_condition;
		private double         m_minimum;
		private double         m_maximum;
		/// <summary>
		/// A new rule has background formatting on and foreground formatting, bold and italic off,
		/// so with no further settings it changes only the background.
		/// </summary>
		private bool           m_applyToBackground = true;
		private GradientColor  m_background1       = GradientColor.Default;
		private GradientColor  m_background2       = GradientColor.Default;
		private bool           m_applyToForeground;
		private GradientColor  m_foreground1 = GradientColor.Default;
		private GradientColor  m_foreground2 = GradientColor.Default;
		private bool           m_isBold;
		private bool           m_isItalic;
		private bool           m_alwaysApplyRule = true;
		private RankType m_rankType;
		private bool     m_isRankPercent;
		private AverageType m_averageType;

		/// <summary>
		/// Companion strings, one for each setting, each holding the source bound to the matching
		/// property; they start null.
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
		/// Selects the kind of rule; None is the declared default.
		/// </summary>
		[ManuscriptProperty("Rule type", Default = RuleType.None)]
		public RuleType RuleType { get { return m_ruleType; } set { UpdateProperty(ref m_ruleType, value); } }

		/// <summary>
		/// Backed by m_valueSource despite the property name; its source companion is
		/// RangeSourceSource.
		/// </summary>
		[ManuscriptProperty("Value source", Default = RangeSource.SeriesSource)]
		public RangeSource RangeSource { get { return m_valueSource; } set { UpdateProperty(ref m_valueSource, value); } }
		
		[ManuscriptProperty("Minimum value type", Default = RangeValueType.Values)]
		public RangeValueType MinimumType { get { return m_minimumType; } set { UpdateProperty(ref m_minimumType, value); } }
		
		[ManuscriptProperty("Maximum value type", Default = RangeValueType.Values)]
		public RangeValueType MaximumType { get { return m_maximumType; } set { UpdateProperty(ref m_maximumType, value); } }
		
		/// <summary>
		/// ConditionRuleEvaluator switches on this value. With the declared default Between and
		/// both bounds at 0.0, only values equal to 0 match.
		/// </summary>
		[ManuscriptProperty("Condition", Default = ValueCondition.Between)]
		public ValueCondition Condition { get { return m_condition; } set { UpdateProperty(ref m_condition, value); } }
		
		/// <summary>
		/// The lower bound for Between and NotBetween, and the single threshold for Equal,
		/// NotEqual, Less, LessEqual, Greater and GreaterEqual.
		/// </summary>
		[ManuscriptProperty("Minimum", Default = 0.0)]
		public double Minimum { get { return m_minimum; } set { UpdateProperty(ref m_minimum, value); } }
	
		/// <summary>
		/// The upper bound, which ConditionRuleEvaluator reads only for Between and NotBetween.
		/// </summary>
		[ManuscriptProperty("Maximum", Default = 0.0)]
		public double Maximum { get { return m_maximum; } set { UpdateProperty(ref m_maximum, value); } }

		/// <summary>
		/// When true, each matching observation gets Background1 through the target's
		/// ApplyBackground.
		/// </summary>
		[ManuscriptProperty("Apply to background", Default = true)]
		public bool ApplyToBackground { get { return m_applyToBackground; } set { UpdateProperty(ref m_applyToBackground, value); } }

		/// <summary>
		/// Background1 is the color the evaluators pass to ApplyBackground for a matching
		/// observation.
		/// </summary>
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
		public GradientColor Background1 { get { return m_background1; } set { UpdateProperty(ref m_background1, value); } }
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
		public GradientColor Background2 { get { return m_background2; } set { UpdateProperty(ref m_background2, value); } }
		
		[ManuscriptProperty("Apply to foreground", Default = false)]
		public bool ApplyToForeground { get { return m_applyToForeground; } set { UpdateProperty(ref m_applyToForeground, value); } }

		/// <summary>
		/// Foreground1 is passed to ApplyForeground when ApplyToForeground is true.
		/// </summary>
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
		public GradientColor Foreground1 { get { return m_foreground1; } set { UpdateProperty(ref m_foreground1, value); } }
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
		public GradientColor Foreground2 { get { return m_foreground2; } set { UpdateProperty(ref m_foreground2, value); } }

		/// <summary>
		/// IsBold and IsItalic each add one style call per matching observation, independent of the
		/// color settings.
		/// </summary>
		[ManuscriptProperty("Is bold", Default = false)]
		public bool IsBold { get { return m_isBold; } set { UpdateProperty(ref m_isBold, value); } }
	
		[ManuscriptProperty("Is italic", Default = false)]
		public bool IsItalic { get { return m_isItalic; } set { UpdateProperty(ref m_isItalic, value); } }

		/// <summary>
		/// Starts true both in its field initializer and in its declared default.
		/// </summary>
		[ManuscriptProperty("Always apply rule", Default = true)]
		public bool AlwaysApplyRule { get { return m_alwaysApplyRule; } set { UpdateProperty(ref m_alwaysApplyRule, value);} }

		[ManuscriptProperty("Rank type", Default = RankType.Top)]
		public RankType RankType { get { return m_rankType; } set { UpdateProperty(ref m_rankType, value); } }
		[ManuscriptProperty("Rank in percent", Default = false)]
		public bool IsRankPercent { get { return m_isRankPercent; } set { UpdateProperty(ref m_isRankPercent, value); } }

		/// <summary>
		/// Chooses the comparison that AverageRuleEvaluator builds in Prepare. Above, the declared
		/// default, matches values strictly greater than the series mean.
		/// </summary>
		[ManuscriptProperty("Average type", Default = AverageType.Above)]
		public AverageType AverageType { get { return m_averageType; } set { UpdateProperty(ref m_averageType, value); } }
		
		/// <summary>
		/// Each source property names its target by a string in VariableTargets, so renaming a
		/// target property also requires changing that string.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "RuleType" })]
		public string RuleTypeSource { get { return m_ruleTypeSource; } set { UpdateProperty(ref m_ruleTypeSource, value); } }
		/// <summary>
		/// Targets RangeSource by its property name, not by its backing field m_valueSource.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "RangeSource" })]
		public string RangeSourceSource { get { return m_rangeSourceSource; } set { UpdateProperty(ref m_rangeSourceSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "MinimumType" })]
		public string MinimumTypeSource { get { return m_minimumTypeSource; } set { UpdateProperty(ref m_minimumTypeSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "MaximumType" })]
		public string MaximumTypeSource { get { return m_maximumTypeSource; } set { UpdateProperty(ref m_maximumTypeSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Condition" })]
		public string ConditionSource { get { return m_conditionSource; } set { UpdateProperty(ref m_conditionSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Minimum" })]
		public string MinimumSource { get { return m_minimumSource; } set { UpdateProperty(ref m_minimumSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Maximum" })]
		public string MaximumSource { get { return m_maximumSource; } set { UpdateProperty(ref m_maximumSource, value); } }
		
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "ApplyToBackground" })]
		public string ApplyToBackgroundSource { get { return m_applyToBackgroundSource; } set { UpdateProperty(ref m_applyToBackgroundSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Background1" })]
		public string Background1Source { get { return m_background1Source; } set { UpdateProperty(ref m_background1Source, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Background2" })]
		public string Background2Source { get { return m_background2Source; } set { UpdateProperty(ref m_background2Source, value); } }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "ApplyToForeground" })]
		public string ApplyToForegroundSource { get { return m_applyToForegroundSource; } set { UpdateProperty(ref m_applyToForegroundSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Foreground1" })]
		public string Foreground1Source { get { return m_foreground1Source; } set { UpdateProperty(ref m_foreground1Source, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Foreground2" })]
		public string Foreground2Source { get { return m_foreground2Source; } set { UpdateProperty(ref m_foreground2Source, value); } }
		
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "IsBold" })]
		public string IsBoldSource { get { return m_isBoldSource; } set { UpdateProperty(ref m_isBoldSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "IsItalic" })]
		public string IsItalicSource { get { return m_isItalicSource; } set { UpdateProperty(ref m_isItalicSource, value); } }
		
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AlwaysApplyRule" })]
		public string AlwaysApplyRuleSource { get { return m_alwaysApplyRuleSource; } set { UpdateProperty(ref m_alwaysApplyRuleSource, value);} }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "RankType" })]
		public string RankTypeSource { get { return m_rankTypeSource; } set { UpdateProperty(ref m_rankTypeSource, value); } }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "IsRankPercent" })]
		public string IsRankPercentSource { get { return m_isRankPercentSource; } set { UpdateProperty(ref m_isRankPercentSource, value); } }
		/// <summary>
		/// The nineteen source properties mirror the nineteen settings one to one.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AverageType" })]
		public string AverageTypeSource { get { return m_averageTypeSource; } set { UpdateProperty(ref m_averageTypeSource, value); } }

		/// <summary>
		/// Get-only, so the collection instance stays fixed for the rule's lifetime. Targets are
		/// added to and removed from it, and observers of the ObservableCollection see those
		/// changes.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<TargetProperties> Targets { get; } = new ObservableCollection<TargetProperties>();
	}
}
