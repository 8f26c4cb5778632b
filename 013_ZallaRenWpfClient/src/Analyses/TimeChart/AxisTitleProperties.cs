/*
 * Holds the appearance and placement settings of an axis title: six font values, text color,
 * alignment, location and distance. The six font values form one group: each names FontSource as
 * its VariableSource and gives a Field name through ManuscriptVariable. FontSource in turn lists
 * all six as its VariableTargets, so one source string drives the whole font. Text color,
 * alignment, location and distance each have their own source string. Field initializers supply
 * the starting values, and every setter passes its field to the inherited UpdateProperty.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Services;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	[ManuscriptGenerator]
	public class AxisTitleProperties : PropertyChangedBase
	{
		/// <summary>
		/// This field has no initializer, and its attribute declares no Default, so FontFamily is
		/// null until it is assigned.
		/// </summary>
		private FontFamily m_fontFamily;
		/// <summary>
		/// The initial value 13.0 agrees with the string Default "13" on FontSize; within the
		/// FontSource group the size sits beside SelectedFontUnit.
		/// </summary>
		private double m_fontSize = 13.0;
		private FontUnit m_selectedFontUnit;
		private FontStyle m_fontStyle = FontStyles.Normal;
		/// <summary>
		/// Both Medium stretch and Light weight are set here, but only the weight also has a
		/// Default in its attribute, given as the name string "Light".
		/// </summary>
		private FontStretch m_fontStretch = FontStretches.Medium;
		private FontWeight m_fontWeight = FontWeights.Light;
		private Color m_textColor = Colors.Black;
		private TextAlignment m_textAlignment = TextAlignment.Center;
		private AxisTitleLocation m_location;
		private double m_distance = 2.0;

		private string m_fontSource;
		private string m_textColorSource;
		private string m_textAlignmentSource;
		private string m_locationSource;
		private string m_distanceSource;

		/// <summary>
		/// Both attributes are needed for grouping: VariableSource ties this property to
		/// FontSource, and Field gives the name "Family" under which it appears in that group.
		/// </summary>
		[ManuscriptProperty("Title font family", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Family")]
		public FontFamily FontFamily
		{
			get
			{
				return m_fontFamily;
			}
			set
			{
				UpdateProperty(ref m_fontFamily, value);
			}
		}

		[ManuscriptProperty("Title font size", Default = "13", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Size")]
		public double FontSize
		{
			get
			{
				return m_fontSize;
			}
			set
			{
				UpdateProperty(ref m_fontSize, value);
			}
		}

		[ManuscriptProperty("Font unit", Default = FontUnit.Point, VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Unit")]
		public FontUnit SelectedFontUnit
		{
			get
			{
				return m_selectedFontUnit;
			}
			set
			{
				UpdateProperty(ref m_selectedFontUnit, value);
			}
		}

		[ManuscriptProperty("Title font style", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Style")]
		public FontStyle FontStyle
		{
			get
			{
				return m_fontStyle;
			}
			set
			{
				UpdateProperty(ref m_fontStyle, value);
			}
		}

		[ManuscriptProperty("Title font weight", Default = "Light", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Weight")]
		public FontWeight FontWeight
		{
			get
			{
				return m_fontWeight;
			}
			set
			{
				UpdateProperty(ref m_fontWeight, value);
			}
		}

		[ManuscriptProperty("Title font strech", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Stretch")]
		public FontStretch FontStretch
		{
			get
			{
				return m_fontStretch;
			}
			set
			{
				UpdateProperty(ref m_fontStretch, value);
			}
		}

		/// <summary>
		/// Unlike the font values, this property names no VariableSource itself; its link to
		/// TextColorSource is declared only from the source side.
		/// </summary>
		[ManuscriptProperty("Title text color", Default = "Black")]
		public Color TextColor
		{
			get
			{
				return m_textColor;
			}
			set
			{
				UpdateProperty(ref m_textColor, value);
			}
		}

		[ManuscriptProperty("Title text alignment", Default = TextAlignment.Center)]
		public TextAlignment TextAlignment
		{
			get
			{
				return m_textAlignment;
			}
			set
			{
				UpdateProperty(ref m_textAlignment, value);
			}
		}

		[ManuscriptProperty("Title location", Default = AxisTitleLocation.Start)]
		public AxisTitleLocation Location
		{
			get
			{
				return m_location;
			}
			set
			{
				UpdateProperty(ref m_location, value);
			}
		}

		[ManuscriptProperty("Title distance", Default = 2d)]
		public double Distance
		{
			get
			{
				return m_distance;
			}
			set
			{
				UpdateProperty(ref m_distance, value);
			}
		}

		/// <summary>
		/// The six targets match the six properties that name FontSource, so adding a font property
		/// means updating both this list and that property's attributes.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FontFamily", "FontSize", "SelectedFontUnit", "FontStyle", "FontWeight", "FontStretch" })]
		public string FontSource
		{
			get
			{
				return m_fontSource;
			}
			set
			{
				UpdateProperty(ref m_fontSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "TextColor" })]
		public string TextColorSource
		{
			get
			{
				return m_textColorSource;
			}
			set
			{
				UpdateProperty(ref m_textColorSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "TextAlignment" })]
		public string TextAlignmentSource
		{
			get
			{
				return m_textAlignmentSource;
			}
			set
			{
				UpdateProperty(ref m_textAlignmentSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Location" })]
		public string LocationSource
		{
			get
			{
				return m_locationSource;
			}
			set
			{
				UpdateProperty(ref m_locationSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Distance" })]
		public string DistanceSource
		{
			get
			{
				return m_distanceSource;
			}
			set
			{
				UpdateProperty(ref m_distanceSource, value);
			}
		}
	}
}
