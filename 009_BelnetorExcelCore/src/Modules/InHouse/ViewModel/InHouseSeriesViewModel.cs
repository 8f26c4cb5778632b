/*
 * Drives the dialog for creating or editing an in-house data series. One Initialize overload loads
 * the pick lists for categories, units, classes, currencies and regions; the other also fills the
 * fields from a series' header rows, parsing the "Description [KEY]" form for storage and region.
 * Each field is a change-notifying property, and the IDataErrorInfo indexer checks it against the
 * loaded lists and the PropertyValidator flags. Every property change re-queries OkCommand, which
 * stays enabled only while no required field, and no optional field the template includes, reports
 * an error. TryGetAttributeValue then reads the chosen values back out by attribute name, in the
 * same text forms the parsers accept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.Modules.InHouse.View;
using ZallaRen;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.Translations;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Commands;

namespace Belnetor.Excel.Core.Modules.InHouse.ViewModel
{
    /// <summary>
    /// View model bound to the in-house series window. It implements IDataErrorInfo, so the bound
    /// view asks the string indexer for each field's error text.
    /// </summary>
    public sealed class InHouseSeriesViewModel : WindowViewModelBase<IInHouseView>, IDataErrorInfo
    {
        #region Private types

        /// <summary>
        /// Sorted category names offered to the user. Each Initialize call replaces the whole
        /// collection instead of merging new names into it.
        /// </summary>
        private readonly MultipleChangeObservableCollection<string> m_categories =
            new MultipleChangeObservableCollection<string>();

        /// <summary>
        /// Supplies the category names. Initialize clears it when it also implements
        /// IInHouseCategoryCollector.
        /// </summary>
        private readonly IInHouseCategoryCollectionSource m_categoryCollectionSource;

        /// <summary>
        /// Shared source of storage definitions, used for the default location, TargetLocations and
        /// TryParseStorage.
        /// </summary>
        private readonly ICentralDatabaseDefinitionCollectionSource m_definitionCollectionSource;
        private readonly IExchangeRateProvider m_exchangeRateProvider;

        /// <summary>
        /// Holds one flag per attribute. A false flag means the template had no row for that
        /// attribute, and the indexer then reports "Not included in template" for it.
        /// </summary>
        private readonly PropertyValidator m_propertyValidator = new PropertyValidator();

        private string m_category;

        private string m_class = "stock";
        private string m_comment;
        private string m_currency;

        /// <summary>
        /// Defaults to the five working days. The stored mask only shows through DayMask while
        /// Frequency is daily.
        /// </summary>
        private Weekdays m_dayMask = Weekdays.Monday | Weekdays.Tuesday | Weekdays.Wednesday | Weekdays.Thursday | Weekdays.Friday;

        private string m_description;
        private string m_dialogTitle = string.Empty;
        private string m_buttonText;

        /// <summary>
        /// Stays null until Initialize has loaded the currency list. Currencies yields nothing
        /// while it is null.
        /// </summary>
        private IEnumerable<ExchangeRateUsdInformation> m_currencies;

        private string m_frequency;

        private bool m_isBusy;

        /// <summary>
        /// Length limit passed to PrimaryNameValidator. It is recomputed from the storage name
        /// whenever SelectedLocation changes.
        /// </summary>
        private int m_maximumPrimaryNameLength;

        private string m_primaryName;
        private string m_region;
        private CentralDatabaseDefinition m_selectedLocation;

        private string m_unit;
        /// <summary>
        /// Unit and class lists stay null until Initialize loads them. While null, the indexer
        /// accepts any unit or class.
        /// </summary>
        private IEnumerable<AttributeValueViewModel> m_units;
        private IEnumerable<AttributeValueViewModel> m_classes;

        private bool m_useForecastColumn;

        /// <summary>
        /// Starts true. The template-based Initialize sets it to false because the forecast setting
        /// then comes from the series data.
        /// </summary>
        private bool m_useForecastColumnEnabled = true;
        private readonly ICuratedAttributeValueProvider m_attributeValues;
        private string m_scale;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;

        #endregion Private types

        public InHouseSeriesViewModel(IInHouseView view,
            IShowHelpTopic showHelpTopic,
            ICentralDatabaseDefinitionCollectionSource definitionCollectionSource,
            IExchangeRateProvider exchangeRateProvider,
            IInHouseCategoryCollectionSource inHouseCategoryCollectionSource,
            ICuratedAttributeValueProvider attributeValues,
            CuratedRegionsViewModel curatedRegionsHelper,
            IDbLanguageAccessor dbLanguageAccessor)
            : base(view, typeof(InHouseSeriesViewModel).Name, showHelpTopic, "inhouseseries")
        {
            // OK is enabled only when HasAllData finds no blocking error. The OnPropertyChanged
            // override re-queries this predicate on every property change.
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand, a =>
            {
                return HasAllData();
            });
            m_attributeValues = attributeValues;
            // Kept as a public property because the static region parsers and the Region check in
            // the indexer both read its AllRegions.
            CuratedRegionsHelper =
                curatedRegionsHelper;
            m_dbLanguageAccessor = dbLanguageAccessor;

            m_categoryCollectionSource = inHouseCategoryCollectionSource;
            m_exchangeRateProvider = exchangeRateProvider;
            m_definitionCollectionSource = definitionCollectionSource;

            // Defaults for a new series. The template-based Initialize overwrites every one of
            // these it finds in the header rows.
            Scale = "None";
            Frequency = "Daily";
            Class = "Stock";
            Currency = "None";

            Unit = "Not specified";
            UseForecastColumn = false;

            // Needs at least one storage definition, since First throws on an empty collection.
            // Setting the location also computes the maximum primary name length before the view
            // is attached.
            SelectedLocation = m_definitionCollectionSource.Collection.First();
            ((IView<InHouseSeriesViewModel>)view).Model = this;
        }


        #region Properties

        public bool IsBusy
        {
            get => m_isBusy;
            private set => UpdateProperty(ref m_isBusy, value);
        }

        /// <summary>
        /// Loads the pick lists. The unit, class and currency lookups start together, categories
        /// are awaited first and published sorted, then the other three are awaited and announced.
        /// IsBusy silences validation meanwhile and is cleared even on failure. ValidateAll runs
        /// only after success, so the view then re-reads every error.
        /// </summary>
        public async Task Initialize()
        {
            TaskUtilities.VerifyAccess();

            IsBusy = true;
            try
            {
                (m_categoryCollectionSource as IInHouseCategoryCollector)?.Clear();

                // These lookups start without an await, so they run at the same time as the
                // category download.
                var unitTask =
                    m_attributeValues.GetSortedValues("Unit", true, false);
                var classTask =
                    m_attributeValues.GetSortedValues("Class", true, false);
                var currenciesTask = m_exchangeRateProvider.GetAllCurrenciesAsync(CachePreference.DownloadIfExpired,
                    CancellationToken.None);

                var newCategories = await m_categoryCollectionSource
                    .DownloadCategories()
                    .ConfigureAwait(true);

                // Sorted with the default string comparer before the single replacement, so the
                // view gets one refresh instead of one per name.
                m_categories.ReplaceAllWith(
                    newCategories
                    .OrderBy(a => a)
                    .ToList()
                    );

                // ConfigureAwait(true) resumes on the captured context, so the lists and
                // notifications below are set there. The fields are assigned directly and then
                // announced because the list properties have no setters.
                await Task.WhenAll(unitTask, classTask, currenciesTask).ConfigureAwait(true);

                m_units = unitTask.Result;
                OnPropertyChanged(nameof(Units));
                m_classes = classTask.Result;
                OnPropertyChanged(nameof(Classes));
                m_currencies = currenciesTask.Result.Values;
                OnPropertyChanged(nameof(Currencies));

                // Regions are loaded only while AllRegions is still null, so later calls reuse the
                // list already loaded.
                if (CuratedRegionsHelper.AllRegions is null)
                {
                    await CuratedRegionsHelper.Initialize().ConfigureAwait(true);
                }
            }
            finally
            {
                IsBusy = false;
            }

            ValidateAll();
        }

        /// <summary>
        /// Turns text in the "Description [KEY]" form into a region key. Example: "Norway [NO]"
        /// splits on '[' into "Norway " and "NO]". "NO" is returned if it is a known key; otherwise
        /// the trimmed description "Norway" is searched. Text with no '[' or with more than one is
        /// searched whole after trimming spaces. The result is null when nothing matches.
        /// </summary>
        public static async Task<string> ParseRegion(string data, CuratedRegionsViewModel curatedRegions, Language language)
        {
            string[] split = data.Split(new char[] { '[' });
            if (split.Length == 2)
            {
                var searchVal = split[1].Trim(new char[] { ']' });
                if (await curatedRegions.AllRegions.GetItemFromKey(searchVal).ConfigureAwait(false) is not null)
                {
                    return searchVal;
                }
                return await FindRegion(split[0].Trim(new char[] { ' ' }), curatedRegions, language)
                    .ConfigureAwait(false);
            }

            return await FindRegion(data.Trim(new char[] { ' ' }), curatedRegions, language)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Searches with the text before the first comma, then keeps only a result whose
        /// description equals the whole text exactly. A partial hit therefore yields null.
        /// </summary>
        private static async Task<string> FindRegion(string data, CuratedRegionsViewModel curatedRegions, Language language)
        {
            var regions = await curatedRegions.AllRegions.Search(
                    data.Split(new char[] { ',' })[0], language, CancellationToken.None)
                    .ConfigureAwait(false);
            return (string)(regions.FirstOrDefault(a => a.Description == data)?.Value);
        }

        /// <summary>
        /// Storage version of ParseRegion. With exactly one '[', the bracketed text is matched
        /// against definition names, with a fallback to the trimmed description before the bracket.
        /// Otherwise the whole untrimmed text must equal a description. Example: "Main store [MS]"
        /// first tries Name "MS", then Description "Main store".
        /// </summary>
        public static bool TryParseStorage(string data, ICentralDatabaseDefinitionCollectionSource definitionSource, out CentralDatabaseDefinition parsedDefinition)
        {
            string[] split = data.Split(new char[] { '[' });
            if (split.Length == 2)
            {
                var searchVal = split[1].Trim(new char[] { ']' });
                if (definitionSource.Collection.TryGetFromEnumeration(x => x.Name == searchVal, out parsedDefinition))
                {
                    return true;
                }
                else
                {
                    return definitionSource.Collection.TryGetFromEnumeration(x => x.Description == split[0].Trim(new char[] { ' ' }), out parsedDefinition);
                }
            }
            else
            {
                return definitionSource.Collection.TryGetFromEnumeration(x => x.Description == data, out parsedDefinition);
            }
        }

        /// <summary>
        /// Fills the dialog from an existing series: it loads regions and pick lists, then reads
        /// each header row. A missing Storage, Name, Frequency, Description, Country or Category
        /// row throws, and so does an unparsable storage. A missing optional row instead sets that
        /// attribute's PropertyValidator flag to false. IsBusy keeps validation quiet through the
        /// many property sets, and ValidateAll runs only after every row has been read.
        /// </summary>
        public async Task Initialize(InHouseSeriesData seriesData)
        {
            TaskUtilities.VerifyAccess();

            IsBusy = true;
            try
            {
                // The forecast checkbox is locked, and its value comes from whether the series can
                // hold forecast data.
                UseForecastColumnEnabled = false;
                UseForecastColumn = seriesData.CanHaveForecastData;

                // Regions are loaded here before the parameterless Initialize runs, so its null
                // check finds them already present.
                await CuratedRegionsHelper.Initialize().ConfigureAwait(true);
                await Initialize().ConfigureAwait(true);

                var newCategories = await m_categoryCollectionSource
                    .DownloadCategories()
                    .ConfigureAwait(true);
                m_categories.ReplaceAllWith(
                    newCategories
                    .OrderBy(a => a)
                    .ToList()
                    );

                // A storage row that is present but unparsable raises ArgumentException. A missing
                // row raises UserErrorException, whose text tells the user what to check.
                if (seriesData.TryGetValueFromHeader("Storage", out string value))
                {
                    if (TryParseStorage(value, m_definitionCollectionSource, out var location))
                    {
                        SelectedLocation = location;
                    }
                    else
                    {
                        throw new ArgumentException($"Could not parse storage {value}");
                    }
                }
                else
                {
                    throw new UserErrorException("No valid storage found\r\nPlease verify you have a row defining 'Storage' and that it points to a valid location.");
                }

                if (seriesData.TryGetValueFromHeader("Name", out string primaryName))
                {
                    PrimaryName = primaryName;
                }
                else
                {
                    throw new ArgumentException("No valid primary name found");
                }

                if (seriesData.TryGetValueFromHeader("Frequency", out string frequency))
                {
                    Frequency = frequency;
                }
                else
                {
                    throw new ArgumentException("No valid frequency found");
                }

                if (seriesData.TryGetValueFromHeader("Description", out string description))
                {
                    Description = description;
                }
                else
                {
                    throw new ArgumentException("No valid description found");
                }

                if (seriesData.TryGetValueFromHeader("Country", out string country))
                {
                    // Assigned to the field rather than through Region, then announced.
                    // ParseRegion returns null when nothing matches, and the indexer then reports
                    // "required".
                    m_region = await ParseRegion(country, CuratedRegionsHelper, m_dbLanguageAccessor.Language).ConfigureAwait(true);
                    OnPropertyChanged(nameof(Region));
                }
                else
                {
                    throw new ArgumentException("No valid Region found");
                }

                if (seriesData.TryGetValueFromHeader("Category", out string category))
                {
                    Category = category;
                }
                else
                {

                    throw new ArgumentException("No valid Category found");
                }

                if (seriesData.TryGetValueFromHeader("Unit", out string unit))
                {
                    Unit = unit;
                }
                else
                {
                    // Optional rows from here on do not throw when missing. Clearing the flag
                    // shows "Not included in template" and keeps the field from blocking OK in
                    // HasAllOptionalData.
                    PropertyValidator.Add("Unit", false);
                }

                if (seriesData.TryGetValueFromHeader("Currency", out string currency))
                {
                    Currency = currency;
                }
                else
                {
                    PropertyValidator.Add("Currency", false);
                }

                if (seriesData.TryGetValueFromHeader("Class", out string seriesClass))
                {
                    Class = seriesClass;
                }
                else
                {
                    PropertyValidator.Add("Class", false);
                }

                if (seriesData.TryGetValueFromHeader("Scale", out string scale))
                {
                    Scale = scale;
                }
                else
                {
                    PropertyValidator.Add("Scale", false);
                }

                // On this path UseForecastColumn is always flagged as not included.
                PropertyValidator.Add("UseForecastColumn", false);

                if (seriesData.TryGetValueFromHeader("Comment", out string comment))
                {
                    Comment = comment;
                }
                else
                {
                    PropertyValidator.Add("Comment", false);
                }

                // Empty text leaves an empty mask. Otherwise Enum.TryParse accepts names such as
                // "Monday, Friday". Only when that fails is a digits-only string tried as raw flag
                // bits. If both fail, the mask keeps the default that the failed Enum.TryParse
                // leaves in it.
                if (seriesData.TryGetValueFromHeader("Weekdays", out string weekdays))
                {
                    Weekdays dayMask = default;
                    if (!string.IsNullOrEmpty(weekdays) &&
                        !Enum.TryParse<Weekdays>(weekdays, ignoreCase: true, out dayMask) &&
                        int.TryParse(weekdays, NumberStyles.None, CultureInfo.CurrentCulture, out int dayMaskBits))
                    {
                        dayMask = (Weekdays)dayMaskBits;
                    }

                    DayMask = dayMask;
                }
                else
                {
                    PropertyValidator.Add("Weekdays", false);
                }
            }
            finally
            {
                IsBusy = false;
            }

            ValidateAll();
        }

        /// <summary>
        /// Execute OK command.
        /// </summary>
        public DelegateCommand<object> OkCommand { get; }

        public string DialogTitle
        {
            get => m_dialogTitle;
            set => UpdateProperty(ref m_dialogTitle, value);
        }

        public string ButtonText { get => m_buttonText; set => UpdateProperty(ref m_buttonText, value); }

        /// <summary>
        /// Only writable definitions are offered. The indexer rejects a SelectedLocation that is
        /// outside this set.
        /// </summary>
        public IEnumerable<CentralDatabaseDefinition> TargetLocations =>
            m_definitionCollectionSource.Collection.Where(definition => !definition.IsReadOnly);

        public CentralDatabaseDefinition SelectedLocation
        {
            get => m_selectedLocation;
            set
            {
                if (value != m_selectedLocation)
                {
                    m_selectedLocation = value;
                    OnPropertyChanged(nameof(SelectedLocation));

                    // A new location changes the length limit, so the limit is recomputed right
                    // after the change is announced.
                    AdjustMaximumPrimaryNameLength();
                }
            }
        }

        /// <summary>
        /// Builds the "Description [Name]" form that TryParseStorage reads back. It returns an
        /// empty string when no location is selected.
        /// </summary>
        public string GerFormatedStorageLocation()
        {
            if (SelectedLocation == null)
                return string.Empty;

            return $"{SelectedLocation.Description} [{SelectedLocation.Name}]";
        }

        /// <summary>
        /// Reserves the storage name plus one separator character out of 32. Example: a 4-character
        /// name leaves 32 - 5 = 27 characters for the primary name. With no location the previous
        /// limit stays.
        /// </summary>
        private void AdjustMaximumPrimaryNameLength()
        {
            if (m_selectedLocation is not null)
            {
                m_maximumPrimaryNameLength = 32 - (m_selectedLocation.Name.Length + 1);
            }
        }

        /// <summary>
        /// Constant text. Optional-tab properties still raise its change so the view re-asks the
        /// indexer, which returns "Errors on tab page" when an optional field fails.
        /// </summary>
        public static string TabItemOptionalText => @"Optional information";

        private bool HasAllData()
        {
            return HasAllRequiredData() && HasAllOptionalData();
        }

        /// <summary>
        /// Any non-empty error on a required field blocks OK. The Category error counts only when
        /// its message is between 1 and 128 characters long.
        /// </summary>
        private bool HasAllRequiredData()
        {
            if (this[nameof(SelectedLocation)].Length > 0 ||
                this[nameof(Description)].Length > 0 ||
                this[nameof(Frequency)].Length > 0 ||
                this[nameof(Region)].Length > 0 ||
                (this[nameof(Category)].Length > 0 && this[nameof(Category)].Length <= 128) ||
                this[nameof(PrimaryName)].Length > 0
                )
                return false;

            return true;
        }

        /// <summary>
        /// An optional field blocks OK only when it has an error and its PropertyValidator flag is
        /// true. Fields missing from the template report "Not included in template" but are skipped
        /// here.
        /// </summary>
        private bool HasAllOptionalData()
        {
            if ((this[nameof(Currency)].Length > 0 && PropertyValidator[nameof(Currency)]) ||
                (this[nameof(Unit)].Length > 0 && PropertyValidator[nameof(Unit)]) ||
                (this[nameof(Scale)].Length > 0 && PropertyValidator[nameof(Scale)]) ||
                (this[nameof(Class)].Length > 0 && PropertyValidator[nameof(Class)]) ||
                (this[nameof(Comment)].Length > 0 && PropertyValidator[nameof(Comment)]))
                return false;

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
                    OnPropertyChanged(nameof(PrimaryName));
                }
            }
        }

        /// <summary>
        /// For any non-daily frequency this reports all seven days, whatever mask is stored. The
        /// stored mask is kept and shows again once Frequency is daily.
        /// </summary>
        public Weekdays DayMask
        {
            get
            {
                if (!Frequency.Equals("Daily", StringComparison.OrdinalIgnoreCase))
                {
                    return Weekdays.Saturday | Weekdays.Sunday | Weekdays.Monday | Weekdays.Tuesday | Weekdays.Wednesday |
                           Weekdays.Thursday | Weekdays.Friday;
                }

                return m_dayMask;
            }
            set
            {
                if (value != m_dayMask)
                {
                    m_dayMask = value;
                    OnPropertyChanged(nameof(DayMask));
                }
            }
        }

        /// <summary>
        /// Lets the view enable the weekday picker only for daily series. It is raised again each
        /// time Frequency changes.
        /// </summary>
        public bool CanSelectDayMask => Frequency.Equals("Daily", StringComparison.OrdinalIgnoreCase);

        public string Frequency
        {
            get => m_frequency;
            set
            {
                if (value != m_frequency)
                {
                    m_frequency = value;
                    OnPropertyChanged(nameof(Frequency));
                }
            }
        }

        public string Description
        {
            get => m_description;
            set
            {
                if (value != m_description)
                {
                    m_description = value;
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        public string Region
        {
            get => m_region;
            set
            {
                if (value != m_region)
                {
                    UpdateProperty(ref m_region, value);
                }
            }
        }

        public string RegionDescription { get; set; }

        /// <summary>
        /// Builds "Description [KEY]" for the current region key, the form ParseRegion accepts.
        /// When no description is found, the bare key is returned.
        /// </summary>
        public async Task<string> GetFormatedRegion()
        {
            TaskUtilities.VerifyAccess();

            AttributeValueViewModel regionItem = await CuratedRegionsHelper.AllRegions.GetItemFromKey(Region).ConfigureAwait(true);
            return (regionItem?.Description != null) ? $"{regionItem.Description} [{Region}]" : Region;
        }

        public string Category
        {
            get => m_category;
            set
            {
                if (value != m_category)
                {
                    m_category = value;
                    OnPropertyChanged(nameof(Category));
                }
            }
        }

        public IEnumerable<string> Categories => m_categories;
        public IEnumerable<AttributeValueViewModel> Classes => m_classes;
        public string Class
        {
            get => m_class;
            set
            {
                if (value != m_class)
                {
                    m_class = value;
                    OnPropertyChanged(nameof(Class));
                    // The optional-tab properties also raise TabItemOptionalText, so the tab's
                    // aggregate error is re-evaluated.
                    OnPropertyChanged(nameof(TabItemOptionalText));
                }
            }
        }
        public string Scale
        {
            get => m_scale;
            set
            {
                if (value != m_scale)
                {
                    m_scale = value;
                    OnPropertyChanged(nameof(Scale));
                    OnPropertyChanged(nameof(TabItemOptionalText));
                }
            }
        }

        public IEnumerable<ValueDescription<int>> AvailableScales =>
            ScaleMapping.AvailableScales.Wrap();
        public IEnumerable<AttributeValueViewModel> Units => m_units;

        public string Unit
        {
            get => m_unit;
            set
            {
                if (value != m_unit)
                {
                    m_unit = value;
                    OnPropertyChanged(nameof(Unit));
                    OnPropertyChanged(nameof(TabItemOptionalText));
                }
            }
        }

        public bool UseForecastColumn
        {
            get => m_useForecastColumn;
            set
            {
                if (value != m_useForecastColumn)
                {
                    m_useForecastColumn = value;
                    OnPropertyChanged(nameof(UseForecastColumn));
                }
            }
        }

        public bool UseForecastColumnEnabled
        {
            get => m_useForecastColumnEnabled;
            set
            {
                if (value != m_useForecastColumnEnabled)
                {
                    m_useForecastColumnEnabled = value;
                    OnPropertyChanged(nameof(UseForecastColumnEnabled));
                }
            }
        }

        public string Comment
        {
            get => m_comment;
            set
            {
                if (value != m_comment)
                {
                    m_comment = value;
                    OnPropertyChanged(nameof(Comment));
                    OnPropertyChanged(nameof(TabItemOptionalText));
                }
            }
        }

        /// <summary>
        /// Removes only carriage returns, so "a\r\nb" becomes "a\nb". Null or empty text is
        /// returned unchanged.
        /// </summary>
        public string GetExcelSafeComment()
        {
            var comment = Comment;
            if (string.IsNullOrEmpty(comment))
                return comment;

            return comment.Replace("\r", string.Empty);
        }

        public string Currency
        {
            get => m_currency;
            set
            {
                if (value != m_currency)
                {
                    m_currency = value;
                    OnPropertyChanged(nameof(Currency));
                    OnPropertyChanged(nameof(TabItemOptionalText));
                }
            }
        }

        /// <summary>
        /// Yields nothing until Initialize has loaded the currencies. After that it yields a
        /// placeholder labelled "None" first, then every loaded currency. The list is rebuilt
        /// lazily on each enumeration, so it reflects the field at that moment.
        /// </summary>
        public IEnumerable<ExchangeRateCurrencyInformation> Currencies
        {
            get
            {
                var availableCurrencies = m_currencies;
                if (availableCurrencies == null)
                {
                    yield break;
                }

                yield return new ExchangeRateCurrencyInformation(null, @"None", @"No currency", @"Major");

                foreach (var currency in availableCurrencies)
                {
                    yield return currency;
                }
            }
        }

        public IEnumerable<ValueDescription<SeriesCalendarFrequency>> AvailableFrequencies =>
            CommonValueDescriptions.SeriesCalendarFrequencies.Wrap();

        #endregion Properties

        /// <summary>
        /// Maps attribute names to the dialog's values, ignoring case and accepting the aliases
        /// WEEKDAYS/DAYMASK, CATEGORY/IHCATEGORY and COMMENT/IHINFO. Storage and region come back
        /// in their bracketed forms. It returns false for an unknown name or for a null or empty
        /// value.
        /// </summary>
        public bool TryGetAttributeValue(string attribute, out string value)
        {
            value = null;
            switch (attribute.ToUpperInvariant())
            {
                case "PRIMARYNAME":
                    value = PrimaryName;
                    break;

                case "STORAGE":
                    value = GerFormatedStorageLocation();
                    break;

                case "WEEKDAYS":
                case "DAYMASK":
                    // Gives flag names as Enum.ToString formats them, which the Weekdays parsing
                    // in Initialize accepts.
                    value = DayMask.ToString();
                    break;

                case "FREQUENCY":
                    value = Frequency;
                    break;

                case "DESCRIPTION":
                    value = Description;
                    break;

                case "REGION":
                    // Waits synchronously on the region lookup through Result.
                    value = GetFormatedRegion().Result;
                    break;

                case "CATEGORY":
                case "IHCATEGORY":
                    value = Category;
                    break;

                case "CURRENCY":
                    value = Currency;
                    break;

                case "UNIT":
                    value = Unit;
                    break;

                case "CLASS":
                    value = Class;
                    break;
                case "SCALE":
                    value = Scale;
                    break;

                case "COMMENT":
                case "IHINFO":
                    value = GetExcelSafeComment();
                    break;
            }
            return !string.IsNullOrEmpty(value);
        }

        public PropertyValidator PropertyValidator
        {
            get
            {
                return m_propertyValidator;
            }
        }

        private void ExecuteOkCommand(object commandParameter)
        {
            // Closes the view and passes true as its result.
            View.Close(true);
        }

        /// <summary>
        /// Every property change re-checks whether OK is available, because its predicate reads the
        /// indexer across all fields. A Frequency change also announces CanSelectDayMask, which is
        /// derived from Frequency.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            OkCommand.RaiseCanExecuteChanged();
            if (args.PropertyName == nameof(Frequency))
            {
                OnPropertyChanged(nameof(CanSelectDayMask));
            }
        }

        /// <summary>
        /// Announces every validated property so bound views re-query the indexer. Errors were
        /// suppressed while IsBusy was set.
        /// </summary>
        private void ValidateAll()
        {
            OnPropertyChanged(nameof(SelectedLocation));
            OnPropertyChanged(nameof(Frequency));
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(PrimaryName));
            OnPropertyChanged(nameof(Region));
            OnPropertyChanged(nameof(Category));
            OnPropertyChanged(nameof(Currency));
            OnPropertyChanged(nameof(Unit));
            OnPropertyChanged(nameof(Class));
            OnPropertyChanged(nameof(Scale));
            OnPropertyChanged(nameof(Comment));
            OnPropertyChanged(nameof(DayMask));
            OnPropertyChanged(nameof(TabItemOptionalText));
            OnPropertyChanged(nameof(UseForecastColumn));
        }

        #region IDataErrorInfo

        public string Error => string.Empty;

        public CuratedRegionsViewModel CuratedRegionsHelper { get; }

        /// <summary>
        /// Returns the error text for a property, where an empty string means valid. While IsBusy
        /// it reports nothing, so a half-loaded state shows no errors. Names not listed below fall
        /// through to an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (IsBusy)
                {
                    return string.Empty;
                }

                switch (columnName)
                {
                    case nameof(SelectedLocation):
                        // The location must be one of the writable definitions. Otherwise the
                        // message names its description.
                        if (TargetLocations.Contains(SelectedLocation))
                        {
                            return string.Empty;
                        }

                        return string.Format(CultureInfo.CurrentCulture, @"Not a valid storage: {0}", SelectedLocation.Description);

                    case nameof(Frequency):
                        if (string.IsNullOrEmpty(Frequency))
                        {
                            return @"required";
                        }

                        // Frequency must match a frequency description exactly, with an ordinal,
                        // case-sensitive comparison.
                        if (CommonValueDescriptions.SeriesCalendarFrequencies.Any(frequency => frequency.Description.Equals(Frequency, StringComparison.Ordinal)))
                        {
                            return string.Empty;
                        }

                        return string.Format(CultureInfo.CurrentCulture, @"Not a valid frequency: {0}", Frequency);
                    case nameof(Description):
                        if (string.IsNullOrEmpty(Description))
                        {
                            return @"required";
                        }

                        break;

                    // The limit comes from AdjustMaximumPrimaryNameLength, so the same name can
                    // pass under one storage and fail under another with a longer name.
                    case nameof(PrimaryName):
                        var result =
                            PrimaryNameValidator.IsPrimaryNameValid(PrimaryName, m_maximumPrimaryNameLength);

                        if (!result.IsValid)
                        {
                            return result.ShortErrorMessage;
                        }

                        break;

                    case nameof(Region):
                        if (string.IsNullOrEmpty(Region))
                        {
                            return @"required";
                        }
                        if (CuratedRegionsHelper is not null)
                        {
                            // Waits synchronously on the key lookup. A missing region list, an
                            // unknown key or an entry with a null value all report "required".
                            var attributeValueViewModel = CuratedRegionsHelper.AllRegions?.GetItemFromKey(Region)?.Result;
                            if (attributeValueViewModel?.Value is null)
                            {
                                return @"required";
                            }
                            return string.Empty;
                        }
                        return @"required";
                    case nameof(Category):
                        if (string.IsNullOrEmpty(Category))
                        {
                            return @"required";
                        }

                        // Checked after the required test, so an empty category reports "required"
                        // and not the length message.
                        if (Category.Length > 128)
                        {
                            return @"too long (max 128)";
                        }
                        break;

                    case nameof(Currency):
                        // Each optional field checks its template flag first, so a missing row
                        // reports "Not included in template" before any value check.
                        if (!PropertyValidator[nameof(Currency)])
                        {
                            return "Not included in template";
                        }
                        // Matches the currency code with an ordinal comparison and skips null
                        // entries. Before the list is loaded, Currencies is empty and every
                        // currency fails.
                        foreach (var availableCurrency in Currencies)
                        {
                            if (availableCurrency != null && string.Equals(availableCurrency.Code, Currency, StringComparison.Ordinal))
                            {
                                return string.Empty;
                            }
                        }

                        return string.Format(CultureInfo.CurrentCulture, @"Not a valid currency: {0}", Currency);

                    case nameof(Unit):
                        if (!PropertyValidator[nameof(Unit)])
                        {
                            return "Not included in template";
                        }
                        // Until Initialize loads units, any unit is accepted. After that, the unit
                        // must equal a unit description exactly.
                        if (m_units != null)
                        {
                            foreach (var availableUnit in m_units)
                            {
                                if (availableUnit.Description.Equals(Unit, StringComparison.Ordinal))
                                {
                                    return string.Empty;
                                }
                            }
                        }
                        else
                        {
                            return string.Empty;
                        }

                        return string.Format(CultureInfo.CurrentCulture, @"Not a valid unit: {0}", Unit);
                    case nameof(Class):
                        if (!PropertyValidator[nameof(Class)])
                        {
                            return "Not included in template";
                        }
                        // Same rule as units: anything passes until the class list is loaded, then
                        // an exact description match is required.
                        if (m_classes != null)
                        {
                            foreach (var availableClass in m_classes)
                            {
                                if (availableClass.Description.Equals(Class, StringComparison.Ordinal))
                                {
                                    return string.Empty;
                                }
                            }
                        }
                        else
                        {
                            return string.Empty;
                        }

                        return string.Format(CultureInfo.CurrentCulture, @"Not a valid class: {0}", Class);
                    case nameof(Scale):
                        if (!PropertyValidator[nameof(Scale)])
                        {
                            return "Not included in template";
                        }
                        // Scale must equal the description of one of the available scales exactly.
                        foreach (var availableScale in AvailableScales)
                        {
                            if (availableScale.Description.Equals(Scale, StringComparison.Ordinal))
                            {
                                return string.Empty;
                            }
                        }

                        return string.Format(CultureInfo.CurrentCulture, @"Not a valid scale: {0}", Scale);
                    case nameof(Comment):
                        if (!PropertyValidator[nameof(Comment)])
                        {
                            return "Not included in template";
                        }
                        break;

                    case nameof(DayMask):
                        // The DayMask flag is stored under "Weekdays", the header name used when
                        // reading the template.
                        if (!PropertyValidator["Weekdays"])
                        {
                            return "Not included in template";
                        }
                        break;

                    case nameof(TabItemOptionalText):
                        // Sums up the optional tab: any included optional field with an error
                        // marks the whole tab.
                        if (!HasAllOptionalData())
                        {
                            return "Errors on tab page";
                        }
                        break;
                }

                return string.Empty;
            }
        }

        #endregion IDataErrorInfo

    }
}
