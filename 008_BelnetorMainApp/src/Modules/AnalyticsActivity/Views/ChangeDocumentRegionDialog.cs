/*
 * A region definition that tests whether a set of region keys belongs to it, plus the saved layout
 * of the change-region dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZallaRen.Common.Translations;
using ZallaRen.Settings2;
using ZallaRen.Translations;
using ZallaRen.WpfClient;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
    public sealed class ChangeDocumentRegionDefinition
    {
        private readonly HashSet<object> m_keys;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;

        public ChangeDocumentRegionDefinition(string primaryName, StringWithTranslation description, IEnumerable<object> regionKeys, IDbLanguageAccessor dbLanguageAccessor)
        {
            PrimaryName = primaryName;
            DescriptionWithTranslation = description;
            m_dbLanguageAccessor = dbLanguageAccessor;
            // Null keys become an empty set, and duplicate keys collapse into one entry.
            m_keys = regionKeys?.ToHashSet() ?? new HashSet<object>();
        }

        public string PrimaryName { get; }

        public StringWithTranslation DescriptionWithTranslation { get; }

        /// <summary>
        /// Resolved on each read, so it follows the current database language.
        /// </summary>
        public string Description => DescriptionWithTranslation.GetTranslation(m_dbLanguageAccessor.Language);

        /// <summary>
        /// True when every given key is in this definition; with keys {A,B}, {A} matches and {A,C}
        /// does not, and an empty set matches any definition.
        /// </summary>
        public bool IsMatch(HashSet<object> regionKeys)
        {
            return regionKeys.IsSubsetOf(m_keys);
        }
    }

    /// <summary>
    /// Window position state with two grid lengths, each read and written through GetValue and
    /// SetValue under its property name.
    /// </summary>
    public sealed class ChangeDocumentRegionDialogState : WindowPositionConfiguration
    {
        /// <summary>
        /// The Setting attribute carries a grid-length string: a fixed 330 here and star sizing for
        /// the vertical length.
        /// </summary>
        [Setting("330")]
        public GridLength HorizontalSize
        {
            get => (GridLength)GetValue(nameof(HorizontalSize));
            set => SetValue(value);
        }

        [Setting("*")]
        public GridLength VerticalSize
        {
            get => (GridLength)GetValue(nameof(VerticalSize));
            set => SetValue(value);
        }
    }
}
