/*
 * Keyed object properties with get, set and removal by key.
 */
namespace ZallaRen.Logging;

public interface IContextProperties
{
    #region Public methods

    object this[string key] { get; set; }

    void Remove(string key);

    #endregion
}
