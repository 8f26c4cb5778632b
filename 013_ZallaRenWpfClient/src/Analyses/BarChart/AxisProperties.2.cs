using System;
using System.Collections.Generic;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the view of an axis in <see cref="BarChartViewProperties{TBankItemViewProperties,TNoteViewProperties}"/>.
	/// </summary>
	/// <typeparam name="TGridLineProperties">
	/// The type of the grid line properties.
	/// </typeparam>
	public class AxisProperties< TGridLineProperties > : AxisTemplateProperties< TGridLineProperties >
		where TGridLineProperties : GridLineProperties
	{
		/// <summary>
		/// The three Presentation properties below hold runtime state for the view and do not carry
		/// a saved default the way the Manuscript properties do.
		/// </summary>
		private bool m_hasUserDefinedValueRange;
		private double m_actualValueRangeMinimum;
		private double m_actualValueRangeMaximum;
		private bool m_useCustomLocation;
		/// <summary>
		/// The field starts as NaN to match the declared default, which presumably means no
		/// explicit bound has been set.
		/// </summary>
		private double m_valueRangeMinimum = Double.NaN;
		private double m_valueRangeMaximum = Double.NaN;
		/// <summary>
		/// The field starts at -1 to match the declared default, so a freshly constructed
		/// instance holds the saved default value.
		/// </summary>
		private int m_decimals = -1;
		/// <summary>
		/// The field starts as NaN to match the declared default.
		/// </summary>
		private double m_stepLength = Double.NaN;
		private bool m_isReversed;
		private bool m_useLogarithmicScale;
		/// <summary>
		/// The field starts as NaN to match the declared default.
		/// </summary>
		private double m_logarithmicScaleStep = Double.NaN;
		private ChartScaleMode m_scaleMode;
		private bool m_useCustomGridLines;
		private bool m_useCustomMinorTickMarks;
		/// <summary>
		/// The field starts empty to match the declared default of an empty string.
		/// </summary>
		private string m_grading = string.Empty;
		private IReadOnlyList< Grading > m_actualGradings;
		private bool m_useCustomTickMarkColor;
		private bool m_useCustomTickMode;

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisProperties{TGridLineProperties}"/> class.
		/// </summary>
		public AxisProperties()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisProperties{TGridLineProperties}"/> class.
		/// </summary>
		/// <param name="font">
		/// The font properties.
		/// </param>
		protected AxisProperties( FontProperties font )
			: base( font )
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance has a user defined value range.
		/// </summary>
		/// <value>
		/// True if this instance has a user defined value range; otherwise, false.
		/// </value>
		[ PresentationProperty ]
		public bool HasUserDefinedValueRange
		{
			get => m_hasUserDefinedValueRange;

			set => UpdateProperty( ref m_hasUserDefinedValueRange, value );
		}

		/// <summary>
		/// Gets or sets the actual value range minimum.
		/// </summary>
		/// <value>
		/// The value range minimum.
		/// </value>
		[ PresentationProperty ]
		public double ActualValueRangeMinimum
		{
			get => m_actualValueRangeMinimum;

			set => UpdateProperty( ref m_actualValueRangeMinimum, value );
		}

		/// <summary>
		/// Gets or sets the actual value range maximum.
		/// </summary>
		/// <value>
		/// The value range maximum.
		/// </value>
		[ PresentationProperty ]
		public double ActualValueRangeMaximum
		{
			get => m_actualValueRangeMaximum;

			set => UpdateProperty( ref m_actualValueRangeMaximum, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom location is used.
		/// </summary>
		/// <value>
		///  True to use custom location; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom axis location", Default = false, IsPinning = true ) ]
		public bool UseCustomLocation
		{
			// IsPinning marks this as the flag that switches the axis location between the
			// template value and a custom value.
			get => m_useCustomLocation;

			set => UpdateProperty( ref m_useCustomLocation, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom grid lines is used.
		/// </summary>
		/// <value>
		///  True to use custom grid lines; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom grid lines", Default = false, IsPinning = true ) ]
		public bool UseCustomGridLines
		{
			get => m_useCustomGridLines;

			set => UpdateProperty( ref m_useCustomGridLines, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom MinorGridLines is used.
		/// </summary>
		/// <value>
		///  True to use custom MinorGridLines; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom minor tick marks", Default = false, IsPinning = true ) ]
		public bool UseCustomMinorTickMarks
		{
			get => m_useCustomMinorTickMarks;

			set => UpdateProperty( ref m_useCustomMinorTickMarks, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom tick mark color is used.
		/// </summary>
		/// <value>
		///  True to use custom TickMarkColor; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom tick mark color", Default = false, IsPinning = true ) ]
		public bool UseCustomTickMarkColor
		{
			get => m_useCustomTickMarkColor;

			set => UpdateProperty( ref m_useCustomTickMarkColor, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom tick mode is used.
		/// </summary>
		/// <value>
		///  True to use custom TickMode; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom tick mode", Default = false, IsPinning = true ) ]
		public bool UseCustomTickMode
		{
			get => m_useCustomTickMode;

			set => UpdateProperty( ref m_useCustomTickMode, value );
		}

		/// <summary>
		/// Gets or sets the value range minimum.
		/// </summary>
		/// <value>
		/// The value range minimum.
		/// </value>
		[ ManuscriptProperty( "Value range minimum", Default = Double.NaN ) ]
		public double ValueRangeMinimum
		{
			get => m_valueRangeMinimum;

			// Equality is decided by DoubleExtension.IsEqualValue rather than ==, because NaN is
			// never equal to itself under ==; with ==, setting NaN again would raise a change
			// notification every time.
			set => UpdateProperty( ref m_valueRangeMinimum, value, DoubleExtension.IsEqualValue );
		}

		/// <summary>
		/// Gets or sets the value range maximum.
		/// </summary>
		/// <value>
		/// The value range maximum.
		/// </value>
		[ ManuscriptProperty( "Value range maximum", Default = Double.NaN ) ]
		public double ValueRangeMaximum
		{
			get => m_valueRangeMaximum;

			// This uses the same NaN-aware comparison as ValueRangeMinimum.
			set => UpdateProperty( ref m_valueRangeMaximum, value, DoubleExtension.IsEqualValue );
		}

		/// <summary>
		/// Gets or sets the step length.
		/// </summary>
		[ ManuscriptProperty( "Step length", Default = Double.NaN ) ]
		public double StepLength
		{
			get => m_stepLength;

			// This uses the NaN-aware comparison, since the declared default step length is NaN.
			set => UpdateProperty( ref m_stepLength, value, DoubleExtension.IsEqualValue );
		}

		/// <summary>
		/// Gets or sets the decimal count.
		/// </summary>
		[ ManuscriptProperty( "Decimals", Default = -1 ) ]
		public int Decimals
		{
			get => m_decimals;

			set => UpdateProperty( ref m_decimals, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is reversed.
		/// </summary>
		/// <value>
		/// True if this instance is reversed; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Is reversed", Default = false ) ]
		public bool IsReversed
		{
			get => m_isReversed;

			set => UpdateProperty( ref m_isReversed, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use logarithmic scale.
		/// </summary>
		/// <value>
		/// True to use logarithmic scale; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Logarithmic scale", Default = false ) ]
		public bool UseLogarithmicScale
		{
			get => m_useLogarithmicScale;

			set => UpdateProperty( ref m_useLogarithmicScale, value );
		}

		/// <summary>
		/// Gets or sets the logarithmic scale step.
		/// </summary>
		[ ManuscriptProperty( "Logarithmic scale step", Default = double.NaN ) ]
		public double LogarithmicScaleStep
		{
			get => m_logarithmicScaleStep;

			// This uses the NaN-aware comparison, since the declared default step is NaN.
			set => UpdateProperty( ref m_logarithmicScaleStep, value, DoubleExtension.IsEqualValue );
		}

		/// <summary>
		/// Gets or sets the scale mode.
		/// </summary>
		[ ManuscriptProperty( "Scale mode", Default = ChartScaleMode.FitData ) ]
		public ChartScaleMode ScaleMode
		{
			get => m_scaleMode;

			set => UpdateProperty( ref m_scaleMode, value );
		}

		/// <summary>
		/// Gets or sets the grading identifier.
		/// </summary>
		[ ManuscriptProperty( "Grading", Default = "" ) ]
		public string Grading
		{
			get => m_grading;

			set => UpdateProperty( ref m_grading, value );
		}

		/// <summary>
		/// Reports actually used gradings.
		/// </summary>
		[ PresentationProperty ]
		public IReadOnlyList< Grading > ActualGradings
		{
			// This holds the gradings actually applied, which may differ from the single Grading
			// identifier stored above.
			get => m_actualGradings;

			set => UpdateProperty( ref m_actualGradings, value );
		}
	}
}
