/*
 * Makes the font and color settings addressable as a channel item keyed by OrnamentId. It hands
 * variable resolution to ManuscriptUtilities under the base type.
 */
using System.Collections.Generic;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public abstract class AnnotationProperties : StyleFontPropertiesBase, IChannelItem
	{
		string IChannelItem.AnalysisChannelId { get { return OrnamentId; } set { OrnamentId = value; } }

		[ManuscriptChannelIdPropertyAttribute]
		public string OrnamentId { get; set; }

		/// <summary>
		/// Returns null when no id is set; otherwise it returns the channel property name built
		/// from the id.
		/// </summary>
		public override string ToString()
		{
			if (this.OrnamentId == null)
			{
				return null;
			}
			return ZallaRen.AnalyticsProperties.Manuscript.CreateChannelPropertyName(this.OrnamentId);
		}

		static AnnotationProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<AnnotationProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Passes StyleFontPropertiesBase as the type, since this class adds no variable-backed
		/// properties of its own.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(StyleFontPropertiesBase), __store, __variables, __converter);
		}

	}
}
