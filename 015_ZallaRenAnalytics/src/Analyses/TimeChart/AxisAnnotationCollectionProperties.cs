/*
 * Holds a get-only list of axis annotation settings, created in the constructor, so the property
 * is never null and its reference never changes.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using ZallaRen.Common.Collections;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	public class AxisAnnotationCollectionProperties : PropertyChangedBase
	{
		public AxisAnnotationCollectionProperties()
		{
			Annotations = new ObservableItemCollection<AxisAnnotationProperties>();
		}

		[ManuscriptChannelsProperty]
		public ObservableItemCollection<AxisAnnotationProperties> Annotations { get; }
	}
}
