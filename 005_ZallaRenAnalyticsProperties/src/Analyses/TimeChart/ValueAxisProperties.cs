/*
 * Holds the settings of a time chart's value axis and moves them between a key-value manuscript
 * store, named document variables and other instances. LoadRecordFromStoreGenerated sets
 * properties from a store. For each setting it uses the stored value, else an IPropertyDefault
 * default, else a fixed fallback. ApplyVariablesGenerated, registered by the static constructor,
 * rewrites store entries whose Source string names an existing variable. ApplyTo copies values,
 * Source strings and three nested objects onto another instance under an optional name filter.
 * Every manuscript setting has a companion Source string, and both store methods use literal
 * property names as keys.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{

	[ManuscriptGenerator]
	[CLSCompliant(false)]
	public partial class ValueAxisProperties : AxisProperties
	{
		/// <summary>
		/// Forwards two values to the AxisProperties constructor, whose meaning is defined there.
		/// Nothing else happens here, so every field starts at its initializer. The nested
		/// GridLines, MinorGridLines and AxisTitle objects begin as null, and only
		/// LoadRecordFromStoreGenerated, or ApplyTo writing onto a null target, fills them in.
		/// </summary>
		public ValueAxisProperties()
			: base(5, 5)
		{

		}

		#region Properties
		/// <summary>
		/// Has no initializer, so a new instance holds the enum's default value until a load runs.
		/// LoadRecordFromStoreGenerated sets ChartTitleMode.Automatic when the store has no entry
		/// and no IPropertyDefault default applies.
		/// </summary>
		private ChartTitleMode m_titleMode;
		/// <summary>
		/// Starts as an empty string, the same value as the attribute Default and the last fallback
		/// in LoadRecordFromStoreGenerated. Keep the three in step so that a new instance and one
		/// loaded from an empty store agree.
		/// </summary>
		private string m_customTitle = string.Empty;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Value axis title text", Default = "")]
		public string CustomTitle
		{
			get { return m_customTitle; }
			// Value settings are written through UpdateProperty from the base class, while each
			// companion Source string further down goes through SetProperty. A new setting should
			// use the same helper as its neighbours so it reacts to change the same way.
			set { UpdateProperty(ref m_customTitle, value); }
		}

		/// <summary>
		/// Presentation value without a ManuscriptProperty attribute. LoadRecordFromStoreGenerated
		/// never reads or resets it, and ApplyVariablesGenerated never writes it, so it keeps
		/// whatever was set at run time across a load. ApplyTo still copies it. Its field m_title
		/// is declared near the end of the properties region.
		/// </summary>
		[PresentationProperty]
		public string Title
		{
			get { return m_title; }
			set { UpdateProperty(ref m_title, value); }
		}

		/// <summary>
		/// Also a presentation value, and JsonIgnore keeps it out of System.Text.Json
		/// serialization. ApplyTo assigns the same object reference to the target, so source and
		/// target then share one context instance rather than holding separate copies.
		/// </summary>
		[PresentationProperty, JsonIgnore]
		public IExpressionContextData ExpressionContext
		{
			get { return m_expressionContext; }
			set { UpdateProperty(ref m_expressionContext, value); }
		}

		#region Scaling

		/// <summary>
		/// No initializer, so a new instance starts at the enum's default value, while the
		/// attribute Default and the load fallback are ChartScaleMode.Automatic. A variable bound
		/// through ScaleModeSource is converted to ChartScaleMode before it is written to the
		/// store.
		/// </summary>
		private ZallaRen.Common.Enums.ChartScaleMode m_scaleMode;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Value axis scale mode", Default = ZallaRen.Common.Enums.ChartScaleMode.Automatic)]
		public ZallaRen.Common.Enums.ChartScaleMode ScaleMode
		{
			get { return m_scaleMode; }
			set { UpdateProperty(ref m_scaleMode, value); }
		}

		/// <summary>
		/// The only boolean setting here that starts true. The attribute Default and the load
		/// fallback are also true, so loading from an empty store still leaves it on.
		/// </summary>
		private bool m_showScaleInTitle = true;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Show scale in title", Default = true)]
		public bool ShowScaleInTitle
		{
			get { return m_showScaleInTitle; }
			set { UpdateProperty(ref m_showScaleInTitle, value); }
		}

		private bool m_showScaleOnLabels;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Show scale on labels", Default = false)]
		public bool ShowScaleOnLabels
		{
			get { return m_showScaleOnLabels; }
			set { UpdateProperty(ref m_showScaleOnLabels, value); }
		}

		/// <summary>
		/// Two separate stored settings: a bool, and an IsReversed enum whose attribute Default and
		/// load fallback are IsReversed.Auto. Each has its own Source string and is loaded, copied
		/// and bound to variables on its own, and ActualIsReversed is held in a third field.
		/// m_isReversed2 has no initializer, so it starts at the enum's default value until a load.
		/// </summary>
		private bool m_isReversed;
		private ZallaRen.AnalyticsProperties.Analyses.IsReversed m_isReversed2;

		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Value axis title mode", Default = ChartTitleMode.Automatic)]
		public ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode TitleMode
		{
			get { return m_titleMode; }
			set { UpdateProperty(ref m_titleMode, value); }
		}

		/// <summary>
		/// Stored setting that can be bound to a variable through LabelPrefixSource. An
		/// IPropertyDefault default of null sets it to null, while the final load fallback sets
		/// empty text.
		/// </summary>
		private string m_labelPrefix = string.Empty;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Label prefix", Default = "")]
		public string LabelPrefix
		{
			get { return m_labelPrefix; }
			set { UpdateProperty(ref m_labelPrefix, value); }
		}

		private string m_labelSuffix = string.Empty;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Label suffix", Default = "")]
		public string LabelSuffix
		{
			get { return m_labelSuffix; }
			set { UpdateProperty(ref m_labelSuffix, value); }
		}

		/// <summary>
		/// Presentation value held next to LabelPrefix. It has no manuscript attribute, so a load
		/// leaves it as it is and only ApplyTo copies it. FormattedLabelSuffix below behaves the
		/// same way.
		/// </summary>
		private string m_formattedLabelPrefix = string.Empty;
		[PresentationProperty]
		public string FormattedLabelPrefix
		{
			get { return m_formattedLabelPrefix; }
			set { UpdateProperty(ref m_formattedLabelPrefix, value); }
		}

		private string m_formattedLabelSuffix = string.Empty;
		[PresentationProperty]
		public string FormattedLabelSuffix
		{
			get { return m_formattedLabelSuffix; }
			set { UpdateProperty(ref m_formattedLabelSuffix, value); }
		}

		/// <summary>
		/// Starts as Colors.Black. When the store has no entry and no IPropertyDefault default
		/// applies, the load fallback instead converts the text "Black" through the supplied
		/// converter. That path relies on the converter turning a colour name into a
		/// System.Windows.Media.Color.
		/// </summary>
		private System.Windows.Media.Color m_tickMarkColor = System.Windows.Media.Colors.Black;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Tick mark color", Default = "Black")]
		public System.Windows.Media.Color TickMarkColor
		{
			get { return m_tickMarkColor; }
			set { UpdateProperty(ref m_tickMarkColor, value); }
		}

		/// <summary>
		/// NaN is the starting value, the attribute Default and the load fallback, so an unset
		/// range start reads as NaN rather than zero. Readers test it with double.IsNaN, because
		/// NaN compares unequal to every value, itself included.
		/// </summary>
		private double m_displayRangeStart = Double.NaN;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Display range start", Default = Double.NaN)]
		public double DisplayRangeStart
		{
			get { return m_displayRangeStart; }
			// Passes DoubleExtension.IsEqualValue as the equality test, so that method decides
			// whether a new value counts as a change. With plain ==, a NaN written over the NaN
			// default would never compare equal. DisplayRangeEnd, StepLength and
			// LogarithmicScaleStep use the same test.
			set { UpdateProperty(ref m_displayRangeStart, value, DoubleExtension.IsEqualValue); }
		}

		private double m_displayRangeEnd = Double.NaN;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Display range end", Default = Double.NaN)]
		public double DisplayRangeEnd
		{
			get { return m_displayRangeEnd; }
			set { UpdateProperty(ref m_displayRangeEnd, value, DoubleExtension.IsEqualValue); }
		}

		/// <summary>
		/// NaN at start, in the attribute Default and in the load fallback, like the two range
		/// bounds, and compared on set with the same double test.
		/// </summary>
		private double m_stepLength = Double.NaN;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Step length", Default = Double.NaN)]
		public double StepLength
		{
			get { return m_stepLength; }
			set { UpdateProperty(ref m_stepLength, value, DoubleExtension.IsEqualValue); }
		}

		/// <summary>
		/// Starts at -1, which is also the attribute Default and the final load fallback, so the
		/// three must change together. A variable value of another type is converted to int before
		/// it reaches the store.
		/// </summary>
		private int m_decimals = -1;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Decimals", Default = -1)]
		public int Decimals
		{
			get { return m_decimals; }
			set { UpdateProperty(ref m_decimals, value); }
		}

		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Is reversed", Default = false)]
		public bool IsReversed
		{
			get { return m_isReversed; }
			set { UpdateProperty(ref m_isReversed, value); }
		}

		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Is reversed", Default = ZallaRen.AnalyticsProperties.Analyses.IsReversed.Auto)]
		public ZallaRen.AnalyticsProperties.Analyses.IsReversed IsReversed2
		{
			get { return m_isReversed2; }
			set { UpdateProperty(ref m_isReversed2, value); }
		}

		/// <summary>
		/// Presentation value with no manuscript attribute. It is not loaded, not bound to a
		/// variable and has no Source string, but ApplyTo copies it along with IsReversed and
		/// IsReversed2.
		/// </summary>
		private bool m_actualIsReversed;
		[PresentationProperty]
		public bool ActualIsReversed
		{
			get { return m_actualIsReversed; }
			set { UpdateProperty(ref m_actualIsReversed, value); }
		}

		/// <summary>
		/// Starts null. ApplyTo throws ArgumentException when the source's GridLines is null and
		/// the name passes the filter, and fills a null target through the record factory.
		/// LoadRecordFromStoreGenerated also creates it through the factory when it is null.
		/// MinorGridLines and AxisTitle follow the same rules.
		/// </summary>
		private MajorGridLinesProperties m_gridLines;
		/// <summary>
		/// Marks GridLines as nested. The store keeps its settings as a sub-store under the key
		/// "GridLines", which ApplyVariablesGenerated and LoadRecordFromStoreGenerated both read by
		/// that literal name.
		/// </summary>
		[ManuscriptNestedProperty]
		public MajorGridLinesProperties GridLines
		{
			get { return m_gridLines; }
			set { UpdateProperty(ref m_gridLines, value); }
		}

		private MinorGridLinesProperties m_minorGridLines;
		[ManuscriptNestedProperty]
		public MinorGridLinesProperties MinorGridLines
		{
			get { return m_minorGridLines; }
			set { UpdateProperty(ref m_minorGridLines, value); }
		}

		private bool m_showMinorTickMarks;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Show minor tick marks", Default = false)]
		public bool ShowMinorTickMarks
		{
			get { return m_showMinorTickMarks; }
			set { UpdateProperty(ref m_showMinorTickMarks, value); }
		}

		/// <summary>
		/// Starts at 5, matching the attribute Default and the load fallback. A variable bound
		/// through MinorTickMarkDivisionsSource is converted to int before it is stored.
		/// </summary>
		private int m_minorTickMarkDivisions = 5;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Minor tick mark divisions", Default = 5)]
		public int MinorTickMarkDivisions
		{
			get { return m_minorTickMarkDivisions; }
			set { UpdateProperty(ref m_minorTickMarkDivisions, value); }
		}

		/// <summary>
		/// Stored on its own with default false. CanUseLogarithmicScale is a separate read-only
		/// value computed from Grading, and this flag is loaded, copied and bound independently of
		/// it.
		/// </summary>
		private bool m_useLogarithmicScale;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Logarithmic scale", Default = false)]
		public bool UseLogarithmicScale
		{
			get { return m_useLogarithmicScale; }
			set { UpdateProperty(ref m_useLogarithmicScale, value); }
		}

		/// <summary>
		/// NaN at start, as attribute Default and as load fallback, and compared with
		/// DoubleExtension.IsEqualValue on set like the other double settings.
		/// </summary>
		private double m_logarithmicScaleStep = double.NaN;
		/// <summary>
		/// NOTE! May be stored to a manuscript property of format type 'Variable', in which case getting data must go via the getter!
		/// </summary>
		[ManuscriptProperty("Logarithmic scale step", Default = double.NaN)]
		public double LogarithmicScaleStep
		{
			get { return m_logarithmicScaleStep; }
			set { UpdateProperty(ref m_logarithmicScaleStep, value, DoubleExtension.IsEqualValue); }
		}

		/// <summary>
		/// Third nested object, stored under the key "AxisTitle". It is created through the record
		/// factory when absent, as with the two grid line objects.
		/// </summary>
		private AxisTitleProperties m_axisTitle;
		[ManuscriptNestedProperty]
		public AxisTitleProperties AxisTitle
		{
			get { return m_axisTitle; }
			set { UpdateProperty(ref m_axisTitle, value); }
		}

		/// <summary>
		/// Backing fields for Title and ExpressionContext. Neither has an initializer, so both
		/// start null, and nothing in the load path sets them.
		/// </summary>
		private string m_title;
		private IExpressionContextData m_expressionContext;
		/// <summary>
		/// CommunityToolkit.Mvvm turns this field into the public Grading property with change
		/// notification. NotifyPropertyChangedFor makes each change also announce
		/// CanUseLogarithmicScale, which is computed from Grading. The property: target puts
		/// ManuscriptProperty on the Grading property, so it is stored under the key "Grading" like
		/// the hand-written settings and has its own GradingSource.
		/// </summary>
		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(CanUseLogarithmicScale))]
		[property: ManuscriptProperty("Grading", Default = "")]
		private string grading = string.Empty;

		/// <summary>
		/// The toolkit exposes this field as ActualGradings with change notification, marked as a
		/// presentation value. It starts null and is never loaded from the store. ApplyTo gives the
		/// target the same list reference.
		/// </summary>
		[ObservableProperty]
		[property: PresentationProperty]
		private IReadOnlyList<ZallaRen.Common.Enums.Grading> actualGradings;

		#endregion

		/// <summary>
		/// True when Grading is null, empty or exactly "None", compared by ordinal, case-sensitive
		/// ==. For example, "" and "None" give true, while "none" or any other non-empty text gives
		/// false. The change notification on Grading also covers this property, so bindings refresh
		/// when Grading changes.
		/// </summary>
		public bool CanUseLogarithmicScale => String.IsNullOrEmpty(Grading) || Grading == "None";
		#endregion

		/// <summary>
		/// Runs at most once, before the first instance is created or a static member is used. It
		/// registers ApplyVariablesGenerated with ManuscriptUtilities for this type, which is how
		/// the variable step becomes reachable through ManuscriptUtilities.
		/// </summary>
		static ValueAxisProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<ValueAxisProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Copies this instance's settings onto target. The base class copies its own part first.
		/// Then, if target is also a ValueAxisProperties, each value, each Source string and each
		/// nested object is copied when filter is null or returns true for this instance and that
		/// property name. Nested objects are merged into the target's existing ones rather than
		/// replaced.
		/// </summary>
		public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			// A null target throws before anything is copied, so that failure leaves the target
			// untouched.
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			// Base settings are copied before the type check. A target of another
			// FontPropertiesBase type still receives them, and the method then returns.
			base.ApplyTo(target, recordFactory, filter);
			if (!(target is ValueAxisProperties other))
			{
				return;
			}

			// Local test shared by every step below. With no filter everything is copied;
			// otherwise filter(this, name) decides per property. For example, a filter that
			// returns true only for "Decimals" copies Decimals and nothing else from this class,
			// nested objects included.
			bool Include(string propertyName) => filter == null || filter(this, propertyName);

			// Values are copied through the public setters, so the target's own change handling
			// runs for each assignment. Strings, lists and ExpressionContext are assigned by
			// reference.
			if (Include(nameof(CustomTitle))) other.CustomTitle = CustomTitle;
			if (Include(nameof(Title))) other.Title = Title;
			if (Include(nameof(ExpressionContext))) other.ExpressionContext = ExpressionContext;
			if (Include(nameof(ScaleMode))) other.ScaleMode = ScaleMode;
			if (Include(nameof(ShowScaleInTitle))) other.ShowScaleInTitle = ShowScaleInTitle;
			if (Include(nameof(ShowScaleOnLabels))) other.ShowScaleOnLabels = ShowScaleOnLabels;
			if (Include(nameof(TitleMode))) other.TitleMode = TitleMode;
			if (Include(nameof(LabelPrefix))) other.LabelPrefix = LabelPrefix;
			if (Include(nameof(LabelSuffix))) other.LabelSuffix = LabelSuffix;
			if (Include(nameof(FormattedLabelPrefix))) other.FormattedLabelPrefix = FormattedLabelPrefix;
			if (Include(nameof(FormattedLabelSuffix))) other.FormattedLabelSuffix = FormattedLabelSuffix;
			if (Include(nameof(TickMarkColor))) other.TickMarkColor = TickMarkColor;
			if (Include(nameof(DisplayRangeStart))) other.DisplayRangeStart = DisplayRangeStart;
			if (Include(nameof(DisplayRangeEnd))) other.DisplayRangeEnd = DisplayRangeEnd;
			if (Include(nameof(StepLength))) other.StepLength = StepLength;
			if (Include(nameof(Decimals))) other.Decimals = Decimals;
			if (Include(nameof(IsReversed))) other.IsReversed = this.IsReversed;
			if (Include(nameof(IsReversed2))) other.IsReversed2 = IsReversed2;
			if (Include(nameof(ActualIsReversed))) other.ActualIsReversed = ActualIsReversed;
			if (Include(nameof(ShowMinorTickMarks))) other.ShowMinorTickMarks = ShowMinorTickMarks;
			if (Include(nameof(MinorTickMarkDivisions))) other.MinorTickMarkDivisions = MinorTickMarkDivisions;
			if (Include(nameof(UseLogarithmicScale))) other.UseLogarithmicScale = UseLogarithmicScale;
			if (Include(nameof(LogarithmicScaleStep))) other.LogarithmicScaleStep = LogarithmicScaleStep;
			if (Include(nameof(Grading))) other.Grading = Grading;
			if (Include(nameof(ActualGradings))) other.ActualGradings = ActualGradings;
			// The Source strings are copied after all values, so the target keeps each setting's
			// variable binding and not only its current value.
			if (Include(nameof(CustomTitleSource))) other.CustomTitleSource = CustomTitleSource;
			if (Include(nameof(ScaleModeSource))) other.ScaleModeSource = ScaleModeSource;
			if (Include(nameof(ShowScaleInTitleSource))) other.ShowScaleInTitleSource = ShowScaleInTitleSource;
			if (Include(nameof(ShowScaleOnLabelsSource))) other.ShowScaleOnLabelsSource = ShowScaleOnLabelsSource;
			if (Include(nameof(TitleModeSource))) other.TitleModeSource = TitleModeSource;
			if (Include(nameof(LabelPrefixSource))) other.LabelPrefixSource = LabelPrefixSource;
			if (Include(nameof(LabelSuffixSource))) other.LabelSuffixSource = LabelSuffixSource;
			if (Include(nameof(TickMarkColorSource))) other.TickMarkColorSource = TickMarkColorSource;
			if (Include(nameof(DisplayRangeStartSource))) other.DisplayRangeStartSource = DisplayRangeStartSource;
			if (Include(nameof(DisplayRangeEndSource))) other.DisplayRangeEndSource = DisplayRangeEndSource;
			if (Include(nameof(StepLengthSource))) other.StepLengthSource = StepLengthSource;
			if (Include(nameof(DecimalsSource))) other.DecimalsSource = DecimalsSource;
			if (Include(nameof(IsReversedSource))) other.IsReversedSource = IsReversedSource;
			if (Include(nameof(IsReversed2Source))) other.IsReversed2Source = IsReversed2Source;
			if (Include(nameof(ShowMinorTickMarksSource))) other.ShowMinorTickMarksSource = ShowMinorTickMarksSource;
			if (Include(nameof(MinorTickMarkDivisionsSource))) other.MinorTickMarkDivisionsSource = MinorTickMarkDivisionsSource;
			if (Include(nameof(UseLogarithmicScaleSource))) other.UseLogarithmicScaleSource = UseLogarithmicScaleSource;
			if (Include(nameof(LogarithmicScaleStepSource))) other.LogarithmicScaleStepSource = LogarithmicScaleStepSource;
			if (Include(nameof(GradingSource))) other.GradingSource = GradingSource;

			// Nested objects are handled last. Their property name must pass the filter, and the
			// same filter is also handed to ManuscriptUtilities.ApplyProperties2 for the nested
			// copy.
			if (Include(nameof(GridLines)))
			{
				// The source must hold the nested object. A null one throws ArgumentException, and
				// every value and Source string copied above stays on the target.
				var sourceGridLines = GridLines ?? throw new ArgumentException("Nested property 'GridLines' in source must not be null.");
				var targetGridLines = other.GridLines;
				// When the target has no nested object yet, the record factory makes one from the
				// type, the property name and the source object. If the factory returns null, a
				// new instance from the parameterless constructor is used. It is assigned to the
				// target before the copy, so the copy lands in the object the target holds.
				if (targetGridLines == null)
				{
					targetGridLines = (MajorGridLinesProperties)recordFactory.Create(typeof(MajorGridLinesProperties), "GridLines", sourceGridLines) ?? Activator.CreateInstance<MajorGridLinesProperties>();
					other.GridLines = targetGridLines;
				}
				// Copies the nested settings from the source object into the target's object,
				// passing the same record factory and filter.
				ManuscriptUtilities.ApplyProperties2(sourceGridLines, targetGridLines, recordFactory, filter);
			}

			if (Include(nameof(MinorGridLines)))
			{
				// Same steps as GridLines, for MinorGridLines with MinorGridLinesProperties. The
				// name given to the factory is "MinorGridLines".
				var sourceMinorGridLines = MinorGridLines ?? throw new ArgumentException("Nested property 'MinorGridLines' in source must not be null.");
				var targetMinorGridLines = other.MinorGridLines;
				if (targetMinorGridLines == null)
				{
					targetMinorGridLines = (MinorGridLinesProperties)recordFactory.Create(typeof(MinorGridLinesProperties), "MinorGridLines", sourceMinorGridLines) ?? Activator.CreateInstance<MinorGridLinesProperties>();
					other.MinorGridLines = targetMinorGridLines;
				}
				ManuscriptUtilities.ApplyProperties2(sourceMinorGridLines, targetMinorGridLines, recordFactory, filter);
			}

			if (Include(nameof(AxisTitle)))
			{
				// Same steps for AxisTitle. A null source AxisTitle throws after both grid line
				// objects have already been copied.
				var sourceAxisTitle = AxisTitle ?? throw new ArgumentException("Nested property 'AxisTitle' in source must not be null.");
				var targetAxisTitle = other.AxisTitle;
				if (targetAxisTitle == null)
				{
					targetAxisTitle = (AxisTitleProperties)recordFactory.Create(typeof(AxisTitleProperties), "AxisTitle", sourceAxisTitle) ?? Activator.CreateInstance<AxisTitleProperties>();
					other.AxisTitle = targetAxisTitle;
				}
				ManuscriptUtilities.ApplyProperties2(sourceAxisTitle, targetAxisTitle, recordFactory, filter);
			}
		}

		#region ManuscriptProperties object Generated Code
		/// <summary>
		/// Rewrites entries in a manuscript store from document variables, working on the store
		/// rather than on an instance's properties. The variable bindings of AxisProperties come
		/// first, then the three nested sub-stores, then each setting of this class whose Source
		/// text starts with the Variable\ prefix.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			// Applies the variable bindings declared for AxisProperties to the same store before
			// those of this class.
			ManuscriptUtilities.ApplyVariables(typeof(AxisProperties), __store, __variables, __converter);

			ManuscriptPropertiesBase GridLinesStore;
			// If the store holds a GridLines sub-store, its variables are applied using the
			// MajorGridLinesProperties declarations. The resulting sub-store is written back under
			// the same key so that the parent store carries the changes. With no sub-store,
			// nothing happens for GridLines.
			if (__store.TryGetNestedProperty("GridLines", out GridLinesStore))
			{
				GridLinesStore.ApplyVariables(typeof(MajorGridLinesProperties), __variables, __converter);
				__store.StoreProperty("GridLines", GridLinesStore.ManuscriptPropertyStore);
			}

			ManuscriptPropertiesBase MinorGridLinesStore;
			// Same treatment for the MinorGridLines sub-store, using the MinorGridLinesProperties
			// declarations and writing the result back under "MinorGridLines".
			if (__store.TryGetNestedProperty("MinorGridLines", out MinorGridLinesStore))
			{
				MinorGridLinesStore.ApplyVariables(typeof(MinorGridLinesProperties), __variables, __converter);
				__store.StoreProperty("MinorGridLines", MinorGridLinesStore.ManuscriptPropertyStore);
			}

			ManuscriptPropertiesBase AxisTitleStore;
			// Same treatment for the AxisTitle sub-store, using the AxisTitleProperties
			// declarations and writing the result back under "AxisTitle".
			if (__store.TryGetNestedProperty("AxisTitle", out AxisTitleStore))
			{
				AxisTitleStore.ApplyVariables(typeof(AxisTitleProperties), __variables, __converter);
				__store.StoreProperty("AxisTitle", AxisTitleStore.ManuscriptPropertyStore);
			}

			// Reads the Source text with no converter. Only text that begins with Variable\
			// (ordinal, case-sensitive) counts as a binding; null or any other text leaves the
			// stored CustomTitle untouched.
			var CustomTitleSource_Value = __store.GetProperty<string>("CustomTitleSource", (ZallaRen.Common.IConverter)null);
			if (CustomTitleSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				// The whole Source text, prefix included, is the dictionary key. For example, a
				// CustomTitleSource of Variable\Heading looks up the key Variable\Heading. When
				// that key is absent, CustomTitleSource is cleared to null and the stored
				// CustomTitle keeps its earlier value.
				if (!__variables.TryGetValue(CustomTitleSource_Value, out var CustomTitleManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("CustomTitleSource", null);
				}
				else
				{
					// Asks the variable for its value as the target type. A null result stores
					// nothing, so CustomTitle keeps its earlier stored value while
					// CustomTitleSource stays set.
					var CustomTitleValue = CustomTitleManuscriptVariable.ValueFromField(typeof(string), null);
					if (CustomTitleValue != null)
					{
						// A value of another type goes through the supplied converter; a value
						// already of the right type is stored as it is. If ChangeType throws,
						// nothing here catches it, and the settings after this one are not
						// processed.
						if (!(CustomTitleValue is string))
						{
							CustomTitleValue = __converter.ChangeType(typeof(string), CustomTitleValue);
						}

						// Written under the property's own name, replacing any stored CustomTitle,
						// while CustomTitleSource stays as it was.
						__store.StoreProperty("CustomTitle", CustomTitleValue);
					}
				}
			}

			var ScaleModeSource_Value = __store.GetProperty<string>("ScaleModeSource", (ZallaRen.Common.IConverter)null);
			if (ScaleModeSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(ScaleModeSource_Value, out var ScaleModeManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("ScaleModeSource", null);
				}
				else
				{
					// Same steps for ScaleMode. A variable value that is not already a
					// ChartScaleMode is passed to the converter with that target type.
					var ScaleModeValue = ScaleModeManuscriptVariable.ValueFromField(typeof(ZallaRen.Common.Enums.ChartScaleMode), null);
					if (ScaleModeValue != null)
					{
						if (!(ScaleModeValue is ZallaRen.Common.Enums.ChartScaleMode))
						{
							ScaleModeValue = __converter.ChangeType(typeof(ZallaRen.Common.Enums.ChartScaleMode), ScaleModeValue);
						}

						__store.StoreProperty("ScaleMode", ScaleModeValue);
					}
				}
			}

			// Each remaining setting repeats the pattern above with its own Source key, target key
			// and type. It reads the Source text, checks the Variable\ prefix, looks up the
			// variable or clears the Source, then converts and stores a non-null value.
			var ShowScaleInTitleSource_Value = __store.GetProperty<string>("ShowScaleInTitleSource", (ZallaRen.Common.IConverter)null);
			if (ShowScaleInTitleSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(ShowScaleInTitleSource_Value, out var ShowScaleInTitleManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("ShowScaleInTitleSource", null);
				}
				else
				{
					var ShowScaleInTitleValue = ShowScaleInTitleManuscriptVariable.ValueFromField(typeof(bool), null);
					if (ShowScaleInTitleValue != null)
					{
						if (!(ShowScaleInTitleValue is bool))
						{
							ShowScaleInTitleValue = __converter.ChangeType(typeof(bool), ShowScaleInTitleValue);
						}

						__store.StoreProperty("ShowScaleInTitle", ShowScaleInTitleValue);
					}
				}
			}

			var ShowScaleOnLabelsSource_Value = __store.GetProperty<string>("ShowScaleOnLabelsSource", (ZallaRen.Common.IConverter)null);
			if (ShowScaleOnLabelsSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(ShowScaleOnLabelsSource_Value, out var ShowScaleOnLabelsManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("ShowScaleOnLabelsSource", null);
				}
				else
				{
					var ShowScaleOnLabelsValue = ShowScaleOnLabelsManuscriptVariable.ValueFromField(typeof(bool), null);
					if (ShowScaleOnLabelsValue != null)
					{
						if (!(ShowScaleOnLabelsValue is bool))
						{
							ShowScaleOnLabelsValue = __converter.ChangeType(typeof(bool), ShowScaleOnLabelsValue);
						}

						__store.StoreProperty("ShowScaleOnLabels", ShowScaleOnLabelsValue);
					}
				}
			}

			var TitleModeSource_Value = __store.GetProperty<string>("TitleModeSource", (ZallaRen.Common.IConverter)null);
			if (TitleModeSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(TitleModeSource_Value, out var TitleModeManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("TitleModeSource", null);
				}
				else
				{
					var TitleModeValue = TitleModeManuscriptVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode), null);
					if (TitleModeValue != null)
					{
						if (!(TitleModeValue is ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode))
						{
							TitleModeValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode), TitleModeValue);
						}

						__store.StoreProperty("TitleMode", TitleModeValue);
					}
				}
			}

			var LabelPrefixSource_Value = __store.GetProperty<string>("LabelPrefixSource", (ZallaRen.Common.IConverter)null);
			if (LabelPrefixSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(LabelPrefixSource_Value, out var LabelPrefixManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("LabelPrefixSource", null);
				}
				else
				{
					var LabelPrefixValue = LabelPrefixManuscriptVariable.ValueFromField(typeof(string), null);
					if (LabelPrefixValue != null)
					{
						if (!(LabelPrefixValue is string))
						{
							LabelPrefixValue = __converter.ChangeType(typeof(string), LabelPrefixValue);
						}

						__store.StoreProperty("LabelPrefix", LabelPrefixValue);
					}
				}
			}

			var LabelSuffixSource_Value = __store.GetProperty<string>("LabelSuffixSource", (ZallaRen.Common.IConverter)null);
			if (LabelSuffixSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(LabelSuffixSource_Value, out var LabelSuffixManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("LabelSuffixSource", null);
				}
				else
				{
					var LabelSuffixValue = LabelSuffixManuscriptVariable.ValueFromField(typeof(string), null);
					if (LabelSuffixValue != null)
					{
						if (!(LabelSuffixValue is string))
						{
							LabelSuffixValue = __converter.ChangeType(typeof(string), LabelSuffixValue);
						}

						__store.StoreProperty("LabelSuffix", LabelSuffixValue);
					}
				}
			}

			var TickMarkColorSource_Value = __store.GetProperty<string>("TickMarkColorSource", (ZallaRen.Common.IConverter)null);
			if (TickMarkColorSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(TickMarkColorSource_Value, out var TickMarkColorManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("TickMarkColorSource", null);
				}
				else
				{
					// For TickMarkColor the target type is System.Windows.Media.Color, so a
					// variable value that is not already a Color goes through the converter.
					var TickMarkColorValue = TickMarkColorManuscriptVariable.ValueFromField(typeof(System.Windows.Media.Color), null);
					if (TickMarkColorValue != null)
					{
						if (!(TickMarkColorValue is System.Windows.Media.Color))
						{
							TickMarkColorValue = __converter.ChangeType(typeof(System.Windows.Media.Color), TickMarkColorValue);
						}

						__store.StoreProperty("TickMarkColor", TickMarkColorValue);
					}
				}
			}

			var DisplayRangeStartSource_Value = __store.GetProperty<string>("DisplayRangeStartSource", (ZallaRen.Common.IConverter)null);
			if (DisplayRangeStartSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(DisplayRangeStartSource_Value, out var DisplayRangeStartManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("DisplayRangeStartSource", null);
				}
				else
				{
					// Double settings follow the same steps. Any non-null variable value replaces
					// the stored one, including a boxed NaN.
					var DisplayRangeStartValue = DisplayRangeStartManuscriptVariable.ValueFromField(typeof(double), null);
					if (DisplayRangeStartValue != null)
					{
						if (!(DisplayRangeStartValue is double))
						{
							DisplayRangeStartValue = __converter.ChangeType(typeof(double), DisplayRangeStartValue);
						}

						__store.StoreProperty("DisplayRangeStart", DisplayRangeStartValue);
					}
				}
			}

			var DisplayRangeEndSource_Value = __store.GetProperty<string>("DisplayRangeEndSource", (ZallaRen.Common.IConverter)null);
			if (DisplayRangeEndSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(DisplayRangeEndSource_Value, out var DisplayRangeEndManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("DisplayRangeEndSource", null);
				}
				else
				{
					var DisplayRangeEndValue = DisplayRangeEndManuscriptVariable.ValueFromField(typeof(double), null);
					if (DisplayRangeEndValue != null)
					{
						if (!(DisplayRangeEndValue is double))
						{
							DisplayRangeEndValue = __converter.ChangeType(typeof(double), DisplayRangeEndValue);
						}

						__store.StoreProperty("DisplayRangeEnd", DisplayRangeEndValue);
					}
				}
			}

			var StepLengthSource_Value = __store.GetProperty<string>("StepLengthSource", (ZallaRen.Common.IConverter)null);
			if (StepLengthSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(StepLengthSource_Value, out var StepLengthManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("StepLengthSource", null);
				}
				else
				{
					var StepLengthValue = StepLengthManuscriptVariable.ValueFromField(typeof(double), null);
					if (StepLengthValue != null)
					{
						if (!(StepLengthValue is double))
						{
							StepLengthValue = __converter.ChangeType(typeof(double), StepLengthValue);
						}

						__store.StoreProperty("StepLength", StepLengthValue);
					}
				}
			}

			var DecimalsSource_Value = __store.GetProperty<string>("DecimalsSource", (ZallaRen.Common.IConverter)null);
			if (DecimalsSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(DecimalsSource_Value, out var DecimalsManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("DecimalsSource", null);
				}
				else
				{
					// Decimals is stored as int. A value of any other type, a double included,
					// goes through the converter rather than a cast.
					var DecimalsValue = DecimalsManuscriptVariable.ValueFromField(typeof(int), null);
					if (DecimalsValue != null)
					{
						if (!(DecimalsValue is int))
						{
							DecimalsValue = __converter.ChangeType(typeof(int), DecimalsValue);
						}

						__store.StoreProperty("Decimals", DecimalsValue);
					}
				}
			}

			var IsReversedSource_Value = __store.GetProperty<string>("IsReversedSource", (ZallaRen.Common.IConverter)null);
			if (IsReversedSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(IsReversedSource_Value, out var IsReversedManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("IsReversedSource", null);
				}
				else
				{
					var IsReversedValue = IsReversedManuscriptVariable.ValueFromField(typeof(bool), null);
					if (IsReversedValue != null)
					{
						if (!(IsReversedValue is bool))
						{
							IsReversedValue = __converter.ChangeType(typeof(bool), IsReversedValue);
						}

						__store.StoreProperty("IsReversed", IsReversedValue);
					}
				}
			}

			var IsReversed2Source_Value = __store.GetProperty<string>("IsReversed2Source", (ZallaRen.Common.IConverter)null);
			if (IsReversed2Source_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(IsReversed2Source_Value, out var IsReversed2ManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("IsReversed2Source", null);
				}
				else
				{
					// IsReversed2 has its own Source key, separate from IsReversedSource, so the
					// bool setting and the enum setting can be bound to different variables.
					var IsReversed2Value = IsReversed2ManuscriptVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.IsReversed), null);
					if (IsReversed2Value != null)
					{
						if (!(IsReversed2Value is ZallaRen.AnalyticsProperties.Analyses.IsReversed))
						{
							IsReversed2Value = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.IsReversed), IsReversed2Value);
						}

						__store.StoreProperty("IsReversed2", IsReversed2Value);
					}
				}
			}

			var ShowMinorTickMarksSource_Value = __store.GetProperty<string>("ShowMinorTickMarksSource", (ZallaRen.Common.IConverter)null);
			if (ShowMinorTickMarksSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(ShowMinorTickMarksSource_Value, out var ShowMinorTickMarksManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("ShowMinorTickMarksSource", null);
				}
				else
				{
					var ShowMinorTickMarksValue = ShowMinorTickMarksManuscriptVariable.ValueFromField(typeof(bool), null);
					if (ShowMinorTickMarksValue != null)
					{
						if (!(ShowMinorTickMarksValue is bool))
						{
							ShowMinorTickMarksValue = __converter.ChangeType(typeof(bool), ShowMinorTickMarksValue);
						}

						__store.StoreProperty("ShowMinorTickMarks", ShowMinorTickMarksValue);
					}
				}
			}

			var MinorTickMarkDivisionsSource_Value = __store.GetProperty<string>("MinorTickMarkDivisionsSource", (ZallaRen.Common.IConverter)null);
			if (MinorTickMarkDivisionsSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(MinorTickMarkDivisionsSource_Value, out var MinorTickMarkDivisionsManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("MinorTickMarkDivisionsSource", null);
				}
				else
				{
					var MinorTickMarkDivisionsValue = MinorTickMarkDivisionsManuscriptVariable.ValueFromField(typeof(int), null);
					if (MinorTickMarkDivisionsValue != null)
					{
						if (!(MinorTickMarkDivisionsValue is int))
						{
							MinorTickMarkDivisionsValue = __converter.ChangeType(typeof(int), MinorTickMarkDivisionsValue);
						}

						__store.StoreProperty("MinorTickMarkDivisions", MinorTickMarkDivisionsValue);
					}
				}
			}

			var UseLogarithmicScaleSource_Value = __store.GetProperty<string>("UseLogarithmicScaleSource", (ZallaRen.Common.IConverter)null);
			if (UseLogarithmicScaleSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(UseLogarithmicScaleSource_Value, out var UseLogarithmicScaleManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("UseLogarithmicScaleSource", null);
				}
				else
				{
					var UseLogarithmicScaleValue = UseLogarithmicScaleManuscriptVariable.ValueFromField(typeof(bool), null);
					if (UseLogarithmicScaleValue != null)
					{
						if (!(UseLogarithmicScaleValue is bool))
						{
							UseLogarithmicScaleValue = __converter.ChangeType(typeof(bool), UseLogarithmicScaleValue);
						}

						__store.StoreProperty("UseLogarithmicScale", UseLogarithmicScaleValue);
					}
				}
			}

			var LogarithmicScaleStepSource_Value = __store.GetProperty<string>("LogarithmicScaleStepSource", (ZallaRen.Common.IConverter)null);
			if (LogarithmicScaleStepSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(LogarithmicScaleStepSource_Value, out var LogarithmicScaleStepManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("LogarithmicScaleStepSource", null);
				}
				else
				{
					var LogarithmicScaleStepValue = LogarithmicScaleStepManuscriptVariable.ValueFromField(typeof(double), null);
					if (LogarithmicScaleStepValue != null)
					{
						if (!(LogarithmicScaleStepValue is double))
						{
							LogarithmicScaleStepValue = __converter.ChangeType(typeof(double), LogarithmicScaleStepValue);
						}

						__store.StoreProperty("LogarithmicScaleStep", LogarithmicScaleStepValue);
					}
				}
			}

			// Grading is handled last. This method writes the store only, not the Grading
			// property, so no change notification for Grading or CanUseLogarithmicScale is raised
			// here.
			var GradingSource_Value = __store.GetProperty<string>("GradingSource", (ZallaRen.Common.IConverter)null);
			if (GradingSource_Value?.StartsWith("Variable\\", System.StringComparison.Ordinal) == true)
			{
				if (!__variables.TryGetValue(GradingSource_Value, out var GradingManuscriptVariable))
				{
					// The specified variable doesn't exist, so reset the source value
					__store.StoreProperty("GradingSource", null);
				}
				else
				{
					var GradingValue = GradingManuscriptVariable.ValueFromField(typeof(string), null);
					if (GradingValue != null)
					{
						if (!(GradingValue is string))
						{
							GradingValue = __converter.ChangeType(typeof(string), GradingValue);
						}

						__store.StoreProperty("Grading", GradingValue);
					}
				}
			}
		}
		/// <summary>
		/// Sets this instance's properties from a store. The base part loads first. Each setting of
		/// this class then takes the stored value, converted if its type differs, or else an
		/// IPropertyDefault default, or else a fixed fallback. After that the three nested objects
		/// are loaded or created and the Source strings are set. DoneSettingPropertiesFromSet is
		/// called last, when the instance implements IManuscriptPropertiesState.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
		{
			// Base settings are set first, so everything the base loads is in place before any
			// setting of this class is assigned.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			// A stored string is taken as it is, checked with as. Any other stored type goes
			// through the converter to string.
			var CustomTitleObject = __store.GetPropertyObject("CustomTitle");
			if (CustomTitleObject != null)
			{
				var CustomTitle_v = CustomTitleObject as string;
				if (CustomTitle_v != null)
				{
					this.CustomTitle = CustomTitle_v;
				}
				else this.CustomTitle = (string)__converter.ChangeType<string>(CustomTitleObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("CustomTitle"))
			{
				// Used only when the store has no CustomTitle entry and the instance implements
				// IPropertyDefault with a default for that name. Unlike the final fallback, a null
				// default sets CustomTitle to null rather than to empty text.
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("CustomTitle");
				var defaultValue_v = defaultValue as string;
				if (defaultValue_v != null)
				{
					this.CustomTitle = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.CustomTitle = (string)__converter.ChangeType<string>(defaultValue);
				}
				else this.CustomTitle = null;
			}
			else
			{
				// Last resort when neither the store nor IPropertyDefault supplies a value;
				// matches the field initializer.
				this.CustomTitle = "";
			}
			var ScaleModeObject = __store.GetPropertyObject("ScaleMode");
			if (ScaleModeObject != null)
			{
				if (ScaleModeObject is ZallaRen.Common.Enums.ChartScaleMode)
				{
					ZallaRen.Common.Enums.ChartScaleMode ScaleMode_v = (ZallaRen.Common.Enums.ChartScaleMode)ScaleModeObject;
					this.ScaleMode = ScaleMode_v;
				}
				else this.ScaleMode = (ZallaRen.Common.Enums.ChartScaleMode)__converter.ChangeType<ZallaRen.Common.Enums.ChartScaleMode>(ScaleModeObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("ScaleMode"))
			{
				// For value-type settings, a null default from IPropertyDefault sets nothing, so
				// ScaleMode keeps its current value. Only string settings are set to null in that
				// case.
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("ScaleMode");
				if (defaultValue is ZallaRen.Common.Enums.ChartScaleMode)
				{
					ZallaRen.Common.Enums.ChartScaleMode defaultValue_v = (ZallaRen.Common.Enums.ChartScaleMode)defaultValue;
					this.ScaleMode = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.ScaleMode = (ZallaRen.Common.Enums.ChartScaleMode)__converter.ChangeType<ZallaRen.Common.Enums.ChartScaleMode>(defaultValue);
				}
			}
			else
			{
				// Fallback matching the attribute Default. A fresh instance that loads from an
				// empty store therefore moves from the enum's default value to Automatic.
				this.ScaleMode = ZallaRen.Common.Enums.ChartScaleMode.Automatic;
			}
			var ShowScaleInTitleObject = __store.GetPropertyObject("ShowScaleInTitle");
			if (ShowScaleInTitleObject != null)
			{
				if (ShowScaleInTitleObject is bool)
				{
					bool ShowScaleInTitle_v = (bool)ShowScaleInTitleObject;
					this.ShowScaleInTitle = ShowScaleInTitle_v;
				}
				else this.ShowScaleInTitle = (bool)__converter.ChangeType<bool>(ShowScaleInTitleObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("ShowScaleInTitle"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("ShowScaleInTitle");
				if (defaultValue is bool)
				{
					bool defaultValue_v = (bool)defaultValue;
					this.ShowScaleInTitle = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.ShowScaleInTitle = (bool)__converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				// Fallback true matches the field initializer; every other boolean setting falls
				// back to false.
				this.ShowScaleInTitle = true;
			}
			var ShowScaleOnLabelsObject = __store.GetPropertyObject("ShowScaleOnLabels");
			if (ShowScaleOnLabelsObject != null)
			{
				if (ShowScaleOnLabelsObject is bool)
				{
					bool ShowScaleOnLabels_v = (bool)ShowScaleOnLabelsObject;
					this.ShowScaleOnLabels = ShowScaleOnLabels_v;
				}
				else this.ShowScaleOnLabels = (bool)__converter.ChangeType<bool>(ShowScaleOnLabelsObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("ShowScaleOnLabels"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("ShowScaleOnLabels");
				if (defaultValue is bool)
				{
					bool defaultValue_v = (bool)defaultValue;
					this.ShowScaleOnLabels = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.ShowScaleOnLabels = (bool)__converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				this.ShowScaleOnLabels = false;
			}
			var TitleModeObject = __store.GetPropertyObject("TitleMode");
			if (TitleModeObject != null)
			{
				if (TitleModeObject is ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode)
				{
					ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode TitleMode_v = (ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode)TitleModeObject;
					this.TitleMode = TitleMode_v;
				}
				else this.TitleMode = (ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode)__converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(TitleModeObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("TitleMode"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("TitleMode");
				if (defaultValue is ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode)
				{
					ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode defaultValue_v = (ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode)defaultValue;
					this.TitleMode = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.TitleMode = (ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode)__converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(defaultValue);
				}
			}
			else
			{
				this.TitleMode = ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode.Automatic;
			}
			// LabelPrefix and LabelSuffix follow the CustomTitle string rules: a null
			// IPropertyDefault default sets null, and the final fallback sets empty text.
			var LabelPrefixObject = __store.GetPropertyObject("LabelPrefix");
			if (LabelPrefixObject != null)
			{
				var LabelPrefix_v = LabelPrefixObject as string;
				if (LabelPrefix_v != null)
				{
					this.LabelPrefix = LabelPrefix_v;
				}
				else this.LabelPrefix = (string)__converter.ChangeType<string>(LabelPrefixObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("LabelPrefix"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("LabelPrefix");
				var defaultValue_v = defaultValue as string;
				if (defaultValue_v != null)
				{
					this.LabelPrefix = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.LabelPrefix = (string)__converter.ChangeType<string>(defaultValue);
				}
				else this.LabelPrefix = null;
			}
			else
			{
				this.LabelPrefix = "";
			}
			var LabelSuffixObject = __store.GetPropertyObject("LabelSuffix");
			if (LabelSuffixObject != null)
			{
				var LabelSuffix_v = LabelSuffixObject as string;
				if (LabelSuffix_v != null)
				{
					this.LabelSuffix = LabelSuffix_v;
				}
				else this.LabelSuffix = (string)__converter.ChangeType<string>(LabelSuffixObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("LabelSuffix"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("LabelSuffix");
				var defaultValue_v = defaultValue as string;
				if (defaultValue_v != null)
				{
					this.LabelSuffix = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.LabelSuffix = (string)__converter.ChangeType<string>(defaultValue);
				}
				else this.LabelSuffix = null;
			}
			else
			{
				this.LabelSuffix = "";
			}
			var TickMarkColorObject = __store.GetPropertyObject("TickMarkColor");
			if (TickMarkColorObject != null)
			{
				if (TickMarkColorObject is System.Windows.Media.Color)
				{
					System.Windows.Media.Color TickMarkColor_v = (System.Windows.Media.Color)TickMarkColorObject;
					this.TickMarkColor = TickMarkColor_v;
				}
				else this.TickMarkColor = (System.Windows.Media.Color)__converter.ChangeType<System.Windows.Media.Color>(TickMarkColorObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("TickMarkColor"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("TickMarkColor");
				if (defaultValue is System.Windows.Media.Color)
				{
					System.Windows.Media.Color defaultValue_v = (System.Windows.Media.Color)defaultValue;
					this.TickMarkColor = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.TickMarkColor = (System.Windows.Media.Color)__converter.ChangeType<System.Windows.Media.Color>(defaultValue);
				}
			}
			else
			{
				// Unlike the other fallbacks, this one converts the text "Black" through the
				// converter each time it is reached instead of using Colors.Black.
				this.TickMarkColor = (System.Windows.Media.Color)__converter.ChangeType<System.Windows.Media.Color>("Black");
			}
			var DisplayRangeStartObject = __store.GetPropertyObject("DisplayRangeStart");
			if (DisplayRangeStartObject != null)
			{
				// A boxed double is used as it is. A boxed int or float does not match is double,
				// so it goes through the converter instead of an unboxing cast that would throw.
				if (DisplayRangeStartObject is double)
				{
					double DisplayRangeStart_v = (double)DisplayRangeStartObject;
					this.DisplayRangeStart = DisplayRangeStart_v;
				}
				else this.DisplayRangeStart = (double)__converter.ChangeType<double>(DisplayRangeStartObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("DisplayRangeStart"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("DisplayRangeStart");
				if (defaultValue is double)
				{
					double defaultValue_v = (double)defaultValue;
					this.DisplayRangeStart = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.DisplayRangeStart = (double)__converter.ChangeType<double>(defaultValue);
				}
			}
			else
			{
				// The NaN fallback, shared with the range end, step length and logarithmic step,
				// keeps an unset value distinct from zero.
				this.DisplayRangeStart = double.NaN;
			}
			var DisplayRangeEndObject = __store.GetPropertyObject("DisplayRangeEnd");
			if (DisplayRangeEndObject != null)
			{
				if (DisplayRangeEndObject is double)
				{
					double DisplayRangeEnd_v = (double)DisplayRangeEndObject;
					this.DisplayRangeEnd = DisplayRangeEnd_v;
				}
				else this.DisplayRangeEnd = (double)__converter.ChangeType<double>(DisplayRangeEndObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("DisplayRangeEnd"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("DisplayRangeEnd");
				if (defaultValue is double)
				{
					double defaultValue_v = (double)defaultValue;
					this.DisplayRangeEnd = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.DisplayRangeEnd = (double)__converter.ChangeType<double>(defaultValue);
				}
			}
			else
			{
				this.DisplayRangeEnd = double.NaN;
			}
			var StepLengthObject = __store.GetPropertyObject("StepLength");
			if (StepLengthObject != null)
			{
				if (StepLengthObject is double)
				{
					double StepLength_v = (double)StepLengthObject;
					this.StepLength = StepLength_v;
				}
				else this.StepLength = (double)__converter.ChangeType<double>(StepLengthObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("StepLength"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("StepLength");
				if (defaultValue is double)
				{
					double defaultValue_v = (double)defaultValue;
					this.StepLength = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.StepLength = (double)__converter.ChangeType<double>(defaultValue);
				}
			}
			else
			{
				this.StepLength = double.NaN;
			}
			// A stored long or double is not a boxed int, and casting it straight to int would
			// throw InvalidCastException, so such values go through the converter.
			var DecimalsObject = __store.GetPropertyObject("Decimals");
			if (DecimalsObject != null)
			{
				if (DecimalsObject is int)
				{
					int Decimals_v = (int)DecimalsObject;
					this.Decimals = Decimals_v;
				}
				else this.Decimals = (int)__converter.ChangeType<int>(DecimalsObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Decimals"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("Decimals");
				if (defaultValue is int)
				{
					int defaultValue_v = (int)defaultValue;
					this.Decimals = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.Decimals = (int)__converter.ChangeType<int>(defaultValue);
				}
			}
			else
			{
				// Fallback -1 matches the field initializer and the attribute Default.
				this.Decimals = -1;
			}
			var IsReversedObject = __store.GetPropertyObject("IsReversed");
			if (IsReversedObject != null)
			{
				if (IsReversedObject is bool)
				{
					bool IsReversed_v = (bool)IsReversedObject;
					this.IsReversed = IsReversed_v;
				}
				else this.IsReversed = (bool)__converter.ChangeType<bool>(IsReversedObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("IsReversed"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("IsReversed");
				if (defaultValue is bool)
				{
					bool defaultValue_v = (bool)defaultValue;
					this.IsReversed = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.IsReversed = (bool)__converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				this.IsReversed = false;
			}
			// Falls back to IsReversed.Auto, the attribute Default, although the field itself
			// starts at the enum's default value before any load.
			var IsReversed2Object = __store.GetPropertyObject("IsReversed2");
			if (IsReversed2Object != null)
			{
				if (IsReversed2Object is ZallaRen.AnalyticsProperties.Analyses.IsReversed)
				{
					ZallaRen.AnalyticsProperties.Analyses.IsReversed IsReversed2_v = (ZallaRen.AnalyticsProperties.Analyses.IsReversed)IsReversed2Object;
					this.IsReversed2 = IsReversed2_v;
				}
				else this.IsReversed2 = (ZallaRen.AnalyticsProperties.Analyses.IsReversed)__converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.IsReversed>(IsReversed2Object);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("IsReversed2"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("IsReversed2");
				if (defaultValue is ZallaRen.AnalyticsProperties.Analyses.IsReversed)
				{
					ZallaRen.AnalyticsProperties.Analyses.IsReversed defaultValue_v = (ZallaRen.AnalyticsProperties.Analyses.IsReversed)defaultValue;
					this.IsReversed2 = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.IsReversed2 = (ZallaRen.AnalyticsProperties.Analyses.IsReversed)__converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.IsReversed>(defaultValue);
				}
			}
			else
			{
				this.IsReversed2 = ZallaRen.AnalyticsProperties.Analyses.IsReversed.Auto;
			}
			var ShowMinorTickMarksObject = __store.GetPropertyObject("ShowMinorTickMarks");
			if (ShowMinorTickMarksObject != null)
			{
				if (ShowMinorTickMarksObject is bool)
				{
					bool ShowMinorTickMarks_v = (bool)ShowMinorTickMarksObject;
					this.ShowMinorTickMarks = ShowMinorTickMarks_v;
				}
				else this.ShowMinorTickMarks = (bool)__converter.ChangeType<bool>(ShowMinorTickMarksObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("ShowMinorTickMarks"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("ShowMinorTickMarks");
				if (defaultValue is bool)
				{
					bool defaultValue_v = (bool)defaultValue;
					this.ShowMinorTickMarks = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.ShowMinorTickMarks = (bool)__converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				this.ShowMinorTickMarks = false;
			}
			var MinorTickMarkDivisionsObject = __store.GetPropertyObject("MinorTickMarkDivisions");
			if (MinorTickMarkDivisionsObject != null)
			{
				if (MinorTickMarkDivisionsObject is int)
				{
					int MinorTickMarkDivisions_v = (int)MinorTickMarkDivisionsObject;
					this.MinorTickMarkDivisions = MinorTickMarkDivisions_v;
				}
				else this.MinorTickMarkDivisions = (int)__converter.ChangeType<int>(MinorTickMarkDivisionsObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("MinorTickMarkDivisions"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("MinorTickMarkDivisions");
				if (defaultValue is int)
				{
					int defaultValue_v = (int)defaultValue;
					this.MinorTickMarkDivisions = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.MinorTickMarkDivisions = (int)__converter.ChangeType<int>(defaultValue);
				}
			}
			else
			{
				// Fallback 5 matches the field initializer and the attribute Default.
				this.MinorTickMarkDivisions = 5;
			}
			var UseLogarithmicScaleObject = __store.GetPropertyObject("UseLogarithmicScale");
			if (UseLogarithmicScaleObject != null)
			{
				if (UseLogarithmicScaleObject is bool)
				{
					bool UseLogarithmicScale_v = (bool)UseLogarithmicScaleObject;
					this.UseLogarithmicScale = UseLogarithmicScale_v;
				}
				else this.UseLogarithmicScale = (bool)__converter.ChangeType<bool>(UseLogarithmicScaleObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseLogarithmicScale"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("UseLogarithmicScale");
				if (defaultValue is bool)
				{
					bool defaultValue_v = (bool)defaultValue;
					this.UseLogarithmicScale = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.UseLogarithmicScale = (bool)__converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				this.UseLogarithmicScale = false;
			}
			var LogarithmicScaleStepObject = __store.GetPropertyObject("LogarithmicScaleStep");
			if (LogarithmicScaleStepObject != null)
			{
				if (LogarithmicScaleStepObject is double)
				{
					double LogarithmicScaleStep_v = (double)LogarithmicScaleStepObject;
					this.LogarithmicScaleStep = LogarithmicScaleStep_v;
				}
				else this.LogarithmicScaleStep = (double)__converter.ChangeType<double>(LogarithmicScaleStepObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("LogarithmicScaleStep"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("LogarithmicScaleStep");
				if (defaultValue is double)
				{
					double defaultValue_v = (double)defaultValue;
					this.LogarithmicScaleStep = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.LogarithmicScaleStep = (double)__converter.ChangeType<double>(defaultValue);
				}
			}
			else
			{
				this.LogarithmicScaleStep = double.NaN;
			}
			// Grading is set through the toolkit property. Each assignment here that changes the
			// value also raises the change notification for CanUseLogarithmicScale.
			var GradingObject = __store.GetPropertyObject("Grading");
			if (GradingObject != null)
			{
				var Grading_v = GradingObject as string;
				if (Grading_v != null)
				{
					this.Grading = Grading_v;
				}
				else this.Grading = (string)__converter.ChangeType<string>(GradingObject);
			}
			else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Grading"))
			{
				var defaultValue = ((IPropertyDefault)this).GetDefaultValue("Grading");
				var defaultValue_v = defaultValue as string;
				if (defaultValue_v != null)
				{
					this.Grading = defaultValue_v;
				}
				else if (defaultValue != null)
				{
					this.Grading = (string)__converter.ChangeType<string>(defaultValue);
				}
				else this.Grading = null;
			}
			else
			{
				// The empty-text fallback makes CanUseLogarithmicScale true.
				this.Grading = "";
			}

			// The nested settings are expected as an ImmutableSearchTree. An absent entry, or one
			// of another type, yields null here, and an empty tree is used below, so the nested
			// object is still passed through LoadRecord.
			var GridLinesStore = __store.GetPropertyObject("GridLines") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
			var GridLinesValue = GridLines;
			// An existing GridLines object is loaded in place through an AnalysisChannelProperties
			// view named "GridLines", so the object reference on this instance does not change.
			if (GridLinesValue != null)
			{
				new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GridLines", GridLinesStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(GridLinesValue, __converter, __factory);
			}
			else
			{
				// With no existing object, the factory is asked for one using the same view. Only
				// a MajorGridLinesProperties result is kept, so a null or different result leaves
				// GridLines null.
				var __substorage = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GridLines", GridLinesStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				if (__factory.Create(typeof(MajorGridLinesProperties), "GridLines", __substorage) is MajorGridLinesProperties
                    __value)
				{
					// The new object is filled before it is assigned, so the GridLines property
					// never exposes an object that has not been loaded.
					__substorage.LoadRecord(__value, __converter, __factory);
					GridLines = __value;
				}
			}

			// MinorGridLines follows the same steps under the key "MinorGridLines" with
			// MinorGridLinesProperties.
			var MinorGridLinesStore = __store.GetPropertyObject("MinorGridLines") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
			var MinorGridLinesValue = MinorGridLines;
			if (MinorGridLinesValue != null)
			{
				new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("MinorGridLines", MinorGridLinesStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(MinorGridLinesValue, __converter, __factory);
			}
			else
			{
				var __substorage = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("MinorGridLines", MinorGridLinesStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				if (__factory.Create(typeof(MinorGridLinesProperties), "MinorGridLines", __substorage) is MinorGridLinesProperties
                    __value)
				{
					__substorage.LoadRecord(__value, __converter, __factory);
					MinorGridLines = __value;
				}
			}

			// AxisTitle follows the same steps under the key "AxisTitle" with AxisTitleProperties.
			var AxisTitleStore = __store.GetPropertyObject("AxisTitle") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
			var AxisTitleValue = AxisTitle;
			if (AxisTitleValue != null)
			{
				new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("AxisTitle", AxisTitleStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(AxisTitleValue, __converter, __factory);
			}
			else
			{
				var __substorage = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("AxisTitle", AxisTitleStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				if (__factory.Create(typeof(AxisTitleProperties), "AxisTitle", __substorage) is AxisTitleProperties
                    __value)
				{
					__substorage.LoadRecord(__value, __converter, __factory);
					AxisTitle = __value;
				}
			}

			// Source strings have no default step. An absent entry sets null, which removes any
			// binding this instance held before the load. A stored value that is not a string goes
			// through the converter.
			var CustomTitleSourceObject = __store.GetPropertyObject("CustomTitleSource");
			if (CustomTitleSourceObject != null)
			{
				var CustomTitleSource_v = CustomTitleSourceObject as string;
				if (CustomTitleSource_v != null)
				{
					this.CustomTitleSource = CustomTitleSource_v;
				}
				else this.CustomTitleSource = (string)__converter.ChangeType<string>(CustomTitleSourceObject);
			}
			else
			{
				this.CustomTitleSource = null;
			}
			var ScaleModeSourceObject = __store.GetPropertyObject("ScaleModeSource");
			if (ScaleModeSourceObject != null)
			{
				var ScaleModeSource_v = ScaleModeSourceObject as string;
				if (ScaleModeSource_v != null)
				{
					this.ScaleModeSource = ScaleModeSource_v;
				}
				else this.ScaleModeSource = (string)__converter.ChangeType<string>(ScaleModeSourceObject);
			}
			else
			{
				this.ScaleModeSource = null;
			}
			var ShowScaleInTitleSourceObject = __store.GetPropertyObject("ShowScaleInTitleSource");
			if (ShowScaleInTitleSourceObject != null)
			{
				var ShowScaleInTitleSource_v = ShowScaleInTitleSourceObject as string;
				if (ShowScaleInTitleSource_v != null)
				{
					this.ShowScaleInTitleSource = ShowScaleInTitleSource_v;
				}
				else this.ShowScaleInTitleSource = (string)__converter.ChangeType<string>(ShowScaleInTitleSourceObject);
			}
			else
			{
				this.ShowScaleInTitleSource = null;
			}
			var ShowScaleOnLabelsSourceObject = __store.GetPropertyObject("ShowScaleOnLabelsSource");
			if (ShowScaleOnLabelsSourceObject != null)
			{
				var ShowScaleOnLabelsSource_v = ShowScaleOnLabelsSourceObject as string;
				if (ShowScaleOnLabelsSource_v != null)
				{
					this.ShowScaleOnLabelsSource = ShowScaleOnLabelsSource_v;
				}
				else this.ShowScaleOnLabelsSource = (string)__converter.ChangeType<string>(ShowScaleOnLabelsSourceObject);
			}
			else
			{
				this.ShowScaleOnLabelsSource = null;
			}
			var TitleModeSourceObject = __store.GetPropertyObject("TitleModeSource");
			if (TitleModeSourceObject != null)
			{
				var TitleModeSource_v = TitleModeSourceObject as string;
				if (TitleModeSource_v != null)
				{
					this.TitleModeSource = TitleModeSource_v;
				}
				else this.TitleModeSource = (string)__converter.ChangeType<string>(TitleModeSourceObject);
			}
			else
			{
				this.TitleModeSource = null;
			}
			var LabelPrefixSourceObject = __store.GetPropertyObject("LabelPrefixSource");
			if (LabelPrefixSourceObject != null)
			{
				var LabelPrefixSource_v = LabelPrefixSourceObject as string;
				if (LabelPrefixSource_v != null)
				{
					this.LabelPrefixSource = LabelPrefixSource_v;
				}
				else this.LabelPrefixSource = (string)__converter.ChangeType<string>(LabelPrefixSourceObject);
			}
			else
			{
				this.LabelPrefixSource = null;
			}
			var LabelSuffixSourceObject = __store.GetPropertyObject("LabelSuffixSource");
			if (LabelSuffixSourceObject != null)
			{
				var LabelSuffixSource_v = LabelSuffixSourceObject as string;
				if (LabelSuffixSource_v != null)
				{
					this.LabelSuffixSource = LabelSuffixSource_v;
				}
				else this.LabelSuffixSource = (string)__converter.ChangeType<string>(LabelSuffixSourceObject);
			}
			else
			{
				this.LabelSuffixSource = null;
			}
			var TickMarkColorSourceObject = __store.GetPropertyObject("TickMarkColorSource");
			if (TickMarkColorSourceObject != null)
			{
				var TickMarkColorSource_v = TickMarkColorSourceObject as string;
				if (TickMarkColorSource_v != null)
				{
					this.TickMarkColorSource = TickMarkColorSource_v;
				}
				else this.TickMarkColorSource = (string)__converter.ChangeType<string>(TickMarkColorSourceObject);
			}
			else
			{
				this.TickMarkColorSource = null;
			}
			var DisplayRangeStartSourceObject = __store.GetPropertyObject("DisplayRangeStartSource");
			if (DisplayRangeStartSourceObject != null)
			{
				var DisplayRangeStartSource_v = DisplayRangeStartSourceObject as string;
				if (DisplayRangeStartSource_v != null)
				{
					this.DisplayRangeStartSource = DisplayRangeStartSource_v;
				}
				else this.DisplayRangeStartSource = (string)__converter.ChangeType<string>(DisplayRangeStartSourceObject);
			}
			else
			{
				this.DisplayRangeStartSource = null;
			}
			var DisplayRangeEndSourceObject = __store.GetPropertyObject("DisplayRangeEndSource");
			if (DisplayRangeEndSourceObject != null)
			{
				var DisplayRangeEndSource_v = DisplayRangeEndSourceObject as string;
				if (DisplayRangeEndSource_v != null)
				{
					this.DisplayRangeEndSource = DisplayRangeEndSource_v;
				}
				else this.DisplayRangeEndSource = (string)__converter.ChangeType<string>(DisplayRangeEndSourceObject);
			}
			else
			{
				this.DisplayRangeEndSource = null;
			}
			var StepLengthSourceObject = __store.GetPropertyObject("StepLengthSource");
			if (StepLengthSourceObject != null)
			{
				var StepLengthSource_v = StepLengthSourceObject as string;
				if (StepLengthSource_v != null)
				{
					this.StepLengthSource = StepLengthSource_v;
				}
				else this.StepLengthSource = (string)__converter.ChangeType<string>(StepLengthSourceObject);
			}
			else
			{
				this.StepLengthSource = null;
			}
			var DecimalsSourceObject = __store.GetPropertyObject("DecimalsSource");
			if (DecimalsSourceObject != null)
			{
				var DecimalsSource_v = DecimalsSourceObject as string;
				if (DecimalsSource_v != null)
				{
					this.DecimalsSource = DecimalsSource_v;
				}
				else this.DecimalsSource = (string)__converter.ChangeType<string>(DecimalsSourceObject);
			}
			else
			{
				this.DecimalsSource = null;
			}
			var IsReversedSourceObject = __store.GetPropertyObject("IsReversedSource");
			if (IsReversedSourceObject != null)
			{
				var IsReversedSource_v = IsReversedSourceObject as string;
				if (IsReversedSource_v != null)
				{
					this.IsReversedSource = IsReversedSource_v;
				}
				else this.IsReversedSource = (string)__converter.ChangeType<string>(IsReversedSourceObject);
			}
			else
			{
				this.IsReversedSource = null;
			}
			var IsReversed2SourceObject = __store.GetPropertyObject("IsReversed2Source");
			if (IsReversed2SourceObject != null)
			{
				var IsReversed2Source_v = IsReversed2SourceObject as string;
				if (IsReversed2Source_v != null)
				{
					this.IsReversed2Source = IsReversed2Source_v;
				}
				else this.IsReversed2Source = (string)__converter.ChangeType<string>(IsReversed2SourceObject);
			}
			else
			{
				this.IsReversed2Source = null;
			}
			var ShowMinorTickMarksSourceObject = __store.GetPropertyObject("ShowMinorTickMarksSource");
			if (ShowMinorTickMarksSourceObject != null)
			{
				var ShowMinorTickMarksSource_v = ShowMinorTickMarksSourceObject as string;
				if (ShowMinorTickMarksSource_v != null)
				{
					this.ShowMinorTickMarksSource = ShowMinorTickMarksSource_v;
				}
				else this.ShowMinorTickMarksSource = (string)__converter.ChangeType<string>(ShowMinorTickMarksSourceObject);
			}
			else
			{
				this.ShowMinorTickMarksSource = null;
			}
			var MinorTickMarkDivisionsSourceObject = __store.GetPropertyObject("MinorTickMarkDivisionsSource");
			if (MinorTickMarkDivisionsSourceObject != null)
			{
				var MinorTickMarkDivisionsSource_v = MinorTickMarkDivisionsSourceObject as string;
				if (MinorTickMarkDivisionsSource_v != null)
				{
					this.MinorTickMarkDivisionsSource = MinorTickMarkDivisionsSource_v;
				}
				else this.MinorTickMarkDivisionsSource = (string)__converter.ChangeType<string>(MinorTickMarkDivisionsSourceObject);
			}
			else
			{
				this.MinorTickMarkDivisionsSource = null;
			}
			var UseLogarithmicScaleSourceObject = __store.GetPropertyObject("UseLogarithmicScaleSource");
			if (UseLogarithmicScaleSourceObject != null)
			{
				var UseLogarithmicScaleSource_v = UseLogarithmicScaleSourceObject as string;
				if (UseLogarithmicScaleSource_v != null)
				{
					this.UseLogarithmicScaleSource = UseLogarithmicScaleSource_v;
				}
				else this.UseLogarithmicScaleSource = (string)__converter.ChangeType<string>(UseLogarithmicScaleSourceObject);
			}
			else
			{
				this.UseLogarithmicScaleSource = null;
			}
			var LogarithmicScaleStepSourceObject = __store.GetPropertyObject("LogarithmicScaleStepSource");
			if (LogarithmicScaleStepSourceObject != null)
			{
				var LogarithmicScaleStepSource_v = LogarithmicScaleStepSourceObject as string;
				if (LogarithmicScaleStepSource_v != null)
				{
					this.LogarithmicScaleStepSource = LogarithmicScaleStepSource_v;
				}
				else this.LogarithmicScaleStepSource = (string)__converter.ChangeType<string>(LogarithmicScaleStepSourceObject);
			}
			else
			{
				this.LogarithmicScaleStepSource = null;
			}
			// GradingSource is the last property set. After it, the instance is told that setting
			// from the store is done, if it implements IManuscriptPropertiesState.
			var __gradingSource = __store.GetPropertyObject("GradingSource");
			if (__gradingSource != null)
			{
				var GradingSource_v = __gradingSource as string;
				if (GradingSource_v != null)
				{
					this.GradingSource = GradingSource_v;
				}
				else this.GradingSource = (string)__converter.ChangeType<string>(__gradingSource);
			}
			else
			{
				this.GradingSource = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
		/// <summary>
		/// The attribute flags this string as a source, and VariableTargets names the setting it
		/// feeds, here CustomTitle. ApplyVariablesGenerated and LoadRecordFromStoreGenerated read
		/// it under the literal key "CustomTitleSource", so renaming either property means changing
		/// those strings too.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "CustomTitle" })]
		public string CustomTitleSource
		{
			get { return m_customTitleSource; }
			// Written through SetProperty rather than UpdateProperty; null means the setting is
			// not bound to a variable.
			set { SetProperty(ref m_customTitleSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ScaleMode" })]
		public string ScaleModeSource
		{
			get { return m_scaleModeSource; }
			set { SetProperty(ref m_scaleModeSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ShowScaleInTitle" })]
		public string ShowScaleInTitleSource
		{
			get { return m_showScaleInTitleSource; }
			set { SetProperty(ref m_showScaleInTitleSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ShowScaleOnLabels" })]
		public string ShowScaleOnLabelsSource
		{
			get { return m_showScaleOnLabelsSource; }
			set { SetProperty(ref m_showScaleOnLabelsSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "TitleMode" })]
		public string TitleModeSource
		{
			get { return m_titleModeSource; }
			set { SetProperty(ref m_titleModeSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LabelPrefix" })]
		public string LabelPrefixSource
		{
			get { return m_labelPrefixSource; }
			set { SetProperty(ref m_labelPrefixSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LabelSuffix" })]
		public string LabelSuffixSource
		{
			get { return m_labelSuffixSource; }
			set { SetProperty(ref m_labelSuffixSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "TickMarkColor" })]
		public string TickMarkColorSource
		{
			get { return m_tickMarkColorSource; }
			set { SetProperty(ref m_tickMarkColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DisplayRangeStart" })]
		public string DisplayRangeStartSource
		{
			get { return m_displayRangeStartSource; }
			set { SetProperty(ref m_displayRangeStartSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DisplayRangeEnd" })]
		public string DisplayRangeEndSource
		{
			get { return m_displayRangeEndSource; }
			set { SetProperty(ref m_displayRangeEndSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "StepLength" })]
		public string StepLengthSource
		{
			get { return m_stepLengthSource; }
			set { SetProperty(ref m_stepLengthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Decimals" })]
		public string DecimalsSource
		{
			get { return m_decimalsSource; }
			set { SetProperty(ref m_decimalsSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "IsReversed" })]
		public string IsReversedSource
		{
			get { return m_isReversedSource; }
			set { SetProperty(ref m_isReversedSource, value); }
		}

		/// <summary>
		/// Binding for the enum setting IsReversed2, kept apart from IsReversedSource, which binds
		/// the bool IsReversed.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "IsReversed2" })]
		public string IsReversed2Source
		{
			get { return m_isReversed2Source; }
			set { SetProperty(ref m_isReversed2Source, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ShowMinorTickMarks" })]
		public string ShowMinorTickMarksSource
		{
			get { return m_showMinorTickMarksSource; }
			set { SetProperty(ref m_showMinorTickMarksSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MinorTickMarkDivisions" })]
		public string MinorTickMarkDivisionsSource
		{
			get { return m_minorTickMarkDivisionsSource; }
			set { SetProperty(ref m_minorTickMarkDivisionsSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseLogarithmicScale" })]
		public string UseLogarithmicScaleSource
		{
			get { return m_useLogarithmicScaleSource; }
			set { SetProperty(ref m_useLogarithmicScaleSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LogarithmicScaleStep" })]
		public string LogarithmicScaleStepSource
		{
			get { return m_logarithmicScaleStepSource; }
			set { SetProperty(ref m_logarithmicScaleStepSource, value); }
		}

		/// <summary>
		/// Binding for Grading. A bound variable's text replaces the stored Grading in
		/// ApplyVariablesGenerated and so, once loaded, decides CanUseLogarithmicScale.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Grading" })]
		public string GradingSource
		{
			get { return m_gradingSource; }
			set { SetProperty(ref m_gradingSource, value); }
		}

		/// <summary>
		/// Backing fields of the Source strings. None has an initializer, so a new instance starts
		/// with every setting unbound until a load or ApplyTo sets them.
		/// </summary>
		private string m_customTitleSource;
		private string m_scaleModeSource;
		private string m_showScaleInTitleSource;
		private string m_showScaleOnLabelsSource;
		private string m_titleModeSource;
		private string m_labelPrefixSource;
		private string m_labelSuffixSource;
		private string m_tickMarkColorSource;
		private string m_displayRangeStartSource;
		private string m_displayRangeEndSource;
		private string m_stepLengthSource;
		private string m_decimalsSource;
		private string m_isReversedSource;
		private string m_isReversed2Source;
		private string m_showMinorTickMarksSource;
		private string m_minorTickMarkDivisionsSource;
		private string m_useLogarithmicScaleSource;
		private string m_logarithmicScaleStepSource;
		private string m_gradingSource;
		#endregion

	}
}
