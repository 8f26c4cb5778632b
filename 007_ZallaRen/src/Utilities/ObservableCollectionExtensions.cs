using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZallaRen.Utilities
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Orders the collection in place by the key (a stable sort), moving each item that is out
        /// of place, so bound views keep their items and see only Move notifications.
        /// </summary>
        public static void Sort<T, TKey>(this ObservableCollection<T> collection, Func<T, TKey> keySelector)
        {
            var sorted = collection.OrderBy(keySelector).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                // The items before i are already in place, so the search starts at i.
                int oldIndex = i;
                while (!EqualityComparer<T>.Default.Equals(collection[oldIndex], sorted[i]))
                {
                    oldIndex++;
                }

                if (oldIndex != i)
                {
                    collection.Move(oldIndex, i);
                }
            }
        }

        /// <summary>
        /// Moves the item at <paramref name="oldIndex"/> to the slot <paramref name="newIndex"/>
        /// counted in the collection as it stands before the move (a slot past the item counts the
        /// item itself), as a drop between two items gives it.
        /// </summary>
        public static void NaturalMove<T>(this ObservableCollection<T> collection, int oldIndex, int newIndex)
        {
            if (newIndex > oldIndex)
            {
                newIndex--;
            }

            if (newIndex != oldIndex)
            {
                collection.Move(oldIndex, newIndex);
            }
        }
    }
}
