/*
 * Backs the raw-mode settings view by keeping the data store definition handed to Init, exposing
 * its vintage and non-blank entities, and saving the entity basket state on SaveSettings. Init
 * must run before Vintage is used, since m_definition is only assigned there. Changes to the
 * definition's entity collection raise a notification for NonblankEntities so bound views rebuild
 * their list. When the resolver supplies additional metadata, it is initialized against the same
 * definition and saved along with the output settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using ZallaRen.Common;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    public sealed class RawViewSettings : ProcessingTypeSettingsViewModel
    {
        private IDataStoreDefinition m_definition;

        public RawViewSettings( IErrorSink errorSink, ProcessingTypeSettingsDependencies dependencies, IEntityBasketState basketState ) : base( errorSink, dependencies )
        {
            BasketState = basketState;
        }
        public IEntityBasketState BasketState { get; }
        public RawEntityBasketUserControl View { get; set; }
        public AdditionalMetadataViewModel AdditionalMeta { get; private set; }

        protected override void SaveOutputSettings()
        {
            base.SaveOutputSettings();
            // AdditionalMeta stays null when Init never ran or the resolver returned nothing,
            // hence the null-conditional call.
            AdditionalMeta?.SaveState();
        }
        /// <summary>
        /// The collection handler is attached only when Entities implements
        /// INotifyCollectionChanged; otherwise NonblankEntities is not re-announced on entity
        /// changes.
        /// </summary>
        public override void Init( DataStoreDefinitionViewModel dataStoreDefinitionViewModel, bool isCreate )
        {
            (dataStoreDefinitionViewModel.DataStoreDefinition.Entities as INotifyCollectionChanged)?.Apply( p => p.CollectionChanged += ( s, args ) => OnPropertyChanged( nameof( NonblankEntities ) ) );

            base.Init( dataStoreDefinitionViewModel, isCreate );
            if( Resolver.Resolve<AdditionalMetadataViewModel>() is { } addMeta )
            {
                // The cast throws InvalidCastException if the definition does not implement
                // IAdditionalMetadataStoreDefinition.
                addMeta.Initialize( (IAdditionalMetadataStoreDefinition) dataStoreDefinitionViewModel.DataStoreDefinition, isCreate, this );
                AdditionalMeta = addMeta;
            }

            // Assigned after base.Init, so Vintage reads the same definition the base view model
            // now holds.
            m_definition = dataStoreDefinitionViewModel.DataStoreDefinition;
        }

        public DateTimeOffset? Vintage
        {
            get => m_definition.Vintage;
            set
            {
                // An unchanged value returns early, so no vintage or property notifications are
                // raised.
                if( value != m_definition.Vintage )
                {
                    m_definition.Vintage = value;
                    DataStoreDefinitionViewModel.OnVintageChanged(value);
                    OnPropertyChanged(nameof(Vintage));
                    OnPropertyChanged(nameof(HasRevisions));
                }
            }
        }

        /// <summary>
        /// A fresh snapshot is built on each read; for entities A, blank, B it yields A and B.
        /// </summary>
        public IEnumerable<SeriesCalculationSetting> NonblankEntities => new
            ObservableCollection<SeriesCalculationSetting>( DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Where( a => !a.IsBlank ).ToArray() );

        public override void SaveSettings()
        {
            BasketState.Save();
        }
        public override bool IsAnalysisCapable => false;
    }
}
