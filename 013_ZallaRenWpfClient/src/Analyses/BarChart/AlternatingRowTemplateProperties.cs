using System.Windows.Media;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the view of rows with alternating background color in <see cref="GraphAreaTemplateProperties{TBankProperties,TAlternatingRowProperties}"/>
	/// </summary>
	public class AlternatingRowTemplateProperties : PropertyChangedBase, IPropertyDefault
	{
		/// <summary>
		/// There is one default background per row index: index 0 uses the first colour and index 1
		/// the second, so the two alternating rows differ slightly.
		/// </summary>
		private static readonly Color[] DefaultBackgroundColors =
			{
				Color.FromRgb( 235, 235, 235 ),
				Color.FromRgb( 241, 241, 241 )
			};

		private readonly int m_index;
		private Color m_backgroundColor;
		private Color m_separatorColor;

		/// <summary>
		/// Initializes a new instance of the <see cref="AlternatingRowTemplateProperties"/> class.
		/// </summary>
		/// <param name="index">
		/// The index. Can only be 0 or 1.
		/// </param>
		public AlternatingRowTemplateProperties( int index )
		{
			// Only indices 0 and 1 are accepted, because the index is used directly to look up
			// DefaultBackgroundColors in GetDefaultValue.
			if ( index < 0 || index > 1 )
			{
				throw new System.ArgumentOutOfRangeException( nameof( index ), index, "Only 0 and 1 are valid. " );
			}

			m_index = index;
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[ZallaRen.Analytics.Document.ManuscriptPropertyAttribute( "Background color." )]
		public Color BackgroundColor
		{
			get => m_backgroundColor;

			set => UpdateProperty( ref m_backgroundColor, value );
		}

		/// <summary>
		/// Gets or sets the color of the separator.
		/// </summary>
		[ZallaRen.Analytics.Document.ManuscriptPropertyAttribute( "Separator color." )]
		public Color SeparatorColor
		{
			get => m_separatorColor;

			set => UpdateProperty( ref m_separatorColor, value );
		}

		#region IPropertyDefault members

		/// <summary>
		/// Gets a value indicating whether the specified property has a default value.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <returns>True if the property has a default value that can be returned by GetDefaultValue.</returns>
		public bool HasDefaultValue( string propertyName ) => ( propertyName == nameof( BackgroundColor ) || propertyName == nameof( SeparatorColor ) );

		/// <summary>
		/// Gets the default value for the specified property.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <returns>The default value.</returns>
		public object GetDefaultValue( string propertyName )
		{
			// Every name for which HasDefaultValue returns true must have a case here, otherwise
			// the lookup throws.
			switch ( propertyName )
			{
				case nameof( BackgroundColor ): return DefaultBackgroundColors[m_index];
				case nameof( SeparatorColor ): return Colors.Black;
				// Names outside the two colour properties throw instead of returning null, so
				// callers should check HasDefaultValue first.
				default: throw new System.ArgumentOutOfRangeException( nameof( propertyName ), propertyName, "No default." );
			}
		}

		#endregion

	}
}
