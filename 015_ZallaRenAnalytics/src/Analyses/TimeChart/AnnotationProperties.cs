/*
 * Base for annotation settings. It carries the ornament id and uses it, through
 * ManuscriptPropertiesBase.CreateChannelPropertyName, as its string form.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	public abstract class AnnotationProperties : PropertyChangedBase
	{
		[ManuscriptChannelIdProperty]
		public string OrnamentId { get; set; }

		public override string ToString()
		{
			return ManuscriptPropertiesBase.CreateChannelPropertyName(OrnamentId);
		}
	}
}
