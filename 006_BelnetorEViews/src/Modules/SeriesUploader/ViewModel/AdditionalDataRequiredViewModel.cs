/*
 * Drives the dialog that collects metadata a converted series lacks before upload. Initialize
 * seeds primary name, category, region, description and target location from the partial
 * conversion, then loads the region choices asynchronously. Bound properties validate through
 * IDataErrorInfo, and CloseCommand's accept path stays disabled while name, region or category
 * report an error. CreateSeries then builds a new Series from the base series' observations and
 * calendar with a rebuilt, read-only metadata collection. The chosen location is written to shared
 * state on each change and saved when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Belnetor.EViews.Infrastructure;
using Belnetor.EViews.Modules.SeriesUploader.View;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.EViews.Modules.SeriesUploader.ViewModel
{
    public sealed class AdditionalDataRequiredViewModel : WindowViewModelBase<IAdditionalDataRequiredView>, IDataErrorInfo
    {
        #region FIELDS
        private readonly IInHouseCategoryCollectionSource m_categoryCollectionSource;
        private readonly ICentralDatabaseDefinitionCollectionSource m_databaseDefinitionSource;
        private readonly IAdditionalDataRequiredState m_state;
        private readonly IErrorSink m_errorSink;
        private readonly ICuratedAttributeValueProvider m_attributeValueProvider;

        private string m_primaryName;
        private string m_inHouseCategory;
        private string m_region;

        /// <summary>
        /// Set by Initialize. Its observations, calendar and non-dialog metadata are carried into
        /// CreateSeries, so CreateSeries needs Initialize to have run first.
        /// </summary>
        private Series m_baseSeries;
        private CentralDatabaseDefinition m_targetLocation;
        private string m_description;

        private IEnumerable<AttributeValueViewModel> m_regions;
        private IEnumerable<string> m_categories;

        #endregion FIELDS

        #region CTOR

        public AdditionalDataRequiredViewModel(
            IAdditionalDataRequiredView view,
            ICuratedAttributeValueProvider attributeValueProvider,
            IInHouseCategoryCollectionSource categoryCollectionSource,
            ICentralDatabaseDefinitionCollectionSource databaseDefinitionSource,
            IShowHelpTopic showHelpTopic,
            IAdditionalDataRequiredState state,
            IErrorSink errorSink
        ) : base(view, nameof(AdditionalDataRequiredViewModel), showHelpTopic, helpTopic: "additionaldata")
        {
            m_categoryCollectionSource = categoryCollectionSource;
            m_databaseDefinitionSource = databaseDefinitionSource;
            m_attributeValueProvider = attributeValueProvider;
            m_state = state;
            m_errorSink = errorSink;

            // Created before the view is bound, so the command is already non-null when the view
            // reads it.
            CloseCommand = new DelegateCommand<bool?>(ExecuteCloseCommand, CanExecuteCloseCommand);
            // The view binds to this model, so it is wired up once the members it binds are set.
            view.Model = this;
        }

        #endregion CTOR


        public async Task Initialize(
            ISeriesConversionResult partialConversion,
            string objectId)
        {
            TaskUtilities.VerifyAccess();

            // Each meta attribute below is copied only when present. An absent key leaves the
            // property at its current value, which is null on a fresh model.
            m_baseSeries = partialConversion.Series;

            // The object id is only lower-cased, for example "GDP_US" becomes "gdp_us".
            PrimaryName = FormatPrimaryName(objectId);

            if (m_baseSeries.MetaAttributes.TryGetFirstValue("IHCategory", out string category))
            {
                InHouseCategory = category;
            }

            if (m_baseSeries.MetaAttributes.TryGetFirstValue("Region", out string region))
            {
                Region = region;
            }

            if(m_baseSeries.MetaAttributes.TryGetFirstValue("Description", out string description))
            {
                Description = description;
            }

            // A location carried by the conversion wins. An empty one falls back to the location
            // remembered in shared state from an earlier dialog.
            string targetLocation = partialConversion.TargetLocation;
            if (string.IsNullOrEmpty(targetLocation))
            {
                targetLocation = m_state.LastSelectedLocation;
            }

            // Setting TargetLocation also writes the resolved choice back into shared state.
            TargetLocation = LocateLocation(targetLocation);

            // ConfigureAwait(true) resumes on the captured context, so the change notification
            // below is raised there.
            IReadOnlyList<AttributeValueViewModel> values = await m_attributeValueProvider.GetSortedValues("Region", includeDefault: false, includeAll: false).ConfigureAwait(true);
            m_regions = values;
            // Regions has no setter, so its change is announced explicitly after the backing field
            // is filled.
            OnPropertyChanged(nameof(Regions));
        }

        private static string FormatPrimaryName(string candidate)
        {
            // A null id throws here.
            candidate = candidate.ToLowerInvariant();
            return candidate;
        }

        /// <summary>
        /// Matches "mb:" plus a writable location's name, ignoring case; with no match or an empty
        /// target, falls back to the first writable location, or null when none exist.
        /// </summary>
        private CentralDatabaseDefinition LocateLocation(string target)
        {
            if (string.IsNullOrEmpty(target) is false)
            {
                foreach (var location in m_databaseDefinitionSource.Collection)
                {
                    if (location.IsReadOnly)
                    {
                        continue;
                    }

                    // For a writable location named "abc", the targets "mb:abc" and "MB:ABC" both
                    // match.
                    string candidate = "mb:" + location.Name;
                    if (target.Equals(candidate, StringComparison.OrdinalIgnoreCase))
                    {
                        return location;
                    }
                }
            }

            return m_databaseDefinitionSource.Collection.FirstOrDefault(location => location.IsReadOnly is false);
        }

        public Series CreateSeries()
        {
            // For location "abc" and name "Gdp", this gives "abc:gdp", which is passed as both of
            // the first two constructor arguments.
            string fullPrimName = TargetLocation.Name + ":" + PrimaryName.ToLowerInvariant();
            return new Series(fullPrimName, fullPrimName, m_baseSeries.Observations, m_baseSeries.Calendar, CreateMetaCollection());
        }

        private MetaAttributeCollection CreateMetaCollection()
        {
            // Copies every attribute except the four keys the dialog controls, then adds those
            // from the dialog's current values, so each of them appears once.
            MetaAttributeCollection metaAttributes = new MetaAttributeCollection();
            foreach (var meta in m_baseSeries.MetaAttributes)
            {
                switch (meta.Key)
                {
                    case "IHCategory":
                    case "Region":
                    case "Description":
                    case "PrimName":
                        //We'll overwrite
                        break;
                    default:
                        metaAttributes.Add(meta.Key, meta.Value);
                        break;
                }
            }

            // For location "abc" and name "gdp", this gives "ih:mb:abc:gdp".
            metaAttributes.Add("PrimName", "ih:mb:"+TargetLocation.Name+":" + PrimaryName);
            metaAttributes.Add("Region", Region);
            metaAttributes.Add("IHCategory", InHouseCategory);
            metaAttributes.Add("Description", m_description);

            // Made read-only before it is handed to the new Series.
            metaAttributes.MakeReadOnly();
            return metaAttributes;
        }

        #region BIND_PROPS

        public DelegateCommand<bool?> CloseCommand { get; }

        private void ExecuteCloseCommand(bool? commandParameter)
        {
            // State is saved on both accept and cancel. The parameter becomes the dialog result,
            // with null treated as false.
            m_state.Save();

            View.Close(commandParameter.GetValueOrDefault());
        }

        private bool CanExecuteCloseCommand(bool? commandParameter)
        {
            // Cancel, whether false or null, is always allowed. Accept needs an empty error string
            // for name, region and category.
            if (commandParameter.GetValueOrDefault() is false)
            {
                return true;
            }

            if (this[nameof(PrimaryName)].Length > 0)
            {
                return false;
            }

            if (this[nameof(Region)].Length > 0)
            {
                return false;
            }

            if (this[nameof(InHouseCategory)].Length > 0)
            {
                return false;
            }

            return true;
        }

        public string PrimaryName
        {
            get => m_primaryName;
            set
            {
                if (value != m_primaryName)
                {
                    m_primaryName = value;
                    OnPropertyChanged();
                    // Every setter that affects validation re-queries the command so the accept
                    // button's enabled state follows the input.
                    CloseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string InHouseCategory
        {
            get => m_inHouseCategory;
            set
            {
                if (value != m_inHouseCategory)
                {
                    m_inHouseCategory = value;
                    OnPropertyChanged();
                    // The hint path derives from the category, so it is re-announced as well.
                    OnPropertyChanged(nameof(CategoryHintPath));
                    CloseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// For example, category "energy" gives "quanovel_category=energy". With no category the
        /// result is null.
        /// </summary>
        public string CategoryHintPath
        {
            get
            {
                if(string.IsNullOrEmpty(m_inHouseCategory))
                {
                    return null;
                }

                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}={1}",
                    "quanovel_category",
                    m_inHouseCategory
                );
            }
        }

        /// <summary>
        /// On a read with no categories yet, PropertiesBaseUtilities is given a setter and a
        /// download that sorts the categories, and null is returned for now. Until the result is
        /// stored, every read starts this again. Once the private setter stores the list, bindings
        /// are notified and re-read it.
        /// </summary>
        [SuppressMessage("Style", "VSTHRD110:Observe result of async calls", Justification = "This is a property that keeps itself updated")]
        public IEnumerable<string> AllCategories
        {
            get
            {
                if (m_categories is null)
                {
                    PropertiesBaseUtilities.LoadPropertyAsync(
                        x => AllCategories = x,
                        async () => (await m_categoryCollectionSource
                            .DownloadCategories().ConfigureAwait(false))
                            .OrderBy((a) => a),
                        m_errorSink);
                }

                return m_categories;
            }
            private set => UpdateProperty(ref m_categories, value);
        }


        public string Description
        {
            get => m_description;
            set
            {
                if (value != m_description)
                {
                    m_description = value;
                    OnPropertyChanged();
                    CloseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Null until Initialize has finished loading the region values.
        /// </summary>
        public IEnumerable<AttributeValueViewModel> Regions => m_regions;

        public string Region
        {
            get => m_region;
            set
            {
                if (value != m_region)
                {
                    m_region = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(RegionHintPath));
                    CloseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string RegionHintPath
        {
            get
            {
                if (string.IsNullOrEmpty(m_region))
                {
                    return null;
                }

                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}={1}",
                    "quanovel_region",
                    m_region
                );
            }
        }

        public CentralDatabaseDefinition TargetLocation
        {
            get => m_targetLocation;
            set
            {
                if (value != m_targetLocation)
                {
                    m_targetLocation = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(LocationHintPath));
                    // Stored as "mb:" plus the name, the same form LocateLocation matches, so the
                    // next dialog selects it again. Null stores an empty string, which
                    // LocateLocation treats as no preference.
                    m_state.LastSelectedLocation = value is null ? string.Empty : "mb:" + value.Name;
                }
            }
        }


        /// <summary>
        /// For location "abc", this gives "quanovel_ihdatabase=mb:abc". It reads the name of the
        /// current location directly.
        /// </summary>
        public string LocationHintPath
        {
            get
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}={1}",
                    "quanovel_ihdatabase",
                    "mb:" + m_targetLocation.Name
                );
            }
        }

        /// <summary>
        /// Filtered again on each enumeration, giving the same writable set LocateLocation
        /// searches.
        /// </summary>
        public IEnumerable<CentralDatabaseDefinition> StorageLocations
        {
            get
            {
                foreach (var db in m_databaseDefinitionSource.Collection)
                {
                    if (db.IsReadOnly)
                    {
                        continue;
                    }

                    yield return db;
                }
            }
        }


        /// <summary>
        /// The object-level error is always empty. Validation is done per property through the
        /// indexer.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Returns an empty string for valid values and for property names it does not check.
        /// CanExecuteCloseCommand relies on that length.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(PrimaryName):
                        if (TargetLocation is null)
                        {
                            //This should be fixable from within this control
                            //so we don't need an error - this'll drive us
                            //disabling the accept button anyway
                            return "select location";
                        }
                        // Joins the location name, a literal "a" and the primary name, then passes
                        // 32 as the second argument. For example, "abc" and "gdp" give "abcagdp".
                        PrimaryNameValidator validateResult = PrimaryNameValidator.IsPrimaryNameValid(TargetLocation.Name + "a" + PrimaryName, 32);
                        if (validateResult.IsValid is false)
                        {
                            return validateResult.ShortErrorMessage;
                        }
                        break;
                    case nameof(InHouseCategory):
                        // Category, region and description are each required and reported as
                        // "required" when null or empty.
                        if(string.IsNullOrEmpty(InHouseCategory))
                        {
                            return "required";
                        }
                        break;
                    case nameof(Region):
                        if(string.IsNullOrEmpty(Region))
                        {
                            return "required";
                        }
                        break;
                    case nameof(Description):
                        if(string.IsNullOrEmpty(Description))
                        {
                            return "required";
                        }
                        break;
                }

                return string.Empty;
            }
        }

        #endregion BIND_PROPS
    }
}
