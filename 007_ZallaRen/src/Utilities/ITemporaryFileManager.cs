/*
 * Declares generating temporary file and directory paths and scavenging the cache, optionally by a
 * given age.
 */
using System;

namespace ZallaRen.Utilities
{
  public interface ITemporaryFileManager
  {
    string GenerateTemporaryFilePath(string extension);

    string GenerateTemporaryDirectoryPath();

    void ScavengeCache();

    void ScavengeCache(TimeSpan age);
  }
}
