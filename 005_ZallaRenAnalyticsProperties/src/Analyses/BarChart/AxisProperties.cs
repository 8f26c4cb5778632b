/*
 * Holds the formatting settings of one bar-chart axis on top of the shared axis template settings.
 * These are editable values such as value range, step length, decimals, reversal, logarithmic
 * scale, scale mode and grading; flags for custom location, grid lines and tick marks; and
 * presentation values such as the actual range, actual reversal and actual gradings. Ten of the
 * editable values each have a companion string property that can name a document variable.
 * ApplyVariablesGenerated, registered in the static constructor, resolves those names against a
 * variable dictionary and writes each variable's value into the store under the target property's
 * name. LoadRecordFromStoreGenerated reads the editable values and source strings from the store
 * into the properties, and ApplyTo copies values from one instance to another, optionally
 * filtered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;

// ReSharper disable once CheckNamespace

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
	/// <summary>
	/// This class contains the properties for formatting an axis of a bar chart.
	/// </summary>
	[ManuscriptGenerator]
	[CLSCompliant(false)]
	public class AxisProperties : AxisTemplateProperties
	{
		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public AxisProperties()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="font">Font</param>
		/// <param name="majorGridLines">Grid lines properties of major ticks.</param>
		/// <param name="minorGridLines">Grid lines properties of minor ticks.</param>
		protected AxisProperties(FontProperties font, GridLineProperties majorGridLines, GridLineProperties minorGridLines) 
			: base(font, majorGridLines, minorGridLines)
		{
		}

		#endregion

		#region Presentation Properties

		/// <summary>
		/// Indicates if the axis has user-defined value range setting.
		/// </summary>
		[PresentationProperty]
		public bool HasUserDefinedValueRange
		{
			// Presentation value: LoadRecordFromStoreGenerated never reads it and it has no
			// variable source, so it changes only through this setter or through ApplyTo copying
			// it from another instance.
			get { return m_hasUserDefinedValueRange; }
			set { UpdateProperty(ref m_hasUserDefinedValueRange, value); }
		}
		/// <summary>
		/// Starts false on a new instance, since nothing in this class initializes it.
		/// </summary>
		private bool m_hasUserDefinedValueRange;

		/// <summary>
		/// Actual minimum value of the property <see cref="ValueRangeMinimum"/>.
		/// </summary>
		[PresentationProperty]
		public double ActualValueRangeMinimum
		{
			// Kept apart from ValueRangeMinimum, whose default is NaN; this field has no
			// initializer and starts at 0 on a new instance.
			get { return m_actualValueRangeMinimum; }
			set
			{
				// Calls UpdateProperty without the DoubleExtension.IsEqualValue comparison that
				// the ValueRangeMinimum setter passes, so it relies on the overload without an
				// explicit equality test.
				UpdateProperty(ref m_actualValueRangeMinimum, value);
			}
		}
		private double m_actualValueRangeMinimum;

		/// <summary>
		/// Actual maximum value of the property <see cref="ValueRangeMaximum"/>.
		/// </summary>
		[PresentationProperty]
		public double ActualValueRangeMaximum
		{
			// Counterpart of ActualValueRangeMinimum for the upper end; ApplyTo copies it, but it
			// is never loaded from the store or fed by a variable.
			get { return m_actualValueRangeMaximum; }
			set
			{
				UpdateProperty(ref m_actualValueRangeMaximum, value);
			}
		}
		/// <summary>
		/// Starts at 0 on a new instance, as nothing in this class assigns it.
		/// </summary>
		private double m_actualValueRangeMaximum;

		/// <summary>
		/// Gets and sets if to use a custom axis location.
		/// </summary>
		[ManuscriptProperty("Use custom axis location", Default = false, IsPinning = true)]
		public bool UseCustomLocation
		{
			// Defaults to false per its ManuscriptProperty attribute; LoadRecordFromStoreGenerated
			// falls back to default(bool), which is false, when neither the store nor an
			// IPropertyDefault supplies a value.
			get { return m_useCustomLocation; }
			set { UpdateProperty(ref m_useCustomLocation, value); }
		}
		private bool m_useCustomLocation;

		/// <summary>
		/// Gets and sets if to use custom gridlines. 
		/// </summary>
		[ManuscriptProperty("Use custom grid lines", Default = false, IsPinning = true)]
		public bool UseCustomGridLines
		{
			// Like the other custom flags, this one has no variable source, so its value comes
			// only from the store, a property default, ApplyTo or a direct assignment.
			get { return m_useCustomGridLines; }
			set { UpdateProperty(ref m_useCustomGridLines, value); }
		}
		private bool m_useCustomGridLines;

		/// <summary>
		/// Gets and sets if to use custom minor tickmark line properties. 
		/// </summary>
		[ManuscriptProperty("Use custom minor tick marks", Default = false, IsPinning = true)]
		public bool UseCustomMinorTickMarks
		{
			// The store key is the string nameof produces, UseCustomMinorTickMarks, so renaming
			// the property also changes the key that LoadRecordFromStoreGenerated and ApplyTo's
			// filter see.
			get { return m_useCustomMinorTickMarks; }
			set { UpdateProperty(ref m_useCustomMinorTickMarks, value); }
		}
		private bool m_useCustomMinorTickMarks;

		/// <summary>
		/// Gets and sets if to use a custom tick mark color.
		/// </summary>
		[ManuscriptProperty("Use custom tick mark color", Default = false, IsPinning = true)]
		public bool UseCustomTickMarkColor
		{
			// One of five pinning custom flags (location, grid lines, minor tick marks, tick mark
			// color, tick mode) that ApplyTo copies one by one, each behind its own filter check.
			get { return m_useCustomTickMarkColor; }
			set { UpdateProperty(ref m_useCustomTickMarkColor, value); }
		}
		private bool m_useCustomTickMarkColor;

		/// <summary>
		/// Gets and sets if to use a custom tick mode.
		/// </summary>
		[ManuscriptProperty("Use custom tick mode", Default = false, IsPinning = true)]
		public bool UseCustomTickMode
		{
			// Loaded like the other flags; with no store entry and no property default it becomes
			// false.
			get { return m_useCustomTickMode; }
			set { UpdateProperty(ref m_useCustomTickMode, value); }
		}
		private bool m_useCustomTickMode;

		/// <summary>
		/// Minimum value of the value range.
		/// </summary>
		[ManuscriptProperty("Value range minimum", Default=double.NaN)]
		public double ValueRangeMinimum
		{
			get { return m_valueRangeMinimum; }
			// Passes DoubleExtension.IsEqualValue as the equality test, as do the other editable
			// doubles ValueRangeMaximum, StepLength and LogarithmicScaleStep; the two Actual range
			// doubles do not.
			set { UpdateProperty(ref m_valueRangeMinimum, value, DoubleExtension.IsEqualValue); }
		}
		/// <summary>
		/// Initialized to NaN, matching the attribute Default and the NaN fallback in
		/// LoadRecordFromStoreGenerated, so an unset minimum reads as NaN rather than 0.
		/// </summary>
		private double m_valueRangeMinimum = double.NaN;

		/// <summary>
		/// Maximum value of the value range.
		/// </summary>
		[ManuscriptProperty("Value range maximum", Default = double.NaN)]
		public double ValueRangeMaximum
		{
			get { return m_valueRangeMaximum; }
			// Can be filled from a document variable named in ValueRangeMaximumSource;
			// ApplyVariablesGenerated stores the resulting double under this property's name.
			set { UpdateProperty(ref m_valueRangeMaximum, value, DoubleExtension.IsEqualValue); }
		}
		/// <summary>
		/// Also starts as NaN, so a new instance has neither end of the range set.
		/// </summary>
		private double m_valueRangeMaximum = double.NaN;

		/// <summary>
		/// Step used to create ticks for the scale.
		/// </summary>
		[ManuscriptProperty("Step length", Default = double.NaN)]
		public double StepLength
		{
			// A variable named in StepLengthSource is asked for a double, and the IConverter is
			// used when it returns another type.
			get { return m_stepLength; }
			set { UpdateProperty(ref m_stepLength, value, DoubleExtension.IsEqualValue); }
		}
		private double m_stepLength;

		/// <summary>
		/// Decimals used to create the numeric labels of the scale.
		/// </summary>
		[ManuscriptProperty("Decimals", Default = -1)]
		public int Decimals
		{
			// When the store has no entry and no IPropertyDefault value exists,
			// LoadRecordFromStoreGenerated sets -1, the same number as the attribute Default.
			get { return m_decimals; }
			set { UpdateProperty(ref m_decimals, value); }
		}
		private int m_decimals;

		/// <summary>
		/// Indicates if the direction of the axis is reversed.
		/// </summary>
		[ManuscriptProperty("Is reversed", Default = false)]
		public bool IsReversed
		{
			// Plain true or false reversal; IsReversed2 carries the three-way choice that includes
			// Auto, and each has its own variable source.
			get { return m_isReversed; }
			set { UpdateProperty(ref m_isReversed, value); }
		}
		private bool m_isReversed;

		/// <summary>
		/// Indicates if the direction of the axis is reversed, not reversed or determined automatically.
		/// </summary>
		[ManuscriptProperty("Is reversed", Default = ZallaRen.AnalyticsProperties.Analyses.IsReversed.Auto)]
		public IsReversed IsReversed2
		{
			// LoadRecordFromStoreGenerated falls back to IsReversed.Auto when the store has no
			// entry and no IPropertyDefault supplies one.
			get { return m_isReversed2; }
			set { UpdateProperty(ref m_isReversed2, value); }
		}
		private IsReversed m_isReversed2;

		/// <summary>
		/// Actual value (calculated) of <see cref="IsReversed"/>.
		/// </summary>
		[PresentationProperty]
		public bool ActualIsReversed
		{
			// Presentation value kept separate from IsReversed and IsReversed2; ApplyTo copies it,
			// but it is neither loaded from the store nor fed by a variable.
			get { return m_actualIsReversed; }
			set { UpdateProperty(ref m_actualIsReversed, value); }
		}
		private bool m_actualIsReversed;

		/// <summary>
		/// Gets and sets if to use a logarithmic scale.
		/// </summary>
		[ManuscriptProperty("Logarithmic scale", Default = false)]
		public bool UseLogarithmicScale
		{
			// A variable named in UseLogarithmicScaleSource can set this flag; its value is
			// requested as bool and converted if it is not one.
			get { return m_useLogarithmicScale; }
			set { UpdateProperty(ref m_useLogarithmicScale, value); }
		}
		private bool m_useLogarithmicScale;

		/// <summary>
		/// Step used to create ticks for the logarithmic scale.
		/// </summary>
		[ManuscriptProperty("Logarithmic scale step", Default = double.NaN)]
		public double LogarithmicScaleStep
		{
			// With no store entry and no property default it is loaded as NaN.
			get { return m_logarithmicScaleStep; }
			set { UpdateProperty(ref m_logarithmicScaleStep, value, DoubleExtension.IsEqualValue); }
		}
		private double m_logarithmicScaleStep;

		/// <summary>
		/// Mode how the scale (range/ticks) of the axis is computed.
		/// </summary>
		[ManuscriptProperty("Scale mode", Default = ChartScaleMode.Automatic)]
		public ChartScaleMode ScaleMode
		{
			// The store fallback is default(ChartScaleMode), the enum member with value zero.
			get { return m_scaleMode; }
			set { UpdateProperty(ref m_scaleMode, value); }
		}
		private ChartScaleMode m_scaleMode;

		/// <summary>
		/// Grading to apply.
		/// </summary>
		[ManuscriptProperty("Grading", Default = "")]
		public string Grading
		{
			// Held as a string; ActualGradings is a separate list of Grading objects, and nothing
			// in this class derives one from the other.
			get { return m_grading; }
			set { UpdateProperty(ref m_grading, value); }
		}
		/// <summary>
		/// Starts as an empty string rather than null; LoadRecordFromStoreGenerated also falls back
		/// to string.Empty, but assigns null when an IPropertyDefault reports a null default.
		/// </summary>
		private string m_grading = string.Empty;

		/// <summary>
		/// Actual grading.
		/// </summary>
		[PresentationProperty]
		public IReadOnlyList<Grading> ActualGradings
		{
			// Presentation list; ApplyTo assigns this same list reference to the target, so both
			// instances then share one list object.
			get { return m_actualGradings; }
			set { UpdateProperty(ref m_actualGradings, value); }
		}
		/// <summary>
		/// Null on a new instance, since nothing in this class assigns it.
		/// </summary>
		private IReadOnlyList<Grading> m_actualGradings;

		#endregion

		#region ApplyVariables

		/// <inheritdoc/>
		public override void ApplyTo(
			AxisTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			// Checked before any copying, so a null target throws ArgumentNullException and
			// nothing is written, not even by the base class.
			if (target == null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			// store properties of base class
			base.ApplyTo(target, recordFactory, filter);

			// The base class has already copied the shared template properties, so a target of
			// another AxisTemplateProperties subtype receives only those, and the bar-chart values
			// below are skipped.
			var axisTarget = target as AxisProperties;
			if (axisTarget == null)
			{
				return;
			}

			// store specific properties
			if ((filter == null) || filter(this, nameof(this.HasUserDefinedValueRange)))
			{
				// Each property is copied only when filter is null or filter(this, name) returns
				// true, where name is the property name from nameof. For example, a filter that
				// returns true only for "Decimals" leaves every other property of axisTarget
				// unchanged. In this override recordFactory is only handed to the base call.
				axisTarget.HasUserDefinedValueRange = HasUserDefinedValueRange;
			}
			if ((filter == null) || filter(this, nameof(this.ActualValueRangeMinimum)))
			{
				// Presentation values are copied together with the editable ones, so an unfiltered
				// ApplyTo also carries over the actual range.
				axisTarget.ActualValueRangeMinimum = ActualValueRangeMinimum;
			}
			if ((filter == null) || filter(this, nameof(this.ActualValueRangeMaximum)))
			{
				axisTarget.ActualValueRangeMaximum = ActualValueRangeMaximum;
			}
			if ((filter == null) || filter(this, nameof(this.UseCustomLocation)))
			{
				// Copies go through the target's public setters, so each assignment runs the
				// target's own UpdateProperty or SetProperty call.
				axisTarget.UseCustomLocation = UseCustomLocation;
			}
			if ((filter == null) || filter(this, nameof(this.UseCustomGridLines)))
			{
				axisTarget.UseCustomGridLines = UseCustomGridLines;
			}
			if ((filter == null) || filter(this, nameof(this.UseCustomMinorTickMarks)))
			{
				axisTarget.UseCustomMinorTickMarks = UseCustomMinorTickMarks;
			}
			if ((filter == null) || filter(this, nameof(this.UseCustomTickMarkColor)))
			{
				axisTarget.UseCustomTickMarkColor = UseCustomTickMarkColor;
			}
			if ((filter == null) || filter(this, nameof(this.UseCustomTickMode)))
			{
				axisTarget.UseCustomTickMode = UseCustomTickMode;
			}
			if ((filter == null) || filter(this, nameof(this.ValueRangeMinimum)))
			{
				// Doubles are copied as they are, NaN included, so an unset minimum stays unset on
				// the target.
				axisTarget.ValueRangeMinimum = ValueRangeMinimum;
			}
			if ((filter == null) || filter(this, nameof(this.ValueRangeMaximum)))
			{
				axisTarget.ValueRangeMaximum = ValueRangeMaximum;
			}
			if ((filter == null) || filter(this, nameof(this.StepLength)))
			{
				axisTarget.StepLength = StepLength;
			}
			if ((filter == null) || filter(this, nameof(this.Decimals)))
			{
				// Copied even when it holds -1.
				axisTarget.Decimals = Decimals;
			}
			if ((filter == null) || filter(this, nameof(this.IsReversed)))
			{
				axisTarget.IsReversed = IsReversed;
			}
			if ((filter == null) || filter(this, nameof(this.IsReversed2)))
			{
				// IsReversed and IsReversed2 are copied as two separate values, each behind its
				// own filter check.
				axisTarget.IsReversed2 = IsReversed2;
			}
			if ((filter == null) || filter(this, nameof(this.ActualIsReversed)))
			{
				axisTarget.ActualIsReversed = ActualIsReversed;
			}
			if ((filter == null) || filter(this, nameof(this.UseLogarithmicScale)))
			{
				axisTarget.UseLogarithmicScale = UseLogarithmicScale;
			}
			if ((filter == null) || filter(this, nameof(this.LogarithmicScaleStep)))
			{
				axisTarget.LogarithmicScaleStep = LogarithmicScaleStep;
			}
			if ((filter == null) || filter(this, nameof(this.ScaleMode)))
			{
				axisTarget.ScaleMode = ScaleMode;
			}
			if ((filter == null) || filter(this, nameof(this.Grading)))
			{
				axisTarget.Grading = Grading;
			}
			if ((filter == null) || filter(this, nameof(this.ActualGradings)))
			{
				// Assigns the list reference itself, not a copy of its items.
				axisTarget.ActualGradings = ActualGradings;
			}
			if ((filter == null) || filter(this, nameof(this.ValueRangeMinimumSource)))
			{
				// The variable source strings are copied after the values, so the target keeps the
				// same variable names; each is filtered under the Source property's own name,
				// separately from the value it feeds.
				axisTarget.ValueRangeMinimumSource = ValueRangeMinimumSource;
			}
			if ((filter == null) || filter(this, nameof(this.ValueRangeMaximumSource)))
			{
				axisTarget.ValueRangeMaximumSource = ValueRangeMaximumSource;
			}
			if ((filter == null) || filter(this, nameof(this.StepLengthSource)))
			{
				axisTarget.StepLengthSource = StepLengthSource;
			}
			if ((filter == null) || filter(this, nameof(this.DecimalsSource)))
			{
				axisTarget.DecimalsSource = DecimalsSource;
			}
			if ((filter == null) || filter(this, nameof(this.IsReversedSource)))
			{
				axisTarget.IsReversedSource = IsReversedSource;
			}
			if ((filter == null) || filter(this, nameof(this.IsReversed2Source)))
			{
				axisTarget.IsReversed2Source = IsReversed2Source;
			}
			if ((filter == null) || filter(this, nameof(this.UseLogarithmicScaleSource)))
			{
				axisTarget.UseLogarithmicScaleSource = UseLogarithmicScaleSource;
			}
			if ((filter == null) || filter(this, nameof(this.LogarithmicScaleStepSource)))
			{
				axisTarget.LogarithmicScaleStepSource = LogarithmicScaleStepSource;
			}
			if ((filter == null) || filter(this, nameof(this.ScaleModeSource)))
			{
				axisTarget.ScaleModeSource = ScaleModeSource;
			}
			if ((filter == null) || filter(this, nameof(this.GradingSource)))
			{
				// GradingSource is the last of the ten source strings handled here.
				axisTarget.GradingSource = GradingSource;
			}
		}

		#endregion

		#region Generated Members

		/// <summary>
		/// Runs once for the type before its first use and registers ApplyVariablesGenerated with
		/// ManuscriptUtilities for AxisProperties, so the variable step for this class is reached
		/// through that registration.
		/// </summary>
		static AxisProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<AxisProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Receives the store to update, the document variables keyed by their full source string,
		/// and the converter used to coerce variable values.
		/// </summary>
		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store,
			IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
			IConverter __converter)
		{
			// Applies the base template's variables first through
			// ManuscriptUtilities.ApplyVariables, then handles the ten source properties of this
			// class in declaration order, one block each.
			ManuscriptUtilities.ApplyVariables(typeof(AxisTemplateProperties), __store, __variables, __converter);

			// Reads the source string from the store with a null converter rather than from the
			// property, so it sees whatever the store holds at this point.
			string __valueRangeMinimumSource = __store.GetProperty<string>(
				nameof(ValueRangeMinimumSource), (IConverter)null);
			// Only sources starting with the prefix Variable\ are resolved; a null source or any
			// other prefix leaves both the source and the target entry untouched. Because the
			// comparison is ordinal, "Variable\Min" is resolved while "variable\Min" is not.
			if ((__valueRangeMinimumSource != null) && __valueRangeMinimumSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableValueRangeMinimumSource;
				// The whole source string, prefix included, is the dictionary key, so
				// "Variable\Min" must appear exactly as a key in __variables.
				if (!__variables.TryGetValue(__valueRangeMinimumSource, out __variableValueRangeMinimumSource))
				{
					// An unknown variable clears the source entry in the store to null, so a later
					// pass skips it; the stored ValueRangeMinimum keeps its value.
					__store.StoreProperty(nameof(ValueRangeMinimumSource), null);
				}
				else
				{
					// Asks the variable for its value as a double, passing null as the second
					// argument.
					object __value = __variableValueRangeMinimumSource.ValueFromField(typeof(double), null);
					// A null result stores nothing, so the target keeps its earlier stored value
					// even though the variable was found.
					if (__value != null)
					{
						if (!(__value is double))
						{
							// Values of another type go through __converter.ChangeType; if the
							// variable yields the int 5, the converter is asked for a double, and
							// its result is what gets stored.
							__value = __converter.ChangeType(typeof(double), __value);
						}
						// Writes under the target property's name, ValueRangeMinimum, not the
						// source's name; the property object is not touched here, and
						// LoadRecordFromStoreGenerated is what reads this entry into the property.
						__store.StoreProperty(nameof(ValueRangeMinimum), __value);
					}
				}
			}
			// Same steps for ValueRangeMaximum: resolve the variable, clear an unknown source, or
			// store a double, converting it when needed.
			string __valueRangeMaximumSource = __store.GetProperty<string>(
				nameof(ValueRangeMaximumSource), (IConverter)null);
			if ((__valueRangeMaximumSource != null) && __valueRangeMaximumSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableValueRangeMaximumSource;
				if (!__variables.TryGetValue(__valueRangeMaximumSource, out __variableValueRangeMaximumSource))
				{
					// Clears only ValueRangeMaximumSource; each block affects just its own source
					// and target entries.
					__store.StoreProperty(nameof(ValueRangeMaximumSource), null);
				}
				else
				{
					object __value = __variableValueRangeMaximumSource.ValueFromField(typeof(double), null);
					if (__value != null)
					{
						if (!(__value is double))
						{
							__value = __converter.ChangeType(typeof(double), __value);
						}
						__store.StoreProperty(nameof(ValueRangeMaximum), __value);
					}
				}
			}
			// StepLength follows the same double pattern; a missing variable nulls
			// StepLengthSource.
			string __stepLengthSource = __store.GetProperty<string>(
				nameof(StepLengthSource), (IConverter)null);
			if ((__stepLengthSource != null) && __stepLengthSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableStepLengthSource;
				if (!__variables.TryGetValue(__stepLengthSource, out __variableStepLengthSource))
				{
					__store.StoreProperty(nameof(StepLengthSource), null);
				}
				else
				{
					object __value = __variableStepLengthSource.ValueFromField(typeof(double), null);
					if (__value != null)
					{
						if (!(__value is double))
						{
							__value = __converter.ChangeType(typeof(double), __value);
						}
						__store.StoreProperty(nameof(StepLength), __value);
					}
				}
			}
			// Decimals is requested as int, so a variable yielding the double 2.0 goes through the
			// converter before being stored.
			string __decimalsSource = __store.GetProperty<string>(
				nameof(DecimalsSource), (IConverter)null);
			if ((__decimalsSource != null) && __decimalsSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableDecimalsSource;
				if (!__variables.TryGetValue(__decimalsSource, out __variableDecimalsSource))
				{
					__store.StoreProperty(nameof(DecimalsSource), null);
				}
				else
				{
					object __value = __variableDecimalsSource.ValueFromField(typeof(int), null);
					if (__value != null)
					{
						if (!(__value is int))
						{
							__value = __converter.ChangeType(typeof(int), __value);
						}
						__store.StoreProperty(nameof(Decimals), __value);
					}
				}
			}
			// IsReversed is requested as bool and converted otherwise.
			string __isReversedSource = __store.GetProperty<string>(
				nameof(IsReversedSource), (IConverter)null);
			if ((__isReversedSource != null) && __isReversedSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableIsReversedSource;
				if (!__variables.TryGetValue(__isReversedSource, out __variableIsReversedSource))
				{
					__store.StoreProperty(nameof(IsReversedSource), null);
				}
				else
				{
					object __value = __variableIsReversedSource.ValueFromField(typeof(bool), null);
					if (__value != null)
					{
						if (!(__value is bool))
						{
							__value = __converter.ChangeType(typeof(bool), __value);
						}
						__store.StoreProperty(nameof(IsReversed), __value);
					}
				}
			}
			// IsReversed2 asks the variable for the IsReversed enum type; any other runtime type,
			// such as a string, is handed to the converter.
			string __isReversed2Source = __store.GetProperty<string>(
				nameof(IsReversed2Source), (IConverter)null);
			if ((__isReversed2Source != null) && __isReversed2Source.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableIsReversed2Source;
				if (!__variables.TryGetValue(__isReversed2Source, out __variableIsReversed2Source))
				{
					__store.StoreProperty(nameof(IsReversed2Source), null);
				}
				else
				{
					object __value = __variableIsReversed2Source.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.IsReversed), null);
					if (__value != null)
					{
						if (!(__value is ZallaRen.AnalyticsProperties.Analyses.IsReversed))
						{
							__value = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.IsReversed), __value);
						}
						__store.StoreProperty(nameof(IsReversed2), __value);
					}
				}
			}
			// UseLogarithmicScale is resolved as bool.
			string __useLogarithmicScaleSource = __store.GetProperty<string>(
				nameof(UseLogarithmicScaleSource), (IConverter)null);
			if ((__useLogarithmicScaleSource != null) && __useLogarithmicScaleSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableUseLogarithmicScaleSource;
				if (!__variables.TryGetValue(__useLogarithmicScaleSource, out __variableUseLogarithmicScaleSource))
				{
					__store.StoreProperty(nameof(UseLogarithmicScaleSource), null);
				}
				else
				{
					object __value = __variableUseLogarithmicScaleSource.ValueFromField(typeof(bool), null);
					if (__value != null)
					{
						if (!(__value is bool))
						{
							__value = __converter.ChangeType(typeof(bool), __value);
						}
						__store.StoreProperty(nameof(UseLogarithmicScale), __value);
					}
				}
			}
			// LogarithmicScaleStep is resolved as double.
			string __logarithmicScaleStepSource = __store.GetProperty<string>(
				nameof(LogarithmicScaleStepSource), (IConverter)null);
			if ((__logarithmicScaleStepSource != null) && __logarithmicScaleStepSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableLogarithmicScaleStepSource;
				if (!__variables.TryGetValue(__logarithmicScaleStepSource, out __variableLogarithmicScaleStepSource))
				{
					__store.StoreProperty(nameof(LogarithmicScaleStepSource), null);
				}
				else
				{
					object __value = __variableLogarithmicScaleStepSource.ValueFromField(typeof(double), null);
					if (__value != null)
					{
						if (!(__value is double))
						{
							__value = __converter.ChangeType(typeof(double), __value);
						}
						__store.StoreProperty(nameof(LogarithmicScaleStep), __value);
					}
				}
			}
			// ScaleMode is requested as ChartScaleMode, with conversion for any other type.
			string __scaleModeSource = __store.GetProperty<string>(
				nameof(ScaleModeSource), (IConverter)null);
			if ((__scaleModeSource != null) && __scaleModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableScaleModeSource;
				if (!__variables.TryGetValue(__scaleModeSource, out __variableScaleModeSource))
				{
					__store.StoreProperty(nameof(ScaleModeSource), null);
				}
				else
				{
					object __value = __variableScaleModeSource.ValueFromField(typeof(ZallaRen.Common.Enums.ChartScaleMode), null);
					if (__value != null)
					{
						if (!(__value is ZallaRen.Common.Enums.ChartScaleMode))
						{
							__value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.ChartScaleMode), __value);
						}
						__store.StoreProperty(nameof(ScaleMode), __value);
					}
				}
			}
			// Grading is requested as string, and a non-null value of another type is converted to
			// string before being stored.
			string __gradingSource = __store.GetProperty<string>(
				nameof(GradingSource), (IConverter)null);
			if ((__gradingSource != null) && __gradingSource.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __variableGradingSource;
				if (!__variables.TryGetValue(__gradingSource, out __variableGradingSource))
				{
					__store.StoreProperty(nameof(GradingSource), null);
				}
				else
				{
					object __value = __variableGradingSource.ValueFromField(typeof(string), null);
					if (__value != null)
					{
						if (!(__value is string))
						{
							__value = __converter.ChangeType(typeof(string), __value);
						}
						__store.StoreProperty(nameof(Grading), __value);
					}
				}
			}
		}

		/// <summary>
		/// Loads this record's properties from the store after the base class has loaded the shared
		/// template properties, and finishes by signalling IManuscriptPropertiesState when this
		/// instance implements it.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(
			ManuscriptPropertiesBase __store,
			IConverter __converter,
			IRecordFactory __factory)
		{
			// Base first, so the template properties are in place before the bar-chart ones are
			// set.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

			// Every value property follows one pattern: a non-null stored object of the right type
			// is unboxed and assigned, any other non-null object is converted with __converter,
			// and a null entry falls back to a default. For example, a stored string for this flag
			// goes through ChangeType<bool>, and the result is assigned.
			object __useCustomLocation = __store.GetPropertyObject(nameof(UseCustomLocation));
			if (__useCustomLocation != null)
			{
				if (__useCustomLocation is bool)
				{
					bool __value = (bool)__useCustomLocation;
					this.UseCustomLocation = (bool)__value;
				}
				else
				{
					this.UseCustomLocation = __converter.ChangeType<bool>(__useCustomLocation);
				}
			}
			else
			{
				// The default is looked up only when the store has no entry; this is null unless
				// the instance implements IPropertyDefault.
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				// Compared with == true because the null-conditional call yields bool?; a null
				// __propertyDefault gives null and takes the else branch.
				if (__propertyDefault?.HasDefaultValue(nameof(UseCustomLocation)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(UseCustomLocation));
					// A default of another non-null type is converted; a null default assigns
					// nothing, so UseCustomLocation keeps its current value in that case.
					if (__defaultValue is bool)
					{
						bool __value = (bool)__defaultValue;
						this.UseCustomLocation = __value;
					}
					else if (__defaultValue != null)
					{
						this.UseCustomLocation = __converter.ChangeType<bool>(__defaultValue);
					}
				}
				else
				{
					// With no IPropertyDefault entry the flag becomes false.
					this.UseCustomLocation = default(bool);
				}
			}
			// Same load pattern for UseCustomGridLines, falling back to false.
			object __useCustomGridLines = __store.GetPropertyObject(nameof(UseCustomGridLines));
			if (__useCustomGridLines != null)
			{
				if (__useCustomGridLines is bool)
				{
					bool __value = (bool)__useCustomGridLines;
					this.UseCustomGridLines = (bool)__value;
				}
				else
				{
					this.UseCustomGridLines = __converter.ChangeType<bool>(__useCustomGridLines);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(UseCustomGridLines)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(UseCustomGridLines));
					if (__defaultValue is bool)
					{
						bool __value = (bool)__defaultValue;
						this.UseCustomGridLines = __value;
					}
					else if (__defaultValue != null)
					{
						this.UseCustomGridLines = __converter.ChangeType<bool>(__defaultValue);
					}
				}
				else
				{
					this.UseCustomGridLines = default(bool);
				}
			}
			// Same pattern; UseCustomMinorTickMarks falls back to false.
			object __useCustomMinorTickMarks = __store.GetPropertyObject(nameof(UseCustomMinorTickMarks));
			if (__useCustomMinorTickMarks != null)
			{
				if (__useCustomMinorTickMarks is bool)
				{
					bool __value = (bool)__useCustomMinorTickMarks;
					this.UseCustomMinorTickMarks = (bool)__value;
				}
				else
				{
					this.UseCustomMinorTickMarks = __converter.ChangeType<bool>(__useCustomMinorTickMarks);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(UseCustomMinorTickMarks)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(UseCustomMinorTickMarks));
					if (__defaultValue is bool)
					{
						bool __value = (bool)__defaultValue;
						this.UseCustomMinorTickMarks = __value;
					}
					else if (__defaultValue != null)
					{
						this.UseCustomMinorTickMarks = __converter.ChangeType<bool>(__defaultValue);
					}
				}
				else
				{
					this.UseCustomMinorTickMarks = default(bool);
				}
			}
			// Same pattern; UseCustomTickMarkColor falls back to false.
			object __useCustomTickMarkColor = __store.GetPropertyObject(nameof(UseCustomTickMarkColor));
			if (__useCustomTickMarkColor != null)
			{
				if (__useCustomTickMarkColor is bool)
				{
					bool __value = (bool)__useCustomTickMarkColor;
					this.UseCustomTickMarkColor = (bool)__value;
				}
				else
				{
					this.UseCustomTickMarkColor = __converter.ChangeType<bool>(__useCustomTickMarkColor);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(UseCustomTickMarkColor)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(UseCustomTickMarkColor));
					if (__defaultValue is bool)
					{
						bool __value = (bool)__defaultValue;
						this.UseCustomTickMarkColor = __value;
					}
					else if (__defaultValue != null)
					{
						this.UseCustomTickMarkColor = __converter.ChangeType<bool>(__defaultValue);
					}
				}
				else
				{
					this.UseCustomTickMarkColor = default(bool);
				}
			}
			// Same pattern; UseCustomTickMode falls back to false.
			object __useCustomTickMode = __store.GetPropertyObject(nameof(UseCustomTickMode));
			if (__useCustomTickMode != null)
			{
				if (__useCustomTickMode is bool)
				{
					bool __value = (bool)__useCustomTickMode;
					this.UseCustomTickMode = (bool)__value;
				}
				else
				{
					this.UseCustomTickMode = __converter.ChangeType<bool>(__useCustomTickMode);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(UseCustomTickMode)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(UseCustomTickMode));
					if (__defaultValue is bool)
					{
						bool __value = (bool)__defaultValue;
						this.UseCustomTickMode = __value;
					}
					else if (__defaultValue != null)
					{
						this.UseCustomTickMode = __converter.ChangeType<bool>(__defaultValue);
					}
				}
				else
				{
					this.UseCustomTickMode = default(bool);
				}
			}
			// Doubles load the same way; a stored value that is not already a double, such as the
			// int 3, goes through ChangeType<double>.
			object __valueRangeMinimum = __store.GetPropertyObject(nameof(ValueRangeMinimum));
			if (__valueRangeMinimum != null)
			{
				if (__valueRangeMinimum is double)
				{
					double __value = (double)__valueRangeMinimum;
					this.ValueRangeMinimum = (double)__value;
				}
				else
				{
					this.ValueRangeMinimum = __converter.ChangeType<double>(__valueRangeMinimum);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(ValueRangeMinimum)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(ValueRangeMinimum));
					if (__defaultValue is double)
					{
						double __value = (double)__defaultValue;
						this.ValueRangeMinimum = __value;
					}
					else if (__defaultValue != null)
					{
						this.ValueRangeMinimum = __converter.ChangeType<double>(__defaultValue);
					}
				}
				else
				{
					// With no store entry and no property default the minimum becomes NaN, the
					// same value as the field initializer.
					this.ValueRangeMinimum = double.NaN;
				}
			}
			object __valueRangeMaximum = __store.GetPropertyObject(nameof(ValueRangeMaximum));
			if (__valueRangeMaximum != null)
			{
				if (__valueRangeMaximum is double)
				{
					double __value = (double)__valueRangeMaximum;
					this.ValueRangeMaximum = (double)__value;
				}
				else
				{
					this.ValueRangeMaximum = __converter.ChangeType<double>(__valueRangeMaximum);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(ValueRangeMaximum)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(ValueRangeMaximum));
					if (__defaultValue is double)
					{
						double __value = (double)__defaultValue;
						this.ValueRangeMaximum = __value;
					}
					else if (__defaultValue != null)
					{
						this.ValueRangeMaximum = __converter.ChangeType<double>(__defaultValue);
					}
				}
				else
				{
					// The maximum likewise falls back to NaN.
					this.ValueRangeMaximum = double.NaN;
				}
			}
			object __stepLength = __store.GetPropertyObject(nameof(StepLength));
			if (__stepLength != null)
			{
				if (__stepLength is double)
				{
					double __value = (double)__stepLength;
					this.StepLength = (double)__value;
				}
				else
				{
					this.StepLength = __converter.ChangeType<double>(__stepLength);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(StepLength)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(StepLength));
					if (__defaultValue is double)
					{
						double __value = (double)__defaultValue;
						this.StepLength = __value;
					}
					else if (__defaultValue != null)
					{
						this.StepLength = __converter.ChangeType<double>(__defaultValue);
					}
				}
				else
				{
					// StepLength falls back to NaN here.
					this.StepLength = double.NaN;
				}
			}
			object __decimals = __store.GetPropertyObject(nameof(Decimals));
			if (__decimals != null)
			{
				if (__decimals is int)
				{
					int __value = (int)__decimals;
					this.Decimals = (int)__value;
				}
				else
				{
					this.Decimals = __converter.ChangeType<int>(__decimals);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(Decimals)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(Decimals));
					if (__defaultValue is int)
					{
						int __value = (int)__defaultValue;
						this.Decimals = __value;
					}
					else if (__defaultValue != null)
					{
						this.Decimals = __converter.ChangeType<int>(__defaultValue);
					}
				}
				else
				{
					// Decimals falls back to -1 rather than default(int).
					this.Decimals = -1;
				}
			}
			// Loaded as bool, with false as the final fallback.
			object __isReversed = __store.GetPropertyObject(nameof(IsReversed));
			if (__isReversed != null)
			{
				if (__isReversed is bool)
				{
					bool __value = (bool)__isReversed;
					this.IsReversed = (bool)__value;
				}
				else
				{
					this.IsReversed = __converter.ChangeType<bool>(__isReversed);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(IsReversed)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(IsReversed));
					if (__defaultValue is bool)
					{
						bool __value = (bool)__defaultValue;
						this.IsReversed = __value;
					}
					else if (__defaultValue != null)
					{
						this.IsReversed = __converter.ChangeType<bool>(__defaultValue);
					}
				}
				else
				{
					this.IsReversed = default(bool);
				}
			}
			// IsReversed2 unboxes a stored IsReversed value or converts anything else, such as a
			// stored string, with ChangeType<IsReversed>.
			object __isReversed2 = __store.GetPropertyObject(nameof(IsReversed2));
			if (__isReversed2 != null)
			{
				if (__isReversed2 is ZallaRen.AnalyticsProperties.Analyses.IsReversed)
				{
					ZallaRen.AnalyticsProperties.Analyses.IsReversed __value = (ZallaRen.AnalyticsProperties.Analyses.IsReversed)__isReversed2;
					this.IsReversed2 = (ZallaRen.AnalyticsProperties.Analyses.IsReversed)__value;
				}
				else
				{
					this.IsReversed2 = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.IsReversed>(__isReversed2);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(IsReversed2)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(IsReversed2));
					if (__defaultValue is ZallaRen.AnalyticsProperties.Analyses.IsReversed)
					{
						ZallaRen.AnalyticsProperties.Analyses.IsReversed __value = (ZallaRen.AnalyticsProperties.Analyses.IsReversed)__defaultValue;
						this.IsReversed2 = __value;
					}
					else if (__defaultValue != null)
					{
						this.IsReversed2 = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.IsReversed>(__defaultValue);
					}
				}
				else
				{
					// The fallback is IsReversed.Auto, not the enum's zero value.
					this.IsReversed2 = ZallaRen.AnalyticsProperties.Analyses.IsReversed.Auto;
				}
			}
			object __useLogarithmicScale = __store.GetPropertyObject(nameof(UseLogarithmicScale));
			if (__useLogarithmicScale != null)
			{
				if (__useLogarithmicScale is bool)
				{
					bool __value = (bool)__useLogarithmicScale;
					this.UseLogarithmicScale = (bool)__value;
				}
				else
				{
					this.UseLogarithmicScale = __converter.ChangeType<bool>(__useLogarithmicScale);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(UseLogarithmicScale)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(UseLogarithmicScale));
					if (__defaultValue is bool)
					{
						bool __value = (bool)__defaultValue;
						this.UseLogarithmicScale = __value;
					}
					else if (__defaultValue != null)
					{
						this.UseLogarithmicScale = __converter.ChangeType<bool>(__defaultValue);
					}
				}
				else
				{
					this.UseLogarithmicScale = default(bool);
				}
			}
			object __logarithmicScaleStep = __store.GetPropertyObject(nameof(LogarithmicScaleStep));
			if (__logarithmicScaleStep != null)
			{
				if (__logarithmicScaleStep is double)
				{
					double __value = (double)__logarithmicScaleStep;
					this.LogarithmicScaleStep = (double)__value;
				}
				else
				{
					this.LogarithmicScaleStep = __converter.ChangeType<double>(__logarithmicScaleStep);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(LogarithmicScaleStep)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(LogarithmicScaleStep));
					if (__defaultValue is double)
					{
						double __value = (double)__defaultValue;
						this.LogarithmicScaleStep = __value;
					}
					else if (__defaultValue != null)
					{
						this.LogarithmicScaleStep = __converter.ChangeType<double>(__defaultValue);
					}
				}
				else
				{
					// LogarithmicScaleStep falls back to NaN.
					this.LogarithmicScaleStep = double.NaN;
				}
			}
			object __scaleMode = __store.GetPropertyObject(nameof(ScaleMode));
			if (__scaleMode != null)
			{
				if (__scaleMode is ZallaRen.Common.Enums.ChartScaleMode)
				{
					ZallaRen.Common.Enums.ChartScaleMode __value = (ZallaRen.Common.Enums.ChartScaleMode)__scaleMode;
					this.ScaleMode = (ZallaRen.Common.Enums.ChartScaleMode)__value;
				}
				else
				{
					this.ScaleMode = __converter.ChangeType<ZallaRen.Common.Enums.ChartScaleMode>(__scaleMode);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(ScaleMode)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(ScaleMode));
					if (__defaultValue is ZallaRen.Common.Enums.ChartScaleMode)
					{
						ZallaRen.Common.Enums.ChartScaleMode __value = (ZallaRen.Common.Enums.ChartScaleMode)__defaultValue;
						this.ScaleMode = __value;
					}
					else if (__defaultValue != null)
					{
						this.ScaleMode = __converter.ChangeType<ZallaRen.Common.Enums.ChartScaleMode>(__defaultValue);
					}
				}
				else
				{
					// ScaleMode falls back to default(ChartScaleMode).
					this.ScaleMode = default(ZallaRen.Common.Enums.ChartScaleMode);
				}
			}
			object __grading = __store.GetPropertyObject(nameof(Grading));
			if (__grading != null)
			{
				// Strings use an as-cast instead of an is check and unboxing; a non-string object
				// goes to ChangeType<string>.
				string __value = __grading as string;
				if (__value != null)
				{
					this.Grading = __value;
				}
				else
				{
					this.Grading = __converter.ChangeType<string>(__grading);
				}
			}
			else
			{
				IPropertyDefault __propertyDefault = this as IPropertyDefault;
				if (__propertyDefault?.HasDefaultValue(nameof(Grading)) == true)
				{
					object __defaultValue = __propertyDefault.GetDefaultValue(nameof(Grading));
					string __value = __defaultValue as string;
					if (__value != null)
					{
						this.Grading = __value;
					}
					else if (__defaultValue != null)
					{
						this.Grading = __converter.ChangeType<string>(__defaultValue);
					}
					else
					{
						// Only Grading assigns a null default explicitly, because null is a valid
						// string; the value-type properties above leave their value unchanged
						// instead.
						this.Grading = null;
					}
				}
				else
				{
					// Without a default, the empty string is used, matching the field initializer.
					this.Grading = string.Empty;
				}
			}
			// The source strings have no default lookup: a missing store entry sets the source to
			// null, which ApplyVariablesGenerated then skips.
			object __valueRangeMinimumSource = __store.GetPropertyObject(nameof(ValueRangeMinimumSource));
			if (__valueRangeMinimumSource != null)
			{
				string __value = __valueRangeMinimumSource as string;
				if (__value != null)
				{
					this.ValueRangeMinimumSource = __value;
				}
				else
				{
					this.ValueRangeMinimumSource = __converter.ChangeType<string>(__valueRangeMinimumSource);
				}
			}
			else
			{
				// Overwrites any source left from an earlier load, since the store now has none.
				this.ValueRangeMinimumSource = null;
			}
			object __valueRangeMaximumSource = __store.GetPropertyObject(nameof(ValueRangeMaximumSource));
			if (__valueRangeMaximumSource != null)
			{
				string __value = __valueRangeMaximumSource as string;
				if (__value != null)
				{
					this.ValueRangeMaximumSource = __value;
				}
				else
				{
					this.ValueRangeMaximumSource = __converter.ChangeType<string>(__valueRangeMaximumSource);
				}
			}
			else
			{
				this.ValueRangeMaximumSource = null;
			}
			// Same source pattern for StepLengthSource.
			object __stepLengthSource = __store.GetPropertyObject(nameof(StepLengthSource));
			if (__stepLengthSource != null)
			{
				string __value = __stepLengthSource as string;
				if (__value != null)
				{
					this.StepLengthSource = __value;
				}
				else
				{
					this.StepLengthSource = __converter.ChangeType<string>(__stepLengthSource);
				}
			}
			else
			{
				this.StepLengthSource = null;
			}
			// Same source pattern for DecimalsSource.
			object __decimalsSource = __store.GetPropertyObject(nameof(DecimalsSource));
			if (__decimalsSource != null)
			{
				string __value = __decimalsSource as string;
				if (__value != null)
				{
					this.DecimalsSource = __value;
				}
				else
				{
					this.DecimalsSource = __converter.ChangeType<string>(__decimalsSource);
				}
			}
			else
			{
				this.DecimalsSource = null;
			}
			object __isReversedSource = __store.GetPropertyObject(nameof(IsReversedSource));
			if (__isReversedSource != null)
			{
				string __value = __isReversedSource as string;
				if (__value != null)
				{
					this.IsReversedSource = __value;
				}
				else
				{
					this.IsReversedSource = __converter.ChangeType<string>(__isReversedSource);
				}
			}
			else
			{
				this.IsReversedSource = null;
			}
			// Same source pattern for IsReversed2Source.
			object __isReversed2Source = __store.GetPropertyObject(nameof(IsReversed2Source));
			if (__isReversed2Source != null)
			{
				string __value = __isReversed2Source as string;
				if (__value != null)
				{
					this.IsReversed2Source = __value;
				}
				else
				{
					this.IsReversed2Source = __converter.ChangeType<string>(__isReversed2Source);
				}
			}
			else
			{
				this.IsReversed2Source = null;
			}
			object __useLogarithmicScaleSource = __store.GetPropertyObject(nameof(UseLogarithmicScaleSource));
			if (__useLogarithmicScaleSource != null)
			{
				string __value = __useLogarithmicScaleSource as string;
				if (__value != null)
				{
					this.UseLogarithmicScaleSource = __value;
				}
				else
				{
					this.UseLogarithmicScaleSource = __converter.ChangeType<string>(__useLogarithmicScaleSource);
				}
			}
			else
			{
				this.UseLogarithmicScaleSource = null;
			}
			object __logarithmicScaleStepSource = __store.GetPropertyObject(nameof(LogarithmicScaleStepSource));
			if (__logarithmicScaleStepSource != null)
			{
				string __value = __logarithmicScaleStepSource as string;
				if (__value != null)
				{
					this.LogarithmicScaleStepSource = __value;
				}
				else
				{
					this.LogarithmicScaleStepSource = __converter.ChangeType<string>(__logarithmicScaleStepSource);
				}
			}
			else
			{
				this.LogarithmicScaleStepSource = null;
			}
			// Same source pattern for ScaleModeSource.
			object __scaleModeSource = __store.GetPropertyObject(nameof(ScaleModeSource));
			if (__scaleModeSource != null)
			{
				string __value = __scaleModeSource as string;
				if (__value != null)
				{
					this.ScaleModeSource = __value;
				}
				else
				{
					this.ScaleModeSource = __converter.ChangeType<string>(__scaleModeSource);
				}
			}
			else
			{
				this.ScaleModeSource = null;
			}
			object __gradingSource = __store.GetPropertyObject(nameof(GradingSource));
			if (__gradingSource != null)
			{
				string __value = __gradingSource as string;
				if (__value != null)
				{
					this.GradingSource = __value;
				}
				else
				{
					this.GradingSource = __converter.ChangeType<string>(__gradingSource);
				}
			}
			else
			{
				// After this last source, the method calls DoneSettingPropertiesFromSet when this
				// instance implements IManuscriptPropertiesState, so that call runs after every
				// property above is assigned.
				this.GradingSource = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		/// <summary>
		/// Source of variable with which the property <see cref="ValueRangeMinimum"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ValueRangeMinimum) })]
		public string ValueRangeMinimumSource
		{
			// Holds the variable reference, such as "Variable\Min", that ApplyVariablesGenerated
			// looks up; its setter calls SetProperty, while the value properties call
			// UpdateProperty.
			get { return m_valueRangeMinimumSource; }
			set { SetProperty(ref m_valueRangeMinimumSource, value); }
		}
		private string m_valueRangeMinimumSource;

		/// <summary>
		/// Source of variable with which the property <see cref="ValueRangeMaximum"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ValueRangeMaximum) })]
		public string ValueRangeMaximumSource
		{
			// Names the variable for ValueRangeMaximum; a name that is not a key in the variable
			// dictionary is cleared to null in the store by ApplyVariablesGenerated.
			get { return m_valueRangeMaximumSource; }
			set { SetProperty(ref m_valueRangeMaximumSource, value); }
		}
		private string m_valueRangeMaximumSource;

		/// <summary>
		/// Source of variable with which the property <see cref="StepLength"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(StepLength) })]
		public string StepLengthSource
		{
			// Names the variable for StepLength; only names with the Variable\ prefix are looked
			// up.
			get { return m_stepLengthSource; }
			set { SetProperty(ref m_stepLengthSource, value); }
		}
		private string m_stepLengthSource;

		/// <summary>
		/// Source of variable with which the property <see cref="Decimals"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Decimals) })]
		public string DecimalsSource
		{
			// Names the variable for Decimals, whose value is requested as int.
			get { return m_decimalsSource; }
			set { SetProperty(ref m_decimalsSource, value); }
		}
		private string m_decimalsSource;

		/// <summary>
		/// Source of variable with which the property <see cref="IsReversed"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed) })]
		public string IsReversedSource
		{
			// Names the variable for IsReversed, whose value is requested as bool.
			get { return m_isReversedSource; }
			set { SetProperty(ref m_isReversedSource, value); }
		}
		private string m_isReversedSource;

		/// <summary>
		/// Source of variable with which the property <see cref="IsReversed2"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed2) })]
		public string IsReversed2Source
		{
			// Names the variable for IsReversed2, whose value is requested as the IsReversed enum.
			get { return m_isReversed2Source; }
			set { SetProperty(ref m_isReversed2Source, value); }
		}
		private string m_isReversed2Source;

		/// <summary>
		/// Source of variable with which the property <see cref="UseLogarithmicScale"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(UseLogarithmicScale) })]
		public string UseLogarithmicScaleSource
		{
			// Names the variable for UseLogarithmicScale, resolved as bool.
			get { return m_useLogarithmicScaleSource; }
			set { SetProperty(ref m_useLogarithmicScaleSource, value); }
		}
		private string m_useLogarithmicScaleSource;

		/// <summary>
		/// Source of variable with which the property <see cref="LogarithmicScaleStep"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LogarithmicScaleStep) })]
		public string LogarithmicScaleStepSource
		{
			// Names the variable for LogarithmicScaleStep, resolved as double.
			get { return m_logarithmicScaleStepSource; }
			set { SetProperty(ref m_logarithmicScaleStepSource, value); }
		}
		private string m_logarithmicScaleStepSource;

		/// <summary>
		/// Source of variable with which the property <see cref="ScaleMode"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ScaleMode) })]
		public string ScaleModeSource
		{
			// Names the variable for ScaleMode, resolved as ChartScaleMode.
			get { return m_scaleModeSource; }
			set { SetProperty(ref m_scaleModeSource, value); }
		}
		private string m_scaleModeSource;

		/// <summary>
		/// Source of variable with which the property <see cref="Grading"/> is populated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Grading) })]
		public string GradingSource
		{
			// Names the variable for Grading, resolved as string; it is the last source handled
			// both by ApplyVariablesGenerated and by LoadRecordFromStoreGenerated.
			get { return m_gradingSource; }
			set { SetProperty(ref m_gradingSource, value); }
		}
		private string m_gradingSource;

		#endregion
	}
}
