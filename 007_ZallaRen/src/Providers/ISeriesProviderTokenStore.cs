/*
 * Declares a string key-value store; NotNullWhen(true) marks value as non-null whenever
 * TryGetValue returns true.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Providers
{
  public interface ISeriesProviderTokenStore
  {
    void Store(string key, string value);

    bool ContainsKey(string key);

    bool TryGetValue(string key, [NotNullWhen(true)] out string value);

    bool Remove(string key);
  }
}
