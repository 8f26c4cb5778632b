/*
 * View model of the dialog that lists each discontinued entity with its replacement options.
 * Initialize downloads every entity, builds one row view model for each download that succeeds,
 * and notes whether any entity is not suppressed yet. Each row reports selection changes through
 * SelectionChangedCallback, which refreshes the enabled state of OK, Compare and Replace All. OK
 * and Compare build a DiscontinuationEntityResult from the selected options, store it in Result
 * and close the view with true, and the controller reads Result after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Modules.DiscontinuedEntities.ViewModels;

public sealed class DiscontinuedEntityInformationViewModel : WindowViewModelBase<IDialogView<DiscontinuedEntityInformationViewModel>>
{
    private readonly IEntityCatalog m_entityCatalog;
    private readonly IErrorSink m_errorSink;
    private readonly IResolver m_resolver;
    private readonly ObservableCollection<DiscontinuedEntityViewModel> m_entities = [];
    private bool m_isBusy;
    private bool m_hideWarnings = true;
    private bool m_canHideAnyEntities;

    public DiscontinuedEntityInformationViewModel(IDialogView<DiscontinuedEntityInformationViewModel> view,
                                                  IShowHelpTopic helpTopic,
                                                  IEntityCatalog entityCatalog,
                                                  IErrorSink errorSink,
                                                  IResolver resolver)
        : base(view, nameof(DiscontinuedEntityInformationViewModel), helpTopic,
               "discontinuedentityinformationdialog")
    {
        m_resolver = resolver;
        m_errorSink = errorSink;
        m_entityCatalog = entityCatalog;

        OkCommand = new DelegateCommand<object?>(HandleOk, CanHandleOk);
        CompareCommand = new DelegateCommand<object?>(HandleCompare, CanCompare);
        ReplaceAllCommand = new DelegateCommand<object?>(HandleReplaceAll, CanReplaceAll);

        view.Model = this;
    }

    /// <summary>
    /// Enabled only after rows exist and at least one of them offers options.
    /// </summary>
    private bool CanReplaceAll(object? arg)
    {
        if (m_entities.None())
        {
            return false;
        }

        if (m_entities.Any(a => a.HasOptions))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A row with exactly one real option gets it selected; a row with none or with two or more has
    /// every selection cleared and the user is told, so Replace All never guesses between choices.
    /// </summary>
    private void HandleReplaceAll(object? obj)
    {
        foreach (DiscontinuedEntityViewModel entity in m_entities)
        {
            var options = entity.Options.Where(a => !a.IsPlaceholder).ToList();

            if (options.Count == 1)
            {
                options[0].IsSelected = true;
            }
            else
            {
                entity.DeselectAllAndNotifyUser();
            }
        }
    }

    public DelegateCommand<object?> ReplaceAllCommand { get; }
    public DelegateCommand<object?> CompareCommand { get; }

    private void HandleCompare(object? obj)
    {
        DiscontinuationEntityResult result = CreateResult();
        // The with expression copies the result and changes only IsSampleRequested, keeping the
        // replacement map and the hide flag.
        Result = result with { IsSampleRequested = true };

        View.Close(true);
    }

    private bool CanCompare(object? arg)
    {
        // Needs at least one row with a real, non-placeholder option selected.
        return m_entities.Any(e => e.Options.Any(a => !a.IsPlaceholder && a.IsSelected));
    }

    public DelegateCommand<object?> OkCommand { get; }

    /// <summary>
    /// Every row that has options, placeholders counted, must have one selected; rows with no
    /// options never block, and an empty list allows OK.
    /// </summary>
    private bool CanHandleOk(object? arg)
    {
        foreach (DiscontinuedEntityViewModel entity in m_entities)
        {
            if (entity.Options.Any())
            {
                if (entity.Options.All(a => !a.IsSelected))
                {
                    return false;
                }
            }
        }

        return true;
    }

    private void HandleOk(object? obj)
    {
        Result = CreateResult();

        View.Close(true);
    }

    public DiscontinuationEntityResult? Result { get; private set; }

    /// <summary>
    /// For each row it takes the first selected option with a PrimaryName and maps the option's
    /// ParentPrimaryName to it; rows without such a selection add no entry.
    /// </summary>
    private DiscontinuationEntityResult CreateResult()
    {
        var dictionary = new Dictionary<string, string>();
        foreach (DiscontinuedEntityViewModel entityViewModel in m_entities)
        {
            EntityReplacementOptionViewModel? option =
                entityViewModel.Options.FirstOrDefault(a => a.PrimaryName is not null && a.IsSelected);

            if (option == null)
            {
                continue;
            }

            // If two entities report the same ParentPrimaryName, the later selection is kept.
            dictionary[option.ParentPrimaryName] = option.PrimaryName!;
        }

        // Warnings are hidden only when the box is ticked, which is its default, and at least one
        // loaded entity is not suppressed yet.
        return new DiscontinuationEntityResult(dictionary, false, HideWarnings && m_canHideAnyEntities);
    }

    /// <summary>
    /// Initialize the dialog
    /// </summary>
    /// <param name="discontinuedEntities">Discontinued entities we will show in dialog</param>
    /// <param name="suppressed">
    /// List of channels that the user has previously chosen to suppress the discontinued warning
    /// </param>
    public async void Initialize(IReadOnlyCollection<(string Primary, string Id)> discontinuedEntities, SeriesListSuppressedDiscontinuedProperties suppressed)
    {
        TaskUtilities.VerifyAccess();

        CancellationToken token = CancellationToken.None;

        IsBusy = true;

        try
        {
            bool anyUnsuppressed = false;
            string[] currentlySuppressed = suppressed.Channels
                                                     .Select(a => a.Name)
                                                     .ToArray();

            // Sorted with the default comparer so that the BinarySearch below, which uses the same
            // comparer, gives correct results.
            Array.Sort(currentlySuppressed);

            // Task.WhenAll keeps the order of the tasks it is given, so each result lines up with
            // its input entry and can be paired with its id.
            DownloadResult<IEntity>[] entitiesAsync =
                await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(discontinuedEntities.Select(d => d.Primary),
                                                                     new CalculationContext(CachePreference.DownloadIfExpired),
                                                                     token)).ConfigureAwait(true);

            foreach ((DownloadResult<IEntity> entityDownloadResult, string id) in
                     entitiesAsync.ZipSafe(discontinuedEntities.Select(d => d.Id)))
            {
                // A failed download is reported as a warning and gives no row, so the dialog can
                // show fewer rows than it was given.
                if (!entityDownloadResult.Result(out IEntity? entity, out DownloadException? exception))
                {
                    m_errorSink.ReportWarning(exception, "Unable to download entity");

                    continue;
                }

                var item = m_resolver.Resolve<DiscontinuedEntityViewModel>();

                item.Initialize(entity, id, SelectionChangedCallback, token);
                m_entities.Add(item);

                // Counts rows against all given entities: with three inputs, the first two rows
                // get a separator and the third does not.
                item.ShowSeparatorBeneath = m_entities.Count != discontinuedEntities.Count;

                // One loaded entity whose name is not in the suppressed list is enough, so the
                // search stops after the first miss.
                if (!anyUnsuppressed && Array.BinarySearch(currentlySuppressed, entity.PrimaryName) < 0)
                {
                    anyUnsuppressed = true;
                }
            }

            CanHideAnyEntities = anyUnsuppressed;
        }
        finally
        {
            // Runs even if loading throws, so the dialog never stays busy; only Replace All is
            // refreshed here, as it depends on the rows just added.
            IsBusy = false;

            ReplaceAllCommand.RaiseCanExecuteChanged();
        }
    }

    private void SelectionChangedCallback()
    {
        CompareCommand.RaiseCanExecuteChanged();
        ReplaceAllCommand.RaiseCanExecuteChanged();
        OkCommand.RaiseCanExecuteChanged();
    }

    public IEnumerable<DiscontinuedEntityViewModel> Entities => m_entities;

    public bool IsBusy
    {
        get => m_isBusy;
        private set => UpdateProperty(ref m_isBusy, value);
    }

    public bool CanHideAnyEntities
    {
        get => m_canHideAnyEntities;
        private set => UpdateProperty(ref m_canHideAnyEntities, value);
    }

    public bool HideWarnings
    {
        get => m_hideWarnings;
        set => UpdateProperty(ref m_hideWarnings, value);
    }
}
