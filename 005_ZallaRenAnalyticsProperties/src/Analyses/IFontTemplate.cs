using System.Windows;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// Interface for templates exposing font information
	/// </summary>
	public interface IFontTemplate
	{
		/// <summary>
		/// Gets the text color
		/// </summary>
		Color TextColor { get; }

		/// <summary>
		/// Gets the font family
		/// </summary>
		FontFamily FontFamily { get; }

		/// <summary>
		/// Gets the font size
		/// </summary>
		double FontSize { get; }

		/// <summary>
		/// Gets the font weight
		/// </summary>
		FontWeight FontWeight { get; }

		
		/// <summary>
		/// Gets the font style
		/// </summary>
		FontStyle FontStyle { get; }

		/// <summary>
		/// Gets the font stretch
		/// </summary>
		FontStretch FontStretch { get; }
	}
}
