/*
 * Builds the list of action commands offered for the current browse selection. FindActions returns
 * nothing when any selected entity is a MyLists file item. Otherwise it combines Excel entity file
 * commands with template commands, keeping only definitions whose matchers accept every selected
 * metadata collection. Template commands in the presentation, dynamictable and transformations
 * groups are dropped unless the Browse activity is current. GetAddToActive and GetUseInAll resolve
 * a fresh command from the resolver and initialize it with the same metadata.
 */
namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using ZallaRen;
    using ZallaRen.Browse.Actions;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Communication.Entity;
    using ZallaRen.ExcelEntityFiles;
    using ZallaRen.Templates;
    using ZallaRen.WpfClient.Activities;
    using Belnetor.MainApp.Activities;
    using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;


    public sealed class ActionSource : IActionSource
    {
        private readonly IExcelEntityFileDefinitionCollectionSource _entityFileDefinitionCollectionSource;
        private readonly IActivityManager m_activityManager;
        private readonly ITemplateReferenceCollectionSource _templateReferenceCollectionSource;

        private readonly IResolver _resolver;

        public ActionSource(IActivityManager activityManager, ITemplateReferenceCollectionSource templateReferenceCollectionSource, IExcelEntityFileDefinitionCollectionSource entityFileDefinitionCollectionSource, IResolver resolver)
        {
            m_activityManager = activityManager;
            _templateReferenceCollectionSource = templateReferenceCollectionSource;
            _entityFileDefinitionCollectionSource = entityFileDefinitionCollectionSource;
            _resolver = resolver;
        }

        public async Task<IEnumerable<IActionCommand>> FindActions(IReadOnlyCollection<MetaAttributeCollection> metaCollections, ISelectionContext context, CancellationToken cancellationToken)
        {
            // A selection that includes any MyLists file item gets no actions at all, not even the
            // Excel ones.
            if (context.Entities.Any(x => x is MyListsFileItemViewModelBase))
            {
                return [];
            }

            cancellationToken.ThrowIfCancellationRequested();

            // The template task is fetched here but only awaited after the Excel commands and the
            // name list are built.
            var templateReferencesTask = _templateReferenceCollectionSource.TemplateReferencesAsync;

            // This query is deferred, so the resolver creates the Excel commands only when ToArray
            // runs at the end.
            var excelCmds = _entityFileDefinitionCollectionSource.EntityFiles
                .Where(definition => IsMatch(definition, metaCollections))
                .Select(reference => _resolver.Resolve<ExcelEntityFileCommand>().Initialize(reference, metaCollections));

            IEnumerable<IActionCommand> result = excelCmds;

            // Exclude the following action groups when the browse activity is not the current one
            var excludedGroups = new HashSet<string>();

            // A null Current also counts as not Browse, so the three groups are excluded then too.
            if (m_activityManager.Current?.Name != "Browse")
            {
                excludedGroups.AddRange(["presentation", "dynamictable", "transformations"]);
            }

            // Defensively try to get any names for the entities we do have
            var names = (context.Entities?.Select(e => e.PreferredName())
                         ?? metaCollections.Select(m => m.TryGetFirstValue<string>("PrimName", out var prim) ? prim : null))
                .WhereNotNull().ToList();

            var templateCmds = (await templateReferencesTask.ConfigureAwait(false))
                .Where(reference => IsMatch(reference, metaCollections))
                .Where(r => !excludedGroups.Contains(r.Definition.Group))
                .Select(reference => _resolver.Resolve<CreateOrReplaceCommand>(reference, names));

            result = result.Concat(templateCmds);

            return result.ToArray();
        }

        /// <summary>
        /// The Count check is needed because All is true on an empty sequence. With zero
        /// collections, no Excel file matches.
        /// </summary>
        private static bool IsMatch(ExcelEntityFileDefinition definition, IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return metaCollections.Count > 0 && metaCollections.All(meta => definition.Matcher.DoMetaAttributesMatch(meta));
        }

        public IActionCommand GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return _resolver.Resolve<AddToActiveCommand>().Initialize(metaCollections);
        }

        public IActionCommand GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return _resolver.Resolve<UseInAllCommand>().Initialize(metaCollections);
        }

        /// <summary>
        /// Only definitions flagged for Analysis qualify. A Multiple definition accepts one or more
        /// collections if all of them match. A single definition needs exactly one, so a selection
        /// of 2 collections gives it false.
        /// </summary>
        private static bool IsMatch(TemplateReference reference, IReadOnlyCollection<MetaAttributeCollection> collections)
        {
            if ((reference.Definition.IntendedUsages & IntendedUsages.Analysis) != IntendedUsages.Analysis)
            {
                return false;
            }

            if (reference.Definition.Parameter.Multiple)
            {
                return collections.Count > 0 && collections.All(meta => reference.Definition.Matcher.DoMetaAttributesMatch(meta));
            }
            else
            {
                return collections.Count == 1 && reference.Definition.Matcher.DoMetaAttributesMatch(collections.First());
            }
        }
    }
}
