/*
 * View model for the raw-mode series panel. It extends the shared processing settings, adds an
 * optional additional-metadata view model, and exposes the definition's vintage and its non-blank
 * entities for binding. Init must run before Vintage is read or set, because Init stores the
 * definition that Vintage reads and writes through. Init also hooks the entity collection so that
 * bindings to NonblankEntities refresh. Saving output settings also saves the metadata state,
 * while SaveSettings saves only the basket state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Modules.OutputSettings;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Assorted;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

public sealed class RawViewSettings : ProcessingTypeSettingsViewModel
{
    /// <summary>
    /// Assigned only at the end of Init, so Vintage works only after Init has completed.
    /// </summary>
    private IDataStoreDefinition m_definition;

    public RawViewSettings(
        ICustomTitleGenerator titleGenerator,
        IExchangeRateProvider? exchangeRateProvider,
        ISelectSeriesBrowserState selectSeriesBrowserState,
        IExcelEntityInformationController entityInformationController,
        IEntityBasketState basketState,
        IOutputSettings outputSettings,
        IErrorSink errorSink,
        IResolver resolver,
        IClipboardConfigurationHandler clipboardConfigurationHandler,
        ISettingsRepository settingsRepository,
        IAccountRoleSourceFacade accountRoleSource,
        AddSeriesWithRevisionsProviderViewModel addSeriesWithRevisionsProviderViewModel)
        : base(titleGenerator, exchangeRateProvider, selectSeriesBrowserState, entityInformationController, outputSettings, errorSink, clipboardConfigurationHandler, settingsRepository, resolver, accountRoleSource, addSeriesWithRevisionsProviderViewModel)
    {
        this.BasketState = basketState;
    }

    public IEntityBasketState BasketState { get; }

    public RawEntityBasketUserControl? View { get; set; }

    public AdditionalMetadataViewModel? AdditionalMeta { get; private set; }

    protected override void ExecuteSaveOutputSettings(object value)
    {
        base.ExecuteSaveOutputSettings(value);
        if (this.AdditionalMeta is not null)
        {
            this.AdditionalMeta.SaveState();
        }
    }

    public override void Init(DataStoreDefinitionViewModel dataStoreDefinitionViewModel, bool isCreate)
    {
        if (dataStoreDefinitionViewModel.DataStoreDefinition.Entities is System.Collections.Specialized.INotifyCollectionChanged incc)
        {
            // Every change to the entity list raises a change for NonblankEntities. That property
            // builds a new filtered copy on each read and has no change events of its own.
            incc.CollectionChanged += (sender, args) =>
            {
                this.OnPropertyChanged("NonblankEntities");
            };
        }

        base.Init(dataStoreDefinitionViewModel, isCreate);
        // If resolution yields null, AdditionalMeta stays unset and the output-settings save skips
        // the metadata step.
        var amvm = this.Resolver.Resolve<AdditionalMetadataViewModel>();
        if (amvm is not null)
        {
            // The definition must also implement the metadata definition interface, or this cast
            // throws before the definition is stored.
            amvm.Initialize((IAdditionalMetadataStoreDefinition)dataStoreDefinitionViewModel.DataStoreDefinition, isCreate, this);
            this.AdditionalMeta = amvm;
        }

        this.m_definition = dataStoreDefinitionViewModel.DataStoreDefinition;
    }

    public DateTimeOffset? Vintage
    {
        get
        {
            return this.m_definition.Vintage;
        }

        set
        {
            // Assigning the current vintage again does nothing, so no notifications fire for it.
            if (value != this.m_definition.Vintage)
            {
                this.m_definition.Vintage = value;
                // The definition view model is told first. Then Vintage and HasRevisions are both
                // re-raised, so bindings to HasRevisions refresh whenever the vintage changes.
                this.DataStoreDefinitionViewModel.OnVintageChanged(value);
                this.OnPropertyChanged(nameof(this.Vintage));
                this.OnPropertyChanged(nameof(this.HasRevisions));
            }
        }
    }

    /// <summary>
    /// Each read returns a new snapshot. For example, entities [A, blank, B] give [A, B], and later
    /// edits to the definition leave a snapshot that was already returned unchanged.
    /// </summary>
    public IEnumerable<SeriesCalculationSetting> NonblankEntities => new ObservableCollection<SeriesCalculationSetting>(this.DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Where(a => !a.IsBlank).ToArray());

    public override void SaveSettings()
    {
        this.BasketState.Save();
    }

    public override bool IsAnalysisCapable => false;
}
