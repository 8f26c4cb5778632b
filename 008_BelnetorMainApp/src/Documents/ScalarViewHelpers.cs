/*
 * Reconciles a title-selection combo box with the current list of title components and with the
 * components a scalar title already uses. Items are copied from the provider, new components are
 * appended, and items whose components no longer appear are dropped. Then each item's inclusion is
 * recomputed from scalarTitleComponents. The provider's item list is replaced only when something
 * was added or removed, but its text presentation is rebuilt on every call.
 */
using ZallaRen.Analytics.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Infrastructure;
using System.Collections.Generic;
using System.Linq;

namespace Belnetor.MainApp.Documents
{
    public static class ScalarViewHelpers
    {
        public static void UpdateCommonTitleComponents(List<TitleComponent> components, ScalarTitleComponents scalarTitleComponents,
            MultipleSelectionComboBoxItemsProvider<TitleComponent> titles)
        {
            var currentComponents = scalarTitleComponents.TitleComponents;
            var items = new List<SelectableItemViewModel<TitleComponent>>(titles.Items);
            // Ids still left in this set after the first loop have no matching component, and
            // those items are removed.
            var exisitingIds = items.ToHashSet(a => a.Value.Id);

            var dirty = false;

            foreach (var component in components)
            {
                if (exisitingIds.Contains(component.Id))
                    exisitingIds.Remove(component.Id);
                else
                {
                    // New component
                    dirty = true;
                    items.Add(new SelectableItemViewModel<TitleComponent>(component, component.Description, component.Sample)
                    { IsIncluded = currentComponents.Count == 0 });
                }
            }

            // Remove deleted components
            foreach (var removed in exisitingIds)
            {
                var item = items.FirstOrDefault(a => a.Value.Id == removed);
                if (item != null)
                {
                    dirty = true;
                    items.Remove(item);
                }
            }

            // Update selection
            foreach (var component in items)
            {
                // A channel-description item counts as selected whenever the title uses any
                // channel description, even if the Ids differ.
                var isIncluded = currentComponents.Any(a => (a.IsChannelDescription && component.Value.IsChannelDescription) ||
                a.Id == component.Value.Id);
                component.IsIncluded = isIncluded;
            }

            if (dirty)
                titles.UpdateItems(items);

            // If nothing is selected, select all
            if (currentComponents.None())
                items.ForEach(a => a.IsIncluded = true);

            // If the title has no components, every item, including newly added ones, has been
            // marked included by this point, which overrides the previous loop. The text is built
            // from that final selection.
            titles.BuildTextPresentation();
        }
    }
}
