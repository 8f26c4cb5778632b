namespace ZallaRen.Utilities
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    /// <summary>
    /// <see cref="NotifyCollectionChangedEventArgs"/> extensions.
    /// </summary>
    public static class NotifyCollectionChangedEventArgsExtensions
    {
        /// <summary>
        /// The added items as <typeparamref name="T"/>; empty when the change added none (a reset, a removal).
        /// </summary>
        public static IEnumerable<T> NewItemsOrEmpty<T>(this NotifyCollectionChangedEventArgs @this) =>
            @this.NewItems?.Cast<T>() ?? Enumerable.Empty<T>();

        /// <summary>
        /// The removed items as <typeparamref name="T"/>; empty when the change removed none (a reset, an addition).
        /// </summary>
        public static IEnumerable<T> OldItemsOrEmpty<T>(this NotifyCollectionChangedEventArgs @this) =>
            @this.OldItems?.Cast<T>() ?? Enumerable.Empty<T>();
    }
}
