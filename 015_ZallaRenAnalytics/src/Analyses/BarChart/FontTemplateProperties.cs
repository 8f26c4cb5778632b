/*
 * Holds the font and text margin settings used by chart text, each stored through UpdateProperty.
 * The font weight is the one setting whose default comes from the instance rather than only its
 * attribute. The constructor's weight sets both the starting value and what the IPropertyDefault
 * members report, so bold and regular fonts can be built from one class.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class FontTemplateProperties : PropertyChangedBase, IPropertyDefault
	{
		/// <summary>
		/// InjectionConstructor makes Unity use this overload, which gives a regular weight.
		/// </summary>
		[InjectionConstructor]
		public FontTemplateProperties()
			: this(FontWeights.Regular)
		{
		}

		/// <summary>
		/// Kept apart from m_fontWeight so the reported default stays the constructor's weight
		/// after FontWeight is changed.
		/// </summary>
		private readonly FontWeight m_defaultFontWeight;

		public FontTemplateProperties(FontWeight defaultFontWeight)
		{
			m_defaultFontWeight = defaultFontWeight;
			m_fontWeight = m_defaultFontWeight;
		}

		#region TextColor

		private Color m_textColor = Colors.Black;

		[ManuscriptProperty("Text color", Default = "Black")]
		public Color TextColor
		{
			get { return m_textColor; }
			set { UpdateProperty(ref m_textColor, value); }
		}

		#endregion

		#region Font Family

		private FontFamily m_fontFamily;

		[ManuscriptProperty("Font family")]
		public FontFamily FontFamily
		{
			get { return m_fontFamily; }
			set { UpdateProperty(ref m_fontFamily, value); }
		}

		#endregion

		#region Font Size

		private double m_fontSize = 14.0;

		[ManuscriptProperty("Font size", Default = "14")]
		public double FontSize
		{
			get { return m_fontSize; }
			set { UpdateProperty(ref m_fontSize, value); }
		}

		#endregion

		#region Font Style

		private FontStyle m_fontStyle = FontStyles.Normal;

		[ManuscriptProperty("Font style", Default = "Normal")]
		public FontStyle FontStyle
		{
			get { return m_fontStyle; }
			set { UpdateProperty(ref m_fontStyle, value); }
		}

		#endregion

		#region Font Weight

		private FontWeight m_fontWeight;

		[ManuscriptProperty("Font weight", Default = "Regular")]
		public FontWeight FontWeight
		{
			get { return m_fontWeight; }
			set { UpdateProperty(ref m_fontWeight, value); }
		}

		#endregion

		#region Font Stretch

		private FontStretch m_fontStretch = FontStretches.Normal;

		[ManuscriptProperty("Font strech", Default = "Normal")]
		public FontStretch FontStretch
		{
			get { return m_fontStretch; }
			set { UpdateProperty(ref m_fontStretch, value); }
		}

		#endregion

		#region UniformMargin

		private bool m_uniformMargin;

		[ManuscriptProperty("Uniform margin", Default = true)]
		public bool UniformMargin
		{
			get { return m_uniformMargin; }
			set { UpdateProperty(ref m_uniformMargin, value); }
		}

		#endregion

		#region Margin

		private Thickness m_margin;

		[ManuscriptProperty("Text margin", Default = "0")]
		public Thickness Margin
		{
			get { return m_margin; }
			set { UpdateProperty(ref m_margin, value); }
		}

		#endregion

		#region IPropertyDefault members
		/// <summary>
		/// Only FontWeight reports a default and every other name returns false. Callers must check
		/// this before calling GetDefaultValue, which throws for those names.
		/// </summary>
		public bool HasDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(FontWeight):
					return true;

				default:
					return false;
			}
		}

		public object GetDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(FontWeight):
					return m_defaultFontWeight;

				default:
					// Reached for any name other than FontWeight, null included. It throws an
					// ArgumentOutOfRangeException carrying the name, for example FontSize.
					throw new ArgumentOutOfRangeException(
						nameof(propertyName),
						propertyName,
						"Property does not have a default.");
			}
		}
		#endregion
	}
}
