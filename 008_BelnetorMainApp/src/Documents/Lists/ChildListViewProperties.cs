/*
 * Wraps a child list's settings for the view, together with the region key source and clipboard
 * access it is given. Observers set up in the constructor re-raise derived properties when their
 * inputs change. It shows the stored description or the default one, and it reports validation
 * errors through IDataErrorInfo.
 */
using System.ComponentModel;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Documents.Lists
{
    public class ChildListViewProperties : ChildListProperties, IDataErrorInfo
    {
        public ChildListViewProperties(RegionKeySourceViewModel regionKeySource, IClipboardAccessor clipboardAccessor)
        {
            RegionKeySource = regionKeySource;
            ClipboardAccessor = clipboardAccessor;

            // Re-raising Name makes a binding to Name ask the indexer again, so a new NameError
            // shows up without Name itself changing.
            Observe(nameof(NameError), () => OnPropertyChanged(nameof(Name)));
            Observe(nameof(Name), () => OnPropertyChanged(nameof(FullName)));
            Observe(nameof(Description), () => OnPropertyChanged(nameof(VisibleDescription)));
            Observe(nameof(DefaultDescription), () => OnPropertyChanged(nameof(VisibleDescription)));
            // KeyType is read through Parent, so replacing Parent must notify it.
            Observe(nameof(Parent), () => OnPropertyChanged(nameof(KeyType)));
        }

        public IClipboardAccessor ClipboardAccessor { get; }
        public RegionKeySourceViewModel RegionKeySource { get; }
        /// <summary>
        /// Null while no parent is set.
        /// </summary>
        public string KeyType => Parent?.KeyType;

        public string VisibleDescription
        {
            get => Description ?? DefaultDescription;
            // Entering the default stores null, so the getter's null fallback
            // still applies.
            set => Description = value == DefaultDescription ? null : value;
        }

        /// <summary>
        /// There is no object-level error, only per-column errors.
        /// </summary>
        public string Error => string.Empty;

        public string this[string columnName]
        {
            get
            {
                // Only the Name column can report an error; a null NameError becomes an empty
                // string, which means valid.
                return columnName == nameof(Name) ? (NameError ?? string.Empty) : string.Empty;
            }
        }
    }
}
