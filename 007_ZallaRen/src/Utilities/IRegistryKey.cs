/*
 * Declares a disposable key whose named values can be read, set, deleted, listed or cleared
 * together.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Utilities
{
  public interface IRegistryKey : IDisposable
  {
    object GetValue(string name);

    void SetValue(string name, object value);

    void DeleteValue(string name);

    IEnumerable<string> ValueNames
    {
      get;
    }

    void ClearValues();
  }
}
