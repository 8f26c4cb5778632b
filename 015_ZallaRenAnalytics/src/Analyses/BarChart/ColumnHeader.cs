/*
 * Defines the property sets for a bar chart column header or footer. ColumnHeaderProperties is a
 * text block that starts bold and centred. It adds a ShowScaling flag whose reported default is
 * fixed per instance by its constructor, so one class serves both a header (default true) and a
 * footer (default false). ColumnHeaderTemplateProperties holds the template-level font, which is
 * also bold by default, and a text alignment.
 */
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class ColumnHeaderProperties : TextProperties
	{
		/// <summary>
		/// Returned as the ShowScaling default by GetDefaultValue; it is readonly, so it is fixed
		/// when the object is built.
		/// </summary>
		private readonly bool m_defaultShowScaling;

		public ColumnHeaderProperties(bool defaultShowScaling)
			: base(new FontProperties(FontWeights.Bold), TextAlignment.Center)
		{
			m_defaultShowScaling = defaultShowScaling;
		}

		protected ColumnHeaderProperties(FontProperties font, bool defaultShowScaling)
			: base(font, TextAlignment.Center)
		{
			m_defaultShowScaling = defaultShowScaling;
		}

		#region ShowScaling
		private bool m_showScaling;

		[ManuscriptProperty("Show scaling", Default = true)]
		public bool ShowScaling
		{
			get { return m_showScaling; }
			set { UpdateProperty(ref m_showScaling, value); }
		}
		#endregion

		#region IPropertyDefault members

		/// <summary>
		/// Only ShowScaling is answered here; every other name goes to TextProperties, which keeps
		/// reporting defaults for the settings it owns.
		/// </summary>
		public override bool HasDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(ShowScaling):
					return true;

				default:
					return base.HasDefaultValue(propertyName);
			}
		}

		public override object GetDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(ShowScaling):
					// Returns the flag given to the constructor, not the current ShowScaling
					// value.
					return m_defaultShowScaling;

				default:
					return base.GetDefaultValue(propertyName);
			}
		}

		#endregion
	}

	public class ColumnHeaderTemplateProperties : PropertyChangedBase
	{
		public ColumnHeaderTemplateProperties()
		{
			Font = new FontTemplateProperties(FontWeights.Bold);
		}

		protected ColumnHeaderTemplateProperties(
			FontTemplateProperties font)
		{
			Font = font;
		}

		#region Font

		[ManuscriptNestedProperty]
		public FontTemplateProperties Font { get; }

		#endregion

		#region TextAlignment

		private TextAlignment m_textAlignment;

		[ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
		public TextAlignment TextAlignment
		{
			get { return m_textAlignment; }
			set { UpdateProperty(ref m_textAlignment, value); }
		}

		#endregion
	}
}
