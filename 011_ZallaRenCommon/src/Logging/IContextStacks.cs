/*
 * Looks up a named context stack by string key, read-only.
 */
namespace ZallaRen.Common.Logging;

public interface IContextStacks
{
  IContextStack this[string key] { get; }
}
