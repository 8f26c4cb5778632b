using System;

namespace ZallaRen.Settings2
{
  /// <summary>
  /// Flags. InheritFromDefault fills a named registration's missing values from the unnamed
  /// registration of the same type.
  /// </summary>
  [Flags]
  public enum LoadOptions
  {
    None = 0x00,

    InheritFromDefault = 0x01,

    QueryAllSources = 0x02,
  }
}
