using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the border properties.
	/// </summary>
	public class BorderProperties : BorderTemplateProperties
	{
		/// <summary>
		/// Each flag picks between the template value and the custom value of the matching property
		/// in BorderTemplateProperties.
		/// </summary>
		private bool m_useCustomBackgroundColor;
		private bool m_useCustomBorderColor;
		private bool m_useCustomMargin;
		private bool m_useCustomBorderWidth;
		private bool m_useCustomBorderRounding;

		/// <summary>
		/// Gets or sets a value indicating whether a custom background color is used.
		/// </summary>
		/// <value>
		///  True to use custom background color; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom background color", Default = false, IsPinning = true ) ]
		public bool UseCustomBackgroundColor
		{
			// IsPinning marks this as the switch flag for the background colour, in the same way
			// as the other custom flags.
			get => m_useCustomBackgroundColor;

			set => UpdateProperty( ref m_useCustomBackgroundColor, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom border color is used.
		/// </summary>
		/// <value>
		///  True to use custom border color; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom border color", Default = false, IsPinning = true ) ]
		public bool UseCustomBorderColor
		{
			get => m_useCustomBorderColor;

			set => UpdateProperty( ref m_useCustomBorderColor, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom margin is used.
		/// </summary>
		/// <value>
		///  True to use custom margin; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom margin", Default = false, IsPinning = true ) ]
		public bool UseCustomMargin
		{
			get => m_useCustomMargin;

			set => UpdateProperty( ref m_useCustomMargin, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom border width is used.
		/// </summary>
		/// <value>
		///  True to use custom border width; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom border width", Default = false, IsPinning = true ) ]
		public bool UseCustomBorderWidth
		{
			get => m_useCustomBorderWidth;

			set => UpdateProperty( ref m_useCustomBorderWidth, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether a custom border rounding is used.
		/// </summary>
		/// <value>
		///  True to use custom border rounding; otherwise, false.
		/// </value>
		[ ManuscriptProperty( "Use custom border rounding", Default = false, IsPinning = true ) ]
		public bool UseCustomBorderRounding
		{
			get => m_useCustomBorderRounding;

			set => UpdateProperty( ref m_useCustomBorderRounding, value );
		}
	}
}
