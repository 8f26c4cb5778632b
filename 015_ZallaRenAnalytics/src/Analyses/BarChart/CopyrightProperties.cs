using System.Windows;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class CopyrightProperties : TextProperties
	{
		#region Constructors

		public CopyrightProperties()
			: base(TextAlignment.Right)
		{
		}

		protected CopyrightProperties(FontProperties font)
			: base(font, TextAlignment.Right)
		{
		}

		#endregion
	}

	public class CopyrightTemplateProperties : TextTemplateProperties<FontTemplateProperties>
	{
		#region Constructors

		public CopyrightTemplateProperties()
			: base(TextAlignment.Right)
		{
		}

		protected CopyrightTemplateProperties(
			FontTemplateProperties font)
			: base(font, TextAlignment.Right)
		{
		}

		#endregion

		#region TextOutput

		private string m_textOutput;

		[PresentationProperty]
		public string TextOutput
		{
			get { return m_textOutput; }
			set { UpdateProperty(ref m_textOutput, value); }
		}

		#endregion

		#region ExpressionContext

		/// <summary>
		/// A plain auto-property, so assigning it bypasses UpdateProperty, unlike TextOutput above.
		/// </summary>
		[PresentationProperty]
		public IExpressionContext ExpressionContext { get; set; }

		#endregion

		#region IPropertyDefault members

		public override bool HasDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(TextMode):
					return true;

				default:
					return base.HasDefaultValue(propertyName);
			}
		}

		/// <summary>
		/// Only TextMode is answered here; other names go to TextTemplateProperties.
		/// HasDefaultValue must return true for every name this method handles.
		/// </summary>
		public override object GetDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(TextMode):
					return TextMode.Logo;

				default:
					return base.GetDefaultValue(propertyName);
			}
		}
		#endregion
	}
}
