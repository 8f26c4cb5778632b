using System;
using System.Linq;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Common;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// Makes the thumbnail stored with a binder file: the first presentation of the given item
	/// that has its document open, rendered through the chart renderer.
	/// </summary>
	public static class BinderThumbnailGenerator
	{
		private static readonly Size ThumbnailSize = new Size(300, 240);

		/// <summary>
		/// The thumbnail as image bytes; none when no presentation of the item has its document
		/// open or the rendering fails (the failure is reported, the binder is saved without it).
		/// </summary>
		public static byte[]? GenerateThumbnail(BinderItemPropertiesBase? item, IUsageCounter usageCounter, IErrorSink errorSink)
		{
			var presentation = item?.Presentations().OfType<PresentationViewProperties>().FirstOrDefault(p => p.DocumentBase is DataDocumentBase);
			if (presentation == null)
				return null;
			try
			{
				var document = (DataDocumentBase)presentation.DocumentBase!;
				var renderer = new ChartRenderer(document.Resolver, document.ManuscriptView) { AnalysisId = presentation.PresentationId };
				var bytes = new ImageGenerator(errorSink).CreateImageAsBytes(renderer.ViewModel, ThumbnailSize, true, 96);
				usageCounter.Increment("Binder.GenerateThumbnail");
				return bytes;
			}
			catch (Exception ex)
			{
				errorSink.ReportError(ex, "Failed to create the binder thumbnail");
				return null;
			}
		}
	}
}
