using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the border around <see cref="BarChartTemplateProperties{TMainTitleProperties,TSubtitleProperties,TCopyrightProperties,TFontProperties,TBorderProperties,TLocalizedFrequencyNameProperties,TMagnitudeNameProperties,TLegendProperties,TGraphAreaProperties,TAlternatingRowProperties}"/>.
	/// </summary>
	public class BorderTemplateProperties : PropertyChangedBase
	{
		/// <summary>
		/// Uniform margin is on by default, so Margin reports the left side of the thickness, which
		/// is 1.0.
		/// </summary>
		private bool m_uniformMargin = true;
		private Thickness m_margin = new Thickness( 1.0 );
		/// <summary>
		/// The field starts as a transparent colour, while the declared default is a grey colour.
		/// </summary>
		private Color m_borderColor;
		private double m_borderWidth;
		private bool m_borderRounding;
		/// <summary>
		/// Background and BackgroundColor are stored separately; they are linked only through the
		/// mirror attribute on Background.
		/// </summary>
		private GradientColor m_background = GradientColor.Default;
		private Color m_backgroundColor = Colors.White;

		/// <summary>
		/// Gets the background of the area.
		/// </summary>
		[ ManuscriptNestedProperty( TreatAsValueType = true, Default = "White" ) ]
		[ ManuscriptPropertyMirror( "StartColor", nameof( BackgroundColor ), TransferBack = "ApplyLegacy" ) ]
		public GradientColor Background
		{
			get => m_background;

			set => UpdateProperty( ref m_background, value );
		}

		/// <summary>
		/// Gets or sets the background color of the area.
		/// </summary>
		[ ManuscriptProperty( "Background color", Default = "White", ReadOnly = true ) ]
		public Color BackgroundColor
		{
			get => m_backgroundColor;

			set => UpdateProperty( ref m_backgroundColor, value );
		}

		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		[ ManuscriptProperty( "Border color", Default = "#FF7F7F7F" ) ]
		public Color BorderColor
		{
			get => m_borderColor;

			set => UpdateProperty( ref m_borderColor, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether the margin should be the same on all four sides.
		/// </summary>
		/// <value>
		///   <c>true</c> if having the same margin on all four sides; otherwise, <c>false</c>.
		/// </value>
		[ ManuscriptProperty( "Uniform margin", Default = true ) ]
		public bool UniformMargin
		{
			get => m_uniformMargin;

			set => UpdateProperty( ref m_uniformMargin, value );
		}

		/// <summary>
		/// Gets or sets the margin between plot-area and border-edge.
		/// </summary>
		[ ManuscriptProperty( "Margin", Default = 1.0 ) ]
		public double Margin
		{
			// With a non-uniform margin this reports 1.0 whatever the sides are, because a single
			// number cannot describe four different sides.
			get => UniformMargin ? m_margin.Left : 1.0;

			// ReSharper disable once ValueParameterNotUsed
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the margin between plot-area and border-edge.
		/// </summary>
		[ ManuscriptProperty( "Margin", Default = "1", DirectsOtherProperties = true ) ]
		public Thickness Margin2
		{
			// Margin2 holds the real four-sided margin, and its declared default of 1 matches the
			// initial Thickness(1.0).
			get => m_margin;

			set => UpdateProperty( ref m_margin, value );
		}

		/// <summary>
		/// Gets or sets the width of the border.
		/// </summary>
		[ ManuscriptProperty( "Border width", Default = 1.0 ) ]
		public double BorderWidth
		{
			get => m_borderWidth;

			set => UpdateProperty( ref m_borderWidth, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether the corners are rounded.
		/// </summary>
		/// <value>
		/// True if the corners are rounded; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Rounded corners", Default = false ) ]
		public bool BorderRounding
		{
			get => m_borderRounding;

			set => UpdateProperty( ref m_borderRounding, value );
		}
	}
}
