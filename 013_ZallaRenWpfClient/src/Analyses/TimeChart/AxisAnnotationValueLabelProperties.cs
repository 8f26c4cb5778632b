/*
 * Extends the shared axis value label settings with two extra values for a label drawn on an axis
 * annotation: whether it uses a custom style, and its orientation. Each value has a string source
 * property whose VariableTargets names it, and all four setters pass their backing field to the
 * inherited UpdateProperty.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Services;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	[ManuscriptGenerator]
	public class AxisAnnotationValueLabelProperties : AxisValueLabelPropertiesBase
	{
		private bool m_useCustomStyle;
		/// <summary>
		/// Initialized to Vertical because the enum's zero value is Horizontal; without this
		/// initializer the field would start out different from the property's declared Default of
		/// Vertical.
		/// </summary>
		private Orientation m_horizontalOrientation = Orientation.Vertical;

		private string m_useCustomStyleSource;
		private string m_horizontalOrientationSource;

		[ManuscriptProperty("Use custom style", Default = false, IsStyle = true)]
		public bool UseCustomStyle
		{
			get
			{
				return m_useCustomStyle;
			}
			set
			{
				UpdateProperty(ref m_useCustomStyle, value);
			}
		}

		[ManuscriptProperty("Orientation", Default = Orientation.Vertical)]
		public Orientation HorizontalOrientation
		{
			get
			{
				return m_horizontalOrientation;
			}
			set
			{
				UpdateProperty(ref m_horizontalOrientation, value);
			}
		}

		/// <summary>
		/// The names in VariableTargets must match the property names exactly, including the
		/// HorizontalOrientation name used by the next source.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseCustomStyle" })]
		public string UseCustomStyleSource
		{
			get
			{
				return m_useCustomStyleSource;
			}
			set
			{
				UpdateProperty(ref m_useCustomStyleSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "HorizontalOrientation" })]
		public string HorizontalOrientationSource
		{
			get
			{
				return m_horizontalOrientationSource;
			}
			set
			{
				UpdateProperty(ref m_horizontalOrientationSource, value);
			}
		}
	}
}
