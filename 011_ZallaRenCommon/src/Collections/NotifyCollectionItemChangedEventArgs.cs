using System.ComponentModel;

namespace ZallaRen.Common.Collections
{
    /// <summary>
    /// Arguments of <see cref="ObservableItemCollection{T}.ItemChanged"/>: the item whose property
    /// changed, and the name of that property.
    /// </summary>
    public class NotifyCollectionItemChangedEventArgs<T> : PropertyChangedEventArgs
    {
        public NotifyCollectionItemChangedEventArgs(T item, PropertyChangedEventArgs e) : base(e.PropertyName)
        {
            Item = item;
        }

        public T Item { get; }
    }
}
