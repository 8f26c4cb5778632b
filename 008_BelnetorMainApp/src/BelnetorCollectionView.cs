using System;
using System.Collections.ObjectModel;

namespace Belnetor.MainApp
{
    /// <summary>
    /// The rows a grid shows for a collection of records of one type, with a new row after them
    /// (<see cref="BelnetorCollectionViewMap{TSource, TView}"/> where the view type is the record's).
    /// </summary>
    public sealed class BelnetorCollectionView<T> : BelnetorCollectionViewMap<T, T>
        where T : class
    {
        public BelnetorCollectionView(ObservableCollection<T> source, Func<T> createItem)
            : base(source, createItem)
        {
        }
    }
}
