/*
 * Backs a dialog in which the user picks the time series that replaces another one in an analytics
 * document. ChangeDocumentSeriesDefinition holds one series' display state (aliases, region keys
 * and the latest region), read from an entity's meta attributes by CollectMetaInformation.
 * Initialize has to run before UpdateFromReplacement, because both rely on the two dictionary
 * definitions that Initialize stores. ChangeSeriesViewModel gets the document's used series in the
 * background, loads their entities and builds titles, then moves back to the foreground to publish
 * the list and clear IsBusy. OK can run only while an entity is selected, and it closes the view
 * with true.
 */
using ZallaRen;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public sealed class ChangeDocumentSeriesDefinition : ViewModelBase
{
    private object m_selectedRegionKey;
    private DictionaryAttributeDefinition m_definition;
    private DictionaryAttributeDefinition m_regionDefinition;
    private string m_primaryName;
    private string m_regionId;
    private string m_currentRegion;
    private bool m_hasMoreThanOneRegionKey;
    private string m_name;
    private string m_description;
    /// <summary>
    /// Starts true, so a series is marked for change until the user clears it.
    /// </summary>
    private bool m_shouldChange = true;
    /// <summary>
    /// Throws when name is null or empty; channels may be null and is kept as given.
    /// </summary>
    public ChangeDocumentSeriesDefinition(string name, [AllowNull] HashSet<string> channels)
    {
        ArgumentExceptionEx.ThrowIfNullOrEmpty(name, nameof(name));
        Name = name;
        Channels = channels;
    }
    public HashSet<string> Channels { get; }
    public bool UsesAlias { get; private set; }
    public ObservableCollection<string> Aliases { get; } = new();
    public ObservableCollection<ValueDescription<object>> RegionKeys { get; } = new();
    /// <summary>
    /// Stores the definitions before collecting, since CollectMetaInformation reads their Ids and
    /// presentation texts.
    /// </summary>
    public Task Initialize(IEntity entity, DictionaryAttributeDefinition definition, DictionaryAttributeDefinition regionDefinition, bool usesAlias)
    {
        PrimaryName = entity.PrimaryName;
        UsesAlias = usesAlias;
        m_definition = definition;
        m_regionDefinition = regionDefinition;
        return CollectMetaInformation(entity.MetaAttributes);
    }
    /// <summary>
    /// Must run on the thread that VerifyAccess checks for, and ConfigureAwait(true) brings each
    /// continuation back to that context, so the bound collections are always changed there. Every
    /// alias value is cast to string, so a value of another type throws.
    /// </summary>
    private async Task CollectMetaInformation(MetaAttributeCollection metaData)
    {
        TaskUtilities.VerifyAccess();
        Aliases.Clear();
        if (metaData.TryGetValues("Aliases", out List<object> aliases))
        {
            Aliases.AddRange(aliases.Cast<string>());
        }
        Meta = metaData;
        RegionKeys.Clear();
        if (metaData.TryGetValues(m_definition.Id, out List<object> keys))
        {
            // Set only when region keys are present; when they are absent, the value from an
            // earlier call stays.
            HasMoreThanOneRegionKey = keys.Count > 1;
            foreach (var key in keys)
            {
                RegionKeys.Add(new ValueDescription<object>(key, await m_definition.GetValuePresentationText(key, CancellationToken.None).ConfigureAwait(true)));
            }
            // Keeps a key that is already selected, so a replacement does not override the user's
            // choice; on the first call with keys [a, b] it selects a.
            SelectedRegionKey ??= keys.FirstOrDefault();
        }
        if (metaData.TryGetValues(m_regionDefinition.Id, out List<object> regions))
        {
            // Values are sorted only when there are two or more, and the last one after sorting is
            // taken; sorted values [r1, r2, r3] give RegionId r3.
            if (regions.Count > 1)
            {
                regions = (await m_regionDefinition.SortValues(regions, CancellationToken.None).ConfigureAwait(true)).ToList();
            }
            string region = (string)regions[regions.Count - 1];
            RegionId = region;
            // Set to true only here and never cleared by this class, so it stays true after a
            // later entity without regions.
            IsMatched = true;
            var currentRegion = await m_regionDefinition.GetValuePresentationText(region, CancellationToken.None).ConfigureAwait(true);
            CurrentRegion = currentRegion;
        }
    }
    public Task UpdateFromReplacement(IEntity source)
    {
        // Name and PrimaryName both get the alias, or the primary name when there is no alias, if
        // UsesAlias is set; otherwise both get the primary name.
        Name = PrimaryName = UsesAlias ? source.AliasOrPrimaryName() : source.PrimaryName;
        return CollectMetaInformation(source.MetaAttributes);
    }
    public string PrimaryName
    {
        get => m_primaryName;
        private set => UpdateProperty(ref m_primaryName, value);
    }
    public string RegionId
    {
        get => m_regionId;
        private set => UpdateProperty(ref m_regionId, value);
    }
    public string CurrentRegion
    {
        get => m_currentRegion;
        private set => UpdateProperty(ref m_currentRegion, value);
    }
    public bool HasMoreThanOneRegionKey
    {
        get => m_hasMoreThanOneRegionKey;
        private set => UpdateProperty(ref m_hasMoreThanOneRegionKey, value);
    }
    public object SelectedRegionKey
    {
        get => m_selectedRegionKey;
        set => UpdateProperty(ref m_selectedRegionKey, value);
    }
    internal MetaAttributeCollection Meta { get; private set; }
    public bool ShouldChange
    {
        get => m_shouldChange;
        set => UpdateProperty(ref m_shouldChange, value);
    }
    public string Description
    {
        get => m_description;
        internal set => UpdateProperty(ref m_description, value);
    }
    public string Name
    {
        get => m_name;
        private set => UpdateProperty(ref m_name, value);
    }
    public bool HasError { get; set; }
    public bool IsMatched { get; set; }
}
public sealed class ChangeSeriesDialogState : WindowPositionConfiguration
{
    /// <summary>
    /// The attribute gives NaN as the default setting value for column widths.
    /// </summary>
    [Setting(double.NaN)]
    public IDictionary<string, double> ColumnWidth => (IDictionary<string, double>)GetValue("ColumnWidth");
}
public class ChangeSeriesViewModel : WindowViewModelBase<IDialogView<ChangeSeriesViewModel>, ChangeSeriesDialogState>
{
    private readonly IErrorSink m_errorSink;
    private readonly IEntityCatalog m_entityCatalog;
    private readonly ITitleGenerator m_titleGenerator;
    private readonly IForeground m_foreground;
    private List<ChangeEntity> m_entities;
    private ChangeEntity m_selectedEntity;
    private string m_commonTitle;
    private string m_source = string.Empty;
    /// <summary>
    /// Starts true and becomes false only after LoadSeries succeeds; on cancellation or error it
    /// stays true.
    /// </summary>
    private bool m_isBusy = true;
    public ChangeSeriesViewModel(IDialogView<ChangeSeriesViewModel> view, IShowHelpTopic showHelp, IEntityCatalog entityCatalog, ITitleGenerator titleGenerator, IErrorSink errorSink, IForeground foreground) : base(view, "ChangeSeriesViewModel", showHelp, "replaceseriesdialog")
    {
        CancelCommand = new DelegateCommand(ExecuteCancelCommand);
        // ObservesProperty makes the command check CanExecute again each time SelectedEntity
        // changes.
        OkCommand = new DelegateCommand(ExecuteOkCommand, CanExecuteOkCommand).ObservesProperty(() => SelectedEntity);
        view.Model = this;
        m_entityCatalog = entityCatalog;
        m_titleGenerator = titleGenerator;
        m_errorSink = errorSink;
        m_foreground = foreground;
    }
    public string Source
    {
        // The setter stores the raw text, and the getter adds the prompt in front of it.
        get => "Select series to replace with: " + m_source;
        set => UpdateProperty(ref m_source, value);
    }
    public string CommonTitle
    {
        get => m_commonTitle;
        // An empty title is stored as null, so callers need to check only for null.
        set => UpdateProperty(ref m_commonTitle, string.IsNullOrEmpty(value) ? null : value);
    }
    public bool IsBusy
    {
        get => m_isBusy;
        set => UpdateProperty(ref m_isBusy, value);
    }
    public ChangeEntity SelectedEntity
    {
        get => m_selectedEntity;
        set => UpdateProperty(ref m_selectedEntity, value);
    }
    public List<ChangeEntity> Entities
    {
        get => m_entities;
        set => UpdateProperty(ref m_entities, value);
    }
    /// <summary>
    /// Runs as async void, so every failure has to be handled in the catch blocks below.
    /// Cancellation is ignored without a message, and any other exception goes to the error sink.
    /// </summary>
    public async void LoadSeries(AnalyticsDocument document, CancellationToken cancellationToken)
    {
        try
        {
            // ConfigureAwait(false) keeps the loading and title work off the UI context until the
            // switch below.
            var valueList = await document.ManuscriptView.GetUsedTimeSeries(EntitySourceFilter.All, cancellationToken).ConfigureAwait(false);
            var downloadResults = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(valueList, null, cancellationToken)).ConfigureAwait(false);
            // Pairs download results with series by position; when a result has no data, a
            // collection holding only FullDescription set to the series value stands in for its
            // metadata.
            var metaInformation = downloadResults.Zip(valueList, (e, s) => e.Data?.MetaAttributes ?? new MetaAttributeCollection { { "FullDescription", s } });
            var titleResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", metaInformation, null, EmptyTitleTreatment.Avoid, cancellationToken).ConfigureAwait(false);
            // Zip also pairs by position and stops at the shorter sequence, so each series gets
            // the unique title at its own index.
            var entities = valueList.Zip(titleResult.UniqueTitles, (s, t) => new ChangeEntity(t, s)).ToList();
            // Resumes on the foreground scheduler before the bound properties are set.
            await m_foreground.TaskScheduler;
            Entities = entities;
            CommonTitle = titleResult.CommonTitle;
            IsBusy = false;
        }
        catch (TaskCanceledException)
        {
        }
        catch (Exception ex)
        {
            m_errorSink.ReportUserError(ex, "Failed to replace time series");
        }
    }
    public ICommand CancelCommand { get; }
    private void ExecuteCancelCommand()
    {
        // Closes with a false result, so the caller does not apply a replacement.
        View.Close(false);
    }
    public ICommand OkCommand { get; }
    private bool CanExecuteOkCommand()
    {
        return SelectedEntity is not null;
    }
    private void ExecuteOkCommand()
    {
        // Reached only while SelectedEntity is set; closes with a true result.
        View.Close(true);
    }
}
