/*
 * Declares the store through which typed settings are registered, loaded, saved and watched.
 * AddTypeMapping and RegisterSetting tie a requested type to an implementation whose constraint
 * requires TTo both to derive from TFrom and to implement ISettings. Load takes LoadOptions flags,
 * and the Save overloads optionally take SaveOptions and a name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Services.Events;

namespace ZallaRen.Settings2
{
  public interface ISettingsRepository
  {
    IResolver Resolver
    {
      get;
    }

    Task<T> Load<T>(string name, LoadOptions loadOptions, CachePreference cachePreference);

    Task<T>[] LoadAll<T>();

    Task<T>[] LoadAll<T>(LoadOptions loadOptions);

    Task<T> Save<T>(T settings);

    Task<T> Save<T>(T settings, SaveOptions saveOptions);

    Task<T> Save<T>(T settings, string name, SaveOptions saveOptions);

    /// <summary>
    /// The callback receives a Func&lt;T&gt; instead of a T and returns a Task; threadingMethod and
    /// weakReference are passed with each subscription.
    /// </summary>
    void Subscribe<T>(Func<Func<T>, Task> action, ThreadingMethod threadingMethod, bool weakReference);

    void RegisterSetting<TFrom, TTo>(string name, ISettingsSource[] sourceConfiguration, IDictionary<string, object> defaultOverrides)
      where TTo : TFrom, ISettings;

    void ClearRegistrations<T>();

    void AddTypeMapping<TFrom, TTo>()
      where TTo : TFrom, ISettings;

    void AddTypeMapping<TFrom, TTo>(string name)
      where TTo : TFrom, ISettings;
  }
}
