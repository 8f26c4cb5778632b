using ZallaRen.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// A static helper class defining sorting behavior of <see cref="IOrderedChannelProperties"/> types,
    /// whihch is meant for services that derive from <see cref="OrderedChannelServiceBase{TChannel, TAnalysisComponent, TProperties, TStyleObject}"/> and/or similar base types.
    /// </summary>
    public static class OrderedChannelSorter
    {
        /// <summary>
        /// Sorts the specified collection in proper <see cref="IOrderedChannelProperties.Index"/> order.
        /// </summary>
        /// <typeparam name="T"> A type of <see cref="IOrderedChannelProperties"/>.</typeparam>
        /// <param name="collection"> A collection of members of T.</param>
        public static void Sort<T>(ObservableCollection<T> collection)
            where T : IOrderedChannelProperties
        {
            // Taking a snapshot first lets the loop move items in the collection; ties on Index
            // are broken by id.
            var sorted = collection.OrderBy(r => r.Index).ThenBy(ad => ad.AnalysisChannelId).ToList();

            for (int i = 0; i < sorted.Count; i++)
            {
                // IndexOf compares with Equals, so two items that compare equal can locate the
                // wrong slot.
                int oldIndex = collection.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    // Move keeps item identity and raises a single Move notification.
                    collection.Move(oldIndex, i);
                }
            }
        }

        /// <summary>
        /// Sorts the specified list in proper <see cref="IOrderedChannelProperties.Index"/> order.
        /// </summary>
        /// <typeparam name="T">A type of <see cref="IOrderedChannelProperties"/>.</typeparam>
        /// <param name="list">A list of members of T.</param>
        public static void Sort<T>(IList<T> list)
            where T : IOrderedChannelProperties
        {
            var sorted = list.OrderBy(r => r.Index).ThenBy(ad => ad.AnalysisChannelId).ToList();

            for (int i = 0; i < sorted.Count; i++)
            {
                // The items before position i are already in their sorted places, so the item
                // searched for is always found at i or later.
                int oldIndex = list.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    list.RemoveAt(oldIndex);
                    if (oldIndex < i)
                    {
                        // Only runs if oldIndex is less than i, which cannot happen once the
                        // earlier slots are sorted; it compensates for the shift caused by
                        // RemoveAt.
                        i -= 1;
                    }

                    // Reinserts at i so the earlier positions stay fixed, for example [3,1,2]
                    // becomes [1,3,2] and then [1,2,3].
                    list.Insert(i, sorted[i]);
                }
            }
        }
    }
}
