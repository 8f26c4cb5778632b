/*
 * Log context values, read, written and removed by string key.
 */
namespace ZallaRen.Common.Logging;

public interface IContextProperties
{
  object? this[string key] { get; set; }

  void Remove(string key);
}
