/*
 * Generic wrapper exposing an observable item collection that PropertyChangeListener treats as
 * channels, naming each item by its ChannelId.
 */
namespace ZallaRen.Analytics.Document
{
    using System.Collections.ObjectModel;
    using ZallaRen.Utilities;

    public class NestedItems<T> : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();
    }
}
