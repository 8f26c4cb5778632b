/*
 * Backs the right-hand settings pane of the series dialog. It holds an ordered list of
 * SeriesCalculationSetting entries taken from a data store definition, and exposes Prism commands
 * that copy, cut, delete, insert blanks, reorder, show information or revision history, and
 * regenerate titles over that list. DataStoreDefinitionViewModel is null until Init runs, so Init
 * must come before any command that reads the entity list. Every command that changes the list's
 * structure ends with SetDisplayIndexes, which keeps each entry's DisplayIndex equal to its
 * position. A weak collection-changed listener keeps HasRevisions and UsesDiscontinuedSeries
 * current, and revision access comes from the account role source.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Modules.Common;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Modules.DebugLog;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Modules.ExcelProvider.Legacy;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using JetBrains.Annotations;
using ZallaRen.Common.Extensions;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

#nullable disable

/// <summary>
/// Abstract view model class for the right-hand-side viewmodel in the xlsx add-in dialog depending on
/// what processing type you have selected.
/// </summary>
public abstract class ProcessingTypeSettingsViewModel : OutputSetting, ISettingsViewModel, IIncludedMetaProvider, IWeakEventListener
{
    /// <summary>
    /// Custom clipboard format key; DoCopy and HandleCut store the selected entries' Id list under
    /// it, next to the Unicode text of their primary names.
    /// </summary>
    public const string QuanovelExcelAddinChannelIdList = "GarderenExcelChannelIdList";
    private readonly ICustomTitleGenerator m_customTitle;
    private readonly IExchangeRateProvider m_exchangeRateProvider;
    private readonly IExcelEntityInformationController m_entityInformationController;
    private readonly IOutputSettings m_outputSettings;
    private readonly IErrorSink m_errorSink;
    private readonly IClipboardConfigurationHandler m_clipboardConfigurationHandler;
    private readonly ISettingsRepository m_settingsRepository;
    private readonly IAccountRoleSourceFacade m_accessProvider;
    /// <summary>
    /// Written by RegenerateTitles through the CommonTitle setter.
    /// </summary>
    private string m_commonTitle;
    /// <summary>
    /// Captured in Init; while it is null, HasRevisions and EvaluateDiscontinued both report false.
    /// </summary>
    private IDataStoreDefinition m_definition;
    private bool m_usesDiscontinuedSeries;
    /// <summary>
    /// Filled from the "FeatureRevisions" access check and gates CanExecuteShowHistory.
    /// </summary>
    private bool m_hasAccessToRevisions;

    public abstract void SaveSettings();

    public abstract bool IsAnalysisCapable { get; }

    protected ProcessingTypeSettingsViewModel(
        ICustomTitleGenerator customTitle, 
        IExchangeRateProvider exchangeRateProvider,
        ISelectSeriesBrowserState selectSeriesBrowserState,
        IExcelEntityInformationController entityInformationController,
        IOutputSettings outputSettings,
        IErrorSink errorSink,
        IClipboardConfigurationHandler clipboardConfigurationHandler,
        ISettingsRepository settingsRepository,
        IResolver resolver,
        IAccountRoleSourceFacade accountRoleSource,
        AddSeriesWithRevisionsProviderViewModel addSeriesWithRevisionsProviderViewModel)
    {
        m_customTitle = customTitle;
        ControlState = selectSeriesBrowserState;
        m_exchangeRateProvider = exchangeRateProvider;
        m_entityInformationController = entityInformationController;
        m_outputSettings = outputSettings;
        m_errorSink = errorSink;
        m_clipboardConfigurationHandler = clipboardConfigurationHandler;
        m_settingsRepository = settingsRepository;
        Resolver = resolver;
        m_accessProvider = accountRoleSource;

        // Delete, Cut and ShowRevisionHistory receive the view's selected-items IList as their
        // parameter, while the other commands take a single object.
        MoveEntityUp = new Prism.Commands.DelegateCommand<object>(DoMoveEntityUp, CanEntityMoveUp);
        MoveEntityDown = new Prism.Commands.DelegateCommand<object>(DoMoveEntityDown, CanEntityMoveDown);
        TitleModeCommand = new Prism.Commands.DelegateCommand<object>(TitleModeChanged);
        SeriesInformationCommand = new Prism.Commands.DelegateCommand<object>(ExecuteSeriesInformation, CanExecuteSeriesInformation);
        // Both information commands share one handler and one predicate, and OnPropertyChanged
        // requeries both when SelectedEntityIndex changes.
        SeriesInformationButtonCommand = new Prism.Commands.DelegateCommand<object>(ExecuteSeriesInformation, CanExecuteSeriesInformation);
        CopyCommand = new Prism.Commands.DelegateCommand<object>(DoCopy, CanDoCopy);
        SaveOutputSettingsCommand = new Prism.Commands.DelegateCommand<object>(ExecuteSaveOutputSettings);
        DeleteCommand = new Prism.Commands.DelegateCommand<IList>(HandleDelete);
        CutCommand = new Prism.Commands.DelegateCommand<IList>(HandleCut);
        ShowRevisionHistoryCommand = new Prism.Commands.DelegateCommand<IList>(ExecuteShowHistory, CanExecuteShowHistory);
        InsertBlankBelowCommand = new Prism.Commands.DelegateCommand<object>(HandleInsertBlankBelow);
        InsertBlankAboveCommand = new Prism.Commands.DelegateCommand<object>(HandleInsertBlankAbove);
        CellReferencePasteCommand = new Prism.Commands.DelegateCommand<object>(HandleCellReferencePaste);
        AddSeriesWithRevisionsProvider = addSeriesWithRevisionsProviderViewModel;
        // The revisions provider is optional; when present, it gets two extra revision choices per
        // series and a way to find the selected series.
        if (AddSeriesWithRevisionsProvider != null)
        {
            // For a given primary name, offers "Default", which defers to the vintage setting, and
            // "Head", which pins the head revision.
            AddSeriesWithRevisionsProvider.AdditionalOptionsFunc = primaryName => new[]
            {
                ValueDescription.Create<EntityIdentifier>(
                    new AdditionalRevisionOption(
                        primaryName,
                        null,
                        AdditionalRevisionOptionKind.IndicatesVintageRevision),
                    "Default",
                    "Use setting for vintage, if available, for this series"),
                ValueDescription.Create<EntityIdentifier>(
                    new AdditionalRevisionOption(
                        primaryName,
                        null,
                        AdditionalRevisionOptionKind.IndicatesHeadRevision),
                    "Head",
                    "Always use head revision for this series")
            };
            // The provider derives a primary name from a selection list through GetSelectedSeries,
            // which gives null when the first selected entry lacks revisions.
            AddSeriesWithRevisionsProvider.Initialize(GetSelectedSeries);

        }

        // When the role source is not ready yet, HasAccessToRevisions stays false until
        // UserRoleChanged fires; otherwise it is read immediately.
        if (!m_accessProvider.IsReady)
        {
            m_accessProvider.UserRoleChanged += HandleUserRoleChanged;
        }
        else
        {
            HasAccessToRevisions = m_accessProvider.HasAccess("FeatureRevisions");
        }
    }

    /// <summary>
    /// Re-reads revision access on every role change, so the ShowHistory predicate follows the
    /// current role.
    /// </summary>
    private void HandleUserRoleChanged(object sender, EventArgs e)
    {
        HasAccessToRevisions = m_accessProvider.HasAccess("FeatureRevisions");
    }

    /// <summary>
    /// Gets an indication whether the current definition uses discontinued series.
    /// </summary>
    public bool UsesDiscontinuedSeries
    {
        get => m_usesDiscontinuedSeries;
        protected set => UpdateProperty(ref m_usesDiscontinuedSeries, value);
    }

    /// <summary>
    /// Looks only at the first item: a selection [A with revisions, B] yields A's primary name,
    /// while [B without revisions, A] yields null.
    /// </summary>
    private static string GetSelectedSeries(IList list)
    {
        if (list == null || list.Count == 0)
        {
            return null;
        }
        var firstSelected = list[0] as SeriesCalculationSetting;
        if (firstSelected.SourceSeries == null || !firstSelected.SourceSeries.HasRevisions)
        {
            return null;
        }

        return firstSelected?.PrimaryName;
    }

    public AddSeriesWithRevisionsProviderViewModel AddSeriesWithRevisionsProvider { get; }

    protected IResolver Resolver { get; }

    /// <summary>
    /// Opens the revision history dialog for the first non-blank SeriesCalculationSetting in the
    /// parameter; other item types and blanks are skipped, and nothing opens if none remain.
    /// </summary>
    private void ExecuteShowHistory(IList commandParameter)
    {
        [CanBeNull]
        string GetPrimaryName()
        {
            foreach (var o in commandParameter)
            {
                if (o is SeriesCalculationSetting meta && !meta.IsBlank)
                {
                    return meta.PrimaryName;
                }
            }

            return null;
        }

        var primaryName = GetPrimaryName();
        if (primaryName != null)
        {
            // The history controller is resolved on every call rather than held as a field.
            Resolver
                .Resolve<ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ISeriesRevisionHistoryController>()
                .ShowDialogForSeries(primaryName, false);
        }
    }

    public bool HasAccessToRevisions
    {
        get => m_hasAccessToRevisions;
        private set => UpdateProperty(ref m_hasAccessToRevisions, value);
    }

    /// <summary>
    /// Enabled only with revision access and at least one non-blank selected entry whose Meta
    /// reports revisions according to SeriesRevisionHistoryUtilities.
    /// </summary>
    private bool CanExecuteShowHistory(IList commandParameter)
    {
        if (!HasAccessToRevisions)
        {
            return false;
        }

        if (commandParameter == null)
        {
            return false;
        }

        foreach (var o in commandParameter)
        {
            if (o is SeriesCalculationSetting meta && 
                !meta.IsBlank &&
                SeriesRevisionHistoryUtilities.HasRevisions(meta.Meta))
            {
                return true;
            }
        }

        return false;
    }

    public ICommand ShowRevisionHistoryCommand { get; }

    public ICommand CellReferencePasteCommand { get; }

    /// <summary>
    /// Acts only when the parameter is RoutedEventArgs and leaves the parsing to
    /// PasteCellReferenceHelper. Any exception is reported to the user through the error sink
    /// instead of propagating.
    /// </summary>
    private void HandleCellReferencePaste(object commandParameter)
    {
        try
        {
            if (commandParameter is not System.Windows.RoutedEventArgs c)
            {
                return;
            }

            PasteCellReferenceHelper.HandlePaste(m_clipboardConfigurationHandler, m_settingsRepository, c);
        }
        catch (Exception exception)
        {
            m_errorSink.ReportUserError(exception, "Unable to interpret clipboard data");
        }
    }

    public ICommand CutCommand { get; }

    /// <summary>
    /// Marks each selected entry IsBeingCut and puts names and Ids on the clipboard; the entries
    /// are not removed from the list here.
    /// </summary>
    private void HandleCut(IList selected)
    {
        if (selected == null || selected.Count == 0)
        {
            return;
        }

        var sb = new StringBuilder();
        var ids = new List<string>();
        // Ordered by DisplayIndex descending, so entries at indexes 0, 1, 2 produce lines for 2,
        // 1, 0; the Cast throws if an item is not a SeriesCalculationSetting.
        foreach (SeriesCalculationSetting selectedItem in selected.Cast<SeriesCalculationSetting>().OrderByDescending(a => a.DisplayIndex))
        {
            selectedItem.IsBeingCut = true;
            ids.Add(selectedItem.Id);
            // A blank entry still contributes an empty line, which keeps the text lines aligned
            // with the Id list.
            if (!selectedItem.IsBlank)
            {
                sb.Append(selectedItem.PrimaryName);
            }
            sb.AppendLine();
        }

        // AppendLine adds Environment.NewLine, so dropping two characters removes the final
        // "\r\n": "A\r\nB\r\n" becomes "A\r\nB".
        if (sb.Length >= 2)
        {
            sb.Length -= 2;
        }

        // The clipboard carries both plain text for any reader and the Id list for readers that
        // know the custom format.
        var dataObject = new DataObject();
        dataObject.SetData(DataFormats.UnicodeText, sb.ToString());

        dataObject.SetData(QuanovelExcelAddinChannelIdList, ids);
        ClipboardUtilities.SetClipboardDataObject(dataObject, m_errorSink);
    }

    public Prism.Commands.DelegateCommand<object> InsertBlankBelowCommand { get; }

    /// <summary>
    /// Puts a new blank entry directly after the given one.
    /// </summary>
    private void HandleInsertBlankBelow(object commandParameter)
    {
        if (commandParameter is not SeriesCalculationSetting scs)
        {
            return;
        }

        var newBlank = new SeriesCalculationSetting
        {
            IsBlank = true
        };

        IList<SeriesCalculationSetting> currentSource = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;

        // IndexOf returns -1 for an entry not in the list, which makes index 0 and puts the blank
        // at the top.
        var prevIndex = currentSource.IndexOf(scs);
        var index = prevIndex + 1;
        // With three entries, an entry at 2 gives index 3, so the blank is appended; an entry at 0
        // inserts it at 1.
        if (index >= currentSource.Count)
        {
            currentSource.Add(newBlank);
        }
        else
        {
            currentSource.Insert(index, newBlank);
        }

        // Renumbers so DisplayIndex, which Cut and Copy sort by, matches the new positions.
        SetDisplayIndexes(currentSource);
    }

    /// <summary>
    /// Rewrites DisplayIndex to list position; after inserting a blank at 1 into [a, b, c], the
    /// result is a=0, blank=1, b=2, c=3.
    /// </summary>
    public static void SetDisplayIndexes(IList<SeriesCalculationSetting> source)
    {
        for (int i = 0; i < source.Count; i++)
        {
            source[i].DisplayIndex = i;
        }
    }

    public Prism.Commands.DelegateCommand<object> InsertBlankAboveCommand { get; }

    /// <summary>
    /// The blank takes the given entry's index, pushing that entry and those after it down one
    /// place.
    /// </summary>
    private void HandleInsertBlankAbove(object commandParameter)
    {
        if (commandParameter is not SeriesCalculationSetting scs)
        {
            return;
        }

        var newBlank = new SeriesCalculationSetting
        {
            IsBlank = true
        };

        IList<SeriesCalculationSetting> currentSource = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;

        int index = currentSource.IndexOf(scs);
        currentSource.Insert(index, newBlank);

        SetDisplayIndexes(currentSource);
    }

    public ICommand DeleteCommand { get; }

    /// <summary>
    /// Removes every selected entry from the definition's list and then renumbers.
    /// </summary>
    private void HandleDelete(IList selectedItems)
    {
        if (selectedItems == null || selectedItems.Count == 0)
        {
            return;
        }

        // The selection is copied first because removing entries from the source can change the
        // bound selection list while it is being enumerated.
        List<SeriesCalculationSetting> copy = new List<SeriesCalculationSetting>(selectedItems.Count);
        foreach (SeriesCalculationSetting seriesCalculationSetting in selectedItems)
        {
            copy.Add(seriesCalculationSetting);
        }

        IList<SeriesCalculationSetting> currentSource = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;

        foreach (SeriesCalculationSetting seriesCalculationSetting in copy)
        {
            // Removing an entry that is no longer in the list has no effect.
            currentSource.Remove(seriesCalculationSetting);
        }

        SetDisplayIndexes(currentSource);
    }

    public ICommand SaveOutputSettingsCommand { get; }

    /// <summary>
    /// Copies five output options from the current definition into the shared IOutputSettings;
    /// subclasses can override to save more.
    /// </summary>
    protected virtual void ExecuteSaveOutputSettings(object value)
    {
        var dataStoreDefinition = DataStoreDefinitionViewModel.DataStoreDefinition;

        m_outputSettings.PeriodDateType = dataStoreDefinition.PeriodDateType;
        m_outputSettings.OutputOrder = dataStoreDefinition.OutputOrder;
        m_outputSettings.MissingValueOutput = dataStoreDefinition.ExcelMissingValueOutput;
        m_outputSettings.TitleAsLink = dataStoreDefinition.TitlesAsLink;
        m_outputSettings.OutputOrientation = dataStoreDefinition.OutputOrientation;
    }

    protected IOutputSettings OutputSettings => m_outputSettings;

    /// <summary>
    /// Set from outside. CanEntityMoveUp, CanEntityMoveDown and DoCopy read it directly, so it must
    /// be assigned before they run.
    /// </summary>
    public IList SelectedItems { get; set; }

    public ISelectSeriesBrowserState ControlState { get; }

    public string CommonTitle
    {
        get => m_commonTitle;
        set
        {
            // PropertyChanged is raised only on an actual change of value.
            if (m_commonTitle != value)
            {
                m_commonTitle = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Each read builds a default view over a fresh CurrencyList and groups it by the items' Group
    /// property.
    /// </summary>
    public ICollectionView Currencies
    {
        get
        {
            ICollectionView cvTest = CollectionViewSource.GetDefaultView(CurrencyList);
            cvTest.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            return cvTest;
        }
    }

    /// <summary>
    /// Yields a "None" pseudo-currency in the "Major" group first, then every currency from the
    /// provider. The provider call is waited on synchronously through Result, with the
    /// DownloadIfExpired cache preference.
    /// </summary>
    private IEnumerable<ExchangeRateCurrencyInformation> CurrencyList
    {
        get
        {
            yield return new ExchangeRateCurrencyInformation("None", "No conversion", "No currency conversion", "Major");
            foreach (ExchangeRateUsdInformation value in m_exchangeRateProvider.GetAllCurrenciesAsync(CachePreference.DownloadIfExpired, CancellationToken.None).Result.Values)
            {
                yield return value;
            }
        }
    }

    public ICommand CopyCommand { get; }
    public ICommand MoveEntityUp { get; }
    public ICommand MoveEntityDown { get; }
    public ICommand TitleModeCommand { get; }
    public Prism.Commands.DelegateCommand<object> SeriesInformationCommand { get; }
    public Prism.Commands.DelegateCommand<object> SeriesInformationButtonCommand { get; }
    public DataStoreDefinitionViewModel? DataStoreDefinitionViewModel { get; private set; }

    /// <summary>
    /// Binds to the definition and throws on null. It subscribes to the entity list when that list
    /// raises collection changes, then refreshes HasRevisions and UsesDiscontinuedSeries once.
    /// </summary>
    public virtual void Init(DataStoreDefinitionViewModel dataStoreDefinitionViewModel, bool isCreate)
    {
        ArgumentNullExceptionEx.ThrowIfNull(dataStoreDefinitionViewModel, nameof(dataStoreDefinitionViewModel));
        DataStoreDefinitionViewModel = dataStoreDefinitionViewModel;
        m_definition = dataStoreDefinitionViewModel.DataStoreDefinition;

        if (m_definition?.Entities is INotifyCollectionChanged entities)
        {
            // CollectionChangedEventManager holds this listener weakly, so the list does not keep
            // the view model alive; changes arrive in ReceiveWeakEvent.
            CollectionChangedEventManager.AddListener(entities, this);
        }

        OnPropertyChanged(nameof(HasRevisions));
        UsesDiscontinuedSeries = EvaluateDiscontinued();
    }

    /// <summary>
    /// Lets callers re-raise HasRevisions when an entry's Revision changes, because that is not a
    /// collection change and sends no event.
    /// </summary>
    void ISettingsViewModel.EvaluateIncludedRevisions()
    {
        OnPropertyChanged(nameof(HasRevisions));
    }

    /// <summary>
    /// True when any entry has a non-null Revision.
    /// </summary>
    public bool HasRevisions => m_definition?.Entities.Any(a => a.Revision != null) == true;

    /// <summary>
    /// Returning true tells the weak event manager that the event was handled; events from other
    /// managers return false.
    /// </summary>
    bool IWeakEventListener.ReceiveWeakEvent([NotNull] Type managerType, object sender, EventArgs e)
    {

        if (managerType == typeof(CollectionChangedEventManager))
        {
            OnPropertyChanged(nameof(HasRevisions));
            UsesDiscontinuedSeries = EvaluateDiscontinued();
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when some entry is discontinued and its primary name is not suppressed. For entries X
    /// (discontinued) and Y, the result is true with an empty suppressed list and false when X is
    /// in that list.
    /// </summary>
    protected bool EvaluateDiscontinued()
    {
        if (m_definition == null)
        {
            return false;
        }

        var suppressed = m_definition.SuppressedDiscontinuedSeries;
        return m_definition.Entities
            .Any(a => !suppressed.Contains(a.PrimaryName) && a.IsDiscontinued);


    }

    /// <summary>
    /// Read from the definition view model; OnPropertyChanged requeries the information commands
    /// only when a change for this name is raised here.
    /// </summary>
    public int SelectedEntityIndex => DataStoreDefinitionViewModel.SelectedIndex;

    /// <summary>
    /// Moving up needs exactly one selected entry that is not already at the top.
    /// </summary>
    private bool CanEntityMoveUp(object parameter)
    {
        return DataStoreDefinitionViewModel.SelectedIndex > 0 && SelectedItems.Count == 1;
    }


    /// <summary>
    /// Moves the entry above into the selected slot: with [a, b, c, d] and d selected at 3, c is
    /// removed and reinserted at 3, giving [a, b, d, c].
    /// </summary>
    private void DoMoveEntityUp(object parameter)
    {
        var selectedIndex = DataStoreDefinitionViewModel.SelectedIndex;
        if (selectedIndex < 0)
        {
            return;
        }

        MoveEntity(selectedIndex - 1, selectedIndex);
    }

    /// <summary>
    /// Moving down needs exactly one selected entry that is not already last.
    /// </summary>
    private bool CanEntityMoveDown(object parameter)
    {
        return SelectedEntityIndex + 1 < DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Count &&
               SelectedItems.Count == 1;
    }


    /// <summary>
    /// Moves the entry below into the selected slot: with [a, b, c, d] and b selected at 1, c is
    /// reinserted at 1, giving [a, c, b, d].
    /// </summary>
    private void DoMoveEntityDown(object parameter)
    {
        var selectedIndex = DataStoreDefinitionViewModel.SelectedIndex;
        if (selectedIndex < 0)
        {
            return;
        }

        MoveEntity(selectedIndex + 1, selectedIndex);
    }

    /// <summary>
    /// Unlike HandleCut, does not set IsBeingCut, appends PrimaryName even for blank entries and
    /// keeps the trailing newline.
    /// </summary>
    private void DoCopy(object parameter)
    {
        var sb = new StringBuilder();
        var ids = new List<string>();
        foreach (SeriesCalculationSetting selectedItem in SelectedItems.Cast<SeriesCalculationSetting>().OrderByDescending(a => a.DisplayIndex))
        {
            sb.AppendLine(selectedItem.PrimaryName);
            ids.Add(selectedItem.Id);
        }

        var dataObject = new System.Windows.DataObject();
        dataObject.SetData(DataFormats.UnicodeText, sb.ToString());

        dataObject.SetData(QuanovelExcelAddinChannelIdList, ids);
        ClipboardUtilities.SetClipboardDataObject(dataObject, m_errorSink);
    }

    /// <summary>
    /// Enabled whenever a row is selected, although DoCopy itself reads SelectedItems.
    /// </summary>
    private bool CanDoCopy(object parameter)
    {
        return SelectedEntityIndex > -1;
    }

    private void TitleModeChanged(object parameter)
    {
        RegenerateTitles();
    }

    /// <summary>
    /// Removes the entry at oldIndex and reinserts it at newIndex; an out-of-range index on either
    /// side leaves the list unchanged.
    /// </summary>
    public void MoveEntity(int oldIndex, int newIndex)
    {
        IList<SeriesCalculationSetting> items = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;

        if (newIndex < 0 || newIndex >= items.Count)
        {
            return;
        }

        if (oldIndex < 0 || oldIndex >= items.Count)
        {
            return;
        }

        SeriesCalculationSetting tmp = items[oldIndex];
        items.RemoveAt(oldIndex);
        items.Insert(newIndex, tmp);

        SetDisplayIndexes(items);
    }

    /// <summary>
    /// Uses the parameter entry, or else the entry at the selected index, and shows information
    /// only when its Meta is non-null.
    /// </summary>
    private void ExecuteSeriesInformation(object commandParameter)
    {
        var c = commandParameter as SeriesCalculationSetting ?? DataStoreDefinitionViewModel.DataStoreDefinition.Entities[SelectedEntityIndex];

        var metaData = c.Meta;

        if (metaData != null)
        {
            m_entityInformationController.ShowInformation(metaData);
        }
    }

    /// <summary>
    /// Disabled for an empty list, a missing current entry, a blank entry or one with HasError;
    /// without a parameter it falls back to CurrentItem.
    /// </summary>
    private bool CanExecuteSeriesInformation(object commandParameter)
    {
        if (DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Count == 0)
        {
            return false;
        }

        var current = commandParameter as SeriesCalculationSetting ?? DataStoreDefinitionViewModel.CurrentItem;

        if (current == null)
        {
            return false;
        }

        if (current.IsBlank)
        {
            return false;
        }

        if (current.HasError)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The generated unique titles go in order to the non-blank entries: for [A, blank, B] with
    /// titles [t0, t1], A gets t0 and B gets t1.
    /// </summary>
    public void RegenerateTitles()
    {
        TitleGeneratorResult titleGeneratorResult = m_customTitle.GetTitles(DataStoreDefinitionViewModel.DataStoreDefinition);
        SeriesCalculationSetting[] entities = DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Where(a => !a.IsBlank).ToArray();

        for (int i = 0; i < titleGeneratorResult.UniqueTitles.Count; i++)
        {
            entities[i].Title = titleGeneratorResult.UniqueTitles[i];
        }

        CommonTitle = titleGeneratorResult.CommonTitle;
    }

    /// <inheritdoc />
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        // SelectedEntityIndex is computed, so the information commands are requeried only when a
        // PropertyChanged for that name is raised on this object.
        if (e.PropertyName == nameof(SelectedEntityIndex))
        {
            SeriesInformationCommand.RaiseCanExecuteChanged();
            SeriesInformationButtonCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Both option lists are rebuilt from the shared CommonExcelValueDescriptions on each read.
    /// </summary>
    public IEnumerable<ValueDescription<ExcelOutputOrder>> ExcelOrderOptions => CommonExcelValueDescriptions.AvailableOutputOrders.Wrap();

    public IEnumerable<ValueDescription<ExcelPeriodDateType>> ExcelPeriodDateTypes => CommonExcelValueDescriptions.AvailablePeriodDates.Wrap();

    /// <inheritdoc />
    public ICollection<MetaAttributeCollection> GetIncludedMeta()
    {
        var l = new List<MetaAttributeCollection>();
        foreach (var setting in DataStoreDefinitionViewModel.DataStoreDefinition.Entities)
        {
            if (!setting.IsBlank)
            {
                l.Add(setting.Meta);
            }
        }

        return l;
    }
}
