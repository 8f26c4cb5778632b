/*
 * Extends IItemInformation with a file size and a last access time.
 */
using System;

namespace ZallaRen.Utilities
{
  public interface IFileItemInformation : IItemInformation
  {
    long Size
    {
      get;
    }

    DateTime LastAccessTime
    {
      get;
    }
  }
}
