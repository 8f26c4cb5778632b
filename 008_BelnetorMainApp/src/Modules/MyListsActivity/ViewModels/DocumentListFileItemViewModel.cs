/*
 * Wraps a list that belongs to a document so it can be shown among "My Lists" file items. It
 * derives the display name, the primary name and a type label ("External", "By Region" or "Plain")
 * from the list's properties. Its child lists are wrapped recursively and flagged as children.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    public class DocumentListFileItemViewModel : MyListsFileItemViewModelBase
    {
        public DocumentListFileItemViewModel(ListPropertiesBase list)
            : base(list.Description ?? (!list.DefaultDescription.IsNullOrWhiteSpace() ? list.DefaultDescription : list.Name))
        {
            // False only for ListProperties with a non-null Source, which is the case labelled
            // "External" below.
            CanBeAddedToDocument = ((list as ListProperties)is not { Source: not null });

            // "Region" lists are identified by their Family, and all other lists by their
            // FullName.
            PrimaryName = list.ListType == "Region" ? list.Family : list.FullName;

            ListTypeDescription = (list as ListProperties) switch {
                {Source: not null} => "External",
                not null when list.ListType != null => "By Region",
                null when list.ListType != null => "By Region",
                _ => "Plain",
            };
            // Only ListProperties carry child lists. Each child becomes a nested item with IsChild
            // set.
            if (list as ListProperties is {} l)
            {
                ChildLists.AddRange(l.ChildLists.Items.Select(l=>new DocumentListFileItemViewModel(l) { IsChild = true}));
            }
            IsChildList = list.IsChildList;
        }

        public bool IsChildList { get; }
        public override string ListTypeDescription { get; }
    }
}
