/*
 * Declares file-system operations as instance methods. They cover creating and opening streams;
 * deleting, renaming, moving and copying files or directories; reading sizes and setting
 * timestamps; and enumerating paths or information records. Flush takes a stream and a flag that
 * chooses whether to flush through to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZallaRen.Utilities
{
  public interface IFileAccessor
  {
    Stream CreateButDoNotOverwrite(string path, bool share, bool createDirectories);

    Stream Create(string path, bool share, bool createDirectories);

    Stream Open(string path, bool onlyForReading, bool share);

    void DeleteDirectory(string directoryPath, bool recursive);

    void RenameFile(string path, string targetPath, bool overwrite);

    void RenameDirectory(string path, string targetPath, bool overwrite);

    void DeleteFile(string path);

    long GetFileSize(string path);

    void SetLastAccessTime(string path, DateTime time);

    void SetCreationTime(string path, DateTime time);

    void MarkAsDownloadedFromInternet(string path);

    bool Exists(string path);

    bool DirectoryExists(string path);

    void CreateDirectory(string path);

    void Move(string source, string target);

    void CopyFile(string source, string target);

    void Flush(Stream stream, bool flushToDisk);

    /// <summary>
    /// With defaults, EnumerateFiles(dir) searches every subdirectory for pattern *, whereas
    /// EnumerateDirectories(dir) below stays at the top level; pass SearchOption explicitly
    /// whenever depth matters.
    /// </summary>
    IEnumerable<string> EnumerateFiles(string directoryPath, string pattern = "*", SearchOption options = SearchOption.AllDirectories);

    IEnumerable<string> EnumerateDirectories(string directoryPath, string pattern = "*", SearchOption options = SearchOption.TopDirectoryOnly);

    /// <summary>
    /// Yields IFileItemInformation, which adds Size and LastAccessTime to the IItemInformation that
    /// EnumerateDirectoryInformation yields.
    /// </summary>
    IEnumerable<IFileItemInformation> EnumerateFileInformation(string directoryPath);

    IEnumerable<IItemInformation> EnumerateDirectoryInformation(string directoryPath);

    IFileItemInformation GetFileInformation(string path);
  }
}
