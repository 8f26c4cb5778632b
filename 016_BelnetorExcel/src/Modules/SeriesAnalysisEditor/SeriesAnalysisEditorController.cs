/*
 * Opens the modal series-analysis editor for one calculation setting. A view model is resolved
 * from the container, initialized with the setting and the title mode, and then shown through the
 * dialog host. Debug logging runs before and after. The dialog result is only logged and is not
 * returned.
 */
using Belnetor.Excel.Core;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Modules.SeriesAnalysisEditor
{
	using ZallaRen.Common;
	using ZallaRen.WpfClient;

	public sealed class SeriesAnalysisEditorController : ISeriesAnalysisEditorController
	{
		private readonly IModalDialogHost m_dialogHost;
		private readonly ILogger m_logger;
		private readonly IResolver m_resolver;

		public SeriesAnalysisEditorController(ILogger logger, IResolver resolver, IModalDialogHost dialogHost)
		{
            m_dialogHost = dialogHost;
            m_resolver = resolver;
            m_logger = logger;
        }

		void ISeriesAnalysisEditorController.EditAnalysis(SeriesCalculationSetting seriesCalculationSetting, TitleMode titleMode)
		{
            // A null setting throws here, before anything is logged or resolved.
            ArgumentNullExceptionEx.ThrowIfNull(seriesCalculationSetting, nameof(seriesCalculationSetting));

			if (m_logger.IsDebugEnabled)
			{
				m_logger.LogDebug($"Begin edit of analys for series calculation setting with id='{seriesCalculationSetting.PrimaryName}'");
			}

			var viewModel = m_resolver.Resolve<SeriesAnalysisEditorViewModel>();

			viewModel.Initialize(seriesCalculationSetting, titleMode);

			var result = m_dialogHost.ShowDialog(viewModel);

			if (m_logger.IsDebugEnabled)
			{
				m_logger.LogDebug($"Edit of analys for series calculation setting with id='{seriesCalculationSetting.PrimaryName}' ended with {result} as result");
			}
		}
    }
}
