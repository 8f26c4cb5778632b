/*
 * Keeps a filtered copy of the add-on database for the start page. GetAddonDatabases loads the
 * full tree from the provider at construction and again on each nightly task event, and the new
 * FullAddonDatabase is passed to Filter. Filter copies the Classification, PackageClassification
 * and Package tree. It keeps only the packages that match the two-item filter menu, recomputes
 * each level's indicator and publishes the result in FilteredItems. The menu's checked state is
 * restored from StartPageState.AddonDatabaseFilterSelection at start and written back there
 * whenever the selection changes.
 */
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.AccountInformation;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using Belnetor.MainApp.Modules.StartPageActivity.ViewModels;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.StartPageActivity
{
    public class AddonDatabaseList : PropertyChangedBase
    {
        readonly StartPageState m_state;
        readonly IAddOnDatabaseProvider m_addOnDatabaseProvider;
        readonly IEventAggregator m_eventAggregator;
        readonly IErrorSink m_errorSink;
        AddonDatabaseItem m_fullAddonDatabase;
        /// <summary>
        /// Replaced as a whole on every Filter call and never edited in place, so FullAddonDatabase
        /// stays the unfiltered source.
        /// </summary>
        Classification[] m_filteredItems;

        /// <summary>
        /// Gets the drop down filter menu
        /// </summary>
        public MultipleSelectionComboBoxItemsProvider<string> Filters { get; } = new(new[]
                                                                                {
                                                                                    new SelectableItemViewModel<string>(
                                                                                        "1",
                                                                                        "My datasets"),
                                                                                    new SelectableItemViewModel<string>(
                                                                                        "2",
                                                                                        "Available datasets")
                                                                                }, null);

        /// <summary>
        /// Values of the checked filters, rebuilt by Filter() before the package filter reads it.
        /// "1" keeps active packages and "2" keeps inactive ones.
        /// </summary>
        HashSet<string> m_filterSet = new();

        public AddonDatabaseList(StartPageState state, IAddOnDatabaseProvider addOnDatabaseProvider, IEventAggregator eventAggregator, IErrorSink errorSink)
        {
            m_state = state;
            m_addOnDatabaseProvider = addOnDatabaseProvider;
            m_eventAggregator = eventAggregator;
            m_errorSink = errorSink;
            m_fullAddonDatabase = new AddonDatabaseItem();
            m_filteredItems = Array.Empty<Classification>();

            // Hooks Filter to FullAddonDatabase by name. GetAddonDatabases only assigns the
            // property and never calls Filter itself.
            Observe(nameof(FullAddonDatabase), Filter);

            Filters.PropertyChanged += FiltersChanged;

            // UIThread delivery matters because GetAddonDatabases calls TaskUtilities.VerifyAccess
            // before it touches the provider.
            m_eventAggregator.GetEvent<NightlyTaskEvent>().Subscribe(
                action: () =>
                {
                    GetAddonDatabases();
                },
                threadOption: ThreadOption.UIThread);

            // The load is asynchronous, so FilteredItems stays empty until the provider answers,
            // and the saved filter choice is applied in the meantime.
            GetAddonDatabases();
            SetupFilterSelectedItems();
        }

        public AddonDatabaseItem FullAddonDatabase
        {
            get => m_fullAddonDatabase;
            set => UpdateProperty(ref m_fullAddonDatabase, value, nameof(FullAddonDatabase));
        }

        public Classification[] FilteredItems
        {
            get => m_filteredItems;
            set => UpdateProperty(ref m_filteredItems, value, nameof(FilteredItems));
        }

        /// <summary>
        /// With nothing saved, every filter is checked so that both active and inactive packages
        /// show. Otherwise each saved key is matched to a filter value and its flag is copied;
        /// saved keys that match no filter are skipped, and filters missing from the saved set keep
        /// their current state.
        /// </summary>
        void SetupFilterSelectedItems()
        {
            if (m_state.AddonDatabaseFilterSelection.Count == 0)
            {
                foreach (var item in Filters.Items)
                {
                    item.IsIncluded = true;
                }
                return;
            }

            foreach (var item in m_state.AddonDatabaseFilterSelection)
            {
                var itemFound = Filters.Items.FirstOrDefault(o => o.Value.Equals(item.Key));
                if (itemFound is not null)
                {
                    itemFound.IsIncluded = item.Value;
                }
            }
        }

        /// <summary>
        /// This is async void, so the catch is the only place a failed load goes.
        /// ConfigureAwait(true) resumes on the captured context, so the property is set on the
        /// thread that VerifyAccess checked.
        /// </summary>
        async void GetAddonDatabases()
        {
            TaskUtilities.VerifyAccess();

            try
            {
                var addonDatabases = await m_addOnDatabaseProvider.GetAddOnDatabases().ConfigureAwait(true);
                FullAddonDatabase = addonDatabases;
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(
                    exception: ex,
                    format: "Failed to load addon databases.");
            }
        }

        /// <summary>
        /// The selection is taken once, so every package check in one pass uses the same set, and
        /// filtering always starts from the stored full tree.
        /// </summary>
        public void Filter()
        {
            m_filterSet = Filters.Items.Where(x => x.IsIncluded)
                                        .ToHashSet(x => x.Value);
            FilteredItems = Filter(m_fullAddonDatabase.Classifications);
        }

        /// <summary>
        /// Null input gives an empty array, never null. A classification is dropped when none of
        /// its package classifications survive. Its indicator is Active when every child is Active,
        /// Inactive when at least one child is not Neither, and Neither otherwise; for example,
        /// children [Active, Neither] give Inactive and [Neither, Neither] give Neither.
        /// </summary>
        Classification[] Filter(Classification[] classifications)
        {
            if (classifications is null)
            {
                return Array.Empty<Classification>();
            }

            var items = new List<Classification>();

            foreach (var classification in classifications)
            {
                var packageClassifications = Filter(classification.Items);
                if (packageClassifications is null ||
                    packageClassifications.Count == 0)
                {
                    continue;
                }

                var onlyActiveClassification = packageClassifications.All(x => x.Indicator == IndicatorIcon.Active);
                var hasActivePackage = packageClassifications.Any(x => x.Indicator != IndicatorIcon.Neither);

                var indicator = onlyActiveClassification
                                    ? IndicatorIcon.Active
                                    : hasActivePackage
                                        ? IndicatorIcon.Inactive
                                        : IndicatorIcon.Neither;

                // A new object is built rather than changing Items on the original, so the full
                // database can be filtered again with another selection.
                var map = new Classification
                {
                    Id = classification.Id,
                    Name = classification.Name,
                    Header = classification.Header,
                    Position = classification.Position,
                    Items = packageClassifications.ToArray(),
                    Url = classification.Url,
                    Icon = classification.Icon,
                    InfoForClients = classification.InfoForClients,
                    Indicator = indicator
                };

                items.Add(map);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Returns null only for null input, which callers treat like an empty list. The indicator
        /// comes from the packages' Active flags: all active gives Active, some gives Inactive,
        /// none gives Neither; for example, two packages with one active give Inactive. With only
        /// "2" checked, every surviving package is inactive, so each indicator here is Neither.
        /// </summary>
        List<PackageClassification> Filter(PackageClassification[]? packageClassifications)
        {
            if (packageClassifications is null)
            {
                return null;
            }

            var items = new List<PackageClassification>();

            foreach (var packageClassification in packageClassifications)
            {
                var packages = Filter(packageClassification.Items);
                if (packages is null ||
                    packages.Count == 0)
                {
                    continue;
                }

                var onlyActivePackages = packages.All(x => x.Active);
                var hasActivePackage = packages.Any(x => x.Active);

                var indicator = onlyActivePackages
                                    ? IndicatorIcon.Active
                                    : hasActivePackage
                                        ? IndicatorIcon.Inactive
                                        : IndicatorIcon.Neither;

                var map = new PackageClassification
                {
                    Id = packageClassification.Id,
                    Name = packageClassification.Name,
                    Header = packageClassification.Header,
                    Position = packageClassification.Position,
                    Items = packages.ToArray(),
                    Info = packageClassification.Info,
                    Url = packageClassification.Url,
                    Icon = packageClassification.Icon,
                    InfoForClients = packageClassification.InfoForClients,
                    Indicator = indicator
                };

                items.Add(map);
            }

            return items;
        }

        /// <summary>
        /// A package is kept when "1" is selected and it is active, or when "2" is selected and it
        /// is inactive. With both selected every package passes, and with neither none does.
        /// </summary>
        List<Package> Filter(Package[] packages)
        {
            if (packages is null)
            {
                return null;
            }

            var items = new List<Package>();

            foreach (var package in packages)
            {
                var containsDataset = m_filterSet.Contains("1");
                var containsAvailableDataset = m_filterSet.Contains("2");

                if ((containsDataset && package.Active) ||
                    (containsAvailableDataset && !package.Active))
                {
                    items.Add(package);
                }
            }

            return items;
        }

        /// <summary>
        /// Only SelectedItems changes are handled; other notifications from the menu are ignored.
        /// </summary>
        void FiltersChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(MultipleSelectionComboBoxItemsProvider<string>.SelectedItems))
            {
                return;
            }

            // The saved selection is written here and again after the empty case is handled below,
            // so an empty choice is stored with the first filter restored.
            m_state.AddonDatabaseFilterSelection.Clear();

            Filters.Items.Where(o => o.IsIncluded)
                         .Select(o => o.Value)
                         .ForEach(o =>
                         {
                             m_state.AddonDatabaseFilterSelection.Add(o, true);
                         });

            // At least one filter must stay checked, or Filter(Package[]) would drop every
            // package, so the first item is turned back on.
            var noFilters = Filters.Items.None(x => x.IsIncluded);
            if (noFilters)
            {
                Filters.Items[0].IsIncluded = true;
            }

            foreach (var item in Filters.Items)
            {
                m_state.AddonDatabaseFilterSelection[item.Value] = item.IsIncluded;
            }

            Filter();
        }
    }
}
