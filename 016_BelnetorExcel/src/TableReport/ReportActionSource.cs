/*
 * Offers report actions for a browse selection. FindActions awaits the template references and
 * keeps those that pass every registered ITemplateDefinitionFilter and also match the selection's
 * metadata. It resolves one initialized ReportActionCommand for each kept template. When at least
 * one template matches, it also appends an AddToActiveReportCommand if that command can apply to
 * the currently active report.
 */
namespace Belnetor.Excel.TableReport
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ZallaRen;
    using ZallaRen.Browse.Actions;
    using ZallaRen.Common.Entities;
    using ZallaRen.Templates;

    /// <summary>
    /// An action source for <see cref="ReportActionCommand"/>.
    /// </summary>
    public sealed class ReportActionSource : IActionSource
    {
        private readonly IEnumerable<ITemplateDefinitionFilter> m_filters;
        private readonly IResolver m_resolver;
        private readonly ITemplateReferenceCollectionSource m_templateReferenceCollectionSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportActionSource"/> class.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <param name="templateReferenceCollectionSource">The template reference source.</param>
        public ReportActionSource(IResolver resolver, ITemplateReferenceCollectionSource templateReferenceCollectionSource)
        {
            m_templateReferenceCollectionSource = templateReferenceCollectionSource;
            m_resolver = resolver;
            m_filters = m_resolver.ResolveAll<ITemplateDefinitionFilter>();
        }

        async Task<IEnumerable<IActionCommand>> IActionSource.FindActions(IReadOnlyCollection<MetaAttributeCollection> metaCollections, ISelectionContext context, CancellationToken cancellationToken)
        {
            // ToArray builds the commands once, so the length check and the returned sequence
            // share the same instances. After ConfigureAwait(false), this code may continue off
            // the caller's context.
            var reports = (await m_templateReferenceCollectionSource.TemplateReferencesAsync.ConfigureAwait(false))
                .Where(reference => IsTemplateMatch(reference, m_filters) && IsMetaMatch(reference, metaCollections))
                .Select(reference =>
            {
                return m_resolver.Resolve<ReportActionCommand>().Initialize(reference, metaCollections);
            }).ToArray();

            // With no matching template the empty array is returned, and no add-to-active option
            // is offered.
            if (reports.Length > 0)
            {
                //add this even as it might be an add to current report action option
                var addToActive = GetAddToActive(metaCollections);

                if (addToActive != null)
                {
                    return reports.Concat(new[] { addToActive }); 
                }
            }

            return reports;
        }

        /// <summary>
        /// Gets an <see cref="IActionCommand"/> for adding data to the currently active report.
        /// </summary>
        /// <param name="metaCollections">The meta collections.</param>
        public IActionCommand GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            // A new command is resolved on every call. CanAddToActive requires an active report, a
            // template whose source equals that report's source, and at least one meta collection
            // that the template's matcher accepts.
            var addToActiveCommand = m_resolver.Resolve<AddToActiveReportCommand>();

            addToActiveCommand.Initialize(metaCollections);

            if (addToActiveCommand.CanAddToActive())
            {
                return addToActiveCommand;
            }

            return null;
        }

        IActionCommand IActionSource.GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            // This source never supplies a use-in-all action.
            return null;
        }

        private static bool IsMetaMatch(TemplateReference reference, IReadOnlyCollection<MetaAttributeCollection> collections)
        {
            // A template that takes multiple parameters needs every selected collection to match.
            // An empty selection passes, because All over nothing is true.
            if (reference.Definition.Parameter.Multiple)
            {
                return collections.All(meta => reference.Definition.Matcher.DoMetaAttributesMatch(meta));
            }

            // A single-parameter template needs exactly one selected collection. With two selected
            // items it fails even when both would match.
            return collections.Count == 1 && reference.Definition.Matcher.DoMetaAttributesMatch(collections.First());
        }

        private static bool IsTemplateMatch(TemplateReference template, IEnumerable<ITemplateDefinitionFilter> filters)
        {
            // With no filters registered, All returns true and every template passes.
            return filters.All(filter => filter.IsMatch(template.Definition));
        }
    }
}
