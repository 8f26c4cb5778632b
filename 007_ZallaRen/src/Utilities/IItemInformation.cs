/*
 * Declares a file-system item's full name, creation time and last write time.
 */
using System;

namespace ZallaRen.Utilities
{
  public interface IItemInformation
  {
    string FullName
    {
      get;
    }

    DateTime CreationTime
    {
      get;
    }

    DateTime LastWriteTime
    {
      get;
    }
  }
}
