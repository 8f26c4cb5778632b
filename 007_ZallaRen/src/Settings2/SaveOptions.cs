/*
 * Flags for saving: besides None, only QueryAllSources exists, using bit 0x02 as in LoadOptions.
 */
using System;

namespace ZallaRen.Settings2
{
  [Flags]
  public enum SaveOptions
  {
    None = 0x00,

    QueryAllSources = 0x02,
  }
}
