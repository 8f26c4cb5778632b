/*
 * A style sheet document built on the shared data document base. Its manuscript view model is
 * switched into style sheet mode when the document is created. When the document is saved, it does
 * not write the manuscript itself. Instead it collects the analysis properties of every chart in
 * the manuscript, writes them as a style sheet through the style sheet controller, and returns
 * that output parsed as XML.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.ViewModels;
using Unity;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A style sheet being edited: a manuscript whose charts show the styles; it is saved as the
	/// style sheet of those charts' analysis properties.
	/// </summary>
	public sealed class StyleSheetDocument : DataDocumentBase
	{
		public const string DocumentTypeName = nameof(StyleSheetDocument);

		public StyleSheetDocument(
			IUnityContainer container,
			ManuscriptDataModel manuscriptDataModel,
			IManuscriptViewModel manuscriptViewModel,
			ICommandBarService commandBarService,
			IUsageCounter usageCounter,
			ILogger logger,
			IErrorSink errorSink,
			IStorageRepository storageRepository,
			IProgressTrackerController progressTracker,
			IStyleSheetController styleSheetController,
			ITemporaryFileManager temporaryFileManager,
			IShareData shareData,
			ImageGenerator imageGenerator)
			: base(container, manuscriptDataModel, manuscriptViewModel, commandBarService, usageCounter, logger, errorSink, storageRepository, progressTracker, styleSheetController, temporaryFileManager, shareData, imageGenerator)
		{
			// Set in the constructor, so the manuscript view model is in style sheet mode before
			// any view uses it.
			manuscriptViewModel.IsForStyleSheet = true;
		}

		public override string DocumentType => DocumentTypeName;

		protected override XDocument SaveToXmlDocument(bool? embedInHouseSeries)
		{
			// One set of analysis properties per chart tree node, looked up by the node's analysis
			// id and kept in the order of the nodes.
			var charts = ManuscriptData.GetAllChartTreeNodes().Select(n => ManuscriptData.GetAnalysisProperties(n.AnalysisId)).ToList();
			using var stream = new MemoryStream();
			StyleSheetController.SaveStyleSheet(stream, charts);
			// Writing leaves the stream positioned at its end, so it is rewound for XDocument.Load
			// to read from the start. The parsed document no longer needs the stream once it is
			// disposed.
			stream.Position = 0;
			return XDocument.Load(stream);
		}
	}
}
