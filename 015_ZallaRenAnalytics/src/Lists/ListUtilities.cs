using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.EntityList;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Lists
{
    public static class ListUtilities
    {
        public static List<string> AllNames(IEnumerable<ListProperties> lists)
        {
            // Each list contributes its child list names followed by its own name.
            return lists.SelectMany(l => l.ChildLists.Items.Select(c => c.Name).Append(l.Name)).ToList();
        }

        /// <summary>
        /// Finds a unique list name. 
        /// </summary>
        /// <param name="currentNames">Existing list names.</param>
        /// <param name="baseName">The base name for the new name.</param>
        /// <returns>A new unique name.</returns>
        public static string FindUniqueName(List<string> currentNames, string baseName = null)
        {
            var index = 1;
            var name = baseName ?? "list1";
            // The comparison ignores case, so List1 blocks list1.
            while (currentNames.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                // With a base name, suffixes start at 1, for example report, report_1, report_2.
                // Without one, defaults jump from list1 to list2, list3, since index is
                // pre-incremented.
                name = baseName != null ? (baseName + "_" + (index++)) : ("list" + (++index));
            }
            return name;
        }
    }
}
