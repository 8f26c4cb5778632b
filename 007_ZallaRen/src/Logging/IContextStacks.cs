/*
 * Looks up a named IContextStack by string key.
 */
namespace ZallaRen.Logging;

public interface IContextStacks
{
    #region Public methods

    IContextStack this[string key] { get; }

    #endregion
}
