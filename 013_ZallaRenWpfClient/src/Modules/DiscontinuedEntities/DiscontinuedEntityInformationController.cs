using System;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities.ViewModels;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
    /// <summary>
    /// Shows the discontinued (or alternative) series of a document with the series offered in
    /// their place, and hands the user's choice to the document to replace them.
    /// </summary>
    public sealed class DiscontinuedEntityInformationController : IDiscontinuedEntityInformationController
    {
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IResolver m_resolver;

        public DiscontinuedEntityInformationController(ILogger logger, IErrorSink errorSink, IModalDialogHost dialogHost, IResolver resolver)
        {
            m_logger = logger;
            m_errorSink = errorSink;
            m_dialogHost = dialogHost;
            m_resolver = resolver;
        }

        public void ShowDialog(IDiscontinuedSeriesReplacer target, DiscontinuedDialogSettings settings)
        {
            settings ??= DiscontinuedDialogSettings.For(ReplacementKind.DiscontinuedSeries, false);
            m_logger.LogDebug("Opening discontinued entity dialog");

            DiscontinuedInformation information = target.GetDiscontinuedInformation(settings.Kind);
            if (information == null || information.DiscontinuedSeries.Count == 0)
                return;

            var model = m_resolver.Resolve<DiscontinuedEntityInformationViewModel>();
            model.Initialize(information, settings);

            // False and null (the window closed) both cancel.
            if (m_dialogHost.ShowDialog(model) != true || model.Result == null)
                return;

            try
            {
                WaitWithDispatcher.Wait(target.Replace(model.Result));
            }
            catch (Exception exception)
            {
                m_errorSink.ReportError(exception, "Unable to replace discontinued series");
            }
        }
    }
}
