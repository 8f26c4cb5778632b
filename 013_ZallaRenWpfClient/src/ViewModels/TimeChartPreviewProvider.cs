/*
 * Builds a line chart preview of one entity. The named template is loaded off the calling thread,
 * and a child container gets the manuscript registrations. The template's manuscript is then
 * loaded with the entity added, and the view model of its selected analysis is resolved,
 * initialized in background mode and returned while its calculation runs unawaited. Failures are
 * reported through the error sink and yield null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Templates;
using ZallaRen.WpfClient.Documents;
using Unity;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// The preview of a series: the "Line chart" template applied to it in a manuscript of its own
    /// (registered as a document's, <see cref="ManuscriptDocumentFactory{T}"/>), shown by the time
    /// chart view model in background render mode and calculated at once. Null when the template
    /// or the chart can't be had; the error is reported.
    /// </summary>
    public sealed class TimeChartPreviewProvider : ITimeChartPreviewProvider
    {
        private const string PreviewTemplate = "Line chart";

        private readonly IUnityContainer m_container;
        private readonly ITemplateReferenceCollectionSource m_templates;
        private readonly IFileLoader m_fileLoader;
        private readonly IErrorSink m_errorSink;

        public TimeChartPreviewProvider(IUnityContainer container, ITemplateReferenceCollectionSource templates, IFileLoader fileLoader, IErrorSink errorSink)
        {
            m_container = container;
            m_templates = templates;
            m_fileLoader = fileLoader;
            m_errorSink = errorSink;
        }

        public IAnalysisViewModel CreatePreview(IEntity entity)
        {
            try
            {
                // Task.Run keeps the awaits in LoadTemplate off the caller's synchronization
                // context while this thread blocks; GetResult rethrows the original exception,
                // which the catch reports.
                var data = Task.Run(LoadTemplate).GetAwaiter().GetResult();
                // A missing template returns null here without a report.
                if (data == null)
                    return null!;

                // Registrations made on the child container stay with this preview and leave the
                // parent untouched.
                var container = m_container.CreateChildContainer();
                ManuscriptDocumentFactory<IDocument>.RegisterManuscript(container);
                // CalendarChartViewModel is registered under "TimeChart" only when that name is
                // not registered yet.
                if (!container.IsRegistered<IAnalysisViewModel>("TimeChart"))
                    container.RegisterType<IAnalysisViewModel, CalendarChartViewModel>("TimeChart");

                var model = container.Resolve<ManuscriptDataModel>();
                model.LoadFromData(data);
                model.AddTemplateEntity(entity.PrimaryName);
                var manuscript = container.Resolve<ManuscriptViewModel>();
                manuscript.InitializePresentation(true);

                var analysisId = manuscript.SelectedAnalysisId;
                // The analysis name picks the registration, so a "TimeChart" analysis resolves
                // CalendarChartViewModel.
                var preview = container.Resolve<IAnalysisViewModel>(manuscript.GetAnalysisInformation(analysisId).AnalysisName);
                preview.Initialize(analysisId, manuscript, true);
                // Not awaited: the preview returns at once, and a failed calculation is reported
                // with the entity's name.
                model.CalculateAsync(new CalculationContext(null, EntityDownloadReason.EntityToolTipPreview), CancellationToken.None)
                    .ReportError(m_errorSink, "The preview of " + entity.PrimaryName + " could not be calculated.");
                return preview;
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "The preview of {0} could not be made.", entity.PrimaryName);
                return null!;
            }
        }

        private async Task<ManuscriptDataModel.ManuscriptLoadData?> LoadTemplate()
        {
            // Only the reference is used; no template by that name gives null.
            var (reference, _) = await m_templates.GetTemplateByName(PreviewTemplate).ConfigureAwait(false);
            if (reference == null)
                return null;
            // DownloadIfExpired lets a cached copy serve until it expires; exceptions from the
            // download or validation reach the catch in CreatePreview.
            var download = await m_fileLoader.DownloadXmlFileAndDeserializeAsync<ManuscriptDataModel.ManuscriptLoadData>(reference.Source, CachePreference.DownloadIfExpired, null, "config.general", CancellationToken.None).ConfigureAwait(false);
            var data = download.Result("Failed to download the preview template. ");
            await data.Validate().ConfigureAwait(false);
            return data;
        }
    }
}
