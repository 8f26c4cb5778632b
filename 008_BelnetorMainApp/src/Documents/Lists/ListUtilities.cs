using System;
using System.Collections.Generic;
using System.Linq;

namespace Belnetor.MainApp.Documents.Lists
{
    public static class ListUtilities
    {
        /// <summary>
        /// Finds a unique name by appending an increasing number to it until
        /// it's unique.
        /// </summary>
        public static string FindUniqueName(List<string> currentNames,
            string baseName = null)
        {
            int i = 1;
            string name = baseName ?? "list1";

            // Comparison ignores case, so an existing "List1" also blocks "list1".
            while(currentNames.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                // With a base name the sequence is base, base_1, base_2; without one, the
                // pre-increment continues list1, list2, list3.
                name = baseName != null ? baseName + "_" + (i++) :
                    "list" + (++i);
            }
            return name;
        }
    }
}
