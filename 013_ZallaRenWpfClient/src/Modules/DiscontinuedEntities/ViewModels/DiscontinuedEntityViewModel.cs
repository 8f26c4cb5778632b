/*
 * Builds the view model for one discontinued series, filling Title, Reason and Options from the
 * entity's meta attributes, the entity catalog and the title generator once Initialize is awaited
 * after construction. The replacement names in the meta attributes are loaded in one catalog
 * request, and series that are missing or inactive are dropped. A "Do not replace" option then
 * follows the replacements and starts out selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities.ViewModels
{
    /// <summary>
    /// One discontinued series of the dialog: its title, the reason the server gives and the active
    /// series it names as replacements, with "Do not replace" chosen at first.
    /// </summary>
    public sealed class DiscontinuedEntityViewModel : ViewModelBase
    {
        /// <summary>
        /// Meta attribute key whose first string value becomes Reason.
        /// </summary>
        private const string EntityDiscontinuedComment = "EntityDiscontinuedComment";
        /// <summary>
        /// Meta attribute key whose values are the primary names of the replacement series.
        /// </summary>
        private const string EntityDiscontinuedReplacements = "EntityDiscontinuedReplacements";

        private string? m_title;
        private string? m_reason;
        private ReplacementOption? m_selectedReplacement;
        private bool m_addBeside;

        public DiscontinuedEntityViewModel(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }

        public string? Title
        {
            get => m_title;
            private set => UpdateProperty(ref m_title, value);
        }

        public string? Reason
        {
            get => m_reason;
            private set => UpdateProperty(ref m_reason, value);
        }

        public ObservableCollection<ReplacementOption> Options { get; } = new();

        public ReplacementOption? SelectedReplacement
        {
            get => m_selectedReplacement;
            set => UpdateProperty(ref m_selectedReplacement, value);
        }

        /// <summary>
        /// Adds the chosen series beside this one instead of replacing it (where the dialog allows it).
        /// </summary>
        public bool AddBeside
        {
            get => m_addBeside;
            set => UpdateProperty(ref m_addBeside, value);
        }

        /// <summary>
        /// The steps run in order and each await resumes on the captured context
        /// (ConfigureAwait(true)), so Options and the properties change on the caller's thread,
        /// which for a WPF caller is the dispatcher thread they are bound on.
        /// </summary>
        public async Task Initialize(IEntity entity, IEntityCatalog entityCatalog, ITitleGenerator titleGenerator)
        {
            var meta = entity.MetaAttributes;
            Title = await titleGenerator.GetTitleForEntity(entity, null, CancellationToken.None).ConfigureAwait(true);
            // Without the key, Reason holds the fixed fallback text rather than null.
            Reason = meta.TryGetFirstValue<string>(EntityDiscontinuedComment, out var reason) ? reason : "No reason given for discontinuation";

            if (meta.TryGetValues(EntityDiscontinuedReplacements, out var replacements))
            {
                // All replacements are requested in one catalog call and awaited together; each
                // result carries its entity in Data, which is null when the name was not found.
                var results = await Task.WhenAll(entityCatalog.LoadEntitiesAsync(replacements.Cast<string>(),
                    new CalculationContext(CachePreference.DownloadIfExpired), CancellationToken.None)).ConfigureAwait(true);
                // Only found series that are still active are offered; for example, names X, Y and
                // Z, with Y missing and Z inactive, give just X.
                foreach (var replacement in results.Select(r => r.Data).Where(e => e != null && e.MetaAttributes.IsEntityActive()))
                {
                    // Titles are fetched one after another, so the options keep the order of the
                    // returned results.
                    Options.Add(new ReplacementOption(replacement!.PrimaryName,
                        await titleGenerator.GetTitleForEntity(replacement, null, CancellationToken.None).ConfigureAwait(true)));
                }
            }

            // Added after the replacements so it is the last option, and selected so that the
            // default leaves the discontinued series unreplaced.
            var doNotReplace = new ReplacementOption(null, "Do not replace");
            Options.Add(doNotReplace);
            SelectedReplacement = doNotReplace;
        }

        /// <summary>
        /// A series offered in place of the discontinued one; no name for "Do not replace".
        /// </summary>
        public sealed record ReplacementOption(string? PrimaryName, string Title)
        {
            /// <summary>
            /// Lets a list or combo box without an item template show the title.
            /// </summary>
            public override string ToString() => Title;
        }
    }
}
