/*
 * Exposes a parent's children as an observable collection named Channels.
 */
using System.Collections.ObjectModel;

namespace ZallaRen.Collections;

public interface IParent<TChild>
{
    #region Public properties

    ObservableCollection<TChild> Channels { get; }

    #endregion

}
