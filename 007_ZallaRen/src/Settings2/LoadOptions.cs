using System;

namespace ZallaRen.Settings2
{
  /// <summary>
  /// Flags; QueryAllSources is two and no one-valued flag is defined.
  /// </summary>
  [Flags]
  public enum LoadOptions
  {
    None = 0x00,

    QueryAllSources = 0x02,
  }
}
