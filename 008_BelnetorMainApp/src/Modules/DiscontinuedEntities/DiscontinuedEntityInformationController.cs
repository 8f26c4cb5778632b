/*
 * Drives the discontinued-series dialog for the root analysis of the manuscript and applies what
 * the user chose. ShowDialog reads the root node's calculation result and collects the distinct
 * non-macro discontinued series. It loads the series-list properties to find the channels already
 * suppressed, then fills and shows the dialog view model. On confirmation it either passes the
 * result to the previewer or runs the local replacement function under a progress tracker and an
 * undo transaction. The module registers the previewer, the dialog's window-position setting, the
 * view and the controller in the Unity container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.DiscontinuedEntities.ViewModels;
using Belnetor.MainApp.Modules.DiscontinuedEntities.Views;
using Prism.Modularity;
using Unity;

namespace Belnetor.MainApp.Modules.DiscontinuedEntities;

public sealed class DiscontinuedEntityInformationController : IDiscontinuedEntityInformationController
{
    private readonly ILogger m_logger;
    private readonly IErrorSink m_errorSink;
    private readonly IModalDialogHost m_dialogHost;
    private readonly IConverter m_converter;
    private readonly ManuscriptDataModel m_dataModel;
    private readonly IManuscriptViewModel m_viewModel;
    private readonly DiscontinuedEntityInformationViewModel m_dialogViewModel;
    private readonly IDiscontinuedEntityPreviewer m_previewer;
    private readonly IProgressTrackerController m_progress;

    public DiscontinuedEntityInformationController(ILogger logger,
                                                   IErrorSink errorSink,
                                                   IModalDialogHost dialogHost,
                                                   IConverter converter,
                                                   ManuscriptDataModel dataModel,
                                                   IManuscriptViewModel manuscriptViewModel,
                                                   DiscontinuedEntityInformationViewModel dialogViewModel,
                                                   IDiscontinuedEntityPreviewer previewer,
                                                   IProgressTrackerController progress)
    {
        m_logger = logger;
        m_errorSink = errorSink;
        m_dialogHost = dialogHost;
        m_converter = converter;
        m_dataModel = dataModel;
        m_viewModel = manuscriptViewModel;
        m_dialogViewModel = dialogViewModel;
        m_previewer = previewer;
        m_progress = progress;
    }

    /// <summary>
    /// Any early return leaves the manuscript untouched: no calculation result, a dialog closed
    /// without true, or a null Result.
    /// </summary>
    public void ShowDialog()
    {
        m_logger.LogDebug("Opening discontinued entity provider dialog");

        AnalysisTreeNode? node = m_dataModel.AnalysisTreeRoot;

        FullReadOnlyCalculationResult? calculation = m_dataModel.GetCalculationResult(node.AnalysisId);

        if (calculation is null)
        {
            return;
        }

        // Item2 is the id later shown beside each entity; entries whose id is a macro are dropped,
        // and Distinct removes tuples equal in both fields, so ("A","x") listed twice becomes one
        // row.
        var discontinuedSeries = calculation.DiscontinuedSeries
                                            .Where(x => !Identifier.IsMacro(x.Item2))
                                            .Distinct()
                                            .ToList();
        var properties = new SeriesListProperties();

        // This properties instance is captured by ReplaceDiscontinuedSeries below and changed
        // there when warnings are hidden.
        calculation.AnalysisProperties.LoadRecord(properties, m_converter);

        SeriesListSuppressedDiscontinuedProperties suppressed = properties.SuppressedDiscontinuedSeriesProperties;
        m_dialogViewModel.Initialize(discontinuedSeries, suppressed);

        // The view model closes the view with true only from OK or Compare, so a cancelled or
        // closed dialog returns here.
        if (m_dialogHost.ShowDialog(m_dialogViewModel) != true)
        {
            return;
        }

        DiscontinuationEntityResult? result = m_dialogViewModel.Result;

        if (result == null)
        {
            return;
        }

        // Compare only shows a preview; no replacement or suppression is applied on this path.
        if (result.IsSampleRequested)
        {
            m_previewer.ShowPreview(result);

            return;
        }

        // The local function runs up to its first await before Await is reached; TryCatch sends
        // any exception from the tracked task to the error sink.
        Task task = ReplaceDiscontinuedSeries(result);
        m_errorSink.TryCatch(() => m_progress.Await(task, null, "Replacing discontinued series"));

        return;

        // Captures node, properties and discontinuedSeries from ShowDialog, so it works on the
        // same series list the dialog was built from.
        async Task ReplaceDiscontinuedSeries(DiscontinuationEntityResult result)
        {
            TaskUtilities.VerifyAccess();

            // Suppression and replacement edits share one undo entry, and Commit is reached only
            // when one of them really changed something.
            using var transaction = new ManuscriptViewModelUndoTransaction(m_viewModel, "Replaced discontinued series");

            bool anyChanges = false;

            if (result.HideAllWarnings)
            {
                // The suppressed list is replaced, not merged: if X was suppressed before and A
                // and B are discontinued now, the list afterwards holds only A and B, each with a
                // new channel id.
                properties.SuppressedDiscontinuedSeriesProperties = new SeriesListSuppressedDiscontinuedProperties();

                foreach ((string name, _) in discontinuedSeries)
                {
                    properties.SuppressedDiscontinuedSeriesProperties
                              .Channels.Add(new SeriesListSuppressedDiscontinuedSeriesChannelProperties
                              {
                                  ChannelId = Manuscript.CreateChannelId(), Name = name,
                              });

                    anyChanges = true;
                }

                // anyChanges is true here only when discontinuedSeries is not empty.
                if (anyChanges)
                {
                    m_viewModel.PropertiesChanged(node.AnalysisId,
                                                  properties,
                                                  null,
                                                  "Suppressed discontinued series warning");
                }
            }

            // Keys, the discontinued series, are wrapped as ItemIdentifier; values stay as
            // replacement series names.
            var replacements = result.Replacements.ToDictionary(t => new ItemIdentifier(t.Key), t => t.Value);

            if (replacements.Count > 0)
            {
                // Reads the analysis properties again from the data model rather than reusing the
                // series-list record loaded above.
                AnalysisProperties analysisProperties = m_dataModel.GetAnalysisProperties(node.AnalysisId);

                // The awaited flag says whether any series was replaced; only then are the
                // properties written back. ConfigureAwait(true) resumes on the captured context
                // for the data model calls that follow.
                if (await m_dataModel.ResolveRelativeReferences
                                     .ReplaceSeries(analysisProperties, replacements, null, true, true, null, CancellationToken.None)
                                     .ConfigureAwait(true))
                {
                    m_dataModel.UpdateManuscriptProperties(analysisProperties);
                    anyChanges = true;
                }
            }

            if (anyChanges)
            {
                transaction.Commit();
            }
        }
    }
}

/// <summary>
/// Prism module that connects the dialog's types, so the controller can be resolved with its
/// previewer, view and view model.
/// </summary>
public sealed class DiscontinuedEntityInformationModule : IModule
{
    private readonly IUnityContainer m_container;
    private readonly IApplicationInformation m_applicationInformation;
    private readonly ISettingsRepository m_settingsRepository;

    public DiscontinuedEntityInformationModule(IUnityContainer container,
                                               ISettingsRepository settingsRepository,
                                               IApplicationInformation applicationInformation)
    {
        m_settingsRepository = settingsRepository;
        m_applicationInformation = applicationInformation;
        m_container = container;
    }

    public void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry)
    {
        m_container.RegisterType<IDiscontinuedEntityPreviewer, DiscontinuedEntityPreviewer>();

        // Window size and position are kept in a registry key under the application's state,
        // starting at 600 by 480 before anything has been saved.
        m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
         typeof(DiscontinuedEntityInformationViewModel).Name,
         true,
         RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName,
                                                          "DiscontinuedEntityInformatioDialog"),
         new Dictionary<string, object> { ["Height"] = 480.0, ["Width"] = 600.0 });
        m_container.RegisterType<IDialogView<DiscontinuedEntityInformationViewModel>,
            DiscontinuedEntityInformationView>();

        m_container
           .RegisterType<IDiscontinuedEntityInformationController, DiscontinuedEntityInformationController>();
    }

    /// <summary>
    /// Has nothing to do once registration is done.
    /// </summary>
    public void OnInitialized(Prism.Ioc.IContainerProvider containerProvider) { }
}
